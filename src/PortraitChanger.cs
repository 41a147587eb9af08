using UnityEngine;
using Yarn;
using Yarn.Unity;
using UnityEngine.UI;

/// <summary>
/// Swaps the speaker portrait when Yarn runs the changeportrait command.
/// </summary>
public class PortraitChanger : MonoBehaviour
{
   public PortraitTemplate[] portraits;
   public Image spr;

   //swaps the face of whoever is speaking to which one she needs at a given time per dialogue beat
   [YarnCommand("changeportrait")]
   public void ChangeFace(string id)
   {
    // The first portrait whose ID matches wins; an unknown id leaves the current sprite unchanged.
    foreach(PortraitTemplate ava in portraits)
    {
      if(id == ava.ID)
      {
        Debug.Log("Found sprite");
        spr.sprite = ava.spr;
        return;
      }
    }
    return;
   }
}
