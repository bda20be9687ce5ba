/*
 * Puzzle size, default 9, read by PlacedCellsList from the main camera.
 */
using UnityEngine;

public class PuzzleDimension : MonoBehaviour
{
    public int Dimension = 9;
}
