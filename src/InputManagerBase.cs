using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Marks the frame a state changed. MetaUpdate sets StateChange and records the frame and unscaled
/// time, and the input code clears StateChange on frames without a change.
/// </summary>
public class EventMeta
{
    public bool StateChange;
    public int FrameCount;
    public float tick;
    public EventMeta()
    {
        StateChange = false;
        FrameCount = 0;
        tick = 0.0F;
    }
    public void MetaUpdate()
    {
        StateChange = true;
        FrameCount = Time.frameCount;
        tick = Time.unscaledTime;
    }
}
/// <summary>
/// EVT is the last seen up or down state; EM marks the frame it flipped.
/// </summary>
public class MouseButtonState
{
    public int ButtonID;
    public ButtonEventType EVT;
    public EventMeta EM;
    public MouseButtonState()
    {
        EVT = ButtonEventType.Up;
        EM = new EventMeta();
    }
}
/// <summary>
/// Holds the pointer position, the object under it and how the last move is classed, for both the
/// current and the previous move.
/// </summary>
public class MouseAxisState
{
    public Ray  Ray;
    public Vector2 PreviousMouseScreenPos ;
    public EventMeta PreviousMouseEM;
    public GameObject PreviousObjectUnderPointer;

    public Vector2 CurrentMouseScreenPos ;
    public EventMeta CurrentMouseEM;
    public GameObject CurrentObjectUnderPointer;

    //Movement
    public MouseMovementState MovementState;
    //Scroll Wheel
    public Vector2 WheelDelta;

    public MouseAxisState()
    {
        PreviousMouseScreenPos = Vector2.zero;
        PreviousMouseEM = new EventMeta();
        PreviousObjectUnderPointer = null;

        CurrentMouseScreenPos = Vector2.zero;
        CurrentMouseEM = new EventMeta();
        CurrentObjectUnderPointer = null;

        MovementState = MouseMovementState.Hold;
            WheelDelta = Vector2.zero;
    }
}
/// <summary>
/// Polls mouse and touch each LateUpdate and uses SendMessage to send enter, exit and button-change
/// messages to the objects under the pointer.
/// </summary>
public class InputManagerBase : MonoBehaviour
{
    public float MouseSensitivity = 0.5f;       //distance required to call the mouse moved

    //OUTGOING MESSAGES thrown by the input manager
    public string MouseMoveMessage = "SCIMouseMoved";
    /// <summary>
    /// These strings are method names looked up by SendMessage, so receivers must define methods
    /// with exactly these names.
    /// </summary>
    public string MouseButtonStateChangeMessage = "SCIMouseButton";
    public string MouseFirstEntered = "SCIMouseEntered";
    public string MouseFirstExited = "SCIMouseExited";

    private List<MouseButtonState> MouseButtonStates = new List<MouseButtonState>();
    private MouseAxisState MouseAt = new MouseAxisState();
    /// <summary>
    /// The loops use &lt;=, so buttons 0 through 6 are tracked and MouseButtonStates holds seven
    /// entries.
    /// </summary>
    static int MouseButtons = 6; //caution 0-6 so 7 is the range

