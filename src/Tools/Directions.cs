/*
 * Converts the Direction enum to and from other forms: opposite and mirrored directions, offsets
 * as vectors and grid points, short text codes, rotation matrices, and back again from vectors or
 * angles. Every method is static and keeps no state, and the extension methods Inverse and Point
 * only forward to Invert and ToPoint. North is -Y and South is +Y throughout, so vectors, points
 * and matrices share one orientation. A value that no switch case matches falls through to a
 * neutral result: None, a zero offset, Identity or the text "NULL".
 */
using System;
using Microsoft.Xna.Framework;

namespace Tools
{
    public static class Directions
    {
        /// <summary>
        /// Gives the opposite compass point, with All and None swapping. Each listed case maps back
        /// to itself when inverted twice.
        /// </summary>
        public static Direction Invert(Direction input)
        {
            switch (input)
            {
                case Direction.West: return Direction.East;
                case Direction.East: return Direction.West;
                case Direction.North: return Direction.South;
                case Direction.South: return Direction.North;
                case Direction.All: return Direction.None;
                case Direction.None: return Direction.All;
                case Direction.NorthWest: return Direction.SouthEast;
                case Direction.NorthEast: return Direction.SouthWest;
                case Direction.SouthWest: return Direction.NorthEast;
                case Direction.SouthEast: return Direction.NorthWest;
            }
            // Reached only by a value outside the listed cases, such as a cast integer.
            return Direction.None;
        }

        public static Direction Inverse(this Direction input)
        {
            return Invert(input);
        }

        /// <summary>
        /// Straight directions have length 1. Diagonals put angleValue on both axes, so the default
        /// 0.7 gives a length of about 0.99, close to unit. All and None give zero, so a caller
        /// that moves by the result stays put.
        /// </summary>
        public static Vector2 ToVector(Direction direction, float angleValue = 0.7f)
        {
            switch (direction)
            {
                case Direction.West: return new Vector2(-1,0);
                case Direction.East: return new Vector2(1,0);
                case Direction.North: return new Vector2(0,-1);
                case Direction.South: return new Vector2(0,1);
                case Direction.All: return new Vector2(0,0);
                case Direction.None: return new Vector2(0,0);
                case Direction.NorthWest: return new Vector2(-angleValue,-angleValue);
                case Direction.NorthEast: return new Vector2(angleValue, -angleValue);
                case Direction.SouthWest: return new Vector2(-angleValue,angleValue);
                case Direction.SouthEast: return new Vector2(angleValue,angleValue);
            }
            return new Vector2(0, 0);
        }

        /// <summary>
        /// Unlike ToVector, diagonals are (±1, ±1) here, so a diagonal step moves one whole cell on
        /// each axis.
        /// </summary>
        public static Point2 ToPoint(Direction direction)
        {
            switch (direction)
            {
                case Direction.West: return new Point2(-1, 0);
                case Direction.East: return new Point2(1, 0);
                case Direction.North: return new Point2(0, -1);
                case Direction.South: return new Point2(0, 1);
                case Direction.All: return new Point2(0, 0);
                case Direction.None: return new Point2(0, 0);
                case Direction.NorthWest: return new Point2(-1, -1);
                case Direction.NorthEast: return new Point2(1, -1);
                case Direction.SouthWest: return new Point2(-1, 1);
                case Direction.SouthEast: return new Point2(1, 1);
            }
            return new Point2(0, 0);
        }

        public static Point2 Point(this Direction direction)
        {
            return ToPoint(direction);
        }

        /// <summary>
        /// Only the four straight directions count; diagonals, All and None give false.
        /// </summary>
        public static bool IsNSEW(this Direction dir)
        {
            return (dir == Direction.North || dir == Direction.South || dir == Direction.East || dir == Direction.West);
        }

