/*
 * Turns the Interact action into a hold-to-skip control that works only while the game is in the
 * slideshow state. A press starts Show, which reveals the prompt after one second. The performed
 * phase starts SkipRoutine, which waits transitionTime and then launches the scene switch. A
 * release stops any pending skip and hides the prompt or cancels its reveal. switchingScene is
 * shared by CancelSkip and RealSkipRoutine so that the switch runs at most once and the prompt is
 * left alone while it runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;
using Yarn.Unity;

public class SkipContainer : MonoBehaviour
{
    public PlayerInput playerInput;
    public Animator anim;
    public float transitionTime;
    private Coroutine 
        c, 
        showc;
    private bool 
        interactShowing,
        switchingScene;
    public GameObject smokeObj;


    /// <summary>
    /// Handlers are added here and removed in OnDisable, so disabling and re-enabling the object
    /// never leaves duplicate subscriptions.
    /// </summary>
    private void OnEnable()
    {
        playerInput.actions["Interact"].started += OnInteractStarted;

        playerInput.actions["Interact"].performed += OnInteractPerformed;

        playerInput.actions["Interact"].canceled += OnInteractCanceled;
    }

    private void OnDisable()
    {
        playerInput.actions["Interact"].started -= OnInteractStarted;

        playerInput.actions["Interact"].performed -= OnInteractPerformed;

        playerInput.actions["Interact"].canceled -= OnInteractCanceled;
    }

    private void OnInteractStarted(InputAction.CallbackContext ctx)
    {
        ShowSkipContainer();
    }

    private void OnInteractPerformed(InputAction.CallbackContext ctx)
    {
        StartSkipRoutine();
    }

    private void OnInteractCanceled(InputAction.CallbackContext ctx)
    {
        CancelSkip();
    }

    /// <summary>
    /// Disabling the object also runs OnDisable, so the Interact handlers are unsubscribed and
    /// skipping stops for the rest of the run.
    /// </summary>
    [YarnCommand("disableSkip")]
    public void DisableSkip()
    {
        this.gameObject.SetActive(false);
    }

    public void ShowSkipContainer()
    {
        if (GameManager.Instance.currentState == GameState.Slideshow)
        {
            showc = StartCoroutine(Show());
        }
    }

    public void StartSkipRoutine()
    {
        if (GameManager.Instance.currentState == GameState.Slideshow)
        {
            c = StartCoroutine(SkipRoutine());
        }
    }

    /// <summary>
    /// The pending SkipRoutine is stopped here, so a release cancels the routine of its own press.
    /// </summary>
    public void CancelSkip()
    {
        if (GameManager.Instance.currentState == GameState.Slideshow)
        {
            if (c != null)
            {
                StopCoroutine(c);
                c = null;
            }

            // After the prompt has appeared it is animated off. Before that, or during a switch,
            // the pending Show routine is stopped instead, so the prompt cannot appear after
            // release.
            if (interactShowing && !switchingScene)
            {
                interactShowing = false;
                anim.Play("Skip_Off");
            }
            else
            {
                StopCoroutine(showc);
                showc = null;
            }
        }
    }

    IEnumerator Show()
    {
        yield return new WaitForSeconds(1);
        interactShowing = true;
        anim.Play("Skip_On");
        yield return null;
    }

    /// <summary>
    /// Skips once the full wait has passed, unless CancelSkip stopped the routine first.
    /// </summary>
    IEnumerator SkipRoutine()
    {
        yield return new WaitForSeconds(transitionTime);

        // The switch runs as its own coroutine, so stopping c from CancelSkip no longer halts it
        // once the wait has elapsed.
        StartCoroutine(RealSkipRoutine());
        yield return null;
    }

    IEnumerator RealSkipRoutine()
    {
        // switchingScene is never reset here, so any later skip ends at once. The sequence fades
        // out, waits 5 s, stops the slideshow timeline, waits 2 s, hides the smoke and starts the
        // Yarn node.
        if (!switchingScene) {
            switchingScene = true;
            GameManager.Instance.director.blackFader.FadeOut();
            yield return new WaitForSeconds(5);
            GameManager.Instance.slideshowDirector._playableDirector.Stop();
            yield return new WaitForSeconds(2);
            smokeObj.SetActive(false);
            GameManager.Instance.dialogueRunner.StartDialogue("SECTION_3_BEGINNING");
            yield return null;
        } else {
            yield break;
        }
    }
}
