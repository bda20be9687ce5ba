/*
 * Outlines a grid split into four irregular jigsaw regions and registers those outlines as visual
 * regions. Each BuildIrregularRegionNPoints method reads the anchored positions and sizes of
 * chosen tiles in VisualGameGrid and appends a closed ring of corner points to its public list.
 * DrawInternalBoundryLines and BuildVisualRegions share these lists and fill each one only while
 * it is empty. Whichever of them runs first therefore computes the points, and later calls reuse
 * them. DrawInternalBoundryLines draws each ring as a coloured LineRenderer. BuildVisualRegions
 * wraps row, column and jigsaw regions in VisualRegion3DTile objects, passing the same rings to
 * the jigsaw ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using TMPro;

public class VisualGrid_4_MixLnZ_Square_3D_Tiles : VisualGrid_Square_3D_Tiles
{
    /// <summary>
    /// Cached corner rings, one list per jigsaw region. A builder runs only when its list is empty,
    /// so whatever the list holds at call time is used, and a rebuild requires clearing the list
    /// first.
    /// </summary>
    public List<Vector3> Region1Points = new List<Vector3>();
    public List<Vector3> Region2Points= new List<Vector3>();

    public List<Vector3> Region3Points = new List<Vector3>();

    public List<Vector3> Region4Points = new List<Vector3>();
    
    public override void DrawInternalBoundryLines()
    {
        // These lists also feed BuildVisualRegions. Filling only when empty keeps a second caller
        // from appending a duplicate ring onto the first.
        if (Region1Points.Count == 0)
        {
            BuildIrregularRegion1Points();
        }
        if (Region2Points.Count == 0)
        {
            BuildIrregularRegion2Points();
        }
        if (Region3Points.Count == 0)
        {
            BuildIrregularRegion3Points();
        }
        if (Region4Points.Count == 0)
        {
            BuildIrregularRegion4Points();
        }

        // Red, cyan, yellow and green mark regions 1 to 4 in that order.
        CreateStaticIrregularRegion(Region1Points, Color.red);
        CreateStaticIrregularRegion(Region2Points, Color.cyan);
        CreateStaticIrregularRegion(Region3Points, Color.yellow);
        CreateStaticIrregularRegion(Region4Points, Color.green);

    }

    public void CreateStaticIrregularRegion(List<Vector3> Points, Color OC)
    {
        // Every call instantiates a new LineRenderer under GridFrameOfReference, so running
        // DrawInternalBoundryLines twice leaves two copies of each outline.
        LineRenderer LR = Instantiate(HighlightLinePrefab, GridFrameOfReference.GetComponent<Transform>());
        RectTransform rt = LR.GetComponent<RectTransform>();
        // Setting both anchors to (0,1) pins the line's RectTransform to the top-left corner of
        // its parent.
        rt.anchorMin = new Vector2(0, 1);
        rt.anchorMax = new Vector2(0, 1);
        rt.anchoredPosition = new Vector2(0.5f, 0.5f);
        // The line is as wide as TileSpacing, the same value used to offset every corner.
        LR.startWidth = TileSpacing;
        LR.endWidth = TileSpacing;
        LR.startColor = OC;
        LR.endColor = OC;
        // The count is set to the list length before SetPositions. A ring of n corners has n+1
        // points because its first point is repeated at the end.
        LR.positionCount = Points.Count;
        LR.SetPositions(Points.ToArray());
        // Color.ToString prints the colour's channel values, so each region colour yields a
        // distinct object name.
        LR.name = "Static Region " + OC.ToString();
       
        

    }

    /// <summary>
    /// Every corner follows one rule. Its x is the tile's anchored centre plus or minus half the
    /// width, then minus TileSpacing. Its y is the centre plus or minus half the height, then plus
    /// TileSpacing/2. Example: a tile centred at (100, -50), 80 wide and 80 high, with TileSpacing
    /// 4. Its top-left is (100-40-4, -50+40+2) = (56, -8). Its bottom-right is (100+40-4, -50-40+2)
    /// = (136, -88). Every ring is therefore shifted left by TileSpacing and up by half of it.
    /// </summary>
    public void BuildIrregularRegion1Points()
    {
        // The builders index VisualGameGrid as high as [4][4], so tiles with MyTile set must exist
        // at those indices. The tiles must also already be laid out, because their current
        // anchored positions are read.
        VisualPuzzle3DTile t11 = VisualGameGrid[1][1];
        VisualPuzzle3DTile t12 = VisualGameGrid[1][2];
        VisualPuzzle3DTile t23 = VisualGameGrid[2][2];
        VisualPuzzle3DTile t24 = VisualGameGrid[2][3];

        RectTransform t11RT = t11.MyTile.GetComponent<RectTransform>();
        RectTransform t12RT = t12.MyTile.GetComponent<RectTransform>();
        RectTransform t23RT = t23.MyTile.GetComponent<RectTransform>();
        RectTransform t24RT = t24.MyTile.GetComponent<RectTransform>();



        // Ring order for region 1: top-left of [1][1]; top-right and bottom-right of [1][2];
        // top-right and bottom-right of [2][3]; bottom-left and top-left of [2][2]; bottom-left of
        // [1][1]; then the first point again.
        Vector3 T11TopLeft = new Vector3
        {
            x = t11RT.anchoredPosition3D.x - t11RT.rect.width / 2 - TileSpacing,
            y = t11RT.anchoredPosition3D.y + t11RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region1Points.Add(T11TopLeft);

        Vector3 T12TopRight = new Vector3
        {
            x = t12RT.anchoredPosition3D.x + t12RT.rect.width / 2 - TileSpacing,
            y = t12RT.anchoredPosition3D.y + t12RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region1Points.Add(T12TopRight);

        Vector3 T12BotRight = new Vector3
        {
            x = t12RT.anchoredPosition3D.x + t12RT.rect.width / 2 - TileSpacing,
            y = t12RT.anchoredPosition3D.y - t12RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region1Points.Add(T12BotRight);

        Vector3 T24BotRight = new Vector3
        {
            x = t24RT.anchoredPosition3D.x + t24RT.rect.width / 2 - TileSpacing,
            y = t24RT.anchoredPosition3D.y + t24RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region1Points.Add(T24BotRight);

        Vector3 T24BotLeft = new Vector3
        {
            x = t24RT.anchoredPosition3D.x + t24RT.rect.width / 2 - TileSpacing,
            y = t24RT.anchoredPosition3D.y - t24RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region1Points.Add(T24BotLeft);

        Vector3 T23BotLeft = new Vector3
        {
            x = t23RT.anchoredPosition3D.x - t23RT.rect.width / 2 - TileSpacing,
            y = t23RT.anchoredPosition3D.y - t23RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region1Points.Add(T23BotLeft);

        Vector3 T23TopLeft = new Vector3
        {
            x = t23RT.anchoredPosition3D.x - t23RT.rect.width / 2 - TileSpacing,
            y = t23RT.anchoredPosition3D.y + t23RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region1Points.Add(T23TopLeft);

        Vector3 T11BotLeft = new Vector3
        {
            x = t11RT.anchoredPosition3D.x - t11RT.rect.width / 2 - TileSpacing,
            y = t11RT.anchoredPosition3D.y - t11RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region1Points.Add(T11BotLeft);
        // Repeating the first point closes the ring, so the polyline ends where it started.
        Region1Points.Add(T11TopLeft);

    }

    public void BuildIrregularRegion2Points()
    {
        // Ring order for region 2: top-left of [1][3]; top-right of [1][4]; bottom-right and
        // bottom-left of [3][4]; top-left of [2][4]; bottom-left of [1][3]; then the first point
        // again.
        VisualPuzzle3DTile t13 = VisualGameGrid[1][3];
        VisualPuzzle3DTile t14 = VisualGameGrid[1][4];
        VisualPuzzle3DTile t24 = VisualGameGrid[2][4];
        VisualPuzzle3DTile t34 = VisualGameGrid[3][4];

        RectTransform t13RT = t13.MyTile.GetComponent<RectTransform>();
        RectTransform t14RT = t14.MyTile.GetComponent<RectTransform>();
        RectTransform t24RT = t24.MyTile.GetComponent<RectTransform>();
        RectTransform t34RT = t34.MyTile.GetComponent<RectTransform>();



        Vector3 T13TopLeft = new Vector3
        {
            x = t13RT.anchoredPosition3D.x - t13RT.rect.width / 2 - TileSpacing,
            y = t13RT.anchoredPosition3D.y + t13RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region2Points.Add(T13TopLeft);

        Vector3 T14TopRight = new Vector3
        {
            x = t14RT.anchoredPosition3D.x + t14RT.rect.width / 2 - TileSpacing,
            y = t14RT.anchoredPosition3D.y + t14RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region2Points.Add(T14TopRight);

        Vector3 T34BotRight = new Vector3
        {
            x = t34RT.anchoredPosition3D.x + t34RT.rect.width / 2 - TileSpacing,
            y = t34RT.anchoredPosition3D.y - t34RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region2Points.Add(T34BotRight);


        Vector3 T34BotLeft = new Vector3
        {
            x = t34RT.anchoredPosition3D.x - t34RT.rect.width / 2 - TileSpacing,
            y = t34RT.anchoredPosition3D.y - t34RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region2Points.Add(T34BotLeft);

        Vector3 T24TopLeft = new Vector3
        {
            x = t24RT.anchoredPosition3D.x - t24RT.rect.width / 2 - TileSpacing,
            y = t24RT.anchoredPosition3D.y + t24RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region2Points.Add(T24TopLeft);

        Vector3 T13BotLeft = new Vector3
        {
            x = t13RT.anchoredPosition3D.x - t13RT.rect.width / 2 - TileSpacing,
            y = t13RT.anchoredPosition3D.y - t13RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region2Points.Add(T13BotLeft);

        Region2Points.Add(T13TopLeft);

    }


    public void BuildIrregularRegion3Points()
    {
        // Region 3 reads only three tiles: t13, t24 and t34 hold [2][1], [4][1] and [4][2]. Ring
        // order: top-left and top-right of [2][1]; top-left, top-right and bottom-right of [4][2];
        // bottom-left of [4][1]; then the first point again.
        VisualPuzzle3DTile t13 = VisualGameGrid[2][1];
        VisualPuzzle3DTile t24 = VisualGameGrid[4][1];
        VisualPuzzle3DTile t34 = VisualGameGrid[4][2];

        RectTransform t13RT = t13.MyTile.GetComponent<RectTransform>();
        RectTransform t24RT = t24.MyTile.GetComponent<RectTransform>();
        RectTransform t34RT = t34.MyTile.GetComponent<RectTransform>();



        Vector3 T13TopLeft = new Vector3
        {
            x = t13RT.anchoredPosition3D.x - t13RT.rect.width / 2 - TileSpacing,
            y = t13RT.anchoredPosition3D.y + t13RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region3Points.Add(T13TopLeft);

        Vector3 T14TopRight = new Vector3
        {
            x = t13RT.anchoredPosition3D.x + t13RT.rect.width / 2 - TileSpacing,
            y = t13RT.anchoredPosition3D.y + t13RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region3Points.Add(T14TopRight);

        Vector3 T34BotRight = new Vector3
        {
            x = t34RT.anchoredPosition3D.x - t34RT.rect.width / 2 - TileSpacing,
            y = t34RT.anchoredPosition3D.y + t34RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region3Points.Add(T34BotRight);


        Vector3 T34BotLeft = new Vector3
        {
            x = t34RT.anchoredPosition3D.x + t34RT.rect.width / 2 - TileSpacing,
            y = t34RT.anchoredPosition3D.y + t34RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region3Points.Add(T34BotLeft);

        Vector3 T24TopLeft = new Vector3
        {
            x = t34RT.anchoredPosition3D.x + t34RT.rect.width / 2 - TileSpacing,
            y = t34RT.anchoredPosition3D.y - t34RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region3Points.Add(T24TopLeft);

        Vector3 T13BotLeft = new Vector3
        {
            x = t24RT.anchoredPosition3D.x - t24RT.rect.width / 2 - TileSpacing,
            y = t24RT.anchoredPosition3D.y - t24RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region3Points.Add(T13BotLeft);

        Region3Points.Add(T13TopLeft);

    }

    public void BuildIrregularRegion4Points()
    {
        // Here t13, t14, t24 and t34 hold [3][2], [3][3], [4][3] and [4][4]. Ring order: top-left
        // of [3][2]; top-right and bottom-right of [3][3]; top-right and bottom-right of [4][4];
        // bottom-left and top-left of [4][3]; bottom-left of [3][2]; then the first point again.
        VisualPuzzle3DTile t13 = VisualGameGrid[3][2];
        VisualPuzzle3DTile t14 = VisualGameGrid[3][3];
        VisualPuzzle3DTile t24 = VisualGameGrid[4][3];
        VisualPuzzle3DTile t34 = VisualGameGrid[4][4];

        RectTransform t13RT = t13.MyTile.GetComponent<RectTransform>();
        RectTransform t14RT = t14.MyTile.GetComponent<RectTransform>();
        RectTransform t24RT = t24.MyTile.GetComponent<RectTransform>();
        RectTransform t34RT = t34.MyTile.GetComponent<RectTransform>();



        Vector3 T13TopLeft = new Vector3
        {
            x = t13RT.anchoredPosition3D.x - t13RT.rect.width / 2 - TileSpacing,
            y = t13RT.anchoredPosition3D.y + t13RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region4Points.Add(T13TopLeft);

        Vector3 T14TopRight = new Vector3
        {
            x = t14RT.anchoredPosition3D.x + t14RT.rect.width / 2 - TileSpacing,
            y = t14RT.anchoredPosition3D.y + t14RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region4Points.Add(T14TopRight);

        Vector3 T34BotRight = new Vector3
        {
            x = t14RT.anchoredPosition3D.x + t14RT.rect.width / 2 - TileSpacing,
            y = t14RT.anchoredPosition3D.y - t14RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region4Points.Add(T34BotRight);


        Vector3 T34BotLeft = new Vector3
        {
            x = t34RT.anchoredPosition3D.x + t34RT.rect.width / 2 - TileSpacing,
            y = t34RT.anchoredPosition3D.y + t34RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region4Points.Add(T34BotLeft);

        Vector3 T34LowerRight = new Vector3
        {
            x = t34RT.anchoredPosition3D.x + t34RT.rect.width / 2 - TileSpacing,
            y = t34RT.anchoredPosition3D.y - t34RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region4Points.Add(T34LowerRight);

        Vector3 T24TopLeft = new Vector3
        {
            x = t24RT.anchoredPosition3D.x - t24RT.rect.width / 2 - TileSpacing,
            y = t24RT.anchoredPosition3D.y - t24RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region4Points.Add(T24TopLeft);

        Vector3 T13BotLeft = new Vector3
        {
            x = t24RT.anchoredPosition3D.x - t24RT.rect.width / 2 - TileSpacing,
            y = t24RT.anchoredPosition3D.y + t24RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region4Points.Add(T13BotLeft);

        Vector3 T13LowerLeft = new Vector3
        {
            x = t13RT.anchoredPosition3D.x - t13RT.rect.width / 2 - TileSpacing,
            y = t13RT.anchoredPosition3D.y - t13RT.rect.height / 2 + TileSpacing / 2,
            z = 0
        };
        Region4Points.Add(T13LowerLeft);

        Region4Points.Add(T13TopLeft);

    }


    /// <summary>
    /// Regions whose names contain "row" or "col" get a running number as their label and true as
    /// the last argument. Jigsaw regions get a fixed label, false, and their shared corner ring. A
    /// region whose name matches none of the tests produces no visual region. All tests use
    /// case-sensitive substring matching.
    /// </summary>
    public override void BuildVisualRegions()
    {

        // Only row and column regions advance this counter, starting at 1. Example: regions named
        // row, JigSaw Region 1 and col get the labels "1", "JigSaw Region 1" and "2".
        int vr_number = 1;
        foreach (var region in GameGridInstance.Regions)
        {
            if (region.name.Contains("row") || region.name.Contains("col"))
            {
                VisualRegions.Add(new VisualRegion3DTile(region, VisualGameGrid, vr_number++.ToString(), HighlightLinePrefab, GridFrameOfReference, TileSpacing, true));
                Debug.Log("Created highlight for region" + region.name);
            }
            else
            {
                // The branches are tried in order with substring matching, so any name containing
                // "JigSaw Region 1" is taken here, even if more text follows it.
                if (region.name.Contains("JigSaw Region 1"))
                {
                    VisualRegion3DTile VRT = new VisualRegion3DTile(region, VisualGameGrid, "JigSaw Region 1", HighlightLinePrefab, GridFrameOfReference, TileSpacing, false);
                    // The ring is built here if DrawInternalBoundryLines has not run yet, so
                    // either call order leaves exactly one ring in each list.
                    if (Region1Points.Count == 0)
                    {
                        BuildIrregularRegion1Points();
                    }

                    // The VisualRegion3DTile is given the same list instance that
                    // DrawInternalBoundryLines draws from, not a separate copy built here.
                    VRT.BuildVisualRegionFromPointlist(Region1Points);
                    VisualRegions.Add(VRT);
                    Debug.Log("Created irregular highlight for region" + region.name);
                }

                else if (region.name.Contains("JigSaw Region 2"))
                {
                    VisualRegion3DTile VRT = new VisualRegion3DTile(region, VisualGameGrid, "JigSaw Region 2", HighlightLinePrefab, GridFrameOfReference, TileSpacing, false);
                    if (Region2Points.Count == 0)
                    {
                        BuildIrregularRegion2Points();
                    }

                    VRT.BuildVisualRegionFromPointlist(Region2Points);
                    VisualRegions.Add(VRT);
                    Debug.Log("Created irregular highlight for region" + region.name);
                }

                else if (region.name.Contains("JigSaw Region 3"))
                {
                    VisualRegion3DTile VRT = new VisualRegion3DTile(region, VisualGameGrid, "JigSaw Region 3", HighlightLinePrefab, GridFrameOfReference, TileSpacing, false);
                    if (Region3Points.Count == 0)
                    {
                        BuildIrregularRegion3Points();
                    }

                    VRT.BuildVisualRegionFromPointlist(Region3Points);
                    VisualRegions.Add(VRT);
                    Debug.Log("Created irregular highlight for region" + region.name);
                }

                else if (region.name.Contains("JigSaw Region 4"))
                {
                    VisualRegion3DTile VRT = new VisualRegion3DTile(region, VisualGameGrid, "JigSaw Region 4", HighlightLinePrefab, GridFrameOfReference, TileSpacing, false);
                    if (Region4Points.Count == 0)
                    {
                        BuildIrregularRegion4Points();
                    }

                    VRT.BuildVisualRegionFromPointlist(Region4Points);
                    VisualRegions.Add(VRT);
                    Debug.Log("Created irregular highlight for region" + region.name);
                }
            }


        }

    }

    
}
