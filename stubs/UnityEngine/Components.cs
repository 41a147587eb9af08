// Stand-in for Unity's built-in components: Camera, Animator, SpriteRenderer, Rigidbody2D, Collider2D, CanvasGroup (Unity engine).
// Not Unity's code: a small replacement written from the game's calls. Nothing is drawn; the components keep their state.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An orthographic camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 WorldToViewportPoint(Vector3 p) => new Vector3(
            (p.x - transform.position.x) / (2f * orthographicSize * aspect) + 0.5f,
            (p.y - transform.position.y) / (2f * orthographicSize) + 0.5f,
            p.z - transform.position.z);

        public Vector3 ViewportToWorldPoint(Vector3 v) => new Vector3(
            (v.x - 0.5f) * 2f * orthographicSize * aspect + transform.position.x,
            (v.y - 0.5f) * 2f * orthographicSize + transform.position.y,
            v.z + transform.position.z);
    }

    /// <summary>Records what it is told; host code reads the last state played, the pending triggers and the parameters.</summary>
    public class Animator : Behaviour
    {
        public string lastPlayed { get; private set; }
        public readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void Play(string stateName) { lastPlayed = stateName; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0f;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Material material;
    }

    /// <summary>A simulated body moves by velocity each frame; there is no collision solver.</summary>
    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public Vector2 velocity;

        internal override void EngineUpdate()
        {
            if (simulated) transform.position += (Vector3)velocity * Time.deltaTime;
        }
    }

    public class Collider2D : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
