/*
 * Represents an axis-aligned box by two float corners, Min and Max, and works out edges, size and
 * position from them on every read, so changing a corner changes the derived values with it. Point
 * and box queries come in two kinds: Contains counts anything on the boundary as inside, while
 * Intersects needs real overlap, so boxes that only share an edge do not intersect. Conversions to
 * and from XNA's integer Rectangle, translation, centred scaling and per-axis scaling each return
 * a new box and leave the operand as it was.
 */
using Microsoft.Xna.Framework;

namespace Tools
{
    public struct AABB
    {
        /// <summary>
        /// The size is not stored, only Max as pos plus size, so Width and Height are recomputed as
        /// Max minus Min whenever they are read.
        /// </summary>
        public AABB(Vector2 pos, Vector2 size)
        {
            Min = pos;
            Max = pos + size;
        }

        public AABB(float x, float y, float W, float H)
        {
            Min = new Vector2(x, y);
            Max = new Vector2(x + W, y + H);
        }

        /// <summary>
        /// Gets the position of the left edge of this rectangle.
        /// </summary>
        public float Left
        {
            get { return this.Min.X; }
        }

        /// <summary>
        /// Gets the position of the right edge of this rectangle.
        /// </summary>
        public float Right
        {
            get { return this.Max.X; }
        }

        /// <summary>
        /// Gets the position of the top edge of this rectangle.
        /// </summary>
        public float Top
        {
            // Top is the smaller Y and Bottom the larger, so Y grows downward as on screen.
            get { return Min.Y; }
        }

        /// <summary>
        /// Gets the position of the bottom edge of this rectangle.
        /// </summary>
        public float Bottom
        {
            get { return Max.Y; }
        }

        public float Width
        {
            get { return Max.X - Min.X; }
        }

        public float Height
        {
            get { return Max.Y - Min.Y; }
        }

        public Vector2 Size
        {
            get { return new Vector2(Max.X - Min.X, Max.Y - Min.Y); }
        }

        public float X { get { return Min.X; } }
        public float Y { get { return Min.Y; } }

        /// <summary>
        /// Determines if a point is located within the Rectangle's defined range.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool Contains(Vector2 point)
        {
            if (point.X < Left) return false;
            else if (point.X > Right) return false;
            else if (point.Y < Top) return false;
            else if (point.Y > Bottom) return false;
            else return true;
        }

        /// <summary>
        /// True only when every edge of the given box lies on or inside this box's edges, so a box
        /// contains itself.
        /// </summary>
        public bool Contains(AABB rectangle)
        {
            if (rectangle.Left < Left) return false;
            else if (rectangle.Right > Right) return false;
            else if (rectangle.Top < Top) return false;
            else if (rectangle.Bottom > Bottom) return false;
            else return true;
        }

        /// <summary>
        /// The same edge test against an integer Rectangle, whose int edges are widened to float
        /// for the comparisons.
        /// </summary>
        public bool Contains(Rectangle rectangle)
        {
            if (rectangle.Left < Left) return false;
            else if (rectangle.Right > Right) return false;
            else if (rectangle.Top < Top) return false;
            else if (rectangle.Bottom > Bottom) return false;
            else return true;
        }

        /// <summary>
        /// Determines if a point is located strictly inside the Rectangle's defined range.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool Intersects(Vector2 point)
        {
            if (point.X <= Left) return false;
            else if (point.X >= Right) return false;
            else if (point.Y <= Top) return false;
            else if (point.Y >= Bottom) return false;
            else return true;
        }

        /// <summary>
        /// The boxes are disjoint when one lies wholly to one side of the other on X or on Y, and
        /// equal edges count as disjoint, so (0,0,10,10) and (10,0,5,5) do not intersect.
        /// </summary>
        public bool Intersects(AABB rectangle)
        {
            if (rectangle.Right <= Left) return false;
            else if (rectangle.Left >= Right) return false;
            else if (rectangle.Bottom <= Top) return false;
            else if (rectangle.Top >= Bottom) return false;
            else return true;
        }

        public bool Intersects(Rectangle rectangle)
        {
            if (rectangle.Right <= Left) return false;
            else if (rectangle.Left >= Right) return false;
            else if (rectangle.Bottom <= Top) return false;
            else if (rectangle.Top >= Bottom) return false;
            else return true;
        }

        /// <summary>
        /// The casts truncate toward zero rather than round: Min (1.7,-0.5) and Max (5.2,3) give
        /// Rectangle(1, 0, 3, 3), because the width 3.5 is also truncated to 3.
        /// </summary>
        public static explicit operator Rectangle(AABB value)
        {
            return new Rectangle((int)value.Min.X, (int)value.Min.Y,
                (int)(value.Max.X - value.Min.X), (int)(value.Max.Y - value.Min.Y));
        }

        /// <summary>
        /// This can be implicit because every int converts to float without loss, so a Rectangle
        /// can be passed wherever an AABB is expected.
        /// </summary>
        public static implicit operator AABB(Rectangle rect)
        {
            return new AABB(rect.X, rect.Y, rect.Width, rect.Height);
        }


        /// <summary>
        /// Both corners move by the same offset, so width and height stay the same.
        /// </summary>
        public static AABB operator +(AABB value, Vector2 moveOffset)
        {
            AABB r = new AABB();
            r.Min = value.Min + moveOffset;
            r.Max = value.Max + moveOffset;
            return r;
        }

        /// <summary>
        /// Scales the box about its centre. For example, (0,0,10,10) * 2 gives (-5,-5,20,20).
        /// </summary>
        public static AABB operator *(AABB value, float amount)
        {
            return new AABB(value.Min.X + value.Width * (1 - amount) / 2,
                value.Min.Y + value.Height * (1 - amount) / 2,
                value.Width * amount,
                value.Height * amount);
        }

        /// <summary>
        /// Scales about the origin rather than the centre, since position and size are both
        /// multiplied: (2,4,6,8) scaled by (2,0.5) gives (4,2,12,4), and ScaleDivide reverses it
        /// for nonzero factors.
        /// </summary>
        public AABB Scale(Vector2 scale)
        {
            return new AABB(Min.X * scale.X, Min.Y*scale.Y, Width*scale.X, Height*scale.Y);
        }

        public AABB ScaleDivide(Vector2 scale)
        {
            return new AABB(Min.X / scale.X, Min.Y / scale.Y, Width / scale.X, Height / scale.Y);
        }

        public Vector2 Min;
        public Vector2 Max;
    }
}
