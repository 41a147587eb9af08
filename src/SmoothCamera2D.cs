using UnityEngine;

public class SmoothCamera2D : MonoBehaviour
{
    public float dampTime = 0.15f;
    private Vector3 velocity = Vector3.zero;
    public Camera cam;
    public Transform target;

    
    // Start is called before the first frame update
    void Start()
    {
        // Overrides any camera set in the inspector with the main camera.
        cam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        if (target)
        {
            // Offset from the screen centre at the target's depth, eased toward the middle over
            // about dampTime seconds.
            Vector3 point = cam.WorldToViewportPoint(target.position);
            Vector3 delta = target.position - cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
            Vector3 destination = transform.position + delta;
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
        }
    }
}
