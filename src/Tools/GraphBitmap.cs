/*
 * Graph that mirrors its pixel data into a System.Drawing Bitmap, one column per SetData call.
 */
using System.Drawing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tools
{
    public class GraphBitmap : Graph
    {
        public Bitmap Bitmap { get; private set; }
        public GraphBitmap(int width, int height, byte R = 0, byte G = 0, byte B = 0)
            : base(width, height, new Microsoft.Xna.Framework.Color(R, G, B))
        {
            Bitmap = new Bitmap(width, height);
        }
        protected override void SetData(int collumn)
        {
            for (int i = 0; i < Bitmap.Height; i++)
            {
                // texData is row-major, so pixel (collumn, i) sits at i * Width + collumn.
                Bitmap.SetPixel(collumn, i, texData[i * Width + collumn].ToSystemColor());
            }
        }
    }
}
