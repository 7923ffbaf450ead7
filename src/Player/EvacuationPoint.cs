/*
 * Marks one evacuation spot. DeactiveSelf caches the capsule collider, the child particle system
 * and an optional minimap sprite, then turns them off. ActivateSelf turns them back on and stores
 * the callback fired when a Player-tagged collider enters the trigger.
 */
using UnityEngine;
using System;

namespace Player
{
    public class EvacuationPoint : MonoBehaviour
    {
        private CapsuleCollider _collider;
        private ParticleSystem _particleSystem;
        private SpriteRenderer _miniMapIndicator;
        private Action _onEnter;

        private void OnTriggerEnter(Collider obj)
        {
            // While the collider is disabled no trigger occurs, so the callback can only be
            // reached after ActivateSelf.
            if (obj.CompareTag("Player"))
            {
                _onEnter();
            }
        }

        public void ActivateSelf(Action onEnter)
        {
            // Uses the references cached by DeactiveSelf, so DeactiveSelf must run first.
            _onEnter = onEnter;
            _collider.enabled = true;
            if(_miniMapIndicator)
                _miniMapIndicator.enabled = true;
            _particleSystem.gameObject.SetActive(true);
        }

        public void DeactiveSelf()
        {
            _collider = GetComponent<CapsuleCollider>();
            _collider.enabled = false;

            _particleSystem = GetComponentInChildren<ParticleSystem>();
            _particleSystem.gameObject.SetActive(false);

            _miniMapIndicator = GetComponentInChildren<SpriteRenderer>();
            if(_miniMapIndicator)
                _miniMapIndicator.enabled = false;
        }
    }
}
