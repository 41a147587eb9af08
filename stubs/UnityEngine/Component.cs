// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour, Transform and RectTransform (Unity engine).
// Not Unity's code: a small replacement written from the game's calls. Lifecycle methods are found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>Per-frame work of a stand-in component (physics, timelines, typewriters, cameras).</summary>
        internal virtual void EngineUpdate() { }
        internal virtual void ResetClone() { }

        /// <summary>
        /// Destroying a MonoBehaviour here calls OnDisable through Sleep when it was enabled on an
        /// active object, but it never calls OnDestroy, unlike Unity, which calls OnDestroy on a
        /// destroyed MonoBehaviour whose object had been active.
        /// </summary>
        internal override void DestroyNow()
        {
            if (this is MonoBehaviour mb && gameObject.activeInHierarchy) mb.Sleep();
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledNow;

        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The methods of that name, of any access, declared on the type or its bases.</summary>
        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (!cache.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
                cache[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        internal void Call(string method)
        {
            MethodInfo m = Methods(GetType(), method).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return;
            try { m.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal void Wake()
        {
            if (enabledNow) return;
            if (!awoken) { awoken = true; Call("Awake"); }
            if (destroyed || !gameObject.activeInHierarchy) return;
            enabledNow = true;
            Call("OnEnable");
        }

        internal void Sleep()
        {
            if (!enabledNow) return;
            enabledNow = false;
            Call("OnDisable");
            StopAllCoroutines();
        }

        internal override void ResetClone()
        {
            awoken = started = enabledNow = false;
        }

        /// <summary>Runs the routine to its first yield at once; the engine resumes it each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this)) c.done = true;
        }
    }

    /// <summary>World position and angles; a child does not follow its parent's moves. Enumerates its children.</summary>
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 position { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Transform parent { get; internal set; }

        public void SetParent(Transform newParent)
        {
            GameObject.Refresh(gameObject, () =>
            {
                parent?.children.Remove(this);
                parent = newParent;
                newParent?.children.Add(this);
            });
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>Moves by the translation, rotation left aside.</summary>
        public void Translate(Vector3 translation) { position += translation; }

        internal override void ResetClone()
        {
            children = new List<Transform>();
            parent = null;
        }
    }

    public class RectTransform : Transform { }
}
