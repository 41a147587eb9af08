/*
 * Lets Yarn dialogue set Animator triggers on this object, resetting the previously set trigger so
 * a stale one cannot fire later.
 */
using UnityEngine;
using Yarn.Unity;

public class HeadAnimator : MonoBehaviour
{
    Animator anim;

    void Start() {
        anim = GetComponent<Animator>();
    }

    string previousTrigger = "";

    [YarnCommand("headset")]
    public void SetTriggerYarn(string trigger) {
        // An empty string means no trigger has been set yet.
        if (previousTrigger != "") {
            anim.ResetTrigger(previousTrigger);
        }

        anim.SetTrigger(trigger);
        previousTrigger = trigger;
    }
}
