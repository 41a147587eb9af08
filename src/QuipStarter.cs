/*
 * Hands its node to QuipManager as an overworld quip on the first QuipStart call only; later calls
 * are ignored.
 */
using UnityEngine;

public class QuipStarter : MonoBehaviour
{
    public string node;
    public bool hasBeenActivated = false;
    public void QuipStart()
    {
        if(!hasBeenActivated)
        {
            QuipManager.Instance.StartOverworldQuip(node);
            hasBeenActivated = true;
        }
    }
}
