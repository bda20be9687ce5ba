/*
 * Builds one of eleven scenes in code, accepts text commands against it, and prints the board and
 * other visible state as text. Load resets the player loop and sets the puzzle size from the scene
 * name. It then builds the objects, keeping templates under an inactive Prefabs parent, and
 * finally wakes everything and runs a first frame. Command checks each command against which scene
 * fields are set and the argument ranges, then either calls the scene's methods or sets Input and
 * runs frames; every accepted command ends with one more frame. Screen reads back what the scene
 * shows: it finds the tiles under Frame by their X and Y and turns them into tokens, then adds
 * highlights, the debug panel, the dial and the tutorial buttons. Load must run before Command or
 * Screen, because the fields it fills decide which commands apply and which sections print.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

// The host's part of the Unity player: builds in code the objects that a scene would hold (blank placeholder
// art), delivers each command as Unity would, runs the frames, and prints what the screen shows.
public class Host
{
    /// <summary>
    /// Program checks its argument against this list, and Load's switch has a case for each of
    /// these names and throws on any other.
    /// </summary>
    public static readonly string[] Scenes = { "board", "pictures", "debug", "tiles9", "tiles6", "tiles4", "jigsaw", "dial", "tutorial", "abcd", "menu" };
    /// <summary>
    /// Width and height of the 2d and 3d tile templates and their colliders; each 3d pencil mark
    /// gets a third, 50 / 3 = 16 in integer division.
    /// </summary>
    public const int TileSize = 50;
    public const int TileSpacing = 5;

    /// <summary>
    /// The name passed to Load; only Usage reads it.
    /// </summary>
    public string Scene;
    /// <summary>
    /// Load sets 6 for tiles6 and 4 for tiles4 and jigsaw, leaving 9 otherwise; it bounds the
    /// number buttons, the pencil marks, IsCell and every loop over rows and columns.
    /// </summary>
    public int Dimension = 9;
    /// <summary>
    /// These stay null unless the scene's builder fills them; Command's guards and Screen's
    /// sections test them. The 2d scenes set Board and the 3d scenes set Board3D, never both.
    /// </summary>
    public SudokuGrid Grid;
    public VisualGrid Board;
    public VisualGrid_Square_3D_Tiles Board3D;
    public GameObject Frame;
    /// <summary>
    /// In the 3d scenes this is the same object as Board3D.UIFrame.
    /// </summary>
    public GameObject Numbers;
    public GameObject DebugPanel;
    public StartNewDebug NewGame;
    public PlaceObjectsOnDial Dial;
    public VisualGrid_4_Square_AnimatedTutorial Tutorial;
    public VisualGrid_ABCD_Tutorial_1 Abcd;
    public List<TutorialButtonBase> Buttons = new List<TutorialButtonBase>();
    public SceneLoader Menu;

    /// <summary>
    /// Inactive parent for the templates, so they take no part in the frames.
    /// </summary>
    private Transform Prefabs;
    /// <summary>
    /// The 2d tile that the last hover command entered, so the next hover can send it an exit
    /// first.
    /// </summary>
    private GameObject Hovered;

    public static Host Load(string scene)
    {
        Host host = new Host { Scene = scene };
        // Destroys the previous scene's objects and resets the clock and Input. It also puts the
        // loop into its loading state, so nothing built below is woken until StartScene.
        PlayerLoop.NewScene();
        // For example, "jigsaw" gives 4 and "dial" gives 9.
        host.Dimension = scene == "tiles6" ? 6 : scene == "tiles4" || scene == "jigsaw" ? 4 : 9;
        GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(PuzzleDimension));
        camera.transform.position = new Vector3(0, 0, -10);
        // The camera's PuzzleDimension gets the same size that the host uses for its own loops and
        // checks.
        camera.GetComponent<PuzzleDimension>().Dimension = host.Dimension;

        // prefabs wait under an inactive object, out of the scene's play
        host.Prefabs = Make("Prefabs", null).transform;
        host.Prefabs.gameObject.SetActive(false);
        switch (scene)
        {
            case "board": host.Build2D(false); break;
            case "pictures": host.Build2D(true); break;
            case "debug": host.Build2D(false); host.BuildDebugPanel(); break;
            case "tiles9": host.Build3D(typeof(VisualGrid_Square_3D_Tiles)); break;
            case "tiles6": host.Build3D(typeof(VisualGrid_6_Square_3D_Tiles)); break;
            case "tiles4": host.Build3D(typeof(VisualGrid_4_Square_3D_Tiles)); break;
            case "jigsaw": host.Build3D(typeof(VisualGrid_4_MixLnZ_Square_3D_Tiles)); break;
            case "dial": host.BuildDial(); break;
            case "tutorial": host.BuildTutorial(); break;
            case "abcd": host.BuildAbcd(); break;
            // The menu scene holds only a SceneLoader and builds no board.
            case "menu": host.Menu = Make("Menu", null, typeof(SceneLoader)).GetComponent<SceneLoader>(); break;
            default: throw new ArgumentException("unknown scene " + scene);
        }
        // Ends loading and calls Awake and OnEnable on every active object; the inactive Prefabs
        // subtree is skipped.
        PlayerLoop.StartScene();
        // The first frame calls each live behaviour's Start, then Update and LateUpdate, so the
        // screen printed after Load already shows the board those set up.
        PlayerLoop.Frame();
        return host;
    }

    /// <summary>
    /// SetParent with false keeps the new object's local values as they are; a null parent leaves
    /// it at the root.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// RectTransform goes first in the component list, then the object is sized width by height.
    /// </summary>
    static GameObject MakeUI(string name, Transform parent, float width, float height, params Type[] components)
    {
        GameObject go = Make(name, parent, components.Prepend(typeof(RectTransform)).ToArray());
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        return go;
    }

    /// <summary>
    /// The collider, width by height by 1, is what the player loop's raycast in Frame can hit when
    /// Click presses the mouse over this object.
    /// </summary>
    static GameObject Collidable(GameObject go, float width, float height)
    {
        go.AddComponent<Collider>().size = new Vector3(width, height, 1);
        return go;
    }

    /// <summary>
    /// Tiles are expected to appear as direct children of Frame, the GridFrameOfReference under the
    /// canvas; TileAt and Highlights only look there.
    /// </summary>
    void Build2D(bool pictures)
    {
        Grid = Make("SudokuGrid", null, typeof(SudokuGrid)).GetComponent<SudokuGrid>();
        GameObject canvas = MakeUI("Canvas", null, 800, 800, typeof(VisualGrid), typeof(AudioSource));
        Board = canvas.GetComponent<VisualGrid>();
        Frame = MakeUI("GridFrameOfReference", canvas.transform, 500, 500);
        Board.GridObject = Grid.gameObject;
        Board.GridFrameOfReference = Frame;
        Board.TileSpacing = TileSpacing;
        Board.WinSound = new AudioClip("WinSound");
        // A plain tile has one Text child named "Text"; a pencil tile has one Text per number,
        // named by that number.
        Board.TilePrefab = UITile("Tile", false);
        Board.PencilTilePrefab = UITile("PencilTile", true);
        Board.CellHighlight = MakeUI("CellHighlight", Prefabs, TileSize, TileSize, typeof(Image)).GetComponent<Image>();
        Board.LineRenderer = MakeUI("RegionOutline", Prefabs, 0, 0, typeof(UILineRenderer)).GetComponent<UILineRenderer>();
        Board.IsVisualPuzzle = pictures;
        // The loop runs only when pictures is true. It fills the public fields Image1 to Image9 by
        // reflection, each with a sprite named after its field, and Token prints the sprite name
        // when a tile's image has one.
        for (int n = 1; pictures && n <= 9; n++)
        {
            typeof(VisualGrid).GetField("Image" + n).SetValue(Board, new Sprite("Image" + n));
        }
        Numbers = MakeUI("Numbers", canvas.transform, 500, 50);
        // Each button is named "Number (n)", which the context command looks up by that name.
        for (int n = 1; n <= Dimension; n++)
        {
            MakeUI("Number (" + n + ")", Numbers.transform, 40, 40, typeof(Button), typeof(Image));
        }
    }

    Button UITile(string name, bool pencil)
    {
        GameObject tile = MakeUI(name, Prefabs, TileSize, TileSize, typeof(Button), typeof(Image), typeof(VisualTile));
        // For example, a pencil tile in a 9 by 9 scene gets children "1" to "9", while a plain
        // tile gets a single "Text".
        for (int n = 1; n <= (pencil ? Dimension : 1); n++)
        {
            MakeUI(pencil ? n.ToString() : "Text", tile.transform, TileSize, TileSize, typeof(Text));
        }
        return tile.GetComponent<Button>();
    }

    /// <summary>
    /// Needs Grid, so it only works after Build2D. The panel's children are a button for each stack
    /// at x 0 and 100 and the next-cell button at x 200; Panel reads them back by name.
    /// </summary>
    void BuildDebugPanel()
    {
        DebugPanel = MakeUI("DebugPanel", null, 600, 600, typeof(DebugVisualGrid));
        DebugPanel.transform.position = new Vector3(600, 0, 0);
        DebugVisualGrid grid = DebugPanel.GetComponent<DebugVisualGrid>();
        grid.GridObject = Grid.gameObject;
        grid.DebugTilePrefab = DebugTile("GridTile");
        // Both stack buttons start with the label "empty", which Stack prints ahead of the stack's
        // tiles.
        DebugStack<FilledInPuzzleStack>("FilledIn", "empty", 0);
        DebugStack<ToBeSeededStack>("ToBeSeeded", "empty", 100);
        GameObject next = MakeUI("NextCell", DebugPanel.transform, 60, 20, typeof(Button));
        next.transform.localPosition = new Vector3(200, 0, 0);
        MakeUI("Text", next.transform, 60, 20, typeof(Text)).GetComponent<Text>().text = "none";
        VisualizeNextCell nextCell = Make("NextCellView", next.transform, typeof(VisualizeNextCell)).GetComponent<VisualizeNextCell>();
        nextCell.GridObject = Grid.gameObject;
        nextCell.DebugPanel = DebugPanel;
        nextCell.DebugTilePrefab = DebugTile("NextCellTile");
        NewGame = Make("NewGame", null, typeof(StartNewDebug)).GetComponent<StartNewDebug>();
        NewGame.GridObject = Grid.gameObject;
        NewGame.DebugPanel = DebugPanel;
    }

    /// <summary>
    /// Makes a labelled button named after the stack and, under it, a view of type T that shares
    /// the grid and panel. The view's tile template is named name + "Tile", and Stack later looks
    /// for panel children called name + "Tile(Clone)".
    /// </summary>
    void DebugStack<T>(string name, string label, float x) where T : FilledInPuzzleStack, new()
    {
        GameObject top = MakeUI(name, DebugPanel.transform, 60, 20, typeof(Button));
        top.transform.localPosition = new Vector3(x, 0, 0);
        MakeUI("Text", top.transform, 60, 20, typeof(Text)).GetComponent<Text>().text = label;
        T stack = Make(name + "View", top.transform, typeof(T)).GetComponent<T>();
        stack.GridObject = Grid.gameObject;
        stack.DebugPanel = DebugPanel;
        stack.DebugTilePrefab = DebugTile(name + "Tile");
    }

    /// <summary>
    /// A 60 by 20 button with one Text child, the text that Label reads.
    /// </summary>
    Button DebugTile(string name)
    {
        GameObject tile = MakeUI(name, Prefabs, 60, 20, typeof(Button));
        MakeUI("Text", tile.transform, 60, 20, typeof(Text));
        return tile.GetComponent<Button>();
    }

    /// <summary>
    /// gridType is one of four board types, yet Board3D is looked up as VisualGrid_Square_3D_Tiles
    /// for all of them.
    /// </summary>
    void Build3D(Type gridType)
    {
        Grid = Make("SudokuGrid", null, typeof(SudokuGrid)).GetComponent<SudokuGrid>();
        // Jigsaw regions are turned on only for the jigsaw board type.
        Grid.JigSawRegions = gridType == typeof(VisualGrid_4_MixLnZ_Square_3D_Tiles);
        GameObject board = Make("Board", null, gridType, typeof(AudioSource));
        Board3D = board.GetComponent<VisualGrid_Square_3D_Tiles>();
        Frame = MakeUI("GridFrameOfReference", board.transform, 500, 500);
        Board3D.GridObject = Grid.gameObject;
        Board3D.GridFrameOfReference = Frame;
        Board3D.TileSpacing = TileSpacing;
        Board3D.WinSound = new AudioClip("WinSound");
        Board3D.PencilClickSound = new AudioClip("PencilClickSound");
        Board3D.TileClickSound = new AudioClip("TileClickSound");
        Board3D.TogglePencilModeClickSound = new AudioClip("TogglePencilModeClickSound");
        Board3D.PencilModeClickSound = new AudioClip("PencilModeClickSound");
        // The plain 3d tile shows its value on its own TextMeshPro, which Token reads, and carries
        // a collider of tile size.
        Board3D.TilePrefab = Collidable(MakeUI("Tile3D", Prefabs, TileSize, TileSize, typeof(VisualTile3D), typeof(TextMeshPro)), TileSize, TileSize);
        GameObject pencil = Collidable(MakeUI("PencilTile3D", Prefabs, TileSize, TileSize, typeof(VisualTile3D)), TileSize, TileSize);
        for (int n = 1; n <= Dimension; n++)
        {
            // The pencil marks are TextMeshPro children named "1" to Dimension, each TileSize / 3
            // = 16 wide and high.
            MakeUI(n.ToString(), pencil.transform, TileSize / 3, TileSize / 3, typeof(TextMeshPro));
        }
        Board3D.PencilTilePrefab = pencil;
        Board3D.HighlightLinePrefab = MakeUI("Line", Prefabs, 0, 0, typeof(LineRenderer)).GetComponent<LineRenderer>();
        // Unlike the 2d buttons, these number children have no Button or Image; Highlights reports
        // only their scale and any highlight child.
        Numbers = Board3D.UIFrame = Make("UIFrame", board.transform);
        for (int n = 1; n <= Dimension; n++)
        {
            MakeUI("Number (" + n + ")", Numbers.transform, 40, 40);
        }
        // The 3d tiles take their mouse messages from this input manager; the host keeps no
        // reference to it.
        Make("InputManager", null, typeof(InputManagerBase));
    }

    /// <summary>
    /// The nine icon templates get IamNumber 1 to 9 and 0.8 colliders. Command and Screen look for
    /// icons among the Dial's children, so they see them only once the dial has placed copies under
    /// itself.
    /// </summary>
    void BuildDial()
    {
        Dial = Make("Dial", null, typeof(PlaceObjectsOnDial)).GetComponent<PlaceObjectsOnDial>();
        Dial.Distance = 3;
        for (int n = 1; n <= 9; n++)
        {
            GameObject icon = Collidable(Make("Icon " + n, Prefabs, typeof(RotateIconClicked)), 0.8f, 0.8f);
            icon.GetComponent<RotateIconClicked>().IamNumber = n;
            Dial.ContextIconPrefabs.Add(icon);
        }
        // on the dial's x axis, beyond the ring, so no icon comes in front of it while the dial turns about x
        Collidable(Make("PingPong", Dial.transform, typeof(TogglePingPong)), 1, 1).transform.localPosition = new Vector3(Dial.Distance + 2, 0, 0);
    }

    /// <summary>
    /// Sets up three animation stages, the scenes to go to by path, and two buttons at world
    /// positions (100, 100) and (200, 100). Each button goes into Buttons, and commands address it
    /// by number B as Buttons[B - 1].
    /// </summary>
    void BuildTutorial()
    {
        Tutorial = Make("Tutorial", null, typeof(AudioSource), typeof(VisualGrid_4_Square_AnimatedTutorial)).GetComponent<VisualGrid_4_Square_AnimatedTutorial>();
        Tutorial.AnimationObjects = Stages(3);
        Tutorial.HomeScene = new SceneReference { path = "Scenes/Fancy Main Menu" };
        Tutorial.ReloadScene = new SceneReference { path = "Scenes/Tutorial 1" };
        Tutorial.NextScene = new SceneReference { path = "Scenes/Tutorial 2" };
        for (int b = 1; b <= 2; b++)
        {
            GameObject button = Collidable(MakeUI("Button " + b, null, 50, 50, typeof(TutorialButtonBase)), 50, 50);
            button.transform.position = new Vector3(100 * b, 100, 0);
            // The highlight starts inactive, so Screen first reports it as "off".
            MakeUI("Highlight BoxSprite", button.transform, 60, 60, typeof(Image)).SetActive(false);
            TutorialButtonBase tb = button.GetComponent<TutorialButtonBase>();
            tb.PulsingEnable = true;
            tb.MyVG = Tutorial;
            tb.BrushSound = new AudioClip("BrushSound");
            tb.ClickSound = new AudioClip("ClickSound");
            tb.BuzzSound = new AudioClip("BuzzSound");
            Buttons.Add(tb);
        }
        Make("InputManager", null, typeof(InputManagerBase));
    }

    void BuildAbcd()
    {
        Abcd = Make("ABCD Tutorial", null, typeof(AudioSource), typeof(VisualGrid_ABCD_Tutorial_1)).GetComponent<VisualGrid_ABCD_Tutorial_1>();
        // The ABCD tutorial gets two stages and no buttons.
        Abcd.AnimationObjects = Stages(2);
    }

    /// <summary>
    /// Each stage is a root object named "Stage 1" up to "Stage count", carrying a
    /// PlayableDirector.
    /// </summary>
    static GameObject[] Stages(int count)
    {
        return Enumerable.Range(1, count).Select(s => Make("Stage " + s, null, typeof(PlayableDirector))).ToArray();
    }

    // Delivers one command; false (after printing the usage) when the scene does not take it
    public bool Command(string line)
    {
        // Runs of spaces are dropped, so "tile  2 3" still gives three words.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Non-numeric arguments become -1 and so fail every range check. For example, "flag 1 on"
        // gives n = [1, -1], which is why flag and highlight test w[2] and IsButton looks only at
        // n[0].
        int[] n = w.Skip(1).Select(s => int.TryParse(s, out int v) ? v : -1).ToArray();
        bool board = Grid != null;
        bool ok = true;
        // An empty line becomes "", which matches no case and falls to the usage.
        switch (w.Length == 0 ? "" : w[0])
        {
            // Runs K - 1 frames here, and the frame after the switch makes K; "frames 3" gives 2 +
            // 1 = 3.
            case "frames" when n.Length == 1 && n[0] >= 1:
                for (int f = 1; f < n[0]; f++)
                {
                    PlayerLoop.Frame();
                }
                break;
            // Restarts the grid first, then whichever board the scene has.
            case "restart" when board && w.Length == 1:
                Grid.Restart();
                Board?.Restart();
                Board3D?.Restart();
                break;
            case "newgame" when NewGame != null && w.Length == 1:
                // the new game button also restarts the board
                NewGame.RestartGame();
                // Board needs no null check here, because NewGame exists only in the debug scene,
                // which is built by Build2D.
                Board.Restart();
                break;
            case "number" when board && n.Length == 1 && n[0] >= 1 && n[0] <= Dimension:
                // Only one of Board and Board3D is set, so exactly one of these two calls runs.
                Board?.NumberClicked(n[0]);
                Board3D?.NumberClicked(n[0]);
                break;
            case "pencil" when board && w.Length == 1:
                Board?.TogglePencil();
                Board3D?.TogglePencil();
                break;
            case "context" when Board != null && n.Length == 1 && n[0] >= 1 && n[0] <= Dimension:
                Board.ContextButtonClicked(Numbers.transform.Find("Number (" + n[0] + ")").gameObject);
                break;
            // In 2d the click goes straight to the tile's pointer handlers, and VisualTile ignores
            // it when its button is not interactable. In 3d, Click moves the mouse over the tile
            // and presses button 0 for a frame.
            case "tile" when board && IsCell(n):
                if (Board != null)
                {
                    Send<IPointerClickHandler>(TileAt(n[0], n[1]), h => h.OnPointerClick(new PointerEventData()));
                    // Leaves the switch so that a 2d tile is not also clicked through the mouse.
                    break;
                }
                Click(TileAt(n[0], n[1]));
                break;
            // Sends an exit to the previously hovered tile, then an enter to the new one; a bare
            // "hover" only leaves. Send does nothing for a null target, so the first hover and a
            // hover into nothing both work.
            case "hover" when Board != null && (w.Length == 1 || IsCell(n)):
                Send<IPointerExitHandler>(Hovered, h => h.OnPointerExit(new PointerEventData()));
                Hovered = w.Length == 1 ? null : TileAt(n[0], n[1]);
                Send<IPointerEnterHandler>(Hovered, h => h.OnPointerEnter(new PointerEventData()));
                break;
            // The same label as the case above, but only one of the two guards can hold. In 3d
            // only the mouse moves, and the frame after the switch lets the scene react; a bare
            // "hover" parks the pointer at -10000, -10000, away from every tile.
            case "hover" when Board3D != null && (w.Length == 1 || IsCell(n)):
                Input.mousePosition = w.Length == 1 ? new Vector3(-10000, -10000, 0) : TileAt(n[0], n[1]).transform.position;
                break;
            case "touch" when Board3D != null && IsCell(n):
                Touch(TileAt(n[0], n[1]).transform.position);
                break;
            case "icon" when Dial != null && n.Length == 1 && n[0] >= 1 && n[0] <= 9:
                // Picks among the dial's children the icon whose IamNumber is N; First throws if
                // there is none.
                Click(Dial.GetComponentsInChildren(typeof(RotateIconClicked)).Cast<RotateIconClicked>().First(i => i.IamNumber == n[0]).gameObject);
                break;
            case "pingpong" when Dial != null && w.Length == 1:
                Click(Dial.transform.Find("PingPong").gameObject);
                break;
            case "top" when Dial != null && n.Length == 1 && n[0] >= 0:
                Dial.InstantRotateToTop(n[0]);
                break;
            // These four commands act on whichever tutorial the scene has.
            case "play" when Tutorial != null || Abcd != null:
                Tutorial?.Play();
                Abcd?.Play();
                break;
            case "restartbutton" when Tutorial != null || Abcd != null:
                Tutorial?.RestartButtonClicked();
                Abcd?.RestartButtonClicked();
                break;
            case "home" when Tutorial != null || Abcd != null:
                Tutorial?.HomeButtonClicked();
                Abcd?.HomeButtonClicked();
                break;
            case "next" when Tutorial != null || Abcd != null:
                Tutorial?.NextButtonClicked();
                Abcd?.NextButtonClicked();
                break;
            // Only moves the mouse onto button B; the frame after the switch lets the scene notice
            // it.
            case "enter" when Tutorial != null && IsButton(n):
                Input.mousePosition = Buttons[n[0] - 1].transform.position;
                break;
            case "flag" when Tutorial != null && IsButton(n) && w.Length == 3 && (w[2] == "on" || w[2] == "off"):
                Buttons[n[0] - 1].StartPulseFromAnimator = w[2] == "on";
                break;
            // Three cases share this label and differ only in the third word.
            case "highlight" when Tutorial != null && IsButton(n) && w.Length == 3 && w[2] == "on":
                Buttons[n[0] - 1].TurnOnHighlight();
                break;
            case "highlight" when Tutorial != null && IsButton(n) && w.Length == 3 && w[2] == "off":
                Buttons[n[0] - 1].TurnOffHighlight();
                break;
            case "highlight" when Tutorial != null && IsButton(n) && w.Length == 3 && w[2] == "toggle":
                Buttons[n[0] - 1].toggleHighlight();
                break;
            case "click" when Tutorial != null && IsButton(n):
                Buttons[n[0] - 1].Click();
                break;
            case "buzz" when Tutorial != null && IsButton(n):
                Buttons[n[0] - 1].Buzz();
                break;
            case "easy" when Menu != null && w.Length == 1:
                Menu.LoadEasyGame();
                break;
            case "mainmenu" when Menu != null && w.Length == 1:
                Menu.LoadMenuScreen();
                break;
            // Also reached when a known command fails its guard, for example "number 10" in a 9 by
            // 9 scene.
            default:
                ok = false;
                break;
        }
        // A refused command runs no frame, and Program prints no screen for it.
        if (!ok)
        {
            Console.WriteLine("usage: " + Usage());
            return false;
        }
        // Every accepted command ends with one frame, so Update and LateUpdate react to it before
        // Screen reads the state.
        PlayerLoop.Frame();
        return true;
    }

    /// <summary>
    /// Board scenes list "context" in 2d and "touch" in 3d, and only the debug scene lists
    /// "newgame".
    /// </summary>
    string Usage()
    {
        string common = "frames K | quit";
        switch (Scene)
        {
            case "dial": return "icon N | pingpong | top N | " + common;
            case "tutorial": return "play | restartbutton | home | next | enter B | flag B on|off | highlight B on|off|toggle | click B | buzz B | " + common;
            case "abcd": return "play | restartbutton | home | next | " + common;
            case "menu": return "easy | mainmenu | " + common;
            default:
                return "number N | tile R C | pencil | hover R C | hover | restart | "
                    + (Board != null ? "context N | " : "touch R C | ") + (NewGame != null ? "newgame | " : "") + common;
        }
    }

    /// <summary>
    /// Exactly two arguments, each from 1 to Dimension; in tiles4, "tile 4 5" fails because 5 &gt;
    /// 4.
    /// </summary>
    bool IsCell(int[] n)
    {
        return n.Length == 2 && n.All(v => v >= 1 && v <= Dimension);
    }

    /// <summary>
    /// Checks only the first argument, from 1 to Buttons.Count; Buttons is empty outside the
    /// tutorial, so it is false there.
    /// </summary>
    bool IsButton(int[] n)
    {
        return n.Length >= 1 && n[0] >= 1 && n[0] <= Buttons.Count;
    }

    /// <summary>
    /// Calls the handler on every component of the target that implements T; a null target means no
    /// calls.
    /// </summary>
    static void Send<T>(GameObject target, Action<T> handler)
    {
        foreach (T h in target == null ? new T[0] : target.GetComponents<T>())
        {
            handler(h);
        }
    }

    // Mouse over the object, button 0 pressed for a frame, then released
    void Click(GameObject target)
    {
        // Frame clears the down state at its end and the release clears the held state, so the
        // frame that Command runs next sees no press.
        Input.mousePosition = target.transform.position;
        Input.PressMouseButton(0);
        PlayerLoop.Frame();
        Input.ReleaseMouseButton(0);
    }

    // A tap: the touch begins and ends over the point, then the finger is gone
    void Touch(Vector3 at)
    {
        // With the mouse marked absent, Frame skips its OnMouseDown raycast. The tap takes three
        // frames, began, ended and no touch, and then the mouse is restored.
        Input.mousePresent = false;
        Input.touchSupported = true;
        // Touch.position is a Vector2, so the point's z is dropped.
        Input.touches = new[] { new UnityEngine.Touch { position = at, phase = TouchPhase.Began } };
        PlayerLoop.Frame();
        Input.touches = new[] { new UnityEngine.Touch { position = at, phase = TouchPhase.Ended } };
        PlayerLoop.Frame();
        Input.touches = new UnityEngine.Touch[0];
        PlayerLoop.Frame();
        Input.mousePresent = true;
        Input.touchSupported = false;
    }

    // The tile or pencil tile that shows cell (r, c)
    public GameObject TileAt(int r, int c)
    {
        // Looks only at active direct children of Frame, matching a 2d VisualTile or a 3d
        // VisualTileBase whose X is r and Y is c. The first match wins, and null means no tile,
        // which Token shows as "?".
        foreach (Transform t in Children(Frame.transform).Where(t => t.gameObject.activeInHierarchy))
        {
            VisualTile vt = t.GetComponent<VisualTile>();
            VisualTileBase vt3 = t.GetComponent<VisualTileBase>();
            if ((vt != null && vt.X == r && vt.Y == c) || (vt3 != null && vt3.X == r && vt3.Y == c))
            {
                return t.gameObject;
            }
        }
        return null;
    }

    static IEnumerable<Transform> Children(Transform t)
    {
        // Direct children only, in child index order.
        return Enumerable.Range(0, t.childCount).Select(t.GetChild);
    }

    // [v] a locked given, v* shown red, {1 3*} pencil marks, . blank
    public string Token(int r, int c)
    {
        GameObject tile = TileAt(r, c);
        if (tile == null)
        {
            return "?";
        }
        if (Board != null)
        {
            Text[] texts = tile.GetComponentsInChildren(typeof(Text)).Cast<Text>().ToArray();
            // In 2d a pencil tile is recognized by the "PencilTile" prefix of its object name, and
            // in 3d by the IsPencilTile flag.
            if (tile.name.StartsWith("PencilTile"))
            {
                return Marks(texts.Select(t => (t.text, t.color)));
            }
            Button b = tile.GetComponent<Button>();
            // A sprite on the tile's image wins over its text, so picture scenes print sprite
            // names such as "Image3". A tile that is not interactable counts as locked.
            string value = b.image.sprite != null ? b.image.sprite.name : texts[0].text;
            return Value(value, !b.interactable, texts[0].color.Equals(Color.red));
        }
        VisualTile3D v = tile.GetComponent<VisualTile3D>();
        if (v.IsPencilTile)
        {
            return Marks(tile.GetComponentsInChildren(typeof(TextMeshPro)).Cast<TextMeshPro>().Select(t => (t.text, t.color)));
        }
        TextMeshPro tmp = tile.GetComponent<TextMeshPro>();
        return Value(tmp.text, !v.interactable, tmp.color.Equals(Color.red));
    }

    static string Value(string value, bool locked, bool red)
    {
        // For example, ("5", locked, red) gives "[5]*", and ("  ", not locked, not red) gives ".".
        value = value.Trim() == "" ? "." : value.Trim();
        return (locked ? "[" + value + "]" : value) + (red ? "*" : "");
    }

    static string Marks(IEnumerable<(string text, Color color)> marks)
    {
        // Blank marks are dropped and red ones get a star; marks "1", "" and a red "3" give "{1
        // 3*}", and no marks at all give ".".
        string[] shown = marks.Where(m => m.text.Trim() != "").Select(m => m.text.Trim() + (m.color.Equals(Color.red) ? "*" : "")).ToArray();
        return shown.Length == 0 ? "." : "{" + string.Join(" ", shown) + "}";
    }

    /// <summary>
    /// Sections come in a fixed order: the board and its highlights, the debug panel, the dial,
    /// then the tutorial buttons. Each section appears only when its object exists.
    /// </summary>
    public string Screen()
    {
        List<string> lines = new List<string>();
        if (Frame != null)
        {
            // Row r runs over columns 1 to Dimension. Every token is padded to the longest token's
            // width and each row's trailing spaces are trimmed; with tokens "5" and "[3]", the
            // width is 3 and the row reads "5   [3]".
            string[][] tokens = Enumerable.Range(1, Dimension).Select(r => Enumerable.Range(1, Dimension).Select(c => Token(r, c)).ToArray()).ToArray();
            int width = tokens.SelectMany(t => t).Max(t => t.Length);
            lines.AddRange(tokens.Select(row => string.Join(" ", row.Select(t => t.PadRight(width))).TrimEnd()));
            lines.AddRange(Highlights());
        }
        if (DebugPanel != null)
        {
            lines.AddRange(Panel());
        }
        if (Dial != null)
        {
            lines.Add("dial rotation " + Dial.transform.eulerAngles + ", pingpong " + Dial.GetComponentInChildren(typeof(TogglePingPong)).GetComponent<TogglePingPong>().pingPong);
            lines.AddRange(Dial.GetComponentsInChildren(typeof(RotateIconClicked)).Cast<RotateIconClicked>()
                               .Select(i => "icon " + i.IamNumber + " at " + i.transform.position));
        }
        foreach (TutorialButtonBase b in Buttons)
        {
            lines.Add(b.name + ": highlight " + (b.transform.Find("Highlight BoxSprite").gameObject.activeSelf ? "on" : "off")
                      + ", flag " + (b.StartPulseFromAnimator ? "on" : "off") + ", scale " + b.transform.localScale);
        }
        return string.Join(Environment.NewLine, lines);
    }

    // Shown cell highlights, region outlines (by the cells they surround) and board lines, grown number buttons
    IEnumerable<string> Highlights()
    {
        for (int r = 1; r <= Dimension; r++)
        {
            for (int c = 1; c <= Dimension; c++)
            {
                if (Highlighted(TileAt(r, c).transform))
                {
                    yield return "cell highlight " + r + "," + c;
                }
            }
        }
        foreach (Transform t in Children(Frame.transform))
        {
            UILineRenderer outline = t.GetComponent<UILineRenderer>();
            LineRenderer line = t.GetComponent<LineRenderer>();
            if (outline != null && outline.enabled)
            {
                // The UILineRenderer's 2d points are widened to Vector3 for Surrounded.
                yield return "outline around " + Surrounded(outline.Points.Select(p => (Vector3)p).ToArray());
            }
            else if (line != null && line.enabled && t.name.StartsWith("Region "))
            {
                yield return "outline " + t.name + " around " + Surrounded(Enumerable.Range(0, line.positionCount).Select(line.GetPosition).ToArray());
            }
            else if (line != null && line.enabled)
            {
                yield return "line " + t.name;
            }
        }
        foreach (Transform b in Children(Numbers.transform))
        {
            // A number button is listed when its scale is not one or when it has a highlight.
            if (b.localScale != Vector3.one || Highlighted(b))
            {
                yield return b.name + " scale " + b.localScale + (Highlighted(b) ? " highlighted" : "");
            }
        }
    }

    // Destroying a highlight's Image leaves its object behind, showing nothing
    static bool Highlighted(Transform t)
    {
        return Children(t).Any(h => h.name == "CellHighlight(Clone)" && h.GetComponent<Image>() != null);
    }

    // The rows and columns of the tiles inside the points' bounds
    string Surrounded(Vector3[] points)
    {
        List<(int r, int c)> cells = new List<(int r, int c)>();
        for (int r = 1; r <= Dimension; r++)
        {
            for (int c = 1; c <= Dimension; c++)
            {
                Vector3 p = TileAt(r, c).transform.localPosition;
                // The inequalities are strict, so a tile whose position lies exactly on the
                // bounding box's edge is not counted.
                if (p.x > points.Min(q => q.x) && p.x < points.Max(q => q.x) && p.y > points.Min(q => q.y) && p.y < points.Max(q => q.y))
                {
                    cells.Add((r, c));
                }
            }
        }
        // Gives the range of the rows and columns found, not each cell; for example, "rows 1-3
        // cols 4-6".
        return cells.Count == 0 ? "nothing" : "rows " + cells.Min(x => x.r) + "-" + cells.Max(x => x.r) + " cols " + cells.Min(x => x.c) + "-" + cells.Max(x => x.c);
    }

    // The debug panel: next cell, both stacks top first, the debug grid
    IEnumerable<string> Panel()
    {
        yield return "next cell: " + Label(DebugPanel.transform.Find("NextCell"));
        yield return "to be seeded: " + string.Join(" ", Stack("ToBeSeeded"));
        yield return "filled in: " + string.Join(" ", Stack("FilledIn"));
        yield return "debug grid:";
        string[] grid = Tiles("GridTile(Clone)").ToArray();
        // The debug tiles come sorted top row first, and every Dimension of them make one printed
        // row; 81 tiles give 9 rows.
        for (int r = 0; r < grid.Length; r += Dimension)
        {
            yield return string.Join(" ", grid.Skip(r).Take(Dimension));
        }
    }

    IEnumerable<string> Stack(string name)
    {
        // The stack button's label comes first, followed by its tiles in screen order.
        return Tiles(name + "Tile(Clone)").Prepend(Label(DebugPanel.transform.Find(name)));
    }

    IEnumerable<string> Tiles(string name)
    {
        // Only direct children of the panel with exactly this name, ordered by world y from high
        // to low, then by x from low to high.
        return Children(DebugPanel.transform).Where(t => t.name == name)
                   .OrderByDescending(t => t.position.y).ThenBy(t => t.position.x).Select(Label);
    }

    static string Label(Transform button)
    {
        // Returns the first Text found on the button or below it.
        return ((Text)button.GetComponentInChildren(typeof(Text))).text;
    }
}
