/*
 * Draws a hidden rectangle outline around the tiles of one PuzzleRegion, for VisualGrid's cells to
 * switch on while they are highlighted. The constructor maps each region cell to its
 * VisualPuzzleCell and registers itself with that cell. BuildVisualRegion then measures the tiles'
 * anchored positions and gives a UILineRenderer copy a closed five-point path. ShowHighlight and
 * HideHilight only toggle that renderer's enabled flag.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class VisualRegion
{

    public UnityEngine.UI.Extensions.UILineRenderer LineRendererPreFab;
    public GameObject GridFrameOfReference;
    public int TileSpacing;

    public PuzzleRegion MyRegion { get; private set; }


    /// <summary>
    /// Filled with AddFirst, so cells sit in reverse order of the region's own list.
    /// </summary>
    public LinkedList<VisualPuzzleCell> MyVisualCells = new LinkedList<VisualPuzzleCell>();
    private float RegionLeft;
    private float RegionBottom;
    private float RegionRight;
    private float RegionTop;
    private float RegionWidth;
    private float RegionHeight;

    public string Name;

    private RectTransform MyOrientation;
    private UnityEngine.UI.Extensions.UILineRenderer highlight;

    public VisualRegion()
    {

    }
    public VisualRegion(PuzzleRegion r, VisualPuzzleCell[][] VGG, string n,
                        UnityEngine.UI.Extensions.UILineRenderer lr, GameObject GFR,
                        int spacing)
    {
        this.MyRegion = r;
        this.Name = n;
        LineRendererPreFab = lr;
        GridFrameOfReference = GFR;
        TileSpacing = spacing;
        foreach (PuzzleCell c in MyRegion.MyCells)
        {
            // Expects each region cell's X and Y to index a built cell in the grid.
            VisualPuzzleCell vc = VGG[c.X][c.Y];
            MyVisualCells.AddFirst(vc);
            vc.AddRegion(this);
        }

        BuildVisualRegion();
    }

    private void BuildVisualRegion()
    {

        // Seeds all four extremes from one tile, so a region with no cells throws here.
        RectTransform PuzzleTile = MyVisualCells.First.Value.MyTile.GetComponent<RectTransform>();

        RegionLeft = PuzzleTile.anchoredPosition.x;
        RegionBottom = PuzzleTile.anchoredPosition.y;
        RegionRight = PuzzleTile.anchoredPosition.x;
        RegionTop = PuzzleTile.anchoredPosition.y;

        // After this loop RegionLeft and RegionBottom hold the largest x and y, and RegionRight
        // and RegionTop the smallest.
        foreach (VisualPuzzleCell v in MyVisualCells)
        {
            PuzzleTile = v.MyTile.GetComponent<RectTransform>();
            if (RegionLeft < PuzzleTile.anchoredPosition.x)
            {
                RegionLeft = PuzzleTile.anchoredPosition.x;
            }
            if (RegionBottom < PuzzleTile.anchoredPosition.y)
            {
                RegionBottom = PuzzleTile.anchoredPosition.y;
            }
            if (RegionRight > PuzzleTile.anchoredPosition.x)
            {
                RegionRight = PuzzleTile.anchoredPosition.x;
            }
            if (RegionTop > PuzzleTile.anchoredPosition.y)
            {
                RegionTop = PuzzleTile.anchoredPosition.y;
            }

        }

        // Uses the last tile visited for size. Half a tile pushes each extreme out to the tile
        // edge: tiles at x 0 and 110 with width 100 give RegionLeft 160 and RegionRight -50.
        RectTransform Orientation = PuzzleTile;
        RegionLeft += (Orientation.rect.width) / 2;
        RegionBottom += (Orientation.rect.height) / 2;
        RegionRight -= (Orientation.rect.width) / 2;
        RegionTop -= (Orientation.rect.height) / 2;

        // Re-parented to the frame with its local values kept, so the points share the tiles'
        // anchored coordinate space.
        highlight = UnityEngine.Object.Instantiate<UILineRenderer>(LineRendererPreFab, Orientation);
        highlight.transform.SetParent(GridFrameOfReference.transform, false);
        // Keeps any points already on the prefab and appends the corners. The fifth point repeats
        // the first to close the rectangle.
        List<Vector2> points = new List<Vector2>(highlight.Points);
        Vector2 point = new Vector2 { x = RegionRight, y = RegionBottom };
        points.Add(point);

        point = new Vector2 { x = RegionRight, y = RegionTop };
        points.Add(point);

        point = new Vector2 { x = RegionLeft, y = RegionTop };
        points.Add(point);

        point = new Vector2 { x = RegionLeft, y = RegionBottom };
        points.Add(point);

        point = new Vector2 { x = RegionRight, y = RegionBottom };
        points.Add(point);

        highlight.Points = points.ToArray();
        // Starts hidden until a cell in the region is highlighted.
        highlight.enabled = false;
    }
    /// <summary>
    /// Measures with localPosition and widens each side by half a tile plus half the spacing,
    /// otherwise building the same closed outline.
    /// </summary>
    private void OldBuildVisualRegion()
    {

        RegionLeft = MyVisualCells.First.Value.MyTile.transform.localPosition.x;
        RegionBottom = MyVisualCells.First.Value.MyTile.transform.localPosition.y;
        RegionRight = MyVisualCells.First.Value.MyTile.transform.localPosition.x;
        RegionTop = MyVisualCells.First.Value.MyTile.transform.localPosition.y;

        foreach (VisualPuzzleCell v in MyVisualCells)
        {
            if (RegionLeft < v.MyTile.transform.localPosition.x)
            {
                RegionLeft = v.MyTile.transform.localPosition.x;
            }
            if (RegionBottom < v.MyTile.transform.localPosition.y)
            {
                RegionBottom = v.MyTile.transform.localPosition.y;
            }
            if (RegionRight > v.MyTile.transform.localPosition.x)
            {
                RegionRight = v.MyTile.transform.localPosition.x;
            }
            if (RegionTop > v.MyTile.transform.localPosition.y)
            {
                RegionTop = v.MyTile.transform.localPosition.y;
            }

        }

        MyOrientation = MyVisualCells.First.Value.MyTile.GetComponent<RectTransform>();

        RegionLeft += (MyOrientation.rect.width + TileSpacing) / 2;
        RegionBottom += (MyOrientation.rect.height + TileSpacing) / 2;
        RegionRight -= (MyOrientation.rect.width + TileSpacing) / 2;
        RegionTop -= (MyOrientation.rect.height + TileSpacing) / 2;



        highlight = UnityEngine.Object.Instantiate<UILineRenderer>(LineRendererPreFab, MyOrientation);
        highlight.transform.SetParent(GridFrameOfReference.transform, false);
        List<Vector2> points = new List<Vector2>(highlight.Points);
        Vector2 point = new Vector2 { x = RegionRight, y = RegionBottom };
        points.Add(point);

        point = new Vector2 { x = RegionRight, y = RegionTop };
        points.Add(point);

        point = new Vector2 { x = RegionLeft, y = RegionTop };
        points.Add(point);

        point = new Vector2 { x = RegionLeft, y = RegionBottom };
        points.Add(point);

        point = new Vector2 { x = RegionRight, y = RegionBottom };
        points.Add(point);

        highlight.Points = points.ToArray();
        highlight.enabled = false;
    }

    public void ShowHighlight()
    {

        if (highlight != null)
        {
            if (!highlight.enabled)
            {
                highlight.enabled = true;
            }
        }
    }
    public void HighlightConflict(Image ConflictImage)
    {

    }
    public void HideHilight()
    {
        if (highlight != null)
        {
            highlight.enabled = false;
        }
    }
    void Start()
    {

    }

    void Update()
    {

    }
}
