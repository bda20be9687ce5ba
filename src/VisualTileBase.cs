using UnityEngine;

// The 3d tile's component: turns the input manager's messages into the grid's highlight and click
public class VisualTileBase : MonoBehaviour
{
    public int X;
    public int Y;
    public int Z;
    public VisualGrid_Square_3D_Tiles MyVG;
    public bool IsPencilTile;
    public bool interactable = true;
    public Color color = Color.white;

    public void SCIMouseEntered()
    {
        MyVG.HighlightTile(X, Y);
    }

    public void SCIMouseExited()
    {
        MyVG.UnHighlightTile(X, Y);
    }

    public void SCIMouseButton(MouseButtonState BS)
    {
        if (BS.ButtonID == 0 && BS.EVT == ButtonEventType.Down)
        {
            MyVG.GameTileClicked(X, Y);
        }
    }
}
