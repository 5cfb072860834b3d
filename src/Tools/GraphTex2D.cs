/*
 * Graph that keeps its pixels in a Texture2D and draws it with a SpriteBatch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tools
{
    public class GraphTex2D : Graph
    {
        public Texture2D Texture { get; private set; }
        public GraphTex2D(int width, int height, GraphicsDevice gd, Color bgColor) : base(width, height, bgColor)
        {
            Texture = new Texture2D(gd, width, height);
        }
        protected override void SetData(int collumn)
        {
            // Ignores the column and uploads the whole texData array each time.
            Texture.SetData(texData);
        }
        public void Draw(SpriteBatch sb, Vector2 position)
        {
            sb.Draw(Texture, position, Color.White);
        }
    }
}
