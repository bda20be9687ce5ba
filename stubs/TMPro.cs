// Plain stand-in for TextMesh Pro's 3D text component.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }
}
