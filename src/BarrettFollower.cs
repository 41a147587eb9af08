using UnityEngine;

/// <summary>
/// Barrett in the overworld; GameManager and CutsceneDirector only move its transform.
/// </summary>
public class BarrettFollower : MonoBehaviour
{
}
