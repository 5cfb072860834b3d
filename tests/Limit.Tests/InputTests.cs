/*
 * Drives the running game's window by calling its protected Control event methods through
 * reflection, then checks what the engine's input layer reports. Each test runs its body inside
 * game.On and shares one GameFixture with the rest of the "Game" collection. State such as
 * borderless fullscreen therefore carries from one test to the next, which is why the quadrant
 * test restores it. Keyboard checks read Keyboard.GetState, or Engine.keyPressed after
 * Engine.Tick. Mouse checks subscribe to the WinInput component, raise WinForms mouse events, and
 * unsubscribe again before leaving game.On.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using XnaMouseEventArgs = Microsoft.Xna.Framework.Input.MouseEventArgs;
using MouseEventHandler = Microsoft.Xna.Framework.Input.MouseEventHandler;

namespace Limit.Tests
{
    /// <summary>
    /// Tests in this collection run one at a time against the same window, so none of them overlaps
    /// another test's key or mouse events.
    /// </summary>
    [Collection("Game")]
    public class InputTests
    {
        readonly GameFixture game;

        public InputTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>Raises one of the window's own protected event callers, as the platform does.</summary>
        void Raise(string method, System.EventArgs e)
        {
            // MethodInfo.Invoke dispatches virtually, so an override on the form handles the event
            // just as it would for real input. A misspelled method name makes GetMethod return
            // null, and the test then fails with a NullReferenceException.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game.Form, new object[] { e });
        }

        /// <summary>
        /// The cast goes through int, so the XNA key and the WinForms key must share a numeric
        /// value; that holds for G and F10.
        /// </summary>
        void Key(string method, Keys key) { Raise(method, new System.Windows.Forms.KeyEventArgs((System.Windows.Forms.Keys)(int)key)); }

        /// <summary>
        /// Single fails the test if the engine holds no WinInput component, or more than one.
        /// </summary>
        WinInput Input { get { return game.Engine.Components.OfType<WinInput>().Single(); } }

        [Fact]
        public void A_key_held_in_the_window_shows_in_the_keyboard_state_until_released()
        {
            game.On(() =>
            {
                Key("OnKeyDown", Keys.G);
                Assert.True(Keyboard.GetState().IsKeyDown(Keys.G));
                Key("OnKeyUp", Keys.G);
                Assert.True(Keyboard.GetState().IsKeyUp(Keys.G));
            });
        }

        [Fact]
        public void F10_turns_borderless_fullscreen_off_and_on()
        {
            // A frame with F10 up, then one with it down: Screen's hotkey sees one press.
            void PressF10() { game.Engine.Tick(); Key("OnKeyDown", Keys.F10); game.Engine.Tick(); Assert.True(Engine.keyPressed(Keys.F10)); Key("OnKeyUp", Keys.F10); }
            game.On(() =>
            {
                // The first press expects fullscreen to go off, so the test assumes the shared
                // window starts in borderless fullscreen.
                PressF10();
                Assert.False(Screen.FullscreenBorderless);
                Assert.NotEqual(FormBorderStyle.None, game.Form.FormBorderStyle);
                Assert.Equal(new System.Drawing.Size(1280, 720), game.Form.ClientSize);

                PressF10();
                Assert.True(Screen.FullscreenBorderless);
                Assert.Equal(FormBorderStyle.None, game.Form.FormBorderStyle);
                // Fullscreen makes the client area exactly as large as the desktop resolution.
                Assert.Equal(new System.Drawing.Size(Screen.DesktopResolution.X, Screen.DesktopResolution.Y), game.Form.ClientSize);
            });
        }

        [Fact]
        public void Startup_arguments_clamp_the_size_and_put_the_window_in_a_quadrant()
        {
            game.On(() =>
            {
                var desktop = Screen.DesktopResolution;
                // The parameters ask for a width of 99999 and a height of 400 in quadrant 4. On a
                // 1920-wide desktop, the assertions below expect both the size and the position to
                // be (960, 200).
                new Screen.XnaComponent(game.Engine, Screen.GDM, 1280, 720, new[] { "W", "99999", "h", "400", "wpos", "4" });
                try
                {
                    Assert.Equal(new Tools.Point2(desktop.X / 2, 200), Screen.Size);
                    Assert.Equal(new Point(desktop.X / 2, 200), Screen.Position);
                    Assert.Equal(Screen.WindowStyle.Window, Screen.Style);
                    // A window placed by these arguments gets a fixed single border.
                    Assert.Equal(FormBorderStyle.FixedSingle, game.Form.FormBorderStyle);
                }
                finally { Screen.FullscreenBorderless = true; }
            });
        }

        [Fact]
        public void A_mouse_move_is_raised_once_and_repeats_or_the_origin_are_dropped()
        {
            var moves = new List<XnaMouseEventArgs>();
            MouseEventHandler handler = (s, e) => moves.Add(e);
            game.On(() =>
            {
                Input.MouseMove += handler;
                // Two moves go to (17, 23) and one to the origin, but only the first should
                // produce an event.
                foreach (var p in new[] { new Point(17, 23), new Point(17, 23), new Point(0, 0) })
                    Raise("OnMouseMove", new System.Windows.Forms.MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
                // Unsubscribing inside the same game.On keeps this list from collecting events
                // raised by later tests on the shared window.
                Input.MouseMove -= handler;
            });
            var move = Assert.Single(moves);
            Assert.Equal(new Point(17, 23), new Point(move.X, move.Y));
        }

        [Theory]
        [InlineData(MouseButtons.Left, MouseButton.Left)]
        [InlineData(MouseButtons.Right, MouseButton.Right)]
        [InlineData(MouseButtons.Middle, MouseButton.Middle)]
        public void A_button_press_raises_MouseDown_with_its_button(MouseButtons pressed, MouseButton expected)
        {
            var downs = new List<MouseButton>();
            MouseEventHandler handler = (s, e) => downs.Add(e.Button);
            game.On(() =>
            {
                Input.MouseDown += handler;
                // Each case presses one WinForms button at (40, 50), and the down event must carry
                // the matching XNA MouseButton.
                Raise("OnMouseDown", new System.Windows.Forms.MouseEventArgs(pressed, 1, 40, 50, 0));
                Raise("OnMouseUp", new System.Windows.Forms.MouseEventArgs(pressed, 1, 40, 50, 0));
                Input.MouseDown -= handler;
            });
            Assert.Equal(expected, Assert.Single(downs));
        }
    }
}
