/*
 * Holds one cell's value and the regions it belongs to, and answers the generator's and the views'
 * questions by asking each region in turn. Every SetCurrentValue raises the owning grid's
 * StepCounter, which the debug view watches to know when to redraw.
 */
using System.Collections.Generic;

// One cell of the puzzle, 1-based X (row) and Y (column)
public class PuzzleCell
{
    public int X { get; private set; }
    public int Y { get; private set; }
    public int CurrentValue { get; private set; }
    public int TimesOnFinishedStack = 0;

    private SudokuGrid MyGrid;
    private List<PuzzleRegion> RegionsIAmIn = new List<PuzzleRegion>();

    public PuzzleCell(int x, int y, SudokuGrid grid)
    {
        X = x;
        Y = y;
        MyGrid = grid;
    }

    public void SetCurrentValue(int v)
    {
        CurrentValue = v;
        MyGrid.StepCounter++;
    }

    public void AddRegionIAmIn(PuzzleRegion r)
    {
        RegionsIAmIn.Add(r);
    }

    // a value that another cell of one of my regions also holds
    public bool AmIACollision()
    {
        // Zero marks a blank, and a blank never counts as a collision.
        if (CurrentValue == 0) { return false; }
        foreach (PuzzleRegion r in RegionsIAmIn)
        {
            if (r.IsCellaDuplicate(this)) { return true; }
        }
        return false;
    }

    /// <summary>
    /// Asks about a value that need not be placed, so the generator can test a candidate before
    /// setting it; stops at the first region that reports v.
    /// </summary>
    public bool CheckAllRegionsForThisVal(int v)
    {
        foreach (PuzzleRegion r in RegionsIAmIn)
        {
            if (r.IsNumAlreadyInRegion(v)) { return true; }
        }
        return false;
    }

    public override string ToString()
    {
        return X + "," + Y + ":" + CurrentValue;
    }
}