        /// <summary>
        /// A zero vector returns None before Normalize, because normalizing it divides by a length
        /// of zero.
        /// </summary>
        public static Direction FromVector(Vector2 direction)
        {
            if (direction == Vector2.Zero)
                return Direction.None;

            // A NaN would fail every comparison below and come out as NorthWest, so it is rejected
            // here instead.
            if (float.IsNaN(direction.X) || float.IsNaN(direction.Y))
                throw new Exception("Cannot handle NaN values.");

            direction.Normalize();

            // Components under 0.134 in size after normalizing are snapped to zero, so a near-axis
            // vector counts as straight. For example, (1, 0.1) normalizes to about (0.995, 0.0995)
            // and gives East, while (1, 0.2) becomes about (0.981, 0.196) and gives SouthEast.
            if (direction.Y < 0.134f && direction.Y > -0.134f)
                direction.Y = 0f;
            if (direction.X < 0.134f && direction.X > -0.134f)
                direction.X = 0f;

            // A unit vector cannot have both components under 0.134, so at most one of them is
            // zeroed here, and the other still carries the sign.
            if (direction.X == 0) // north south
            {
                if (direction.Y > 0) return Direction.South; 
                else return Direction.North;
            }
            else if (direction.Y == 0) // east west
            {
                if (direction.X > 0) return Direction.East;
                return Direction.West;
            }

            // Both components are non-zero at this point, and their signs pick the diagonal;
            // positive Y means south.
            if (direction.Y > 0) // towards south
            {
                if (direction.X > 0) return Direction.SouthEast;
                return Direction.SouthWest;
            } 
            else // towards north
            {
                if (direction.X > 0) return Direction.NorthEast;
                return Direction.NorthWest;
            }
        }

        /// <summary>
        /// Returns a direction (8 way) from an angle in radians
        /// </summary>
        public static Direction FromRadians(float radians)
        {
            // C# % keeps the sign of the dividend, so a negative angle stays negative and needs
            // TwoPi added to land in 0..2π. For example, -0.1 becomes about 6.18, which is past
            // 337.5° and gives North.
            radians %= MathHelper.TwoPi;
            if (radians < 0)
                radians += MathHelper.TwoPi;

            // Zero is North and angles run clockwise, with East at 90°. Each direction owns a 45°
            // sector centred on its heading, and the degree bounds are turned into radians by
            // π/180. North's sector straddles zero, so both the first and the last branch return
            // it. For example, π/2 (1.571) is past 67.5° (1.178) but under 112.5° (1.963), so it
            // gives East.
            if (radians < 22.5 * 0.0174532925)
                return Direction.North;
            else if (radians < 67.5 * 0.0174532925)
                return Direction.NorthEast;
            else if (radians < 112.5 * 0.0174532925)
                return Direction.East;
            else if (radians < 157.5 * 0.0174532925)
                return Direction.SouthEast;
            else if (radians < 202.5 * 0.0174532925)
                return Direction.South;
            else if (radians < 247.5 * 0.0174532925)
                return Direction.SouthWest;
            else if (radians < 292.5 * 0.0174532925)
                return Direction.West;
            else if (radians < 337.5 * 0.0174532925)
                return Direction.NorthWest;
            else
                return Direction.North;
        }

        /// <summary>
        /// All and None are spelled out, and an unmatched value gives the text "NULL" rather than a
        /// null reference.
        /// </summary>
        public static string ToPrefix(Direction direction)
        {
            switch (direction)
            {
                case Direction.East: return "E";
                case Direction.West: return "W";
                case Direction.North: return "N";
                case Direction.South: return "S";
                case Direction.All: return "All";
                case Direction.None: return "None";
                case Direction.NorthWest: return "NW";
                case Direction.NorthEast: return "NE";
                case Direction.SouthWest: return "SW";
                case Direction.SouthEast: return "SE";
            }
            return "NULL";
        }

        /// <summary>
        /// Uses the same cases as ToPrefix with other letters: North and South become F and B, East
        /// and West become R and L, and the diagonals join them, so NorthWest is "FL".
        /// </summary>
        public static string ToPrefixHand(Direction direction)
        {
            switch (direction)
            {
                case Direction.East: return "R";
                case Direction.West: return "L";
                case Direction.North: return "F";
                case Direction.South: return "B";
                case Direction.All: return "All";
                case Direction.None: return "None";
                case Direction.NorthWest: return "FL";
                case Direction.NorthEast: return "FR";
                case Direction.SouthWest: return "BL";
                case Direction.SouthEast: return "BR";
            }
            return "NULL";
        }

