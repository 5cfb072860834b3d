/*
 * Owns a texture, a list of emitters and the living particles, and recycles dead particles through
 * a stack. Call LoadContent before Draw so that Texture is set. Update first runs each emitter,
 * which may spawn particles via SpawnParticle. It then advances every particle and retires those
 * whose Life has reached LifeTime. Draw renders particles in list order with rising depth.
 */
using System.Collections.Generic;
using Tools;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Limit
{
    class Particle2DSystem
    {
        #region fields
        public List<Emitter2D> Emitters = new List<Emitter2D>();
        private List<Particle2D> particles = new List<Particle2D>();
        private Stack<Particle2D> pool = new Stack<Particle2D>();

        public Particle2DEvent OnUpdateParticle;
        public Particle2DEvent OnInitializeParticle;
        public Emitter2DEvent OnUpdateEmitter;

        #endregion

        #region properties

        public string TexturePath { get; private set; }
        public Texture2D Texture { get; private set; }
        public int ActiveParticles { get { return particles.Count; } }
        public float DrawDepth { get; set; }
        #endregion
        public Particle2DSystem(string textureName)
        {
            TexturePath = textureName;
            this.DrawDepth = 0.5f;
        }

        public void LoadContent(ContentManager content)
        {
            Texture = content.Load<Texture2D>(TexturePath);
        }

        public void Update(float elapsedTime)
        {
            foreach (Emitter2D e in Emitters)
            {
                if (OnUpdateEmitter != null) OnUpdateEmitter(e);
                e.Update(elapsedTime, this);
            }

            // Walking backward lets RemoveAt run without skipping the next item. Particles spawned
            // this frame sit at the end of the list, so they also move once in this same call.
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle2D p = particles[i];
                p.Update(elapsedTime, this);
                if (p.Life >= p.LifeTime)
                {
                    pool.Push(particles[i]);
                    particles.RemoveAt(i);
                }
            }
        }

        public void Draw(SpriteBatch sb)
        {
            // Each particle's Draw raises DrawDepth, so the start value is restored to give every
            // frame the same depth range.
            float preDepth = this.DrawDepth;
            foreach (Particle2D p in particles) p.Draw(sb, this);
            this.DrawDepth = preDepth;
        }

        public virtual Particle2D SpawnParticle(Emitter2D emitter)
        {
            Particle2D p;
            if (pool.Count > 0) p = pool.Pop();
            else p = new Particle2D();

            this.particles.Add(p);
            // Pooled particles keep their Offset, Scale and Tag from their previous use, because
            // InitializeParticle does not set them. OnInitializeParticle runs last and can
            // overwrite any value.
            emitter.InitializeParticle(p);
            p.Emitter = emitter;

            if (this.OnInitializeParticle != null) this.OnInitializeParticle(p);

            return p;
        }
    }
}
