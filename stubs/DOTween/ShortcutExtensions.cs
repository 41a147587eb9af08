// Stand-in for DOTween's transform shortcuts (DG.Tweening). Written for this project from the game's calls;
// not DOTween's code. No tween engine: a rotation lands on its target at once, and a shake, which ends where it
// began, leaves the position as it is.
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public static class ShortcutExtensions
    {
        /// <summary>LocalAxisAdd adds endValue to localEulerAngles; the other modes set them to endValue.</summary>
        public static void DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            target.localEulerAngles = mode == RotateMode.LocalAxisAdd ? target.localEulerAngles + endValue : endValue;
        }

        /// <summary>A shake ends where it began, so the position stays as it is.</summary>
        public static void DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut) { }

        /// <summary>A shake ends where it began, so the anchored position stays as it is.</summary>
        public static void DOShakeAnchorPos(this RectTransform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut) { }
    }
}
