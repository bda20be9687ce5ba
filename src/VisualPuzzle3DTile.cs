/*
 * Pairs one puzzle cell with two scene objects: a value tile, and a pencil tile holding
 * TextMeshPro candidate boxes. It shows one of them at a time. The constructor links both objects'
 * VisualTile3D components to the cell coordinates and the owning grid, and locks cells that
 * already hold a value. ShowTheRightTile picks the object by whether the cell is empty, then fills
 * it through UpdateDisplayedPencilMarks or UpdateDisplayedSingleValue, colouring values red when
 * they collide.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VisualPuzzle3DTile : VisualPuzzleTileBase
{
    public GameObject MyTile { get; private set; }
    public GameObject MyPencilTile { get; private set; }

    public Component[] PencilTxtBoxes;

    public VisualPuzzle3DTile()
        : base()
    {
        MyTile = null;
        MyPencilTile = null;
    }

    public VisualPuzzle3DTile(PuzzleCell c, VisualGrid_Square_3D_Tiles VG, GameObject tile, GameObject Ptile)
        : base(c, VG)
    {
        MyTile = tile;
        MyPencilTile = Ptile;

        this.CurrentState = VisualState.UserEntered;
        this.Playable = CanBePlayed.Unlocked;

        // Both child VisualTile3D components get this cell's X and Y and the grid reference, and
        // IsPencilTile tells them apart, so each object carries its cell's coordinates.
        VisualTile3D VT = (VisualTile3D)this.MyTile.GetComponentInChildren(typeof(VisualTile3D));
        VT.X = this.X;
        VT.Y = this.Y;
        VT.Z = 0;
        VT.MyVG = this.MyVG;
        VT.IsPencilTile = false;


        VisualTile3D PVT = (VisualTile3D)this.MyPencilTile.GetComponentInChildren(typeof(VisualTile3D));
        PVT.X = this.X;
        PVT.Y = this.Y;
        PVT.Z = 0;
        PVT.MyVG = this.MyVG;
        PVT.IsPencilTile = true;

        // Pencil boxes are collected once here; the pencil tile starts hidden until
        // ShowTheRightTile picks it.
        this.PencilTxtBoxes = this.MyPencilTile.GetComponentsInChildren(typeof(TextMeshPro));
        this.MyPencilTile.SetActive(false);

        // A cell that holds a value when the tile is built is a given and gets locked; an empty
        // one stays editable.
        if (this.MyCell.CurrentValue == 0)
        {
            this.Playable = CanBePlayed.Unlocked;
        }
        else
        {
            this.Playable = CanBePlayed.Locked;
        }
    }


    public override void ShowTheRightTile()
    {
        switch (CurrentState)
        {
            case VisualState.UserEntered:

                if (this.MyCell.CurrentValue == 0)
                {
                    this.MyPencilTile.gameObject.SetActive(true);
                    this.MyTile.gameObject.SetActive(false);
                    this.UpdateDisplayedPencilMarks();
                }
                else
                {
                    this.MyPencilTile.gameObject.SetActive(false);
                    this.MyTile.gameObject.SetActive(true);
                    this.UpdateDisplayedSingleValue();
                }
                break;
            case VisualState.Normal:

                if (this.MyCell.CurrentValue == 0)
                {
                    this.MyPencilTile.gameObject.SetActive(true);
                    this.MyTile.gameObject.SetActive(false);
                    this.UpdateDisplayedPencilMarks();
                }
                else
                {
                    this.MyPencilTile.gameObject.SetActive(false);
                    this.MyTile.gameObject.SetActive(true);
                    this.UpdateDisplayedSingleValue();
                }

                break;
        }
    }

    public override void UpdateDisplayedPencilMarks()
    {
        foreach (TextMeshPro txtbx in this.PencilTxtBoxes)
        {
            // Each box's name is its candidate number, e.g. a box named "4" shows PencilValues[4];
            // the name is parsed outside the try, so it must be numeric.
            int TxtBox = Convert.ToInt16(txtbx.name);

            int PossibleValue = 0;
            try
            {
                // Any failure reading the entry, such as an index past the end, counts as no mark
                // and blanks the box.
                PossibleValue = (int)this.PencilValues[TxtBox];
            }
            catch
            {
                PossibleValue = 0;
            }

            if (PossibleValue == 0)
            {
                txtbx.text = " ";
            }
            else
            {
                txtbx.text = PossibleValue.ToString();
                // The TextMeshPro argument picks the overload below, not the empty VisualTileBase
                // override.
                SetPencilCollisionColor(txtbx, this.MyCell.CheckAllRegionsForThisVal(PossibleValue));
            }
        }
    }

    public override void UpdateDisplayedSingleValue()
    {
        VisualTile3D VT = this.MyTile.GetComponent<VisualTile3D>();

        if (MyCell.CurrentValue == 0)
        {
            VT.text = " ";
        }
        else
        {
            VT.text = MyCell.CurrentValue.ToString();
            SetCollisionColor(MyCell.AmIACollision());
        }

        // Locked cells are made non-interactive and greyed; unlocked ones stay clickable on white.
        switch (Playable)
        {
            case CanBePlayed.Locked:
                VT.interactable = false;
                VT.color = new Vector4(0.3f, 0.3f, 0.3f, 0.9f);
                break;
            case CanBePlayed.Unlocked:
                VT.interactable = true;
                VT.color = Color.white;
                break;
        }
    }


    public void AddRegion(VisualRegion3DTile VR)
    {
        this.VisualRegionsIAmIn.Add(VR);
    }

    public override void SetPencilCollisionColor(VisualTileBase box, bool collision)
    {
    }

    public void SetPencilCollisionColor(TextMeshPro box, bool collision)
    {
        if (collision)
            box.color = Color.red;
        else
            box.color = Color.white;
    }

    public override void SetCollisionColor(bool collision)
    {
        TextMeshPro TMP = this.MyTile.GetComponent<TextMeshPro>();

        // Collision red overrides the locked black, which otherwise sets given values apart from
        // white user entries.
        if (collision)
            TMP.color = Color.red;
        else
            if (this.Playable == CanBePlayed.Locked)
            TMP.color = Color.black;
        else
            TMP.color = Color.white;
    }

    public override void DestroyYourself()
    {
        // Pencil text boxes are destroyed first, then both tile objects immediately, before the
        // base version runs.
        foreach (Component t in PencilTxtBoxes)
        {
            GameObject.Destroy(t.gameObject);
        }

        GameObject.DestroyImmediate(MyTile.gameObject);
        GameObject.DestroyImmediate(MyPencilTile);

        base.DestroyYourself();
    }

    public override void CreateHighlight(GameObject i)
    {

    }

    public override void DestroyHighlight()
    {
    }
}
