// Stand-in for Unity's Playables graph (UnityEngine.Playables: Playable, PlayableGraph, ScriptPlayable,
// PlayableBehaviour, FrameData, PlayState). Written for this project from the game's calls; not Unity's code.
// A Playable is a small value handle to a node kept by its graph; copies share the node.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    /// <summary>Per-frame information passed to ProcessFrame; the stand-in carries none.</summary>
    public struct FrameData { }

    /// <summary>The script side of a playable; the stand-in never calls ProcessFrame itself.</summary>
    public abstract class PlayableBehaviour
    {
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
    }

    /// <summary>Shared state of a graph: its nodes in creation order, and whether it was destroyed.</summary>
    internal sealed class PlayableGraphData
    {
        internal bool destroyed;
        internal readonly List<PlayableNode> nodes = new List<PlayableNode>();
    }

    /// <summary>Shared state of one playable: speed, input slots with weights, behaviour, the node it feeds.</summary>
    internal sealed class PlayableNode
    {
        internal PlayableGraphData graph;
        internal double speed = 1d;
        internal readonly List<PlayableNode> inputs = new List<PlayableNode>();
        internal readonly List<float> weights = new List<float>();
        internal PlayableBehaviour behaviour;
        internal PlayableNode output;
    }

    public struct PlayableGraph
    {
        internal readonly PlayableGraphData data;

        internal PlayableGraph(PlayableGraphData data) { this.data = data; }

        /// <summary>A new, empty, valid graph.</summary>
        internal static PlayableGraph Create() => new PlayableGraph(new PlayableGraphData());

        /// <summary>False for a default graph and for one that was destroyed (a director's Stop).</summary>
        internal bool IsValid() => data != null && !data.destroyed;

        /// <summary>The index-th playable, in creation order, whose output is not connected to another.</summary>
        public Playable GetRootPlayable(int index)
        {
            if (!IsValid()) throw new InvalidOperationException("This PlayableGraph is invalid (never created, or destroyed).");
            List<PlayableNode> roots = data.nodes.Where(n => n.output == null).ToList();
            if (index < 0 || index >= roots.Count) throw new ArgumentOutOfRangeException(nameof(index));
            return new Playable(roots[index]);
        }

        internal void Destroy()
        {
            if (data != null) data.destroyed = true;
        }
    }

    public struct Playable
    {
        internal readonly PlayableNode node;

        internal Playable(PlayableNode node) { this.node = node; }

        /// <summary>A new node in the graph with that many empty input slots.</summary>
        internal static Playable Create(PlayableGraph graph, int inputCount, PlayableBehaviour behaviour)
        {
            if (!graph.IsValid()) throw new InvalidOperationException("Cannot create a Playable in an invalid PlayableGraph.");
            var n = new PlayableNode { graph = graph.data, behaviour = behaviour };
            for (int i = 0; i < inputCount; i++)
            {
                n.inputs.Add(null);
                n.weights.Add(0f);
            }
            graph.data.nodes.Add(n);
            return new Playable(n);
        }

        /// <summary>False for a default handle and once its graph is destroyed.</summary>
        public bool IsValid() => node != null && !node.graph.destroyed;

        PlayableNode Checked()
        {
            if (!IsValid()) throw new InvalidOperationException("This Playable is invalid.");
            return node;
        }

        public void SetSpeed(double value) { Checked().speed = value; }

        internal double Speed => Checked().speed;

        public int GetInputCount() => Checked().inputs.Count;

        /// <summary>The playable connected at that slot; an invalid handle for an empty slot.</summary>
        public Playable GetInput(int inputIndex)
        {
            PlayableNode n = Checked();
            if (inputIndex < 0 || inputIndex >= n.inputs.Count) throw new ArgumentOutOfRangeException(nameof(inputIndex));
            return new Playable(n.inputs[inputIndex]);
        }

        /// <summary>The weight of that slot; 0 for an empty one.</summary>
        public float GetInputWeight(int inputIndex)
        {
            PlayableNode n = Checked();
            if (inputIndex < 0 || inputIndex >= n.weights.Count) throw new ArgumentOutOfRangeException(nameof(inputIndex));
            return n.weights[inputIndex];
        }

        /// <summary>Nothing here pauses a playable, so a valid one is always playing.</summary>
        public PlayState GetPlayState()
        {
            Checked();
            return PlayState.Playing;
        }

        /// <summary>
        /// Host: connects input (of the same graph) at slot inputIndex with that weight, adding slots up to the
        /// index if needed. Whatever was at the slot is disconnected. Connecting the same input to the same
        /// playable again just changes its slot's weight.
        /// </summary>
        public void ConnectInput(int inputIndex, Playable input, float weight)
        {
            PlayableNode n = Checked();
            PlayableNode source = input.Checked();
            if (source.graph != n.graph) throw new ArgumentException("The input belongs to another PlayableGraph.", nameof(input));
            if (source.output != null && source.output != n) throw new InvalidOperationException("The input is already connected to another Playable.");
            if (inputIndex < 0) throw new ArgumentOutOfRangeException(nameof(inputIndex));
            while (n.inputs.Count <= inputIndex)
            {
                n.inputs.Add(null);
                n.weights.Add(0f);
            }
            PlayableNode old = n.inputs[inputIndex];
            if (old != null && old != source) old.output = null;
            n.inputs[inputIndex] = source;
            n.weights[inputIndex] = weight;
            source.output = n;
        }
    }

    /// <summary>A Playable whose node carries a behaviour of type T.</summary>
    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        readonly Playable playable;

        ScriptPlayable(Playable playable) { this.playable = playable; }

        /// <summary>A playable whose behaviour is the template itself (a new T if the template is null).</summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template) =>
            new ScriptPlayable<T>(Playable.Create(graph, 0, template ?? new T()));

        /// <summary>A playable with a new T and that many empty input slots.</summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount) =>
            new ScriptPlayable<T>(Playable.Create(graph, inputCount, new T()));

        public T GetBehaviour()
        {
            if (!playable.IsValid()) throw new InvalidOperationException("This Playable is invalid.");
            return (T)playable.node.behaviour;
        }

        public static implicit operator Playable(ScriptPlayable<T> playable) => playable.playable;

        /// <summary>Throws InvalidCastException when a valid playable's behaviour is not a T.</summary>
        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            if (playable.IsValid() && !(playable.node.behaviour is T))
                throw new InvalidCastException("The Playable's behaviour is not a " + typeof(T).Name + ".");
            return new ScriptPlayable<T>(playable);
        }
    }
}
