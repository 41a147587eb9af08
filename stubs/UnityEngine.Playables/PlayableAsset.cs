// Stand-in for Unity's Playables assets (UnityEngine.Playables: PlayableAsset, PlayableBinding).
// Written for this project from the game's calls; not Unity's code.
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace UnityEngine.Playables
{
    /// <summary>An asset a PlayableDirector can play: it makes the root playable of the director's graph.</summary>
    public abstract class PlayableAsset : ScriptableObject
    {
        /// <summary>Seconds the asset lasts; without an override it never ends.</summary>
        public virtual double duration => double.PositiveInfinity;

        /// <summary>The asset's outputs; none without an override.</summary>
        public virtual IEnumerable<PlayableBinding> outputs => new PlayableBinding[0];

        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    /// <summary>One output of a PlayableAsset; for a timeline, sourceObject is the track.</summary>
    public struct PlayableBinding
    {
        public Object sourceObject { get; internal set; }
    }
}
