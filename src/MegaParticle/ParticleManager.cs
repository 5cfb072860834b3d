/*
 * Keeps every live particle in one static list, updates and draws each one per frame, and creates
 * new ones with the shared texture set by Initialize. Removal is deferred: RemoveParticle only
 * queues a particle, and Update applies the queue after its loop. This is needed because removing
 * from a List while a foreach runs over it throws InvalidOperationException.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MegaParticle
{
    public static class ParticleManager
    {
        public static List<Particle> Particles = new List<Particle>();
        public static List<Particle> ParticlesToRemove = new List<Particle>();
        static Texture2D _particleTexture;

        public static void Initialize(Texture2D texture)
        {
            _particleTexture = texture;
        }

        public static void Update()
        {
            // RemoveParticle only queues, so it can be called while this loop runs.
            foreach (var particle in Particles) particle.Update();

            RemoveParticles();
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            foreach (var particle in Particles) particle.Draw(spriteBatch);
        }


        /// <summary>
        /// The texture must be set through Initialize first.
        /// </summary>
        public static void CreateParticle(Vector2 position, Vector2 velocity, float lifespan, Vector2 gravity, bool applyAirResistance, float dragCoefficient, bool applyWindResistance, Vector2 gustStrength, Vector2 gustDirection, Color color)
        {
            Particles.Add(new Particle(_particleTexture, position, velocity, lifespan, gravity, applyAirResistance, dragCoefficient, applyWindResistance, gustStrength, gustDirection, color));
        }

        /// <summary>
        /// The particle stays in Particles and is still drawn until the end of the next Update.
        /// </summary>
        public static void RemoveParticle(Particle particle)
        {
            ParticlesToRemove.Add(particle);
        }

        private static void RemoveParticles()
        {
            foreach (var particle in ParticlesToRemove)
            {
                // List.Remove does nothing for a particle that is queued twice or already gone.
                Particles.Remove(particle);
            }
            ParticlesToRemove.Clear();
        }
    }
}
