using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Limit
{
    class Particle2D
    {
        // both
        public Emitter2D Emitter;
        public Rectangle? TexSource; // null to use full texture

        // changing
        public Vector2 Position, Offset, Velocity;
        public float Rotation;
        public float Life, LifeTime;

        public Color Color = Color.White;
        public Vector2 Scale = Vector2.One;

        public object Tag;

        #region methods
        public virtual void Update(float elapsedTime, Particle2DSystem sys)
        {
            // Velocity is applied per update rather than per second, so movement speed depends on
            // the update rate.
            Position += Velocity;
            Life += elapsedTime;
            if (sys.OnUpdateParticle != null) sys.OnUpdateParticle(this);
        }

        public virtual void Draw(SpriteBatch sb, Particle2DSystem sys)
        {
            // Each draw raises the shared depth by 1E-06, which a float near 0.5 can still hold,
            // so that later particles layer on top.
            // Positions are truncated to whole pixels.
            sb.Draw(sys.Texture, new Vector2((int)(this.Position.X), (int)(this.Position.Y)), this.TexSource, this.Color, this.Rotation, this.Offset, this.Scale, SpriteEffects.None, sys.DrawDepth += 1E-06f);
        }
        #endregion
    }
}
