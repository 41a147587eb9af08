/*
 * Drives this section's timeline from Yarn. Start registers "timelinerun" to play the director and
 * "activates8" to switch on a set of objects and fire the two foreground animators. PauseAndResume
 * freezes the timeline until the player presses E or the left mouse button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

using Yarn.Unity;
using Yarn;
using UnityEngine.InputSystem;

using UnityEngine.UI;

public class TimelineSection8 : MonoBehaviour
{
    public PlayableDirector director;
    public Animator delForeground;
    public Animator barrettForeground;

    public GameObject[] gameObjectsToActivate;

    public Image delForegroundImg;

    public Image barrettForegroundImg;

    void Start()
    {
        // Replaces any director assigned in the inspector with the one on this object.
        director = GetComponent<PlayableDirector>();
        // Both handlers take the command's argument array and ignore it.
        GameManager.Instance.dialogueRunner.AddCommandHandler("timelinerun", RunTimeline);
        GameManager.Instance.dialogueRunner.AddCommandHandler("activates8", ActivateGos);

    }

    public void ActivateGos(string[] s)
    {
        for (int i = 0; i < gameObjectsToActivate.Length; i++)
        {
            gameObjectsToActivate[i].SetActive(true);
        }
        barrettForeground.SetTrigger("barrett_outwindow");
        delForeground.SetTrigger("del_forward");
    }

    public void RunTimeline(string[] s)
    {
        director.Play();
    }

    public void PauseAndResume()
    {
        StartCoroutine(PauseAndResumeRoutine());
    }

    public IEnumerator PauseAndResumeRoutine()
    {

        // Setting the root playable's speed to zero holds the timeline on its current frame
        // without stopping it, so resuming at speed one continues from the same point.
        director.playableGraph.GetRootPlayable(0).SetSpeed(0d); 

        // IsPressed checks held state, so a key or button that is still down when the pause starts
        // resumes the timeline at once.
        yield return new WaitUntil(() => Keyboard.current.eKey.IsPressed() || Mouse.current.leftButton.IsPressed());


        
        Debug.Log("Continue timeline");
        director.playableGraph.GetRootPlayable(0).SetSpeed(1d);


        yield return null;
    }
}
