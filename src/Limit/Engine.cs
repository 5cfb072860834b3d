/*
 * Runs the game loop around a Space object. Update reads the keyboard and steps the camera and the
 * space. Draw paints the world and then the text overlay into a fixed 512x288 render target, which
 * is then handed to Screen.DrawRenderTarget. Typed characters build a command line that is passed
 * to space.Player.Command on Enter. Two background workers poll the static flags fetchScore and
 * submitScore every 150 ms to read or send highscores over HTTP, and they leave their results in
 * strings that Draw shows on the menu.
 */
#define METROGAMESHOW


using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Tools;
using Microsoft.Xna.Framework.Input;
using System.Timers;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Threading;


namespace Limit
{
    enum GameState
    {
        Menu,
        Game,
    }

	class Engine : Game
	{
        /// <summary>
        /// Single shared generator, so every caller draws from one random sequence.
        /// </summary>
        public static Random Rnd = new Random();

        /// <summary>
        /// Every frame is drawn at this size, so all overlay coordinates in Draw are in these
        /// units; for example GameRes.Y - 50 is 238.
        /// </summary>
        public static Point2 GameRes = new Point2(512, 288);

        /// <summary>
        /// Draw shows the menu overlay while this is Menu, and the score and speed line otherwise.
        /// </summary>
        public static GameState State = GameState.Menu;

        // RESOURCES & INFRASTRUCTURE
		public static Texture2D texSheet1;
        public static Texture2D logo;

        
        /// <summary>
        /// Set in the constructor to the instance being built, so static code can reach the running
        /// game.
        /// </summary>
        public static Engine S;
		GraphicsDeviceManager gdm;
		public static GraphicsDevice gd;
		SpriteBatch sb;
        RenderTarget2D rendertarget;
        /// <summary>
        /// Default server base; the query strings built below are appended straight after it, so it
        /// has to end with a slash.
        /// </summary>
        const string highscoreUrl = "http://scores.example/highscores/";
		const string gamename = "typerlimit";
        // The server's base URL can be pointed elsewhere with the HIGHSCORE_URL environment variable.
        static readonly string highscoreBase = Environment.GetEnvironmentVariable("HIGHSCORE_URL") ?? highscoreUrl;

        // CAMERA
        public static Tools.SimpleCamera2D Cam;
        bool camFollow = true;

        public Space space;

        public static SpriteFont font1, font2;

        /// <summary>
        /// S is assigned before anything else so that the static reference is valid as soon as the
        /// game object exists.
        /// </summary>
        public Engine()
		{
            S = this;
			gdm = new GraphicsDeviceManager(this);
			Content.RootDirectory = "Data";
		}

		protected override void Initialize()
		{
			gd = gdm.GraphicsDevice;
			sb = new SpriteBatch(GraphicsDevice);

            Components.Add(new Screen.XnaComponent(this, gdm, 1280, 720, null, true, false, false));
            Components.Add(new WinInput(this));
            Components.Add(new Audio.XnaInstance(this, Content, "sounds"));

            Cam = new SimpleCamera2D(Screen.Size, Screen.DefaultResolution);
            Cam.Position = Cam.ScreenCenter;

            // The render target is created at GameRes, not at the window size, so the scene keeps
            // a fixed pixel resolution.
            rendertarget = new RenderTarget2D(gd, GameRes.X, GameRes.Y);

			base.Window.AllowUserResizing = true;
			base.IsMouseVisible = true;

            space = new Space();

            State = GameState.Menu;

            // Typed characters arrive through the static CharEntered event, which WinInput raises
            // from the window's TextInput.
            WinInput.CharEntered += charEntered;

            Screen.Position = Screen.DesktopResolution / 2 - Screen.Size / 2;

            Screen.FullscreenBorderless = true;

            Enemy.LoadWords();

            // updHighscores never returns; because fetchScore starts true, the first fetch starts
            // right away.
            fetchWorker = new BackgroundWorker();
            fetchWorker.DoWork += updHighscores;
            fetchWorker.RunWorkerAsync();

            // submitHighscores also loops forever and does nothing until submitScore is set.
            submitWorker = new BackgroundWorker();
            submitWorker.DoWork += submitHighscores;
            submitWorker.RunWorkerAsync();
            
			base.Initialize();
		}

