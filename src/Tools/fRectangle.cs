using Microsoft.Xna.Framework;

namespace Tools
{
    /// <summary>
    /// fRectangle : A rectangle with float position and size
    /// </summary>
    public struct fRectangle
    {
        /// <summary>
        /// Defines a fRectangle at 0, 0 with no size
        /// </summary>
        public static readonly fRectangle Empty = new fRectangle();

        public float X;
        public float Y;
        public float Width;
        public float Height;

        public fRectangle(Vector2 position, Vector2 size)
        {
            this.X = position.X;
            this.Y = position.Y;
            this.Width = size.X;
            this.Height = size.Y;
        }
    }
}
