using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a section's scavengeable objects as children and saves which of them have been perfected.
/// </summary>
public class ScavengeablesParent : MonoBehaviour
{
    [System.Serializable]
    public class PerfectedObjects
    {
        public List<string> names = new List<string>();
    }

    public void SaveObjs()
    {
        PerfectedObjects perfected = new PerfectedObjects();
        foreach (Transform child in transform)
        {
            ScavengeableObject obj = child.GetComponent<ScavengeableObject>();
            if (obj != null && obj.hasBeenPerfected)
            {
                perfected.names.Add(obj.name);
            }
        }
        SaveManager.Save(JsonUtility.ToJson(perfected), "scavengeables");
    }
}
