/*
 * A stack of placed puzzle cells kept in a linked list with the top at the front, plus a count of
 * how many cells of each value it holds. Push and Pop keep the counts in step with the list, and
 * Clear resets both. The size comes from the PuzzleDimension on the main camera.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlacedCellsList : LinkedList<PuzzleCell>
{
    int[] PlacedTokensCount;

    public PlacedCellsList( )
    {
        int Dimension = Camera.main.GetComponent<PuzzleDimension>().Dimension;
        // Indexed by cell value, so a size-9 puzzle needs 10 slots; slot 0 lets a value of 0 be
        // counted and reported.
        PlacedTokensCount = new int[Dimension + 1]; //1 to 9 holds the occurances on the stack.
    }

    //Pops the first cell out of the stack
    public PuzzleCell Pop()
    {
        // On an empty list Enumerable.First throws; Peek is the check that returns null instead.
        PuzzleCell Target = this.First();
        this.RemoveFirst();
        PlacedTokensCount[Target.CurrentValue]--;
        return Target;
    }

    //Pushes a cell to the first loc
    public void Push( PuzzleCell aNewCell )
    {
        this.AddFirst(aNewCell);
        aNewCell.TimesOnFinishedStack++;
        PlacedTokensCount[aNewCell.CurrentValue]++;
        if (aNewCell.CurrentValue <= 0)
        {
            Debug.Log("this is really fucked up I placed a 0 on the filled in list " + PlacedTokensCount[aNewCell.CurrentValue] 
                + " " + aNewCell.CurrentValue + "s");
        }
    }

    //pushes a cell into the list at a random spot to test my stuff
    private void PushRandom(PuzzleCell aNewCell)
    {
        // The upper bound is exclusive, so the position runs from 0 to Count - 1 and is 0 on an
        // empty list; the new cell goes after the cell at that position.
        int TargetPosition = Random.Range(0,this.Count);
        
        if (TargetPosition <= 0)
        {
            this.AddFirst(aNewCell);
        }
        else
        {
            PuzzleCell Target = this.ElementAt(TargetPosition);
            LinkedListNode<PuzzleCell> TargetNode = this.Find(Target);
            this.AddAfter(TargetNode,aNewCell);
        }
        aNewCell.TimesOnFinishedStack++;
        PlacedTokensCount[aNewCell.CurrentValue]++;
    }

    private bool MaximumPlaced(int v)
    {
        // True once a value has been pushed Dimension times, for example nine 5s in a size-9
        // puzzle.
        if (PlacedTokensCount[v] < Camera.main.GetComponent<PuzzleDimension>().Dimension)
        {
            return false;//you should place this token now
        }
        return true;
    }
    public PuzzleCell FindCell( PuzzleCell p )
    {
        LinkedListNode<PuzzleCell> target =  this.Find(p);
        return target.Value;
    }

    public PuzzleCell Peek()
    {
        if (this.Count() >= 1)
        {
            return this.First();
        }
        else
        {
            return null;
        }
    }

    public void Clear()
    {
        PlacedTokensCount = new int[Camera.main.GetComponent<PuzzleDimension>().Dimension + 1];
        base.Clear();
    }

    public override string ToString()
    {
        string Mythings = " ";
        Mythings += System.Environment.NewLine + "+FilledIn " + this.Count();
        foreach (PuzzleCell InvolvedCell in this)
        {
            Mythings += " " + InvolvedCell.ToString();
        }
        Mythings += " " + System.Environment.NewLine;
        return Mythings;
    }

}
