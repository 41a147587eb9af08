// Stand-in for UnityEngine.GameObject (Unity engine): hierarchy, activation, tags, components and SendMessage.
// Not Unity's code: a small replacement written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad, building;
        Transform ownTransform;

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform { gameObject = this };
            components.Add(ownTransform);
            Engine.objects.Add(this);
        }

        public Transform transform => ownTransform;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !building && !destroyed
            && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelf != value) Refresh(this, () => activeSelf = value);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        internal IEnumerable<T> GetComponents<T>() => components.OfType<T>().ToList();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            if (c is Transform t)
            {
                t.position = ownTransform.position;
                t.localEulerAngles = ownTransform.localEulerAngles;
                t.children.AddRange(ownTransform.children);
                foreach (Transform child in t.children) child.parent = t;
                if (ownTransform.parent != null)
                {
                    int i = ownTransform.parent.children.IndexOf(ownTransform);
                    ownTransform.parent.children[i] = t;
                    t.parent = ownTransform.parent;
                }
                components[0] = ownTransform = t;
                return c;
            }
            FillSerialized(c);
            components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour mb) mb.Wake();
            return c;
        }

        /// <summary>What Unity's serializer gives an added component: empty strings, arrays, lists, events and serializable classes.</summary>
        static void FillSerialized(Component c)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false)
                        && ft.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
        }

        /// <summary>Calls the method of that name on each MonoBehaviour whose one parameter accepts value (or that takes none).</summary>
        public void SendMessage(string methodName, object value) => Send(methodName, value, true);
        public void SendMessage(string methodName) => Send(methodName, null, false);

        void Send(string methodName, object value, bool hasValue)
        {
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                MethodInfo[] found = MonoBehaviour.Methods(mb.GetType(), methodName);
                // A behaviour without the method is skipped without a message, so a call that
                // finds no receiver at all stays silent. Unity's default SendMessage logs an error
                // when nothing receives it.
                if (found.Length == 0) continue;
                MethodInfo m = found.FirstOrDefault(x => x.GetParameters().Length == 0
                    || x.GetParameters().Length == 1 && hasValue && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
                if (m == null)
                {
                    Debug.LogError($"SendMessage {methodName}: {mb.GetType().Name} has no overload taking {value?.GetType().Name ?? "null"}");
                    continue;
                }
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        /// <summary>
        /// Matches the whole name only. Unity's Find also reads a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        /// <summary>
        /// A tag that was never defined gives null or an empty array here, unlike Unity, which
        /// throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in ownTransform.children.ToList())
                foreach (GameObject g in child.gameObject.Subtree()) yield return g;
        }

        /// <summary>Runs a change to the hierarchy, then wakes the objects it activated and puts to sleep the ones it deactivated.</summary>
        internal static void Refresh(GameObject root, Action change)
        {
            List<GameObject> nodes = root.Subtree().ToList();
            bool[] before = nodes.Select(n => n.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < nodes.Count; i++)
            {
                bool now = nodes[i].activeInHierarchy;
                foreach (MonoBehaviour mb in nodes[i].GetComponents<MonoBehaviour>())
                {
                    if (!before[i] && now) mb.Wake();
                    else if (before[i] && !now) mb.Sleep();
                }
            }
        }

        /// <summary>
        /// Behaviours that this deactivates get OnDisable through Refresh, but none gets OnDestroy,
        /// unlike Unity.
        /// </summary>
        internal override void DestroyNow()
        {
            Refresh(this, () =>
            {
                foreach (GameObject g in Subtree().ToList())
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                    Engine.objects.Remove(g);
                }
            });
            ownTransform.SetParent(null);
        }
    }
}
