using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Limit;
using Xunit;

// The game runs on its own thread and shares statics (Random, Keyboard) with the helper library.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Limit.Tests
{
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    /// <summary>
    /// One game per test run, as the program starts it (Engine.Run on its own thread), with the
    /// highscore stand-in on a free loopback port; tests act on the game's thread between frames.
    /// </summary>
    public class GameFixture : IDisposable
    {
        internal Engine Engine;
        public Form Form;
        readonly Thread thread;
        readonly Process server;

        public GameFixture()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // Sound files the game loads at start: two variants of one sound in a folder, and a
            // top-level name with capitals.
            Directory.CreateDirectory("Data/sounds/UI");
            foreach (var name in new[] { "Data/sounds/UI/Hit_1.xnb", "Data/sounds/UI/Hit_2.xnb", "Data/sounds/Boom.xnb" })
                File.WriteAllText(name, "");
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            server = Process.Start(new ProcessStartInfo("mono", "Highscores.exe " + port) { UseShellExecute = false, RedirectStandardOutput = true });
            server.StandardOutput.ReadLine();
            Environment.SetEnvironmentVariable("HIGHSCORE_URL", "http://127.0.0.1:" + port + "/");
            thread = StartGame();
        }

        /// <summary>
        /// Apart from the constructor, so that Engine's statics, the server's address among them,
        /// are read only once the address is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Thread StartGame()
        {
            var thread = new Thread(() => { Engine = new Engine(); Engine.Run(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            var until = DateTime.Now.AddSeconds(30);
            while (Form == null && DateTime.Now < until)
            {
                Thread.Sleep(50);
                if (Limit.Engine.font1 != null)
                    Form = Control.FromHandle(Engine.Window.Handle).FindForm();
            }
            On(() => { });
            return thread;
        }

        public void On(Action action) { Form.Invoke(action); }
        public T On<T>(Func<T> func) { return (T)Form.Invoke(func); }

        /// <summary>Raises the window's own key presses, as typing into it does.</summary>
        public void Type(string text)
        {
            var onKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            On(() => { foreach (char c in text) onKeyPress.Invoke(Form, new object[] { new KeyPressEventArgs(c) }); });
        }

        /// <summary>A new run with the ship at its start, still and at its default speed.</summary>
        internal Space NewRun()
        {
            var space = Engine.space;
            space.Reset();
            space.Player.position = new Microsoft.Xna.Framework.Vector2(100, 150);
            space.Player.Velocity = Microsoft.Xna.Framework.Vector2.Zero;
            space.Player.moveSpeed = .3f;
            return space;
        }

        public static object Get(object owner, string field)
        {
            var type = owner as Type ?? owner.GetType();
            return type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance).GetValue(owner is Type ? null : owner);
        }

        public static bool WaitFor(Func<bool> condition, int seconds = 10)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < until) Thread.Sleep(50);
            return condition();
        }

        /// <summary>The start job ends as a player ends it: typing quit and Enter ends Run.</summary>
        public void Dispose()
        {
            Type("quit\r");
            bool ended = thread.Join(TimeSpan.FromSeconds(10));
            server.Kill();
            if (!ended) throw new Exception("quit + Enter did not end Engine.Run()");
        }
    }
}
