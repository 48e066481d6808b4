// Stand-in for Fingers' GestureRecognizer and GestureTouch: the types the gesture delegates name; no gesture is recognized here.
namespace DigitalRubyShared
{
    public class GestureRecognizer
    {
    }

    public struct GestureTouch
    {
    }
}
