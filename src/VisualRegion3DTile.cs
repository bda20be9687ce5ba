/*
 * Draws the outline of one puzzle region on the 3d grid as a LineRenderer that stays hidden until
 * a tile of the region asks for it. The constructor links each of the region's cells to its 3d
 * tile in both directions. For rectangular regions it works out the outline itself; other shapes
 * must be given their points through BuildVisualRegionFromPointlist. Until an outline exists,
 * showing and hiding do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

// A region's outline on the 3d grids, shown while one of its tiles is highlighted
public class VisualRegion3DTile
{
    public PuzzleRegion MyRegion { get; private set; }
    public string Name;

    private LineRenderer LineRendererPreFab;
    private GameObject GridFrameOfReference;
    private int TileSpacing;
    private LinkedList<VisualPuzzle3DTile> MyVisualTiles = new LinkedList<VisualPuzzle3DTile>();
    private LineRenderer highlight;

    public VisualRegion3DTile(PuzzleRegion r, VisualPuzzle3DTile[][] VGG, string n,
                              LineRenderer lr, GameObject GFR, int spacing, bool IsRectangle)
    {
        MyRegion = r;
        Name = n;
        LineRendererPreFab = lr;
        GridFrameOfReference = GFR;
        TileSpacing = spacing;
        foreach (PuzzleCell c in MyRegion.MyCells)
        {
            // Tiles are looked up by the cell's 1-based X and Y, so VGG must be laid out like
            // SudokuGrid.GameGrid.
            VisualPuzzle3DTile vt = VGG[c.X][c.Y];
            MyVisualTiles.AddFirst(vt);
            vt.AddRegion(this);
        }

        // irregular regions get their outline from BuildVisualRegionFromPointlist
        if (IsRectangle)
        {
            BuildRectangle();
        }
    }

    private void BuildRectangle()
    {
        // The bounds start from one tile's centre and widen over all the tiles; y grows upward, so
        // the top is the largest y.
        RectTransform PuzzleTile = MyVisualTiles.First.Value.MyTile.GetComponent<RectTransform>();
        float RegionLeft = PuzzleTile.anchoredPosition3D.x;
        float RegionRight = PuzzleTile.anchoredPosition3D.x;
        float RegionTop = PuzzleTile.anchoredPosition3D.y;
        float RegionBottom = PuzzleTile.anchoredPosition3D.y;

        foreach (VisualPuzzle3DTile v in MyVisualTiles)
        {
            Vector3 p = v.MyTile.GetComponent<RectTransform>().anchoredPosition3D;
            RegionLeft = Mathf.Min(RegionLeft, p.x);
            RegionRight = Mathf.Max(RegionRight, p.x);
            RegionTop = Mathf.Max(RegionTop, p.y);
            RegionBottom = Mathf.Min(RegionBottom, p.y);
        }

        // The outline runs half a tile plus half the spacing outside the outer tile centres, which
        // puts it in the middle of the gap around the region; with 100-unit tiles and spacing 20
        // that is 60 units out.
        float HalfWidth = (PuzzleTile.rect.width + TileSpacing) / 2;
        float HalfHeight = (PuzzleTile.rect.height + TileSpacing) / 2;
        // Five points close the rectangle: top left, top right, bottom right, bottom left, then
        // top left again.
        List<Vector3> points = new List<Vector3>
        {
            new Vector3(RegionLeft - HalfWidth, RegionTop + HalfHeight, 0),
            new Vector3(RegionRight + HalfWidth, RegionTop + HalfHeight, 0),
            new Vector3(RegionRight + HalfWidth, RegionBottom - HalfHeight, 0),
            new Vector3(RegionLeft - HalfWidth, RegionBottom - HalfHeight, 0),
            new Vector3(RegionLeft - HalfWidth, RegionTop + HalfHeight, 0)
        };
        BuildVisualRegionFromPointlist(points);
    }

    public void BuildVisualRegionFromPointlist(List<Vector3> Points)
    {
        highlight = Object.Instantiate(LineRendererPreFab, GridFrameOfReference.GetComponent<Transform>());
        // The line is drawn as wide as the gap between tiles.
        highlight.startWidth = TileSpacing;
        highlight.endWidth = TileSpacing;
        highlight.positionCount = Points.Count;
        highlight.SetPositions(Points.ToArray());
        highlight.name = "Region " + Name;
        highlight.enabled = false;
    }

    public void ShowHighlight()
    {
        // highlight stays null for a region whose outline was never built, such as an irregular
        // region that was never given points.
        if (highlight != null)
        {
            highlight.enabled = true;
        }
    }

    public void HideHighlight()
    {
        if (highlight != null)
        {
            highlight.enabled = false;
        }
    }
}
