using UnityEngine;

public class TruckBehavior : MonoBehaviour
{

    public float speed;

    // Update is called once per frame
    void Update()
    {
        // Moves along its local right axis at speed units per second.
        transform.Translate(Vector3.right * speed * Time.deltaTime);

    }
}
