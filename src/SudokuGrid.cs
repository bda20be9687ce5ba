/*
 * Builds a random puzzle. It creates the 1-based cell array, adds one row and one column region
 * for each index plus boxes or the fixed 4x4 jigsaw layout, fills every cell by backtracking and
 * then blanks a share of them. Cells wait in order in ToBeSeeded; SeedNextCell takes the front
 * one, gives it a value and pushes it on FilledIn. When that cell's values run out, SeedNextCell
 * instead pops the last filled cell, clears it and puts it back at the front, where it resumes
 * with the values it had left.
 */
using System.Collections.Generic;
using UnityEngine;

// The puzzle: cells, regions, and the generator's to be seeded and filled in stacks
public class SudokuGrid : MonoBehaviour
{
    // 4x4 board only: the L and Z shaped regions of the jigsaw instead of boxes
    public bool JigSawRegions = false;
    public int PercentBlank = 50;

    public PuzzleCell[][] GameGrid;
    public List<PuzzleRegion> Regions = new List<PuzzleRegion>();
    public int StepCounter = 0;

    private LinkedList<PuzzleCell> ToBeSeeded = new LinkedList<PuzzleCell>();
    private PlacedCellsList FilledIn;
    private Dictionary<PuzzleCell, Queue<int>> ValuesLeftToTry = new Dictionary<PuzzleCell, Queue<int>>();
    private int Dimension;

    // cells of the jigsaw regions 1 to 4, row then column
    private static readonly int[][] JigSawLayout =
    {
        new int[] { 1, 1, 1, 2, 2, 2, 2, 3 },
        new int[] { 1, 3, 1, 4, 2, 4, 3, 4 },
        new int[] { 2, 1, 3, 1, 4, 1, 4, 2 },
        new int[] { 3, 2, 3, 3, 4, 3, 4, 4 }
    };

    void Awake()
    {
        BuildPuzzle();
    }

    public void BuildPuzzle()
    {
        Dimension = Camera.main.GetComponent<PuzzleDimension>().Dimension;
        // Index 0 of both dimensions stays unused so that cells are addressed 1..Dimension,
        // matching each cell's X and Y.
        GameGrid = new PuzzleCell[Dimension + 1][];
        Regions = new List<PuzzleRegion>();
        ToBeSeeded = new LinkedList<PuzzleCell>();
        FilledIn = new PlacedCellsList();
        // Every collection is reset or replaced so that a rebuild starts from an empty board with
        // no leftover candidate orders.
        ValuesLeftToTry.Clear();

        for (int i = 1; i <= Dimension; i++)
        {
            GameGrid[i] = new PuzzleCell[Dimension + 1];
            for (int j = 1; j <= Dimension; j++)
            {
                GameGrid[i][j] = new PuzzleCell(i, j, this);
                ToBeSeeded.AddLast(GameGrid[i][j]);
            }
        }
        BuildRegions();

        // Each pass either places one cell or undoes one, so the loop ends only when ToBeSeeded is
        // empty, that is, when every cell holds a value.
        while (GetNextCell() != null)
        {
            SeedNextCell();
        }
        BlankCells();
    }

    private void BuildRegions()
    {
        for (int i = 1; i <= Dimension; i++)
        {
            PuzzleRegion row = NewRegion("row " + i);
            PuzzleRegion col = NewRegion("col " + i);
            for (int j = 1; j <= Dimension; j++)
            {
                row.AddCell(GameGrid[i][j]);
                // The same inner loop fills row i from GameGrid[i][j] and column i from
                // GameGrid[j][i].
                col.AddCell(GameGrid[j][i]);
            }
        }

        if (JigSawRegions)
        {
            for (int r = 0; r < JigSawLayout.Length; r++)
            {
                PuzzleRegion jigsaw = NewRegion("JigSaw Region " + (r + 1));
                for (int k = 0; k < JigSawLayout[r].Length; k += 2)
                {
                    // Each layout entry is a run of row,column pairs, hence k steps by 2; region 1
                    // gets (1,1), (1,2), (2,2) and (2,3).
                    jigsaw.AddCell(GameGrid[JigSawLayout[r][k]][JigSawLayout[r][k + 1]]);
                }
            }
            // Returning skips the boxes, so on a jigsaw board the four layout regions take the
            // boxes' place.
            return;
        }

        // boxes as the boards draw them: 3x3 for 9, 3 rows by 2 columns for 6, 2x2 for 4
        int boxRows = Dimension == 4 ? 2 : 3;
        // With Dimension 6, boxCols is 2, so tops 1 and 4 and lefts 1, 3 and 5 give six boxes,
        // numbered row by row.
        int boxCols = Dimension / boxRows;
        int box = 1;
        for (int top = 1; top <= Dimension; top += boxRows)
        {
            for (int left = 1; left <= Dimension; left += boxCols)
            {
                PuzzleRegion r = NewRegion("box " + box++);
                for (int i = top; i < top + boxRows; i++)
                {
                    for (int j = left; j < left + boxCols; j++)
                    {
                        r.AddCell(GameGrid[i][j]);
                    }
                }
            }
        }
    }

