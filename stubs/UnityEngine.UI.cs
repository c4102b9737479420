// Stand-in for Unity's UI module (UnityEngine.UI): the members that src/ calls.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
