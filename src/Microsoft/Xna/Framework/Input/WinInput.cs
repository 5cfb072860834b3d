#region Using Directives

using System;
using System.Windows.Forms;
using Microsoft.Xna.Framework;

using Keys = Microsoft.Xna.Framework.Input.Keys;

#endregion

namespace Microsoft.Xna.Framework.Input
{
    #region Event Handling Delegates

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public delegate void CharEnteredHandler(object sender, CharacterEventArgs e);

    #endregion

    /// <summary>
    /// Mouse Buttons which are supported by <see cref="MouseEventArgs"/>
    /// </summary>
    public enum MouseButton
    {
        None = 0,
        Left = 1,
        Right = 2,
        Middle = 3,
        X1 = 4,
        X2 = 5,
    }

    /// <summary>
    /// MouseKeys (mask)
    /// </summary>
    [Flags]
    public enum MouseKeys
    {
        LButton = 0x0001,
        RButton = 0x0002,
        Shift = 0x0004,
        Control = 0x0008,
        MButton = 0x0010,
        XButton1 = 0x0020,
        XButton2 = 0x0040
    }

    /// <summary>
    /// Provides XNA with a Windows PC mouse input driver.
    /// </summary>
    public partial class WinInput : Microsoft.Xna.Framework.GameComponent
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public WinInput(Game game)
            : base(game)
        {
            // This is subscribed in the constructor so that size changes are caught even before
            // Initialize runs.
            game.Window.ClientSizeChanged += Window_ClientSizeChanged;
            Keyboard.Implementation = new WinKeyboard();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes the mouse driver.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The key events are forwarded to the hook only when the platform reports native
            // horizontal wheel support.
            if (State.NativeSupportsHorzWheel)
            {
                base.Game.Window.KeyDown += MouseHook.Game_KeyDown;
                base.Game.Window.KeyUp += MouseHook.Game_KeyUp;
            }
            Game.Window.TextInput += Game_TextInput;
            MouseHook.MouseMove+=MouseHook_MouseMove;
            MouseHook.MouseDown += MouseHook_MouseDown;
            MouseHook.MouseUp += MouseHook_MouseUp;
            MouseHook.MouseWheel += MouseHook_MouseWheel;
            MouseHook.MouseHorzWheel += MouseHook_MouseHorzWheel;
            // This is called once by hand so the size-dependent state is correct before any resize
            // happens.
            Window_ClientSizeChanged(null, null);
        }

        #endregion
        
        #region Events

        #region Mouse

        /// <summary>
        /// Provides mouse movement information.
        /// </summary>
        public event MouseEventHandler MouseMove;

        public event MouseEventHandler MouseDown, MouseUp;

        #endregion

        #region Keyboard

        /// <summary>
        /// Provides keyboard input.
        /// </summary>
        public static event CharEnteredHandler CharEntered;

        #endregion

        #region Event Callers

        #region Mouse

        /// <summary>
        /// Calls the <see cref="MouseMove"/> event.
        /// </summary>
        protected void OnMouseMove(MouseEventArgs e)
        {
            // Moves that report (0,0), or the same position as the last move, are dropped. The
            // last position is still stored either way.
            if ((e.X != 0 || e.Y != 0) && (prevMoveX != e.X || prevMoveY != e.Y))
                if (MouseMove != null)
                    MouseMove(this, e);

            prevMoveX = e.X;
            prevMoveY = e.Y;
        }

        private int prevMoveX = 0, prevMoveY = 0;

        /// <summary>
        /// Calls the <see cref="MouseDown"/> event.
        /// </summary>
        protected void OnMouseDown(MouseEventArgs e)
        {
            if (MouseDown != null)
                MouseDown(this, e);
        }

        /// <summary>
        /// Calls the <see cref="MouseUp"/> event.
        /// </summary>
        protected void OnMouseUp(MouseEventArgs e)
        {
            if (MouseUp != null)
                MouseUp(this, e);
        }

        #endregion

        #region Keyboard

        /// <summary>
        /// Calls the <see cref="CharEntered"/> event.
        /// </summary>
        protected void OnCharEntered(CharacterEventArgs e)
        {
            if (CharEntered != null)
                CharEntered(this, e);
        }

        #endregion

        #endregion

        #endregion
        private void Game_TextInput(object sender, TextInputEventArgs e)
        {
            // The key code is passed through as lParam, but CharacterEventArgs does not keep it;
            // only the character is used.
            OnCharEntered(new CharacterEventArgs(e.Character, (int)e.Key));
        }
    }

    /// <summary>
    /// Provides data for keyboard key events.
    /// </summary>
    public class KeyEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Creates a new KeyEventArgs object.
        /// </summary>
        public KeyEventArgs(Keys key, bool extended)
        {
            _key = key;
        }

        #endregion

        #region Properties

        public bool Handled { get; set; }

        Keys _key;
        /// <summary>
        /// Gets the <see cref="Microsoft.Xna.Framework.Input.Keys">KeyCode</see>
        /// value for the key.
        /// </summary>
        public Keys KeyCode { get { return _key; } }

        #endregion
    }

    /// <summary>
    /// Supplies information about a MouseMove, MouseClick, MouseDoubleClick, or MouseWheel event.
    /// </summary>
    public class MouseEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Creates a new MouseEventArgs instance.
        /// </summary>
        public MouseEventArgs(MouseButton button, int x, int y, int delta)
        {
            _button = button;
            X = x;
            Y = y;
            Delta = delta;
        }

        #endregion

        #region Properties

        public int X { get; private set; }
        public int Y { get; private set; }

        /// <summary>
        /// The change in the position of the wheel during a wheel event
        /// </summary>
        public int Delta { get; private set; }

        /// <summary>
        /// Gets which mouse button(s) caused the event.
        /// </summary>
        /// <value>One of the values from the <see cref="MouseButton"/> enumeration.</value>
        public MouseButton Button
        {
            get { return _button; }
        }

        #region Fields

        private MouseButton _button;

        #endregion

        #endregion
    }

    /// <summary>
    /// Provides data for the <see cref="WinInput.CharEntered"/> event.
    /// </summary>
    public class CharacterEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Creates a new CharacterEventArgs instance.
        /// </summary>
        public CharacterEventArgs(char character, int lParam)
        {
            _character = character;
        }

        #endregion

        #region Properties

        char _character;
        /// <summary>
        /// Gets the character represented by the pressed key.
        /// </summary>
        public char Character
        {
            get { return _character; }
        }

        #endregion
    }
}
