/*
 * Steps through a list of timeline animations one at a time and switches scenes for the tutorial's
 * buttons. OnEnable starts the first step, and PlayNextTutorialAnimation or Play advances a stage
 * counter that only ever goes up during the object's life.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Playables;
using UnityEngine.UI;

public class VisualGrid_ABCD_Tutorial_1 : MonoBehaviour
{
    // Audio
    public AudioClip WinSound;
    public AudioClip PencilClickSound;
    public AudioClip TileClickSound;

    public Vector3 BubbleScale = new Vector3(0.5f, 0.5f, 0.5f);
    public float BubbleTime = 0.5f;
    public GameObject[] AnimationObjects;

    private int animation_stage = 0;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnEnable()
    {
        Debug.Log("Tutorial manager object initalized ,in On Enable, calling PlayNextTutorial...");
        PlayNextTutorialAnimation();
    }

    public void PlayNextTutorialAnimation()
    {
        Debug.Log("Tutorial manager object about to try to play animation " + animation_stage);

        if (animation_stage < AnimationObjects.Length)
        {
            GameObject go = AnimationObjects[this.animation_stage];
            // The stage advances before the null checks, so an empty slot or an object without a
            // PlayableDirector is skipped and the next call moves on. Example: with three entries,
            // calls one to three play them and a fourth only logs.
            animation_stage = animation_stage + 1;

            if (go != null)
            {
                PlayableDirector pd = go.GetComponent<PlayableDirector>();

                if (pd != null)
                    pd.Play();
            }
        }
        else
            Debug.Log("Tried to play animation out of bounds");
    }

    public void RestartButtonClicked()
    {
        // Reloading in Single mode replaces every loaded scene, so a fresh tutorial object starts
        // again at stage 0.
        SceneManager.UnloadSceneAsync("Scenes/Anim Testing");
        SceneManager.LoadScene("Scenes/Anim Testing", LoadSceneMode.Single);
    }

    public void HomeButtonClicked()
    {
        SceneManager.UnloadSceneAsync("Scenes/Anim Testing");
        SceneManager.LoadScene("Scenes/Fancy Main Menu", LoadSceneMode.Single);
    }

    public void NextButtonClicked()
    {
        SceneManager.UnloadSceneAsync("Scenes/ABCD");
        SceneManager.LoadScene("Scenes/Fancy Main Menu", LoadSceneMode.Single);
    }

    public void Play()
    {
        Debug.Log("About to load animation");
        PlayNextTutorialAnimation();
        Debug.Log("Animation played");
    }
}
