/*
 * Shots that add themselves to a Space when built, fly straight at a fixed speed and test for hits
 * on every update. Both public constructors chain to the private one, which sets texture, speed
 * and origin. They then point Velocity either at a fixed point or at an intercept with a moving
 * actor, and init scales it to Speed and turns the sprite to match. Player shots test non-wall
 * enemies; other shots test only the player.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Limit
{
    class Projectile : Actor
    {
        public float Speed;
        public bool FromPlayer;
        public int Damage = 1;

        public Projectile(Space space, ProjectileType type, Vector2 position, Vector2 target, bool fromPlayer) : this(space, type, position, fromPlayer)
        {
            // Only the direction matters here, because init normalizes the vector before scaling
            // it.
            Velocity = target - position;
            init();
        }

        public Projectile(Space space, ProjectileType type, Vector2 position, Actor target, bool fromPlayer)
            : this(space, type, position, fromPlayer)
        {
            // Speed is already set here because the chained constructor runs first; calcBullet2
            // returns a unit direction that leads the target's motion.
            Velocity = Ship.calcBullet2(position, Speed, target.position, target.Velocity);
            init();
        }

        private void init()
        {
            Velocity.Normalize();
            Velocity *= Speed;
            rotation = (float)Math.Atan2(Velocity.Y, Velocity.X);
        }

        private Projectile(Space space, ProjectileType type, Vector2 position, bool fromPlayer) : base(space)
        {
            FromPlayer = fromPlayer;
            space.sprites.Add(this);
            tex = Engine.texSheet1;
            Position = position;

            switch (type)
            {
                case ProjectileType.Laser:
                    texSource = new Rectangle(16, 13, 9, 3);
                    Speed = 1.8f;
                    break;
            }

            // Centres the origin so rotation turns the sprite about its middle; integer division
            // gives (4, 1) for the 9x3 laser.
            origin = new Vector2(texSource.Value.Width / 2, texSource.Value.Height / 2);
        }

        public override void Update()
        {
            // Removed once it leaves a margin around the screen; on the right the margin reaches
            // twice the game width.
            if (position.X < -10 || position.X > Engine.GameRes.X * 2 || position.Y < -10 || position.Y > Engine.GameRes.Y + 10)
                Dispose();

            if(FromPlayer)
            {
                for (int i = 0; i < Space.enemies.Count; i++)
                {
                    var e = Space.enemies[i];
                    if(e is Wall)
                    {
                        continue;
                    }

                    // The test passes if the squared distance is below the sum of the squared
                    // radii. The projectile is spent on the first enemy it hits.
                    if (Vector2.DistanceSquared(e.position, position) < e.RadiusSq + RadiusSq)
                    {
                        this.Dispose();
                        e.Dispose();
                        Audio.Play("explosion1");
                        Space.AddScore(e.Points, e.position);
                        break;
                    }
                }
            }
            else
            {
                // The projectile's RadiusSq is 0 unless Radius is set, so in that case only the
                // player's radius decides a hit.
                if(Vector2.DistanceSquared(Space.Player.position, position) < Space.Player.RadiusSq + RadiusSq)
                {
                    Space.Player.Die();
                }
            }

            base.Update();
        }

        public override void Draw(SpriteBatch sb)
        {
            base.Draw(sb);
        }
    }
}
