/*
 * Track mixer that, each frame, combines the playing subtitle clips into one text and color and
 * pushes them into the bound TMP_Text through its TextAnimatorPlayer. Text and RGB come from a
 * clip weighted above one half, while alpha adds up every active clip's share, so a crossfade
 * swaps the text at the midpoint.
 */
using UnityEngine;
using UnityEngine.Playables;
using TMPro;
using Febucci.UI;
using Febucci.UI.Core;

public class SubtitleMixer : PlayableBehaviour
{
     public override void ProcessFrame(Playable handle, FrameData info, object playerData)
    {
        var trackBinding = playerData as TMP_Text;
 
        // Without a bound text component the frame is skipped.
        if (trackBinding == null)
        {
            return;
         }

         string text = string.Empty;
         // Starts fully transparent, so with no active clip the result is an empty string in clear
         // black.
         Color color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
 
         int inputCount = handle.GetInputCount();
 
         for (int i = 0; i < inputCount; i++)
         {
             Playable inputPlayable = handle.GetInput(i);
             float inputWeight = handle.GetInputWeight(i);
             if (inputPlayable.IsValid() && inputPlayable.GetPlayState() == PlayState.Playing && inputWeight > 0.0f)
             {
                 ScriptPlayable<SubtitleDataPlayable> inputSubtitleDataPlayable = (ScriptPlayable<SubtitleDataPlayable>)inputPlayable;
                 SubtitleDataPlayable subtitleDataPlayable = inputSubtitleDataPlayable.GetBehaviour();
 
                if (subtitleDataPlayable != null)
                 {
                     // During a crossfade only the clip above half weight supplies text and RGB;
                     // at exactly 0.5 neither clip does.
                     if (inputWeight > 0.5)
                     {
                         text = subtitleDataPlayable.text;
                         color.r = subtitleDataPlayable.color.r;
                          color.g = subtitleDataPlayable.color.g;
                          color.b = subtitleDataPlayable.color.b;
                      }
 
                     // Only weight above 0.5 adds alpha. A clip with alpha 1 at weight 0.75 adds 1
                     // × 2 × 0.25 = 0.5, and at weight 1.0 it adds the full 1.
                     color.a += subtitleDataPlayable.color.a * 2.0f * (Mathf.Max(0.5f, inputWeight) - 0.5f);
                 }
             }
         }
         // The text animator and color are updated only on frames where the blended text differs
         // from the component's current text, so a change in alpha alone doesn't reach the text.
         if (text != trackBinding.text)
         {
            // The bound text object is expected to carry a TextAnimatorPlayer.
            Febucci.UI.TextAnimatorPlayer player = trackBinding.gameObject.GetComponent<Febucci.UI.TextAnimatorPlayer>();

            player.ShowText(text);
            Debug.Log("Setting text");

            trackBinding.color = color;
                player.StartShowingText();
        }
     }
}
