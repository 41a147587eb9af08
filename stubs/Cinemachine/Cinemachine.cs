// Stand-in for Cinemachine (namespace Cinemachine): virtual cameras, extensions, the pipeline stages and the camera state.
// Written for this project from the game's calls; not Cinemachine's code. No brain or blending: each camera works out
// its own state once a frame.
using System;
using UnityEngine;

namespace Cinemachine
{
    public static class CinemachineCore
    {
        /// <summary>The pipeline stages, in the order a camera's state passes them.</summary>
        public enum Stage { Body, Aim, Noise, Finalize }
    }

    /// <summary>Where a camera is this frame: the raw position plus the extensions' correction.</summary>
    public struct CameraState
    {
        public Vector3 RawPosition;
        public Vector3 PositionCorrection;
        public Vector3 FinalPosition => RawPosition + PositionCorrection;
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        /// <summary>Higher goes live first; 10 for a new camera.</summary>
        public int Priority { get; set; } = 10;

        /// <summary>Host: the state worked out this frame.</summary>
        public CameraState State { get; private set; }

        /// <summary>The state starts at the transform's position and passes each extension on this GameObject, stage by stage.</summary>
        internal override void EngineUpdate()
        {
            var state = new CameraState { RawPosition = transform.position };
            foreach (CinemachineCore.Stage stage in (CinemachineCore.Stage[])Enum.GetValues(typeof(CinemachineCore.Stage)))
                foreach (CinemachineExtension extension in gameObject.GetComponents<CinemachineExtension>())
                    if (!extension.destroyed) extension.RunStage(this, stage, ref state, Time.deltaTime);
            State = state;
        }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase { }

    /// <summary>A component that adjusts the state of the camera on its GameObject after each stage.</summary>
    public abstract class CinemachineExtension : MonoBehaviour
    {
        protected abstract void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime);

        internal void RunStage(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
        {
            try { PostPipelineStageCallback(vcam, stage, ref state, deltaTime); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>Marks a component whose play-mode changes the editor keeps; nothing to keep here.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SaveDuringPlayAttribute : Attribute { }
}
