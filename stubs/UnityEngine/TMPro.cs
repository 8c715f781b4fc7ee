// Stand-in for TextMeshPro's TMP_Text and TextMeshProUGUI, written from the calls in src/.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Text : MonoBehaviour
    {
        public string text;

        protected internal override string ScreenContent() => string.IsNullOrEmpty(text) ? null : text;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
