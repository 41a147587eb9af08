// Stand-in for Unity's PlayableDirector component (UnityEngine.Playables: PlayableDirector, DirectorWrapMode,
// DirectorUpdateMode). Written for this project from the game's calls; not Unity's code.
// Play builds a graph whose root playable comes from the asset; each frame time advances by the frame's
// (scaled or unscaled) time times that root's speed, and the wrap mode decides what happens at the end.
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace UnityEngine.Playables
{
    public enum DirectorWrapMode { Hold, Loop, None }

    public enum DirectorUpdateMode { GameTime, UnscaledGameTime }

    public class PlayableDirector : Behaviour
    {
        Dictionary<PropertyName, Object> references = new Dictionary<PropertyName, Object>();
        PlayableGraph graph;
        Playable root;
        PlayableAsset playing;

        public PlayableAsset playableAsset { get; set; }
        public PlayState state { get; private set; } = PlayState.Paused;
        public double time { get; private set; }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;

        /// <summary>The graph of the current playback; an invalid graph when nothing plays.</summary>
        public PlayableGraph playableGraph => graph;

        /// <summary>Plays playableAsset from time 0 on a new graph (the old one is destroyed); nothing without an asset.</summary>
        public void Play()
        {
            if (playableAsset == null) return;
            graph.Destroy();
            graph = PlayableGraph.Create();
            root = playableAsset.CreatePlayable(graph, gameObject);
            if (!root.IsValid() || root.node.graph != graph.data) root = Playable.Create(graph, 0, null);
            playing = playableAsset;
            time = 0d;
            state = PlayState.Playing;
        }

        public void Play(PlayableAsset asset)
        {
            if (asset == null) throw new System.ArgumentNullException(nameof(asset));
            playableAsset = asset;
            Play();
        }

        /// <summary>Destroys the graph: state Paused, time 0. Reference values are kept.</summary>
        public void Stop()
        {
            graph.Destroy();
            graph = default;
            root = default;
            playing = null;
            time = 0d;
            state = PlayState.Paused;
        }

        public void SetReferenceValue(PropertyName id, Object value) { references[id] = value; }

        /// <summary>Host: the object set for id (null if none); idValid tells whether one was set.</summary>
        public Object GetReferenceValue(PropertyName id, out bool idValid)
        {
            idValid = references.TryGetValue(id, out Object value);
            return value;
        }

        internal override void EngineUpdate()
        {
            if (state != PlayState.Playing || !graph.IsValid()) return;
            double delta = timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledDeltaTime : Time.deltaTime;
            double speed = root.IsValid() ? root.Speed : 1d;
            time += delta * speed;
            double end = playing.duration;
            if (time < end) return;
            switch (extrapolationMode)
            {
                case DirectorWrapMode.None: Stop(); break;
                case DirectorWrapMode.Hold: time = end; break;
                case DirectorWrapMode.Loop: time = end > 0d ? time % end : 0d; break;
            }
        }

        /// <summary>A clone keeps its own copy of the reference values and does not play.</summary>
        internal override void ResetClone()
        {
            references = new Dictionary<PropertyName, Object>(references);
            graph = default;
            root = default;
            playing = null;
            time = 0d;
            state = PlayState.Paused;
        }
    }
}
