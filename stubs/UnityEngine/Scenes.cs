// Plain stand-in for UnityEngine.SceneManagement and UnityEngine.Playables: a scene load and a director
// that plays are printed, nothing else happens.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string path)
        {
            LoadScene(path, LoadSceneMode.Single);
        }

        public static void LoadScene(string path, LoadSceneMode mode)
        {
            Debug.Log("Scene loaded: " + path + " (" + mode + ")");
        }

        public static void UnloadSceneAsync(string path)
        {
            Debug.Log("Scene unloaded: " + path);
        }
    }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public void Play()
        {
            Debug.Log("Director played: " + name);
        }
    }
}
