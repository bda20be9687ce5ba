/*
 * Couples one PuzzleCell to two buttons: a main tile showing the value or a sprite, and a pencil
 * tile whose Text children, named by digit, show candidate marks. A blank cell shows the pencil
 * tile and a filled one shows the main tile. Color reflects collisions and whether the cell was
 * given. VisualGrid drives redraws through UpdateDisplayedValue and highlights through
 * CreateHighlight and DestroyHighlight, and each VisualRegion registers itself so highlighting a
 * cell also lights the cell's region outlines.
 */
using System;
using System.Collections;

using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class VisualPuzzleCell
{
  private Component[] PencilTxtBoxes;

  /// <summary>
  /// Dimension+1 entries; slot i holds i while mark i is set and 0 otherwise, and slot 0 is a
  /// placeholder.
  /// </summary>
  private ArrayList PencilValues;

  private Sprite[] DisplayImages;
  private bool ImageTile;

  public int X { get; private set; }
  public int Y { get; private set; }
  public int Z { get; private set; }
  public PuzzleCell MyCell { get; private set; }
  public Button MyTile { get; private set; }
  public Button MyPencilTile { get; private set; }
  private Image MyHighlight;

  private ArrayList VisualRegionsIAmIn;
  public enum CanBePlayed { Unlocked, Locked };

  public enum VisualState { Pencil, UserEntered };

  public CanBePlayed Playable { get; private set; }
  public VisualState CurrentState = VisualState.UserEntered;

  private VisualGrid MyVG;
  public VisualPuzzleCell()
  {
    X = 0;
    Y = 0;
    Z = 0;
    MyCell = null;
    MyPencilTile = null;
    CurrentState = VisualState.UserEntered;
    Playable = CanBePlayed.Unlocked;
    VisualRegionsIAmIn = new ArrayList();
    PencilValues = new ArrayList();
  }

  /// <summary>
  /// Writes this cell's coordinates and grid onto each button's VisualTile, so clicks can be routed
  /// back to the grid. A cell that already holds a value at construction is Locked, which makes it
  /// a given.
  /// </summary>
  public VisualPuzzleCell(PuzzleCell c, VisualGrid VG, Button tile, Button Ptile)
  {
    this.X = c.X;
    this.Y = c.Y;

    this.MyCell = c;
    this.MyTile = tile;
    this.MyVG = VG;
    this.MyPencilTile = Ptile;
    CurrentState = VisualState.UserEntered;

    Playable = CanBePlayed.Unlocked;
    VisualRegionsIAmIn = new ArrayList();
    PencilValues = new ArrayList();
    // override the Visual Tile data 
    VisualTile myVT = (VisualTile)MyTile.GetComponentInChildren(typeof(VisualTile));
    myVT.X = this.X;
    myVT.Y = this.Y;
    myVT.Z = 0;
    myVT.MyVG = MyVG;

    VisualTile myPT = (VisualTile)MyPencilTile.GetComponentInChildren(typeof(VisualTile));
    myPT.X = this.X;
    myPT.Y = this.Y;
    myPT.Z = 0;
    myPT.MyVG = MyVG;

    if (MyCell.CurrentValue == 0)
    {
      Playable = CanBePlayed.Unlocked;
    }
    else
    {
      Playable = CanBePlayed.Locked;
    }

    PencilTxtBoxes = MyPencilTile.GetComponentsInChildren(typeof(Text));

    PencilValues.Add(0);
    for (int i = 1; i <= Camera.main.GetComponent<PuzzleDimension>().Dimension; i++)
    {
      PencilValues.Add(0);
    };

    ShowTheRightTile();
  }

  /// <summary>
  /// The chained constructor has already drawn the tile without images, so it is drawn again once
  /// DisplayImages and ImageTile are set.
  /// </summary>
  public VisualPuzzleCell(PuzzleCell c, VisualGrid VG, Button tile, Button Ptile, Sprite[] Images) :
      this(c, VG, tile, Ptile)
  {
    this.DisplayImages = Images;
    ImageTile = true;
    ShowTheRightTile();
  }

  /// <summary>
  /// Both states choose the same way: a value of 0 shows the pencil tile with its marks, and any
  /// other value shows the main tile.
  /// </summary>
  private void ShowTheRightTile()
  {
    switch (CurrentState)
    {
      case VisualState.Pencil:
        if (MyCell.CurrentValue == 0)
        {

          MyPencilTile.enabled = true;
          MyPencilTile.gameObject.SetActive(true);
          MyTile.enabled = false;
          MyTile.gameObject.SetActive(false);
          UpdateDisplayedPencilMarks();
        }
        else
        {
          MyPencilTile.enabled = false;
          MyPencilTile.gameObject.SetActive(false);

          MyTile.enabled = true;
          MyTile.gameObject.SetActive(true);
          UpdateDisplayedSingleValue();
        }
        break;
      case VisualState.UserEntered:
        if (MyCell.CurrentValue == 0)
        {

          MyPencilTile.enabled = true;
          MyPencilTile.gameObject.SetActive(true);
          MyTile.enabled = false;
          MyTile.gameObject.SetActive(false);
          UpdateDisplayedPencilMarks();
        }
        else
        {
          MyPencilTile.enabled = false;
          MyPencilTile.gameObject.SetActive(false);

          MyTile.enabled = true;
          MyTile.gameObject.SetActive(true);
          UpdateDisplayedSingleValue();
        }
        break;
    }
  }


  /// <summary>
  /// Fills each pencil box with its own digit name unless CheckAllRegionsForThisVal reports that
  /// value, in which case the box is blanked. Image tiles always blank every box.
  /// </summary>
  public void DiscoverPencilMarks()
  {
    foreach (Text txt in PencilTxtBoxes)
    {
      if (ImageTile)
      {
        txt.text = " ";
        continue;
      }
      int val = Convert.ToInt16(txt.name);

      if (MyCell.CheckAllRegionsForThisVal(val))
      {
        txt.text = " ";
      }
      else
      {

        txt.text = txt.name;
      }
    }
  }

  public void UpdateDisplayedValue(bool IsPencil)
  {
    if (IsPencil)
    {
      CurrentState = VisualState.Pencil;
    }
    else
    {
      CurrentState = VisualState.UserEntered;
    }
    ShowTheRightTile();

  }

  /// <summary>
  /// An i above Dimension is outside PencilValues and throws.
  /// </summary>
  public void TogglePencilMark(int i)
  {
    if (i == 0) // Skip the first since its the holder
    {
      return;
    }
    if ((int)PencilValues[i] == i)
    {
      PencilValues[i] = 0;
    }
    else
    {
      PencilValues[i] = i;
    }
  }
  public void UpdateDisplayedPencilMarks()
  {
    foreach (Text txt in PencilTxtBoxes)
    {
      int val = Convert.ToInt16(txt.name);

      int s = 0;
      try
      {
        // A box named beyond the list's range throws here and is treated as unmarked.
        s = (int)PencilValues[val];
      }
      catch (Exception)
      {
        s = 0;
      }

      if (s == 0)
      {

        txt.text = "" + " ";
        continue;
      }

      txt.text = "" + s;
      // A mark turns red when CheckAllRegionsForThisVal reports its value.
      SetPencilCollisionColor(txt, MyCell.CheckAllRegionsForThisVal(s));
    }
  }

  public void UpdateDisplayedSingleValue()
  {
    if (ImageTile)
    {
      Text singleValueHolder = (Text)MyTile.GetComponentInChildren(typeof(Text));
      singleValueHolder.text = " ";
      // Value 0 picks TileImages[0], which VisualGrid never fills.
      MyTile.image.sprite = DisplayImages[MyCell.CurrentValue];
    }
    else if (MyCell.CurrentValue == 0)
    {
      Text singleValueHolder = (Text)MyTile.GetComponentInChildren(typeof(Text));
      singleValueHolder.text = " ";
    }
    else
    {
      Text singleValueHolder = (Text)MyTile.GetComponentInChildren(typeof(Text));
      singleValueHolder.text = "" + MyCell.CurrentValue;
      SetCollisionColor(MyCell.AmIACollision());
    }

    // Locked cells are made non-clickable and grayed out, and unlocked cells stay white and
    // clickable.
    switch (Playable)
    {
      case CanBePlayed.Unlocked:
        MyTile.interactable = true;
        MyTile.image.color = Color.white;
        break;
      case CanBePlayed.Locked:
        MyTile.interactable = false;
        MyTile.image.color = new Vector4(0.3f, 0.3f, 0.3f, 0.9f);
        break;

    }
  }

  public void AddRegion(VisualRegion VR)
  {
    VisualRegionsIAmIn.Add(VR);
  }

  /// <summary>
  /// The tile highlight is added once and only for an interactable tile, parented to whichever tile
  /// is active. Region outlines are shown in every case.
  /// </summary>
  public void CreateHighlight(Image i)
  {
    if (MyHighlight == null)
    {
      if (MyTile.interactable)
      {
        MyHighlight = GameObject.Instantiate(i, (MyTile.gameObject.activeSelf ? MyTile : MyPencilTile).GetComponent<Transform>());
      }
    }

    foreach (VisualRegion vr in VisualRegionsIAmIn)
    {
      vr.ShowHighlight();
    }
  }

  public void SetPencilCollisionColor(Text box, bool collision)
  {

    if (collision)
    {
      box.color = Color.red;

    }
    else
    {
      box.color = Color.black;
    }
  }

  /// <summary>
  /// Red marks a collision, black a given cell and blue a user entry.
  /// </summary>
  public void SetCollisionColor(bool collision)
  {
    Text valHolder = (Text)this.MyTile.GetComponentInChildren(typeof(Text));
    if (collision)
    {
      valHolder.color = Color.red;
      return;
    }
    if (this.Playable == CanBePlayed.Locked)
    {
      valHolder.color = Color.black;
    }
    else
    {
      valHolder.color = Color.blue;
    }
  }

  public void DestroyHighlight()
  {
    if (MyHighlight != null)
    {
      GameObject.Destroy(MyHighlight.gameObject);
      MyHighlight = null;
    }

    foreach (VisualRegion vr in VisualRegionsIAmIn)
    {
      vr.HideHilight();
    }
  }

  /// <summary>
  /// Tiles are destroyed immediately so Restart can rebuild in the same frame; marking the cell
  /// Locked follows.
  /// </summary>
  public void DestroyYourself()
  {
    foreach (Text txt in PencilTxtBoxes)
    {
      GameObject.Destroy(txt.gameObject);
    }
    GameObject.DestroyImmediate(MyTile.gameObject);
    GameObject.DestroyImmediate(MyPencilTile.gameObject);
    Playable = CanBePlayed.Locked;

  }

  void Start()
  {


  }

  void Update()
  {

  }
}
