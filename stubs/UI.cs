// Stand-in for the Unity UI package (UnityEngine.UI): each control keeps its value; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1f;
        public Color color = Color.white;
    }

    public class Scrollbar : Behaviour
    {
        public float size;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Canvas : Behaviour
    {
    }
}
