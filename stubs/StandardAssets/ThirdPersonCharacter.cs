// Stand-in for the Standard Assets' third person character and its AI control, without a nav
// mesh: once connected, the character walks from its start straight at the target at its speed
// unless stopped, and its forward amount tells whether it walks.
using UnityEngine;

namespace Standard_Assets.Characters.ThirdPersonCharacter.Scripts
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float MForwardAmount;
    }

    public class AICharacterControl : MonoBehaviour
    {
        private Transform _target;
        private float _speed;
        private bool _isStopped;

        public void ConnectAgent(Transform from, Transform target, float speed)
        {
            transform.position = from.position;
            _target = target;
            _speed = speed;
            _isStopped = false;
        }

        public void SetStop(bool isStopped)
        {
            _isStopped = isStopped;
        }

        private void Update()
        {
            var walking = _target && !_isStopped;
            var character = GetComponent<ThirdPersonCharacter>();
            if (character) character.MForwardAmount = walking ? 1 : 0;
            if (!walking) return;
            var goal = new Vector3(_target.position.x, transform.position.y, _target.position.z);
            transform.LookAt(goal);
            transform.position = Vector3.MoveTowards(transform.position, goal, _speed * Time.deltaTime);
        }
    }
}
