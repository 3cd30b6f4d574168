// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI: a UI graphic that holds a text.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
    }
}
