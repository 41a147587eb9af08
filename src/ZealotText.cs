/*
 * Shows a quip sequence on an animated canvas. The first StartDialogue call plays firstInteraction
 * and later calls play secondInteraction. isRunning blocks overlapping sequences.
 */
using Febucci.UI;
using System.Collections;
using UnityEngine;

public class ZealotText : MonoBehaviour
{
    public string[]
        firstInteraction,
        secondInteraction;

    public bool 
        hasBeenInteractedWith,
        isRunning;
    public TextAnimatorPlayer animPlayer;
    public Animator quipCanvas;

    void Start()
    {
        
    }

    public void StartDialogue()
    {
        if (!isRunning)
        {
            if (!hasBeenInteractedWith)
            {
                StartCoroutine(ShowText(firstInteraction));
                hasBeenInteractedWith = true;
            }
            else
            {
                StartCoroutine(ShowText(secondInteraction));
            }
        }
    }

    public IEnumerator ShowText(string[] t)
    {
        isRunning = true;

        quipCanvas.Play("Appear Quip");

        // Each non-null line stays for 4 s; a null entry is skipped after one frame. An empty
        // array still shows the canvas for 4 s.
        for (int i = 0; i != t.Length; i++)
        {
            if (t[i] != null)
            {
                Debug.Log("Line to display: " + t[i]);
                animPlayer.ShowText(t[i]);
                yield return new WaitForSeconds(4f);
                yield return null;
            }
            else
            {
                yield return null;
            }
        }

        yield return new WaitForSeconds(4f);
        quipCanvas.Play("Disappear Quip");
        isRunning = false;
        yield return null;
    }
}
