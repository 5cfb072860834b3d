// Stand-in for the XNA framework's input (see README.md): the keyboard state comes from
// Keyboard.Implementation, which the program sets; no game pad is ever connected.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>Key values are the Windows virtual-key codes.</summary>
    public enum Keys
    {
        None = 0, Back = 8, Tab = 9, Enter = 13, Escape = 27, Space = 32,
        PageUp = 33, PageDown = 34, End = 35, Home = 36, Insert = 45, Delete = 46,
        Left = 37, Up = 38, Right = 39, Down = 40,
        D0 = 48, D1, D2, D3, D4, D5, D6, D7, D8, D9,
        A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1 = 112, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift = 160, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
    }

    /// <summary>Where Keyboard.GetState reads the keys that are held.</summary>
    public interface IKeyboard
    {
        KeyboardState GetState();
    }

    public static class Keyboard
    {
        public static IKeyboard Implementation { get; set; }

        public static KeyboardState GetState()
        {
            return Implementation == null ? new KeyboardState() : Implementation.GetState();
        }
    }

    public struct KeyboardState
    {
        readonly HashSet<Keys> keys;

        public KeyboardState(params Keys[] keys) { this.keys = new HashSet<Keys>(keys); }

        public bool IsKeyDown(Keys key) { return keys != null && keys.Contains(key); }
        public bool IsKeyUp(Keys key) { return !IsKeyDown(key); }
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left { get; internal set; }
    }

    public struct GamePadState
    {
        public GamePadThumbSticks ThumbSticks { get { return new GamePadThumbSticks(); } }
    }

    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex index) { return new GamePadState(); }
    }
}
