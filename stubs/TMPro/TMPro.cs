// Stand-in for TextMesh Pro: text holders and a dropdown value; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public sealed class TextMeshPro : TMP_Text
    {
    }

    public sealed class TextMeshProUGUI : TMP_Text
    {
    }

    public sealed class TMP_Dropdown : Behaviour
    {
        public int value;
    }
}
