using UnityEngine;

// Base class for 2d and 3d square grids
public abstract class VisualGridBase : MonoBehaviour
{

    public VisualGridBase()
        : base()
    { }


    /// <summary>
    /// x and y are one-based row and column indices of the tile.
    /// </summary>
    public abstract void HighlightTile(int x, int y);

    public abstract void Restart();

    public abstract void UnHighlightTile(int x, int y);
}
