using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// This asset pairs a timeline with an ID; CutsceneDirector and SlideshowDirector play the asset
/// whose ID a Yarn command names.
/// </summary>
[CreateAssetMenu(fileName = "Template", menuName = "Cutscenes/Template", order = 2)]
public class TEMPLATESO : ScriptableObject
{
    public string ID;
    public PlayableAsset asset;
}
