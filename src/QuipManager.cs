/*
 * Runs the short quip conversations during scavenging. An overworld quip node either starts on the
 * Yarn dialogue runner at once or waits in a queue, and each speaker's quip box is shown through
 * its own animator. ActivateQuip shows a speaker's box at most once per round, ContinueQuip
 * finishes the current line after a delay, and EndQuip hides every box, resets the per-speaker
 * flags and then starts the next queued node. The activatedQuips list, the three activation flags
 * and quipIsOver are the state these steps share, so a round has to end with EndQuip before the
 * same speakers can show again.
 */
using System.Collections;
using System.Collections.Generic;
using Febucci.UI;
using UnityEngine;
using Yarn.Unity;

public class QuipManager : MonoBehaviour
{

    //sets up a very basic singleton, as this should literally never be destroyed, only appear once.
    //also is obvious lol
    public static QuipManager Instance;

    //holds reference to Yarn dialogue runner
    public DialogueRunner dialogueRunner;

    //this is what we will be using to set where we're looking around in the scavenging file
    private string lookupNode;

    /// <summary>
    /// Node names waiting for the current dialogue and quip boxes to clear. HideQuipBoxes takes one
    /// per run, oldest first.
    /// </summary>
    public Queue<string> quipQueue = new Queue<string>();

    /// <summary>
    /// False from the first ActivateQuip of a round until HideQuipBoxes finishes; ContinueQuip does
    /// nothing while it is true.
    /// </summary>
    public bool quipIsOver = true;

    public void Awake()
    {
        // When a manager already exists, only its component is destroyed, and the new one takes
        // its place and is kept across scene loads; the first manager just registers itself.
        if(Instance != null)
        {
            Destroy(Instance);
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else Instance = this;
    }

    public bool delActivated = false;
    public bool barrettActivated = false;
    public bool barrettCarryQuipActivated = false;

    public Animator barrettQuipAnimator;
    public Animator barrettCarryQuipAnimator;
    public Animator delQuipAnimator;

    /// <summary>
    /// Animators whose box is currently shown, in the order they appeared; HideQuipBoxes plays
    /// their disappear state and then empties the list.
    /// </summary>
    public List<Animator> activatedQuips = new List<Animator>();

    public void StartQuip(bool result, string stat)
    {
        

    }
    //starts a quip in the scavenging scene, bypassing the special formula
    public void StartOverworldQuip(string node)
    {
        // A node starts only when no dialogue is running and no quip box is on screen; otherwise
        // it waits in the queue until HideQuipBoxes picks it up.
        if(!dialogueRunner.IsDialogueRunning && activatedQuips.Count == 0)
        {
            dialogueRunner.StartDialogue(node);
        }
        else
        {
            quipQueue.Enqueue(node);
        }
    }

    public void ActivateQuip(string name)
    {
        // Set before the state and name checks, so even an ignored call keeps ContinueQuip active
        // until the next EndQuip.
        quipIsOver = false;

        if (GameManager.Instance.currentState == GameState.Scavenging && name != null)
        {
            // Each speaker name maps to one animator and one flag; a name other than these three
            // changes nothing else.
            switch (name)
            {
                case "DEL":
                    // A second "DEL" in the same round leaves the box that is already shown as it
                    // is.
                    if(delActivated)
                    {

                    }
                    else
                    {
                        delQuipAnimator.Play("Appear Quip");
                        activatedQuips.Add(delQuipAnimator);
                        delActivated = true;
                    }
                    return;

                case "BARRETT":
                    if (barrettActivated)
                    {
                        return;
                    }
                    else
                    {
                        barrettQuipAnimator.Play("Appear Quip");
                        activatedQuips.Add(barrettQuipAnimator);
                        barrettActivated = true;
                    }
                    return;

                case "BARRETTC":
                    if (barrettCarryQuipActivated)
                    {
                        return;
                    }
                    else
                    {
                        barrettCarryQuipAnimator.Play("Appear Quip");
                        activatedQuips.Add(barrettCarryQuipAnimator);
                        barrettCarryQuipActivated = true;
                    }
                    return;
            }
        }
        else return;

    }
    

    
    public void ContinueQuip()
    {
        if(quipIsOver == false)
        {
            StartCoroutine(QuipContinue());
        }

    }

    public void EndQuip()
    {
        Debug.LogWarning("COROUTINE STARTED");
        StartCoroutine(HideQuipBoxes(activatedQuips));
    }

    private string GetResult(bool b)
    {
        if (b) return "success";
        else return "failure";

    }

    /// <summary>
    /// Waits for the scavenging state and pauses two seconds, then checks the state again because
    /// it may have changed during the pause, and only then finishes the current line on the
    /// dialogue UI.
    /// </summary>
    IEnumerator QuipContinue()
    {

        yield return new WaitUntil(() => GameManager.Instance.currentState == GameState.Scavenging);

        Debug.Log("Continue Quip");
        yield return new WaitForSeconds(2f);

        while(GameManager.Instance.currentState != GameState.Scavenging)
        {
            yield return null;
        }
        
        GameManager.Instance.dialogueUI.QuipFinishLine();
        
        yield return null;
    }

    /// <summary>
    /// After three seconds each box in the given list plays its disappear state, and then the
    /// shared list and flags are reset so ActivateQuip can show the same speakers again.
    /// </summary>
    public IEnumerator HideQuipBoxes(List<Animator> activeQuips)
    {
        yield return new WaitForSeconds(3f);
        foreach (Animator a in activeQuips)
        {
            a.Play("Disappear Quip");
        }
        // Cleared after the loop: EndQuip passes this same list, and changing a List inside its
        // own foreach throws.
        activatedQuips.Clear();
        delActivated = false;
        barrettActivated = false;
        barrettCarryQuipActivated = false;
        quipIsOver = true;
        
        yield return new WaitForSeconds(2f);

        // The next node is read before it is removed. StartOverworldQuip now sees an empty box
        // list, but if dialogue is still running it puts the node back at the end of the queue.
        if (quipQueue.Count != 0)
        {
            StartOverworldQuip(quipQueue.Peek());
            quipQueue.Dequeue();
        }
        else
        {
            yield return null;
        }
        yield return null;
    }
}
