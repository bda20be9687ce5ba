/*
 * Holds what the 3d tile views share: the cell and grid a tile stands for, whether it may be
 * played, its pencil marks and the region outlines it is listed in. Derived classes do the drawing
 * through the abstract methods. UpdateDisplayedValue only sets the state and asks them to redraw,
 * and DestroyYourself hides the outlines and locks the tile.
 */
using System.Collections;
using UnityEngine;

// Base of a cell's tile on the 3d grids; VisualPuzzleCell is its 2d twin
public abstract class VisualPuzzleTileBase
{
    public enum CanBePlayed { Unlocked, Locked };

    // UserEntered while the grid is in pencil mode, Normal otherwise
    public enum VisualState { Normal, UserEntered };

    public int X { get; protected set; }
    public int Y { get; protected set; }
    public PuzzleCell MyCell { get; protected set; }
    public VisualGrid_Square_3D_Tiles MyVG { get; protected set; }
    public CanBePlayed Playable { get; protected set; }
    public VisualState CurrentState = VisualState.UserEntered;

    protected ArrayList PencilValues = new ArrayList();
    protected ArrayList VisualRegionsIAmIn = new ArrayList();

    public VisualPuzzleTileBase()
    {
        // Every tile starts unlocked; the constructor that takes a cell runs this first through
        // this().
        Playable = CanBePlayed.Unlocked;
    }

    public VisualPuzzleTileBase(PuzzleCell c, VisualGrid_Square_3D_Tiles VG)
        : this()
    {
        X = c.X;
        Y = c.Y;
        MyCell = c;
        MyVG = VG;

        // index 0 is the holder, 1 to Dimension the marks
        for (int i = 0; i <= Camera.main.GetComponent<PuzzleDimension>().Dimension; i++)
        {
            // A mark is stored as its own number at its own index and as 0 when off, so with
            // Dimension 4 the list starts as five zeros.
            PencilValues.Add(0);
        }
    }

    public abstract void ShowTheRightTile();

    public abstract void UpdateDisplayedPencilMarks();

    public abstract void UpdateDisplayedSingleValue();

    public abstract void SetPencilCollisionColor(VisualTileBase box, bool collision);

    public abstract void SetCollisionColor(bool collision);

    public abstract void CreateHighlight(GameObject i);

    public abstract void DestroyHighlight();

    public void UpdateDisplayedValue(bool IsPencil)
    {
        if (IsPencil)
        {
            CurrentState = VisualState.UserEntered;
        }
        else
        {
            CurrentState = VisualState.Normal;
        }
        ShowTheRightTile();
    }

    public void TogglePencilMark(int i)
    {
        if (i == 0) // Skip the first since its the holder
        {
            return;
        }
        // Toggling flips index i between 0 and i: TogglePencilMark(3) on a clear mark stores 3,
        // and a second call stores 0 again. An i above Dimension throws from the ArrayList
        // indexer.
        if ((int)PencilValues[i] == i)
        {
            PencilValues[i] = 0;
        }
        else
        {
            PencilValues[i] = i;
        }
    }

    public void ShowHighlights()
    {
        // The foreach casts each entry, so the list must hold only VisualRegion3DTile objects.
        foreach (VisualRegion3DTile vr in VisualRegionsIAmIn)
        {
            vr.ShowHighlight();
        }
    }

    public void HideHighlights()
    {
        foreach (VisualRegion3DTile vr in VisualRegionsIAmIn)
        {
            vr.HideHighlight();
        }
    }

    public virtual void DestroyYourself()
    {
        HideHighlights();
        Playable = CanBePlayed.Locked;
    }
}
