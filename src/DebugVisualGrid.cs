/*
 * Keeps a panel of debug buttons, one for each grid cell, in step with the SudokuGrid on
 * GridObject. Start fetches that grid and builds a puzzle if it has none. Update compares its own
 * count with the grid's StepCounter, which every cell value change raises, and when it is behind
 * it destroys all tiles and lays out a new Dimension by Dimension set. Restart clears the tiles
 * and runs Start again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// The debug panel's view of the whole grid, one debug tile a cell
public class DebugVisualGrid : MonoBehaviour
{
    public GameObject GridObject;
    public Button DebugTilePrefab;
    public int TileSpacing = 20;

    private SudokuGrid MyGrid;
    private ArrayList DebugTiles = new ArrayList();
    private int MyStepCounter = 0;

    void Start()
    {
        MyGrid = GridObject.GetComponent<SudokuGrid>();
        if (MyGrid.GameGrid == null)
        {
            MyGrid.BuildPuzzle();
        }
    }

    // redraw when the grid has changed
    void Update()
    {
        if (MyStepCounter < MyGrid.StepCounter)
        {
            ResetGrid();
            int Dimension = Camera.main.GetComponent<PuzzleDimension>().Dimension;
            for (int i = 1; i <= Dimension; i++)
            {
                for (int j = 1; j <= Dimension; j++)
                {
                    Button MyDepiction = Instantiate(DebugTilePrefab, GetComponent<Transform>());
                    Rect size = MyDepiction.GetComponent<RectTransform>().rect;
                    // Tiles sit one tile size plus TileSpacing apart, column j to the right and
                    // row i downward, so with a 100 by 100 tile and spacing 20, cell (1,1) lands
                    // at (120, -120).
                    MyDepiction.transform.localPosition = new Vector3((size.width + TileSpacing) * j, -(size.height + TileSpacing) * i, 0);
                    DebugTiles.Add(new DebugVisualPuzzleCell(i, j, MyGrid, MyDepiction));
                }
            }
            // Copying the counter means one redraw covers any number of changes made since the
            // last frame.
            MyStepCounter = MyGrid.StepCounter;
        }
    }

    public void Restart()
    {
        ResetGrid();
        Start();
    }

    void ResetGrid()
    {
        foreach (DebugVisualPuzzleCell c in DebugTiles)
        {
            c.DestroyYourself();
        }
        DebugTiles.Clear();
    }
}
