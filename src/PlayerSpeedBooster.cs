/*
 * Enabling this object adds fins if they are off and otherwise turbines. Disabling it removes
 * turbines first and otherwise fins, so boosts stack and are removed in reverse order.
 */
using UnityEngine;

public class PlayerSpeedBooster : MonoBehaviour
{
    // variables
    [SerializeField] private PlayerMovement playerMovement;

    // methods
    private void OnEnable()
    {
        if(playerMovement.finsEnabled) 
        {
            playerMovement.turbinesEnabled = true;
        }
        else
        {
            playerMovement.finsEnabled = true;
        }
    }

    private void OnDisable()
    {
        if (playerMovement.turbinesEnabled)
        {
            playerMovement.turbinesEnabled = false;
        }
        else
        {
            playerMovement.finsEnabled = false;
        }
    }
}
