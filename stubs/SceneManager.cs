// Stand-in for the Unity engine: scene loading by build index.
using System;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // variables
    // The host's build settings: makes the objects of the scene with that build index.
    public static Action<int> sceneBuilder;

    // methods
    // As in Unity, Time.timeScale is left as it is.
    public static void LoadScene(int sceneBuildIndex)
    {
        PlayerLoop.Load(() => sceneBuilder(sceneBuildIndex));
    }
}
