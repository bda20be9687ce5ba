/*
 * Draws two fixed grey divider lines, named Hash1 and Hash2, as a second override of
 * DrawInternalBoundryLines. Each line is a two-point LineRenderer under GridFrameOfReference. Its
 * endpoints come from tile anchored positions and sizes, pushed outward by TileSpacing. The second
 * line reuses the first line's local variables and point list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using TMPro;

public class VisualGrid_4_Square_3D_Tiles : VisualGrid_Square_3D_Tiles
{
    public override void DrawInternalBoundryLines()
    {       
       
        List<Vector3> Points = new List<Vector3>();

        // First line: from the top-left of [1][3] to the bottom-left of [4][3]. Both points take
        // their width and height from [1][3].
        VisualPuzzle3DTile t13 = VisualGameGrid[1][3];
            VisualPuzzle3DTile t43 = VisualGameGrid[4][3];
        RectTransform t13RT = t13.MyTile.GetComponent<RectTransform>();
        RectTransform t43RT = t43.MyTile.GetComponent<RectTransform>();
        Vector3 t13TopLeft = new Vector3
        {
            x = t13RT.anchoredPosition3D.x - t13RT.rect.width / 2-TileSpacing,
            y = t13RT.anchoredPosition3D.y + t13RT.rect.height / 2 + TileSpacing /2,
            z = 0

        };
        Points.Add(t13TopLeft);
        // The bottom end is pushed down by a full TileSpacing, while the top end is raised by only
        // half. Example: centre y -50, height 80, TileSpacing 4 gives -50-40-4 = -94.
        Vector3 t42BotLeft = new Vector3
        {
            x = t43RT.anchoredPosition3D.x - t13RT.rect.width / 2 - TileSpacing,
            y = t43RT.anchoredPosition3D.y - t13RT.rect.height / 2 -TileSpacing,
            z=0

        };
        Points.Add(t42BotLeft);
        LineRenderer LR = Instantiate(HighlightLinePrefab, GridFrameOfReference.GetComponent<Transform>());
        RectTransform rt = LR.GetComponent<RectTransform>();
        rt.anchorMin = new Vector2(0, 1);
        rt.anchorMax = new Vector2(0, 1);
        rt.anchoredPosition = new Vector2(0.5f, 0.5f);
        LR.startWidth = TileSpacing;
        LR.endWidth = TileSpacing;
        LR.startColor = Color.grey;
        LR.endColor = Color.gray;
        LR.positionCount = Points.Count;
        LR.SetPositions(Points.ToArray());
        LR.name = "Hash1";
        // The same list is reused, so clearing it keeps Hash2 from starting with Hash1's two
        // points.
        Points.Clear();
        // Second line: from the bottom-left of [2][1] to the bottom-right of [2][4]. The variables
        // t13 and t43RT are reused for these tiles, and sizes come from [2][1].
        t13 = VisualGameGrid[2][1];
        VisualPuzzle3DTile t24 = VisualGameGrid[2][4];
        t13RT = t13.MyTile.GetComponent<RectTransform>();
        t43RT = t24.MyTile.GetComponent<RectTransform>();
        t42BotLeft = new Vector3
        {
            x = t13RT.anchoredPosition3D.x - t13RT.rect.width / 2 - TileSpacing,
            y = t13RT.anchoredPosition3D.y - t13RT.rect.height / 2 - TileSpacing,
            z = 0

        };
        Points.Add(t42BotLeft);

        // The right end is pushed out by TileSpacing, mirroring the left end. Example: centre x
        // 300, width 80, TileSpacing 4 gives 300+40+4 = 344.
        Vector3 t42BotRight = new Vector3
        {
            x = t43RT.anchoredPosition3D.x + t13RT.rect.width / 2 + TileSpacing,
            y = t43RT.anchoredPosition3D.y - t13RT.rect.height / 2 - TileSpacing,
            z = 0

        };
        Points.Add(t42BotRight);
        LineRenderer LR2 = Instantiate(HighlightLinePrefab, GridFrameOfReference.GetComponent<Transform>());
        RectTransform rt2 = LR2.GetComponent<RectTransform>();
        rt2.anchorMin = new Vector2(0, 1);
        rt2.anchorMax = new Vector2(0, 1);
        rt2.anchoredPosition = new Vector2(0.5f, 0.5f);
        LR2.startWidth = TileSpacing;
        LR2.endWidth = TileSpacing;
        LR2.startColor = Color.grey;
        LR2.endColor = Color.gray;
        LR2.positionCount = Points.Count;
        LR2.SetPositions(Points.ToArray());
        LR2.name = "Hash2";

    }
    
}
