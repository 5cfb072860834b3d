using System;
using Microsoft.Xna.Framework;

namespace Tools
{
    /// <summary>
    /// A straight line from StartPoint to EndPoint.
    /// </summary>
    public class SimpleLine
    {
        public Vector2 StartPoint;
        public Vector2 EndPoint;

        public SimpleLine(Vector2 startPoint, Vector2 endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        /// <summary>
        /// Draws nothing: its one caller, Spline.DrawLines, hands it no batch or texture to draw
        /// with, and nothing in the program draws splines.
        /// </summary>
        public void DrawLine(float thickness)
        {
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
