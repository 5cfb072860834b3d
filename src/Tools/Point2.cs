using System;
using Microsoft.Xna.Framework;

namespace Tools
{
    /// <summary>
    /// Point2 : Describes a 2D point with integer coordinates
    /// </summary>
    public struct Point2 : IEquatable<Point2>
    {
        /// <summary>
        /// Defines a Point2 with 0, 0 as its public coordinates
        /// </summary>
        public static readonly Point2 Zero = new Point2(0, 0);

        public int X;
        public int Y;

        public Point2(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public static Point2 operator +(Point2 a, Point2 b)
        {
            return new Point2(a.X + b.X, a.Y + b.Y);
        }
        public static Point2 operator -(Point2 a, Point2 b)
        {
            return new Point2(a.X - b.X, a.Y - b.Y);
        }
        /// <summary>
        /// Integer division truncates each coordinate, so (5, 3) / 2 gives (2, 1).
        /// </summary>
        public static Point2 operator /(Point2 a, int divisor)
        {
            return new Point2(a.X / divisor, a.Y / divisor);
        }

        public static explicit operator Point2(Point a)
        {
            return new Point2(a.X, a.Y);
        }
        public static implicit operator Point(Point2 a)
        {
            return new Point(a.X, a.Y);
        }
        /// <summary>
        /// Every int coordinate has a float value, so this conversion is implicit.
        /// </summary>
        public static implicit operator Vector2(Point2 a)
        {
            return new Vector2(a.X, a.Y);
        }

        /// <summary>
        /// Equal only when both coordinates match.
        /// </summary>
        public bool Equals(Point2 other)
        {
            return X == other.X && Y == other.Y;
        }
    }
}
