/*
 * Holds a group of cells that are linked back to it and answers whether a value repeats among
 * them.
 */
using System.Collections.Generic;

public class PuzzleRegion
{
    public LinkedList<PuzzleCell> MyCells = new LinkedList<PuzzleCell>();
    public string name = " ";

    public void AddCell( PuzzleCell c)
    {
        MyCells.AddFirst(c);
        c.AddRegionIAmIn(this);
    }

    public void DebugAddInfoToName()
    {
        name = MyCells.Count + " ";
        foreach(PuzzleCell c in MyCells)
        {
            name += c.CurrentValue + " ";
        }
    }

    public bool IsNumAlreadyInRegion( int n)
    {
        // 0 counts as empty and never matches.
        if ( n == 0) { return false; }
        foreach ( PuzzleCell c in MyCells)
        {
            if ( c.CurrentValue == n) { return true; }
        }
        return false;
    }

    public bool IsCellaDuplicate(PuzzleCell c )
    {
        if (c == null) { return false; }

        foreach ( PuzzleCell d in MyCells)
        {
            if ( d == c) { continue; }
            // Here a 0 is compared like any other value, so two empty cells count as duplicates.
            if ( d.CurrentValue == c.CurrentValue) { return true; }
        }
        return false;
    }

    public void DestroyYourself()
    {
        MyCells.Clear();
    }
}
