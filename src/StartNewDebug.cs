/*
 * Restarts the grid and every debug view of it from one button handler.
 */
using UnityEngine;

public class StartNewDebug : MonoBehaviour
{
    public GameObject GridObject;
    public GameObject DebugPanel;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void RestartGame()
    {
        SudokuGrid SudokuGridThing = GridObject.GetComponent<SudokuGrid>();
        DebugVisualGrid DVG = DebugPanel.GetComponent<DebugVisualGrid>();

        ToBeSeededStack TBSS = (ToBeSeededStack)DVG.GetComponentInChildren(typeof(ToBeSeededStack));
        FilledInPuzzleStack FIPS = (FilledInPuzzleStack)DVG.GetComponentInChildren(typeof(FilledInPuzzleStack));
        VisualizeNextCell VNC = (VisualizeNextCell)DVG.GetComponentInChildren(typeof(VisualizeNextCell));

        // FilledInPuzzleStack.Restart rereads the grid's filled-in list, so the grid restarts
        // before it.
        SudokuGridThing.Restart();
        DVG.Restart();

        TBSS.Restart();
        FIPS.Restart();
        VNC.Restart();
    }
}
