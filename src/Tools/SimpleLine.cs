using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tools
{
    /// <summary>
    /// A straight line from StartPoint to EndPoint.
    /// </summary>
    public class SimpleLine
    {
        /// <summary>
        /// DrawLine draws with this batch, between its Begin and End, and stretches this one-pixel
        /// texture along the line. Both must be set before the first DrawLine.
        /// </summary>
        public static SpriteBatch SpriteBatch;
        public static Texture2D Pixel;

        public Vector2 StartPoint;
        public Vector2 EndPoint;

        public SimpleLine(Vector2 startPoint, Vector2 endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        /// <summary>
        /// The pixel is scaled to Length by thickness, turned to the line's angle and centred on
        /// the line across its thickness.
        /// </summary>
        public void DrawLine(float thickness)
        {
            SpriteBatch.Draw(Pixel, StartPoint, null, Color.White, (float)RotationRadians(),
                new Vector2(0, 0.5f), new Vector2(Length(), thickness), SpriteEffects.None, 0);
        }

        public float Length()
        {
            return (EndPoint - StartPoint).Length();
        }

        /// <summary>
        /// The angle of the line from the X axis, in -π..π.
        /// </summary>
        public double RotationRadians()
        {
            return RotationRadians(StartPoint, EndPoint);
        }

        /// <summary>
        /// Atan2 takes Y first; with Y growing downward, (0,0) to (0,1) gives π/2.
        /// </summary>
        public static double RotationRadians(Vector2 startPoint, Vector2 endPoint)
        {
            return Math.Atan2(endPoint.Y - startPoint.Y, endPoint.X - startPoint.X);
        }
    }
}
