/*
 * Removes the canister's game object from the scene when Delete is called.
 */
using UnityEngine;

public class Canister : MonoBehaviour
{
    public void Delete()
    {
        Destroy(this.gameObject);
    }
}
