/*
 * Plays left and right footstep sounds at a random pitch between 0.9 and 1.15, and ignores any
 * step within 0.2 seconds of the last one played.
 */
using UnityEngine;

namespace Player
{
    public class PlayerSounds : MonoBehaviour
    {
        private float _stepTimer;
        private bool _canStep;
        
        public void LeftStep()
        {
            if(!_canStep)
                return;
            float pitch = Random.Range(0.9f, 1.15f);
            SoundManager.Instance.PlaySound("LeftStep", pitch);
            _stepTimer = 0f;
        }
        
        public void RightStep()
        {
            if(!_canStep)
                return;
            float pitch = Random.Range(0.9f, 1.15f);
            SoundManager.Instance.PlaySound("RightStep", pitch);
            _stepTimer = 0f;
        }

        private void Update()
        {
            _stepTimer += Time.deltaTime;
            // Refreshed only here, so a call right after a step still passes until the next frame.
            _canStep = _stepTimer > 0.2f;
        }
    }
}
