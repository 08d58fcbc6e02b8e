// Stand-in for Unity's UI package (namespace UnityEngine.UI): the components' state, nothing drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite, pressedSprite, disabledSprite;

        public override string ToString() => $"highlighted {highlightedSprite} pressed {pressedSprite} disabled {disabledSprite}";
    }

    public class Button : Behaviour
    {
        public SpriteState spriteState;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
