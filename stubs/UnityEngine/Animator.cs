// Stand-in for UnityEngine.Animator: it keeps bools, floats, triggers, speed and update mode.
// Unity keeps animation events in clips; here the scene code gives the animator its clips: while
// a clip's bool is true the clip plays, looping or once, and sends the named methods to the
// object's components at their times.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal,
        AnimatePhysics,
        UnscaledTime
    }

    public class Animator : Behaviour
    {
        [SerializeField] private List<Clip> _clips = new List<Clip>();
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly HashSet<string> _triggers = new HashSet<string>();

        public float speed = 1;
        public AnimatorUpdateMode updateMode;

        public bool GetBool(string name) => _bools.TryGetValue(name, out var value) && value;

        public void SetBool(string name, bool value) => _bools[name] = value;

        public void SetFloat(string name, float value) => _floats[name] = value;

        public void SetTrigger(string name) => _triggers.Add(name);

        /// <summary>
        /// Scene set-up: a clip that plays while the bool is true, with (time, method) events.
        /// </summary>
        public void AddClip(string whileBool, float length, bool loop, params (float time, string method)[] events)
        {
            _clips.Add(new Clip
            {
                Bool = whileBool, Length = length, Loop = loop,
                Times = events.Select(e => e.time).ToArray(), Methods = events.Select(e => e.method).ToArray()
            });
        }

        private void OnEnable()
        {
            foreach (var clip in _clips) clip.Position = -1;
        }

        private void Update()
        {
            var step = (updateMode == AnimatorUpdateMode.UnscaledTime ? Engine.FrameTime : Time.deltaTime) * speed;
            foreach (var clip in _clips)
            {
                if (!GetBool(clip.Bool))
                {
                    clip.Position = -1;
                    continue;
                }

                if (clip.Position >= clip.Length && !clip.Loop) continue;
                var from = clip.Position;
                var to = clip.Position < 0 ? 0 : clip.Position + step;
                for (var end = Math.Min(to, clip.Length); ; end = Math.Min(to, clip.Length))
                {
                    for (var i = 0; i < clip.Times.Length; i++)
                    {
                        if (clip.Times[i] > from && clip.Times[i] <= end)
                            Fire(clip.Methods[i]);
                    }

                    if (to < clip.Length || !clip.Loop || clip.Length <= 0) break;
                    to -= clip.Length;
                    from = 0;
                    if (clip.Times.Contains(0)) Fire(clip.Methods[Array.IndexOf(clip.Times, 0f)]);
                }

                clip.Position = clip.Loop ? to : Math.Min(to, clip.Length);
            }
        }

        private void Fire(string method)
        {
            foreach (var component in gameObject.components.ToList())
            {
                if (component != this && gameObject.activeInHierarchy) Engine.Send(component, method);
            }
        }

        [Serializable]
        private class Clip
        {
            public string Bool;
            public float Length;
            public bool Loop;
            public float[] Times;
            public string[] Methods;
            [NonSerialized] public float Position = -1;
        }
    }
}
