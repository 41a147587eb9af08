// Stand-in for TextMeshPro's TMP_Text (TMPro). Written for this project from the game's calls; not TextMeshPro's code.
// Nothing is drawn: the component keeps its text and color.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }
}