        /// <summary>
        /// The command line currently being typed; Draw shows it centred above the bottom edge.
        /// </summary>
        public static string textInput = "";
        static string cmdEnteredText = "";
        /// <summary>
        /// Set by DrawCommandEntered along with the text; green marks a valid command and pink an
        /// invalid one.
        /// </summary>
        static Color cmdEnteredColor;
        /// <summary>
        /// Frame counter for the fade of the last entered command; Draw advances it and stops
        /// drawing at 75.
        /// </summary>
        static int cmdEnteredTime;

        /// <summary>
        /// Enter sends the line and clears it, Backspace drops the last character, and any other
        /// character is appended. For example, typing "up" then Enter calls Command("up") and
        /// leaves textInput empty.
        /// </summary>
        void charEntered(object sender, CharacterEventArgs e)
        {
            if (e.Character == '\r')
            {
                if(space != null)
                    space.Player.Command(textInput);
             
                textInput = "";
                
                camFollow = true;
            }
            else if (e.Character == '\b') // Backspace
            {
                if(textInput.Length > 0)
                    textInput = textInput.Substring(0, textInput.Length - 1);
            }
            else
            {
                // Characters the font cannot draw are dropped, because MeasureString and
                // DrawString on them could throw later in Draw.
                if (font1.Characters.Contains(e.Character))
                    textInput += e.Character;
            }
        }

		/// <summary>
		/// Fonts and textures are loaded before space.Load, and space already exists because
		/// Initialize created it.
		/// </summary>
		protected override void LoadContent()
		{
			sb = new SpriteBatch(GraphicsDevice);
			texSheet1 = Content.Load<Texture2D>("sheet1");
            logo = Content.Load<Texture2D>("logo");

            font1 = Content.Load<SpriteFont>("font1");
            font2 = Content.Load<SpriteFont>("font2");

            space.Load(Content);
		}

		protected override void Update(GameTime gameTime)
		{
			// The previous state is kept before reading the new one, so keyPressed can compare
			// this frame with the last.
			kbLast = kb;
			kb = Keyboard.GetState();

			// Camera updates
			Cam.UpdateControls(true, false, false, false);

            space.Update();
			
			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
            // Both sprite passes go into the low-resolution target; only the last step draws to
            // the screen.
            GraphicsDevice.SetRenderTarget(rendertarget);
            GraphicsDevice.Clear(Color.Black);

            Matrix viewMat = Cam.GetView(1f);

			// World pass: uses the camera view matrix and linear sampling.
			sb.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.LinearWrap, DepthStencilState.Default, RasterizerState.CullNone, null, viewMat);
            space.Draw(sb);
            sb.End();

            // Overlay pass: uses no transform and point sampling, so text lands on fixed GameRes
            // pixels.
            sb.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointWrap, DepthStencilState.Default, RasterizerState.CullNone, null, null);

            
            
            // Fade of the last command: at frame t the text sits t pixels higher and has alpha 255
            // - 3t. For example, at t = 50 it is at y = 188 with alpha 105. The counter moves once
            // per Draw, so the fade lasts 75 drawn frames.
            if (cmdEnteredTime < 75)
            {   
                Vector2 cmdorigin = font1.MeasureString(cmdEnteredText);
                // Rounding the measured size down to an even number makes half of it a whole
                // pixel; a width of 37 becomes 36 and gives an origin of 18.
                cmdorigin.X -= cmdorigin.X % 2;
                cmdorigin.Y -= cmdorigin.Y % 2;
                
                // Black copy one pixel right and down, drawn first as a shadow under the coloured
                // copy.
                sb.DrawString(font1, cmdEnteredText, new Vector2(GameRes.X / 2 + 1, GameRes.Y - 51 - cmdEnteredTime), new Color(0, 0, 0, 255 - cmdEnteredTime * 3), 0, cmdorigin / 2, 1, SpriteEffects.None, 0);
                sb.DrawString(font1, cmdEnteredText, new Vector2(GameRes.X / 2, GameRes.Y - 50 - cmdEnteredTime), cmdEnteredColor.AlphaChange((byte)(255 - cmdEnteredTime * 3)), 0, cmdorigin / 2, 1, SpriteEffects.None, 0);

                cmdEnteredTime++;
            }

