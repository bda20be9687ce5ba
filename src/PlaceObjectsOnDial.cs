/*
 * Spawns one icon per prefab around a circle on this object and turns the dial so a chosen icon
 * comes to the top. CreateRings places the icons, records their positions as waypoints and saves
 * the starting rotation as the zero rotation. Each frame every icon is aimed upward again.
 * Clicking an icon sends RotateToZero with its number, which tweens back to zero and then calls
 * RotateToTop, while TogglePingPong drives RotateToZeroPingPong.
 */
using System.Collections.Generic;
using UnityEngine;

public class RingObject
{
    public GameObject Obj;
    public float OriginalAngle;
    public Vector3 OriginalPosition = Vector3.zero;
}

public class PlaceObjectsOnDial : MonoBehaviour
{
    public float Distance = 1.0f;
    public List<GameObject> ContextIconPrefabs = new List<GameObject>(9);
    public float MoveTime = 2.4f;
    public int MoveRate = 20;

    //the rotation at the top of the dial
    Quaternion ZeroRotationTransform;

    List<RingObject> RingArray = new List<RingObject>();
    /// <summary>
    /// World positions of the icons right after creation, one per index, used as tween targets and
    /// as a path.
    /// </summary>
    Vector3[] WayPoints;

    // Start is called before the first frame update
    void Start()
    {
        CreateRings();
    }

    // Update is called once per frame
    void Update()
    {
        // Face the camera.  Keeps images around the ring openly viewing.
        foreach (RingObject OneObject in RingArray)
        {
            // A point 100 units straight above the icon, so LookAt turns the icon's forward axis
            // toward world up.
            Vector3 LookAtTarget = new Vector3(OneObject.Obj.transform.position.x,
                OneObject.Obj.transform.position.y + 100.0f,
                OneObject.Obj.transform.position.z);
            OneObject.Obj.transform.LookAt(LookAtTarget);
        }
    }

    private void OnDrawGizmos()
    {
    }
    void CreateRings()
    {
        int NumIcons = ContextIconPrefabs.Count;
        WayPoints = new Vector3[NumIcons];

        float Degrees = 360.0f/NumIcons;


        //iterate
        for (int i = 0; i < NumIcons; i++)
        {
            GameObject MyObject = Instantiate(ContextIconPrefabs[i],
                new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + Distance, gameObject.transform.position.z),
                Quaternion.identity);
            // Icons start Distance above the centre and are swung around the world z axis through
            // this object's position; with 9 icons, icon 3 lands at 120 degrees.
            MyObject.transform.RotateAround(transform.position, Vector3.forward, Degrees * i);
            // The orientation is then set outright, so only the position keeps the swing.
            MyObject.transform.eulerAngles = new Vector3(0.0f, 270.0f, 270.0f);
             
            MyObject.transform.parent = gameObject.transform;

            RingObject NewRingObject = new RingObject();
            NewRingObject.Obj = MyObject;
            NewRingObject.OriginalAngle = Degrees * i;
            NewRingObject.OriginalPosition = MyObject.transform.position;
            RingArray.Add(NewRingObject);

            WayPoints[i] = MyObject.transform.position;
        }
        // Read after spawning, this is the rotation that later tweens return to.
        ZeroRotationTransform = transform.rotation;

    }
    void MoveToWaypointPingPong(GameObject WhatImMovin, int WPImMovinTo)
    {
        // WPImMovinTo / 4 is integer division: waypoint 5 adds 1 and waypoint 3 adds 0. A distance
        // of 2 with a MoveRate of 20 toward waypoint 5 gives a speed of 1.1.
        float MoveSpeed = (Vector3.Distance(WhatImMovin.transform.position, WayPoints[WPImMovinTo]) / MoveRate) + (WPImMovinTo / 4);

        iTween.MoveTo(WhatImMovin, iTween.Hash(
           "path", WayPoints,
           "speed", MoveSpeed,
           "easetype", iTween.EaseType.linear,
           "looptype", iTween.LoopType.pingPong,
           "movetopath", false,
           "LookTarget", Camera.main,
           "looktime", 0.4
         ));
    }

    void RotateToWaypoint(GameObject WhatImRotating, int WPImRotatingTo)
    {
        // A distance of 4 with a MoveRate of 20 gives 0.2 seconds.
        float RotationTime = Vector3.Distance(WhatImRotating.transform.position, WayPoints[WPImRotatingTo]) / MoveRate;

        iTween.LookTo(WhatImRotating, iTween.Hash(
                   "looktarget", WayPoints[WPImRotatingTo],
                   "Axis", "x",
                   "time", RotationTime,
                   "easetype", iTween.EaseType.easeInOutBack,  //0.5ish in and out.
                   "looptype", iTween.LoopType.none,
                   "movetopath", false,
                   "looktime", 0.4
                 ));
    }

    public void InstantRotateToTop( int clicked)
    {
        //The game object that was clicked is placed at the top.
        int NumGameObjects = ContextIconPrefabs.Count;
        float Degrees = 360.0f / NumGameObjects;

        // Resetting to the saved rotation first makes the turn absolute rather than added to the
        // current one; with 9 icons, clicked 2 ends 80 degrees back from zero about local up.
        transform.rotation = ZeroRotationTransform;
        transform.Rotate(Vector3.up, -(Degrees * clicked));
    }
    public void RotateToZero( int clicked)
    {
        iTween.RotateTo(gameObject, iTween.Hash(
                   "rotation", ZeroRotationTransform.eulerAngles,
                   "easetype", iTween.EaseType.linear,
                   "looptype", iTween.LoopType.none,
                   "time", MoveTime/2.0f,
                   "oncomplete", "RotateToTop",
                   "oncompleteparams", clicked
                 ));
    }

    public void RotateToZeroPingPong( bool pingpong)
    {
        // False stops only the tween named PingPong. True starts it, swinging x out by five icon
        // steps (-200 degrees with 9 icons) and back over 1.5 times MoveTime.
        if (pingpong == false)
        {
            iTween.StopByName(gameObject, "PingPong");
            return;
        }
        int NumGameObjects = ContextIconPrefabs.Count;
        float Degrees = 360.0f / NumGameObjects;
        iTween.RotateTo(gameObject, iTween.Hash(
                   "name", "PingPong",
                   "x", -(Degrees*5.0f),
                   "easetype", iTween.EaseType.linear,
                   "looptype", iTween.LoopType.pingPong,
                   "time", MoveTime* 1.5
                 ));
    }
    public void RotateToTop( int i)
    {
        int NumGameObjects = ContextIconPrefabs.Count;
        float Degrees = 360.0f / NumGameObjects;
        iTween.RotateTo(gameObject, iTween.Hash(
                   "x", -(Degrees * i),
                   "easetype", iTween.EaseType.linear,
                   "looptype", iTween.LoopType.none,
                   "time", MoveTime
                 ));
    }
}