        /// <summary>
        /// Turns East into the given direction. North is -Y, so it is a negative Z rotation, as
        /// the angles of FromRadians run clockwise.
        /// </summary>
        public static Matrix ToRotationMatrix(Direction direction)
        {
            // Each angle is measured from East, negative toward North, so NorthEast is -45 and
            // SouthWest is 135. All and None get Identity, the same as East.
            switch(direction)
            {
                case Direction.West: return Matrix.CreateRotationZ(MathHelper.ToRadians(180));
                case Direction.East: return Matrix.Identity;
                case Direction.North: return Matrix.CreateRotationZ(MathHelper.ToRadians(-90));
                case Direction.South: return Matrix.CreateRotationZ(MathHelper.ToRadians(90));
                case Direction.All: return Matrix.Identity;
                case Direction.None: return Matrix.Identity;
                case Direction.NorthWest: return Matrix.CreateRotationZ(MathHelper.ToRadians(-135));
                case Direction.NorthEast: return Matrix.CreateRotationZ(MathHelper.ToRadians(-45));
                case Direction.SouthWest: return Matrix.CreateRotationZ(MathHelper.ToRadians(135));
                case Direction.SouthEast: return Matrix.CreateRotationZ(MathHelper.ToRadians(45));
            }
            return Matrix.Identity;
        }

        /// <summary>
        /// Flips only the east–west part, matching a negated X in ToPoint. North, South, All and
        /// None are returned unchanged.
        /// </summary>
        public static Direction MirrorX(Direction input)
        {
            switch (input)
            {
                case Direction.West: return Direction.East;
                case Direction.East: return Direction.West;
                case Direction.North: return Direction.North;
                case Direction.South: return Direction.South;
                case Direction.All: return Direction.All;
                case Direction.None: return Direction.None;
                case Direction.NorthWest: return Direction.NorthEast;
                case Direction.NorthEast: return Direction.NorthWest;
                case Direction.SouthWest: return Direction.SouthEast;
                case Direction.SouthEast: return Direction.SouthWest;
            }
            return Direction.None;
        }

        /// <summary>
        /// Is the input one within 90 degrees of the input two?
        /// </summary>
        public static bool IsWithin90(Direction one, Direction two)
        {
            // A straight direction matches itself and its two neighbouring diagonals, and a
            // diagonal matches itself and its two neighbouring straight directions. Directions
            // exactly 90° apart, such as East and North, give false, and All as two always gives
            // true. The test is symmetric except for None: (All, None) is true but (None, All) is
            // false.
            switch(one)
            {
                case Direction.East:
                    if (two == Direction.All || two == Direction.East || two == Direction.SouthEast || two == Direction.NorthEast)
                        return true;
                    return false;
                case Direction.West:
                    if (two == Direction.All || two == Direction.West || two == Direction.SouthWest || two == Direction.NorthWest)
                        return true;
                    return false;
                case Direction.North:
                    if (two == Direction.All || two == Direction.North || two == Direction.NorthWest || two == Direction.NorthEast)
                        return true;
                    return false;
                case Direction.South:
                    if (two == Direction.All || two == Direction.South || two == Direction.SouthWest || two == Direction.SouthEast)
                        return true;
                    return false;
                case Direction.NorthWest:
                    if (two == Direction.All || two == Direction.North || two == Direction.NorthWest || two == Direction.West)
                        return true;
                    return false;
                case Direction.NorthEast:
                    if (two == Direction.All || two == Direction.North || two == Direction.NorthEast || two == Direction.East)
                        return true;
                    return false;
                case Direction.SouthWest:
                    if (two == Direction.All || two == Direction.South || two == Direction.SouthWest || two == Direction.West)
                        return true;
                    return false;
                case Direction.SouthEast:
                    if (two == Direction.All || two == Direction.South || two == Direction.SouthEast || two == Direction.East)
                        return true;
                    return false;
                // All as one matches any two, None included.
                case Direction.All:
                    return true;
            }

            // Reached when one is None or an unmatched value, so the result is false for every
            // two.
            return false;
        }
    }
}
