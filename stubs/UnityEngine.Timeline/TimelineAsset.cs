// Stand-in for Unity's Timeline assets (UnityEngine.Timeline: TimelineAsset, TrackAsset, ControlTrack,
// TimelineClip, ControlPlayableAsset). Written for this project from the game's calls; not Unity's code.
// Nothing here evaluates a timeline: the host builds one, a director plays it for its duration, and the
// host calls a track mixer's ProcessFrame itself.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;
using Object = UnityEngine.Object;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset
    {
        readonly List<TrackAsset> tracks = new List<TrackAsset>();

        /// <summary>Host: the timeline's length in seconds (0 at first).</summary>
        public double fixedDuration { get; set; }

        public override double duration => fixedDuration;

        /// <summary>One binding a track, in the order the tracks were made, with the track as sourceObject.</summary>
        public override IEnumerable<PlayableBinding> outputs =>
            tracks.Select(t => new PlayableBinding { sourceObject = t }).ToList();

        /// <summary>Host: adds a new track of type T with that name.</summary>
        public T CreateTrack<T>(string name) where T : TrackAsset, new()
        {
            var track = new T { name = name };
            tracks.Add(track);
            return track;
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => Playable.Create(graph, 0, null);
    }

    public abstract class TrackAsset : PlayableAsset
    {
        readonly List<TimelineClip> clips = new List<TimelineClip>();

        public IEnumerable<TimelineClip> GetClips() => clips.ToArray();

        /// <summary>Host: adds a clip whose asset is a new T.</summary>
        public TimelineClip CreateClip<T>() where T : PlayableAsset, new()
        {
            var clip = new TimelineClip { asset = new T() };
            clips.Add(clip);
            return clip;
        }

        /// <summary>The playable that mixes the track's clips; here a plain one with inputCount empty slots.</summary>
        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) =>
            Playable.Create(graph, inputCount, null);

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => Playable.Create(graph, 0, null);
    }

    public class ControlTrack : TrackAsset { }

    public class TimelineClip
    {
        public Object asset { get; internal set; }
    }

    /// <summary>A clip that controls a scene object, named through an exposed reference resolved by the director.</summary>
    public class ControlPlayableAsset : PlayableAsset
    {
        /// <summary>Its exposedName is unique to this asset.</summary>
        public ExposedReference<GameObject> sourceGameObject = new ExposedReference<GameObject>
        {
            exposedName = new PropertyName(Guid.NewGuid().ToString())
        };

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => Playable.Create(graph, 0, null);
    }
}
