/*
 * The player's ship, steered by the gamepad stick and by typed text commands, which also fire
 * shots, change speed, set the name and trigger game-wide actions. Update moves the ship, kills it
 * if it leaves the playfield, and lets a moved stick override the current velocity. Die writes
 * name, score and elapsed time into Engine for submission, then resets the Space and returns to
 * the menu. Command checks keywords first and otherwise treats the whole text as a target word,
 * firing a leading shot at each enemy whose word matches. The two static helpers compute aim
 * vectors for shots at moving targets.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Limit
{
    class Ship : Actor
    {
        bool cUp, cDown, cLeft, cRight;
        /// <summary>
        /// Distance per update for commands and the stick; Die puts it back to .3 and the speed
        /// command sets it between 0 and 1.
        /// </summary>
        public float moveSpeed = .3f;

        public Ship(Space space)
            : base(space)
        {
            tex = Engine.texSheet1;
            Position = new Vector2(100, 150);
            Radius = 10f;
            texSource = new Rectangle(48, 2, 32, 10);
            origin = new Vector2(texSource.Value.Width / 2, texSource.Value.Height / 2);
        }

        public void Load(ContentManager content)
        {
            tex = content.Load<Texture2D>("sheet1");
        }

        public override void Update()
        {
            // Actor.Update, reached through base.Update, adds Velocity again, so the ship moves by
            // twice its velocity each update.
            position += Velocity;

            // The right bound stops 16 pixels short of the game width.
            if (position.X < 0 || position.X > Engine.GameRes.X - 16 || position.Y < 0 || position.Y > Engine.GameRes.Y)
            {
                Die();
            }

            var ginput = GamePad.GetState(PlayerIndex.One).ThumbSticks.Left;
            // The stick reports up as positive Y, but screen Y grows downward, so the axis is
            // flipped.
            ginput.Y *= -1;
            // A centred stick leaves the velocity set by commands as it is.
            if (ginput != Vector2.Zero)
                Velocity = ginput * moveSpeed;

            // Once the spin command makes rotation positive, the ship keeps turning by 0.02 per
            // update.
            if (rotation > 0)
                rotation += 0.02f;

            
            base.Update();
        }

        public void Die()
        {
            position = new Vector2(100, 150);
            Velocity = Vector2.Zero;
            Audio.Play("die1");
            moveSpeed = .3f;

            // Read before Space.Reset runs; the time is given in milliseconds since
            // Space.gameStart.
            Engine.subName = Engine.GetName();
            Engine.subScore = Space.Score.ToString();
            Engine.subTime = (DateTime.Now - Space.gameStart).TotalMilliseconds.ToString();
            Engine.submitScore = true;

            Space.Reset();
            Engine.State = GameState.Menu;
        }

        public Vector2 ShootPos()
        {
            // Muzzle point, offset (12, 5) from the ship's position.
            return position + new Vector2(12, 5);
        }

        public void Command(string cmd)
        {
            int speed;
            // Only the first word selects the command; arguments follow, separated by single
            // spaces.
            var s = cmd.Split(' ');
            switch (s[0].ToLower())
            {
                case "up":
                    // Vertical commands keep the horizontal speed and horizontal ones keep the
                    // vertical, so up followed by forward moves diagonally.
                    Velocity = new Vector2(Velocity.X, -moveSpeed);
                    break;
                case "down":
                    Velocity = new Vector2(Velocity.X, moveSpeed);
                    break;
                case "back":
                    Velocity = new Vector2(-moveSpeed, Velocity.Y);
                    break;
                case "forward":
                    Velocity = new Vector2(moveSpeed, Velocity.Y);
                    break;
                case "stop":
                    Velocity = Vector2.Zero;
                    break;
                case "pew":
                case "shoot":
                    Audio.Play("laser1", 0, false);
                    // Aimed at a point 10 pixels ahead, so the shot flies straight to the right.
                    new Projectile(Space, ProjectileType.Laser, ShootPos(), ShootPos() + new Vector2(10,0), true);
                    break;
                case "speed":
                    // Example: "speed 50" gives moveSpeed 0.5, "speed 250" is clamped to 1 and
                    // negative values to 0; a missing or non-numeric value changes nothing.
                    if(s.Length >= 2 && int.TryParse(s[1], out speed))
                    {
                        moveSpeed = MathHelper.Clamp(speed / 100f, 0, 1);
                        // Keeps the heading and rescales it, so after "speed 50" a velocity of
                        // (0.3, 0) becomes (0.5, 0); a zero velocity has no direction to normalize
                        // and is left alone.
                        if (Velocity != Vector2.Zero)
                        {
                            Velocity.Normalize();
                            Velocity *= moveSpeed;
                        }
                    }
                    break;
                case "name":
                    if (s.Length >= 2)
                    {
                        Engine.SetName = s[1];
                    }
                    break;
                case "quit":
                    Engine.S.Exit();
                    break;
                case "start":
                case "reset":
                case "restart":
                    Space.Reset();
                    break;
                case "music":
                    Audio.EnableMusic = !Audio.EnableMusic;
                    break;
                case "spin":
                    rotation += 0.01f;
                    break;
                case "dodge":
                case "teleport":
                    // Random.Next excludes its upper bound, so each axis shifts by -75 to 74
                    // pixels.
                    position += new Vector2(Engine.Rnd.Next(-75, 75), Engine.Rnd.Next(-75,75));
                    break;
                case "fuck":
                case "shit":
                case "cock":
                case "penis":
                    // These words get a random canned reply and return, so the typed text itself
                    // is not echoed.
                    Engine.DrawCommandEntered(Tools.Randomize.FromArray(new string[]{
                        "What was that for?",
                        "What did you think would happen?",
                        "Why?",
                        "Really?",
                        "um what?",
                        "Do your parents know your up this late?",
                        "......",
                        "Grow up",
                        "Stop trying out bad words already",
                        "Nothing will happen", 
                        "You gained 100000 points..."
                    }));
                    return;
                case "hello":
                    Engine.DrawCommandEntered("Oh hi, nice to meet you!");
                    return;
                default:
                    // Any other text is compared whole and lowercased against the word of each
                    // enemy.
                    for (int i = 0; i < Space.sprites.Count; i++)
                    {
                        var sp = Space.sprites[i];
                        if(sp is Enemy)
                        {
                            var e = sp as Enemy;
                            // The match ignores case. Every enemy with the same word gets its own
                            // shot.
                            if (e.WordLower != null && e.WordLower == cmd.ToLower())
                            {
                                Audio.Play("laser1", 0, false);
                                new Projectile(Space, ProjectileType.Laser, ShootPos(), e, true);

                                // For these two words the message replaces the echo, and the
                                // method returns after the first match, so later enemies with the
                                // same word get no shot.
                                if(e.WordLower == "throw" || e.WordLower == "exception")
                                {
                                    Engine.DrawCommandEntered("CANNOT DIVIDE BY ZERO");
                                    return;
                                }
                            }
                        }
                    }
                    // Text that reaches the default branch is echoed with false as the second
                    // argument whether or not it hit anything; keyword commands that break are
                    // echoed after the switch instead.
                    Engine.DrawCommandEntered(cmd, false);
                    return;
            }
            Engine.DrawCommandEntered(cmd);
        }

        /// <summary>
        /// First-order lead: estimates flight time as straight distance over shot speed, adds the
        /// target's travel in that time and scales the result to sourceSpeed. Example: target 100
        /// pixels to the right, speed 2, target velocity (0, 1): time 50, aim at (100, 50), result
        /// about (1.79, 0.89).
        /// </summary>
        public static Vector2 calcBullet(Vector2 source, float sourceSpeed, Vector2 target, Vector2 targetVelocity)
        {
            Vector2 targetToFire = target - source;
            float distance = Vector2.Distance(targetToFire, Vector2.Zero);

            targetToFire += targetVelocity * (distance / sourceSpeed);
            targetToFire.Normalize();

            return targetToFire * sourceSpeed;
        }

        /// <summary>
        /// Exact lead from the time at which a shot moving at sourceSpeed meets the target; returns
        /// a unit direction, and the caller applies the speed.
        /// </summary>
        public static Vector2 calcBullet2(Vector2 source, float sourceSpeed, Vector2 target, Vector2 targetVelocity)
        {
            Vector2 targetToFire = target - source;

            // Solves |targetToFire + targetVelocity * t| = sourceSpeed * t, which expands to k t²
            // + l t + m = 0; p and q give both roots by the quadratic formula.
            float
                k = Vector2.Dot(targetVelocity, targetVelocity) - sourceSpeed * sourceSpeed,
                l = 2f * Vector2.Dot(targetVelocity, targetToFire),
                m = Vector2.Dot(targetToFire, targetToFire),
                p = -l / (2f * k),
                q = (float)Math.Sqrt(l * l - 4f * k * m) / (2f * k),
                t1 = p - q,
                t2 = p + q,
                t;

            // When the target is slower than the shot, k is negative, so q is negative and t1 is
            // the larger root, and with m positive the roots have opposite signs. Example: a still
            // target 100 pixels to the right and speed 2 give k = -4, l = 0, m = 10000, q = -50,
            // t1 = 50, t2 = -50, so t = 50.
            if (t1 > t2 && t2 > 0)
                t = t2;
            else
                t = t1;


            // The target's position at time t, toward which the shot is aimed.
            Vector2 aimSpot = target + targetVelocity * t;

            Vector2 direction = aimSpot - source;
            direction.Normalize();

            return direction;
        }
    }
}
