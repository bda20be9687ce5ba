/*
 * Tests of the 3D scenes "tiles9" and "jigsaw", driven through a Host by command strings, checking
 * tile values, sounds written to the log that Do returns, number bubbling, region outlines and the
 * mouse and touch path through the input manager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Board3DTests
{
    [Fact]
    public void Tiles9BubblesNumbersAndPlacesValuesAndPencilMarksWithSounds()
    {
        Host h = Play.Load("tiles9");
        PuzzleCell cell = h.Blank(), given = h.Given();
        string tile = "tile " + Play.At(cell);
        int fit = h.Fit(cell), clash = h.Clash(cell);
        PuzzleCell holder = h.Holder(cell, clash);

        // Here the bubbled number reaches 1.5 scale after 12 frames without the "highlighted"
        // suffix the 2D board shows.
        h.Do("number " + clash, "frames 12");
        Assert.Equal(new[] { "Number (" + clash + ") scale (1.50, 1.50, 1.50)" }, h.ScreenLines("Number"));
        Assert.Contains("Sound: TileClickSound", h.Do(tile));
        Assert.Equal(clash + "*", h.Show(cell));
        Assert.Equal("[" + clash + "]*", h.Show(holder));
        h.Do("number " + fit, tile);
        Assert.Equal(fit.ToString(), h.Show(cell));
        Assert.Equal("[" + clash + "]", h.Show(holder));
        // A click with the placed number still chosen clears the tile.
        h.Do(tile);
        Assert.Equal(".", h.Show(cell));
        // Choosing clash twice deselects it, so the click places nothing and no number stays
        // bubbled.
        h.Do(tile, "number " + clash, "number " + clash, tile, "frames 12");
        Assert.Equal(".", h.Show(cell));
        Assert.Empty(h.ScreenLines("Number"));
        string shown = h.Show(given);
        // A given tile takes no value and plays no click sound.
        Assert.DoesNotContain("TileClickSound", h.Do("number " + fit, "tile " + Play.At(given)));
        Assert.Equal(shown, h.Show(given));

        // Fit is chosen again from the previous step, so the first click marks fit and the second
        // marks clash, each with a pencil click sound.
        string log = h.Do("pencil", tile, "number " + clash, tile);
        Assert.Equal(2, Play.Count(log, "Sound: PencilClickSound"));
        Assert.Equal(Play.Marks(fit, clash), h.Show(cell));
        h.Do(tile);
        Assert.Equal("{" + fit + "}", h.Show(cell));
    }

    [Fact]
    public void JigsawHoverOutlinesTheIrregularRegionAroundItsCells()
    {
        Host h = Play.Load("jigsaw");
        // One pass for each of the four jigsaw regions of the 4x4 grid.
        for (int k = 1; k <= 4; k++)
        {
            PuzzleRegion region = h.Grid.Regions.Single(r => r.name == "JigSaw Region " + k);
            PuzzleCell cell = region.MyCells.First();
            h.Do("hover " + Play.At(cell));
            Assert.Equal(h.OutlinesOf(cell), h.Outlines());
            Assert.Contains("outline Region JigSaw Region " + k + " " + Play.Bounds(region), h.Screen());
            LineRenderer line = h.Frame.transform.Find("Region JigSaw Region " + k).GetComponent<LineRenderer>();
            Vector3[] outline = Enumerable.Range(0, line.positionCount).Select(line.GetPosition).ToArray();
            foreach (PuzzleCell c in h.Cells())
            {
                // Every tile centre must fall inside the drawn outline exactly when its cell
                // belongs to the region, so the LineRenderer traces the irregular shape and not a
                // bounding box.
                Assert.Equal(region.MyCells.Contains(c), Inside(outline, h.TileAt(c.X, c.Y).transform.localPosition));
            }
            h.Do("hover");
            Assert.Empty(h.Outlines());
        }
    }

    /// <summary>
    /// Even-odd ray test in x and y (z ignored): each polygon edge that straddles the horizontal
    /// line through q and crosses it to the right of q flips the result. For the square
    /// (0,0),(2,0),(2,2),(0,2) and q (1,1), only the edge at x 2 counts, one flip, so inside. The
    /// straddle check keeps the edge's y values unequal, so the division never divides by zero.
    /// </summary>
    static bool Inside(Vector3[] p, Vector3 q)
    {
        bool inside = false;
        for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
        {
            if ((p[i].y > q.y) != (p[j].y > q.y) && q.x < (p[j].x - p[i].x) * (q.y - p[i].y) / (p[j].y - p[i].y) + p[i].x)
            {
                inside = !inside;
            }
        }
        return inside;
    }

    [Fact]
    public void MouseAndTouchReachTheTilesThroughTheInputManager()
    {
        Host h = Play.Load("tiles9");
        // b is the last empty cell in Cells() order.
        PuzzleCell a = h.Blank(), b = h.Cells().Last(c => c.CurrentValue == 0), given = h.Given();
        Assert.Contains("Sending Mouse into", h.Do("hover " + Play.At(a)));
        Assert.Equal(h.OutlinesOf(a), h.Outlines());
        Assert.Contains("Sending Mouse OUT", h.Do("hover"));
        Assert.Empty(h.Outlines());

        int fit = h.Fit(a);
        Assert.Contains("INPUT MANAGER: Recieved mouse down", h.Do("number " + fit, "tile " + Play.At(a)));
        Assert.Equal(fit, a.CurrentValue);
        // b's value is chosen and placed by a touch at its position instead of a mouse click.
        h.Do("hover", "number " + fit, "number " + h.Fit(b), "touch " + Play.At(b));
        Assert.Equal(h.Fit(b).ToString(), h.Show(b));

        // moving straight from one tile to the next keeps the outlines of the regions they share
        h.Do("hover 1 1", "hover 1 2");
        Assert.Equal(h.OutlinesOf(h.Grid.GetCellAt(1, 2)), h.Outlines());

        // a button held over a tile for several frames is reported down until it is released
        ButtonEvents seen = h.TileAt(given.X, given.Y).AddComponent<ButtonEvents>();
        h.Do("hover " + Play.At(given));
        // Input.PressMouseButton holds the button down until released; three frames held must
        // still give a single Down event.
        Input.PressMouseButton(0);
        h.Do("frames 3");
        Assert.Equal(new[] { ButtonEventType.Down }, seen.Events);
        Input.ReleaseMouseButton(0);
        h.Do("frames 1");
        Assert.Equal(new[] { ButtonEventType.Down, ButtonEventType.Up }, seen.Events);

        // on a machine that takes touch as well, the mouse with no touches still reaches the tile under it
        Input.touchSupported = true;
        h.Do("hover " + Play.At(a), "frames 3");
        Assert.Equal(h.OutlinesOf(a), h.Outlines());
    }

    /// <summary>
    /// Added to a tile to record, in order, the event type of each SCIMouseButton message that
    /// reaches that tile's object.
    /// </summary>
    class ButtonEvents : MonoBehaviour
    {
        public List<ButtonEventType> Events = new List<ButtonEventType>();

        public void SCIMouseButton(MouseButtonState BS)
        {
            Events.Add(BS.EVT);
        }
    }
}
