using System;
using Febucci.UI;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Yarn.Unity
{
    /// <summary>
    /// Shows each Yarn line in the box of the current dialogue type. Cutscene and slideshow lines
    /// go on with Interact; quip lines go on by themselves through QuipManager.
    /// </summary>
    public class DialogueUI : DialogueUIBehaviour
    {
        public DialogueType currentDialogueType;
        public string currentSpeakingCharacter;
        public PlayerInput playerInput;

        public TextAnimatorPlayer delQuipPlayer;
        public TextAnimatorPlayer barrettQuipPlayer;
        public TextAnimatorPlayer barrettCarryQuipPlayer;

        private Action lineComplete;

        private void OnEnable()
        {
            playerInput.actions["Interact"].started += OnInteractStarted;
        }

        private void OnDisable()
        {
            playerInput.actions["Interact"].started -= OnInteractStarted;
        }

        private void OnInteractStarted(InputAction.CallbackContext ctx)
        {
            if (currentDialogueType != DialogueType.Scavenging)
            {
                MarkLineComplete();
            }
        }

        /// <summary>
        /// A line "NAME: words" makes NAME the speaking character and shows the words.
        /// </summary>
        public override void RunLine(string text, Action onLineComplete)
        {
            lineComplete = onLineComplete;

            string[] parts = text.Split(new[] { ':' }, 2);
            currentSpeakingCharacter = parts.Length == 2 ? parts[0].Trim() : null;
            string words = parts[parts.Length - 1].Trim();

            switch (currentDialogueType)
            {
                case DialogueType.Cutscene:
                    GameManager.Instance.cutscenePlayer.ShowText(words);
                    break;
                case DialogueType.Slideshow:
                    GameManager.Instance.slideshowPlayer.ShowText(words);
                    break;
                case DialogueType.Scavenging:
                    GameManager.Instance.ActivateQuip();
                    switch (currentSpeakingCharacter)
                    {
                        case "DEL": delQuipPlayer.ShowText(words); break;
                        case "BARRETT": barrettQuipPlayer.ShowText(words); break;
                        case "BARRETTC": barrettCarryQuipPlayer.ShowText(words); break;
                    }
                    QuipManager.Instance.ContinueQuip();
                    break;
            }
        }

        public void MarkLineComplete()
        {
            // The kept completion runs once, so a second press does not skip the next line.
            Action complete = lineComplete;
            lineComplete = null;
            complete?.Invoke();
        }

        public void QuipFinishLine()
        {
            MarkLineComplete();
        }

        public override void DialogueComplete()
        {
            if (currentDialogueType == DialogueType.Scavenging)
            {
                QuipManager.Instance.EndQuip();
            }
        }
    }
}
