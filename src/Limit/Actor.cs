/*
 * Base class for moving sprites: each update adds Velocity to position, a squared radius is kept
 * for hit tests, and Dispose removes the actor from its Space's sprite list.
 */
using System;
using Microsoft.Xna.Framework;

namespace Limit
{
    class Actor : Sprite
    {
        public Space Space;
        public float RadiusSq;

        float rad;

        public float Radius
        {
            get { return rad; }
            set
            {
                rad = value;
                // Kept in step with Radius so hit tests can skip square roots; Radius 10 gives
                // RadiusSq 100.
                RadiusSq = (float)Math.Pow(rad, 2);
            }
        }

        public Actor(Space space)
        {
            this.Space = space;
        }

        public override void Update()
        {
            position += Velocity;

            base.Update();
        }

        public virtual void Dispose()
        {
            this.Space.sprites.Remove(this);
        }
    }
}
