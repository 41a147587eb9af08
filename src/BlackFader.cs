using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// The black screen over the game; each fade plays its own timeline on the director.
/// </summary>
public class BlackFader : MonoBehaviour
{
    public PlayableDirector director;

    public PlayableAsset fadeIn;
    public PlayableAsset fadeOut;
    public PlayableAsset fadeOutFast;

    public void FadeIn()
    {
        director.Play(fadeIn);
    }

    public void FadeOut()
    {
        director.Play(fadeOut);
    }

    public void FadeOutFast()
    {
        director.Play(fadeOutFast);
    }
}
