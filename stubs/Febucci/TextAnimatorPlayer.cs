// Stand-in for Febucci Text Animator's TextAnimatorPlayer (Febucci.UI). Written for this project from the game's calls;
// not the library's code. A typewriter with no effects: one letter appears each frame while it types.
using TMPro;
using UnityEngine;

namespace Febucci.UI
{
    public class TextAnimatorPlayer : MonoBehaviour
    {
        bool typing;

        /// <summary>Host: the text last given to ShowText.</summary>
        public string text { get; private set; } = "";

        /// <summary>Host: how many letters of text are shown.</summary>
        public int lettersShown { get; private set; }

        /// <summary>Sets the text of the TMP_Text on this GameObject, if there is one, and types it from its first letter.</summary>
        public void ShowText(string text)
        {
            this.text = text ?? "";
            TMP_Text box = GetComponent<TMP_Text>();
            if (box != null) box.text = this.text;
            lettersShown = 0;
            typing = true;
        }

        /// <summary>Typing goes on from the letters already shown.</summary>
        public void StartShowingText() { typing = true; }

        /// <summary>Typing stops; the letters shown stay.</summary>
        public void StopShowingText() { typing = false; }

        /// <summary>All letters are shown at once.</summary>
        public void SkipTypewriter()
        {
            lettersShown = text.Length;
            typing = false;
        }

        internal override void EngineUpdate()
        {
            if (!typing) return;
            if (lettersShown < text.Length) lettersShown++;
            if (lettersShown >= text.Length) typing = false;
        }
    }
}
