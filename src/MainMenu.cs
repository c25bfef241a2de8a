using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    // methods
    public void PlayGame()
    {
        // Build index 1 is loaded as the game, and index 0 is the scene ReturnToMenu loads.
        // A load keeps the time scale, which the end screen leaves at 0.
        Time.timeScale = 1f;
        SceneManager.LoadScene(1);
    }

    public void ReturnToMenu()
    {
        SceneManager.LoadScene(0);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
