/*
 * Checks the game's camera and the helpers in Tools through xUnit tests. Each case feeds fixed
 * inputs and compares the result either exactly or within a small tolerance. The camera test
 * drives the running game through a shared fixture, sends key events to its form, advances one
 * tick, and then puts the camera back where it started. The remaining tests are pure calls on
 * Maths, AABB, Directions, Spline and SplineSmoothed, with worked inputs that show how each
 * rounds, clamps, wraps and snaps. Path builds the line lists that the spline tests use.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Tools;
using static Tools.Direction;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Limit.Tests
{
    /// <summary>The game's camera reads the arrow keys through Keyboard.GetState.</summary>
    [Collection("Game")]
    public class CameraTests
    {
        /// <summary>
        /// The fixture is shared by every test in the "Game" collection, and xUnit runs that
        /// collection's tests one at a time, so any camera state this test changes must be undone
        /// before it ends.
        /// </summary>
        readonly GameFixture game;
        public CameraTests(GameFixture game) { this.game = game; }

        /// <summary>
        /// Calls the form's protected Control.OnKeyDown or OnKeyUp through reflection, which gives
        /// the game the same key event the window would raise. The cast through int depends on the
        /// XNA and WinForms key enums sharing numbers for the keys used, as they do for the arrows.
        /// </summary>
        void Key(string method, Keys key)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(game.Form, new object[] { new KeyEventArgs((System.Windows.Forms.Keys)(int)key) });
        }

        [Fact]
        public void The_games_camera_starts_with_the_identity_view_and_pans_with_the_arrow_keys()
        {
            game.On(() =>
            {
                var cam = Engine.Cam;
                var p = new Vector2(30, 40);
                // The identity view holds only while Position equals ScreenCenter, which is also
                // where the finally block puts the camera back.
                Assert.Equal(p, Vector2.Transform(p, cam.GetView(1f)));

                Key("OnKeyDown", Keys.Right); Key("OnKeyDown", Keys.Up);
                // Both keys are held for exactly one tick, so the pan below is a single step; the
                // keys are released before any assertion runs.
                game.Engine.Tick();
                Key("OnKeyUp", Keys.Right); Key("OnKeyUp", Keys.Up);
                // The finally block resets Position even if an assertion fails, so later tests in
                // the collection still start from the identity view.
                try
                {
                    // One tick with Right and Up held moves the camera by 4 on each axis, and up
                    // is negative Y.
                    Assert.Equal(cam.ScreenCenter + new Vector2(4, -4), cam.Position);
                    // The looked-at point is shown at the centre; half parallax moves half as far.
                    Assert.Equal(cam.ScreenCenter, Vector2.Transform(cam.Position, cam.GetView(1f)));
                    // At full parallax the view shifts points by (-4, 4), the reverse of the pan;
                    // at 0.5 the shift halves, so (30, 40) lands on (28, 42).
                    Assert.Equal(p + new Vector2(-2, 2), Vector2.Transform(p, cam.GetView(.5f)));
                }
                finally { cam.Position = cam.ScreenCenter; }
            });
        }
    }

    public class ToolsMathTests
    {
        static Vector2 V(float x, float y) { return new Vector2(x, y); }
        /// <summary>
        /// Vectors count as equal when they are less than 0.001 apart, and Near for doubles
        /// compares to 3 decimal places. Exact Assert.Equal is used instead wherever the result is
        /// a whole or exactly representable number.
        /// </summary>
        static void Near(Vector2 expected, Vector2 actual)
        {
            Assert.True(Vector2.Distance(expected, actual) < 1e-3, expected + " != " + actual);
        }
        static void Near(double expected, double actual) { Assert.Equal(expected, actual, 3); }

        [Theory]
        [InlineData(3, 0, 5, 3, 0)]
        [InlineData(0, 3, 5, 0, 3)]
        [InlineData(0, -3, 5, 0, -3)]
        [InlineData(0, 10, 5, 0, 5)]
        [InlineData(0, 0, 5, 0, 0)]
        public void Follow_steps_towards_the_target_and_stops_on_it(float tx, float ty, float speed, float x, float y)
        {
            // From the origin the step has length speed, or stops on the target when the target is
            // closer: (0, 10) at speed 5 gives (0, 5), and a zero target gives zero.
            Assert.Equal(V(x, y), Maths.Follow(Vector2.Zero, V(tx, ty), speed));
        }

        [Fact]
        public void Angle_helpers_wrap_into_half_turns_and_turn_at_most_by_the_speed()
        {
            // The fast forms are within about 0.001 of the true ones, at any angle.
            foreach (float a in new[] { 0.5f, 2f, 3.5f, 10f, -1f, -4f, -10f })
                Assert.True(Math.Abs(Math.Sin(a) - Maths.FastSin(a)) + Math.Abs(Math.Cos(a) - Maths.FastCos(a)) < 2e-3, "at " + a);
            Assert.Equal(Math.Tan(1), Maths.FastTan(1), 2);
            // FastSinCos puts the sine in X and the cosine in Y, so π/2 gives (1, 0).
            Near(V(1, 0), Maths.FastSinCos(MathHelper.PiOver2));
            Near(V(0, 1), Maths.RotToV2(0));
            Near(V(0, 1), Maths.RotToV2Alt(MathHelper.PiOver2));
            Near(-MathHelper.PiOver2, Maths.V2toRot(V(0, -2)));
            // WrapAngle maps into the half turn around zero: 3π/2 becomes -π/2, and -3π/2 becomes
            // π/2.
            Near(-MathHelper.PiOver2, Maths.WrapAngle(3 * MathHelper.PiOver2));
            Near(MathHelper.PiOver2, Maths.WrapAngle(-3 * Math.PI / 2));
            // 3π/2 lies outside the range 0 to 1 and comes back as 0.
            Assert.Equal(0f, Maths.AngleClamp(3 * MathHelper.PiOver2, 0, 1));
            Near(0.1f, Maths.TurnToFace(Vector2.Zero, V(0, 1), 0, 0.1f));
            // From π-0.1 to -π+0.1 the short way crosses the ±π seam and is only 0.2 radians,
            // within the speed of 1, so the target is reached exactly.
            Near(-MathHelper.Pi + 0.1f, Maths.TurnToFace(MathHelper.Pi - 0.1f, -MathHelper.Pi + 0.1f, 1));
        }

        [Theory]
        [InlineData(1, 1, -Math.PI / 4)]
        [InlineData(1, -1, 5 * Math.PI / 4)]
        [InlineData(-1, 1, 9 * Math.PI / 4)]
        [InlineData(-1, -1, 3 * Math.PI / 4)]
        [InlineData(1, 0, 3 * Math.PI / 2)]
        public void GetDirectionToCentre_picks_the_quadrant_from_the_signs(float x, float z, double expected)
        {
            // Y is 7 in every case and the expected angle depends only on x and z. The results are
            // not wrapped, so (-1, 1) expects 9π/4.
            Near(expected, Maths.GetDirectionToCentre(new Vector3(x, 7, z)));
        }

        [Fact]
        public void Number_helpers_keep_their_signs_and_ranges()
        {
            // Mod keeps the result non-negative, -1 mod 3 giving 2 where C#'s % would give -1.
            Assert.Equal(2, Maths.Mod(-1, 3));
            Assert.Equal(2f, Maths.Mod(-1f, 3f));
            Assert.Equal(1f, Maths.ModKeep(-7, 3));
            Assert.Equal(new[] { 2, -2 }, new[] { Maths.MakePositive(-2), Maths.MakeNegative(2) });
            Assert.Equal(new[] { 2f, -2f }, new[] { Maths.MakePositive(-2f), Maths.MakeNegative(2f) });
            // TendTo(from, to, step) moves by at most step and stops on the target: 10 to 7 by 5
            // gives 7, by 2 gives 8, and equal inputs stay put.
            Assert.Equal(new[] { 7f, 8f, 9f, 10f, 7f },
                new[] { Maths.TendTo(10, 7, 5), Maths.TendTo(10, 7, 2), Maths.TendTo(7, 10, 2), Maths.TendTo(7, 10, 5), Maths.TendTo(7, 7, 1) });
            // Zero counts as neither side here, so any zero makes OnTheSameSideOf0 false, while
            // OnTheSameSideOf0or0 lets zeros through and fails only when both signs appear.
            Assert.True(Maths.OnTheSameSideOf0(-1, -2) && Maths.OnTheSameSideOf0(1, 2, 3) && Maths.OnTheSameSideOf0(-1, -2, -3, -4));
            Assert.False(Maths.OnTheSameSideOf0(0, 2) || Maths.OnTheSameSideOf0(1, -2, 3) || Maths.OnTheSameSideOf0(1, 2, 3, 0));
            Assert.True(Maths.OnTheSameSideOf0or0(0, -5) && Maths.OnTheSameSideOf0or0(0, 1, 2) && Maths.OnTheSameSideOf0or0(0, -1, -2, 0));
            Assert.False(Maths.OnTheSameSideOf0or0(1, -5) || Maths.OnTheSameSideOf0or0(0, 1, -2) || Maths.OnTheSameSideOf0or0(1, 1, 1, -1));
            // Degree 2, index 1 at t = 0.5 is 2 · 0.5 · 0.5 = 0.5; index 3 lies past degree 2 and
            // gives 0.
            Assert.Equal(0.5f, Maths.BernsteinBasis(2, 1, 0.5f));
            Assert.Equal(0f, Maths.BernsteinBasis(2, 3, 0.5f));
        }

        [Fact]
        public void Vector_helpers_work_per_component()
        {
            Vector2 a = V(1, 2), b = V(5, -6);
            // Per component: x goes from 1 to 5 within its step of 5, and y goes from 2 towards -6
            // but only by its step of 4, reaching -2.
            Assert.Equal(V(5, -2), Maths.TendToV2(a, b, V(5, 4)));
            Assert.Equal(V(1, 1), Maths.ClampV2(a, Vector2.Zero, Vector2.One));
            Assert.Equal(V(1, -2), Maths.V2InvertY(a));
            // The conversion truncates towards zero: -0.5 becomes 0 and 1.9 becomes 1.
            Assert.Equal(new Point2(0, 1), Maths.V2toPoint(V(-0.5f, 1.9f)));
            // (7,4) - (2,2) = (5,2), and dividing by 2 in integers gives (2,1).
            Assert.Equal(V(2, 1), Maths.PointToV2((new Point2(7, 4) - new Point2(2, 2)) / 2));
            Assert.Equal(V(3, -2), Maths.LerpV2(a, b, .5f));
            Assert.Equal(V(3, -2), Maths.SmoothLerpV2(a, b, .5f));
            Assert.Equal(new Vector3(2, 2, 2), Maths.LerpV3(Vector3.Zero, new Vector3(4), .5f));
            Assert.Equal(V(1, -1), Maths.IntVector2(V(1.9f, -1.9f)));
            Assert.Equal(V(0, 4), Maths.ClosestTo(Vector2.Zero, V(2, 2), V(0, 4)));
            // a and -a are equally near the origin, and the earlier index, 1, is returned.
            Assert.Equal(1, Maths.ClosestTo(Vector2.Zero, new List<Vector2> { b, a, -a }));
            // The approximation gives 5.6 where the exact distance is 5.
            Assert.Equal(5.6f, Maths.DistanceApprox(Vector2.Zero, V(3, -4)), 4);
            Assert.True(Maths.V3OutsideOf(new Vector3(0, 0, 2), 0, 1) && Maths.V3OutsideOf(new Vector3(0, 0, 2), Vector3.Zero, Vector3.One));
            // Z = 2 is outside the range, but the 2D check ignores Z and finds the point inside.
            Assert.False(Maths.V2OutsideOf(new Vector3(0, 0, 2), 0, 1));
            Assert.Equal(new Vector3(1, 3, 2), Maths.V3yzSwap(new Vector3(1, 2, 3), true));
            var source = Vector3.Zero; var target = new Vector3(4);
            // Inertia moves source a quarter of the way to target: 0 towards 4 gives 1 in each
            // component.
            Maths.Inertia(ref source, ref target, .25f);
            Assert.Equal(new Vector3(1), source);
            // Unlike the 2D Follow case, the result is the full speed along (0, 0, 1), giving (0,
            // 0, 5).
            Assert.Equal(new Vector3(0, 0, 5), Maths.Follow3D(Vector3.Zero, new Vector3(0, 0, 1), 5));
        }

        [Fact]
        public void Lines_and_circles()
        {
            // (1, 3) lies exactly on the line through (0, 1) and (2, 5); (1, 4) sits one unit
            // above it at x = 1 and misses with a tolerance of 0.5.
            Assert.True(Maths.PointOnLineCollision(V(1, 3), V(2, 5), V(0, 1), 0.1f));
            Assert.False(Maths.PointOnLineCollision(V(1, 4), V(0, 1), V(2, 5), 0.5f));
            Assert.True(Maths.PointOnLineCollision(V(5, 0.4f), Vector2.Zero, V(10, 0), 0.5f));
            // (11, 0) is on the line's extension past the end at (10, 0), so it does not count as
            // on the segment.
            Assert.False(Maths.PointOnLineCollision(V(11, 0), Vector2.Zero, V(10, 0), 0.5f));
            var down = new SimpleLine(Vector2.Zero, V(0, 1));
            var right = new SimpleLine(Vector2.Zero, V(1, 0));
            Assert.True(Maths.AngleBiggerThan(down, right));
            Assert.False(Maths.AngleBiggerThan(right, down));
            Near(V(0.5f, (float)Math.Sqrt(0.75)), Maths.CircleMotion(1, 1, 0));
            // Inputs of 2 and 1 give zero, while 1 and 1 give a point on the unit circle.
            Assert.Equal(Vector2.Zero, Maths.CircleMotion(2, 1, 0));
            Near(1, Maths.CircleFlatten(V(1, 0), -Math.PI / 2));
            Assert.Equal(0f, Maths.CircleFlatten(Vector2.Zero, 1));
            Near(V(2, 0), Maths.CircleFlattenVel(V(2, 0), -Math.PI / 2));
            Assert.Equal(Vector2.Zero, Maths.CircleFlattenVel(Vector2.Zero, 1));
        }

        [Theory]
        [InlineData(1, 0, 0, 10, 10)]
        [InlineData(2, -5, -5, 15, 15)]
        [InlineData(.5f, 2.5f, 2.5f, 7.5f, 7.5f)]
        public void Scaling_a_box_keeps_its_centre(float amount, float minX, float minY, float maxX, float maxY)
        {
            // Scaling keeps the centre at (5, 5) and multiplies the half size: by 2 the half size
            // 5 becomes 10, giving -5 to 15.
            var box = new AABB(0, 0, 10, 10) * amount;
            Assert.Equal(V(minX, minY), box.Min);
            Assert.Equal(V(maxX, maxY), box.Max);
        }

        [Fact]
        public void Boxes_contain_their_edges_and_intersect_only_inside()
        {
            var box = new AABB(V(0, 0), V(10, 10));
            // The four-float constructor takes x, y, width and height, so (2,2,9,8) reaches x = 11
            // and is not contained. Contains includes the edges, so (10, 5) and a box ending at 10
            // are inside.
            Assert.True(box.Contains(V(10, 5)) && box.Contains(new AABB(2, 2, 8, 8)) && box.Contains(new Rectangle(0, 0, 10, 10)));
            Assert.False(box.Contains(V(5, -1)) || box.Contains(new AABB(2, 2, 9, 8)) || box.Contains(new Rectangle(0, 0, 10, 11)));
            // Intersects excludes the edges: (10, 5), or a box starting at x = 10, only touches
            // the box and does not intersect it.
            Assert.True(box.Intersects(V(5, 5)) && box.Intersects(new AABB(9, 0, 5, 5)) && box.Intersects(new Rectangle(-1, 9, 2, 2)));
            Assert.False(box.Intersects(V(10, 5)) || box.Intersects(new AABB(10, 0, 5, 5)) || box.Intersects(new Rectangle(0, 10, 5, 5)));
            // The conversion to Rectangle truncates towards zero: 1.5 becomes 1 and -0.5 becomes
            // 0.
            Assert.Equal(new Rectangle(1, 0, 3, 3), (Rectangle)new AABB(1.5f, -0.5f, 3, 3));
            // The Rectangle (2,3,4,4) ends at (6,7), and adding (1,1) moves it to end at (7,8).
            AABB moved = new Rectangle(2, 3, 4, 4);
            moved += V(1, 1);
            Assert.Equal(V(7, 8), moved.Max);
            // Scale multiplies the corners, so a max of (6,7) becomes (12,14), and ScaleDivide
            // brings it back.
            var scaled = new AABB(2, 3, 4, 4).Scale(V(2, 2));
            Assert.Equal(V(12, 14), scaled.Max);
            Assert.Equal(V(6, 7), scaled.ScaleDivide(V(2, 2)).Max);
        }

        [Fact]
        public void Directions_invert_mirror_and_name_the_eight_ways()
        {
            Assert.Equal(SouthEast, Directions.Invert(NorthWest));
            Assert.Equal(None, All.Inverse());
            // A value that holds both directions of an opposite pair inverts to None.
            Assert.Equal(None, Directions.Invert(East | West));
            Assert.Equal(NorthEast, Directions.MirrorX(NorthWest));
            Assert.Equal(North, Directions.MirrorX(North));
            // The diagonal vector uses exactly 0.7 rather than 1/√2, and north is negative Y.
            Assert.Equal(V(.7f, -.7f), Directions.ToVector(NorthEast));
            Assert.Equal(new Point2(-1, 1), SouthWest.Point());
            Assert.Equal(new Point2(0, -1), Directions.ToPoint(North));
            Assert.Equal("NW FL NULL", Directions.ToPrefix(NorthWest) + " " + Directions.ToPrefixHand(NorthWest) + " " + Directions.ToPrefix((Direction)3));
            Assert.True(West.IsNSEW());
            Assert.False(NorthWest.IsNSEW());
            // The order of the arguments matters: All against None passes, but None against All
            // does not.
            Assert.True(Directions.IsWithin90(East, NorthEast) && Directions.IsWithin90(All, None));
            Assert.False(Directions.IsWithin90(East, North) || Directions.IsWithin90(None, All));
            // The north matrix turns the +X axis to (0, -1), and the south-west matrix turns it to
            // the normalized (-1, 1).
            Near(V(0, -1), Vector2.Transform(V(1, 0), Directions.ToRotationMatrix(North)));
            Near(V(-.7071f, .7071f), Vector2.Transform(V(1, 0), Directions.ToRotationMatrix(SouthWest)));
            // Assert.Throws requires the exact type, so a NaN input must throw a plain Exception.
            Assert.Throws<Exception>(() => Directions.FromVector(V(float.NaN, 1)));
        }

        [Theory]
        [InlineData(0, 0, None)]
        [InlineData(10, 1, East)]
        [InlineData(0, -3, North)]
        [InlineData(1, 1, SouthEast)]
        [InlineData(-1, -1, NorthWest)]
        [InlineData(-1, 2, SouthWest)]
        public void FromVector_snaps_near_axis_vectors_to_the_axis(float x, float y, Direction expected)
        {
            // Vectors snap to the nearest of the eight ways: (10, 1) is close to the axis and
            // gives East, and a zero vector gives None.
            Assert.Equal(expected, Directions.FromVector(V(x, y)));
        }

        [Theory]
        [InlineData(0, North)]
        [InlineData(Math.PI / 2, East)]
        [InlineData(Math.PI, South)]
        [InlineData(-Math.PI / 4, NorthWest)]
        [InlineData(2 * Math.PI - 0.1, North)]
        public void FromRadians_runs_clockwise_from_north(double radians, Direction expected)
        {
            // Radians run clockwise from north and wrap, so 2π-0.1 still gives North.
            Assert.Equal(expected, Directions.FromRadians((float)radians));
        }

        /// <summary>
        /// Joins consecutive x,y pairs into lines, so n points give n-1 lines: (0,0,10,0,10,10)
        /// gives (0,0)-(10,0) and (10,0)-(10,10).
        /// </summary>
        static List<SimpleLine> Path(params float[] xy)
        {
            var lines = new List<SimpleLine>();
            for (int i = 2; i < xy.Length; i += 2)
                lines.Add(new SimpleLine(V(xy[i - 2], xy[i - 1]), V(xy[i], xy[i + 1])));
            return lines;
        }

        [Fact]
        public void A_spline_walks_its_lines_by_length()
        {
            var spline = new Spline(Path(0, 0, 10, 0, 10, 10));
            // Before RecalculateLines the walk is the straight line from first start to last end.
            Assert.Equal(V(5, 5), spline.LerpLinear(.5f));
            spline.RecalculateLines();
            // The length is the sum of the line lengths, 10 + 10.
            Assert.Equal(20, spline.Length());
            // A fraction of 0.25 is 5 units along the walk, which is still on the first line; 0.75
            // is 15 units, which is 5 into the second line, heading +Y with rotation π/2.
            Assert.Equal(V(5, 0), spline.LerpLinear(.25f));
            Assert.Equal(V(10, 5), spline.LerpLinear(.75f, out float rotation));
            Near(Math.PI / 2, rotation);
            // The centre is the middle of the bounds, (0,0) to (10,10).
            Assert.Equal(V(5, 5), spline.Center());
            var bounds = spline.bounds();
            Assert.Equal(new[] { 0f, 0f, 10f, 10f }, new[] { bounds.X, bounds.Y, bounds.Width, bounds.Height });

            var copy = new Spline();
            // Encoding and decoding carry the lines across, so the second line keeps its end
            // point.
            copy.Decode(spline.Encode());
            Assert.Equal(V(10, 10), copy.Lines[1].EndPoint);
            // A spline with no lines gives empty bounds and a centre of zero.
            Assert.Equal(fRectangle.Empty, new Spline().bounds());
            Assert.Equal(Vector2.Zero, new Spline().Center());
        }

        [Fact]
        public void A_splines_rotation_blends_across_the_half_turn()
        {
            // Left and slightly up (angle near -π), then left and slightly down (near +π).
            var spline = new Spline(Path(0, 0, -10, -1, -20, 0));
            spline.RecalculateLines();
            spline.LerpLinear(.25f, out float rotation);
            // Each line alone is about 0.1 off the ±π seam, an angle magnitude near 3.04. The
            // expected π shows that the two angles are blended across the seam rather than
            // averaged towards 0.
            Near(Math.PI, Math.Abs(rotation));
        }

        [Fact]
        public void A_Bezier_spline_runs_from_the_first_to_the_last_start_point()
        {
            var spline = new SplineSmoothed(Path(0, 0, 10, 0, 10, 10, 0, 10), 3, SplineSmoothMethod.Bezier);
            spline.RecalculateLines();
            // Four points give two smoothed lines, the second starting at (7.5, 2.5). The walk
            // ends at (10, 10), the last line's start, not the final point (0, 10).
            Assert.Equal(new[] { V(0, 0), V(7.5f, 2.5f) }, spline.Lines.ConvertAll(l => l.StartPoint));
            Near(V(10, 10), spline.LerpLinear(1));
            var bounds = spline.bounds();
            Assert.Equal(new[] { 0f, 0f, 10f, 10f }, new[] { bounds.X, bounds.Y, bounds.Width, bounds.Height });
        }

        [Fact]
        public void A_Catmull_Rom_spline_passes_through_every_point()
        {
            var spline = new SplineSmoothed(Path(0, 0, 10, 0, 20, 0), 5, SplineSmoothMethod.CatmullRom);
            spline.RecalculateLines();
            Assert.Equal(10, spline.Lines.Count);
            Assert.Equal(2, spline.LinesBase.Count);
            Near(V(0, 0), spline.Lines[0].StartPoint);
            Near(V(10, 0), spline.Lines[5].StartPoint);
            Near(V(20, 0), spline.Lines[9].EndPoint);
            Near(20, spline.bounds().Width);
            spline.ResetToOriginal();
            // After ResetToOriginal, Lines is the very same list object as LinesBase, not a copy.
            Assert.Same(spline.LinesBase, spline.Lines);
        }
    }
}
