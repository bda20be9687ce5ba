/*
 * Builds and drives the on-screen puzzle board from the SudokuGrid on GridObject. Initalize
 * creates one value tile and one pencil tile per cell and wraps each pair in a VisualPuzzle3DTile
 * stored in VisualGameGrid. It then builds region outlines and draws the block dividers; Restart
 * tears all of that down and repeats it. Each frame UpdateGameVisualizer compares its own step
 * counter with the grid's and, when behind, redraws every tile and checks for a finished board.
 * NumberClicked, TogglePencil and GameTileClicked change the selected number, the pencil mode or a
 * cell value, then force that redraw by zeroing the step counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class VisualGrid_Square_3D_Tiles : VisualGridBase
{

    // Audio
    public AudioClip WinSound;
    public AudioClip PencilClickSound;
    public AudioClip TileClickSound;
    public AudioClip TogglePencilModeClickSound;
    public AudioClip PencilModeClickSound;

    public GameObject TilePrefab;
    public GameObject PencilTilePrefab;
    public LineRenderer HighlightLinePrefab;

    // Scene References publicly exposed so that the 
    // objects can be anim objects.
    public GameObject GridObject;
    public GameObject GridFrameOfReference;
    public GameObject UIFrame;
    /// <summary>
    /// Gap added between neighbouring tiles in BuildPuzzleGrid, also used as the divider line
    /// width.
    /// </summary>
    public int TileSpacing;
    /// <summary>
    /// Rows then columns, both 1-based: index 0 of the outer array and of each row stays null, so
    /// loops run 1..Dimension and foreach loops must skip nulls.
    /// </summary>
    public VisualPuzzle3DTile[][] VisualGameGrid;
    public ArrayList VisualRegions;
    public SudokuGrid GameGridInstance;


    public Vector3 BubbleScale = new Vector3(0.5f, 0.5f, 0.5f);
    public float BubbleTime = 0.5f;
    /// <summary>
    /// Last grid StepCounter this view has drawn; when it lags, UpdateGameVisualizer redraws, and
    /// setting it to 0 forces a redraw while the grid's counter is above zero.
    /// </summary>
    private int MyStepCounter = 0;
    /// <summary>
    /// Number chosen on the number pad; 0 means none, which makes a tile click clear the cell.
    /// </summary>
    private int CurrentNumberSelectionContext = 0;
    private bool PencilMode = false;

    /// <summary>
    /// Number-pad button currently enlarged, kept so it can be shrunk back when the selection
    /// changes.
    /// </summary>
    private GameObject CurrentContextObject = null;
    private Vector3 PreBubbleScale;



    // Class Constructor
    public VisualGrid_Square_3D_Tiles()
        : base()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // Skips building when the grid already exists, so an earlier Initalize or Restart is not
        // duplicated.
        if (VisualGameGrid == null)
        {
            this.Initalize();
        }
    }


    public virtual void Initalize()
    {
        GameGridInstance = GridObject.GetComponent<SudokuGrid>();

        // If the puzzle data is not ready, nothing is built and VisualGameGrid stays null until
        // another Initalize or Restart call.
        if (GameGridInstance.GameGrid == null)
        {
            return;
        }

        // One extra slot so row indexes can run 1..Dimension; each row is created by
        // BuildPuzzleGrid.
        VisualGameGrid = new VisualPuzzle3DTile[Camera.main.GetComponent<PuzzleDimension>().Dimension + 1][];

        VisualRegions = new ArrayList();

        // Order matters: regions and dividers read tile objects from VisualGameGrid, which
        // BuildPuzzleGrid fills.
        BuildPuzzleGrid();
        BuildVisualRegions();

        DrawInternalBoundryLines();
    }


    // Update is called once per frame
    void Update()
    {
        this.UpdateGameVisualizer();
    }


    public virtual void BuildPuzzleGrid()
    {
        RectTransform FrameOfReferenceColliderBox = GridFrameOfReference.GetComponent<RectTransform>();

        Debug.Log("Building 3d visual grid Dimensions " + Camera.main.GetComponent<PuzzleDimension>().Dimension);
        // Dimension is read from the PuzzleDimension on the main camera on every pass, so it must
        // stay the same between building and destroying the board.
        for (int i = 1; i <= Camera.main.GetComponent<PuzzleDimension>().Dimension; i++)
        {
            VisualGameGrid[i] = new VisualPuzzle3DTile[Camera.main.GetComponent<PuzzleDimension>().Dimension + 1];

            for (int j = 1; j <= Camera.main.GetComponent<PuzzleDimension>().Dimension; j++)
            {

                // Instantiate a new tile, and make it a child of the frame object so that it can inherit things like 
                // group height, width, and color
                GameObject VT = Instantiate(TilePrefab, GridFrameOfReference.GetComponent<Transform>());
                // The pencil tile shares the value tile's parent and position; VisualPuzzle3DTile
                // shows one and hides the other.
                GameObject PT = Instantiate(PencilTilePrefab, GridFrameOfReference.GetComponent<Transform>());

                RectTransform RT = VT.GetComponent<RectTransform>();
                RectTransform PRT = PT.GetComponent<RectTransform>();

                // 2d transform calculations based on the tiles dimensions
                RT.anchorMin = new Vector2(0, 1);
                RT.anchorMax = new Vector2(0, 1);

                PRT.anchorMin = new Vector2(0, 1);
                PRT.anchorMax = new Vector2(0, 1);

                RT.anchoredPosition = new Vector2(.5f, .5f);
                PRT.anchoredPosition = new Vector2(.5f, .5f);


                // Calculate the new tiles position
                Vector3 v;
                // Columns move right and rows move down from the frame's top edge. Example: frame
                // at (0,0) with height 1000, tiles 100 by 100, spacing 10: cell (1,1) lands at x
                // 0+10+110 = 120, y 0+1000+10-110 = 900, and cell (2,2) at x 230, y 790.
                v.x = FrameOfReferenceColliderBox.position.x + TileSpacing + ((RT.rect.width + (TileSpacing)) * j);
                v.y = (FrameOfReferenceColliderBox.position.y +
                                    FrameOfReferenceColliderBox.rect.height +
                                        TileSpacing - ((RT.rect.height + TileSpacing) * i));

                v.z = 0;
                VT.transform.position = v;
                PT.transform.position = v;

                // Snap it into its place
                RT.SetParent(FrameOfReferenceColliderBox);
                PRT.SetParent(FrameOfReferenceColliderBox);

                // Assign the cells game logic
                VisualGameGrid[i][j] = new VisualPuzzle3DTile(GameGridInstance.GetCellAt(i, j), this, VT, PT);

            }
        }
    }

    public virtual void BuildVisualRegions()
    {
        int i = 1;

        foreach (PuzzleRegion r in GameGridInstance.Regions)
        {
            // Regions are named "1", "2", ... in the order GameGridInstance.Regions yields them;
            // i++ passes the value before incrementing.
            VisualRegion3DTile R = new VisualRegion3DTile(r,
                                                     VisualGameGrid,
                                                     (i++).ToString(),
                                                     HighlightLinePrefab,
                                                     GridFrameOfReference,
                                                     TileSpacing,
                                                     true);
            this.VisualRegions.Add(R);
        }
    }

    private void DestroyGameVisualizer()
    {

        // Nothing to remove when Initalize never built a grid.
        if (this.VisualGameGrid == null)
            return;


        for (int i = 1; i <= Camera.main.GetComponent<PuzzleDimension>().Dimension; i++)
        {
            for (int j = 1; j <= Camera.main.GetComponent<PuzzleDimension>().Dimension; j++)
            {
                // Each tile removes its own value and pencil objects.
                this.VisualGameGrid[i][j].DestroyYourself();
            }
        }

        // the board lines and region outlines are built again by Initalize
        foreach (Component line in GridFrameOfReference.GetComponentsInChildren(typeof(LineRenderer)))
        {
            Destroy(line.gameObject);
        }
    }

    public void UpdateGameVisualizer()
    {

        bool isThereACollision = false;

        // Redraws only when the grid's StepCounter is ahead of the last drawn step, so frames with
        // no change cost only this comparison.
        if (MyStepCounter < this.GameGridInstance.StepCounter)
        {
            foreach (VisualPuzzle3DTile[] row in this.VisualGameGrid)
            {
                // Row 0 and cell 0 of each row are never filled, hence the null checks.
                if (row != null)
                {
                    foreach (VisualPuzzle3DTile cell in row)
                    {
                        if (cell != null)
                        {
                            cell.UpdateDisplayedValue(this.PencilMode);
                            if (cell.MyCell.AmIACollision())
                            {
                                isThereACollision = true;
                            }

                        }
                    }
                }
            }

            GameGridInstance.AnyBlanksLeft();

            // The board counts as finished only when no blanks remain and no cell reported a
            // collision during this redraw; then the win sound plays for this redraw.
            if (GameGridInstance.AnyBlanksLeft())
            {
                Debug.Log("Still Blanks, Keep PLAYING");
            }
            else if (isThereACollision)
            {
                Debug.Log("There is at least One Collision left, Keep Playing");
            }
            else
            {
                Debug.Log("GAME IS FINISHED STOP PLAYING");

                this.gameObject.GetComponent<AudioSource>().PlayOneShot(WinSound);
            }

            // Recording the drawn step stops the next frame from redrawing again.
            MyStepCounter = GameGridInstance.StepCounter;
        }

    }


    public override void Restart()
    {
        // Tear down first, so the old tiles and lines are gone before Initalize creates a fresh
        // set under the same frame.
        this.DestroyGameVisualizer();
        this.Initalize();
    }

    public virtual void NumberClicked(int n)
    {
        Debug.Log("Visual 3d grid was notified Context button " + n + " was clicked");

        // The previously enlarged button shrinks back before any new one grows.
        if ((this.CurrentNumberSelectionContext != 0) &&
            (CurrentContextObject != null))
        {
            this.DeflateObject(CurrentContextObject);
        }


        // Pressing the selected number again deselects it (context 0). Example: with 3 selected,
        // pressing 3 gives 0; with 3 selected, pressing 5 gives 5, and button 3 shrinks while
        // button 5 grows.
        if (this.CurrentNumberSelectionContext == n)
        {
            this.CurrentNumberSelectionContext = 0;
        }
        else
        {
            this.CurrentNumberSelectionContext = n;
        }


        if (this.CurrentNumberSelectionContext != 0)
        {
            // Looks up the pad button by its child name under UIFrame, e.g. "Number (5)".
            CurrentContextObject = this.UIFrame.transform.Find("Number (" + n + ")").gameObject;


            if (CurrentContextObject != null)
            {
                BubbleObject(CurrentContextObject);
            }
        }

        this.gameObject.GetComponent<AudioSource>().PlayOneShot(TogglePencilModeClickSound);
    }


    public void BubbleObject(GameObject obj)
    {
        PreBubbleScale = obj.GetComponent<RectTransform>().localScale;

        // ScaleAdd grows the object by BubbleScale on top of its current scale over BubbleTime
        // seconds.
        iTween.ScaleAdd(obj, iTween.Hash("amount", BubbleScale, "easetype", iTween.EaseType.easeInElastic, "time", BubbleTime));
    }

    public void DeflateObject(GameObject obj)
    {
        // Scales back to 1,1,1 rather than to the scale before bubbling, so a button ends at unit
        // scale after deselection.
        iTween.ScaleTo(obj, iTween.Hash("scale", new Vector3(1,1,1), "easetype", iTween.EaseType.easeInElastic, "time", BubbleTime));
    }


    Vector2 CurrentButtonSize(GameObject o)
    {
        return new Vector2(o.GetComponent<RectTransform>().rect.width, o.GetComponent<RectTransform>().rect.height);
    }

    public virtual void GameTileClicked(int x, int y)
    {

        VisualPuzzle3DTile VT = this.VisualGameGrid[x][y];
        AudioSource aud = this.gameObject.GetComponent<AudioSource>();

        // In pencil mode a click toggles a candidate mark for the selected number on any tile,
        // including locked ones, and never changes the cell value.
        if (this.PencilMode)
        {
            if (VT == null)
                return;

            VT.TogglePencilMark(this.CurrentNumberSelectionContext);
            aud.PlayOneShot(PencilClickSound);
        }
        else if (VT.Playable == VisualPuzzleTileBase.CanBePlayed.Unlocked)
        {
            // Only unlocked tiles accept values; a locked tile falls through to the redraw below
            // unchanged.
            PuzzleCell PC = this.GameGridInstance.GetCellAt(x, y);

            if (PC == null)
                return;

            if (CurrentNumberSelectionContext != 0)
            {
                // Toggle this tiles current value 
                if (PC.CurrentValue == CurrentNumberSelectionContext)
                {
                    // Clicking a tile that already holds the selected number clears it to 0, so
                    // the same click both places and removes a value.
                    PC.SetCurrentValue(0);
                }
                else
                {
                    PC.SetCurrentValue(this.CurrentNumberSelectionContext);
                }

            }
            else
            { // The user is deleting
                PC.SetCurrentValue(0);
            }

            aud.PlayOneShot(TileClickSound);
        }

        // force and update of the view
        this.MyStepCounter = 0;

        Debug.Log("Game Tile Clicked, current selection is " + this.CurrentNumberSelectionContext);
        this.GameGridInstance.printDebugGrid();
        // Redraws at once rather than waiting for the next Update, and reruns the finished-board
        // check.
        this.UpdateGameVisualizer();
    }


    public void TogglePencil()
    {
        if (this.PencilMode)
        {
            this.PencilMode = false;
        }
        else
        { this.PencilMode = true; }

        // Zeroing the step counter makes the redraw below repaint every tile in the new mode.
        this.MyStepCounter = 0;
        this.gameObject.GetComponent<AudioSource>().PlayOneShot(PencilModeClickSound);

        this.UpdateGameVisualizer();
    }


    public override void HighlightTile(int x, int y)
    {
        // x and y are the row and column indexes of VisualGameGrid, both 1-based.
        VisualPuzzle3DTile v = this.VisualGameGrid[x][y];
        if (v != null)
            v.ShowHighlights();
    }

    public override void UnHighlightTile(int x, int y)
    {
        VisualPuzzle3DTile v = this.VisualGameGrid[x][y];
        if (v != null)
            v.HideHighlights();
    }

    public bool isPencilState()
    {
        return this.PencilMode;
    }

    // This grid expects a 9 x 9 grid.  Hardcoding this
    // Code for drawing lines AT THE TILESPACING, subclass if you have a 
    // different grid size.
    public virtual void DrawInternalBoundryLines()
    {

        // Fixed for a 9 by 9 board: vertical dividers left of columns 4 and 7 and horizontal ones
        // below rows 3 and 6, each drawn as a two-point line from HighlightLinePrefab under
        // GridFrameOfReference.
        List<Vector3> linepoints = new List<Vector3>();

        // Draw the lines around the 3 x 3 regions
        VisualPuzzle3DTile TL = VisualGameGrid[1][4];
        VisualPuzzle3DTile BR = VisualGameGrid[9][4];
        RectTransform RTTL = TL.MyTile.GetComponent<RectTransform>();
        RectTransform RTBR = BR.MyTile.GetComponent<RectTransform>();

        Vector3 ntl = new Vector3();
        // Example: a tile at anchored x 400 with width 100 and spacing 10 puts the line at x 400 -
        // 50 - 10 = 340, one spacing left of column 4's left edge. The top end rises half a
        // spacing above row 1, with TileSpacing / 2 truncated as integer division.
        ntl.x = RTTL.anchoredPosition3D.x - (RTTL.rect.width / 2) - TileSpacing;
        ntl.y = RTTL.anchoredPosition3D.y + (RTTL.rect.height / 2) + TileSpacing/2;
        ntl.z = 0;
        linepoints.Add(ntl);

        Vector3 nbr = new Vector3();
        nbr.x = RTBR.anchoredPosition3D.x - (RTTL.rect.width / 2) - TileSpacing;
        nbr.y = RTBR.anchoredPosition3D.y - (RTTL.rect.height / 2) - TileSpacing;
        nbr.z = 0;
        linepoints.Add(nbr);

        // Instanciate the line
        LineRenderer ni = Instantiate(this.HighlightLinePrefab, GridFrameOfReference.GetComponent<Transform>());
        RectTransform RT = ni.GetComponent<RectTransform>();
        RT.anchorMin = new Vector2(0, 1);
        RT.anchorMax = new Vector2(0, 1);
        RT.anchoredPosition = new Vector2(0.5f, 0.5f);
        ni.startWidth = TileSpacing;
        ni.endWidth = TileSpacing;
        ni.startColor = Color.grey;
        ni.endColor = Color.gray;
        ni.positionCount = linepoints.Count;
        ni.SetPositions(linepoints.ToArray());
        // Names Hash1 to Hash4 only label the objects; DestroyGameVisualizer removes lines by
        // component type.
        ni.name = "Hash1";

        linepoints.Clear();
        //parallel

        TL = VisualGameGrid[1][7];
        BR = VisualGameGrid[9][7];
        RTTL = TL.MyTile.GetComponent<RectTransform>();
        RTBR = BR.MyTile.GetComponent<RectTransform>();

        ntl = new Vector3();
        ntl.x = RTTL.anchoredPosition3D.x - (RTTL.rect.width / 2) - TileSpacing;
        ntl.y = RTTL.anchoredPosition3D.y + (RTTL.rect.height / 2) + TileSpacing/2;
        ntl.z = 0;
        linepoints.Add(ntl);

        nbr = new Vector3();
        nbr.x = RTBR.anchoredPosition3D.x - (RTTL.rect.width / 2) - TileSpacing;
        nbr.y = RTBR.anchoredPosition3D.y - (RTTL.rect.height / 2) - TileSpacing;
        nbr.z = 0;
        linepoints.Add(nbr);

        // Instanciate the line
        LineRenderer ni2 = Instantiate(this.HighlightLinePrefab, GridFrameOfReference.GetComponent<Transform>());
        RectTransform RT2 = ni2.GetComponent<RectTransform>();
        RT2.anchorMin = new Vector2(0, 1);
        RT2.anchorMax = new Vector2(0, 1);
        RT2.anchoredPosition = new Vector2(0.5f, 0.5f);
        ni2.startWidth = TileSpacing;
        ni2.endWidth = TileSpacing;
        ni2.startColor = Color.grey;
        ni2.endColor = Color.gray;
        ni2.positionCount = linepoints.Count;
        ni2.SetPositions(linepoints.ToArray());
        ni2.name = "Hash2";

        linepoints.Clear();
        //perpindicular
        TL = VisualGameGrid[3][1];
        BR = VisualGameGrid[3][9];
        RTTL = TL.MyTile.GetComponent<RectTransform>();
        RTBR = BR.MyTile.GetComponent<RectTransform>();

        ntl = new Vector3();
        ntl.x = RTTL.anchoredPosition3D.x - (RTTL.rect.width / 2) - TileSpacing;
        // For horizontal dividers the row is fixed and y sits one spacing below row 3's bottom
        // edge, while x runs from one spacing left of column 1 to one spacing right of column 9.
        ntl.y = RTTL.anchoredPosition3D.y - (RTTL.rect.height / 2) - TileSpacing;
        ntl.z = 0;
        linepoints.Add(ntl);

        nbr = new Vector3();
        nbr.x = RTBR.anchoredPosition3D.x + (RTTL.rect.width / 2) + TileSpacing;
        nbr.y = RTBR.anchoredPosition3D.y - (RTTL.rect.height / 2) - TileSpacing;
        nbr.z = 0;
        linepoints.Add(nbr);

        // Instanciate the line
        LineRenderer ni3 = Instantiate(this.HighlightLinePrefab, GridFrameOfReference.GetComponent<Transform>());
        RectTransform RT3 = ni3.GetComponent<RectTransform>();
        RT3.anchorMin = new Vector2(0, 1);
        RT3.anchorMax = new Vector2(0, 1);
        RT3.anchoredPosition = new Vector2(0.5f, 0.5f);
        ni3.startWidth = TileSpacing;
        ni3.endWidth = TileSpacing;
        ni3.startColor = Color.grey;
        ni3.endColor = Color.gray;
        ni3.positionCount = linepoints.Count;
        ni3.SetPositions(linepoints.ToArray());
        ni3.name = "Hash3";

        linepoints.Clear();
        //parallel
        TL = VisualGameGrid[6][1];
        BR = VisualGameGrid[6][9];
        RTTL = TL.MyTile.GetComponent<RectTransform>();
        RTBR = BR.MyTile.GetComponent<RectTransform>();

        ntl = new Vector3();
        ntl.x = RTTL.anchoredPosition3D.x - (RTTL.rect.width / 2) - TileSpacing;
        ntl.y = RTTL.anchoredPosition3D.y - (RTTL.rect.height / 2) - TileSpacing;
        ntl.z = 0;
        linepoints.Add(ntl);

        nbr = new Vector3();
        nbr.x = RTBR.anchoredPosition3D.x + (RTTL.rect.width / 2) + TileSpacing;
        nbr.y = RTBR.anchoredPosition3D.y - (RTTL.rect.height / 2) - TileSpacing;
        nbr.z = 0;
        linepoints.Add(nbr);

        // Instanciate the line
        LineRenderer ni4 = Instantiate(this.HighlightLinePrefab, GridFrameOfReference.GetComponent<Transform>());
        RectTransform RT4 = ni4.GetComponent<RectTransform>();
        RT4.anchorMin = new Vector2(0, 1);
        RT4.anchorMax = new Vector2(0, 1);
        RT4.anchoredPosition = new Vector2(0.5f, 0.5f);
        ni4.startWidth = TileSpacing;
        ni4.endWidth = TileSpacing;
        ni4.startColor = Color.grey;
        ni4.endColor = Color.gray;
        ni4.positionCount = linepoints.Count;
        ni4.SetPositions(linepoints.ToArray());
        ni4.name = "Hash4";
    }
}
