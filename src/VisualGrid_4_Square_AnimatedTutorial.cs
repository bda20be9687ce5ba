/*
 * Steps through tutorial Timeline clips and loads scenes for the tutorial buttons. animation_stage
 * starts at 0. Each call to PlayNextTutorialAnimation, including the one made on every OnEnable,
 * plays the PlayableDirector on the next AnimationObjects entry. The button handlers load scenes
 * by the path of their SceneReference.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using TMPro;

public class VisualGrid_4_Square_AnimatedTutorial : MonoBehaviour
{
    
    public int Tutorial_Rows = 1;
    public int Tutorial_Cols = 4;

    public SceneReference HomeScene;
    public SceneReference ReloadScene;
    public SceneReference NextScene;
    public GameObject[] AnimationObjects;
    private int animation_stage;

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
            // The stage advances even when the entry is null or has no PlayableDirector, so such
            // an entry is skipped rather than retried. Past the end of the array, the call only
            // writes a log line.
            GameObject GO = AnimationObjects[animation_stage++];
            if (GO != null)
            {
                PlayableDirector pd = GO.GetComponent<PlayableDirector>();
                if (pd != null)
                {
                    pd.Play();
                }
            }
        }
        else
        {
            Debug.Log("Tried to play animation out of bounds");
        }

    }

    public void RestartButtonClicked()
    {
        SceneManager.LoadScene(ReloadScene.path);
    }

    public void HomeButtonClicked()
    {
        SceneManager.LoadScene(HomeScene.path);
    }

    public void NextButtonClicked()
    {
        Debug.Log("Loading Next Scene");
        
        SceneManager.LoadScene(NextScene.path);
    }

    public void Play()
    {
        PlayNextTutorialAnimation();
    }
}
