/*
 * Drives one tutorial button. Each frame, Update reads StartPulseFromAnimator, a flag an animator
 * can set, and starts or stops a looping iTween punch-scale pulse to match. Stopping the pulse
 * restores the scale captured when it began. The highlight methods show or hide a child named
 * "Highlight BoxSprite". The audio methods play one-shot clips through the AudioSource on MyVG,
 * which Start fetches, so they depend on Start having run. The validate, quit and destroy hooks
 * disable any iTween components found on the object.
 */
using System;
using System.Collections;
using UnityEngine;
//This class is to be attached to a ui semantic tags that are "buttons" in the tutorial animations
//It triggers audio in respone to highlight or selection from the animator
//It also allows the animator to pulse/bump/flash in coordination with the animator IF the animator sets the correct boolean flag

public class TutorialButtonBase : MonoBehaviour
{
    //HIGHLIGHT SYSTEM###################################################################
    public float PulseSizeX = 0.3f;
    public float PulseSizeY = 0.3f;
    public float PulseSizeZ = 0.3f;
    public float PulseTime = 0.5f;
    public Vector3 Original_Scale = new Vector3(1, 1, 1);
    /// <summary>
    /// One shared tween name ties StartPulsing to StopPulsing, so stopping by name removes only the
    /// pulse that StartPulsing created.
    /// </summary>
    private string HighlightTweenName = "TileHighlight";
    public VisualGrid_4_Square_AnimatedTutorial MyVG;
    public GameObject NextAnimationObject;
    //Audio settings

    public AudioClip BuzzSound;
    public AudioClip ClickSound;
    public AudioClip BrushSound;
    public bool StartPulseFromAnimator =false;
    public bool PulsingEnable = false;

    /// <summary>
    /// Stays null until Start copies it from MyVG, and Buzz, Click and MouseIn all play through it.
    /// </summary>
    private AudioSource AS;



    public void SCIMouseEntered()
    {
        Debug.Log("Mouse Entered Tutorial Tile" + gameObject.name);
        // Entering the button plays BrushSound through MouseIn.
        MouseIn();
    }
    public void SCIMouseExited()
    {
        
    }

    public void toggleHighlight()
    {
        // Find looks up a child by name, so nothing happens when no child is named exactly
        // "Highlight BoxSprite"; toggling flips whatever state the child is in now.
        Transform HLBox = transform.Find("Highlight BoxSprite");
        if (HLBox != null)
        {
            if (HLBox.gameObject.activeSelf)
            {
                HLBox.gameObject.SetActive(false);
            }
            else
            {
                HLBox.gameObject.SetActive(true);
            }
        }

    }
    public void TurnOnHighlight()
    {
        Transform HLBox = transform.Find("Highlight BoxSprite");
        if (HLBox != null)
        {
                HLBox.gameObject.SetActive(true);
        }
    }
    public void TurnOffHighlight()
    {
        Transform HLBox = transform.Find("Highlight BoxSprite");
        if (HLBox != null)
        {
            HLBox.gameObject.SetActive(false);
        }
    }


    public void PulseBasedOnAnimatorFlag()
    {
        // Update polls this every frame, so the animator only has to keyframe the flag; the tween
        // counts keep a running pulse from being restarted on every frame.
        if(StartPulseFromAnimator)
        {
            // iTween.Count counts every iTween on this object, not only the pulse, so any other
            // running tween also blocks a new pulse.
            if(iTween.Count(gameObject) <= 0)
            {
                StartPulsing();
            }
        }
        else
        {
            if(iTween.Count(gameObject) > 0)
            {
                StopPulsing();
            }
        }

    }

    
    private void StartPulsing()
    {
        // With PulsingEnable off or the object inactive, nothing starts; since the count stays
        // zero, the call repeats every frame while the flag is true.
        if(PulsingEnable && isActiveAndEnabled)
        {
            RectTransform rtrans = GetComponent<RectTransform>();
            // The scale is captured before the punch so StopPulsing can put it back. With the
            // defaults, the button is punched by 0.3 on each axis over 0.5 seconds, and this
            // repeats.
            Original_Scale = rtrans.localScale;
            Hashtable args = new Hashtable();
            args.Add("name", HighlightTweenName);
            args.Add("amount", new Vector3(PulseSizeX, PulseSizeY,PulseSizeZ));
            args.Add("time", PulseTime);
            args.Add("looptype", iTween.LoopType.loop);

            iTween.PunchScale(gameObject, args);
        }

    }

    private void StopPulsing()
    {
        // Guarded by the same PulsingEnable flag as StartPulsing.
        if(PulsingEnable)
        {
            iTween.StopByName(gameObject, HighlightTweenName);
            // Restores the scale captured at pulse start, replacing whatever mid-punch size the
            // stopped tween left.
            GetComponent<RectTransform>().localScale = Original_Scale;
        }
    }

    void Start()
    {
        AS = MyVG.GetComponent<AudioSource>();
    }
    void Update()
    {
        PulseBasedOnAnimatorFlag();
    }
    private void OnValidate()
    {
        // Runs when values change in the editor and disables any iTween components on this object.
        var tweens = GetComponents<iTween>();
        foreach (var tween in tweens)
        {
            tween.enabled = false;
        }

    }
    private void OnApplicationQuit()
    {
        var tweens = GetComponents<iTween>();
        for (int i = 0; i < tweens.Length; i++)
        {
            // GetComponents returns only tweens on this object, so tweenee is this same
            // GameObject.
            GameObject tweenee = tweens[i].gameObject;
            tweens[i].enabled = false;
            DestroyImmediate(tweenee);
        }
    }

    //##############Audio Code###############
    public void Buzz()
    {
        // PlayOneShot lets clips overlap on MyVG's shared source rather than cutting each other
        // off.
        AS.PlayOneShot(BuzzSound);
    }
    public void Click()
    {
        AS.PlayOneShot(ClickSound);
    }
    public void MouseIn()
    {
        AS.PlayOneShot(BrushSound);
    }
    private void OnDestroy()
    {
        var tweens = GetComponents<iTween>();
        for (int i = 0; i < tweens.Length; i++)
        {
            GameObject tweenee = tweens[i].gameObject;
            tweens[i].enabled = false;
            Destroy(tweenee);
        }
    }
}
