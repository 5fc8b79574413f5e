// Stand-in for TextMesh Pro (namespace TMPro): not the package. Text and dropdown values, no drawing.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : Behaviour
    {
        public int value;
    }
}
