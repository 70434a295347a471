// Stand-in for TextMeshPro (TMPro): a text keeps what it shows.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text;
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
