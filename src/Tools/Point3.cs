namespace Tools
{
    /// <summary>
    /// Point3 : Describes a 3D point with integer coordinates
    /// </summary>
    public struct Point3
    {
        /// <summary>
        /// Defines a Point3 with 0, 0, 0 as its public coordinates
        /// </summary>
        public static readonly Point3 Zero = new Point3(0, 0, 0);

        public int X;
        public int Y;
        public int Z;

        public Point3(int x, int y, int z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }
    }
}
