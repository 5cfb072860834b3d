/*
 * Keeps a list of control lines. On RecalculateLines it replaces the inherited segment list with a
 * smoothed polyline, built from them either as one Bezier curve or by Catmull-Rom interpolation,
 * then lets the base class recompute lengths and fractions. Itterations sets how densely each
 * method samples. ResetToOriginal puts the control lines back as the segment list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace Tools
{
    public class SplineSmoothed : Spline
    {
        #region Constructor
        public SplineSmoothed() { }
        public SplineSmoothed(List<SimpleLine> Lines, int itterations, SplineSmoothMethod method)
        {
            linesBase = Lines;
            Itterations = itterations;
            Method = method;
        }
        #endregion
        #region Lines
        public List<SimpleLine> LinesBase
        {
            get { return linesBase; }
            set { linesBase = value; }
        }
        public SplineSmoothMethod Method = SplineSmoothMethod.CatmullRom;
        /// <summary>
        /// Control lines the smoothing reads from; both smoothing methods only read the list passed
        /// in.
        /// </summary>
        protected List<SimpleLine> linesBase = new List<SimpleLine>();
        #endregion
        #region Variables
        /// <summary>
        /// The number of new created lines per original line.
        /// </summary>
        public int Itterations = 5;
        #endregion
        #region Interface
        /// <summary>
        /// To be called after initialization, changes of Lines or more persistently if the lines are changed.
        /// </summary>
        public override void RecalculateLines()
        {
            // Any Method value other than these two leaves lines unchanged before the lengths are
            // recomputed.
            switch (Method)
            {
                case SplineSmoothMethod.Bezier:
                    lines = CalculateBezier(linesBase, Itterations);
                    break;
                case SplineSmoothMethod.CatmullRom:
                    lines = CalculateCatmullRom(linesBase, Itterations);
                    break;
            }
            base.RecalculateLines();
        }
        #endregion
        #region Static Helper
        public static List<SimpleLine> CalculateBezier(List<SimpleLine> input, int itterations)
        {
            // Takes the start point of each input line as a control point of one Bezier curve of
            // degree count - 1, so the last line's end point is not used.
            List<Vector2> points = new List<Vector2>();
            foreach (SimpleLine line in input)
                points.Add(line.StartPoint);

            List<Vector2> output = new List<Vector2>();
            int numPts = points.Count - 1;
            // Samples itterations evenly spaced parameters from 0 to 1: with 5, u steps by 0.25
            // through 0, 0.25, 0.5, 0.75 and 1, giving 5 points and 4 lines.
            float incr = 1f / (itterations - 1);
            float u = 0;
            for(int i = 0; i != itterations; i++)
            {
                // Summed float steps can land just short of 1; snapping makes the last sample fall
                // exactly on the curve's end.
                if (1 - u < 5e-06)
                    u = 1;

                Vector2 curvePoint = Vector2.Zero;
                for (int j = 0; j != points.Count; j++)
                {
                    // Each control point is weighted by Maths.BernsteinBasis for degree numPts,
                    // index j and parameter u, and the weighted points are summed.
                    var temp = Maths.BernsteinBasis(numPts, j, u);
                    curvePoint += new Vector2(
                        (temp * points[j].X),
                        (temp * points[j].Y));
                }
                output.Add(curvePoint);
                u += incr;
            }
            List<SimpleLine> result = new List<SimpleLine>();
            for (int j = 0; j < output.Count - 1; j++)
                result.Add(new SimpleLine(output[j], output[j + 1]));
            return result;
        }
        public static List<SimpleLine> CalculateCatmullRom(List<SimpleLine> input, int itterations)
        {
            if (input.Count == 0)
                return new List<SimpleLine>();

            // Copies the list so that the padding lines added next do not change the caller's
            // list.
            input = new List<SimpleLine>(input);
            // Adds a line before the first and one after the last, each extending the path outward
            // by half of the end segment's vector, so the end segments get outer control points.
            input.Insert(0, new SimpleLine((input[0].StartPoint - 0.5f * (input[0].EndPoint - input[0].StartPoint)),
                input[0].StartPoint));
            input.Add(new SimpleLine(input[input.Count - 1].EndPoint,
                input[input.Count - 1].EndPoint + 0.5f * (input[input.Count - 1].EndPoint - input[input.Count - 1].StartPoint)));

            List<SimpleLine> output = new List<SimpleLine>(input.Count * itterations);
            List<Vector2> outputPoints = new List<Vector2>(input.Count * itterations);

            // Samples each original line (indices 1 to Count - 2 after padding) at t = j /
            // itterations between its start and end, using the previous line's start and the next
            // line's end as outer control points. Only the last original line adds t = 1, so
            // shared endpoints are not duplicated: 3 lines at 5 iterations give 5 + 5 + 6 = 16
            // points and 15 segments.
            for (int i = 1; i < input.Count-1; i++)
            {
                for (int j = 0; j < itterations + (i == input.Count-2  ? 1 : 0); j++)
                {
                    outputPoints.Add(
                    new Vector2(
                        MathHelper.CatmullRom(input[i-1].StartPoint.X, input[i].StartPoint.X, input[i].EndPoint.X, input[i + 1].EndPoint.X, (1f / itterations) * j),
                        MathHelper.CatmullRom(input[i-1].StartPoint.Y, input[i].StartPoint.Y, input[i].EndPoint.Y, input[i + 1].EndPoint.Y, (1f / itterations) * j)));
                }
            }
            for (int j = 0; j < outputPoints.Count-1; j++)
                output.Add(new SimpleLine(outputPoints[j], outputPoints[j + 1]));
            return output;
        }

        public void ResetToOriginal()
        {
            // Uses the control list itself as the segment list rather than a copy, and leaves the
            // cached lengths and fractions as they were.
            lines = linesBase;
        }
        #endregion
    }
}
