/*
 * Enumeration of projectile kinds: NONE, or a Laser.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Tools;


namespace Limit
{
    enum ProjectileType
    {
        NONE,
        Laser
    }
}
