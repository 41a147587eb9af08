using UnityEngine;

public class SurvivorsDead : MonoBehaviour
{
    public Transform del;

    void OnEnable()
    {
        // Jumps to del's position each time it is enabled.
        transform.position = del.position;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
