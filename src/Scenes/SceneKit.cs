/*
 * Builds scene objects from code: Node and Element make GameObjects under a parent without keeping
 * their world placement, and the UI helpers add one graphic or control to a fresh Element. Add and
 * Set write fields by reflection, walking up the base classes, so private serialized fields can be
 * filled by name. Sprites are cached by name in a static dictionary, so every helper asking for
 * the same name gets the same Sprite instance. SettingsWindow combines these helpers and passes
 * every part to a SettingWindowView by field name; a name it lacks makes Set throw
 * MissingFieldException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using Ui;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// What the scene code builds objects with: nodes, UI elements, blank art, and the inspector's
    /// setting of serialized fields. Also the windows that both kinds of scene hold.
    /// </summary>
    internal static class SceneKit
    {
        /// <summary>
        /// This is private, so only Sprite adds to it, and nothing here removes entries; cached
        /// sprites last for the whole process.
        /// </summary>
        private static readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

        internal static GameObject Node(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            var go = new GameObject(name);
            // Passing false keeps the local values as they are, and a null parent leaves the node
            // at the root; the position below is then local to the parent.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        internal static GameObject Element(string name, Transform parent, float width = 100, float height = 100)
        {
            // Naming RectTransform makes the transform a RectTransform, which is what makes the
            // cast on the next line valid.
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            ((RectTransform) go.transform).sizeDelta = new Vector2(width, height);
            return go;
        }

        /// <summary>
        /// Adds the component and sets its serialized fields: name, value, name, value...
        /// </summary>
        internal static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            var component = go.AddComponent<T>();
            // Arguments pair up as name, value. Add<Slider>(go, "minValue", 0.5f, "maxValue", 10f)
            // makes two Set calls. An odd count throws IndexOutOfRangeException, and a name that
            // is not a string throws InvalidCastException. Fields are set only after AddComponent
            // returns, so code run inside AddComponent sees their defaults.
            for (var i = 0; i < fields.Length; i += 2) Set(component, (string) fields[i], fields[i + 1]);
            return component;
        }

        internal static void Set(object target, string field, object value)
        {
            // DeclaredOnly on each type in turn is needed because GetField with NonPublic does not
            // return private fields declared on base classes. The most derived match wins.
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                BindingFlags.DeclaredOnly);
                if (info == null) continue;
                info.SetValue(target, value);
                return;
            }

            // The message names the runtime type only, even though every base type was searched.
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// Blank art: one sprite asset per name.
        /// </summary>
        internal static Sprite Sprite(string name)
        {
            // The sprite is created on the first request for a name, and later requests return
            // that same instance.
            if (!_sprites.TryGetValue(name, out var sprite)) _sprites[name] = sprite = new Sprite {name = name};
            return sprite;
        }

        /// <summary>
        /// Order is kept, and a repeated name gives the same instance twice.
        /// </summary>
        internal static Sprite[] Sprites(params string[] names) => names.Select(Sprite).ToArray();

        /// <summary>
        /// The atlas holds the cached instances, so its sprites are the very objects Image and
        /// Button put on screen.
        /// </summary>
        internal static SpriteAtlas Atlas(params string[] names) => new SpriteAtlas(Sprites(names));

        internal static Image Image(string name, Transform parent, string sprite = null)
        {
            var image = Element(name, parent).AddComponent<Image>();
            // With no sprite name, the image keeps whatever sprite it had when it was added.
            if (sprite != null) image.sprite = Sprite(sprite);
            return image;
        }

        internal static Text Text(string name, Transform parent, string text = "")
        {
            var label = Element(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        internal static TextMeshProUGUI Label(string name, Transform parent, string text = "")
        {
            var label = Element(name, parent).AddComponent<TextMeshProUGUI>();
            label.text = text;
            return label;
        }

        internal static Button Button(string name, Transform parent, string sprite)
        {
            // The Button shares the GameObject of the Image it is built on.
            return Image(name, parent, sprite).gameObject.AddComponent<Button>();
        }

        /// <summary>
        /// The settings window of the lobby and of the levels.
        /// </summary>
        internal static SettingWindowView SettingsWindow(Transform canvas)
        {
            var window = Element("SettingsWindow", canvas);
            // A full-window button shaded with the "Shade" sprite; it is handed over as
            // _backgroundButton.
            var background = Button("Background", window.transform, "Shade");
            var sound = Button("Sound", window.transform, "Toggle On");
            var music = Button("Music", window.transform, "Toggle On");
            var cameraPanel = Element("CameraPanel", window.transform);
            // Both camera toggles join this group, which keeps at most one of them on.
            var cameraGroup = cameraPanel.AddComponent<ToggleGroup>();
            Toggle CameraToggle(string name, string sprite)
            {
                var toggle = Image(name, cameraPanel.transform, sprite).gameObject.AddComponent<Toggle>();
                // The child "Check" image is what the toggle shows or hides for its on state.
                toggle.graphic = Image("Check", toggle.transform, "Check");
                toggle.group = cameraGroup;
                return toggle;
            }

            var firstPerson = CameraToggle("FirstPerson", "First Person");
            var thirdPerson = CameraToggle("ThirdPerson", "Third Person");
            var slider = Add<Slider>(Element("Sensitivity", window.transform), "minValue", 0.5f, "maxValue", 10f);
            var field = Element("SensitivityField", window.transform).AddComponent<InputField>();
            field.textComponent = Text("Text", field.transform);
            var close = Button("Close", window.transform, "Close");
            var menu = Button("Menu", window.transform, "Menu");
            // _toggleSprite is [Toggle Off, Toggle On]. Because of the cache, the "Toggle On"
            // sprite on the sound and music buttons is the same instance as _toggleSprite[1].
            return Add<SettingWindowView>(window, "_soundButton", sound, "_musicButton", music,
                "_soundImage", sound.GetComponent<Image>(), "_musicImage", music.GetComponent<Image>(),
                "_toggleSprite", Sprites("Toggle Off", "Toggle On"), "_cameraPanel", cameraPanel,
                "_closeWindow", close, "_menuButton", menu, "_slider", slider,
                "_firstPersonCameraToggle", firstPerson, "_thirdPersonCameraToggle", thirdPerson,
                "_inputFieldSens", field, "_backgroundButton", background);
        }
    }
}
