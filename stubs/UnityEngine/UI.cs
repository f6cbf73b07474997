// A plain stand-in for the Unity engine: the UI text, which only keeps what it shows.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
