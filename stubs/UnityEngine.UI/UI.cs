// Stand-in for UnityEngine.UI (Unity's UI package): Image, Button, Slider, Text. Nothing is drawn; they keep their state.
// Not Unity's code: a small replacement written from the game's calls.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public void SetNativeSize() { }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float value;
        public float maxValue = 1f;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public void SetAllDirty() { }
    }
}
