/*
 * Describes one particle source: a shape set by one of the Define overloads (rectangle, point,
 * circle or line), a spawn rate, and ranges for lifetime, velocity, colour and texture region. A
 * Particle2DSystem calls Update each frame. Update turns elapsed time into whole spawns and calls
 * the system's SpawnParticle, which hands each new particle to InitializeParticle to pick its
 * starting values. The public fields are read at spawn time, so changing them affects only
 * particles spawned afterwards.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Tools;

namespace Limit
{
    class Emitter2D
    {
        #region enums

        public enum EmitterType
        {
            Rectangle,
            Point,
            Circle,
            Line
        }

        #endregion

        #region static
        public static Pool<Emitter2D> Pool = new Pool<Emitter2D>();
        #endregion

        public float SpawnPerSecond = 10;
        public bool SpawnEnable = true;
        public float LifeTimeMin = 1;
        public float LifeTimeMax = 2;

        public Rectangle? TexSource;
        public WeightedList<Rectangle> TexSources;

        public Vector2 VelocityMin = new Vector2(-1,-1);
        public Vector2 VelocityMax = new Vector2(1,1);
        public Color Color = Color.White;

        /// <summary>
        /// Meaning depends on Type: for a rectangle, origin and size; for a circle, centre and the
        /// radius in both components; for a line, end points A and B. A point uses only
        /// EmitterPosition.
        /// </summary>
        public Vector2 EmitterPosition, EmitterArgs;

        public Object Tag;

        /// <summary>
        /// Seconds spent continuously enabled or disabled; Update resets one while it accumulates
        /// the other.
        /// </summary>
        public float EnableTime, DisableTime;

        /// <summary>
        /// Fractional spawns carried between frames, so that low rates or short frames still reach
        /// the right average count.
        /// </summary>
        private float spawnDebt;
        public EmitterType Type { get; private set; }

        public Emitter2D() { }

        public void Define(float x, float y, float width, float height)
        {
            EmitterPosition = new Vector2(x, y);
            EmitterArgs = new Vector2(width, height);
            Type = EmitterType.Rectangle;
        }

        public void Define(Vector2 point)
        {
            EmitterPosition = point;
            Type = EmitterType.Point;
        }

        public void Define(Vector2 circle, float radius)
        {
            EmitterPosition = circle;
            EmitterArgs = new Vector2(radius, radius);
            Type = EmitterType.Circle;
        }

        public void Define(Vector2 lineA, Vector2 lineB)
        {
            EmitterPosition = lineA;
            EmitterArgs = lineB;
            Type = EmitterType.Line;
        }

        public Vector2 GetSpawnPosition()
        {
            switch (this.Type)
            {
                case EmitterType.Rectangle:
                    return new Vector2(this.EmitterPosition.X + Tools.Randomize.Float(this.EmitterArgs.X), this.EmitterPosition.Y + Tools.Randomize.Float(this.EmitterArgs.Y));
                case EmitterType.Circle:
                    float p = Tools.Randomize.Float(MathHelper.TwoPi);
                    // Points lie on the circle's edge rather than inside it, with sine feeding X
                    // and cosine feeding Y.
                    return new Vector2(this.EmitterPosition.X + Maths.FastSin(p) * this.EmitterArgs.X, this.EmitterPosition.Y + Maths.FastCos(p) * this.EmitterArgs.Y);
                case EmitterType.Line:
                    float t = Tools.Randomize.Float();
                    // For a line, EmitterArgs is point B; the spawn lies between A and B.
                    return new Vector2(this.EmitterPosition.X + t * (this.EmitterArgs.X - this.EmitterPosition.X), this.EmitterPosition.Y + t * (this.EmitterArgs.Y - this.EmitterPosition.Y));
                default:
                    return this.EmitterPosition;
            }
        }

        public void Update(float elapsedSec, Particle2DSystem sys)
        {
            if (this.SpawnEnable)
            {
                this.EnableTime += elapsedSec;
                this.DisableTime = 0;
                // Example: at 10 per second and 0.016 s per frame, each frame adds 0.16; after
                // seven frames the debt is 1.12, so one particle spawns and 0.12 carries over.
                spawnDebt += this.SpawnPerSecond * elapsedSec;
                int toSpawn = (int)spawnDebt;

                if (toSpawn > 0)
                {
                    spawnDebt -= toSpawn;
                    for (int i = 0; i < toSpawn; i++) sys.SpawnParticle(this);
                }
            }
            else
            {
                this.EnableTime = 0;
                this.DisableTime += elapsedSec;
            }
        }

        public void InitializeParticle(Particle2D p)
        {
            p.Position = this.GetSpawnPosition();
            p.Life = 0;
            // Math.Max keeps the upper bound from falling below LifeTimeMin; if LifeTimeMax is
            // smaller, the range collapses to LifeTimeMin.
            p.LifeTime = Randomize.Float(this.LifeTimeMin, Math.Max(this.LifeTimeMin, this.LifeTimeMax));
            p.Rotation = 0;
            p.Velocity = new Vector2(Randomize.Float(this.VelocityMin.X, this.VelocityMax.X), Randomize.Float(this.VelocityMin.Y, this.VelocityMax.Y));
            p.Color = this.Color;
            
            // A non-null TexSources list takes precedence over the single TexSource.
            if (this.TexSources == null) p.TexSource = this.TexSource;
            else p.TexSource = this.TexSources.RandomElement();
        }
    }
}