    // Start is called before the first frame update
    void Start()
    {
        //initialize
        for (int i = 0; i <= MouseButtons; i++)
        {
            MouseButtonState NewBS = new MouseButtonState();
            NewBS.ButtonID = i;
            MouseButtonStates.Add(NewBS);
        }

    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Processing comes before broadcasting so messages reflect this frame's input. LateUpdate
        // runs after every Update.
        ProcessMouseEvents();
        BroadcastMouseEvents();
    }
    public void ProcessMouseEvents()
    {
        if (Input.mousePresent == true)
        {
            Vector2 mousePos = Input.mousePosition;
            // Camera.main must exist whenever a mouse is present.
            Ray MyRay = Camera.main.ScreenPointToRay(mousePos);
            ProcessMovement(mousePos, MyRay);
            //Check for button presses
            for (int i = 0; i <= MouseButtons; i++)
            {
                MouseButtonState MyBS = MouseButtonStates[i];
                // The four branches detect edges. Only a transition calls MetaUpdate, and steady
                // states clear StateChange, so each press or release is broadcast once.
                if ((Input.GetMouseButton(i) == false) && (MyBS.EVT == ButtonEventType.Up))
                {   //button was not pressed before and is not pressed now
                    MyBS.EM.StateChange = false;
                }
                else if ((Input.GetMouseButton(i) == true) && (MyBS.EVT == ButtonEventType.Up))
                {   //button was not pressed before and is pressed now
                    Debug.Log("INPUT MANAGER: Recieved mouse down");
                    MyBS.EVT = ButtonEventType.Down;
                    MyBS.EM.MetaUpdate();
                }
                else if ((Input.GetMouseButton(i) == true) && (MyBS.EVT == ButtonEventType.Down))
                {   //button was pressed before and is pressed now
                    MyBS.EM.StateChange = false;
                }
                else if ((Input.GetMouseButton(i) == false) && (MyBS.EVT == ButtonEventType.Down))
                {   //button was pressed before and is not pressed now
                    MyBS.EVT = ButtonEventType.Up;
                    MyBS.EM.MetaUpdate();
                }
            }//button check
        }
        // On a device with both mouse and touch, this block runs after the mouse block and can
        // overwrite movement and button 0 in the same frame.
        if (Input.touchSupported == true)
        {
            Touch MyTouch;
            //simulated mouse movement
            if (Input.touchCount > 0)
            {
                // Only the first touch is read, and it drives button 0.
                MyTouch = Input.GetTouch(0);
                Vector2 MousePos = MyTouch.position;
                Ray MyRay = Camera.main.ScreenPointToRay(MousePos);
                ProcessMovement(MousePos, MyRay);

                //simulated button down
                //Check for button presses
                MouseButtonState MyBS = MouseButtonStates[0];
                if (MyTouch.phase == TouchPhase.Ended && MyBS.EVT == ButtonEventType.Up)
                {   //button was not pressed before and is not pressed now
                    MyBS.EM.StateChange = false;
                    // These returns leave ProcessMouseEvents; nothing follows them, so they only
                    // end the branch.
                    return; //break
                }
                else if (MyTouch.phase == TouchPhase.Began && MyBS.EVT == ButtonEventType.Up)
                {   //button was not pressed before and is pressed now
                    MyBS.EVT = ButtonEventType.Down;
                    MyBS.EM.StateChange = true;
                    MyBS.EM.MetaUpdate();
                    return;//break
                }
                else if (MyTouch.phase == TouchPhase.Stationary && MyBS.EVT == ButtonEventType.Down)
                {   //button was pressed before and is pressed now
                    MyBS.EM.StateChange = false;
                    return;//break
                }
                else if ((MyTouch.phase == TouchPhase.Ended
                    || MyTouch.phase == TouchPhase.Canceled) && MyBS.EVT == ButtonEventType.Down)
                {   //button was pressed before and is not pressed now
                    MyBS.EVT = ButtonEventType.Up;
                    MyBS.EM.StateChange = true;
                    MyBS.EM.MetaUpdate();
                    return; //break;
                }
            }
            //no more touches
            else if (Input.mousePresent == false)
            {
                MouseButtonState MyBS = MouseButtonStates[0];
                // With no touch and no mouse, a zero position makes ProcessMovement treat the
                // pointer as off screen, and a held button 0 is released.
                ProcessMovement(new Vector2(0, 0), new Ray());

                switch (MyBS.EVT)
                {
                    case ButtonEventType.Up:
                        MyBS.EM.StateChange = false;
                        break;
                    case ButtonEventType.Down:
                        MyBS.EVT = ButtonEventType.Up;
                        MyBS.EM.StateChange = true;
                        MyBS.EM.MetaUpdate();
                        break;
                    default: break;
                }
            }
        }
    }
    /// <summary>
    /// A position of exactly Vector2.zero means the pointer is gone, so a real pointer at the
    /// screen corner (0,0) is also treated as off screen.
    /// </summary>
    public void ProcessMovement(Vector2 mousepaws, Ray mouseRay)
    {
        //Check for mouse movement basic
        if (mousepaws != Vector2.zero)
        {

            //we moved in the world
            if (Vector2.Distance(MouseAt.CurrentMouseScreenPos, mousepaws) > MouseSensitivity)
            {
                // Current values are shifted into Previous before the new meta is made, so
                // PreviousMouseEM keeps the last move's time.
                MouseAt.PreviousMouseScreenPos = MouseAt.CurrentMouseScreenPos;
                MouseAt.CurrentMouseScreenPos = mousepaws;
                MouseAt.PreviousMouseEM = MouseAt.CurrentMouseEM;
                MouseAt.CurrentMouseEM = new EventMeta();
                MouseAt.CurrentMouseEM.MetaUpdate();
                MouseAt.Ray = mouseRay;

                GameObject CandidateObjectUnderPointer = FindObjectUnder(mouseRay);

                if ((MouseAt.CurrentObjectUnderPointer == null) && (CandidateObjectUnderPointer == null))
                {   //move off nothing onto nothing  -  no broadcast
                    MouseAt.CurrentMouseEM.StateChange = false;
                    MouseAt.MovementState = MouseMovementState.Hold;
                } else if ((MouseAt.CurrentObjectUnderPointer == null) && (CandidateObjectUnderPointer != null))
                {   //move off nothing onto something  -  broadcast into candidateobjectunder pointer
                    MouseAt.CurrentMouseEM.StateChange = true;
                    MouseAt.CurrentObjectUnderPointer = CandidateObjectUnderPointer;
                    MouseAt.PreviousObjectUnderPointer = null;
                    MouseAt.MovementState = MouseMovementState.MoveFromNothing;
                }
                else if ((MouseAt.CurrentObjectUnderPointer == CandidateObjectUnderPointer))
                {   //move off something onto same thing -  no broadcast
                        MouseAt.CurrentMouseEM.StateChange = false;
                    MouseAt.MovementState = MouseMovementState.Hold;
                }
                else if ((MouseAt.CurrentObjectUnderPointer != null) && (CandidateObjectUnderPointer == null))
                {   //move off something onto nothing -  broadcast out of candidateobjectunder pointer
                    MouseAt.CurrentMouseEM.StateChange = true;
                    MouseAt.PreviousObjectUnderPointer = MouseAt.CurrentObjectUnderPointer;
                    MouseAt.CurrentObjectUnderPointer = null;
                    MouseAt.MovementState = MouseMovementState.MoveToNothing;
                }
                else if ((MouseAt.CurrentObjectUnderPointer != CandidateObjectUnderPointer))
                {   //move off something IntoSomething+ - send out of currentobjectunderpointer into candidateobjectunderpointer
                        MouseAt.CurrentMouseEM.StateChange = true;
                    MouseAt.PreviousObjectUnderPointer = MouseAt.CurrentObjectUnderPointer;
                    MouseAt.CurrentObjectUnderPointer = CandidateObjectUnderPointer;
                    MouseAt.MovementState = MouseMovementState.SwitchObjcts;
                }
            }
            else //the mouse didn't actually move far enough.
            {
                MouseAt.PreviousMouseEM.StateChange = false;
                MouseAt.CurrentMouseEM.StateChange = false;
                MouseAt.MovementState = MouseMovementState.Hold;
            }
        }
        else
        {   //we are moving to nowhere on the screen
            if ((MouseAt.CurrentObjectUnderPointer == null))
            {   //done moving out of nothing into nothing
                MouseAt.CurrentMouseEM.StateChange = false;
                MouseAt.MovementState = MouseMovementState.Hold;
            } else if ((MouseAt.CurrentObjectUnderPointer != null))
            {   //moving out of something into nothing
                MouseAt.CurrentMouseEM.StateChange = true;
                MouseAt.PreviousObjectUnderPointer = MouseAt.CurrentObjectUnderPointer;
                MouseAt.CurrentObjectUnderPointer = null;
                MouseAt.MovementState = MouseMovementState.MoveToNothing;
            }
        }
    }

