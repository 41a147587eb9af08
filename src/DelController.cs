/*
 * Moves Del during scavenging. Each frame in the Scavenging state, Move's x becomes horizontal
 * velocity. Trigger enter and exit track the unsearched scavengeable Del is beside and keep one
 * button floating over it. An Interact press while beside one runs its skill check and switches to
 * the faith or bruises minigame according to its stat.
 */
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Moves and animates Del while scavenging, keeps the scavengeable object he is next to and starts
/// its skill check on Interact.
/// </summary>
public class DelController : MonoBehaviour
{
    public Animator anim;
    public PlayerInput playerInput;
    public Rigidbody2D rb;
    public float speed;

    // Shown above the object Del can search.
    public GameObject buttonPrefab;
    public GameObject objectInProximity;

    private GameObject activeButton;

    private void OnEnable()
    {
        playerInput.actions["Interact"].started += OnInteractStarted;
    }

    private void OnDisable()
    {
        playerInput.actions["Interact"].started -= OnInteractStarted;
    }

    public void Update()
    {
        if (GameManager.Instance.currentState == GameState.Scavenging)
        {
            Vector2 move = playerInput.actions["Move"].ReadValue<Vector2>();
            // Only x comes from input, and y velocity is kept. For example, Move (1, 0) at speed 3
            // gives 3 units a second.
            rb.velocity = new Vector2(move.x * speed, rb.velocity.y);
            anim.SetFloat("speed", Mathf.Abs(rb.velocity.x));
        }
    }

    public void StopSpeed()
    {
        rb.velocity = Vector2.zero;
        anim.SetFloat("speed", 0);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        ScavengeableObject so = collision.GetComponent<ScavengeableObject>();
        // Searched objects get no button and are not tracked.
        if (collision.CompareTag("Scavengeable") && so != null && !so.hasBeenInteractedWith)
        {
            objectInProximity = collision.gameObject;
            // The old button is removed first, so at most one exists.
            DeleteActiveButton();
            activeButton = Instantiate(buttonPrefab, collision.transform.position + new Vector3(0, so.buttonHeight), Quaternion.identity);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving any other collider keeps the tracked object.
        if (collision.gameObject == objectInProximity)
        {
            objectInProximity = null;
            DeleteActiveButton();
        }
    }

    public void DeleteActiveButton()
    {
        if (activeButton != null)
        {
            Destroy(activeButton);
        }
        activeButton = null;
    }

    private void OnInteractStarted(InputAction.CallbackContext ctx)
    {
        if (GameManager.Instance.currentState != GameState.Scavenging || objectInProximity == null)
        {
            return;
        }

        ScavengeableObject so = objectInProximity.GetComponent<ScavengeableObject>();
        if (!so.hasBeenInteractedWith)
        {
            so.SkillCheck();
            // Every stat other than Faith, None included, starts the bruises minigame.
            if (so.stat == WhatStatDoIAdd.Faith)
            {
                GameManager.Instance.ChangeGameState(GameState.FaithGame);
            }
            else
            {
                GameManager.Instance.ChangeGameState(GameState.BruisesGame);
            }
        }
    }
}
