/*
 * Timeline clip for subtitles. Each clip carries a text and a color in a SubtitleDataPlayable,
 * which CreatePlayable puts into the graph for SubtitleMixer to read.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[System.Serializable]
public class SubtitleDataPlayable : PlayableBehaviour
{
    public string text = "A Subtitle";
    public Color color = Color.white;
}

[System.Serializable]
public class SubtitleData : PlayableAsset, ITimelineClipAsset
{
    public SubtitleDataPlayable subtitleData = new SubtitleDataPlayable();

    public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
    {
        return ScriptPlayable<SubtitleDataPlayable>.Create(graph, subtitleData);
    }

    public ClipCaps clipCaps
    {
        get
        {
            // Allowing blending and extrapolation gives overlapping clips fractional weights,
            // which the mixer uses to pick the text and fade the alpha.
            return ClipCaps.Blending | ClipCaps.Extrapolation;
        }
    }
}
