using UnityEngine;
using UnityEngine.UI;

public class HealthBarManager : MonoBehaviour
{
    // variables
    [SerializeField] private PlayerCollisionManager collisionData;
    private Image healthBar;

    // methods
    void Start()
    {
        healthBar = GetComponent<Image>();   
    }

    void Update()
    {
        // The float cast avoids integer division, which would give 0 until full; 3 of 6 gives 0.5.
        healthBar.fillAmount = (float)collisionData.CurrentHP / collisionData.MaxHP;

        // Colour thresholds are absolute HP values, so they don't scale with MaxHP.
        if (collisionData.CurrentHP <= 1)
        {
            healthBar.color = Color.red;
        } else if(collisionData.CurrentHP <= 3)
        {
            healthBar.color = Color.yellow;
        }
        else { healthBar.color = Color.green; }
    }
}
