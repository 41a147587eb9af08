/*
 * Yarn command "setanim", which fires an animator trigger for the slideshow foreground.
 */
using UnityEngine;
using UnityEngine.Playables;
using Yarn.Unity;

public class SlideshowSetImages : MonoBehaviour
{
    private string previousTrigger;
    public Animator anim;

    public void Start()
    {
        
        
    }

    [YarnCommand("setanim")]
    public void SetAnimState(string trigger)
    {
        Debug.Log("Foreground img change");
        // The previous trigger is reset before the new one is set, so a trigger the animator
        // hasn't used yet can't fire later; the first call has nothing to reset.
        if (previousTrigger != null)
        {
            anim.ResetTrigger(previousTrigger);
        }
        anim.SetTrigger(trigger);
        previousTrigger = trigger;
    }

}
