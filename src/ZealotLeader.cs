/*
 * Drives one leader Animator and a set of follower Animators from Yarn dialogue commands and
 * direct calls. The setanim command first clears four state bools through StopAnimationStates,
 * then sets one bool chosen by name. MaskZealots and DeadZealots fire triggers on each follower,
 * then put the leader into the matching state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Yarn.Unity;

public class ZealotLeader : MonoBehaviour
{
    Animator anim;

    public Animator[] zealotAnimators;

    // Start is called before the first frame update
    public void Start()
    {
        // Cached once here; every method below reads anim.
        anim = GetComponent<Animator>();
    }
    [YarnCommand("setanim")]
    public void SetAnimationState(string trigger){
        StopAnimationStates();
        // A name that matches no case leaves the leader with only those four bools cleared.
        switch(trigger){
            case "idle":
                anim.SetBool("idle", true);
                break;
            case "maskedidle":
                anim.SetBool("masked_idle", true);
                break;
            case "point":
                anim.SetBool("point", true);
                break;
            case "dead":
                anim.SetBool("dead", true);
                break;
            case "laugh":
                anim.SetBool("laugh", true);
                break;
        }
    }

    [YarnCommand("stopanim")]
    public void StopAnimationStates(){
        anim.SetBool("laugh", false);
        anim.SetBool("point", false);
        anim.SetBool("idle", false);
        anim.SetBool("masked_idle", false);
    }

    public void MaskZealots(){
        StartCoroutine(ZealotEnumerator());
    }

    public void DeadZealots(){
        foreach(Animator animator in zealotAnimators){
            // Resetting a pending masked trigger keeps it from firing after dead.
            animator.ResetTrigger("masked");
            animator.SetTrigger("dead");
        }
        SetAnimationState("dead");
    }

    IEnumerator ZealotEnumerator(){
        foreach(Animator animator in zealotAnimators){
            animator.SetTrigger("masked");
            // Staggers the followers: with three of them, the third is masked 0.3 seconds after
            // the first, and the leader switches 0.15 seconds after that.
            yield return new WaitForSeconds(0.15f);
        }
        SetAnimationState("maskedidle");
        yield return null;
    }
}
