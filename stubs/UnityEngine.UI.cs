// Stand-in for Unity's UI classes (namespace UnityEngine.UI): Text, Image and Outline as plain
// components that hold what the code sets. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Outline : Component
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }
}
