/*
 * Exercises two particle systems. The first is Particle2DSystem with its Emitter2D spawners,
 * stepped with Update and watched through ActiveParticles and the OnInitializeParticle callback.
 * The second is the static ParticleManager list, whose private _position field is read by
 * reflection. Its removals wait in ParticlesToRemove until the next Update. ParticleManager is
 * static and keeps its list between tests, so the manager test clears it first.
 */
using System.Collections.Generic;
using System.Linq;
using MegaParticle;
using Microsoft.Xna.Framework;
using Tools;
using Xunit;

namespace Limit.Tests
{
    public class ParticleTests
    {
        [Fact]
        public void Ten_per_second_spawns_ten_in_a_second_which_expire_and_are_reused()
        {
            var sys = new Particle2DSystem("sheet1");
            // Equal minimum and maximum lifetimes make every particle expire after exactly 5
            // seconds.
            var emitter = new Emitter2D { SpawnPerSecond = 10, LifeTimeMin = 5, LifeTimeMax = 5 };
            sys.Emitters.Add(emitter);
            var spawned = new List<Particle2D>();
            sys.OnInitializeParticle = p => spawned.Add(p);

            // Four steps of 0.25 s add up to one second, and at 10 per second that spawns 10
            // particles, each a different object.
            for (int i = 0; i < 4; i++) sys.Update(0.25f);
            Assert.Equal(10, sys.ActiveParticles);
            Assert.Equal(10, spawned.Distinct().Count());

            emitter.SpawnEnable = false;
            // The particles spawned during the first second are 0 to 1 s old. One 5-second step
            // brings them all to at least 5 s, the full lifetime.
            sys.Update(5);
            Assert.Equal(0, sys.ActiveParticles);

            emitter.SpawnEnable = true;
            sys.Update(0.1f);
            Assert.Equal(1, sys.ActiveParticles);
            // A tenth of a second at 10 per second spawns one particle. The distinct count stays
            // 10, so the new particle is one of the expired objects reused, not a fresh
            // allocation.
            Assert.Equal(10, spawned.Distinct().Count());
        }

        [Fact]
        public void Each_shape_spawns_where_it_should()
        {
            var rect = new Emitter2D();
            // The spawn area spans X 10 to 40 and Y 20 to 60, which makes the four arguments x, y,
            // width and height.
            rect.Define(10, 20, 30, 40);
            var circle = new Emitter2D();
            // Spawn points land on the circle's edge at radius 8, not inside it, so the distance
            // is checked within a 0.1 tolerance.
            circle.Define(new Vector2(50, 60), 8);
            var line = new Emitter2D();
            // The segment from (10, 20) to (30, 60) has slope 2, so each point must satisfy y = 20
            // + 2(x - 10); for example, x = 15 gives y = 30.
            line.Define(new Vector2(10, 20), new Vector2(30, 60));
            // Spawn positions are random, so 200 samples are drawn for each shape.
            for (int i = 0; i < 200; i++)
            {
                Vector2 r = rect.GetSpawnPosition(), c = circle.GetSpawnPosition(), l = line.GetSpawnPosition();
                Assert.True(r.X >= 10 && r.X <= 40 && r.Y >= 20 && r.Y <= 60, "rectangle " + r);
                Assert.InRange(Vector2.Distance(c, new Vector2(50, 60)), 7.9f, 8.1f);
                Assert.True(l.X >= 10 && l.X <= 30 && System.Math.Abs(l.Y - 20 - 2 * (l.X - 10)) < 0.01f, "line " + l);
            }
        }

        [Fact]
        public void A_weighted_list_of_texture_sources_is_used_when_set()
        {
            // TexSources is set alongside TexSource and wins over it. The first entry has weight
            // 0, which leaves the second rectangle as the only possible pick.
            var emitter = new Emitter2D { TexSource = new Rectangle(0, 0, 1, 1), TexSources = new WeightedList<Rectangle>() };
            emitter.TexSources.Add(new Rectangle(2, 2, 2, 2), 0);
            emitter.TexSources.Add(new Rectangle(4, 4, 4, 4), 1);
            var p = new Particle2D();
            emitter.InitializeParticle(p);
            Assert.Equal(new Rectangle(4, 4, 4, 4), p.TexSource);
        }

        [Fact]
        public void Manager_particles_move_with_velocity_and_gravity_and_are_removed_once_at_the_end_of_their_lifespan()
        {
            ParticleManager.Particles.Clear();
            // The first particle starts at the origin with velocity (1, 0), lifespan 2 and gravity
            // (0, 1). Gravity is added to the velocity before each move: Y goes 1, then 3, while X
            // goes 1, then 2.
            ParticleManager.CreateParticle(Vector2.Zero, new Vector2(1, 0), 2, new Vector2(0, 1), false, 0, false, Vector2.Zero, Vector2.Zero, Color.White);
            for (int i = 0; i < 2; i++)
                ParticleManager.CreateParticle(Vector2.Zero, Vector2.Zero, 10, Vector2.Zero, false, 0, false, Vector2.Zero, Vector2.Zero, Color.White);
            // The list keeps creation order, so indices 0 to 2 are the three particles as created.
            Particle moving = ParticleManager.Particles[0], queued = ParticleManager.Particles[1], staying = ParticleManager.Particles[2];
            var position = typeof(Particle).GetField("_position", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            ParticleManager.Update();
            Assert.Equal(new Vector2(1, 1), position.GetValue(moving));
            // After a single Update no particle has reached its lifespan, so all three remain.
            Assert.Equal(3, ParticleManager.Particles.Count);

            ParticleManager.RemoveParticle(queued);
            // Queuing the same particle twice still removes it once, and the next Update empties
            // the queue without error.
            ParticleManager.RemoveParticle(queued);
            ParticleManager.Update();
            Assert.Equal(new Vector2(2, 3), position.GetValue(moving));
            // The moving particle leaves at its lifespan of 2 updates, so only the particle with
            // lifespan 10 remains.
            Assert.Equal(new[] { staying }, ParticleManager.Particles);
            Assert.Empty(ParticleManager.ParticlesToRemove);
        }
    }
}
