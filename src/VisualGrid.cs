/*
 * Draws a Sudoku-style board as UI buttons and keeps it in step with the SudokuGrid on the same
 * GridObject. Start builds the puzzle if needed, then BuildPuzzleGrid lays out a normal tile and a
 * pencil tile per cell and one VisualRegion outline per region. Every frame, UpdateGameVisualizer
 * redraws only when the grid's StepCounter has moved past the last value seen here, then checks
 * whether the game is won. Clicks reach GameTileClicked, NumberClicked and ContextButtonClicked,
 * which change cell values or pencil marks under the chosen number and pencil mode and then force
 * a redraw.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VisualGrid : MonoBehaviour
{

  /// <summary>
  /// Indexed [row][column] from 1 to Dimension, so row 0 and column 0 stay null and the loops over
  /// it must skip nulls.
  /// </summary>
  private VisualPuzzleCell[][] VisualGameGrid;
  /// <summary>
  /// Holds one VisualRegion per PuzzleRegion, added in the order the grid lists its regions.
  /// </summary>
  private ArrayList VisualRegions;
  public AudioClip WinSound;
  public Button TilePrefab;
  public Button PencilTilePrefab;
  public bool IsVisualPuzzle;
  public Image CellHighlight;

  public Image RegionHighlight;
  public UnityEngine.UI.Extensions.UILineRenderer LineRenderer;
  // Images used for Puzzle Tiles [Optional]
  public Sprite Image1;
  public Sprite Image2;
  public Sprite Image3;
  public Sprite Image4;
  public Sprite Image5;
  public Sprite Image6;
  public Sprite Image7;
  public Sprite Image8;
  public Sprite Image9;
  /// <summary>
  /// Ten slots so a cell value 1..9 indexes its sprite directly; slot 0 is never filled.
  /// </summary>
  private Sprite[] TileImages;
  public GameObject GridObject;
  public GameObject GridFrameOfReference;
  public int TileSpacing;

  public Vector3 BubbleScale = new Vector3(0.5f, 0.5f, 0.5f);
  public float BubbleTime = 0.5f;

  private SudokuGrid GameGridInstance;
  /// <summary>
  /// Last grid StepCounter this view drew for; a redraw happens only while it is below the grid's
  /// counter.
  /// </summary>
  private int MyStepCounter;
  /// <summary>
  /// Number chosen from the number buttons, or 0 when none is chosen, which makes a tile click
  /// clear the cell.
  /// </summary>
  private int CurrentNumberSelectionContext;
  private bool PencilMode;

  private Image ContextHighlight;
  private GameObject CurrentContextObject;
  /// <summary>
  /// Stops BubbleObject from adding scale twice before DeflateObject runs.
  /// </summary>
  private bool Bubbled;
  private Vector3 PreBubbleScale;
  void Start()
  {
    GameGridInstance = GridObject.GetComponent<SudokuGrid>();
    if (GameGridInstance.GameGrid == null)
    {
      GameGridInstance.BuildPuzzle();
    }
    // One extra row slot so rows can be addressed from 1 to Dimension.
    VisualGameGrid = new VisualPuzzleCell[Camera.main.GetComponent<PuzzleDimension>().Dimension + 1][];
    TileImages = new Sprite[10];
    VisualRegions = new ArrayList();
    BuildPuzzleGrid();

  }

  void Update()
  {

    UpdateGameVisualizer();
  }

  void BuildPuzzleGrid()
  {
    RectTransform frameSlot = GridFrameOfReference.GetComponent<RectTransform>();

    if (IsVisualPuzzle)
    {
      LoadPuzzleImages();
    }
    int i;
    int j;
    // Rows i and columns j run 1..Dimension to match the 1-based cell coordinates passed to
    // GetCellAt.
    for (i = 1; i <= Camera.main.GetComponent<PuzzleDimension>().Dimension; i++)
    {
      VisualGameGrid[i] = new VisualPuzzleCell[Camera.main.GetComponent<PuzzleDimension>().Dimension + 1];
      for (j = 1; j <= Camera.main.GetComponent<PuzzleDimension>().Dimension; j++)
      {
        Button Tile = Instantiate(TilePrefab, GridFrameOfReference.GetComponent<Transform>());
        Button PencilTile = Instantiate(PencilTilePrefab, GridFrameOfReference.GetComponent<Transform>());
        RectTransform aTile = Tile.GetComponent<RectTransform>();
        RectTransform aPTile = PencilTile.GetComponent<RectTransform>();
        // Anchors pinned to the frame's top-left corner, the origin that VisualRegion reads back
        // from anchoredPosition.
        aTile.anchorMin = new Vector2(0, 1);
        aTile.anchorMax = new Vector2(0, 1);
        aPTile.anchorMin = new Vector2(0, 1);
        aPTile.anchorMax = new Vector2(0, 1);
        aTile.anchoredPosition = new Vector2(.5f, .5f);
        aPTile.anchoredPosition = new Vector2(.5f, .5f);

        // Tiles step right with j and down with i from the frame's top edge. With frame x 0,
        // spacing 10 and width 100, column 1 sits at x 120 and column 2 at x 230.
        Vector3 pos = new Vector3
        {

          x = frameSlot.transform.position.x + TileSpacing + (aTile.rect.width + TileSpacing) * j,
          y = frameSlot.transform.position.y + frameSlot.rect.height + TileSpacing - (aTile.rect.height + TileSpacing) * i,
          z = 0
        };

        Tile.transform.position = pos;
        // The pencil tile shares the normal tile's spot; VisualPuzzleCell shows one of the two at
        // a time.
        PencilTile.transform.position = pos;

        aTile.SetParent(frameSlot);
        aPTile.SetParent(frameSlot);
        // The image variant hands over TileImages, so image tiles show sprites in place of digit
        // text.
        if (IsVisualPuzzle)
        {
          VisualGameGrid[i][j] = new VisualPuzzleCell(GameGridInstance.GetCellAt(i, j),
                                                      this,
                                                      Tile,
                                                      PencilTile,
                                                      TileImages);
        }
        else
        {

          VisualGameGrid[i][j] = new VisualPuzzleCell(GameGridInstance.GetCellAt(i, j),
                                                      this,
                                                      Tile,
                                                      PencilTile);
        }
      }
    }

    // Regions are named "1", "2", ... in order; this runs after every cell exists because
    // VisualRegion looks cells up in VisualGameGrid.
    int x = 1;
    foreach (PuzzleRegion r in GameGridInstance.Regions)
    {
      VisualRegion VR = new VisualRegion(r, VisualGameGrid, "" + x++, LineRenderer, GridFrameOfReference, TileSpacing);
      VisualRegions.Add(VR);
    }
  }

  void DestroyGameVisualizer()
  {


    for (int i = 1; i <= Camera.main.GetComponent<PuzzleDimension>().Dimension; i++)
    {
      for (int j = 1; j <= Camera.main.GetComponent<PuzzleDimension>().Dimension; j++)
      {
        VisualGameGrid[i][j].DestroyYourself();
      }
    }

    // the region outlines are built again by Start
    foreach (Component outline in GridFrameOfReference.GetComponentsInChildren(typeof(UnityEngine.UI.Extensions.UILineRenderer)))
    {
      Destroy(outline.gameObject);
    }
  }

  /// <summary>
  /// Redraws each cell for the current pencil mode and records whether any cell reports a
  /// collision. When no blanks and no collisions remain, it plays the win sound through this
  /// object's AudioSource. Afterwards MyStepCounter takes the grid's value, so the same step is not
  /// drawn twice.
  /// </summary>
  public void UpdateGameVisualizer()
  {

    bool AnyCollisions = false;
    if (MyStepCounter < GameGridInstance.StepCounter)
    {
      foreach (VisualPuzzleCell[] vpca in VisualGameGrid)
      {
        if (vpca != null)
        {
          foreach (VisualPuzzleCell vpc in vpca)
          {
            if (vpc != null)
            {
              vpc.UpdateDisplayedValue(PencilMode);

              if (vpc.MyCell.AmIACollision())
              {
                AnyCollisions = true;
              }


            }
          }
        }
      }

      GameGridInstance.AnyBlanksLeft();
      if (GameGridInstance.AnyBlanksLeft())
      {

        Debug.Log("Still Blanks, Keep PLAYING");
      }
      else if (AnyCollisions)
      {

        Debug.Log("There is at least One Collision left, Keep Playing");

      }
      else
      {

        Debug.Log("GAME IS FINISHED STOP PLAYING");
        GetComponent<AudioSource>().PlayOneShot(WinSound);
      }

      MyStepCounter = GameGridInstance.StepCounter;
    }
  }


  /// <summary>
  /// Tears down the tiles and outlines, then runs Start again to rebuild the board from the grid.
  /// </summary>
  public void Restart()
  {
    DestroyGameVisualizer();
    Start();
  }


  /// <summary>
  /// Clicking the chosen number again clears the choice to 0. Clicking a different number replaces
  /// it.
  /// </summary>
  public void NumberClicked(int n)
  {
    Debug.Log("Context button " + n + " was clicked");
    if (CurrentNumberSelectionContext == n)
    {
      CurrentNumberSelectionContext = 0;
      return;
    }
    else
    {
      CurrentNumberSelectionContext = n;
    }
  }

  /// <summary>
  /// Shrinks the previously chosen object and removes its highlight first. A second click on the
  /// same object leaves nothing chosen, and any other object is scaled up and highlighted.
  /// </summary>
  public void ContextButtonClicked(GameObject obj)
  {
    if (CurrentContextObject != null)
    {
      DeflateObject(CurrentContextObject);
      Destroy(ContextHighlight.gameObject);
      ContextHighlight = null;
    }
    if (CurrentContextObject != obj)
    {
      BubbleObject(obj);
      ContextHighlight = Instantiate(CellHighlight, obj.GetComponent<Transform>());
      CurrentContextObject = obj;
    }
    else
    {
      CurrentContextObject = null;
    }
  }
  public void BubbleObject(GameObject obj)
  {
    if (!Bubbled)
    {
      PreBubbleScale = obj.GetComponent<RectTransform>().localScale;
      // ScaleAdd adds BubbleScale to the current scale, so one call on a unit-scale button gives
      // 1.5 with the default 0.5.
      iTween.ScaleAdd(obj, iTween.Hash("amount", BubbleScale, "easetype", iTween.EaseType.easeOutBack, "time", BubbleTime));
      Bubbled = true;
    }
  }

  public void DeflateObject(GameObject obj)
  {
    // Returns to unit scale rather than to PreBubbleScale.
    iTween.ScaleTo(obj, iTween.Hash("scale", new Vector3(1, 1, 1), "easetype", iTween.EaseType.easeOutBack, "time", BubbleTime));
    Bubbled = false;
  }

  Vector2 CurrentButtonSize(GameObject o)
  {
    return new Vector2(o.GetComponent<RectTransform>().rect.width, o.GetComponent<RectTransform>().rect.height);
  }

  /// <summary>
  /// In pencil mode this toggles the chosen number's mark, and 0 is ignored there. Otherwise a cell
  /// already holding the chosen number is cleared, a different number is written in, and with no
  /// number chosen the cell is cleared.
  /// </summary>
  public void GameTileClicked(int x, int y)
  {
    if (PencilMode == true)
    {
      VisualPuzzleCell vpc = VisualGameGrid[x][y];
      if (vpc == null) return;
      vpc.TogglePencilMark(CurrentNumberSelectionContext);
    }
    else
    {
      PuzzleCell c = GameGridInstance.GetCellAt(x, y);
      if (c == null) return;

      if (CurrentNumberSelectionContext != 0)
      {
        if (c.CurrentValue == CurrentNumberSelectionContext)
        {
          c.SetCurrentValue(0);
        }
        else
        {
          c.SetCurrentValue(CurrentNumberSelectionContext);
        }
      }
      else
      {
        c.SetCurrentValue(0);
      }

    }
    // Lifts the redraw gate, but a redraw follows only if the grid's StepCounter is above zero.
    MyStepCounter = 0; // force an update
    UpdateGameVisualizer();

  }

  public void TogglePencil()
  {
    if (PencilMode == true)
    {
      PencilMode = false;
    }
    else
    {
      PencilMode = true;
    }
    MyStepCounter = 0; // force an update
    UpdateGameVisualizer();

  }
  /// <summary>
  /// x and y must be 1..Dimension; index 0 holds null and is skipped.
  /// </summary>
  public void HighlightTile(int x, int y)
  {
    VisualPuzzleCell vpc = VisualGameGrid[x][y];
    if (vpc != null)
    {
      vpc.CreateHighlight(CellHighlight);
    }
  }
  public void UnHighlightTile(int x, int y)
  {
    VisualPuzzleCell vpc = VisualGameGrid[x][y];
    if (vpc != null)
    {
      vpc.DestroyHighlight();
    }
  }

  // Load the Images to use for Puzzle Tiles
  private void LoadPuzzleImages()
  {
    // Get the Image handles  - drag and drop in IMG tags in the right order
    TileImages[1] = Image1;
    TileImages[2] = Image2;
    TileImages[3] = Image3;
    TileImages[4] = Image4;
    TileImages[5] = Image5;
    TileImages[6] = Image6;
    TileImages[7] = Image7;
    TileImages[8] = Image8;
    TileImages[9] = Image9;
  }

  // Simple accessor function to check if the game is in Pencil Mode
  public bool isPencilState()
  {
    return PencilMode;
  }
}
