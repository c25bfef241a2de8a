using UnityEngine;

public class GameStateManager : MonoBehaviour
{
    // variables
    [SerializeField] private GameObject startEntranceBlocker;

    // methods
    public void BlockStartEntrance()
    {
        // The blocker starts inactive; activating it closes the entrance behind the vessel.
        startEntranceBlocker.SetActive(true);
    }
}
