// Stand-in for Unity's UI module (stubs/UnityEngine): the navigation members this code base calls.
namespace UnityEngine.UI
{
    public class Selectable
    {
    }

    public struct Navigation
    {
        public enum Mode { None, Explicit }

        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
    }
}
