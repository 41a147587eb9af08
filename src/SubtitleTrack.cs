using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using TMPro;

[TrackColor(0.0f, 0.3f, 0.9f)] //NOTE: the color
[TrackClipType(typeof(SubtitleData))]//controlled by this SubtitleData File
[TrackBindingType(typeof(TMPro.TMP_Text))] //The text box is what will be manipulated by this track
public class SubtitleTrack : TrackAsset
{
    // Use this method to create a mixer for the track. Remove it to use the default mixer
    public override Playable CreateTrackMixer (PlayableGraph graph, GameObject go, int inputCount)
    {
        // Uses SubtitleMixer instead of the default mixer, so every clip on the track follows its
        // weight rules.
        return ScriptPlayable<SubtitleMixer>.Create (graph, inputCount);
    }
}
