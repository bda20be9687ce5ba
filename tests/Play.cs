/*
 * Runs a scene through text commands to a Host and captures what reaches the console, then reads
 * the puzzle grid to pick cells and values and build the strings the screen should show. Log swaps
 * Console.Out for a StringWriter around an action, and Load and Do go through it, so loading and
 * each batch of commands can be checked by its output. The cell helpers walk the grid row by row
 * from 1 to Dimension, and Peers, Fit, Clash and Holder build on that walk through the grid's
 * regions. Log redirects a writer shared by the whole process, so the assembly attribute turns off
 * parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the host like a user and reads what the game shows and logs
public static class Play
{
    public static string Log(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            // Restoring in finally keeps a failing assertion inside the action from leaving later
            // output captured in this writer.
            Console.SetOut(old);
        }
        return log.ToString();
    }

    public static Host Load(string scene)
    {
        Host host = null;
        // The loading output is dropped here; only the host is kept.
        Log(() => host = Host.Load(scene));
        return host;
    }

    // Delivers the commands, each of which the scene must take; returns the console output
    public static string Do(this Host host, params string[] commands)
    {
        return Log(() =>
        {
            foreach (string c in commands)
            {
                // Command reports whether the scene accepted the command, and the command text is
                // the message, so a failure names the rejected command.
                Assert.True(host.Command(c), c);
            }
        });
    }

    public static int Count(string text, string part)
    {
        // Splitting gives one more piece than there are matches: "a,b,a" split on "a" is "", ",b,"
        // and "", so the count is 2.
        return text.Split(part).Length - 1;
    }

    public static IEnumerable<PuzzleCell> Cells(this Host host)
    {
        IEnumerable<int> d = Enumerable.Range(1, host.Dimension);
        // Rows are the outer loop: with Dimension 4 that is 16 cells from (1,1), (1,2) to (4,4).
        return d.SelectMany(r => d.Select(c => host.Grid.GetCellAt(r, c))).ToList();
    }

    public static PuzzleCell Blank(this Host host)
    {
        return host.Cells().First(c => c.CurrentValue == 0);
    }

    public static PuzzleCell Given(this Host host)
    {
        return host.Cells().First(c => c.CurrentValue != 0);
    }

    public static IEnumerable<PuzzleCell> Peers(this Host host, PuzzleCell cell)
    {
        return host.Grid.Regions.Where(r => r.MyCells.Contains(cell)).SelectMany(r => r.MyCells).Where(c => c != cell);
    }

    // A value that fits the cell, and one that one of its regions already holds
    public static int Fit(this Host host, PuzzleCell cell)
    {
        // First throws when the cell's peers already hold every value from 1 to Dimension.
        return Enumerable.Range(1, host.Dimension).First(v => host.Peers(cell).All(c => c.CurrentValue != v));
    }

    public static int Clash(this Host host, PuzzleCell cell)
    {
        // This needs at least one filled cell among the peers, or First throws.
        return host.Peers(cell).First(c => c.CurrentValue != 0).CurrentValue;
    }

    public static PuzzleCell Holder(this Host host, PuzzleCell cell, int value)
    {
        return host.Peers(cell).First(c => c.CurrentValue == value);
    }

    public static string At(PuzzleCell c)
    {
        return c.X + " " + c.Y;
    }

    public static string Show(this Host host, PuzzleCell c)
    {
        return host.Token(c.X, c.Y);
    }

    public static string Marks(int fit, int clash)
    {
        // The two values come out in ascending order with the clashing one starred: fit 2 and
        // clash 5 give "{2 5*}", fit 5 and clash 2 give "{2* 5}".
        return fit < clash ? "{" + fit + " " + clash + "*}" : "{" + clash + "* " + fit + "}";
    }

    public static string Values(this Host host)
    {
        return string.Join(" ", host.Cells().Select(c => c.CurrentValue));
    }

    // Every tile shows its cell: a locked given or a blank
    public static void ShowsPuzzle(this Host host, string image = "")
    {
        foreach (PuzzleCell c in host.Cells())
        {
            // A blank must show ".", and a filled cell its value in brackets after the optional
            // image text, such as "[7]".
            Assert.Equal(c.CurrentValue == 0 ? "." : "[" + image + c.CurrentValue + "]", host.Show(c));
        }
    }

    // Restarts the board with a single blank
    public static PuzzleCell OneBlank(this Host host)
    {
        // Integer division: on a 9 by 9 board 100 / 81 is 1, so the percentage is 2; Single then
        // demands exactly one blank after the restart.
        host.Grid.PercentBlank = 100 / (host.Dimension * host.Dimension) + 1;
        host.Do("restart");
        return Assert.Single(host.Cells(), c => c.CurrentValue == 0);
    }

    public static string[] ScreenLines(this Host host, string start)
    {
        return host.Screen().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(start)).ToArray();
    }

    // The region outlines shown, by the cells they surround
    public static string[] Outlines(this Host host)
    {
        // Lines are cut from "around" onward and sorted, so the comparison with OutlinesOf ignores
        // the leading text and the order on screen.
        return host.ScreenLines("outline").Select(l => l.Substring(l.IndexOf("around"))).OrderBy(l => l).ToArray();
    }

    // The outlines that hovering the cell should show: its regions' bounds
    public static string[] OutlinesOf(this Host host, PuzzleCell cell)
    {
        return host.Grid.Regions.Where(r => r.MyCells.Contains(cell)).Select(Bounds).OrderBy(l => l).ToArray();
    }

    public static string Bounds(PuzzleRegion r)
    {
        // A top-left 3 by 3 box gives "around rows 1-3 cols 1-3".
        return "around rows " + r.MyCells.Min(c => c.X) + "-" + r.MyCells.Max(c => c.X)
            + " cols " + r.MyCells.Min(c => c.Y) + "-" + r.MyCells.Max(c => c.Y);
    }

    public static string Key(IEnumerable<PuzzleCell> cells)
    {
        // Sorting the coordinate strings makes the key the same for any order of the same cells.
        return string.Join(" ", cells.Select(c => c.X + "," + c.Y).OrderBy(s => s));
    }

    // Same rotation: both turn the axes alike
    public static bool Same(Quaternion a, Quaternion b)
    {
        // Comparing where both rotations send two axes avoids comparing components, since q and -q
        // are the same turn; two axes fix the rotation.
        return Vector3.Distance(a * Vector3.up, b * Vector3.up) < 1e-3f
            && Vector3.Distance(a * Vector3.forward, b * Vector3.forward) < 1e-3f;
    }
}
