using UnityEngine;
using UnityEngine.SceneManagement;

// The loader scene's script: goes on to the scene that TransitionManager.LoadScene(…, true) asked for.
public class SceneLoader : MonoBehaviour
{
    private void Start()
    {
        TransitionManager transitionManager = GlobalSingletonBehaviour<TransitionManager>.I;
        // A non-empty name takes precedence over the id. LoadScene(int) clears the name so that
        // its id is the one used.
        if (string.IsNullOrEmpty(transitionManager.TargetSceneName))
        {
            SceneManager.LoadSceneAsync(transitionManager.TargetSceneId);
        }
        else
        {
            SceneManager.LoadSceneAsync(transitionManager.TargetSceneName);
        }
    }
}