    private PuzzleRegion NewRegion(string n)
    {
        PuzzleRegion r = new PuzzleRegion();
        r.name = n;
        Regions.Add(r);
        return r;
    }

    // Gives the next cell the next value, in its random order, that fits; backtracks when none is left
    private void SeedNextCell()
    {
        PuzzleCell cell = GetNextCell();
        if (!ValuesLeftToTry.ContainsKey(cell))
        {
            // A cell's random order is drawn once and kept across backtracks, so coming back to
            // the cell tries only the values it has not yet tried.
            ValuesLeftToTry[cell] = RandomOrder();
        }

        Queue<int> values = ValuesLeftToTry[cell];
        while (values.Count > 0)
        {
            int v = values.Dequeue();
            // A value is used only if none of the cell's regions already holds it; a rejected
            // value has already been dequeued and is not tried again in this order.
            if (!cell.CheckAllRegionsForThisVal(v))
            {
                cell.SetCurrentValue(v);
                // The cell being seeded is always the front of ToBeSeeded, so RemoveFirst removes
                // exactly this cell.
                ToBeSeeded.RemoveFirst();
                FilledIn.Push(cell);
                return;
            }
        }

        // No value fits. Forgetting this cell's order makes it reshuffle when it is next reached,
        // after the previous placement has been undone and retried.
        ValuesLeftToTry.Remove(cell);
        PuzzleCell previous = FilledIn.Pop();
        previous.SetCurrentValue(0);
        ToBeSeeded.AddFirst(previous);
    }

    private Queue<int> RandomOrder()
    {
        List<int> values = new List<int>();
        for (int v = 1; v <= Dimension; v++)
        {
            // Inserting each value at a random index from 0 to the current count shuffles
            // 1..Dimension; Random.Range with ints excludes its upper bound, so Count + 1 lets a
            // value land at the end.
            values.Insert(Random.Range(0, values.Count + 1), v);
        }
        return new Queue<int>(values);
    }

    private void BlankCells()
    {
        // Copied so cells can be picked by index; FilledIn also loses each blanked cell, so
        // afterwards it lists only the givens.
        List<PuzzleCell> cells = new List<PuzzleCell>(FilledIn);
        // Integer division rounds down, so a 9x9 board at 50 percent gets 81 * 50 / 100 = 40
        // blanks.
        int blanks = Dimension * Dimension * PercentBlank / 100;
        for (int b = 0; b < blanks; b++)
        {
            // Picking from a list that shrinks each time means no cell is blanked twice.
            PuzzleCell c = cells[Random.Range(0, cells.Count)];
            cells.Remove(c);
            FilledIn.Remove(c);
            c.SetCurrentValue(0);
        }
    }

    public PuzzleCell GetCellAt(int x, int y)
    {
        return GameGrid[x][y];
    }

    public bool AnyBlanksLeft()
    {
        for (int i = 1; i <= Dimension; i++)
        {
            for (int j = 1; j <= Dimension; j++)
            {
                if (GameGrid[i][j].CurrentValue == 0) { return true; }
            }
        }
        return false;
    }

    public PuzzleCell GetNextCell()
    {
        // Null means every cell has a value, and that ends BuildPuzzle's seeding loop.
        return ToBeSeeded.Count > 0 ? ToBeSeeded.First.Value : null;
    }

    public LinkedList<PuzzleCell> GetFilledIn()
    {
        return FilledIn;
    }

    public LinkedList<PuzzleCell> GetToBeSeeded()
    {
        return ToBeSeeded;
    }

    public void printDebugGrid()
    {
        string grid = "";
        for (int i = 1; i <= Dimension; i++)
        {
            for (int j = 1; j <= Dimension; j++)
            {
                grid += GameGrid[i][j].CurrentValue + " ";
            }
            grid += System.Environment.NewLine;
        }
        Debug.Log(grid);
    }

    public void Restart()
    {
        BuildPuzzle();
    }
}
