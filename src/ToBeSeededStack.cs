using System.Collections.Generic;

// The to be seeded stack's view, drawn as FilledInPuzzleStack draws the filled in stack
public class ToBeSeededStack : FilledInPuzzleStack
{
    protected override LinkedList<PuzzleCell> GetStack()
    {
        return GridObject.GetComponent<SudokuGrid>().GetToBeSeeded();
    }
}
