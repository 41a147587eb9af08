// Stand-in for the FMOD Studio API and its Unity integration (FMOD, FMOD.Studio, FMODUnity). Written for this project
// from the game's calls; not FMOD's code. Nothing is heard: event instances and buses only keep their state.
using System.Collections.Generic;
using UnityEngine;

namespace FMOD
{
    /// <summary>Where a sound is in the world.</summary>
    public struct ATTRIBUTES_3D
    {
        public Vector3 position;
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    /// <summary>The state behind an instance handle; copies of a handle share it.</summary>
    internal sealed class EventState
    {
        internal readonly string path;
        internal readonly int generation = FMODUnity.RuntimeManager.generation;
        internal bool valid = true, playing, released;
        internal readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        internal ATTRIBUTES_3D attributes;
        internal EventState(string path) { this.path = path; }
    }

    /// <summary>A handle to a playing (or ready) event. A default handle, or one whose instance is gone, does nothing.</summary>
    public struct EventInstance
    {
        internal EventState state;
        internal EventInstance(EventState state) { this.state = state; }

        bool Valid => state != null && state.valid && state.generation == FMODUnity.RuntimeManager.generation;

        public void start()
        {
            if (Valid) state.playing = true;
        }

        /// <summary>The instance stops at once either way (no fade is played); a released one is then gone.</summary>
        public void stop(STOP_MODE mode)
        {
            if (!Valid) return;
            state.playing = false;
            if (state.released) state.valid = false;
        }

        /// <summary>The instance goes once it is stopped; while it plays, the handle still works.</summary>
        public void release()
        {
            if (!Valid) return;
            state.released = true;
            if (!state.playing) state.valid = false;
        }

        public void setParameterByName(string name, float value)
        {
            if (Valid) state.parameters[name] = value;
        }

        public void set3DAttributes(ATTRIBUTES_3D attributes)
        {
            if (Valid) state.attributes = attributes;
        }

        /// <summary>Host: the value last set for the parameter; false (and 0) if it was never set or the instance is gone.</summary>
        public bool getParameterByName(string name, out float value)
        {
            value = 0f;
            return Valid && state.parameters.TryGetValue(name, out value);
        }

        /// <summary>Host: started and not stopped since.</summary>
        public bool isPlaying => Valid && state.playing;

        /// <summary>Host: held by RuntimeManager.PauseAllEvents(true).</summary>
        public bool isPaused => Valid && FMODUnity.RuntimeManager.allPaused;
    }

    /// <summary>A handle to a mixer bus, found by path; a default handle has no bus.</summary>
    public struct Bus
    {
        internal string path;
        internal Bus(string path) { this.path = path; }

        /// <summary>The bus's volume (1 at first); 0 for a default handle.</summary>
        public void getVolume(out float volume)
        {
            if (path == null) volume = 0f;
            else if (!FMODUnity.RuntimeManager.busVolumes.TryGetValue(path, out volume)) volume = 1f;
        }

        /// <summary>Sets the bus's volume; a default handle does nothing.</summary>
        public void setVolume(float volume)
        {
            if (path != null) FMODUnity.RuntimeManager.busVolumes[path] = volume;
        }
    }
}

namespace FMODUnity
{
    using FMOD;
    using FMOD.Studio;

    public static class RuntimeManager
    {
        /// <summary>The volumes set so far, by bus path; a path not here is at 1.</summary>
        internal static readonly Dictionary<string, float> busVolumes = new Dictionary<string, float>();
        internal static int generation;
        internal static bool allPaused;

        /// <summary>A new instance of the event at that path, ready and not playing.</summary>
        public static EventInstance CreateInstance(string path)
        {
            return new EventInstance(new EventState(path));
        }

        /// <summary>The bus at that path; its volume is 1 until set.</summary>
        public static Bus GetBus(string path)
        {
            return path == null ? default : new Bus(path);
        }

        /// <summary>Pauses or resumes every event instance, those made later included.</summary>
        public static void PauseAllEvents(bool paused) { allPaused = paused; }

        /// <summary>Engine.Reset's way back to the first state: no buses, no instances (old handles do nothing), nothing paused.</summary>
        internal static void ResetState()
        {
            generation++;
            busVolumes.Clear();
            allPaused = false;
        }
    }

    public static class RuntimeUtils
    {
        public static ATTRIBUTES_3D To3DAttributes(Vector3 position) => new ATTRIBUTES_3D { position = position };
    }
}
