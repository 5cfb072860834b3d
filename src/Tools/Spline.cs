/*
 * Represents a path of consecutive straight segments and samples positions along it by fraction of
 * total length. The total length is computed lazily and cached. RecalculateLines also builds the
 * cumulative length fractions per segment, which both LerpLinear overloads search to find the
 * segment that holds a phase. Encode and Decode convert between the segments and a point list, and
 * Center and bounds measure the axis-aligned box around every endpoint. Subclasses can replace the
 * segment list and then rely on the base RecalculateLines to refresh these cached measurements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Tools
{
    public class Spline
    {
        #region Constructor
        public Spline() { }
        public Spline(List<SimpleLine> Lines) { this.lines = Lines; }
        #endregion
        #region Lines
        public virtual List<SimpleLine> Lines
        {
            get { return lines; }
            set { lines = value; }
        }
        protected List<SimpleLine> lines = new List<SimpleLine>();
        #endregion
        #region Helpers
        /// <summary>
        /// Cumulative length fractions: each entry is the share of total length before a segment,
        /// starting at 0 and closed with 1, so segment lengths 2, 3 and 5 give 0, 0.2, 0.5 and 1.
        /// </summary>
        protected List<float> lineLengthsRel = new List<float>();
        /// <summary>
        /// -1 marks the total as not yet computed; Length and both LerpLinear overloads compute it
        /// on first use.
        /// </summary>
        protected float lengthTotal = -1;
        #endregion
        #region Interface
        public virtual void Initialize() {}
        public virtual void DrawLines(float thickness)
        {
            foreach (SimpleLine line in lines)
                line.DrawLine(thickness);
        }
        /// <summary>
        /// Finds the segment whose fraction range contains phase and interpolates within it by the
        /// local fraction: with fractions 0, 0.2, 0.5, 1, phase 0.35 picks segment 1 at p = (0.35 -
        /// 0.2) / 0.3 = 0.5, its midpoint. The fractions are filled only by RecalculateLines, not
        /// by the lazy length check above.
        /// </summary>
        public Vector2 LerpLinear(float phase)
        {
            if (lengthTotal == -1)
                CalculateLength();
            for (int i = 0; i < lineLengthsRel.Count - 1; i++)
                if (phase >= lineLengthsRel[i] && phase <= lineLengthsRel[i + 1])
                {
                    float p = (1f / (lineLengthsRel[i + 1] - lineLengthsRel[i])) * (phase - lineLengthsRel[i]);
                    return new Vector2(
                        MathHelper.Lerp(lines[i].StartPoint.X, lines[i].EndPoint.X, p),
                        MathHelper.Lerp(lines[i].StartPoint.Y, lines[i].EndPoint.Y, p));
                }
            // Reached when phase lies outside 0 to 1 or the fractions were never built; it blends
            // straight from the first start to the last end and ignores every point in between.
            return new Vector2(
                  MathHelper.Lerp(lines[0].StartPoint.X, lines[lines.Count - 1].EndPoint.X, phase),
                  MathHelper.Lerp(lines[0].StartPoint.Y, lines[lines.Count - 1].EndPoint.Y, phase));
        }
        /// <summary>
        /// Returns a segment of the combined list of lines, where 0 < phase < 1.
        /// The rotation out parameter is set to the rotation of the line segment and interphased if applicable.
        /// </summary>
        public Vector2 LerpLinear(float phase, out float rotation)
        {
            if (lengthTotal == -1)
                CalculateLength();
            for (int i = 0; i < lineLengthsRel.Count - 1; i++)
                if (phase >= lineLengthsRel[i] && phase <= lineLengthsRel[i + 1])
                {
                    float p = (1f / (lineLengthsRel[i + 1] - lineLengthsRel[i])) * (phase - lineLengthsRel[i]);
                    float rot1 = (float)lines[i].RotationRadians();
                    // Blends toward the next segment's angle across this segment; the last segment
                    // is paired with itself, so its rotation stays constant.
                    float rot2 = (float)lines[Math.Min(i + 1, lines.Count - 1)].RotationRadians();
                    // Moves rot2 by a full turn to within half a turn of rot1, so the blend runs
                    // across the wrap rather than sweeping through almost a whole circle.
                    rot2 = rot1 + Maths.WrapAngle(rot2 - rot1);
                    rotation = MathHelper.Lerp(rot1, rot2, p);
                    return new Vector2(
                        MathHelper.Lerp(lines[i].StartPoint.X, lines[i].EndPoint.X, p),
                        MathHelper.Lerp(lines[i].StartPoint.Y, lines[i].EndPoint.Y, p)); 
                }
            // Same fallback as the position, with the two angles blended without wrapping.
            rotation = MathHelper.Lerp((float)lines[0].RotationRadians(),
                (float)lines[lines.Count - 1].RotationRadians(), phase);
            return new Vector2(
                   MathHelper.Lerp(lines[0].StartPoint.X, lines[lines.Count - 1].EndPoint.X, phase),
                   MathHelper.Lerp(lines[0].StartPoint.Y, lines[lines.Count - 1].EndPoint.Y, phase));
        }
        /// <summary>
        /// Returns the cached total, computing it on the first call; after that only
        /// RecalculateLines refreshes it.
        /// </summary>
        public float Length()
        {
            if (lengthTotal == -1)
                CalculateLength();
            return lengthTotal;
        }
        #endregion
        #region Helper
        private void CalculateLength()
        {
            float total = 0;
            foreach (SimpleLine line in lines)
                total += line.Length();
            lengthTotal = total;
        }
        private void CalculateRelativeLengths()
        {
            // With no lines or zero total length the method returns before clearing, so earlier
            // fractions stay in place.
            if (Lines.Count == 0 || lengthTotal <= 0)
                return;

            lineLengthsRel.Clear();
            lineLengthsRel.Add(0);
            lineLengthsRel.Add(Lines[0].Length() / lengthTotal);
            // Each entry adds segment i's share to the previous sum; the last segment's share is
            // never added, and the list is closed with an exact 1 instead, so float drift cannot
            // leave the end short of 1.
            for (int i = 1; i < Lines.Count - 1; i++)
                lineLengthsRel.Add(lineLengthsRel[i] + (Lines[i].Length() / lengthTotal));
            lineLengthsRel.Add(1);
        }
        /// <summary>
        /// To be called after initialization, changes of Lines or more persistently if the lines are changed.
        /// </summary>
        public virtual void RecalculateLines()
        {
            CalculateLength();
            CalculateRelativeLengths();
        }
        #endregion
        #region Encoding
        /// <summary>
        /// Writes each segment's start point and then the final end point, assuming segments are
        /// chained end to start; n segments give n + 1 points, and with no segments the last-index
        /// lookup throws.
        /// </summary>
        public List<Vector2> Encode()
        {
            List<Vector2> code = new List<Vector2>();
            for (int i = 0; i < lines.Count; i++)
                code.Add(lines[i].StartPoint);
            code.Add(lines[lines.Count - 1].EndPoint);
            return code;
        }
        /// <summary>
        /// Rebuilds segments from consecutive point pairs, so n points give n - 1 segments; cached
        /// lengths are not updated here, so RecalculateLines should follow.
        /// </summary>
        public void Decode(List<Vector2> code)
        {
            lines.Clear();
            for (int i = 0; i < code.Count - 1; i++)
                lines.Add(new SimpleLine(code[i], code[i + 1]));
        }
        #endregion
        #region Location Helper
        /// <summary>
        /// Find center between all vertices.
        /// </summary>
        public Vector2 Center()
        {
            if (lines.Count == 0)
                return Vector2.Zero;

            // Returns the middle of the bounding box of all endpoints, not their average:
            // endpoints (0,0), (4,0) and (4,2) give (2,1).
            Vector2 min = lines[0].StartPoint;
            Vector2 max = lines[0].StartPoint;
            foreach (SimpleLine line in lines)
            {
                if (line.StartPoint.X < min.X) min.X = line.StartPoint.X;
                if (line.StartPoint.X > max.X) max.X = line.StartPoint.X;
                if (line.StartPoint.Y < min.Y) min.Y = line.StartPoint.Y;
                if (line.StartPoint.Y > max.Y) max.Y = line.StartPoint.Y;

                if (line.EndPoint.X < min.X) min.X = line.EndPoint.X;
                if (line.EndPoint.X > max.X) max.X = line.EndPoint.X;
                if (line.EndPoint.Y < min.Y) min.Y = line.EndPoint.Y;
                if (line.EndPoint.Y > max.Y) max.Y = line.EndPoint.Y;
            }
            return  min + (max - min) / 2f;
        }
        public fRectangle bounds()
        {
            // Builds the same box as Center, as a rectangle with corner min and size max - min;
            // with no lines it returns fRectangle.Empty.
            if (lines.Count == 0)
                return fRectangle.Empty;

            Vector2 min = lines[0].StartPoint;
            Vector2 max = lines[0].StartPoint;
            foreach (SimpleLine line in lines)
            {
                if (line.StartPoint.X < min.X) min.X = line.StartPoint.X;
                if (line.StartPoint.X > max.X) max.X = line.StartPoint.X;
                if (line.StartPoint.Y < min.Y) min.Y = line.StartPoint.Y;
                if (line.StartPoint.Y > max.Y) max.Y = line.StartPoint.Y;

                if (line.EndPoint.X < min.X) min.X = line.EndPoint.X;
                if (line.EndPoint.X > max.X) max.X = line.EndPoint.X;
                if (line.EndPoint.Y < min.Y) min.Y = line.EndPoint.Y;
                if (line.EndPoint.Y > max.Y) max.Y = line.EndPoint.Y;
            }
            return new fRectangle(min, max - min);
        }
        #endregion
    }
}
