/*
 * Plays the radar ping when a treasure-tagged collider enters this trigger and stops it when one
 * leaves.
 */
using UnityEngine;

public class TreasureDetector : MonoBehaviour
{
    // variables
    [SerializeField] private AudioSource radarPingSound;

    // methods
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Treasure"))
        {
            radarPingSound.Play();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Treasure"))
        {
            radarPingSound.Stop();
        }
    }
}
