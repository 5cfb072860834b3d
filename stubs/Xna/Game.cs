// Stand-in for the XNA framework's game loop (see README.md): the window is a real Windows Forms
// form, a timer on its message loop calls Update and Draw at a fixed step; only what Limit calls.
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One, Two, Three, Four }

    /// <summary>
    /// Empty in this stub, unlike XNA, where GameTime carries elapsed and total time; one instance
    /// is passed to every step.
    /// </summary>
    public class GameTime
    {
    }

    public class InputKeyEventArgs : EventArgs
    {
        public InputKeyEventArgs(Keys key) { Key = key; }
        public Keys Key { get; private set; }
    }

    public class TextInputEventArgs : EventArgs
    {
        public TextInputEventArgs(char character, Keys key) { Character = character; Key = key; }
        public char Character { get; private set; }
        public Keys Key { get; private set; }
    }

    /// <summary>The game's window: a Windows Forms form whose events are passed on in XNA's terms.</summary>
    public class GameWindow
    {
        internal readonly Form Form = new Form { Text = "Limit", KeyPreview = true };

        public event EventHandler<EventArgs> ClientSizeChanged;
        public event EventHandler<TextInputEventArgs> TextInput;
        public event EventHandler<InputKeyEventArgs> KeyDown, KeyUp;

        internal GameWindow()
        {
            Form.ClientSizeChanged += (s, e) => { if (ClientSizeChanged != null) ClientSizeChanged(this, EventArgs.Empty); };
            Form.KeyPress += (s, e) => { if (TextInput != null) TextInput(this, new TextInputEventArgs(e.KeyChar, Keys.None)); };
            Form.KeyDown += (s, e) => { if (KeyDown != null) KeyDown(this, new InputKeyEventArgs(ToKeys(e.KeyCode))); };
            Form.KeyUp += (s, e) => { if (KeyUp != null) KeyUp(this, new InputKeyEventArgs(ToKeys(e.KeyCode))); };
        }

        /// <summary>XNA's key values are the Windows virtual-key codes, but for the unsided modifiers.</summary>
        static Keys ToKeys(System.Windows.Forms.Keys key)
        {
            switch (key)
            {
                case System.Windows.Forms.Keys.ShiftKey: return Keys.LeftShift;
                case System.Windows.Forms.Keys.ControlKey: return Keys.LeftControl;
                case System.Windows.Forms.Keys.Menu: return Keys.LeftAlt;
                default: return (Keys)(int)key;
            }
        }

        public IntPtr Handle { get { return Form.Handle; } }

        public bool AllowUserResizing
        {
            get { return Form.FormBorderStyle == FormBorderStyle.Sizable; }
            set { Form.FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle; }
        }

        public Rectangle ClientBounds
        {
            get
            {
                var c = Form.RectangleToScreen(Form.ClientRectangle);
                return new Rectangle(c.X, c.Y, c.Width, c.Height);
            }
        }
    }

    public interface IGameComponent
    {
        void Initialize();
    }

    public class GameComponent : IGameComponent, IDisposable
    {
        public GameComponent(Game game) { Game = game; }

        public Game Game { get; private set; }

        public virtual void Initialize() { }
        public virtual void Update(GameTime gameTime) { }
        /// <summary>
        /// Does nothing in this stub, unlike XNA, where disposing a component raises its Disposed
        /// event.
        /// </summary>
        public void Dispose() { }
    }

    public class DrawableGameComponent : GameComponent
    {
        public DrawableGameComponent(Game game) : base(game) { }

        public override void Initialize()
        {
            base.Initialize();
            LoadContent();
        }

        protected virtual void LoadContent() { }
        public virtual void Draw(GameTime gameTime) { }
    }

    public class GameComponentCollection : Collection<IGameComponent> { }

    public class Game : IDisposable
    {
        readonly Timer timer = new Timer();
        readonly GameTime time = new GameTime();
        bool initialized;

        public Game()
        {
            Window = new GameWindow();
            Components = new GameComponentCollection();
            Content = new ContentManager();
            timer.Tick += (s, e) => Tick();
        }

        public GameWindow Window { get; private set; }
        public GameComponentCollection Components { get; private set; }
        public ContentManager Content { get; private set; }
        public GraphicsDevice GraphicsDevice { get { return graphics == null ? null : graphics.GraphicsDevice; } }
        public bool IsMouseVisible { get; set; }

        internal GraphicsDeviceManager graphics;

        protected virtual void Initialize()
        {
            // Components added while others initialize are initialized too.
            for (int i = 0; i < Components.Count; i++)
                Components[i].Initialize();
            initialized = true;
            LoadContent();
        }

        protected virtual void LoadContent() { }

        protected virtual void Update(GameTime gameTime)
        {
            // Every component is updated in list order in this stub; XNA skips disabled components
            // and follows UpdateOrder, and Draw likewise ignores Visible and DrawOrder.
            for (int i = 0; i < Components.Count; i++)
            {
                var c = Components[i] as GameComponent;
                if (c != null) c.Update(gameTime);
            }
        }

        protected virtual void Draw(GameTime gameTime)
        {
            for (int i = 0; i < Components.Count; i++)
            {
                var c = Components[i] as DrawableGameComponent;
                if (c != null) c.Draw(gameTime);
            }
        }

        /// <summary>One fixed step: Update, then Draw.</summary>
        public void Tick()
        {
            Update(time);
            if (!Window.Form.IsDisposed) Draw(time);
        }

        /// <summary>Initializes the game, then runs the window's message loop until Exit.</summary>
        public void Run()
        {
            if (!initialized) Initialize();
            timer.Interval = 16; // about 60 steps a second
            timer.Start();
            Application.Run(Window.Form);
            timer.Stop();
        }

        public void Exit()
        {
            timer.Stop();
            Window.Form.Close();
        }

        public void Dispose()
        {
            timer.Dispose();
            Window.Form.Dispose();
        }
    }

    public class GraphicsDeviceManager
    {
        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
            game.graphics = this;
            // The device exists as soon as the manager is built in this stub, while XNA creates it
            // only when the game starts running.
            GraphicsDevice = new GraphicsDevice();
        }

        readonly Game game;
        System.Drawing.Rectangle windowedBounds;

        public GraphicsDevice GraphicsDevice { get; private set; }
        public int PreferredBackBufferWidth { get; set; } = 800;
        public int PreferredBackBufferHeight { get; set; } = 480;
        public bool SynchronizeWithVerticalRetrace { get; set; }
        public bool IsFullScreen { get; private set; }

        /// <summary>Sizes the window's client area to the preferred back buffer.</summary>
        public void ApplyChanges()
        {
            if (!IsFullScreen)
                game.Window.Form.ClientSize = new System.Drawing.Size(PreferredBackBufferWidth, PreferredBackBufferHeight);
            GraphicsDevice.PresentationParameters.BackBufferWidth = PreferredBackBufferWidth;
            GraphicsDevice.PresentationParameters.BackBufferHeight = PreferredBackBufferHeight;
            GraphicsDevice.Viewport = new Viewport(0, 0, PreferredBackBufferWidth, PreferredBackBufferHeight);
        }

        /// <summary>Makes the window cover the whole screen, or gives it back its place.</summary>
        public void ToggleFullScreen()
        {
            var form = game.Window.Form;
            IsFullScreen = !IsFullScreen;
            if (IsFullScreen)
            {
                windowedBounds = form.Bounds;
                // Only the form's bounds change in this stub; XNA switches the display into
                // full-screen mode.
                form.Bounds = Screen.PrimaryScreen.Bounds;
            }
            else
                form.Bounds = windowedBounds;
        }
    }
}
