#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

#endregion

namespace Microsoft.Xna.Framework.Input
{
    public partial class WinInput
    {
        #region Platform

        /// <summary>
        /// What the platform's input gives.
        /// </summary>
        private static class State
        {
            // Mono's Windows Forms gives no horizontal wheel: X buttons 6 and 7 raise nothing (tried).
            public static bool NativeSupportsHorzWheel { get { return false; } }
        }

        #endregion

        #region Hook Handlers

        private bool hooked;

        /// <summary>
        /// Hooks the game window the first time it is called; nothing in WinInput depends on the size.
        /// </summary>
        private void Window_ClientSizeChanged(object sender, EventArgs e)
        {
            if (hooked)
                return;
            hooked = true;

            MouseHook.Hook(Game.Window);
            // Initialize forwards the window's keys to the hook only with native horizontal wheel
            // support; without it they are hooked here, so the keyboard sees them either way.
            if (!State.NativeSupportsHorzWheel)
            {
                Game.Window.KeyDown += MouseHook.Game_KeyDown;
                Game.Window.KeyUp += MouseHook.Game_KeyUp;
            }
        }

        private void MouseHook_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(e);
        }

        private void MouseHook_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        private void MouseHook_MouseUp(object sender, MouseEventArgs e)
        {
            OnMouseUp(e);
        }

        // WinInput raises no wheel events of its own, so the wheel is heard and dropped.
        private void MouseHook_MouseWheel(object sender, MouseEventArgs e)
        {
        }

        private void MouseHook_MouseHorzWheel(object sender, MouseEventArgs e)
        {
        }

        #endregion
    }

    /// <summary>
    /// Passes the mouse and key events of the game window's form on to <see cref="WinInput"/>.
    /// </summary>
    public static class MouseHook
    {
        #region Events

        public static event MouseEventHandler MouseMove, MouseDown, MouseUp, MouseWheel;

        /// <summary>
        /// Never raised: Mono's Windows Forms gives no horizontal wheel, so no handler is kept.
        /// </summary>
        public static event MouseEventHandler MouseHorzWheel { add { } remove { } }

        #endregion

        #region Hooking

        /// <summary>
        /// Raises the hook's mouse events from the mouse events of the window's form.
        /// </summary>
        public static void Hook(GameWindow window)
        {
            Control form = Control.FromHandle(window.Handle);
            form.MouseMove += (sender, e) => Raise(MouseMove, sender, e);
            form.MouseDown += (sender, e) => Raise(MouseDown, sender, e);
            form.MouseUp += (sender, e) => Raise(MouseUp, sender, e);
            form.MouseWheel += (sender, e) => Raise(MouseWheel, sender, e);
        }

        private static void Raise(MouseEventHandler handler, object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (handler != null)
                handler(sender, new MouseEventArgs(ToButton(e.Button), e.X, e.Y, e.Delta));
        }

        private static MouseButton ToButton(MouseButtons button)
        {
            switch (button)
            {
                case MouseButtons.Left: return MouseButton.Left;
                case MouseButtons.Right: return MouseButton.Right;
                case MouseButtons.Middle: return MouseButton.Middle;
                case MouseButtons.XButton1: return MouseButton.X1;
                case MouseButtons.XButton2: return MouseButton.X2;
                default: return MouseButton.None;
            }
        }

        #endregion

        #region Keyboard

        /// <summary>
        /// Handles <see cref="GameWindow.KeyDown"/>: the key is held.
        /// </summary>
        public static void Game_KeyDown(object sender, InputKeyEventArgs e)
        {
            WinKeyboard.Held.Add(e.Key);
        }

        /// <summary>
        /// Handles <see cref="GameWindow.KeyUp"/>: the key is released.
        /// </summary>
        public static void Game_KeyUp(object sender, InputKeyEventArgs e)
        {
            WinKeyboard.Held.Remove(e.Key);
        }

        #endregion
    }

    /// <summary>
    /// Provides <see cref="Keyboard"/> with the keys held in the game window.
    /// </summary>
    public class WinKeyboard : IKeyboard
    {
        #region Fields

        // Kept by MouseHook, which like the game window is one per program.
        internal static readonly HashSet<Keys> Held = new HashSet<Keys>();

        #endregion

        #region Methods

        /// <summary>
        /// Gets the keys held now.
        /// </summary>
        public KeyboardState GetState()
        {
            return new KeyboardState(Held.ToArray());
        }

        #endregion
    }
}
