using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Limit
{
    /// <summary>
    /// A textured thing in the space: it moves by Velocity in its subclasses and draws tex (or its
    /// texSource part) at position, turned and scaled around origin.
    /// </summary>
    class Sprite
    {
        public Vector2 position;
        public Vector2 Velocity;

        public Vector2 Position { get { return position; } set { position = value; } }

        public Texture2D tex;
        public Rectangle? texSource;
        public Vector2 origin;
        public float rotation;
        public Vector2 scale = Vector2.One;

        public virtual void Update()
        {
        }

        public virtual void Draw(SpriteBatch sb)
        {
            sb.Draw(tex, position, texSource, Color.White, rotation, origin, scale, SpriteEffects.None, 0);
        }
    }
}
