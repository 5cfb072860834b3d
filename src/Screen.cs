/*
 * Static hub for window and resolution state in an XNA game on Windows. XnaComponent is the entry
 * point: its constructor stores the GraphicsDeviceManager and game window, finds the WinForms form
 * behind the window, and applies command-line arguments or else the default resolution. Its Update
 * polls the fullscreen hotkeys each frame and reapplies changes when the back buffer drifts from
 * the preferred size. Properties read and set size, position and style through the device manager
 * and the form. DrawRenderTarget scales a fixed-resolution render target into the window.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

public static class Screen
{
    #region fields

    /// <summary>
    /// Keyboard states from the previous and current compUpdate, compared so that a key press is
    /// detected once rather than on every frame it is held.
    /// </summary>
    private static KeyboardState lastKey;
    private static KeyboardState curKey;

    public static OnResolutionChangeEvent OnResolutionChange;
    private static System.Windows.Forms.Form form;
    public static bool EnableHotkeys = true;
    public static Keys HotkeyFullscreen = Keys.F11;
    public static Keys HotkeyFullscreenBorderless = Keys.F10;

    private static Point position;
    private static WindowStyle windowStyle = WindowStyle.Window;

    private static bool resolutionSet = false;
    private static Tools.Point2 lastCustomPosition;

    #endregion

    #region XNA access

    public class XnaComponent : GameComponent
    {
        /// <summary>
        /// These defaults match the 1280x720 size applied when no arguments set a resolution.
        /// </summary>
        public XnaComponent(Game game, GraphicsDeviceManager gdm, int defaultResolutionX=1280, int defaultResolutionY=720, string[] startupArguments = null, bool enableHotkeys=true, bool vsync=false, bool useRenderTarget=false) : base(game)
        {
            Screen.compConstructor(game.Window, gdm, defaultResolutionX, defaultResolutionY, startupArguments, enableHotkeys, vsync);
        }

        public override void Update(GameTime gameTime)
        {
            Screen.compUpdate();
            base.Update(gameTime);
        }
    }

    private static GraphicsDeviceManager gdm;
    public static GraphicsDeviceManager GDM { get { return gdm; } private set { gdm = value; } }

    private static GameWindow window;
    public static GameWindow Window { get { return window; } private set { window = value; } }

    private static bool focused;
    public static bool Focused { get { return focused; } private set { focused = value; } }

    private static void compConstructor(GameWindow window, GraphicsDeviceManager gdm, int defaultResolutionX = 1280, int defaultResolutionY = 720, string[] startupArguments = null, bool enableHotkeys = true, bool vsync = false)
    {
        GDM = gdm;
        Window = window;
        EnableHotkeys = enableHotkeys;
        if (window != null)
        {
            // The form is found from the native window handle so that border style, location and
            // focus can be controlled through WinForms.
            form = System.Windows.Forms.Control.FromHandle(Window.Handle).FindForm();
            form.SizeChanged += new EventHandler(formSizeChanged);
        }

        gdm.SynchronizeWithVerticalRetrace = vsync;

        DefaultResolution = new Point(defaultResolutionX, defaultResolutionY);
        DefaultResolutionAspect = (float)defaultResolutionX / defaultResolutionY;

        // readArguments may call SetResolution, which marks resolutionSet; the default size is
        // applied only if it did not. GDM must already be assigned here, because SetResolution
        // does nothing without it.
        readArguments(startupArguments);
        if (!resolutionSet) SetResolution(defaultResolutionX, defaultResolutionY);
    }

    private static void compUpdate()
    {
        if (form != null) Focused = form.Focused;

        // hotkeys
        if (EnableHotkeys)
        {
            curKey = Keyboard.GetState();
            if (keyCheck(HotkeyFullscreen)) FullscreenToggle();
            if (keyCheck(HotkeyFullscreenBorderless)) FullscreenBorderlessToggle();
            // lastKey advances only while hotkeys are enabled.
            lastKey = curKey;
        }

        // make sure resolution doesnt go out of sync, for some reason the window is able to get resized without GDM acknowledging it
        if (GDM.GraphicsDevice.PresentationParameters.BackBufferWidth != Width || GDM.GraphicsDevice.PresentationParameters.BackBufferHeight != Height) GDM.ApplyChanges();
    }

    private static void formSizeChanged(object sender, EventArgs e)
    {
    }

    private static bool keyCheck(Keys key)
    {
        // True only on the frame the key goes from up to down. Setting a hotkey to Keys.None
        // disables it.
        return key != Keys.None && lastKey.IsKeyUp(key) && curKey.IsKeyDown(key);
    }
    
    #endregion

    #region properties
    /// <summary>
    /// Without a device manager, this returns a viewport of the default resolution.
    /// </summary>
    public static Viewport Viewport { get { return (GDM != null ? GDM.GraphicsDevice.Viewport : new Viewport(0, 0, Right, Bottom)); } }

    public static int Top { get { return 0; } }
    public static int Left { get { return 0; } }
    public static int Bottom { get { return Height; } }
    public static int Right { get { return Width; } }
    /// <summary>
    /// Width and Height report the preferred back buffer size, falling back to DefaultResolution
    /// before a device manager is set.
    /// </summary>
    public static int Width { get { return (GDM == null ? DefaultResolution.X : GDM.PreferredBackBufferWidth); } }
    public static int Height { get { return (GDM == null ? DefaultResolution.Y : GDM.PreferredBackBufferHeight); } }

    public static Tools.Point2 Size { get { return new Tools.Point2(Width, Height); } }
    public static Tools.Point2 Center { get { return (Tools.Point2)(new Point(Screen.Width / 2, Screen.Height / 2)); } }
    public static float AspectRatio { get { return (float)Width / Height; } }

    public static Point DefaultResolution { get; set; }
    public static float DefaultResolutionAspect { get; private set; }
    public static Tools.Point2 DesktopResolution { get { return new Tools.Point2(System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width, System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height); } }

    public static int X { get { return form.Location.X; } set { Position = new Point(value, Y); } }
    public static int Y { get { return form.Location.Y; } set { Position = new Point(X, value); } }

    public static Point Position
    {
        get
        {
            return new Point(form.Location.X, form.Location.Y);
        }
        set
        {
            // The value is kept in the position field even when there is no form to move.
            position = value;
            if (form != null) form.Location = new System.Drawing.Point(value.X, value.Y);
        }
    }

    public static WindowStyle Style
    {
        get
        {
            return windowStyle;
        }
        set
        {
            windowStyle = value;

            // Exclusive fullscreen is left before the border changes and entered only afterwards,
            // so the form is restyled while windowed.
            if (windowStyle != WindowStyle.FullScreen) Fullscreen = false;
            if (windowStyle == WindowStyle.Borderless)
            {
                if (form != null)
                {
                    form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                    // Borderless mode pins the window to the desktop origin.
                    Position = Point.Zero;
                }
            }
            else
            {
                if (form != null) form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            }
            if (windowStyle == WindowStyle.FullScreen) Fullscreen = true;
        }
    }

    public static void DrawRenderTarget(RenderTarget2D target, SpriteBatch sb)
    {
        sb.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
        // xFactor and yFactor compare the client area with DefaultResolution. The smaller one
        // decides whether the bars go above and below, or left and right.
        float xFactor = (float)Screen.Window.ClientBounds.Width / DefaultResolution.X;
        float yFactor = (float)Screen.Window.ClientBounds.Height / DefaultResolution.Y;

        float width = Window.ClientBounds.Width;
        float height = Window.ClientBounds.Height;
        float windowAspect = height / width;

        if (xFactor < yFactor)
        {
            // Example: a 1280x720 default in a 1280x1024 window with Height 1024 gives
            // windowAspect 0.8 and newHeight 1024 / 0.8 / 1.778 = 720, drawn at y 152 with bars
            // above and below.
            int newHeight = (int)(Height / windowAspect / DefaultResolutionAspect);
            sb.Draw(target, new Microsoft.Xna.Framework.Rectangle(0, Height / 2 - newHeight / 2, Width, newHeight), Color.White);
        }
        else
        {
            // Example: a 1280x720 default in a 1920x720 window gives windowAspect 0.375 and
            // newWidth 1920 * 0.375 * 1.778 = 1280, centred at x 320.
            int newWidth = (int)(Width * windowAspect * DefaultResolutionAspect);
            sb.Draw(target, new Microsoft.Xna.Framework.Rectangle(Width / 2 - newWidth / 2, 0, newWidth, Height), Color.White);
        }

        sb.End();
    }

    #endregion

    #region resolution

    public delegate void OnResolutionChangeEvent(Tools.Point2 resolution);

    public static void SetResolution(Tools.Point2 size) { SetResolution(size.X, size.Y); }
    public static void SetResolution(int width, int height)
    {
        if (GDM == null) return;
        // resolutionSet is marked before the equality check, so a call asking for the current size
        // still counts as set.
        resolutionSet = true;

        if (Height == height && Width == width) return;

        GDM.PreferredBackBufferWidth = width;
        GDM.PreferredBackBufferHeight = height;

        GDM.ApplyChanges();

        // Listeners receive the new size only when it actually changed and was applied.
        if (OnResolutionChange != null) OnResolutionChange(Size);
    }

    #endregion

    #region fullscreen
    /// <summary>
    /// The setter toggles only when the requested state differs, since ToggleFullScreen flips the
    /// state rather than setting it.
    /// </summary>
    public static bool Fullscreen { get { return GDM.IsFullScreen; } set { if (value != GDM.IsFullScreen) FullscreenToggle(); } }
    public static bool FullscreenBorderless
    {
        get
        {
            return isBorderlessFullscreen();
        }

        set
        {
            if (value != isBorderlessFullscreen())
            {
                // Turning borderless on first switches style, which leaves exclusive fullscreen
                // and strips the border, and then sizes the back buffer to the primary monitor.
                // Turning it off restores a resizable bordered window at DefaultResolution.
                if (value)
                {
                    Screen.Style = WindowStyle.Borderless;
                    Screen.SetResolution(Screen.DesktopResolution);
                }
                else
                {
                    Screen.Style = WindowStyle.Window;
                    Screen.Window.AllowUserResizing = true;
                    Screen.SetResolution((Tools.Point2)DefaultResolution);
                }
            }
        }
    }

    public static void FullscreenToggle()
    {
        GDM.ToggleFullScreen();
    }

    public static void FullscreenBorderlessToggle()
    {
        Screen.FullscreenBorderless = !Screen.FullscreenBorderless;
    }

    #endregion

    #region other stuff
    public enum WindowStyle
    {
        Window,
        Borderless,
        FullScreen
    }

    private static bool isBorderlessFullscreen()
    {
        // Borderless fullscreen is inferred, not stored: the back buffer equals the primary
        // monitor size, exclusive fullscreen is off and the form has no border.
        return (Width == DesktopResolution.X && Height == DesktopResolution.Y && !Screen.Fullscreen && form.FormBorderStyle == System.Windows.Forms.FormBorderStyle.None);
    }
    #endregion

    #region startup args

    private static void readArguments(string[] startupArgs)
    {
        // This local shadows the windowStyle field and defaults to Window, so Style is reset to
        // Window when no style argument is given.
        WindowStyle windowStyle = WindowStyle.Window;
        int windowPosition = 0;
        int width = -1;
        int height = -1;

        if (startupArgs != null)
        {
            for (int i = 0; i < startupArgs.Length; i++)
            {
                // Keywords match case-insensitively. The numbers after a keyword are also visited
                // but match nothing, and later arguments override earlier ones.
                string arg = startupArgs[i].ToLower();

                if (arg == "window" || arg == "win") windowStyle = WindowStyle.Window;
                else if (arg == "fullscreen" || arg == "fs") windowStyle = WindowStyle.FullScreen;
                else if (arg == "borderless" || arg == "bw" || arg == "borderlesswindow" || arg == "borderless") windowStyle = WindowStyle.Borderless;

                else if ((arg == "w" || arg == "width") && i + 1 < startupArgs.Length && int.TryParse(startupArgs[i + 1], out int argWidth)) width = argWidth;
                else if ((arg == "h" || arg == "height") && i + 1 < startupArgs.Length && int.TryParse(startupArgs[i + 1], out int argHeight)) height = argHeight;
                else if ((arg == "res" || arg == "resolution") && i + 2 < startupArgs.Length && int.TryParse(startupArgs[i + 1], out int argResWidth) && int.TryParse(startupArgs[i + 2], out int argResHeight)) { width = argResWidth; height = argResHeight; }

                else if ((arg == "wpos" || arg == "windowposition") && i + 1 < startupArgs.Length && int.TryParse(startupArgs[i + 1], out int wpos)) windowPosition = wpos;
            }
        }

        // Sizes are clamped to the primary monitor; an unset size stays -1.
        if (width > DesktopResolution.X) width = DesktopResolution.X;
        if (height > DesktopResolution.Y) height = DesktopResolution.Y;

        Tools.Point2 pos = new Tools.Point2(0, 0);

        if (windowPosition > 0)
        {
            // 5 and 6 are used for laptop with dual monitors, 5 = secret monitor, 6 = main monitor
            if (windowPosition == 5)
            {
                width = 1920;
                height = 1200;
                pos = new Tools.Point2(2560, 0);
            }
            else if (windowPosition == 6)
            {
                width = 1920;
                height = 1200;
                pos = new Tools.Point2(600, 340);
            }
            else
            {
                // Positions 1 to 4 halve the size and place the window in a quadrant of that size:
                // 1920x1080 with position 4 becomes 960x540 at (960, 540). With no size given, -1
                // / 2 is 0, so no resolution is set and the window stays at the origin.
                width /= 2;
                height /= 2;
                switch (windowPosition)
                {
                    case 2: pos += new Tools.Point2(width, 0); break;
                    case 3: pos += new Tools.Point2(0, height); break;
                    case 4: pos += new Tools.Point2(width, height); break;
                }
            }
        }

        // Position and Style are always applied, even with no arguments, which places the window
        // at the origin in Window style by default.
        if (width > 0 && height > 0) SetResolution(width, height);
        Position = (Point)pos;
        Style = windowStyle;
    }
    #endregion
}
