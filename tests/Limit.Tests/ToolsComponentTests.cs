/*
 * Covers several Tools components: KeyCom's undo and redo stacks, called directly and through
 * KeycheckComponent's key polling; AutoArray block allocation; EventScheduler timing and its
 * global list; QuadDrawer geometry; and ConstructorWriter editing C# source files. UndoStep writes
 * "-name" on undo and "+name" on redo, which makes the order of those calls visible in one list.
 * KeyCom's stacks, the EventScheduler globals and ConstructorWriter's ProjectDir are static, so
 * tests drain or reset them. xUnit builds a new ToolsComponentTests object for each test, which
 * gives every test its own temporary folder, removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Tools;
using Xunit;

namespace Limit.Tests
{
    class UndoStep : IUndoEvent
    {
        readonly List<string> log; readonly string name;
        public UndoStep(List<string> log, string name) { this.log = log; this.name = name; }
        public void Undo() { log.Add("-" + name); }
        public void Redo() { log.Add("+" + name); }
    }

    /// <summary>KeycheckComponent reads Keyboard.GetState(), which the running game's WinKeyboard answers.</summary>
    [Collection("Game")]
    public class KeyComKeyTests
    {
        readonly GameFixture game;
        public KeyComKeyTests(GameFixture game) { this.game = game; }

        void Key(string method, Keys key)
        {
            // Keys here is the WinForms enum, because the XNA Input namespace is not imported in
            // this file, so no cast is needed.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game.Form, new object[] { new KeyEventArgs(key) });
        }

        [Fact]
        public void Control_Z_undoes_once_per_press_and_Control_X_redoes()
        {
            var log = new List<string>();
            game.On(() =>
            {
                var keys = new KeyCom.KeycheckComponent();
                // The step goes onto KeyCom's static undo stack, so Control+Z has exactly one
                // entry to undo.
                KeyCom.Add(new UndoStep(log, "a"));
                try
                {
                    Key("OnKeyDown", Keys.ControlKey); Key("OnKeyDown", Keys.Z);
                    keys.Update(new GameTime());
                    // Two updates with Control+Z still held give only one undo, so the component
                    // acts on a new press, not on a held key.
                    keys.Update(new GameTime());
                    Key("OnKeyUp", Keys.Z); Key("OnKeyDown", Keys.X);
                    // Control+X, pressed after Z is released, redoes the step just undone, which
                    // gives the log "-a", then "+a".
                    keys.Update(new GameTime());
                }
                finally { Key("OnKeyUp", Keys.X); Key("OnKeyUp", Keys.Z); Key("OnKeyUp", Keys.ControlKey); }
            });
            Assert.Equal(new[] { "-a", "+a" }, log);
        }
    }

    public class ToolsComponentTests : IDisposable
    {
        [Fact]
        public void AutoArray_grows_by_its_increment_and_reports_the_used_length()
        {
            // The array starts at length 10 and grows by an increment of 4.
            var a = new AutoArray<int>(10, 4);
            int[] added = null, resized = null;
            a.OnAdd = (ref int[] array, int index, int length) => added = array;
            a.OnAddResize = (ref int[] array, int index, int length) => resized = array;

            // Eight items fit in the initial 10, so they go at index 0 without a resize, and OnAdd
            // receives Data itself.
            Assert.Equal(0, a.Add(new[] { 1, 1, 1, 1, 1, 1, 1, 1 }));
            Assert.Same(a.Data, added);
            Assert.Equal(8, a.GetUsedLength());
            Assert.Equal(8, a.Add(new[] { 2, 2, 2, 2, 2 }));
            Assert.Same(a.Data, resized);
            // Adding 5 more needs 13 slots. The array grows to the 13 needed plus the increment of
            // 4, which makes 17, leaving 4 free spots, and OnAddResize receives the new Data.
            Assert.Equal(17, a.Length);
            Assert.Equal(13, a.GetUsedLength());
            Assert.Equal(4, a.CalculateFreeSpots());
        }

        [Fact]
        public void AutoArray_fills_the_smallest_block_that_fits_and_Remove_merges_touching_and_overlapping_blocks()
        {
            var a = new AutoArray<int>(10, 0);
            a.Add(new[] { 1, 2, 3, 4, 5, 6 });
            a.Remove(1, 2);
            // Two holes are free: slots 1 and 2, and slots 6 to 9. The two items take the smaller
            // hole, which fits them exactly, at index 1.
            Assert.Equal(1, a.Add(new[] { 7, 8 }));
            // An empty add is refused with -1.
            Assert.Equal(-1, a.Add(new int[0]));
            a.Remove(3, 3);
            // Freeing 3 to 5 joins the free tail 6 to 9. Freeing 1 and 2 then touches slot 3,
            // which leaves one free block from 1 to 9.
            a.Remove(1, 2);
            a.Remove(5, 0);
            // A zero-length Remove changes nothing, and freed slots read back as zero, so only
            // slot 0 keeps its value of 1.
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, a.Data);
            Assert.Equal(1, a.FreeBlocks);
            Assert.Equal(1, a.GetUsedLength());
            // In the fragmentation bitmap, the used slot 0 is gray and the free slot 9 is light
            // green.
            Assert.Equal(new[] { Color.Gray, Color.LightGreen }, new[] { a.GenerateFragmentationBitmap()[0], a.GenerateFragmentationBitmap()[9] });
            a.Remove(0, 3);
            // Freeing 0 to 2 overlaps the free block 1 to 9 and merges with it, so there is still
            // one block, now covering all 10 slots.
            Assert.Equal(1, a.FreeBlocks);
            Assert.Equal(10, a.CalculateFreeSpots());
            a.Remove(0, 10);
            Assert.Equal(1, a.FreeBlocks);
        }

        [Fact]
        public void A_scheduled_event_runs_once_after_its_delay_or_by_its_latest_time()
        {
            int runs = 0;
            // A scheduler whose delay and latest time are both zero is refused with an Exception.
            Assert.Throws<Exception>(() => new EventScheduler(() => runs++, TimeSpan.Zero, TimeSpan.Zero));
            var soon = new EventScheduler(() => runs++, TimeSpan.FromMilliseconds(100), TimeSpan.FromHours(1));
            soon.Call();
            // Call arms the event, but Update returns false until the 100 ms delay has passed.
            Assert.False(soon.Update());
            Thread.Sleep(150);
            Assert.True(soon.Update());
            // After firing, the event is spent: a further Update returns false and runs stays at
            // 1.
            Assert.False(soon.Update());
            Assert.Equal(1, runs);

            // Calling again pushes the delay back but not the latest time.
            var late = new EventScheduler(() => runs++, TimeSpan.FromHours(1), TimeSpan.FromMilliseconds(50));
            late.Call();
            Thread.Sleep(100);
            late.Call();
            // The first Call set the latest time to 50 ms later. After the 100 ms sleep that time
            // has passed, so Update fires even though the second Call pushed the one-hour delay
            // back.
            Assert.True(late.Update());
            Assert.Equal(2, runs);
        }

        [Fact]
        public void UpdateGlobals_can_stop_after_one_event_and_ForceAllGlobals_runs_the_rest()
        {
            var order = new List<int>();
            // The fourth argument puts the scheduler on the global list that UpdateGlobals and
            // ForceAllGlobals work through.
            var a = new EventScheduler(() => order.Add(1), TimeSpan.Zero, TimeSpan.FromHours(1), true);
            var b = new EventScheduler(() => order.Add(2), TimeSpan.Zero, TimeSpan.FromHours(1), true);
            var c = new EventScheduler(() => order.Add(3), TimeSpan.FromHours(1), TimeSpan.FromHours(1), true);
            a.Call(); a.Call(); b.Call(); c.Call();
            Thread.Sleep(20);
            EventScheduler.UpdateGlobals(true);
            // With the stop flag set, exactly one due event runs, and it is b's, even though a was
            // called first and twice.
            Assert.Equal(new[] { 2 }, order);
            EventScheduler.UpdateGlobals(false);
            EventScheduler.ForceAllGlobals();
            EventScheduler.UpdateGlobals(false);
            // Only one entry for 1 shows that a runs once despite its two calls. c's one-hour
            // delay has not passed, yet it runs after ForceAllGlobals.
            Assert.Equal(new[] { 2, 1, 3 }, order);

            // An event that clears a scheduler earlier in the list.
            var d = new EventScheduler(() => order.Add(4), TimeSpan.Zero, TimeSpan.FromHours(1), true);
            var clearing = new EventScheduler(() => d.Clear(), TimeSpan.Zero, TimeSpan.FromHours(1), true);
            d.Call(); clearing.Call();
            Thread.Sleep(20);
            EventScheduler.UpdateGlobals(false);
            // Neither pass adds a 4, so d's action is not run after the clearing event clears it.
            Assert.Equal(new[] { 2, 1, 3 }, order);
        }

        [Fact]
        public void Undo_and_Redo_move_events_between_the_stacks_and_a_new_action_drops_the_redos()
        {
            while (KeyCom.UndoLength > 0) KeyCom.Undo();
            var log = new List<string>();
            // Undo on an empty stack does nothing and writes nothing to the log.
            KeyCom.Undo();
            KeyCom.Add(new UndoStep(log, "a"));
            KeyCom.Add(new UndoStep(log, "b"));
            // b is undone, then a, then a is redone, which leaves b as the only redo.
            KeyCom.Undo(); KeyCom.Undo(); KeyCom.Redo();
            Assert.Equal(new[] { "-b", "-a", "+a" }, log);
            Assert.Equal(1, KeyCom.RedoLength);
            KeyCom.Add(new UndoStep(log, "c"));
            KeyCom.Redo();
            // Adding c empties the redo stack, so the later Redo has nothing to do, and the undo
            // stack holds a and c.
            Assert.Equal(0, KeyCom.RedoLength);
            Assert.Equal(2, KeyCom.UndoLength);
        }

        [Fact]
        public void QuadDrawer_spans_twice_its_size_and_repeats_the_texture_size_times_texScale()
        {
            var device = new GraphicsDevice();
            // A size of 10 gives corners at plus and minus 10. Texture coordinates run to 10 times
            // 0.5, which is 5, so the texture repeats five times across each side.
            var quad = new QuadDrawer(device, 10, .5f);
            var v = (VertexPositionNormalTexture[])GameFixture.Get(quad, "vertices");
            Assert.Equal(new[] { new Vector3(-10, -10, 0), new Vector3(10, -10, 0), new Vector3(-10, 10, 0), new Vector3(10, 10, 0) }, Array.ConvertAll(v, x => x.Position));
            Assert.Equal(new[] { new Vector2(0, 5), new Vector2(0, 0), new Vector2(5, 5), new Vector2(5, 0) }, Array.ConvertAll(v, x => x.TextureCoordinate));
            Assert.All(v, x => Assert.Equal(Vector3.UnitZ, x.Normal));
            // These indices form two triangles that share the diagonal between vertices 1 and 2.
            Assert.Equal(new[] { 3, 1, 2, 2, 1, 0 }, (int[])GameFixture.Get(quad, "indices"));

            quad.LoadContent(new ContentManager { RootDirectory = "Data" }, "sheet1");
            Matrix view = Matrix.Identity, proj = Matrix.Identity;
            quad.Draw(ref view, ref proj);
            // Wrap sampling is needed for coordinates up to 5 to repeat the texture, not clamp it.
            Assert.Same(SamplerState.LinearWrap, device.SamplerStates[0]);
            Assert.True(((BasicEffect)GameFixture.Get(quad, "effect")).TextureEnabled);
        }

        // ConstructorWriter keeps its project folder in a static.
        enum Skill { Fire, Ice }
        /// <summary>
        /// A C# fragment with CRLF line endings: one object initializer for Skill.Fire that sets
        /// Damage and Name. Expected results below are derived from it by string replacement.
        /// </summary>
        const string Source = "        void Make()\r\n        {\r\n            var fire = new SkillInfo(Skill.Fire)\r\n            {\r\n"
            + "                Damage = 5f,\r\n                Name = \"Fire\",\r\n            };\r\n        }\r\n";
        /// <summary>
        /// A GUID in the name gives each test object a folder of its own.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "LimitTests_Writer" + Guid.NewGuid().ToString("N"));
        static void SetStatic(string field, object value) { typeof(ConstructorWriter).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value); }

        /// <summary>
        /// The writers are handed bare file names, which resolve inside this folder once ProjectDir
        /// points at it, so this must run before any writer is used.
        /// </summary>
        string WriteSource()
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Skills.cs"), Source);
            SetStatic("ProjectDir", dir);
            return Path.Combine(dir, "Skills.cs");
        }

        public void Dispose()
        {
            // The delete is recursive, so it also removes the Backup subfolder the writers create.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        [Fact]
        public void SetEnumProperty_rewrites_the_value_in_the_file_after_a_backup_named_after_it()
        {
            string path = WriteSource();
            new ConstructorEnumWriter<Skill>("SkillInfo", "Skill", "Skills.cs", "Damage = 0f").SetEnumProperty(Skill.Fire, "Damage", 7.5f);
            Assert.Equal(Source.Replace("5f", "7.5f"), File.ReadAllText(path));
            // Exactly one backup matching "Skills (*).cs" exists in Backup, and it holds the text
            // as it was before the edit.
            Assert.Equal(Source, File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(dir, "Backup"), "Skills (*).cs"))));

            // A second writer edits its own file.
            File.WriteAllText(Path.Combine(dir, "Other.cs"), Source);
            // ConversionType.String wraps the value in quotes, so "Hot" replaces "Fire" in
            // Other.cs while Skills.cs keeps its earlier edit.
            new ConstructorWriter("SkillInfo", "Other.cs", "Damage = 0f").SetProperty("Skill.Fire", "Name", "Hot", ConstructorWriter.ConversionType.String);
            Assert.Equal(Source.Replace("\"Fire\"", "\"Hot\""), File.ReadAllText(Path.Combine(dir, "Other.cs")));
            Assert.Equal(Source.Replace("5f", "7.5f"), File.ReadAllText(path));
        }

        [Fact]
        public void SetProperty_adds_a_missing_property_and_a_missing_constructor_with_its_default()
        {
            string path = WriteSource();
            var writer = new ConstructorWriter("SkillInfo", "Skills.cs", "Name = \"\"");
            writer.SetProperty("Skill.Fire", "Speed", 2f);
            // Skill.Ice has no initializer yet, so a new block is added after Fire's. It starts
            // from the default Name = "", which the "Ice" value then replaces, so the block ends
            // with a single Name line.
            writer.SetProperty("Skill.Ice", "Name", "Ice", ConstructorWriter.ConversionType.String);
            Assert.Equal(Source.Replace("            };\r\n", "                Speed = 2f,\r\n            };\r\n            new SkillInfo(Skill.Ice)\r\n"
                + "            {\r\n                Name = \"Ice\",\r\n            };\r\n"), File.ReadAllText(path));
        }

        [Fact]
        public void Static_SetProperty_edits_the_text_it_is_handed()
        {
            string text = Source;
            // The static overload takes the value as ready-made source text, here "9f", and edits
            // the string in place.
            Assert.True(ConstructorWriter.SetProperty(ref text, "SkillInfo", "Skill.Fire", "Damage", "9f", "Damage = 0f", true));
            Assert.Equal(Source.Replace("5f", "9f"), text);

            // "Fire" in the argument text is not the property.
            text = Source;
            Assert.True(ConstructorWriter.SetProperty(ref text, "SkillInfo", "Skill.Fire", "Fire", "3", "Damage = 0f", true));
            // "Fire" occurs only in the constructor argument and inside the quoted name, never as
            // an assignment, so a new "Fire = 3," line goes before the closing brace.
            Assert.Equal(Source.Replace("            };", "                Fire = 3,\r\n            };"), text);
        }
    }
}
