/*
 * On any collider entering, asks the manager to block the start entrance, then deactivates itself
 * so it fires once.
 */
using UnityEngine;

public class BlockLevelStartTrigger : MonoBehaviour
{
    // variables
    [SerializeField] private GameStateManager manager;

    // methods
    private void OnTriggerEnter2D(Collider2D other)
    {
        manager.BlockStartEntrance();
        gameObject.SetActive(false);
    }
}
