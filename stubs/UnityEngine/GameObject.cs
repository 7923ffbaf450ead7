// Stand-in for UnityEngine.GameObject: a named, tagged object holding components, active or not,
// that sends Awake, OnEnable and OnDisable as Unity does when it is created or (de)activated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        private bool _activeSelf = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var isRect = components.Contains(typeof(RectTransform));
            transform = isRect ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.Objects.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            var wasActive = activeInHierarchy;
            _activeSelf = value;
            if (wasActive != activeInHierarchy && !Engine.Building)
            {
                if (value) Engine.Awaken(Subtree(false));
                else Engine.Disable(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Subtree(includeInactive).SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T) AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component) Activator.CreateInstance(type, true);
            Attach(component);
            if (!Engine.Building && activeInHierarchy) Engine.Awaken(component);
            return component;
        }

        /// <summary>
        /// Any string matches here, and a tag that no object has gives null. Unity instead throws
        /// for a tag that is not defined in the project's tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        /// <summary>
        /// This object and its descendants, parents first; inactive ones only when asked.
        /// </summary>
        internal IEnumerable<GameObject> Subtree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.children.ToArray())
            {
                foreach (var go in child.gameObject.Subtree(includeInactive))
                {
                    yield return go;
                }
            }
        }
    }
}
