/*
 * Each frame, turns the object in the 2D plane so its local up axis points at the mouse cursor.
 */
using UnityEngine;

public class LookAtMousePosition : MonoBehaviour
{
    // methods
    void Update()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 direction = transform.position - mousePos;
        transform.rotation = Quaternion.LookRotation(Vector3.forward, -direction);
    }
}
