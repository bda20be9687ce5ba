using UnityEngine;
using UnityEngine.UI;

// A debug tile: shows on its button which cell it stands for and that cell's value
public class DebugVisualPuzzleCell
{
    public Button MyTile { get; private set; }

    public DebugVisualPuzzleCell(int x, int y, SudokuGrid grid, Button tile)
    {
        MyTile = tile;
        Text label = (Text)MyTile.GetComponentInChildren(typeof(Text));
        label.text = grid.GetCellAt(x, y).ToString();
    }

    public void DestroyYourself()
    {
        GameObject.Destroy(MyTile.gameObject);
    }
}
