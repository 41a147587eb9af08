// Stand-in for Unity's player loop: Time, coroutines and yield instructions, and the host's Engine that runs frames.
// Not Unity's code: a small replacement written from the game's calls. Engine is a host member for the example and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Host: plays Unity's part, one frame at a time.</summary>
    public static class Engine
    {
        public static float frameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> delayedDestroys = new List<(Object, float)>();
        internal static int frameCount;

        internal static void DestroyLater(Object obj, float at) => delayedDestroys.Add((obj, at));

        /// <summary>One frame: time advances, scenes finish loading, pending Starts, stand-in work, Updates, coroutines, delayed destroys.</summary>
        public static void Step()
        {
            frameCount++;
            Time.unscaledTime += frameTime;
            Time.time += Time.deltaTime;
            SceneManagement.SceneManager.FinishLoads();
            foreach (MonoBehaviour mb in Live<MonoBehaviour>().Where(b => !b.started))
            {
                mb.started = true;
                mb.Call("Start");
            }
            foreach (Component c in Live<Component>()) c.EngineUpdate();
            // Only Start and Update are called by name each frame. Unity also calls FixedUpdate
            // and LateUpdate, which this loop never does.
            foreach (MonoBehaviour mb in Live<MonoBehaviour>().Where(b => b.started)) mb.Call("Update");
            foreach (Coroutine c in coroutines.ToList()) c.Advance();
            coroutines.RemoveAll(c => c.done);
            foreach (var d in delayedDestroys.Where(d => Time.time >= d.at).ToList())
            {
                delayedDestroys.Remove(d);
                Object.Destroy(d.obj);
            }
        }

        /// <summary>Steps frames for that much unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / frameTime); i++) Step();
        }

        /// <summary>Destroys every object and restores time, scenes, input and audio to their first state.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            delayedDestroys.Clear();
            frameCount = 0;
            Time.time = Time.unscaledTime = 0f;
            Time.timeScale = 1f;
            SceneManagement.SceneManager.ResetState();
            InputSystem.InputState.ResetState();
            FMODUnity.RuntimeManager.ResetState();
            Steamworks.SteamUserStats.ResetState();
        }

        static List<T> Live<T>() where T : Component =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).Where(c => !c.destroyed).ToList();
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; internal set; }
        internal static float unscaledTime;
        /// <summary>
        /// Every frame lasts exactly frameTime, scaled by timeScale. In Unity, deltaTime and
        /// unscaledDeltaTime follow the real time each frame took.
        /// </summary>
        public static float deltaTime => Engine.frameTime * timeScale;
        public static float unscaledDeltaTime => Engine.frameTime;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    /// <summary>A running routine: a stack of enumerators (yielded IEnumerators nest) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waiting;
        float resumeAt;
        int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            yieldFrame = -1;
        }

        bool Ready()
        {
            if (Engine.frameCount <= yieldFrame) return false;
            switch (waiting)
            {
                case WaitForSeconds _: return Time.time >= resumeAt;
                case WaitForSecondsRealtime _: return Time.unscaledTime >= resumeAt;
                case WaitUntil w: return w.predicate();
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        internal void Advance()
        {
            if (done) return;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
            if (!Ready()) return;
            while (true)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                waiting = current;
                yieldFrame = Engine.frameCount;
                if (current is WaitForSeconds s) resumeAt = Time.time + s.seconds;
                if (current is WaitForSecondsRealtime r) resumeAt = Time.unscaledTime + r.seconds;
                return;
            }
        }
    }
}
