/*
 * Gives Yarn dialogue scripts control over cutscenes: playing Timeline assets chosen by ID,
 * switching Cinemachine cameras by priority, fading through a black fader, stopping playback and
 * lining characters up with a truck. PlayAnimation finds each TEMPLATESO whose ID matches, has
 * SetBindings point that asset's control tracks at scene objects found by tag, and then plays it
 * on the one shared PlayableDirector. The camera commands share the cameras list, which
 * AddAllCameras can fill from objects tagged "Camera". SetCamera raises one camera to priority 2,
 * and ResetCamera drops the list to 0 and puts scavengeCamera at 1. Cinemachine shows the
 * highest-priority virtual camera. The wrap-mode methods change what the director does once it
 * passes the end of the timeline.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Yarn.Unity;

public class CutsceneDirector : MonoBehaviour
{
    public Transform del;
    /// <summary>
    /// Shared by playback, binding, stopping and the wrap-mode setters. SetBindings writes its
    /// exposed references on this director, so they apply to whatever asset this director plays
    /// next.
    /// </summary>
    public PlayableDirector _playableDirector;
    /// <summary>
    /// Searched in array order by ID. Each match triggers Play, so with duplicate IDs the last
    /// matching entry is the one left playing.
    /// </summary>
    public TEMPLATESO[] assets;
    /// <summary>
    /// The fallback view: ResetCamera gives it priority 1, above the reset cameras at 0 and below a
    /// camera raised by SetCamera to 2.
    /// </summary>
    public CinemachineVirtualCamera scavengeCamera;
    /// <summary>
    /// SetCamera matches entries by GameObject name. AddAllCameras appends to this list without
    /// clearing it, so repeated calls add the same cameras again.
    /// </summary>
    public System.Collections.Generic.List<CinemachineVirtualCamera> cameras;
    public BlackFader blackFader;

    /// <summary>
    /// The YarnCommand attribute exposes this method to dialogue as "playanimation", with the
    /// command's argument passed in as ID.
    /// </summary>
    [YarnCommand("playanimation")]
    public void PlayAnimation(string ID)
    {
        // A linear scan with no early exit; an ID that matches nothing plays nothing and logs
        // nothing.
        foreach (TEMPLATESO animation in assets)
        {
            if (animation.ID == ID)
            {
                // Bindings are set before Play, so the graph that Play builds resolves the control
                // clips to the current scene objects rather than to whatever was bound before.
                SetBindings(animation.asset);
                _playableDirector.Play(animation.asset);
                // Logged once for every matching entry.
                Debug.Log("Playing.");
            }
        }
    }

    /// <summary>
    /// Walks the asset's outputs and acts only on ControlTrack outputs whose track name is in the
    /// fixed list below. For every clip on a matched track, it binds the clip's sourceGameObject
    /// exposed name on the director to the first active object with that track's tag. For example,
    /// a track named "Truck_Section7" with two clips gets both clips pointed at the object tagged
    /// "Truck7". Other track types, and control tracks with other names, keep their existing
    /// bindings.
    /// </summary>
    public void SetBindings(PlayableAsset a)
    {
        foreach (PlayableBinding playableBinding in a.outputs)
        {
            // The type test filters out animation, audio and other track outputs before the cast
            // below, so the cast here cannot fail.
            if (playableBinding.sourceObject is ControlTrack)
            {
                ControlTrack obj = (ControlTrack) playableBinding.sourceObject;
                // Names are compared exactly and case-sensitively. The tests are separate ifs, but
                // since the names are distinct, at most one matches a given track. If no active
                // object carries the tag, FindGameObjectWithTag returns null and that null becomes
                // the binding.
                if (obj.name == "Truck_Section7")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        // A direct cast: a clip whose asset is not a ControlPlayableAsset throws
                        // InvalidCastException here, ending the whole binding pass.
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("Truck7"));
                    }
                }
                if (obj.name == "Cage_Section3")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("Cage3"));
                    }
                }
                // The track name and the tag differ here ("Quip_ZealotLeader" to "Quip7"), so
                // renaming either one in the scene or the timeline breaks the link without any
                // error.
                if (obj.name == "Quip_ZealotLeader")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("Quip7"));
                    }
                }
                if (obj.name == "Zealots_Surround")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("Zealots7"));
                    }
                }
                if (obj.name == "ZealotQuips_1")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("ZealotQuip1"));
                    }
                }
                if (obj.name == "ZealotQuips_2")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("ZealotQuip2"));
                    }
                }
                if (obj.name == "ZealotQuips_3")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("ZealotQuip3"));
                    }
                }
                if (obj.name == "Zealots_Left")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("ZealotsLeft"));
                    }
                }
                if (obj.name == "Zealots_Dead")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("ZealotsDead"));
                    }
                }
                // "Truck_Sputter" and "Truck_Stop" bind to separate tags ("Truck6", "TruckStop6"),
                // so each needs its own tagged object in the scene.
                if (obj.name == "Truck_Sputter")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("Truck6"));
                    }
                }
                if (obj.name == "Truck_Stop")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("TruckStop6"));
                    }
                }
                if (obj.name == "Gas_Canister")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("GasCanister"));
                    }
                }
                if (obj.name == "Leader_Turn")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("ZealotTurn"));
                    }
                }
                if (obj.name == "Leader_Leave")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("ZealotWalkAway"));
                    }
                }
                if (obj.name == "Zealots_Encircle")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("ZealotEncircle"));
                    }
                }
                if (obj.name == "Zealots_Leave")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("ZealotLeave"));
                    }
                }
                if (obj.name == "Jeep_ComeIn5")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("JeepComingIn5"));
                    }
                }
                if (obj.name == "Chuck_WalkOut")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("ChuckWalk5"));
                    }
                }
                // The tag here is spelled the same as the track name, unlike most of the pairs
                // above.
                if (obj.name == "Quips1_5")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("Quips1_5"));
                    }
                }
                if (obj.name == "Quips2_5")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("Quips2_5"));
                    }
                }
                if (obj.name == "Quips3_5")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("Quips3_5"));
                    }
                }
                if (obj.name == "Chuck_Surprise")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("ChuckSurprise"));
                    }
                }
                if (obj.name == "Quips4_5")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("Quips4_5"));
                    }
                }
                if (obj.name == "Engines_Rev")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("RevEngines"));
                    }
                }
                if (obj.name == "Bruises_Run")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("BruisesRun"));
                    }
                }
                // Same pattern again: the "Survivors_Dead" track resolves to the object tagged
                // "Survivors_Dead".
                if (obj.name == "Survivors_Dead")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("Survivors_Dead"));
                    }
                }
                if (obj.name == "FaithQuips1")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("FaithQuips1"));
                    }
                }
                if (obj.name == "FaithQuips2")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("FaithQuips2"));
                    }
                }
                if (obj.name == "SurvivorRunDel")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("SurvivorRunDel"));
                    }
                }
                if (obj.name == "FaithQuips3")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("FaithQuips3"));
                    }
                }
                if (obj.name == "Survivors_Leave")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("SurvivorsLeave"));
                    }
                }
                if (obj.name == "FleeQuips")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("FleeQuips"));
                    }
                }
                if (obj.name == "EdgeCloser")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("EdgeCloser"));
                    }
                }
                // The last mapping; a new control track needs another block like these, or its
                // clips keep whatever reference the director already holds.
                if (obj.name == "TurnOff_Items")
                {
                    foreach (TimelineClip t in obj.GetClips())
                    {
                        ControlPlayableAsset controlAsset = (ControlPlayableAsset) t.asset;
                        _playableDirector.SetReferenceValue(controlAsset.sourceGameObject.exposedName, GameObject.FindGameObjectWithTag("ItemsTurnOff"));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Matches on the camera's GameObject name and raises every match to 2. It never lowers other
    /// cameras, so a camera raised earlier stays at 2 until resetcameras runs. For example, after
    /// resetcameras, "setcamera CloseUp" leaves CloseUp at 2, scavengeCamera at 1 and the rest at
    /// 0.
    /// </summary>
    [YarnCommand("setcamera")]
    public void SetCamera(string ID)
    {
        foreach (CinemachineVirtualCamera camera in cameras)
        {
            if (camera.name == ID)
            {
                camera.Priority = 2;
            }
        }
    }

    /// <summary>
    /// Exposed to dialogue as "resetcameras", returning the view to scavengeCamera.
    /// </summary>
    [YarnCommand("resetcameras")]
    public void ResetCamera()
    {
        // The whole list is zeroed first, so if scavengeCamera is also in the list, the assignment
        // after the loop still leaves it at 1.
        foreach (CinemachineVirtualCamera camera in cameras)
        {
            camera.Priority = 0;
        }
        scavengeCamera.Priority = 1;
    }

    /// <summary>
    /// Dialogue command "fadein", passed straight to blackFader.
    /// </summary>
    [YarnCommand("fadein")]
    public void FadeIn()
    {
        blackFader.FadeIn();
    }

    /// <summary>
    /// Dialogue command "fadeout", passed straight to blackFader.
    /// </summary>
    [YarnCommand("fadeout")]
    public void FadeOut()
    {
        blackFader.FadeOut();
    }

    /// <summary>
    /// Has no Yarn command attribute, so dialogue scripts cannot call it directly.
    /// </summary>
    public void FadeOutFast()
    {
        blackFader.FadeOutFast();

    }

    /// <summary>
    /// Exposed as "breakcutscene"; it stops whatever asset the shared director is playing, with no
    /// ID check.
    /// </summary>
    [YarnCommand("breakcutscene")]
    public void StopCutscene()
    {
        _playableDirector.Stop();
    }

    /// <summary>
    /// Each object tagged "Camera" contributes its CinemachineVirtualCamera. GetComponent gives
    /// null for a tagged object without one, and that null is appended as is.
    /// </summary>
    public void AddAllCameras()
    {
        foreach (GameObject cam in GameObject.FindGameObjectsWithTag("Camera"))
        {
            cameras.Add(cam.GetComponent<CinemachineVirtualCamera>());
        }
    }

    /// <summary>
    /// Hold keeps the director on the timeline's final frame after it ends.
    /// </summary>
    public void ChangeWrapModeHold()
    {
        _playableDirector.extrapolationMode = DirectorWrapMode.Hold;
    }

        /// <summary>
        /// None lets the director stop evaluating once the timeline ends.
        /// </summary>
        public void ChangeWrapModeNone()
    {
        _playableDirector.extrapolationMode = DirectorWrapMode.None;
    }

    /// <summary>
    /// Loop restarts the timeline from the beginning each time it reaches the end.
    /// </summary>
    public void ChangeWrapModeLoop()
    {
        _playableDirector.extrapolationMode = DirectorWrapMode.Loop;
    }

    public void SetLoopingAnimation(AnimationClip a, string character)
    {
        switch (character)
        {
            case "DEL":
                break;
            case "BARRETT":
                break;
            case "CHUCK":
                break;
            case "ZEALOTLEADER":
                break;
            case "ZEALOT1":
                break;
            case "ZEALOT2":
                break;
            case "ZEALOT3":
                break;
        }
    }

    /// <summary>
    /// Exposed as "placespeopleplaces". It needs an active object tagged "Truck7"; without one,
    /// truck is null and reading its transform throws.
    /// </summary>
    [YarnCommand("placespeopleplaces")]
    public void ChangeCharacterPositions()
    {
        GameObject truck = GameObject.FindGameObjectWithTag("Truck7");

        // Transform.position returns a Vector3 copy, so the values are edited in locals and then
        // assigned back below.
        Vector3 delPos = GameManager.Instance.delControl.gameObject.transform.position;
        Vector3 barretPos = GameManager.Instance.barretFollow.gameObject.transform.position;

        // Only x is replaced; y and z stay as they were. For example, a character at (3, 1, 0)
        // with the truck at x = 12 ends up at (12, 1, 0).
        delPos.x = truck.transform.position.x;
        barretPos.x = truck.transform.position.x;

        // Both characters get the same x, so they stand at the truck's x position on their own y
        // and z.
        GameManager.Instance.delControl.gameObject.transform.position = delPos;
        GameManager.Instance.barretFollow.gameObject.transform.position = barretPos;
    }
}
