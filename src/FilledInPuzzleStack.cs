/*
 * Draws the grid's filled-in cells as a vertical column of debug buttons. The first cell is shown
 * on the parent button, and each later cell gets a new tile from the prefab, placed below it.
 * Start links to the grid and draws the top cell. Update rebuilds the whole column whenever the
 * grid's step counter passes the last value seen. Restart clears the tiles and runs Start again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FilledInPuzzleStack : MonoBehaviour
{
    public GameObject GridObject;
    public GameObject DebugPanel;
    public Button DebugTilePrefab;
    public int TileSpacing = 20;

    private ArrayList DebugVisualFilledInPuzzleStack;
    private SudokuGrid MyGrid;
    private DebugVisualPuzzleCell VisTopOfStack;
    private Button TopButton;
    /// <summary>
    /// Grid step count at the last rebuild; a rebuild happens only when the grid's counter is
    /// larger than this.
    /// </summary>
    int MyStepCounter = 0;

    // Start is called before the first frame update
    void Start()
    {
        MyGrid = GridObject.GetComponent<SudokuGrid>();
        DebugVisualFilledInPuzzleStack = new ArrayList();

        //build puzzle if its not already build
        if (MyGrid.GameGrid == null)
        {
            MyGrid.BuildPuzzle();
        }

        TopButton = this.GetComponentInParent<Button>();

        LinkedList<PuzzleCell> FilledInTiles = GetStack();
        if (FilledInTiles.Count >= 1)
        {
            PuzzleCell FirstPuzzleCell = FilledInTiles.First.Value;
            VisTopOfStack = new DebugVisualPuzzleCell(FirstPuzzleCell.X, FirstPuzzleCell.Y, MyGrid, TopButton);
        }
    }
    // Update is called once per frame
    void Update()
    {
        LinkedList<PuzzleCell> FilledInTiles = GetStack();

        //redo stack if state change is detected
        if (FilledInTiles.Count >= 1
            && MyStepCounter < MyGrid.StepCounter)
        {
            ResetStack();

            //start at the unput next button - Replace the top gameobject
            PuzzleCell FirstPuzzleCell = FilledInTiles.First.Value;
            VisTopOfStack = new DebugVisualPuzzleCell(FirstPuzzleCell.X, FirstPuzzleCell.Y, MyGrid, TopButton);

            //start from second thing in list
            int Step = 1;
            //traverse the list, build the others
            foreach (PuzzleCell StackItem in FilledInTiles)
            {
                //skip first
                if (Step == 1)
                {
                    Step++;
                    continue;
                }

                RectTransform SelectTransform = TopButton.GetComponent<RectTransform>();
                Vector3 myPosition = new Vector3();
                myPosition.x = SelectTransform.position.x;
                // Step++ uses the current value and then advances it. With a height of 30 and a
                // spacing of 20, Step 2 gives the top y minus 70 and Step 3 the top y minus 120,
                // so the tiles sit 50 units apart.
                myPosition.y = SelectTransform.position.y - ((SelectTransform.rect.height + TileSpacing) * Step++) + SelectTransform.rect.height;
                myPosition.z = SelectTransform.position.z;

                Button MyDepiction = Instantiate(DebugTilePrefab, DebugPanel.GetComponent<Transform>());
                MyDepiction.GetComponent<Transform>().position = myPosition;

                DebugVisualPuzzleCell MyDebugCell = new DebugVisualPuzzleCell( StackItem.X, StackItem.Y, MyGrid, MyDepiction);
                DebugVisualFilledInPuzzleStack.Add(MyDebugCell);
            }
            MyStepCounter = MyGrid.StepCounter;
        }
    }

    /// <summary>
    /// Virtual so a subclass can draw a different list with the same layout.
    /// </summary>
    protected virtual LinkedList<PuzzleCell> GetStack()
    {
        return MyGrid.GetFilledIn();
    }

    public void Restart()
    {
        ResetStack();

        // Start makes a new tile list and a new top cell, while MyStepCounter keeps its value.
        Start();
    }

    void ResetStack()
    {
        foreach (DebugVisualPuzzleCell DebugCell in DebugVisualFilledInPuzzleStack)
        {
            DebugCell.DestroyYourself();
        }
        DebugVisualFilledInPuzzleStack.Clear();
    }
}
