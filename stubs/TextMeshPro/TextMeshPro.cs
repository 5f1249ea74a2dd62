// Stand-in for TextMesh Pro (TMPro): a text component with its text and color.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        [SerializeField] string _text = "";
        [SerializeField] Color _color = Color.white;

        public string text { get { return _text; } set { _text = value; } }
        public Color color { get { return _color; } set { _color = value; } }
    }
}
