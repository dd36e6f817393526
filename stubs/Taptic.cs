// Plain stand-in for the haptic-feedback plug-in: no vibration, it only counts the calls.
namespace TapticPlugin
{
    public enum ImpactFeedback { Light, Medium, Heavy }

    public static class TapticManager
    {
        public static int count;
        public static void Impact(ImpactFeedback feedback) { count++; }
    }
}
