/*
 * Pushes a 2D rigidbody toward the last world point under the held left mouse button, and
 * otherwise bobs it up and down. Update only records input and clears the idling flag, while
 * FixedUpdate applies forces and picks click-following or bobbing by that flag. Coming within the
 * click radius of the target stops the body and returns it to idling. PlayerSpeedBooster sets the
 * public boost flags that raise the pushing force.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    // variables
    [Min(0)]
    [SerializeField] private float minVelocity = 7f, finBoost = 2f, turbinesBoost = 5f;
    [Range(0.01f, 1f)]
    [SerializeField] private float clickPositionRadius = 0.1f;
    [Range(0.1f, 1f)]
    [SerializeField] private float idleBobSpeed = 1f, idleBobDuration = 0.5f;
    private Rigidbody2D rigidBody2D;
    private Vector3 targetPosition, bobStartPosition;
    private bool idling = true, bobDirectionUp = true;
    private float bobTimer;
    public bool finsEnabled = true, turbinesEnabled = true;

    // methods
    void Start()
    {
        rigidBody2D = GetComponent<Rigidbody2D>();
        targetPosition = transform.position;
        bobStartPosition = transform.position;
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            idling = false;
            SetTargetPosition();
        }
    }

    private void FixedUpdate()
    {
        if (idling)
            IdleMovement();
        else
            OnClickMovement();
    }

    private void SetTargetPosition()
    {
        targetPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Keeps the target at the object's own depth so the direction and distance below stay in
        // the 2D plane.
        targetPosition.z = transform.position.z;
    }

    private void OnClickMovement()
    {
        // With default values, both boosts give 7 + 5 + 2 = 14, fins only give 9, and neither
        // gives 7.
        float force = minVelocity;
        force = turbinesEnabled ? force + turbinesBoost : force;
        force = finsEnabled ? force + finBoost : force;
        rigidBody2D.AddForce((targetPosition - transform.position).normalized * force);

        if (Vector3.Distance(transform.position, targetPosition) < clickPositionRadius) // when close enough to target position, idle
        {
            // Zeroing velocity drops the built-up momentum so the body settles near the target
            // instead of drifting past it.
            rigidBody2D.velocity = Vector2.zero;
            idling = true;
            bobStartPosition = transform.position;
        }
        else // face the direction its moving when not idle
        {
            // A target level with or right of the object yaws it 180 degrees; a target to the left
            // resets the yaw.
            if(targetPosition.x >= transform.position.x)
            {
                transform.rotation = Quaternion.Euler(0, 180, 0);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            } 
        }
    }

    private void IdleMovement()
    {
        if (bobDirectionUp) // moves up/down slowly to give idle illusion
        {
            rigidBody2D.AddForce(Vector3.up * idleBobSpeed);
            // This runs from FixedUpdate, where Time.deltaTime returns the fixed step, so each
            // direction lasts idleBobDuration seconds.
            bobTimer += Time.deltaTime;
            if (bobTimer >= idleBobDuration)
            {
                bobDirectionUp = false;
                bobTimer = 0f;
            }
        } else
        {
            rigidBody2D.AddForce(Vector3.down * idleBobSpeed);
            bobTimer += Time.deltaTime;
            if (bobTimer >= idleBobDuration)
            {
                bobDirectionUp = true;
                bobTimer = 0f;
            }
        }
    }
}
