// Stand-in for TextMeshPro (TMPro): a UI text holding its text, font size and color.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
        public float fontSize = 36;
        public override string ToString() => $"Text '{text.Replace("\n", "\\n")}' size {fontSize:0.#} {color}";
    }
}
