// Stand-in for the phone: a console device that reads one command a line and shows the screen
// as text. The game moves only on "wait". A PATH is object names joined by "/", matched against
// the end of an active object's path; "Name[2]" picks the second match.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public class ConsoleDevice
    {
        private readonly TextWriter _output;

        public ConsoleDevice(TextWriter output)
        {
            _output = output;
            Engine.Log = output;
        }

        /// <summary>
        /// Loads the scene asked for before and runs its first frame.
        /// </summary>
        public void Start()
        {
            Engine.EndOfFrame();
            Engine.Frame();
        }

        /// <summary>
        /// Starts, then runs the commands until "quit" or the end of input.
        /// </summary>
        public void Run(TextReader input)
        {
            Start();
            string line;
            while ((line = input.ReadLine()) != null && Execute(line))
            {
            }
        }

        /// <summary>
        /// Runs one command; false on "quit".
        /// </summary>
        public bool Execute(string line)
        {
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            var rest = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words[0])
                {
                    case "show":
                        Show();
                        break;
                    case "click":
                        On(rest, Click);
                        break;
                    case "type":
                        WithValue(rest, (go, text) =>
                        {
                            var field = go.GetComponent<InputField>();
                            field.text = text;
                            field.onEndEdit.Invoke(text);
                        });
                        break;
                    case "slide":
                        WithValue(rest, (go, value) => go.GetComponent<Slider>().value = Number(value));
                        break;
                    case "drag":
                        WithValue(rest, Drag);
                        break;
                    case "look":
                        On(rest, go => Camera.main.transform.LookAt(Center(go)));
                        break;
                    case "walk":
                        On(rest, go =>
                        {
                            var player = GameObject.FindGameObjectWithTag("Player").transform;
                            var target = go.transform.position;
                            player.position = new Vector3(target.x, player.position.y, target.z);
                        });
                        break;
                    case "wait":
                        for (var frames = Mathf.RoundToInt(Number(rest) / Engine.FrameTime); frames > 0; frames--) Engine.Frame();
                        break;
                    case "pause":
                    case "resume":
                        foreach (var component in Engine.ActiveComponents().OfType<MonoBehaviour>().ToList())
                            Engine.Send(component, "OnApplicationPause", words[0] == "pause");
                        break;
                    case "quit":
                        return false;
                    default:
                        _output.WriteLine("unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }

            return true;
        }

        private void Show()
        {
            foreach (var go in Engine.Objects.Where(go => go.activeInHierarchy).ToList())
            {
                foreach (var graphic in go.components.OfType<Graphic>().Where(g => g.enabled && g.color.a > 0.01f && g.Shown != null))
                    _output.WriteLine(PathOf(go) + ": " + graphic.Shown);
                if (go.components.OfType<Button>().Any(b => !b.enabled || !b.interactable))
                    _output.WriteLine(PathOf(go) + ": can't be clicked");
            }

            foreach (var source in Engine.ActiveComponents().OfType<AudioSource>().Where(s => s.isPlaying))
                _output.WriteLine("playing: " + source.clip.name + (source.loop ? " (loop)" : ""));
            if (Time.timeScale == 0) _output.WriteLine("paused");
        }

        private void Click(GameObject go)
        {
            var button = go.GetComponent<Button>();
            var handlers = go.components.OfType<IPointerClickHandler>().ToList();
            if (button && !(button.enabled && button.interactable))
                _output.WriteLine("can't be clicked: " + PathOf(go));
            else if (button)
                button.onClick.Invoke();
            else if (handlers.Count > 0)
                handlers.ForEach(h => h.OnPointerClick(new PointerEventData()));
            else
                _output.WriteLine("nothing to click: " + PathOf(go));
        }

        /// <summary>
        /// Moves the scroll view's content by dx, then ends the drag.
        /// </summary>
        private void Drag(GameObject go, string dx)
        {
            var scroll = go.GetComponent<ScrollRect>();
            // The content moves by exactly dx; a real ScrollRect drag would also hold the content
            // to the bounds its movement type sets.
            scroll.content.anchoredPosition += new Vector2(Number(dx), 0);
            scroll.onValueChanged.Invoke(scroll.content.anchoredPosition);
            foreach (var entry in go.components.OfType<EventTrigger>().SelectMany(t => t.triggers)
                         .Where(e => e.eventID == EventTriggerType.EndDrag))
                entry.callback.Invoke(new PointerEventData());
        }

        private void On(string path, Action<GameObject> act)
        {
            var go = Find(path);
            if (go == null) _output.WriteLine("nothing found: " + path);
            else act(go);
        }

        private void WithValue(string pathAndValue, Action<GameObject, string> act)
        {
            var split = pathAndValue.LastIndexOf(' ');
            if (split < 0)
            {
                _output.WriteLine("a path and a value are needed");
                return;
            }

            var value = pathAndValue.Substring(split + 1);
            On(pathAndValue.Substring(0, split), go => act(go, value));
        }

        private static GameObject Find(string path)
        {
            var match = Regex.Match(path, @"^(.*)\[(\d+)\]$");
            var index = match.Success ? int.Parse(match.Groups[2].Value) : 1;
            var names = (match.Success ? match.Groups[1].Value : path).Split('/');
            return Engine.Objects.Where(go => go.activeInHierarchy && PathOf(go).Split('/').TakeLast(names.Length).SequenceEqual(names))
                .Skip(index - 1).FirstOrDefault();
        }

        private static string PathOf(GameObject go)
        {
            var parent = go.transform.parent;
            return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
        }

        private static Vector3 Center(GameObject go)
        {
            var collider = go.GetComponent<Collider>();
            if (collider == null || !collider.enabled) return go.transform.position;
            var (min, max) = collider.Bounds;
            return (min + max) / 2;
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
