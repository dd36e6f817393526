// Plain stand-in for the game engine's API: Input (mouse set by the host; no touches).
namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static bool _held, _wasHeld, _down, _up;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new System.ArgumentException("Index out of bounds.");

        public static bool GetMouseButton(int button) => button == 0 && _held;
        public static bool GetMouseButtonDown(int button) => button == 0 && _down;
        public static bool GetMouseButtonUp(int button) => button == 0 && _up;

        // Host: the left button state and pointer position; Down/Up show in the next Engine.Step.
        public static void SetMouse(bool held, Vector3 position)
        {
            _held = held;
            mousePosition = position;
        }

        internal static void BeginFrame()
        {
            _down = _held && !_wasHeld;
            _up = !_held && _wasHeld;
            _wasHeld = _held;
        }

        internal static void ResetInput()
        {
            _held = _wasHeld = _down = _up = false;
            mousePosition = Vector3.zero;
        }
    }
}
