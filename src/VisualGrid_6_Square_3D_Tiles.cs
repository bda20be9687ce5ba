/*
 * Draws the internal dividers of a 6 by 6 board, replacing the 9 by 9 version that Initalize calls
 * after BuildPuzzleGrid, so the tiles whose RectTransforms supply the coordinates already exist.
 * Three two-point lines are made from HighlightLinePrefab: vertical ones left of columns 3 and 5,
 * and a horizontal one below row 3. Together they split the board into six blocks, each two
 * columns wide and three rows tall. Each line is a child of GridFrameOfReference, so
 * DestroyGameVisualizer removes it on Restart.
 */
using System.Collections.Generic;
using UnityEngine;

public class VisualGrid_6_Square_3D_Tiles : VisualGrid_Square_3D_Tiles
{

    public override void DrawInternalBoundryLines()
    {

        List<Vector3> linepoints = new List<Vector3>();

        // Draw the lines around the 2 x 3 regions
        VisualPuzzle3DTile TL = VisualGameGrid[1][3];
        // Indexes are [row][column] and 1-based, so this pair spans rows 1 to 6 of column 3; a
        // board with fewer than 6 rows would make these lookups go out of range.
        VisualPuzzle3DTile BR = VisualGameGrid[6][3];
        RectTransform RTTL = TL.MyTile.GetComponent<RectTransform>();
        RectTransform RTBR = BR.MyTile.GetComponent<RectTransform>();

        Vector3 ntl = new Vector3();
        // The x sits one TileSpacing left of the tile's left edge. Example: tile x 250, width 100
        // and spacing 10 give 250 - 50 - 10 = 190. TileSpacing is an int, so TileSpacing / 2
        // truncates (5 gives 2).
        ntl.x = RTTL.anchoredPosition3D.x - (RTTL.rect.width / 2) - TileSpacing;
        ntl.y = RTTL.anchoredPosition3D.y + (RTTL.rect.height / 2) + TileSpacing / 2;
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
        // Both ends use TileSpacing as the width, so a wider gap between tiles also thickens the
        // dividers.
        ni.startWidth = TileSpacing;
        ni.endWidth = TileSpacing;
        ni.startColor = Color.grey;
        ni.endColor = Color.gray;
        ni.positionCount = linepoints.Count;
        ni.SetPositions(linepoints.ToArray());
        // The name only labels the object in the hierarchy; Restart finds lines by LineRenderer
        // type, not by name.
        ni.name = "Hash1";

        linepoints.Clear();

        // Row and column swap roles here: row 3 from column 1 to column 6 gives a horizontal line
        // one spacing below row 3, running one spacing past the outer columns on both sides.
        TL = VisualGameGrid[3][1];
        BR = VisualGameGrid[3][6];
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
        ni2.name = "Hash3";

        linepoints.Clear();

        // Column 5 over rows 1 to 6 gives the second vertical divider, between columns 4 and 5.
        TL = VisualGameGrid[1][5];
        BR = VisualGameGrid[6][5];
        RTTL = TL.MyTile.GetComponent<RectTransform>();
        RTBR = BR.MyTile.GetComponent<RectTransform>();

        ntl = new Vector3();
        ntl.x = RTTL.anchoredPosition3D.x - (RTTL.rect.width / 2) - TileSpacing;
        ntl.y = RTTL.anchoredPosition3D.y + (RTTL.rect.height / 2) + TileSpacing / 2;
        ntl.z = 0;
        linepoints.Add(ntl);

        nbr = new Vector3();
        nbr.x = RTBR.anchoredPosition3D.x - (RTTL.rect.width / 2) - TileSpacing;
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
        ni3.name = "Hash2";
    }


}
