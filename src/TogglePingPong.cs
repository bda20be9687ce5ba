/*
 * Flips a flag on each click and sends it to the parent's RotateToZeroPingPong, which starts the
 * dial's swing on true and stops it on false.
 */
using UnityEngine;

public class TogglePingPong : MonoBehaviour
{
    public bool pingPong = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PingPongMe()
    {
        Debug.Log("pingpong " + pingPong);
        if (pingPong == true)
        {
            pingPong = false;
        }
        else
        {
            pingPong = true;
        }

        // The flag is sent after flipping, so the first click sends true.
        transform.parent.gameObject.SendMessage("RotateToZeroPingPong", pingPong);
    }

    public void SCIMouseButton(MouseButtonState BS)
    {
        Debug.Log("Custom Event came to me from button  " + BS.ButtonID);
    }

    public void OnMouseDown()
    {
        Debug.Log("Direct Mouse Down " + (pingPong));
        PingPongMe();
    }
}
