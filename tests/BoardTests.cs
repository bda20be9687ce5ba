/*
 * Scene-wide tests run on each board type: the grid lines a scene draws, the win when the last
 * blank gets a fitting value, and a restart that brings a new puzzle with the old tiles hidden.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// What every board does: its lines, the win, a restart
public class BoardTests
{
    [Theory]
    [InlineData("board", "")]
    [InlineData("tiles9", "Hash1|Hash2|Hash3|Hash4")]
    [InlineData("tiles6", "Hash1|Hash2|Hash3")]
    [InlineData("tiles4", "Hash1|Hash2")]
    [InlineData("jigsaw", "Static Region RGBA(1.000, 0.000, 0.000, 1.000)|Static Region RGBA(0.000, 1.000, 1.000, 1.000)"
        + "|Static Region RGBA(1.000, 0.920, 0.016, 1.000)|Static Region RGBA(0.000, 1.000, 0.000, 1.000)")]
    public void BoardDrawsItsLinesAndAFullCleanBoardWinsOnce(string scene, string lines)
    {
        Host h = Play.Load(scene);
        // Drawn lines are the screen lines starting "line ", stripped of that five-character
        // prefix and compared as sorted lists; "board" expects none, since RemoveEmptyEntries
        // turns "" into an empty list.
        Assert.Equal(lines.Split('|', StringSplitOptions.RemoveEmptyEntries).OrderBy(l => l), h.ScreenLines("line ").Select(l => l.Substring(5)).OrderBy(l => l));
        PuzzleCell cell = h.OneBlank();
        string tile = "tile " + Play.At(cell);
        int fit = h.Fit(cell);
        // With only one blank, a clashing value must report a collision and play no win sound.
        string log = h.Do("number " + h.Clash(cell), tile);
        Assert.Contains("There is at least One Collision left", log);
        Assert.DoesNotContain("WinSound", log);
        // The fitting value plus five frames must play the win sound exactly once.
        log = h.Do("number " + fit, tile, "frames 5");
        Assert.Equal(fit.ToString(), h.Show(cell));
        Assert.Equal(1, Play.Count(log, "Sound: WinSound"));
    }

    [Theory]
    [InlineData("board")]
    [InlineData("tiles9")]
    public void RestartShowsANewPuzzleWithNothingLeftOver(string scene)
    {
        Host h = Play.Load(scene);
        Transform frame = h.Frame.transform;
        int d = h.Dimension;
        string before = h.Values();
        h.Do("restart");
        Assert.NotEqual(before, h.Values());
        h.ShowsPuzzle();
        Transform[] tiles = Enumerable.Range(0, frame.childCount).Select(frame.GetChild)
            .Where(t => t.GetComponent<VisualTile>() != null || t.GetComponent<VisualTileBase>() != null).ToArray();
        // After the restart the frame holds two tiles per cell with one of each pair active, e.g.
        // d 9 gives 162 tiles, 81 active.
        Assert.Equal(2 * d * d, tiles.Length);
        Assert.Equal(d * d, tiles.Count(t => t.gameObject.activeSelf));
    }
}
