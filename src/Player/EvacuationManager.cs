/*
 * On start, collects every EvacuationPoint among its children and deactivates each one. Later it
 * activates the point whose GameObject name matches the level's evacuation point name and gives it
 * the callback to run when the player enters.
 */
using System;
using System.Linq;
using Pool_Objects;
using UnityEngine;

namespace Player
{
    public class EvacuationManager : MonoBehaviour
    {
        private EvacuationPoint[] _evacuationPoints;

        private void Start()
        {
            _evacuationPoints = GetComponentsInChildren<EvacuationPoint>();
            for (int i = 0; i < _evacuationPoints.Length; i++)
                _evacuationPoints[i].DeactiveSelf();
        }

        public void ActiveEvacuationPoint(Action onEnter, Level level)
        {
            string pointName = level.NameEvacuationPoint;
            EvacuationPoint evacuationPoint =
                _evacuationPoints.FirstOrDefault(p => p.name == pointName);
            // A name with no match leaves evacuationPoint null, so the call throws; the error is
            // logged with that name and rethrown.
            try
            {
                evacuationPoint.ActivateSelf(onEnter);
            }
            catch (Exception)
            {
                Debug.LogError("Точка с именем " + pointName + " в базе не найдена! Проверь имена точек, ск.");
                throw;
            }
            
        }
    }
}
