using Cinemachine;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    // variables
    [SerializeField] private CinemachineVirtualCamera fixedCam;
    [SerializeField] private CinemachineVirtualCamera followCam;

    // methods
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only the player's solid collider counts, so its trigger colliders don't switch cameras.
        if(other.CompareTag("Player") && !other.isTrigger)
        {
            fixedCam.gameObject.SetActive(true);
            fixedCam.Priority = 10; // camera with the higher score gets priority, so this is the one that will be used
            followCam.Priority = 1;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !other.isTrigger)
        {
            // Exiting swaps priorities back so the follow camera takes over again.
            fixedCam.gameObject.SetActive(false);
            fixedCam.Priority = 1;
            followCam.Priority = 10;
        }
    }
}   
