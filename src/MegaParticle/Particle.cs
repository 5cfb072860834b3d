/*
 * Moves a particle one step per Update: gravity, then optional drag and wind change its velocity
 * before it is added to the position. Once its age reaches the lifespan, the particle asks
 * ParticleManager to remove it. Draw shows its texture untinted by any rotation or scale, in the
 * given colour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MegaParticle
{
    public class Particle
    {
        Texture2D _texture;
        Vector2 _position;
        Vector2 _velocity;
        float _lifespan;
        float _age;
        Vector2 _gravity;
        bool _applyAirResistance;
        float _dragCoefficient;
        bool _applyWindResistance;
        Vector2 _gustStrength;
        Vector2 _gustDirection;
        Color _color;

        /// <summary>
        /// The lifespan counts updates, not seconds.
        /// </summary>
        public Particle(Texture2D texture, Vector2 position, Vector2 velocity, float lifespan, Vector2 gravity, bool applyAirResistance, float dragCoefficient, bool applyWindResistance, Vector2 gustStrength, Vector2 gustDirection, Color color)
        {
            _texture = texture;
            _position = position;
            _velocity = velocity;
            _lifespan = lifespan;
            _gravity = gravity;
            _applyAirResistance = applyAirResistance;
            _dragCoefficient = dragCoefficient;
            _applyWindResistance = applyWindResistance;
            _gustStrength = gustStrength;
            _gustDirection = gustDirection;
            _color = color;
        }

        public void Update()
        {
            _velocity += _gravity;
            // Drag removes a fixed share of the velocity each update; for example, a coefficient
            // of 0.1 turns (10, 0) into (9, 0).
            if (_applyAirResistance) _velocity -= _velocity * _dragCoefficient;
            // Vector2 multiplication is per component, so gust (2, 3) times direction (1, 0)
            // pushes by (2, 0).
            if (_applyWindResistance) _velocity += _gustStrength * _gustDirection;

            _position += _velocity;
            _age++;

            // Age counts up from 0, so a lifespan of 3 is removed on the third update, and a
            // lifespan of 0 or less on the first.
            if (_age >= _lifespan) ParticleManager.RemoveParticle(this);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(_texture, _position, _color);
        }
    }
}
