/*
 * A box-collider trigger that fires its callback once when a Player-tagged collider enters, then
 * turns itself and its minimap sprite off until it is activated again.
 */
using System;
using UnityEngine;

namespace Enemy
{
    [RequireComponent(typeof(BoxCollider))]
    public class ActivationTrigger: MonoBehaviour
    {
        private BoxCollider _boxCollider; 
        private Action _onTriggerActivate;
        private SpriteRenderer _miniMapIndicator;

        public Action OnTriggerActivate
        {
            get => _onTriggerActivate;
            set => _onTriggerActivate = value;
        }

        private void OnTriggerEnter (Collider obj)
        {
            if (obj.CompareTag("Player"))
            {
                _onTriggerActivate?.Invoke();
                DeactiveSelf();
            }
        }

        public void ActivateSelf()
        {
            _boxCollider.enabled = true;
            if (_miniMapIndicator)
            {
                _miniMapIndicator.enabled = true;
            }
        }
        
        /// <summary>
        /// Also caches the collider and minimap sprite that ActivateSelf uses, so it must run
        /// before the first ActivateSelf, as ActivationManager's setup does.
        /// </summary>
        public void DeactiveSelf()
        {
            _boxCollider = GetComponent<BoxCollider>();
            _boxCollider.enabled = false;
            _miniMapIndicator = GetComponentInChildren<SpriteRenderer>();
            if (_miniMapIndicator)
            {
                _miniMapIndicator.enabled = false;
            }
        }

        public Transform GetTransform()
        {
            return transform;
        }
    }
}
