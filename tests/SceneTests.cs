/*
 * Loads scenes by name through Play and drives them with commands, checking the dial's icon ring,
 * its click-to-top turn and ping-pong swing, the tutorial's stages and scene buttons, its buttons'
 * highlight, sound and pulse, and the menu's two commands. Timing checks turn the dial's MoveTime
 * into frames with Time.deltaTime and step with "frames" commands, asserting a little before and a
 * little after a move should be done. Scene changes are read from the "Scene loaded" and "Scene
 * unloaded" lines in the log.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void DialIconsStandOnARingAndAClickedIconTurnsToTheTop()
    {
        Host h = Play.Load("dial");
        PlaceObjectsOnDial dial = h.Dial;
        // Integer division before the float conversion: nine prefabs give 40 degrees between
        // icons.
        float step = 360 / dial.ContextIconPrefabs.Count;
        // Frames in half a move; for example MoveTime 1 at a deltaTime of 0.02 gives 25.
        int half = (int)Math.Round(dial.MoveTime / 2 / Time.deltaTime);
        RotateIconClicked[] icons = dial.GetComponentsInChildren(typeof(RotateIconClicked)).Cast<RotateIconClicked>().ToArray();
        Assert.Equal(9, icons.Length);
        foreach (RotateIconClicked icon in icons)
        {
            // Icon n is expected at the centre plus (0, Distance, 0) turned (n - 1) steps about
            // the z axis, so icon 1 sits straight above the centre and icon 3 is 80 degrees around
            // with nine icons.
            Vector3 ring = Quaternion.AngleAxis(step * (icon.IamNumber - 1), Vector3.forward) * new Vector3(0, dial.Distance, 0);
            Assert.True(Vector3.Distance(dial.transform.position + ring, icon.transform.position) < 1e-3f, icon.name);
        }

        h.Do("icon 3", "frames " + (half - 2));
        // Two frames short of half the move time after the click, the dial must not have turned
        // yet.
        Assert.True(Play.Same(Quaternion.identity, dial.transform.rotation));
        h.Do("frames " + (2 * half + 5));
        // After 2 * half + 5 more frames, clicking icon 3 must leave the dial at three steps about
        // x, -120 degrees with nine icons.
        Assert.True(Play.Same(Quaternion.Euler(-step * 3, 0, 0), dial.transform.rotation));
        // the instant turn: from the start rotation, about the dial's up axis, in the same frame
        h.Do("top 2");
        Assert.True(Play.Same(Quaternion.Euler(0, -step * 2, 0), dial.transform.rotation));
    }

    [Fact]
    public void DialPingPongSwingsAwayAndBack()
    {
        Host h = Play.Load("dial");
        Transform dial = h.Dial.transform;
        TogglePingPong toggle = dial.Find("PingPong").GetComponent<TogglePingPong>();
        // One full swing, away and back, is taken to last three move times, counted in frames.
        int swing = (int)Math.Round(3 * h.Dial.MoveTime / Time.deltaTime);
        Assert.False(toggle.pingPong);
        h.Do("pingpong", "frames " + (swing / 4 - 1));
        Assert.True(toggle.pingPong);
        Assert.False(Play.Same(Quaternion.identity, dial.rotation));
        // A quarter swing less one frame in, the dial has left the start; after another three
        // quarters, swing - 1 frames in total, it must be back at the start.
        h.Do("frames " + (swing * 3 / 4));
        Assert.True(Play.Same(Quaternion.identity, dial.rotation));

        // the next click stops the swing where it is
        h.Do("frames 10", "pingpong");
        Quaternion stopped = dial.rotation;
        h.Do("frames 10");
        Assert.False(toggle.pingPong);
        Assert.False(Play.Same(Quaternion.identity, stopped));
        // Ten frames after the second click, the rotation must not have moved.
        Assert.True(Play.Same(stopped, dial.rotation));

        // swung from part way to icon 3, icon 1 comes in front of the dial's centre; the toggle still takes the click
        h.Do("icon 3", "frames 40", "pingpong", "frames 20");
        Transform icon1 = dial.GetComponentsInChildren(typeof(RotateIconClicked)).Cast<RotateIconClicked>().Single(i => i.IamNumber == 1).transform;
        // These bounds put icon 1 in front of the dial's centre and near its height, where it
        // covers the toggle.
        Assert.True(icon1.position.z < -2.5f && Math.Abs(icon1.position.y) < 0.5f);
        string log = h.Do("pingpong");
        Assert.False(toggle.pingPong);
        // The click must switch the swing off, and no "Rotate me" line may be logged.
        Assert.DoesNotContain("Rotate me", log);
    }

    [Theory]
    [InlineData("tutorial", 3, "Scene loaded: Scenes/Tutorial 1 (Single)", "Scene loaded: Scenes/Fancy Main Menu (Single)",
        "Scene loaded: Scenes/Tutorial 2 (Single)")]
    [InlineData("abcd", 2, "Scene unloaded: Scenes/Anim Testing|Scene loaded: Scenes/Anim Testing (Single)",
        "Scene unloaded: Scenes/Anim Testing|Scene loaded: Scenes/Fancy Main Menu (Single)",
        "Scene unloaded: Scenes/ABCD|Scene loaded: Scenes/Fancy Main Menu (Single)")]
    public void TutorialPlaysItsStagesInOrderAndLoadsItsScenes(string scene, int stages, string restart, string home, string next)
    {
        Host h = null;
        string log = Play.Log(() => h = Host.Load(scene));
        for (int s = 1; s <= stages; s++)
        {
            // Each stage's log, from the load or from the previous "play", must name exactly that
            // stage in a single Director line.
            Assert.Equal(new[] { "Director played: Stage " + s }, Lines(log, "Director"));
            log = h.Do("play");
        }
        // The "play" after the last stage must start no stage and must log the out-of-bounds
        // message.
        Assert.Empty(Lines(log, "Director"));
        Assert.Contains("Tried to play animation out of bounds", log);
        // The InlineData strings join the logged scene lines with "|", so for "abcd" the restart
        // button must unload and then load Anim Testing, in that order.
        Assert.Equal(restart, string.Join("|", Lines(h.Do("restartbutton"), "Scene ")));
        Assert.Equal(home, string.Join("|", Lines(h.Do("home"), "Scene ")));
        Assert.Equal(next, string.Join("|", Lines(h.Do("next"), "Scene ")));
    }

    static string[] Lines(string log, string start)
    {
        return log.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(start)).ToArray();
    }

    [Fact]
    public void TutorialButtonsHighlightPlayTheirSoundsAndPulseWhileFlagged()
    {
        Host h = Play.Load("tutorial");
        TutorialButtonBase button = h.Buttons[0];
        GameObject box = button.transform.Find("Highlight BoxSprite").gameObject;
        // "on" and "off" set the highlight box outright, and each "toggle" flips it.
        h.Do("highlight 1 on");
        Assert.True(box.activeSelf);
        h.Do("highlight 1 toggle");
        Assert.False(box.activeSelf);
        h.Do("highlight 1 toggle");
        Assert.True(box.activeSelf);
        h.Do("highlight 1 off");
        Assert.False(box.activeSelf);

        Assert.Contains("Sound: BrushSound", h.Do("enter 1"));
        Assert.Contains("Sound: ClickSound", h.Do("click 2"));
        Assert.Contains("Sound: BuzzSound", h.Do("buzz 2"));

        h.Do("flag 1 on", "frames 3");
        // Three frames after the flag is set, the pulse must have changed the scale.
        Assert.NotEqual(button.Original_Scale, button.transform.localScale);
        h.Do("flag 1 off");
        // Clearing the flag must restore the original scale at once and keep it there, and the
        // unflagged second button must stay at unit scale.
        Assert.Equal(button.Original_Scale, button.transform.localScale);
        h.Do("frames 3");
        Assert.Equal(button.Original_Scale, button.transform.localScale);
        Assert.Equal(Vector3.one, h.Buttons[1].transform.localScale);
    }

    [Fact]
    public void MenuLoadsTheEasyGameAndTheMainMenu()
    {
        Host h = Play.Load("menu");
        Assert.Contains("Scene loaded: Scenes/Solve World Problems (Single)", h.Do("easy"));
        Assert.Contains("Scene loaded: Scenes/Fancy Main Menu (Single)", h.Do("mainmenu"));
        // An unknown command must be rejected, and the usage line must list the menu's two
        // commands.
        Assert.StartsWith("usage: easy | mainmenu", Play.Log(() => Assert.False(h.Command("play"))));
    }
}
