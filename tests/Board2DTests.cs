/*
 * Tests of the flat 9x9 "board", "pictures" and "debug" scenes, each loaded into a Host by
 * Play.Load and driven by command strings passed to Do, which run in the order given. Results are
 * read back through the Host's text views (Show for one cell, Screen and ScreenLines for the
 * rendered screen, Outlines for drawn region outlines), through cell values, and through the
 * objects under the debug panel.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Board2DTests
{
    [Fact]
    public void NumberPlacesReplacesAndClearsAFreeTileButNotAGiven()
    {
        Host h = Play.Load("board");
        PuzzleCell cell = h.Blank(), given = h.Given();
        string tile = "tile " + Play.At(cell);
        // The assertions below treat clash as a value already shown by holder, in a region the
        // cell shares, and fit as a value that collides with nothing.
        int fit = h.Fit(cell), clash = h.Clash(cell);
        PuzzleCell holder = h.Holder(cell, clash);

        // A number is chosen first and then the tile is clicked; the clash marks both this cell
        // and the holder with a star.
        h.Do("number " + clash, tile);
        Assert.Equal(clash + "*", h.Show(cell));
        Assert.Equal("[" + clash + "]*", h.Show(holder));
        // Replacing the clash with fit also drops the holder's star, so collision marks must be
        // recomputed for the other cells in the region, not just the clicked one.
        h.Do("number " + fit, tile);
        Assert.Equal(fit.ToString(), h.Show(cell));
        Assert.Equal("[" + clash + "]", h.Show(holder));
        // With the same number chosen twice, the click is expected to place nothing and leave the
        // tile empty.
        h.Do("number " + clash, "number " + clash, tile);
        Assert.Equal(".", h.Show(cell));
        // A second click with the same number clears the placed value back to 0.
        h.Do("number " + fit, tile, tile);
        Assert.Equal(0, cell.CurrentValue);
        Assert.Equal(".", h.Show(cell));

        string shown = h.Show(given);
        // Clicks on a given tile must leave its display unchanged.
        h.Do("number " + fit, "tile " + Play.At(given));
        Assert.Equal(shown, h.Show(given));
    }

    [Fact]
    public void PencilMarksToggleAndShowRedWhenARegionHoldsTheValue()
    {
        Host h = Play.Load("board");
        PuzzleCell cell = h.Blank();
        string tile = "tile " + Play.At(cell);
        int fit = h.Fit(cell), clash = h.Clash(cell);
        // Pencil mode: each click adds a mark for the chosen number instead of placing a value.
        h.Do("pencil", "number " + fit, tile, "number " + clash, tile);
        Assert.Equal(Play.Marks(fit, clash), h.Show(cell));
        // Clicking again with clash still chosen removes only that mark, and no value is ever
        // placed.
        h.Do(tile);
        Assert.Equal("{" + fit + "}", h.Show(cell));
        Assert.Equal(0, cell.CurrentValue);
    }

    [Fact]
    public void HoverHighlightsAFreeTileAndOutlinesItsRegions()
    {
        Host h = Play.Load("board");
        PuzzleCell cell = h.Blank(), given = h.Given();
        // The highlight line is keyed by the cell's X,Y, not by the screen position Play.At gives.
        string hover = "hover " + Play.At(cell), mark = "cell highlight " + cell.X + "," + cell.Y;
        // A given tile gets its region outlines on hover but no cell highlight.
        h.Do("hover " + Play.At(given));
        Assert.Equal(h.OutlinesOf(given), h.Outlines());
        Assert.DoesNotContain("cell highlight", h.Screen());
        h.Do(hover);
        Assert.Equal(new[] { mark }, h.ScreenLines("cell highlight"));
        Assert.Equal(h.OutlinesOf(cell), h.Outlines());
        // Hover with no position moves the pointer off; the highlight object must be destroyed,
        // not only hidden.
        h.Do("hover");
        Assert.Empty(h.ScreenLines("cell highlight"));
        Assert.Empty(h.Outlines());
        Assert.Null(h.TileAt(cell.X, cell.Y).transform.Find("CellHighlight(Clone)"));
        // Leaving and returning after a value is placed must still produce exactly one highlight
        // line, never a duplicate.
        h.Do("number " + h.Fit(cell), "tile " + Play.At(cell), hover, "hover", hover);
        Assert.Equal(new[] { mark }, h.ScreenLines("cell highlight"));
    }

    [Fact]
    public void ContextButtonBubblesOverBubbleTimeAndDeflates()
    {
        Host h = Play.Load("board");
        // The button is expected to reach 1.5 scale only after some frames; choosing 5 then moves
        // the bubble from 3 to 5, and choosing 5 again deflates it so no Number line remains.
        h.Do("context 3");
        Assert.DoesNotContain("Number (3) scale (1.50, 1.50, 1.50)", h.Screen());
        h.Do("frames 12");
        Assert.Equal(new[] { "Number (3) scale (1.50, 1.50, 1.50) highlighted" }, h.ScreenLines("Number"));
        h.Do("context 5", "frames 12");
        Assert.Equal(new[] { "Number (5) scale (1.50, 1.50, 1.50) highlighted" }, h.ScreenLines("Number"));
        h.Do("context 5", "frames 12");
        Assert.Empty(h.ScreenLines("Number"));
    }

    [Fact]
    public void PicturesShowTheValuesAsImages()
    {
        Host h = Play.Load("pictures");
        h.ShowsPuzzle("Image");
        PuzzleCell cell = h.Blank();
        int fit = h.Fit(cell);
        h.Do("number " + fit, "tile " + Play.At(cell));
        // In this scene a value is shown as "Image" followed by the number instead of a digit.
        Assert.Equal("Image" + fit, h.Show(cell));
    }

    [Fact]
    public void DebugPanelShowsTheStacksAndGridAndStartsANewGame()
    {
        Host h = Play.Load("debug");
        // Carriage returns are stripped so the expected "\n" breaks match on any platform line
        // ending.
        Assert.Contains("next cell: none\nto be seeded: empty\n" + Panel(h), h.Screen().Replace("\r", ""));
        PuzzleCell cell = h.Blank();
        h.Do("number " + h.Fit(cell), "tile " + Play.At(cell));
        Assert.Contains(Panel(h), h.Screen().Replace("\r", ""));

        string before = h.Values();
        h.Do("newgame");
        Assert.NotEqual(before, h.Values());
        h.ShowsPuzzle();
        Assert.Contains(Panel(h), h.Screen().Replace("\r", ""));
        Transform[] panel = Enumerable.Range(0, h.DebugPanel.transform.childCount).Select(h.DebugPanel.transform.GetChild).ToArray();
        // The panel is expected to hold one FilledInTile fewer than the filled-in stack's count,
        // and one GridTile for each of the 81 cells.
        Assert.Equal(h.Grid.GetFilledIn().Count - 1, panel.Count(t => t.name == "FilledInTile(Clone)"));
        Assert.Equal(81, panel.Count(t => t.name == "GridTile(Clone)"));
    }

    // The filled in stack top first, then the grid, as the panel should show them
    static string Panel(Host h)
    {
        // Row r of the grid text lists the cells with X equal to r in Cells() order, joined by
        // spaces.
        return "filled in: " + string.Join(" ", h.Grid.GetFilledIn()) + "\ndebug grid:\n"
            + string.Join("\n", Enumerable.Range(1, 9).Select(r => string.Join(" ", h.Cells().Where(c => c.X == r))));
    }
}
