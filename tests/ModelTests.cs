/*
 * Tests of the puzzle model behind the scenes: the regions each grid builds and the validity of
 * its givens, the collision checks of cells and regions, and the PlacedCellsList stack that the
 * generator pushes to and pops from.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class ModelTests
{
    /// <summary>
    /// Expected cell lists of the four jigsaw regions, written to match the Play.Key strings they
    /// are compared with.
    /// </summary>
    static readonly string[] JigSaw = { "1,1 1,2 2,2 2,3", "1,3 1,4 2,4 3,4", "2,1 3,1 4,1 4,2", "3,2 3,3 4,3 4,4" };

    // Rows, columns and boxes (3x3, 3 rows by 2 columns, 2x2) or the jigsaw's L and Z regions
    static Dictionary<string, string> Regions(Host host)
    {
        // Boxes span rows rows by cols columns: d 9 gives 3 by 3, d 6 gives 3 by 2, d 4 gives 2 by
        // 2.
        int d = host.Dimension, rows = d == 4 ? 2 : 3, cols = d / rows;
        List<PuzzleCell> cells = host.Cells().ToList();
        Dictionary<string, string> want = new Dictionary<string, string>();
        for (int i = 1; i <= d; i++)
        {
            want["row " + i] = Play.Key(cells.Where(c => c.X == i));
            want["col " + i] = Play.Key(cells.Where(c => c.Y == i));
            // Jigsaw grids have no boxes, so continue skips the box entry.
            if (host.Grid.JigSawRegions)
            {
                want["JigSaw Region " + i] = JigSaw[i - 1];
                continue;
            }
            // d/cols is the number of boxes across; for d 6, cell (4,5) gives 3/3*3 + 4/2 + 1 =
            // box 6.
            want["box " + i] = Play.Key(cells.Where(c => (c.X - 1) / rows * (d / cols) + (c.Y - 1) / cols + 1 == i));
        }
        return want;
    }

    [Theory]
    [InlineData("board")]
    [InlineData("tiles6")]
    [InlineData("tiles4")]
    [InlineData("jigsaw")]
    public void BuildPuzzleFillsEveryRegionValidly(string scene)
    {
        Host h = Play.Load(scene);
        int d = h.Dimension;
        Dictionary<string, string> want = Regions(h);
        Assert.Equal(want.Keys.OrderBy(k => k), h.Grid.Regions.Select(r => r.name).OrderBy(k => k));
        foreach (PuzzleRegion r in h.Grid.Regions)
        {
            Assert.Equal(want[r.name], Play.Key(r.MyCells));
            int[] givens = r.MyCells.Select(c => c.CurrentValue).Where(v => v != 0).ToArray();
            Assert.Equal(givens.Length, givens.Distinct().Count());
            Assert.All(givens, v => Assert.InRange(v, 1, d));
        }
        // Integer division: for d 9 and a PercentBlank of 50 this expects 4050/100 = 40 blanks.
        Assert.Equal(d * d * h.Grid.PercentBlank / 100, h.Cells().Count(c => c.CurrentValue == 0));
        // After a build the generator's working stacks are drained and the filled-in list holds
        // exactly the non-blank cells.
        Assert.Null(h.Grid.GetNextCell());
        Assert.Empty(h.Grid.GetToBeSeeded());
        Assert.Equal(Play.Key(h.Cells().Where(c => c.CurrentValue != 0)), Play.Key(h.Grid.GetFilledIn()));

        // With no blanks, a restart must give every region each value from 1 to d once, a full
        // solution.
        h.Grid.PercentBlank = 0;
        h.Do("restart");
        Assert.All(h.Grid.Regions, r => Assert.Equal(Enumerable.Range(1, d), r.MyCells.Select(c => c.CurrentValue).OrderBy(v => v)));
    }

    [Fact]
    public void CollisionsAndRegionChecksSeeEveryRegionButNoBlanks()
    {
        Host h = Play.Load("board");
        Assert.All(h.Cells(), c => Assert.False(c.AmIACollision()));
        PuzzleRegion box = h.Grid.Regions.First(r => r.name.StartsWith("box") && r.MyCells.Any(c => c.CurrentValue == 0)
            && r.MyCells.Any(c => c.CurrentValue != 0));
        PuzzleCell cell = box.MyCells.First(c => c.CurrentValue == 0);
        IEnumerable<PuzzleCell> line = h.Cells().Where(c => c.X == cell.X || c.Y == cell.Y);
        // a value in the box only, when there is one: the last region the cell is in must be looked at too
        PuzzleCell held = box.MyCells.Where(c => c.CurrentValue != 0).OrderBy(c => line.Any(l => l.CurrentValue == c.CurrentValue)).First();
        int fit = h.Fit(cell);

        // 0 stands for blank and must never count as found.
        Assert.False(cell.CheckAllRegionsForThisVal(0));
        Assert.False(cell.CheckAllRegionsForThisVal(fit));
        Assert.True(cell.CheckAllRegionsForThisVal(held.CurrentValue));
        Assert.False(box.IsCellaDuplicate(null));
        // Placing the held value makes both cells collisions; replacing it with fit must clear the
        // other cell too.
        cell.SetCurrentValue(held.CurrentValue);
        Assert.True(cell.AmIACollision());
        Assert.True(held.AmIACollision());
        Assert.True(box.IsCellaDuplicate(held));
        cell.SetCurrentValue(fit);
        Assert.False(cell.AmIACollision());
        Assert.False(held.AmIACollision());
    }

    [Fact]
    public void PlacedCellsListPopsTheLastPushCountsPushesAndTheGeneratorBacktracks()
    {
        Host h = Play.Load("board");
        PuzzleCell a = h.Given(), b = h.Cells().Last(c => c.CurrentValue != 0);
        // Pops leave TimesOnFinishedStack alone, so a pushed twice must end up 2 higher and b 1
        // higher.
        int timesA = a.TimesOnFinishedStack, timesB = b.TimesOnFinishedStack;
        PlacedCellsList list = new PlacedCellsList();
        list.Push(a);
        list.Push(b);
        // Pop returns the last push first.
        Assert.Same(b, list.Pop());
        list.Push(a);
        Assert.Same(a, list.Pop());
        Assert.Same(a, list.Pop());
        Assert.Empty(list);
        Assert.Equal(timesA + 2, a.TimesOnFinishedStack);
        Assert.Equal(timesB + 1, b.TimesOnFinishedStack);
        // Play.Log captures the log written while pushing a blank cell.
        Assert.Contains("placed a 0 on the filled in list", Play.Log(() => list.Push(h.Blank())));

        // a cell pushed again after a pop shows the generator went back
        bool backtracked = h.Cells().Any(c => c.TimesOnFinishedStack > 1);
        for (int i = 0; i < 5 && !backtracked; i++)
        {
            h.Do("restart");
            backtracked = h.Cells().Any(c => c.TimesOnFinishedStack > 1);
        }
        Assert.True(backtracked);
    }
}
