/*
 * Integration tests that drive the one shared game from GameFixture, so each test sees whatever
 * the tests before it left behind. Game steps run on the game's thread through game.On, and typing
 * goes through game.Type. Private engine and audio fields are read by reflection through Get. Most
 * tests start a run with NewRun and set Engine.State back to Menu at the end. Shared settings a
 * test changes (player name, music flag, move speed, words file) are restored or deleted
 * afterwards.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static Limit.Tests.GameFixture;

namespace Limit.Tests
{
    [Collection("Game")]
    public class GameTests
    {
        readonly GameFixture game;

        public GameTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Get with a Type reads a static field; if the field is renamed, GetField returns null and
        /// these getters throw NullReferenceException instead of failing an assertion.
        /// </summary>
        static string Echo { get { return (string)Get(typeof(Engine), "cmdEnteredText"); } }
        static Color EchoColor { get { return (Color)Get(typeof(Engine), "cmdEnteredColor"); } }

        [Fact]
        public void Start_opens_borderless_at_desktop_size_in_the_menu()
        {
            // The whole check runs inside On, so the form and the engine's statics are read on the
            // game's thread between frames.
            game.On(() =>
            {
                Assert.Equal(Screen.DesktopResolution, Screen.Size);
                Assert.Equal(System.Windows.Forms.FormBorderStyle.None, game.Form.FormBorderStyle);
                Assert.True(game.Form.Visible);
                Assert.Equal(GameState.Menu, Engine.State);
                Assert.NotNull(Engine.texSheet1);
            });
        }

        [Fact]
        public void Typing_line_keeps_what_font1_holds_and_Enter_sends_it()
        {
            // The line is cleared first so that text left by another test cannot prefix what is
            // typed here.
            game.On(() => Engine.textInput = "");
            // A backspace on an empty line must leave it empty rather than fail.
            game.Type("\b");
            Assert.Equal("", Engine.textInput);
            // The test expects the é to be dropped rather than entered, so the following \b erases
            // the 5: "speed 5" becomes "speed 4".
            game.Type("speed 5\u00e9\b4");
            Assert.Equal("speed 4", Engine.textInput);
            // Enter sends "speed 42" and clears the line; .42 shows that speed N sets moveSpeed to
            // N/100.
            game.Type("2\r");
            Assert.Equal("", Engine.textInput);
            Assert.Equal(.42f, game.Engine.space.Player.moveSpeed);
            // Restores the default speed that NewRun also sets, so later tests start from .3.
            game.On(() => game.Engine.space.Player.moveSpeed = .3f);
        }

        [Fact]
        public void System_commands_start_name_music_and_echo()
        {
            game.On(() =>
            {
                var player = game.NewRun().Player;
                Engine.State = GameState.Menu;
                game.Engine.space.Score = 5;
                // Score is set to 5 first so the assertion proves that start resets it to 0, not
                // just that it stayed 0.
                player.Command("start");
                Assert.Equal(GameState.Game, Engine.State);
                Assert.Equal(0, game.Engine.space.Score);
                Engine.State = GameState.Menu;

                string name = Engine.SetName;
                // Only letters are expected to survive: "Ann!<b>" gives "Annb". The previous name
                // is saved and put back afterwards.
                player.Command("name Ann!<b>");
                Assert.Equal("Annb", Engine.GetName());
                Engine.SetName = name;

                bool music = Audio.EnableMusic;
                // music flips the flag, so comparing with the saved value works from either
                // starting state.
                player.Command("music");
                Assert.Equal(!music, Audio.EnableMusic);
                Audio.EnableMusic = music;

                player.Command("Hello");
                Assert.Equal("Oh hi, nice to meet you!", Echo);
                Assert.Equal(Color.LimeGreen, EchoColor);
                // The swear word must not be echoed back verbatim. A word with no meaning, like
                // xyzzy, is echoed as typed in pink.
                player.Command("shit");
                Assert.NotEqual("shit", Echo);
                player.Command("xyzzy");
                Assert.Equal("xyzzy", Echo);
                Assert.Equal(Color.Pink, EchoColor);
            });
        }

        [Fact]
        public void Ship_commands_move_rescale_and_shoot()
        {
            game.On(() =>
            {
                var space = game.NewRun();
                var player = space.Player;
                // back sets the velocity to minus moveSpeed on X (-.3, 0).
                player.Command("back");
                Assert.Equal(new Vector2(-.3f, 0), player.Velocity);
                // speed 50 sets moveSpeed to .5 and also rescales the current velocity, keeping
                // its direction: -.3 becomes -.5.
                player.Command("speed 50");
                Assert.Equal(new Vector2(-.5f, 0), player.Velocity);
                // A non-numeric argument has no assertion; it only must not throw. speed 500 is
                // expected to cap moveSpeed at 1.
                player.Command("speed x");
                player.Command("speed 500");
                Assert.Equal(1f, player.moveSpeed);
                player.Command("stop");
                // After stop, a single shot is expected, fired by the player and moving toward +X.
                player.Command("shoot");
                var shot = Assert.Single(space.sprites.OfType<Projectile>());
                Assert.True(shot.FromPlayer && shot.Velocity.X > 0);
                player.moveSpeed = .3f;
                Engine.State = GameState.Menu;
            });
        }

        [Fact]
        public void Words_file_replaces_the_words_cleaned()
        {
            // The ! in the file is expected to be stripped, so a cloud built after LoadWords gets
            // "Neon". The finally block removes the file even when the assertion fails.
            File.WriteAllLines("Data/words.txt", new[] { "Ne!on" });
            try
            {
                Enemy.LoadWords();
                game.On(() => Assert.Equal("Neon", new Enemy(game.NewRun(), Vector2.Zero, EnemyType.Cloud).Word));
            }
            finally { File.Delete("Data/words.txt"); }
            game.On(() => Engine.State = GameState.Menu);
        }

        /// <summary>
        /// Puts the enemy in both the sprite list and the enemy list, and returns it so a test can
        /// later check whether it left space.enemies.
        /// </summary>
        static Enemy Spawn(Space space, Enemy e)
        {
            space.sprites.Add(e);
            space.enemies.Add(e);
            return e;
        }

        [Fact]
        public void Typed_word_shoots_every_cloud_with_it_and_hits_score()
        {
            File.WriteAllLines("Data/words.txt", new[] { "Neon" });
            Enemy.LoadWords();
            // The file is rewritten without reloading, so the loaded list stays "Neon" until the
            // second LoadWords call further down.
            File.WriteAllLines("Data/words.txt", new[] { "Throw" });
            game.On(() =>
            {
                var space = game.NewRun();
                Spawn(space, new Enemy(space, new Vector2(250, 100), EnemyType.Cloud));
                Spawn(space, new Enemy(space, new Vector2(250, 200), EnemyType.Cloud));
                // Both clouds carry the only word, Neon, so the capitalised command is expected to
                // fire one shot at each: two projectiles.
                space.Player.Command("NEON");
                Assert.Equal(2, space.sprites.OfType<Projectile>().Count());
                // The 200-update cap makes a missed hit fail the test instead of hanging it. Two
                // kills give a score of 2.
                for (int i = 0; i < 200 && space.enemies.Count > 0; i++)
                    space.Update();
                Assert.Empty(space.enemies);
                Assert.Equal(2, space.Score);

                Enemy.LoadWords();
                Spawn(space, new Enemy(space, new Vector2(250, 100), EnemyType.Cloud));
                // After the reload the only word is Throw. Typing it is expected to give the fixed
                // reply rather than a shot.
                space.Player.Command("throw");
                Assert.Equal("CANNOT DIVIDE BY ZERO", Echo);
                Engine.State = GameState.Menu;
            });
            File.Delete("Data/words.txt");
        }

        [Fact]
        public void Enemies_spawn_after_their_delay_and_interval()
        {
            game.On(() =>
            {
                var space = game.NewRun();
                // The run began 12 seconds ago and every type last spawned 30 seconds ago. The
                // test expects only Cloud and Wall to be due, in that order.
                space.gameStart = DateTime.Now.AddSeconds(-12);
                for (int i = 0; i < Enemy.TypeCount; i++)
                    Enemy.SpawnLast[i] = DateTime.Now.AddSeconds(-30);
                space.Update();
                Assert.Equal(new[] { EnemyType.Cloud, EnemyType.Wall }, space.enemies.Select(e => e.Type).ToArray());
                // Spawning a cloud shortens its interval by 2.5%: 4 seconds becomes 3.9.
                Assert.Equal(4f * .975f, Enemy.SpawnTime[(int)EnemyType.Cloud]);
                // The second Update must not spawn again, because each SpawnLast was just
                // refreshed.
                space.Update();
                Assert.Equal(2, space.enemies.Count);
                Engine.State = GameState.Menu;
            });
        }

        [Fact]
        public void Walls_kill_the_ship_and_let_its_shots_through()
        {
            game.On(() =>
            {
                var space = game.NewRun();
                // The laser flies at y 140 from x 180 to the cloud at x 260, so it crosses the
                // wall placed at x 200. The cloud must still be destroyed, and the run must go on.
                Spawn(space, new Wall(space, new Vector2(200, 100), new Rectangle(0, 0, 16, 80)));
                var cloud = Spawn(space, new Enemy(space, new Vector2(260, 140), EnemyType.Cloud));
                new Projectile(space, ProjectileType.Laser, new Vector2(180, 140), cloud, true);
                for (int i = 0; i < 60 && space.enemies.Contains(cloud); i++)
                    space.Update();
                Assert.DoesNotContain(cloud, space.enemies);
                Assert.Equal(GameState.Game, Engine.State);
                // Moving the ship onto the wall must end the run within a single Update.
                space.Player.position = new Vector2(195, 120);
                space.Update();
                Assert.Equal(GameState.Menu, Engine.State);
            });
        }

        [Fact]
        public void Death_by_a_shot_or_leaving_submits_the_run_and_shows_the_menu()
        {
            game.On(() =>
            {
                var space = game.NewRun();
                space.Score = 4;
                // The ship drifts downward while the shooter fires. The loop stops when either
                // death ends the run, with at most 600 updates.
                space.Player.Velocity = new Vector2(0, 1);
                var shooter = Spawn(space, new Enemy(space, new Vector2(400, 150), EnemyType.Shooter));
                for (int i = 0; i < 600 && Engine.State == GameState.Game; i++)
                    space.Update();
                Assert.Equal(GameState.Menu, Engine.State);
                // The submitted score is the 4 set above. subTime must parse as a non-negative
                // number.
                Assert.Equal("4", Engine.subScore);
                Assert.True(double.Parse(Engine.subTime) >= 0);

                space = game.NewRun();
                // Flying backward at the default speed is expected to take the ship off screen
                // within 400 updates.
                space.Player.Command("back");
                for (int i = 0; i < 400 && Engine.State == GameState.Game; i++)
                    space.Update();
                Assert.Equal(GameState.Menu, Engine.State);
                Assert.Equal("0", Engine.subScore);
            });
        }

        [Fact]
        public void Death_sends_the_score_and_the_menu_shows_the_online_best()
        {
            // highscoreper is private, so it is read by reflection on every poll.
            Func<string> best = () => (string)Get(game.Engine, "highscoreper");
            game.On(() => Engine.SetName = "Tester");
            foreach (int score in new[] { 7, 3 })
            {
                game.On(() =>
                {
                    var space = game.NewRun();
                    space.Score = score;
                    // Die is called on the game's thread. The upload and fetch are then awaited
                    // outside On with WaitFor, which polls for up to 10 seconds.
                    space.Player.Die();
                });
                // The games count grows by one per death: "1" after the 7, "2" after the 3. The
                // best stays "7   " because 3 does not beat it.
                string games = score == 7 ? "1" : "2";
                // The worker clears the lists before each fetch, so all three are read together.
                Assert.True(WaitFor(() => Engine.hsStats != null && Engine.hsStats.Length > 1 && Engine.hsStats[1] == games
                    && best() == "7   " && ((string)Get(game.Engine, "highscore")).Contains(": Tester  7\n")));
            }
            // The name is set back to the machine name for the tests that follow.
            game.On(() => Engine.SetName = Environment.MachineName);
        }

        /// <summary>
        /// Counts the variants stored under a key in Audio's private Sounds map, and gives 0 for a
        /// key that is absent.
        /// </summary>
        static int Variants(string key)
        {
            var sounds = (IDictionary)Get(typeof(Audio), "Sounds");
            return sounds.Contains(key) ? ((ICollection)sounds[key]).Count : 0;
        }

        [Fact]
        public void Sounds_play_by_name_with_variants_blocks_loops_and_pruning()
        {
            game.On(() =>
            {
                // Hit_1 and Hit_2 in the UI folder are expected to share the lowercase key
                // "ui\hit" as two variants.
                Assert.Equal(2, Variants("ui\\hit"));
                // Lookups ignore case: "BOOM" finds Boom. Unknown or empty names give null.
                Assert.NotNull(Audio.Play("BOOM"));
                Assert.Null(Audio.Play("nothing"));
                Assert.Null(Audio.Play(""));

                // The second argument blocks the sound; a repeat within it gives null, even with
                // different case.
                Assert.NotNull(Audio.Play("ui/hit", 200));
                Assert.Null(Audio.Play("UI/Hit"));

                // A looping sound cannot be started twice. IsPlaying ignores case, and Stop
                // reports true when it stopped one.
                Assert.NotNull(Audio.Play("laser1", 0, true));
                Assert.Null(Audio.Play("laser1", 0, true));
                Assert.True(Audio.IsPlaying("LASER1"));
                Assert.True(Audio.Stop("laser1"));
                Assert.False(Audio.IsPlaying("laser1"));

                Assert.True(Audio.RunningSounds > 0);
                // One Tick is expected to prune every instance, so no sound counts as running
                // afterwards.
                game.Engine.Tick();
                Assert.Equal(0, Audio.RunningSounds);
            });
            // The wait outlasts the 200 block and runs outside On, so the game thread keeps
            // running meanwhile.
            System.Threading.Thread.Sleep(250);
            game.On(() => Assert.NotNull(Audio.Play("ui/hit")));
        }

        [Fact]
        public void Music_plays_until_the_music_command_turns_it_off()
        {
            // Music is expected to be playing since start. Each typed music command toggles it,
            // and the new state is polled rather than read once.
            Assert.True(WaitFor(() => MediaPlayer.State == MediaState.Playing));
            game.Type("music\r");
            Assert.True(WaitFor(() => MediaPlayer.State == MediaState.Stopped));
            game.Type("music\r");
            Assert.True(WaitFor(() => MediaPlayer.State == MediaState.Playing));
        }
    }
}
