using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadEasyGame()
    {
        // Scene paths must match scenes added to the build. Single unloads the current scene
        // first.
        SceneManager.LoadScene("Scenes/Solve World Problems",LoadSceneMode.Single);
    }
    public void LoadMenuScreen()
    {
        SceneManager.LoadScene("Scenes/Fancy Main Menu", LoadSceneMode.Single);
    }
}
