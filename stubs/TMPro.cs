// Stand-in for the TextMesh Pro package: a text component that keeps its text; nothing is drawn.
namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
