// Stand-in for the XNA framework's math types (see README.md): only the members that Limit calls,
// written from its callers, with real arithmetic.
using System;

namespace Microsoft.Xna.Framework
{
    public static class MathHelper
    {
        public const float Pi = (float)Math.PI;
        public const float TwoPi = (float)(Math.PI * 2);
        public const float PiOver2 = (float)(Math.PI / 2);

        /// <summary>
        /// With min greater than max, this returns max for any value at or above min: Clamp(5, 3,
        /// 1) gives 1. XNA caps at max first and then raises to min, so it returns 3 there.
        /// </summary>
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Lerp(float a, float b, float amount) { return a + (b - a) * amount; }
        public static float ToRadians(float degrees) { return degrees * Pi / 180f; }

        public static float SmoothStep(float a, float b, float amount)
        {
            float t = Clamp(amount, 0, 1);
            return Lerp(a, b, t * t * (3 - 2 * t));
        }

        /// <summary>Catmull-Rom interpolation between b and c, with a and d as the outer points.</summary>
        public static float CatmullRom(float a, float b, float c, float d, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2 * b + (c - a) * t + (2 * a - 5 * b + 4 * c - d) * t2 + (3 * b - a - 3 * c + d) * t3);
        }
    }

    public struct Vector2 : IEquatable<Vector2>
    {
        public float X, Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 Zero { get { return new Vector2(0, 0); } }
        public static Vector2 One { get { return new Vector2(1, 1); } }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }
        public float LengthSquared() { return X * X + Y * Y; }
        public void Normalize() { this = Normalize(this); }

        public static Vector2 Normalize(Vector2 v) { float l = v.Length(); return new Vector2(v.X / l, v.Y / l); }
        public static float Distance(Vector2 a, Vector2 b) { return (a - b).Length(); }
        public static float DistanceSquared(Vector2 a, Vector2 b) { return (a - b).LengthSquared(); }
        public static float Dot(Vector2 a, Vector2 b) { return a.X * b.X + a.Y * b.Y; }
        public static Vector2 Transform(Vector2 v, Matrix m)
        {
            return new Vector2(v.X * m.M11 + v.Y * m.M21 + m.M41, v.X * m.M12 + v.Y * m.M22 + m.M42);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
        public static Vector2 operator -(Vector2 a) { return new Vector2(-a.X, -a.Y); }
        public static Vector2 operator *(Vector2 a, Vector2 b) { return new Vector2(a.X * b.X, a.Y * b.Y); }
        public static Vector2 operator *(Vector2 a, float s) { return new Vector2(a.X * s, a.Y * s); }
        public static Vector2 operator *(float s, Vector2 a) { return new Vector2(a.X * s, a.Y * s); }
        public static Vector2 operator /(Vector2 a, float s) { return new Vector2(a.X / s, a.Y / s); }
        public static bool operator ==(Vector2 a, Vector2 b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

        public bool Equals(Vector2 other) { return this == other; }
        public override bool Equals(object obj) { return obj is Vector2 && this == (Vector2)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397); }
        public override string ToString() { return "{X:" + X + " Y:" + Y + "}"; }
    }

    public struct Vector3 : IEquatable<Vector3>
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        public Vector3(float value) { X = Y = Z = value; }
        public Vector3(Vector2 xy, float z) { X = xy.X; Y = xy.Y; Z = z; }

        public static Vector3 Zero { get { return new Vector3(0); } }
        public static Vector3 One { get { return new Vector3(1); } }
        public static Vector3 UnitZ { get { return new Vector3(0, 0, 1); } }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }
        public void Normalize() { float l = Length(); X /= l; Y /= l; Z /= l; }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator *(Vector3 a, float s) { return new Vector3(a.X * s, a.Y * s, a.Z * s); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public bool Equals(Vector3 other) { return this == other; }
        public override bool Equals(object obj) { return obj is Vector3 && this == (Vector3)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919); }
        public override string ToString() { return "{X:" + X + " Y:" + Y + " Z:" + Z + "}"; }
    }

    public struct Point : IEquatable<Point>
    {
        public int X, Y;

        public Point(int x, int y) { X = x; Y = y; }

        public static Point Zero { get { return new Point(0, 0); } }

        public static bool operator ==(Point a, Point b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Point a, Point b) { return !(a == b); }
        public bool Equals(Point other) { return this == other; }
        public override bool Equals(object obj) { return obj is Point && this == (Point)obj; }
        public override int GetHashCode() { return X ^ (Y * 397); }
        public override string ToString() { return "{X:" + X + " Y:" + Y + "}"; }
    }

    public struct Rectangle : IEquatable<Rectangle>
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }

        public int Left { get { return X; } }
        public int Right { get { return X + Width; } }
        public int Top { get { return Y; } }
        public int Bottom { get { return Y + Height; } }

        /// <summary>Grows the rectangle by the amounts on every side; fractions are cut off.</summary>
        public void Inflate(float horizontal, float vertical)
        {
            X -= (int)horizontal; Y -= (int)vertical;
            Width += (int)horizontal * 2; Height += (int)vertical * 2;
        }

        public bool Contains(int x, int y) { return x >= X && x < X + Width && y >= Y && y < Y + Height; }
        public bool Contains(Vector2 v) { return v.X >= X && v.X < X + Width && v.Y >= Y && v.Y < Y + Height; }

        public static bool operator ==(Rectangle a, Rectangle b) { return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height; }
        public static bool operator !=(Rectangle a, Rectangle b) { return !(a == b); }
        public bool Equals(Rectangle other) { return this == other; }
        public override bool Equals(object obj) { return obj is Rectangle && this == (Rectangle)obj; }
        public override int GetHashCode() { return X ^ (Y * 397) ^ (Width * 7919) ^ (Height * 104729); }
        public override string ToString() { return "{X:" + X + " Y:" + Y + " Width:" + Width + " Height:" + Height + "}"; }
    }

    public struct Color : IEquatable<Color>
    {
        public byte R, G, B, A;

        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a)
        {
            R = ClampByte(r); G = ClampByte(g); B = ClampByte(b); A = ClampByte(a);
        }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public Color(float r, float g, float b, float a)
            : this((int)Math.Round(r * 255), (int)Math.Round(g * 255), (int)Math.Round(b * 255), (int)Math.Round(a * 255)) { }
        public Color(Color color, float alpha) : this(color.R, color.G, color.B, (int)Math.Round(MathHelper.Clamp(alpha, 0, 1) * 255)) { }

        static byte ClampByte(int v) { return (byte)(v < 0 ? 0 : v > 255 ? 255 : v); }


        public static bool operator ==(Color a, Color b) { return a.R == b.R && a.G == b.G && a.B == b.B && a.A == b.A; }
        public static bool operator !=(Color a, Color b) { return !(a == b); }
        public bool Equals(Color other) { return this == other; }
        public override bool Equals(object obj) { return obj is Color && this == (Color)obj; }
        public override int GetHashCode() { return R | (G << 8) | (B << 16) | (A << 24); }
        public override string ToString() { return "{R:" + R + " G:" + G + " B:" + B + " A:" + A + "}"; }

        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color Blue { get { return new Color(0, 0, 255); } }
        public static Color Cyan { get { return new Color(0, 255, 255); } }
        public static Color Yellow { get { return new Color(255, 255, 0); } }
        public static Color Gray { get { return new Color(128, 128, 128); } }
        public static Color Pink { get { return new Color(255, 192, 203); } }
        public static Color Purple { get { return new Color(128, 0, 128); } }
        public static Color LightGreen { get { return new Color(144, 238, 144); } }
        public static Color LimeGreen { get { return new Color(50, 205, 50); } }
        public static Color RoyalBlue { get { return new Color(65, 105, 225); } }
        public static Color MintCream { get { return new Color(245, 255, 250); } }
        public static Color MediumOrchid { get { return new Color(186, 85, 211); } }
        public static Color LemonChiffon { get { return new Color(255, 250, 205); } }
        public static Color DarkTurquoise { get { return new Color(0, 206, 209); } }
        public static Color Cornsilk { get { return new Color(255, 248, 220); } }
    }

    /// <summary>A 4x4 matrix for row vectors (v * M), translation in row 4.</summary>
    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public static Matrix Identity { get { return new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 }; } }

        public static Matrix CreateTranslation(Vector3 v) { return CreateTranslation(v.X, v.Y, v.Z); }
        public static Matrix CreateTranslation(float x, float y, float z)
        {
            var m = Identity; m.M41 = x; m.M42 = y; m.M43 = z; return m;
        }
        public static Matrix CreateScale(float s) { return CreateScale(s, s, s); }
        public static Matrix CreateScale(float x, float y, float z)
        {
            var m = Identity; m.M11 = x; m.M22 = y; m.M33 = z; return m;
        }
        public static Matrix CreateRotationZ(float radians)
        {
            float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
            var m = Identity; m.M11 = c; m.M12 = s; m.M21 = -s; m.M22 = c; return m;
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            var r = new Matrix();
            r.M11 = a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31 + a.M14 * b.M41;
            r.M12 = a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32 + a.M14 * b.M42;
            r.M13 = a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33 + a.M14 * b.M43;
            r.M14 = a.M11 * b.M14 + a.M12 * b.M24 + a.M13 * b.M34 + a.M14 * b.M44;
            r.M21 = a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31 + a.M24 * b.M41;
            r.M22 = a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32 + a.M24 * b.M42;
            r.M23 = a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33 + a.M24 * b.M43;
            r.M24 = a.M21 * b.M14 + a.M22 * b.M24 + a.M23 * b.M34 + a.M24 * b.M44;
            r.M31 = a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31 + a.M34 * b.M41;
            r.M32 = a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32 + a.M34 * b.M42;
            r.M33 = a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33 + a.M34 * b.M43;
            r.M34 = a.M31 * b.M14 + a.M32 * b.M24 + a.M33 * b.M34 + a.M34 * b.M44;
            r.M41 = a.M41 * b.M11 + a.M42 * b.M21 + a.M43 * b.M31 + a.M44 * b.M41;
            r.M42 = a.M41 * b.M12 + a.M42 * b.M22 + a.M43 * b.M32 + a.M44 * b.M42;
            r.M43 = a.M41 * b.M13 + a.M42 * b.M23 + a.M43 * b.M33 + a.M44 * b.M43;
            r.M44 = a.M41 * b.M14 + a.M42 * b.M24 + a.M43 * b.M34 + a.M44 * b.M44;
            return r;
        }

        public static bool operator ==(Matrix a, Matrix b) { return a.Equals(b); }
        public static bool operator !=(Matrix a, Matrix b) { return !a.Equals(b); }
        public override bool Equals(object obj) { return obj is Matrix && base.Equals(obj); }
        /// <summary>
        /// Only four of the sixteen elements feed the hash, while XNA combines all of them, so
        /// matrices that differ only in the other twelve share a hash.
        /// </summary>
        public override int GetHashCode() { return M11.GetHashCode() ^ M22.GetHashCode() ^ M41.GetHashCode() ^ M42.GetHashCode(); }
    }
}
