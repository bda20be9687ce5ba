using TMPro;

// The 3d tile's component, showing its value on the tile's TextMeshPro
public class VisualTile3D : VisualTileBase
{
    public string text
    {
        get { return GetComponent<TextMeshPro>().text; }
        set { GetComponent<TextMeshPro>().text = value; }
    }
}
