// Stand-in for UnityEngine.Object, ScriptableObject and the blank asset types (Unity engine).
// Not Unity's code: a small replacement written from the game's calls, so the scripts run without Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => o is null || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>A GameObject goes with its children, a component leaves its GameObject; with t, after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            if (t > 0f) Engine.DestroyLater(obj, Time.time + t);
            else obj.DestroyNow();
        }

        internal virtual void DestroyNow() { destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity's DontDestroyOnLoad keeps only root GameObjects, or components on them. This
            // stub marks whatever GameObject it reaches, including a child.
            if (go != null) go.keptOnLoad = true;
        }

        /// <summary>Clones a GameObject with its components and children, places it and wakes it.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, map);
            foreach (Object o in map.Values)
            {
                if (!(o is Component c)) continue;
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object v && map.TryGetValue(v, out Object mapped))
                            f.SetValue(c, mapped);
                    }
                }
            }
            // The rotation argument is never used. The clone keeps the Euler angles copied in
            // CloneTree, whereas Unity's Instantiate gives the clone the rotation passed in.
            copy.transform.position = position;
            GameObject.Refresh(copy, () => copy.building = false);
            return copy;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(src.name) { building = true, tag = src.tag };
            copy.activeSelf = src.activeSelf;
            map[src] = copy;
            map[src.transform] = copy.transform;
            copy.transform.position = src.transform.position;
            copy.transform.localEulerAngles = src.transform.localEulerAngles;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)c.MemberwiseClone();
                cc.gameObject = copy;
                cc.ResetClone();
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(copy.transform);
                cc.building = false;
            }
            return copy;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    /// <summary>Blank placeholder art and animation assets.</summary>
    public class Sprite : Object { }
    public class Material : Object { }
    public class RuntimeAnimatorController : Object { }
    public class AnimationClip : Object { }
}
