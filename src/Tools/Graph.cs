using Microsoft.Xna.Framework;

namespace Tools
{
    /// <summary>
    /// A scrolling bar graph: each Plot fills the next column, and after the last column it starts
    /// again at the first. Subclasses copy the pixels to where they are shown.
    /// </summary>
    public abstract class Graph
    {
        public int Width { get; private set; }
        private int height;
        private Color bgColor;
        private int column;

        /// <summary>
        /// The pixels, stored row by row: pixel (x, y) is at y * Width + x.
        /// </summary>
        protected Color[] texData;

        public Graph(int width, int height, Color bgColor)
        {
            Width = width;
            this.height = height;
            this.bgColor = bgColor;
            texData = new Color[width * height];
            for (int i = 0; i < texData.Length; i++)
                texData[i] = bgColor;
        }

        /// <summary>
        /// Copies the given column of texData to the graph's output.
        /// </summary>
        protected abstract void SetData(int column);

        /// <summary>
        /// Draws value as a bar from the bottom of the next column, 0 being empty and 1 the full
        /// height; the rest of the column is background. For example, 0.5 on a height of 10 colours
        /// rows 5 to 9.
        /// </summary>
        public void Plot(float value, Color color)
        {
            int top = height - (int)(value * height);
            for (int i = 0; i < height; i++)
                texData[i * Width + column] = i >= top ? color : bgColor;
            SetData(column);
            column = (column + 1) % Width;
        }
    }
}
