/*
 * Delegate type for callbacks that receive the Particle2D they concern.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Limit
{
    delegate void Particle2DEvent(Particle2D p);
}
