/*
 * Cinemachine extension that snaps the virtual camera onto a pixel grid after the Body stage, so
 * the view moves in whole-pixel steps.
 */
using Cinemachine;
using UnityEngine;

[ExecuteInEditMode]
[SaveDuringPlay]
[AddComponentMenu("")] // Hide in menu
public class RoundCameraPos : CinemachineExtension
{
    public float m_PixelsPerUnit = 32;
    protected override void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
    {
        if (stage == CinemachineCore.Stage.Body)
        {
            var pos = state.FinalPosition;
            var newPos = new Vector3(Round(pos.x), Round(pos.y), pos.z);
            // The snap is added as a correction on top of the camera state instead of overwriting
            // the computed position; z is kept unchanged.
            state.PositionCorrection += newPos - pos;
        }
    }

    private float Round(float x)
    {
        // With 32 pixels per unit, x = 1.01 gives 32.32, which rounds to 32 and returns 1.0.
        return Mathf.Round(x * m_PixelsPerUnit) / m_PixelsPerUnit;
    }
}
