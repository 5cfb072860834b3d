using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Tools
{
    /// <summary>
    /// Provides Mathimatical Functions
    /// </summary>
    public static class Maths
    {
        #region Geometry

        /// <summary>
        /// Tests whether a point lies within a tolerance of the segment from lineA to lineB,
        /// checking the bounding box first and then the line itself.
        /// </summary>
        public static bool PointOnLineCollision(Vector2 point, Vector2 lineA, Vector2 lineB, float tolerance)
        {
            // ensure P1 is the leftmost end of the line segment
            if (lineA.X > lineB.X)
            {
                // Swapping the ends lets the X range test below use lineA.X as the minimum and
                // lineB.X as the maximum.
                Vector2 temp = lineA;
                lineA = lineB;
                lineB = temp;
            }

            // do the bounding boxes overlap?  if so, it could be on the line
            // else quitly return false
            if (point.X + tolerance >= lineA.X  &&
                point.X - tolerance <= lineB.X  &&
                point.Y + tolerance >= Math.Min(lineA.Y, lineB.Y) && 
                point.Y - tolerance <= Math.Max(lineA.Y, lineB.Y)  )
            {
                // The first comparison matches on X only, so a line through lineA has the same
                // slope and intercept with the ends in either order.
                double dx = lineB.X - lineA.X,
                    dy = lineB.Y - lineA.Y;

                // is it vertical or horizontal?
                if (dx == 0 || dy == 0)
                    return true;

                else
                {
                    // doesn't handle vertical or horizontal lines - we already did that
                    double slope = dy / dx;
                    // This is the c in y = mx + c, taken from the leftmost end. For example, (0,1)
                    // to (2,5) gives slope 2 and intercept 1.
                    double intercept = lineA.Y - (lineA.X * slope);
                    double yValue = point.X * slope + intercept;

                    // Only the vertical gap to the line is measured, not the perpendicular
                    // distance. A steep line therefore accepts fewer points for the same
                    // tolerance.
                    return point.Y - tolerance <= yValue && yValue <= point.Y + tolerance;
                }
            }
            // The point is outside the segment's box, widened by the tolerance on every side.
            return false;
        }

        #endregion

        /// <summary>
        /// Caluculates the sine function quickly.
        /// </summary>
        /// <param name="x">Value representing an angle in radians.</param>
        /// <returns>The sine of the value.</returns>
        public static float FastSin(float x)
        {
            // always wrap input angle to -PI..PI
            if (x > 0)
            {
                // C# % keeps the sign of the dividend, so positive and negative inputs need
                // separate shifts. For example, 3π/2 becomes 5π/2, then π/2, then -π/2.
                x += MathHelper.Pi;
                x %= MathHelper.TwoPi;
                x -= MathHelper.Pi;
            }
            else
            {
                // Shifting down before the remainder keeps negative inputs in -π..π. For example,
                // -3π/2 becomes -5π/2, then -π/2, then π/2.
                x -= MathHelper.Pi;
                x %= MathHelper.TwoPi;
                x += MathHelper.Pi;
            }

            // This parabola matches sine at 0, ±π/2 and ±π. At x = π/2 it gives 2.0 - 1.0 = 1.0.
            float temp = 1.27323954f * x - 0.405284735f * x * Math.Abs(x);

            // This correction step sharpens the parabola towards the true curve. At temp = 1 the
            // added term is 0.225 * (1 - 1) = 0, so the peak stays at 1.
            return 0.225f * (temp * Math.Abs(temp) - temp) + temp;
        }

        /// <summary>
        /// Caluculates the cosine function quickly.
        /// </summary>
        /// <param name="y">Value representing an angle in radians.</param>
        /// <returns>The cosine of the value.</returns>
        public static float FastCos(float y)
        {
            // Cosine is sine shifted by a quarter turn. FastSin wraps the sum itself, so any input
            // range works here.
            return FastSin((float)y + (float)Math.PI / 2.0f);
        }
        
        /// <summary>
        /// This divides by FastCos, so near ±π/2 the result grows very large and can reach infinity
        /// or NaN.
        /// </summary>
        public static float FastTan(float x)
        {
            return FastSin(x) / FastCos(x);
        }

        /// <summary>
        /// Sine comes first here, so X holds the sine and Y holds the cosine.
        /// </summary>
        public static Vector2 FastSinCos(float rotation)
        {
            return new Vector2(FastSin(rotation), FastCos(rotation));
        }

        /// <summary>
        /// Finds the modulus.
        /// </summary>
        /// <param name="x">Left hand side of the function.</param>
        /// <param name="m">Right hand side of the function.</param>
        /// <returns>The modulus.</returns>
        public static int Mod(int x, int m)
        {
            // C# % takes the sign of x, so -1 % 3 gives -1.
            int r = x % m;

            // Adding m moves a negative remainder into 0..m-1, so Mod(-1, 3) is 2. An m of zero
            // throws on the % above.
            return r < 0 ? r + m : r;
        }
        /// <summary>
        /// Finds the modulus.
        /// </summary>
        /// <param name="x">Left hand side of the function.</param>
        /// <param name="m">Right hand side of the function.</param>
        /// <returns>The modulus.</returns>
        public static float Mod(float x, float m)
        {
            // Same rule as the int overload, so Mod(-1f, 3f) is 2f. With a float m of zero, %
            // gives NaN instead of throwing.
            float r = x % m;
            return r < 0 ? r + m : r;
        }

        /// <summary>
        /// Returns the remainder of the magnitude, so the result is never negative. For example, -7
        /// % 3 is -1, and this returns 1.
        /// </summary>
        public static float ModKeep(float number, float modulus)
        {
            // The sign has to be read before % is applied. This step also sets the sign of a zero
            // result.
            float first = number;
            number = number % modulus;

            if (first < 0)
                return number * -1;
            else
                return number;
        }

        /// <summary>
        /// Zero and negative inputs both go through the negation, so 0 comes back as zero.
        /// </summary>
        public static float MakePositive(float number)
        {
            if (number > 0)
                return number;
            return number * -1;
        }

        public static int MakePositive(int number)
        {
            if (number > 0)
                return number;
            return number * -1;
        }

        /// <summary>
        /// Zero goes through the negation, so the result is zero, not a negative number.
        /// </summary>
        public static float MakeNegative(float number)
        {
            if (number < 0)
                return number;
            return number * -1;
        }

        public static int MakeNegative(int number)
        {
            if (number < 0)
                return number;
            return number * -1;
        }

        /// <summary>
        /// Turns the quadrant-blind Atan result into an angle chosen by the signs of X and Z.
        /// </summary>
        public static float GetDirectionToCentre(Vector3 Position)
        {
            // Atan only covers -π/2..π/2. The branches below use the signs of X and Z to pick the
            // quadrant. A Z of zero would give ±infinity here and the wrong half-turn, so it is
            // answered first.
            if (Position.Z == 0)
                return Position.X > 0 ? 3 * MathHelper.PiOver2 : MathHelper.PiOver2;
            float a = (float)Math.Atan((double)(Position.X / Position.Z));

                if (Position.X > 0)
                    if (Position.Z > 0)
                        return -a;
                    else
                        return MathHelper.Pi - a;
                else
                    if (Position.Z > 0)
                        return MathHelper.TwoPi - a;
                    else
                        return MathHelper.Pi - a;
        }

        /// <summary>
        /// Returns the step to add to source, not the new position. Equal points return zero before
        /// the Normalize below, which would otherwise divide by a zero length.
        /// </summary>
        public static Vector2 Follow(Vector2 source, Vector2 target, float movespeed)
        {
            if (source == target)
                return Vector2.Zero;

            Vector2 directionVector = target - source;

            // The direction is never zero length here, because equal points returned above.
            directionVector.Normalize();
            // A speed of 5 towards a target 3 away on X gives a move of 5, which the check below
            // shortens to 3.
            Vector2 moveVector = (directionVector * movespeed);
            // If we will travel over our target position then stop
            if ((source.X < target.X && source.X + moveVector.X > target.X) ||
                (source.X > target.X && source.X + moveVector.X < target.X) ||
                (source.Y < target.Y && source.Y + moveVector.Y > target.Y) ||
                (source.Y > target.Y && source.Y + moveVector.Y < target.Y))
                return target - source;

            return moveVector;
        }

        /// <summary>
        /// Unlike Follow, this version never shortens the last step, so a step can carry past the
        /// target.
        /// </summary>
        public static Vector3 Follow3D(Vector3 source, Vector3 target, float movespeed)
        {
            if (source == target)
                return Vector3.Zero;

            Vector3 directionVector = target - source;

            directionVector.Normalize();
            Vector3 moveVector = (directionVector * movespeed);

            return moveVector;
        }

        /// <summary>
        /// All three angles are wrapped to -π..π before the comparison. The result is therefore
        /// always in that range.
        /// </summary>
        public static float AngleClamp(float angle, float min, float max)
        {
            angle = WrapAngle(angle);
            min = WrapAngle(min);
            max = WrapAngle(max);

            if (angle < min)
                return min;
            else if (angle > max)
                return max;
            else
                return angle;
        }

        /// <summary>
        /// Returns the new facing angle, moved towards the target by at most turnSpeed.
        /// </summary>
        public static float TurnToFace(Vector2 position, Vector2 faceThis, float currentAngle, float turnSpeed)
        {
            // consider this diagram:
            //         B 
            //        /|
            //      /  |
            //    / x  | y
            //  A ------
            // 
            // A is the position of the entity, and B is the position where we want the entity to face.
            // currentAngle tells us which way A is facing, and we want to know how much we have to add to
            // that so that A will be facing B.

            // These two lines get x and y as described above.
            float x = faceThis.X - position.X;
            // Atan2 below takes y first, so the angle is measured from +X towards +Y.
            float y = faceThis.Y - position.Y;
            
            // Now, the angle we want to turn to is the atan2 of x and y.
            // (If we were to find the angle to turn to facing east, this+currentAngle would be 0.)
            var desiredAngle = (float)(Math.Atan2(y, x));

            // How much do we have to turn to face that?
            float difference = WrapAngle(desiredAngle - currentAngle);

            // but our turnSpeed limits us
            difference = MathHelper.Clamp(difference, -turnSpeed, turnSpeed);

            // Finally, return the sum of our turn angle and our current angle. This is the new angle we should be facing.
            return WrapAngle(currentAngle + difference);
        }

        /// <summary>
        /// Same as the overload above, but the caller supplies the desired angle directly.
        /// </summary>
        public static float TurnToFace(float currentAngle, float desiredAngle, float turnSpeed)
        {
            // How much do we have to turn to face that?
            float difference = WrapAngle(desiredAngle - currentAngle);

            // but our turnSpeed limits us
            difference = MathHelper.Clamp(difference, -turnSpeed, turnSpeed);

            // Finally, return the sum of our turn angle and our current angle. This is the new angle we should be facing.
            return WrapAngle(currentAngle + difference);
        }

        /// <summary>
        /// Brings the angle into -π..π by whole turns. The loops run once per turn away, so very
        /// large inputs take many passes.
        /// </summary>
        public static float WrapAngle(float radians)
        {
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }

        /// <summary>
        /// Double version of the same wrapping. It still steps by the float constants from
        /// MathHelper.
        /// </summary>
        public static double WrapAngle(double radians)
        {
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }

        /// <summary>
        /// Moves Value towards Target by Amount without passing it. For example, (10, 7, 5) returns
        /// 7, and (10, 7, 2) returns 8.
        /// </summary>
        public static float TendTo(float Value, float Target, float Amount)
        {
            // The assignment inside the condition updates Value, so the second test below sees the
            // moved value.
            if (Value > Target)
                if ((Value = Value - Amount) < Target)
                    return Target;

            // After a downward step this test fails, because Value is already at or above Target.
            // So only one step is taken per call.
            if (Value < Target)
                if ((Value = Value + Amount) > Target)
                    return Target;

            return Value;
        }

        /// <summary>
        /// Each axis moves on its own with its own amount, so the two axes can arrive at different
        /// times.
        /// </summary>
        public static Vector2 TendToV2(Vector2 source, Vector2 target, Vector2 amount)
        {
            return new Vector2(TendTo(source.X, target.X, amount.X), TendTo(source.Y, target.Y, amount.Y));
        }

        public static Vector2 ClampV2(Vector2 source, Vector2 min, Vector2 max)
        {
            return new Vector2(MathHelper.Clamp(source.X, min.X, max.X), MathHelper.Clamp(source.Y, min.Y, max.Y));
        }

        public static Vector3 ClampV3(Vector3 source, Vector3 min, Vector3 max)
        {
            return new Vector3(MathHelper.Clamp(source.X, min.X, max.X), MathHelper.Clamp(source.Y, min.Y, max.Y), MathHelper.Clamp(source.Z, min.Z, max.Z));
        }

        public static Vector3 V3InvertY(Vector3 source)
        {
            return new Vector3(source.X, -source.Y, source.Z);
        }

        public static Vector2 V2InvertY(Vector2 source)
        {
            return new Vector2(source.X, -source.Y);
        }

        /// <summary>
        /// The cast truncates towards zero, so -0.5 becomes 0 and 1.9 becomes 1.
        /// </summary>
        public static Point2 V2toPoint(Vector2 input)
        {
            return new Point2((int)input.X, (int)input.Y);
        }

        public static Vector2 PointToV2(Point2 input)
        {
            return new Vector2(input.X, input.Y);
        }

        /// <summary>
        /// SmoothStep eases in and out. lerpAmount should be in 0..1.
        /// </summary>
        public static Vector2 SmoothLerpV2(Vector2 source, Vector2 target, float lerpAmount)
        {
            return new Vector2(MathHelper.SmoothStep(source.X, target.X, lerpAmount),
                MathHelper.SmoothStep(source.Y, target.Y, lerpAmount));
        }

        public static Vector3 SmoothLerpV3(Vector3 source, Vector3 target, float lerpAmount)
        {
            return new Vector3(MathHelper.SmoothStep(source.X, target.X, lerpAmount),
                MathHelper.SmoothStep(source.Y, target.Y, lerpAmount),
                MathHelper.SmoothStep(source.Z, target.Z, lerpAmount));
        }

        public static Vector2 LerpV2(Vector2 source, Vector2 target, float lerpAmount)
        {
            return new Vector2(MathHelper.Lerp(source.X, target.X, lerpAmount),
                MathHelper.Lerp(source.Y, target.Y, lerpAmount));
        }

        public static Vector3 LerpV3(Vector3 source, Vector3 target, float lerpAmount)
        {
            return new Vector3(MathHelper.Lerp(source.X, target.X, lerpAmount),
                MathHelper.Lerp(source.Y, target.Y, lerpAmount),
                MathHelper.Lerp(source.Z, target.Z, lerpAmount));
        }

        /// <summary>
        /// The cast truncates each part towards zero, but the result stays a float vector.
        /// </summary>
        public static Vector2 IntVector2(Vector2 Source)
        {
            return new Vector2((int)Source.X, (int)Source.Y);
        }

        public static Vector3 IntVector3(Vector3 Source)
        {
            return new Vector3((int)Source.X, (int)Source.Y, (int)Source.Z);
        }

        /// <summary>
        /// Compares Manhattan distances, and a tie returns point2.
        /// </summary>
        public static Vector2 ClosestTo(Vector2 source, Vector2 point1, Vector2 point2)
        {
            if (MakePositive(source.X - point1.X) + MakePositive(source.Y - point1.Y) < MakePositive(source.X - point2.X) + MakePositive(source.Y - point2.Y))
                return point1;

            return point2;
        }

        /// <summary>
        /// Returns an index using Manhattan distance. An empty list throws when distances[0] is
        /// read, and a tie keeps the earliest index.
        /// </summary>
        public static int ClosestTo(Vector2 source, List<Vector2> list)
        {
            float[] distances = new float[list.Count];

            for (int i = 0; i < list.Count; i++)
                distances[i] = Math.Abs(source.X - list[i].X) + Math.Abs(source.Y - list[i].Y);

            // The search starts from the first entry, so the loop below begins at 1.
            float closest = distances[0];
            int index = 0;

            for (int i = 1; i < distances.Length; i++)
                if (distances[i] < closest)
                {
                    closest = distances[i];
                    index = i;
                }

            return index;
        }

        /// <summary>
        /// Compares the two lines' angles as returned by RotationRadians, judged within half a
        /// turn.
        /// </summary>
        public static bool AngleBiggerThan(SimpleLine Source, SimpleLine Target)
        {
            double Source_Angle = Source.RotationRadians();
            double Target_Angle = Target.RotationRadians();

            // When both angles are zero they are moved to π, so the comparison is made away from
            // zero.
            if (Source_Angle == 0 && Target_Angle == 0)
            { Source_Angle += Math.PI; Target_Angle += Math.PI; }

            // Source is "bigger" if it lies less than half a turn above Target, or at least half a
            // turn below it.
            if ((Source_Angle > Target_Angle && Source_Angle < Target_Angle + Math.PI) || (Source_Angle <= Target_Angle - Math.PI))
                return true;

            return false;
        }

        /// <summary>
        /// Returns a step of length speed whose end lies back on a circle of this radius. It is
        /// rotated by rotation.
        /// </summary>
        public static Vector2 CircleMotion(double speed, float radius, double rotation)
        {
            // A chord can be no longer than the diameter, so Acos below would get a value outside
            // its range.
            if (speed >= 2f * radius)
                return Vector2.Zero;

            // Acos of half the chord over the radius gives the chord's angle from the radius. For
            // example, a speed of 1 and a radius of 1 gives Acos(0.5), which is π/3.
            double ramp = Math.Acos(speed / 2 / radius) + rotation;

            return new Vector2((float)(Math.Cos(ramp) * speed), (float)(Math.Sin(ramp) * speed));
        }

        /// <summary>
        /// Flattens the input vector into the circle flats given by the angle
        /// </summary>
        /// <param name="Velocity">The velocity that states the strength.</param>
        /// <returns>A flatterned Velocity.</returns>
        public static Vector2 CircleFlattenVel(Vector2 Velocity, double HitDirection)
        {
            // A zero velocity has no defined angle, so zero is returned early.
            if (Velocity == Vector2.Zero)
                return Vector2.Zero;

            // The length is taken before Normalize, which changes Velocity in place.
            float magnitude = Vector2.Distance(Vector2.Zero, Velocity);
            Velocity.Normalize();

            // Resolve difference
            double difference = SimpleLine.RotationRadians(Vector2.Zero, Velocity) - HitDirection;

            // Sin of the angle gap scales the velocity by the part that is across the hit
            // direction. A gap of zero gives zero, and a gap of π/2 gives the full vector.
            return Velocity * (float)Math.Sin(difference) * magnitude;
        }

        /// <summary>
        /// Flattens the input vector into the circle flats given by the angle
        /// </summary>
        /// <param name="Velocity">The velocity that states the strength.</param>
        /// <returns>A flatterned Velocity.</returns>
        public static float CircleFlatten(Vector2 Velocity, double HitDirection)
        {
            // A zero velocity has no defined angle, so zero is returned early.
            if (Velocity == Vector2.Zero)
                return 0;

            float magnitude = Vector2.Distance(Vector2.Zero, Velocity);

            // Resolve difference
            double difference = SimpleLine.RotationRadians(Vector2.Zero, Velocity) - HitDirection;

            // The result is signed. Its sign shows which side of the hit direction the velocity
            // lies on.
            return (float)Math.Sin(difference) * magnitude;
        }

        /// <summary>
        /// Checks whether the given values, or vectors, are
        /// on the same side of 0.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns>True if all the same side else false.</returns>
        public static bool OnTheSameSideOf0(float value1, float value2)
        {
            // Zero is on neither side, so any zero input gives false.
            if ((value1 > 0 && value2 > 0) || (value1 < 0 && value2 < 0))
                return true;

            return false;
        }

        /// <summary>
        /// Checks whether the given values, or vectors, are
        /// on the same side of 0.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <param name="value3">The third value.</param>
        /// <returns>True if all the same side else false.</returns>
        public static bool OnTheSameSideOf0(float value1, float value2, float value3)
        {
            if (((value1 > 0 && value2 > 0 && value3 > 0) || (value1 < 0 && value2 < 0 && value3 < 0)))
                return true;

            return false;
        }

        /// <summary>
        /// Checks whether the given values, or vectors, are
        /// on the same side of 0.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <param name="value3">The third value.</param>
        /// <param name="value4">The fourhd value.</param>
        /// <returns>True if all the same side else false.</returns>
        public static bool OnTheSameSideOf0(float value1, float value2, float value3, float value4)
        {
            if (((value1 > 0 && value2 > 0 && value3 > 0 && value4 > 0) || (value1 < 0 && value2 < 0 && value3 < 0 && value4 < 0)))
                return true;

            return false;
        }

        /// <summary>
        /// Checks whether the given values, or vectors, are
        /// on the same side of 0, or 0, in either direction.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns>True if all the same side else false.</returns>
        public static bool OnTheSameSideOf0or0(float value1, float value2)
        {
            // Zero counts as both sides, so (0, 5) and (0, -5) are both true.
            if ((value1 >= 0 && value2 >= 0) || (value1 <= 0 && value2 <= 0))
                return true;

            return false;
        }

        /// <summary>
        /// Checks whether the given values, or vectors, are
        /// on the same side of 0, or 0, in either direction.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <param name="value3">The third value.</param>
        /// <returns>True if all the same side else false.</returns>
        public static bool OnTheSameSideOf0or0(float value1, float value2, float value3)
        {
            if (((value1 >= 0 && value2 >= 0 && value3 >= 0) || (value1 <= 0 && value2 <= 0 && value3 <= 0)))
                return true;

            return false;
        }

        /// <summary>
        /// Checks whether the given values, or vectors, are
        /// on the same side of 0, or 0, in either direction.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <param name="value3">The third value.</param>
        /// <param name="value4">The fourhd value.</param>
        /// <returns>True if all the same side else false.</returns>
        public static bool OnTheSameSideOf0or0(float value1, float value2, float value3, float value4)
        {
            if (((value1 >= 0 && value2 >= 0 && value3 >= 0 && value4 >= 0) || (value1 <= 0 && value2 <= 0 && value3 <= 0 && value4 <= 0)))
                return true;

            return false;
        }

        /// <summary>
        /// Converts the vector2 to its equivalent radians.
        /// </summary>
        /// <param name="vector">The vector to convert.</param>
        /// <returns>The equivalent radians.</returns>
        public static double V2toRot(Vector2 vector)
        {
            // Atan2 takes Y first, and the result is in -π..π.
            return Math.Atan2(vector.Y, vector.X);
        }

        /// <summary>
        /// Converts the rotation to its equivalent vector2.
        /// </summary>
        /// <param name="rotation">The rotation in radians to convert.</param>
        /// <returns>The equivalent vector2.</returns>
        public static Vector2 RotToV2(float rotation)
        {
            // X is the sine and Y is the cosine, so 0 gives (0, 1). This is the opposite order to
            // RotToV2Alt.
            return new Vector2(FastSin(rotation), FastCos(rotation));
        }

        /// <summary>
        /// Converts the rotation to its equivalent vector2.
        /// </summary>
        /// <param name="rotation">The rotation in radians to convert.</param>
        /// <returns>The equivalent vector2.</returns>
        public static Vector2 RotToV2Alt(float rotation)
        {
            // This is the usual (cos, sin) order, so 0 gives (1, 0). The result is the inverse of
            // V2toRot.
            return new Vector2(FastCos(rotation), FastSin(rotation));
        }

        /// <summary>
        /// Manhattan distance scaled by 0.8. For (0,0) to (3,4) it gives 7 * 0.8 = 5.6, where the
        /// true distance is 5.
        /// </summary>
        public static float DistanceApprox(ref Vector2 one, ref Vector2 two)
        {
            float num;
            float num2;

            num = two.X - one.X;
            if (num < 0)
                num *= -1f;

            num2 = two.Y - one.Y;
            if (num2 < 0)
                num2 *= -1f;

            // Along an axis the result is 20% short, and on a diagonal it is about 13% long.
            return (num + num2) * 0.8f;
        }

        public static float DistanceApprox(Vector2 one, Vector2 two)
        {
            return DistanceApprox(ref one, ref two);
        }

        public static bool V3OutsideOf(Vector3 val, float min, float max)
        {
            return (val.X < min || val.Y < min || val.Z < min || val.X > max || val.Y > max || val.Z > max);
        }

        public static bool V3OutsideOf(Vector3 val, Vector3 min, Vector3 max)
        {
            return (val.X < min.X || val.Y < min.Y || val.Z < min.Z || val.X > max.X || val.Y > max.Y || val.Z > max.Z);
        }

        /// <summary>
        /// Takes a Vector3 but only tests X and Y. Z is ignored.
        /// </summary>
        public static bool V2OutsideOf(Vector3 val, float min, float max)
        {
            return (val.X < min || val.Y < min || val.X > max || val.Y > max);
        }

        public static Vector3 V3yzSwap(Vector3 value, bool swap)
        {
            if (!swap)
                return value;

            return new Vector3(value.X, value.Z, value.Y);
        }

        public static void Inertia(ref Vector3 source, ref Vector3 targ, float inertia)
        {
            // Moves source a fraction of the way to targ. An inertia of 0 leaves it, 1 snaps it,
            // and 0.5 goes halfway.
            source = new Vector3(source.X + (targ.X - source.X) * inertia, source.Y + (targ.Y - source.Y) * inertia, source.Z + (targ.Z - source.Z) * inertia);
        }

        /// <summary>
        /// The Bernstein basis polynomial of degree n: C(n, i) * t^i * (1 - t)^(n - i), and 0 for an i
        /// outside 0..n. For example, n 2, i 1 and t 0.5 give 2 * 0.5 * 0.5 = 0.5.
        /// </summary>
        public static float BernsteinBasis(int n, int i, float t)
        {
            if (i < 0 || i > n)
                return 0;

            // C(n, i) built up one factor at a time; each step stays a whole number.
            double binomial = 1;
            for (int k = 1; k <= i; k++)
                binomial = binomial * (n - i + k) / k;

            return (float)(binomial * Math.Pow(t, i) * Math.Pow(1 - t, n - i));
        }
    }
}
