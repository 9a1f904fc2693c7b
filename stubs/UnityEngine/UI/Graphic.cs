// Stand-in for Unity's UnityEngine.UI graphics (Graphic, MaskableGraphic, Image, Text) and UnityEngine.FontStyle (engine not available here).
namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public bool preserveAspect;
        float fill = 1f;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0f, 1f); } }
    }

    public class Text : MaskableGraphic
    {
        string value = "";
        public string text { get { return value; } set { this.value = value ?? ""; } }
        public int fontSize = 14;
        public FontStyle fontStyle = FontStyle.Normal;
    }
}

namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1 }
}