            Vector2 txtorigin = font1.MeasureString(textInput);
            txtorigin.X -= txtorigin.X % 2;
            txtorigin.Y -= txtorigin.Y % 2;

            drawShadowed(font1, textInput, new Vector2(GameRes.X / 2, GameRes.Y - 50), txtorigin / 2, 1, false);
            // Shows the cleaned name, the same one that is sent to the server.
            drawShadowed(font2, "Name:" + GetName(), new Vector2(5, GameRes.Y - 15), Vector2.Zero, 1, false);

            if (State == GameState.Menu)
            {
                sb.Draw(logo, Vector2.Zero, Color.White);

                drawShadowed(font1, Space.catchPhrase, new Vector2(GameRes.X / 2, 85), Vector2.Zero, Color.LightGreen, 1, true);
                
                drawShadowed(font2, "Type the cloud words to shoot, and commands to control ship!", new Vector2(GameRes.X / 2, 265), Vector2.Zero, 1, true);
                drawShadowed(font2, "- Type START to play -", new Vector2(GameRes.X / 2, 250), Vector2.Zero, 1, true);

                drawShadowed(font2, "Ship Commands:\n Up\n Down\n Forward\n Back\n Stop\n Speed XX\n Shoot\n +secrets\nSys Commands:\n Start\n Name [name]\n Music", new Vector2(12, 100), Vector2.Zero, 1, false);

                // subScore stays set after a submission, so the last submitted score is shown
                // large in the centre of the menu.
                if(!string.IsNullOrEmpty(subScore))
                {
                    drawShadowed(font1, "SCORE: "+subScore, GameRes / 2, Vector2.Zero, 3, true);
                }

                int hsx = 420;
                drawShadowed(font2, "Online highscore:", new Vector2(hsx, 100), Vector2.Zero, 1, false);
                // Written by the fetch worker thread and read here each frame.
                drawShadowed(font2, highscore, new Vector2(hsx, 115), Vector2.Zero, 1, false);

                drawShadowed(font2, "Personal Best: " + highscoreper, new Vector2(hsx, 245), Vector2.Zero, 1, false);

                drawShadowed(font2, "Fullscreen F10", new Vector2(GameRes.X - 67,  GameRes.Y - 15), Vector2.Zero, 1, false);
            }
            else
            {
                // Speed is shown as a whole percentage; a moveSpeed of 0.756 is shown as 75.
                int rspd = (int)(space.Player.moveSpeed * 100);
                drawShadowed(font1, "Score: " + space.Score + "\nSpeed: " + rspd, new Vector2(5, 5), Vector2.Zero, 1, false);
            }
            
            sb.End();
            // Switches back to the back buffer before the target is drawn to the screen.
            GraphicsDevice.SetRenderTarget(null);

            Screen.DrawRenderTarget(rendertarget, sb);

