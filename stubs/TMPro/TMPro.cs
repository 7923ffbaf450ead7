// Stand-in for TextMesh Pro: its texts keep their text and color.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        public string text = "";

        internal override string Shown => string.IsNullOrEmpty(text) ? null : "\"" + text + "\"";
    }

    /// <summary>
    /// Text on the UI canvas.
    /// </summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>
    /// Text in the 3D world.
    /// </summary>
    public class TextMeshPro : TMP_Text
    {
    }
}
