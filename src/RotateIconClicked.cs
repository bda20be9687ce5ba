using UnityEngine;

public class RotateIconClicked : MonoBehaviour
{
    public int IamNumber = 1;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void RotateMeToTheTop()
    {       
        //rotate the parent to the top.  Send IamNumber.  Parent will handle rotation
        Debug.Log("calling Rotate me for object number " + IamNumber);
        // The parent must define RotateToZero; without DontRequireReceiver, SendMessage logs an
        // error when none does. IamNumber is the icon's step count from the top.
        transform.parent.gameObject.SendMessage("RotateToZero", IamNumber);
    }

    public void SCIMouseButton( MouseButtonState BS)
    {
        Debug.Log("Custom Event came to me from button  " + BS.ButtonID);
    }

    /// <summary>
    /// OnMouseDown fires only if this object has a collider.
    /// </summary>
    public void OnMouseDown()
    {
        Debug.Log("Direct Mouse Down " + IamNumber);
        RotateMeToTheTop();
    }
}
