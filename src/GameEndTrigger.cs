/*
 * Player entry slows time and swaps the music; three scaled seconds later, time freezes and the
 * end canvas replaces the gameplay canvas.
 */
using UnityEngine;

public class GameEndTrigger : MonoBehaviour
{
    // variables
    [SerializeField] private GameObject gameplayCanvas, endGameCanvas;
    [SerializeField] private AudioSource gameMusic, endMusic;

    // methods
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            Time.timeScale = 0.65f;
            gameMusic.Stop();
            endMusic.Play();
            // Invoke waits in scaled time, so 3 seconds at a 0.65 scale take about 4.6 real
            // seconds.
            Invoke("TheEnd", 3f);
        }
    }

    private void TheEnd()
    {
        Time.timeScale = 0f;
        gameplayCanvas.SetActive(false);
        endGameCanvas.SetActive(true);
    }
}
