using FMOD.Studio;
using FMODUnity;
using UnityEngine;

/// <summary>
/// Plays the music loops; GameManager.MainMenu stops them.
/// </summary>
public class FMOD_DJ : MonoBehaviour
{
    public EventInstance musicLoops;

    public void Start()
    {
        musicLoops = RuntimeManager.CreateInstance("event:/Music/Music");
        musicLoops.start();
    }
}