    /// <summary>
    /// Sends enter and exit by MovementState, then sends button changes to whatever a fresh raycast
    /// along the stored ray hits.
    /// </summary>
    public void BroadcastMouseEvents()
    {
        switch (MouseAt.MovementState)
        {   //break closes out the swtich.
            case (MouseMovementState.MoveFromNothing):
                Debug.Log("Sending Mouse into  " + MouseAt.CurrentObjectUnderPointer.name);
                MouseAt.CurrentObjectUnderPointer.SendMessage(MouseFirstEntered, SendMessageOptions.DontRequireReceiver);
                break;
            case (MouseMovementState.MoveToNothing):
                Debug.Log("Sending Mouse OUT  " + MouseAt.PreviousObjectUnderPointer.name);
                MouseAt.PreviousObjectUnderPointer.SendMessage(MouseFirstExited, SendMessageOptions.DontRequireReceiver);
                break;
            case (MouseMovementState.SwitchObjcts):
                Debug.Log("Sending Mouse OUT AND MOUSE IN  " + MouseAt.CurrentObjectUnderPointer.name);
                MouseAt.PreviousObjectUnderPointer.SendMessage(MouseFirstExited, SendMessageOptions.DontRequireReceiver);
                MouseAt.CurrentObjectUnderPointer.SendMessage(MouseFirstEntered, SendMessageOptions.DontRequireReceiver);
                break;
            case (MouseMovementState.Hold):
                break;
            default:
                break;
        }
        // The ray changes only on moves beyond the sensitivity, so a still pointer is recast to
        // hit whatever lies there now.
        GameObject CurrentObjectUnderPointer = FindObjectUnder(MouseAt.Ray);
        if (CurrentObjectUnderPointer != null)
        {
            /*we pass the button state into any button for information about the situation,
             * and we filter it when it is received.
             * the id of the button and the event, as well as the meta.
             * you can pass it along with the object itself
             */
            for (int i = 0; i <= MouseButtons; i++)
            {
                MouseButtonState MyBS = MouseButtonStates[i];
                // Only buttons that flipped this frame are sent. A change over empty space goes
                // nowhere.
                if (MyBS.EM.StateChange == true)
                {   //only send immediately and only of state changed
                    CurrentObjectUnderPointer.SendMessage(MouseButtonStateChangeMessage, MyBS, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    /// <summary>
    /// Prefers the hit rigidbody's object, so a body with child colliders reports the body.
    /// Otherwise it uses the collider's object, and returns null on no hit.
    /// </summary>
    public GameObject FindObjectUnder(Ray raymond)
    {
        GameObject TargetObject = null;
        RaycastHit MyRaycastHit;
        if (Physics.Raycast(raymond, out MyRaycastHit) == true)
        {
            if (MyRaycastHit.rigidbody != null && (MyRaycastHit.rigidbody.gameObject != null))
            {
                TargetObject = MyRaycastHit.rigidbody.gameObject;
            }
            else if (MyRaycastHit.collider != null && (MyRaycastHit.collider.gameObject != null))
            {
                TargetObject = MyRaycastHit.collider.gameObject;
            }
        }
        return TargetObject;
    }
}
