using Microsoft.Xna.Framework;

namespace Tools
{
    /// <summary>
    /// Byte3 : Describes three Bytes 
    /// </summary>
    public struct Byte3
    {
        /// <summary>
        /// Defines a Byte3 with 0, 0, 0 as its public coordinates
        /// </summary>
        public static readonly Byte3 Zero = new Byte3(0, 0, 0);
        /// <summary>
        /// Defines a Byte3 with 1, 1, 1 as its public coordinates
        /// </summary>
        public static readonly Byte3 One = new Byte3(1, 1, 1);

        public byte X;
        public byte Y;
        public byte Z;

        public Byte3(byte x, byte y, byte z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        /// <summary>
        /// Equal only when all three bytes match.
        /// </summary>
        public static bool operator ==(Byte3 a, Byte3 b)
        {
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }
        public static bool operator !=(Byte3 a, Byte3 b)
        {
            return a.X != b.X || a.Y != b.Y || a.Z != b.Z;
        }
        /// <summary>
        /// Casting keeps only the low 8 bits of each coordinate, so a Point3 X of 300 becomes 44.
        /// </summary>
        public static explicit operator Byte3(Point3 a)
        {
            return new Byte3((byte)a.X, (byte)a.Y, (byte)a.Z);
        }
        /// <summary>
        /// Widening to Point3 always keeps every value, so this conversion is implicit.
        /// </summary>
        public static implicit operator Point3(Byte3 a)
        {
            return new Point3(a.X, a.Y, a.Z);
        }
        public override string ToString()
        {
            return "{ " + X + ", " + Y + ", " + Z + " }";
        }
    }
}
