/*
 * Enumeration of the enemy kinds: Cloud, Shooter, Shooter2 and Wall.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Tools;

namespace Limit
{
    public enum EnemyType
    {
        Cloud,
        Shooter,
        Shooter2,
        Wall,
    }
}
