/*
 * Each frame, asks the SudokuGrid for its next cell and wraps that cell's coordinates in a
 * DebugVisualPuzzleCell bound to the Button found on this object or its parents. Start builds the
 * puzzle first if the grid has none. When GetNextCell returns null, the last wrapper is kept, and
 * Restart simply runs Start again.
 */
using UnityEngine;
using UnityEngine.UI;
public class VisualizeNextCell : MonoBehaviour
{
  public GameObject GridObject;
  public GameObject DebugPanel;
  public Button DebugTilePrefab;
  private SudokuGrid MyGrid;

  private DebugVisualPuzzleCell VisTopOfStack;
  private Button TopButton;

  // Start is called before the first frame update
  void Start()
  {
    MyGrid = GridObject.GetComponent<SudokuGrid>();
    if (MyGrid.GameGrid == null)
    {
      MyGrid.BuildPuzzle();
    }
    TopButton = GetComponentInParent<Button>();
    PuzzleCell NextCell = MyGrid.GetNextCell();
    if (NextCell != null)
    {
      VisTopOfStack = new DebugVisualPuzzleCell(NextCell.X, NextCell.Y, MyGrid, TopButton);
    }


  }

  // Update is called once per frame
  void Update()
  {
    PuzzleCell NextCell = MyGrid.GetNextCell();
    if (NextCell != null)
    {
      // A new wrapper is created each frame a next cell exists, replacing the previous reference.
      VisTopOfStack = new DebugVisualPuzzleCell(NextCell.X, NextCell.Y, MyGrid, TopButton);
    }
  }

  public void Restart()
  {
    Start();
  }
}
