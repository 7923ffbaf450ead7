/*
 * Keeps a level's ordered activation triggers and enables them one at a time, passing any
 * trigger's activation on to a single callback. Setting OnActivTrigger rebuilds the list, so Level
 * must be assigned first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Enemy
{
    public class ActivationManager: MonoBehaviour
    {
        [SerializeField] private ActivationTrigger[] _activationTriggers;
        private List<ActivationTrigger> _currentActivTriggers = new List<ActivationTrigger>();
        private Action _onActivTrigger;
        private Level _level;
        private int _currentTrigger;

        public Action OnActivTrigger
        {
            get => _onActivTrigger;
            set
            {
                _onActivTrigger = value;
                InitTrigers();
            }
        }

        public Level Level
        {
            get => _level;
            set => _level = value;
        }

        /// <summary>
        /// Disables every serialized trigger, then picks the ones named in the level's
        /// comma-separated list with spaces removed, so "A, B" gives A then B. Every picked trigger
        /// gets the callback, but only the first is enabled.
        /// </summary>
        private void InitTrigers()
        {
            for (int i = 0; i < _activationTriggers.Length; i++)
            {
                _activationTriggers[i].DeactiveSelf();
            }
            _currentActivTriggers.Clear();
            var namePoints = _level.NameActivationPoints.Replace(" ", "").Split(',');
            for (int i = 0; i < namePoints.Length; i++)
            {
                var triggers = _activationTriggers.FirstOrDefault(p => p.gameObject.name == namePoints[i]);
                _currentActivTriggers.Add(triggers);
            }
            for (int i = 0; i < _currentActivTriggers.Count; i++)
            {
                _currentActivTriggers[i].OnTriggerActivate = OnActiveTrigger;
                if (i == 0)
                {
                    _currentActivTriggers[i].ActivateSelf();
                }
            }
        }

        private void OnActiveTrigger()
        {
            _onActivTrigger.Invoke();
        }
        
        /// <summary>
        /// _currentTrigger starts at 0, so the first call enables the second listed trigger; past
        /// the end of the list it does nothing.
        /// </summary>
        public void ActiveNextTrigger()
        {
            _currentTrigger++;
            if (_currentTrigger <= _currentActivTriggers.Count - 1)
            {
                _currentActivTriggers[_currentTrigger].ActivateSelf();
            }
        }

        /// <summary>
        /// Counts the level's chosen triggers, not the whole serialized array.
        /// </summary>
        public int GetTriggersCount()
        {
            return _currentActivTriggers.Count;
        }
    }
}