			base.Draw(gameTime);
		}

        /// <summary>
        /// White-text shortcut for the overload below.
        /// </summary>
        void drawShadowed(SpriteFont font, string text, Vector2 pos, Vector2 origin, float scale = 1, bool center = false)
        {
            drawShadowed(font, text, pos, origin, Color.White, scale, center);
        }
        /// <summary>
        /// When center is true, the origin becomes half the measured size, so pos marks the text's
        /// centre. The shadow offset equals scale, so at scale 3 the shadow sits 3 pixels away.
        /// </summary>
        void drawShadowed(SpriteFont font, string text, Vector2 pos, Vector2 origin, Color color, float scale = 1, bool center = false)
        {
            if (center)
                origin = font.MeasureString(text) / 2f;

            sb.DrawString(font, text, new Vector2(pos.X + scale, pos.Y + scale), Color.Black, 0, origin, scale, SpriteEffects.None, 0);
            sb.DrawString(font, text, pos, color, 0, origin, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Reads a number laid out as hhmmss digits. For example, "12345" gives s = 45, then m =
        /// 2300 / 100 = 23 and h = 1, which produces "1h 23m 45s". Text that does not parse is
        /// returned unchanged.
        /// </summary>
        string timeString(string str)
        {
            float strF;

            if (float.TryParse(str, out strF))
            {
                float s = strF % 100;
                strF = strF - s;
                float m = strF % 10000;
                strF = strF - m;
                m = m / 100;
                float h = strF / 10000;

                return h + "h " + m + "m " + s + "s";
            }
            else
                return str;
        }

        /// <summary>
        /// Restarts the fade in Draw by resetting the counter to 0.
        /// </summary>
        public static void DrawCommandEntered(string cmd, bool valid = true)
        {
            cmdEnteredText = cmd;

            if(valid)
                cmdEnteredColor = Color.LimeGreen;
            else
                cmdEnteredColor = Color.Pink;

            cmdEnteredTime = 0;
        }

        /// <summary>
        /// Matches anything except ASCII letters, digits, space and hyphen; the hyphen is literal
        /// because it is the last character in the class.
        /// </summary>
        public static Regex CleanName = new Regex(@"[^a-zA-Z0-9 -]");

        /// <summary>
        /// The name is cleaned on every call, so SetName may hold anything; for example, "Bob_42!"
        /// becomes "Bob42".
        /// </summary>
        public static string GetName()
        {
            string name = SetName;
            name = CleanName.Replace(name, "");
            return name;
        }

        BackgroundWorker fetchWorker;
        BackgroundWorker submitWorker;

        /// <summary>
        /// These strings are replaced on the fetch worker thread while Draw reads them.
        /// </summary>
        string highscore = "";
        string highscore2 = "";
        string highscoreper = "";

        /// <summary>
        /// A row counts only if it has more than 5 tab-separated fields. Field 0 is taken as the
        /// name and field 1 as the score. Any exception, network errors included, is swallowed and
        /// the loop tries again after 150 ms, because fetchScore is set again when a request fails
        /// before the personal best has been read.
        /// </summary>
        private void updHighscores(object sender, DoWorkEventArgs e)
        {
            while(true)
            {
                bool listsPending = false;
                // This is hack coded
                try
                {
                    if (fetchScore)
                    {
                        // Cleared first, so a submit that sets it again while the lists are read
                        // gets its own fetch.
                        fetchScore = false;
                        listsPending = true;
                        // Top-10 list request; each accepted row becomes a numbered line.
                        string url = highscoreBase + "index.php?showscores=" + gamename + "&getlist&limit=10&max";

                        string xml = GetWebResponse(url);

                        string[] pages = xml.Split('\n');
                        highscore = "";
                        highscore2 = "";
                        int n = 1;
                        foreach (string page in pages)
                        {
                            string[] part = page.Split('\t');
                            if (part.Length > 5)
                            {
                                // n counts only accepted rows; a row "Ann\t900\t..." with at least
                                // six fields becomes "1: Ann  900".
                                string toScr = (n++) + ": " + part[0] + "  " + part[1] + "\n";

                                highscore += toScr;
                            }
                        }

                        highscoreper = "";

                        // Personal best: only field 1 of the first accepted row is kept, followed
                        // by three spaces.
                        url = highscoreBase + "index.php?showscores=" + gamename + "&getlist&best=" + GetName();

                        xml = GetWebResponse(url);

                        pages = xml.Split('\n');
                        foreach (string page in pages)
                        {
                            string[] part = page.Split('\t');
                            if (part.Length > 5)
                            {
                                highscoreper += part[1] + "   ";
                                break;
                            }
                        }

                        // The lists are read, so a failure in the stats request does not trigger
                        // another fetch of them.
                        listsPending = false;

                        url = highscoreBase + "index.php?stats=" + gamename + "&name=" + GetName();

                        xml = GetWebResponse(url);

                        // Stats entries are split on "<br>", with empty entries dropped. If none
                        // remain, pages[0] throws, and the catch leaves hsStats unchanged without
                        // another fetch.
                        pages = xml.Split(new string[] { "<br>" }, StringSplitOptions.RemoveEmptyEntries);

                        // Tabs become spaces in the first entry and are removed from the rest;
                        // later entries that are not integers are shown as "...".
                        pages[0] = pages[0].Replace("\t", " ");
                        for (int x = 0; x < pages.Length; x++)
                            pages[x] = pages[x].Replace("\t", "");
                        for (int x = 1; x < pages.Length; x++)
                        {
                            int onCheck;
                            if (!int.TryParse(pages[x], out onCheck))
                                pages[x] = "...";
                        }

                        // The array is built in full before this single assignment, so readers see
                        // either the old array or the new one.
                        hsStats = pages;
                    }
                }
                catch (Exception)
                {
                    if (listsPending)
                        fetchScore = true;
                }

                // Polling interval for the flag; the loop never exits.
                System.Threading.Thread.Sleep(150);
            }
        }

        /// <summary>
        /// When submitScore is set, sends the sub* fields as one insert request and then sets
        /// fetchScore so the lists are reloaded with the new score. If the request throws, the flag
        /// has already been cleared, so the score is not sent again.
        /// </summary>
        private void submitHighscores(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                // This is hack coded
                try
                {
                    if (submitScore)
                    {
                        // Cleared before the request, so a new submission set meanwhile is not
                        // lost.
                        submitScore = false;

                        string url = highscoreBase + "index.php?insertscore=" + gamename + "&version=" + VersionHS + "&mode=" + 0 + "&name=" + subName + "&score=" + subScore + "&custom=" + subCustom + "&time=" + subTime;
                        GetWebResponse(url);
                        
                        fetchScore = true;
                    }
                }
                catch (Exception)
                { }

                System.Threading.Thread.Sleep(150);
            }
        }

        /// <summary>
        /// Blocks the calling worker thread until the whole body is read. WebRequest throws on
        /// network failures and on HTTP error statuses, and both callers catch it.
        /// </summary>
        public string GetWebResponse(string url)
        {
            WebRequest r = WebRequest.Create(url);
            // The response is closed even when reading its body fails.
            using (HttpWebResponse s = (HttpWebResponse)r.GetResponse())
            {
                Stream stream = s.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                string xml = sr.ReadToEnd();
                sr.Close();
                stream.Close();
                s.Close();

                return xml;
            }

        }
        
        /// <summary>
        /// True only in the frame the key goes from up to down, based on kb and kbLast as set in
        /// Update.
        /// </summary>
        public static bool keyPressed(Keys key)
        {
            return (kb.IsKeyDown(key) && kbLast.IsKeyUp(key));
        }


        public static string Version = "1.00";
        /// <summary>
        /// Sent as the version field of each submitted score.
        /// </summary>
        public static int VersionHS = 0;

        /// <summary>
        /// Starts true, so the lists are loaded once at startup.
        /// </summary>
        public static bool fetchScore = true;

        /// <summary>
        /// Defaults to the machine name; GetName strips it before use.
        /// </summary>
        public static string SetName = System.Environment.MachineName;

        static KeyboardState kb;
        static KeyboardState kbLast;

        /// <summary>
        /// The sub* fields have to be assigned before this is set true, because the worker may read
        /// them as soon as it sees the flag.
        /// </summary>
        public static bool submitScore;
        public static string subName;
        public static string subScore;
        public static string subTime;
        public static string subCustom;
        /// <summary>
        /// Entry 0 is a label line and the later entries are integers or "..."; it stays null until
        /// a stats request succeeds.
        /// </summary>
        public static string[] hsStats;
    }
}
