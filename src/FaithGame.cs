/*
 * Runs the faith minigame for one scavengeable. StartFaithGame shows its image and starts a
 * coroutine that shows the prompt promptsObj times, each for timeToSearch / promptsObj seconds.
 * Interact presses in the FaithGame state count as answers while a prompt is up. FinishGame turns
 * the count into an amount of 0, 1 or 2, sends it to the object, and returns to Scavenging.
 */
using System.Collections;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The faith skill check: a prompt shows promptsObj times in turn, and each one answered with
/// Interact while it shows counts toward the items found.
/// </summary>
public class FaithGame : MonoBehaviour
{
    public EventInstance victory_sounds;
    public Image itemImage;
    public GameObject prompt;
    public PlayerInput playerInput;
    public GameObject currentObjectAtPlay;

    ScavengeableObject so;
    private int answered;

    public void OnEnable()
    {
        playerInput.actions["Interact"].started += Answer;
    }

    public void OnDisable()
    {
        playerInput.actions["Interact"].started -= Answer;
    }

    public void Start()
    {
        victory_sounds = RuntimeManager.CreateInstance("event:/Del/Faith_Interact");
        victory_sounds.start();
        victory_sounds.release();
    }

    public void StartFaithGame(GameObject go)
    {
        currentObjectAtPlay = go;
        so = go.GetComponent<ScavengeableObject>();
        itemImage.sprite = so.minigameImage;
        itemImage.SetNativeSize();
        StartCoroutine(Prompts());
    }

    IEnumerator Prompts()
    {
        answered = 0;
        // For example, 3 seconds over 3 prompts gives 1 second per prompt.
        float timeForPrompt = so.timeToSearch / so.promptsObj;
        for (int i = 0; i < so.promptsObj; i++)
        {
            prompt.SetActive(true);
            yield return new WaitForSeconds(timeForPrompt);
            prompt.SetActive(false);
        }
        FinishGame();
    }

    private void Answer(InputAction.CallbackContext ctx)
    {
        // Each prompt is answered once; it hides until the next one shows.
        if (GameManager.Instance.currentState == GameState.FaithGame && prompt.activeSelf)
        {
            answered++;
            prompt.SetActive(false);
            EventInstance faith_interact = RuntimeManager.CreateInstance("event:/Del/Faith_Interact");
            faith_interact.start();
            faith_interact.release();
        }
    }

    public void FinishGame()
    {
        int amt;
        // All answered gives 2 and none gives 0. Anything between gives 1: with three prompts, two
        // answers give 1.
        if (answered == so.promptsObj)
        {
            amt = 2;
        }
        else if (answered == 0)
        {
            amt = 0;
        }
        else
        {
            amt = 1;
        }
        // The sound parameter is 4 for any amount won and 3 for none.
        victory_sounds.setParameterByName("Faith_Sound", amt > 0 ? 4f : 3f);

        so.gameIsFinished = true;
        // The amount is sent before GameFinished.
        currentObjectAtPlay.SendMessage("GetAmount", amt);
        currentObjectAtPlay.SendMessage("GameFinished");
        currentObjectAtPlay = null;
        so = null;

        // The state changes only after the object and its component are cleared.
        GameManager.Instance.ChangeGameState(GameState.Scavenging);
    }
}
