// Part of the plain stand-in of the Unity engine: mouse, touch and key input, fed by the player between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }

    public struct Touch
    {
        public Touch(int fingerId, TouchPhase phase, Vector2 position, Vector2 deltaPosition = default(Vector2))
        {
            this.fingerId = fingerId; this.phase = phase; this.position = position; this.deltaPosition = deltaPosition;
        }
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
    }

    public sealed class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(),
            keysUp = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();
        static Touch[] touches = new Touch[0];
        static Vector3 mouse;

        // ------------------------------------------------ the player's side (not Unity API)

        /// <summary>Holds or releases a mouse button at a screen position; a change shows as Down/Up during the next frame.</summary>
        public static void SetMouse(bool isHeld, Vector3 position, int button = 0)
        {
            mouse = position;
            if (held[button] == isHeld) return;
            held[button] = isHeld;
            if (isHeld) down[button] = true; else up[button] = true;
        }

        /// <summary>The touches seen during the next frame only (call again each frame a touch lasts).</summary>
        public static void SetTouches(params Touch[] current) => touches = current ?? new Touch[0];

        /// <summary>Holds or releases a key; a change shows as KeyDown/KeyUp during the next frame.</summary>
        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld ? !keys.Add(key) : !keys.Remove(key)) return;
            (isHeld ? keysDown : keysUp).Add(key);
        }

        /// <summary>A key pressed for one frame: down during the next frame, up during the one after.</summary>
        public static void PressKey(KeyCode key) { SetKey(key, true); releaseNext.Add(key); }

        /// <summary>Called by Engine after each frame: clears the edges and the touches, releases pressed keys.</summary>
        public static void EndFrame()
        {
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
            keysDown.Clear(); keysUp.Clear();
            touches = new Touch[0];
            foreach (var k in releaseNext) SetKey(k, false);
            releaseNext.Clear();
        }

        // ------------------------------------------------ Unity API

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
    }
}
