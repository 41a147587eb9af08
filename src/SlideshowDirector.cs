/*
 * Yarn commands for the cutscene slideshow: play a timeline chosen by ID, shake the image and stop
 * playback. It also has setters for what the director does when a timeline reaches its end.
 * canContinue mirrors whether the director is playing.
 */
using UnityEngine;
using UnityEngine.Playables;
using Yarn.Unity;

using UnityEngine.UI;
using DG.Tweening;

public class SlideshowDirector : MonoBehaviour
{
    public bool canContinue = true;

    public RectTransform _imageRect;

    public PlayableDirector _playableDirector;

    public TEMPLATESO[] slideshowAssets;

    public void Start()
    {
   

    }

    public void Update()
    {
        // Refreshed every frame from the director's play state, so it is false exactly while a
        // timeline is playing.
        if (_playableDirector.state == PlayState.Playing)
        {
            canContinue = false;
        }
        else canContinue = true;
    }

    [YarnCommand("playslideshow")]
    public void PlaySlideshow(string ID)
    {
        // The loop doesn't stop at a match, so with duplicate IDs each matching asset is played in
        // turn and the last one is left running; an unknown ID plays nothing.
        foreach (TEMPLATESO file in slideshowAssets)
        {
            if (file.ID == ID)
            {
                _playableDirector.Play(file.asset);
            }
        }
    }

    [YarnCommand("screenshake")]
    public void ScreenShake(float duration)
    {
        // Shakes the image's anchored position for the duration given by the Yarn script.
        _imageRect.DOShakeAnchorPos(duration, 70f, 20, 90f, false, true);
    }

    [YarnCommand("cutslideshow")]
    public void CutSlideshow()
    {
        _playableDirector.Stop();
        Debug.Log("STOPPING PLAYABLE DIRECTOR");
    }

    public void ChangeWrapModeNone()
    {
        _playableDirector.extrapolationMode = DirectorWrapMode.None;
    }

    public void ChangeWrapModeHold()
    {
        _playableDirector.extrapolationMode = DirectorWrapMode.Hold;
    }
    public void ChangeWrapModeLoop()
    {
        _playableDirector.extrapolationMode = DirectorWrapMode.Loop;
    }
}
