// Plain stand-in for UnityEngine.UI (Button, Image, Text) and UnityEngine.UI.Extensions (UILineRenderer).
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.black;
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
        /// <summary>
        /// Unlike Unity's settable Selectable.image, this stub only returns the object's own Image
        /// component.
        /// </summary>
        public Image image { get { return GetComponent<Image>(); } }
    }
}

namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : Behaviour
    {
        public Vector2[] Points { get; set; } = new Vector2[0];
    }
}
