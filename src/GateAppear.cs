/*
 * Moves the gate 5.9 units right of the truck each time it is enabled.
 */
using UnityEngine;

public class GateAppear : MonoBehaviour
{
    public Transform truck;
    private void OnEnable()
    {
        // Only x changes; the gate keeps its own y and z.
        Vector3 gatePos = transform.position;
        gatePos.x = truck.position.x + 5.9f;
        transform.position = gatePos;
    }
}
