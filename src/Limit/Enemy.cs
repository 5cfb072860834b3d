/*
 * Defines the scrolling enemies of the typing game and the static timers that set how often each
 * EnemyType spawns. Space.Update reads SpawnDelay, SpawnTime and SpawnLast, and ResetSpawnMax
 * restores them at every game reset. Cloud enemies carry a random word drawn in outlined text, and
 * shooter types fire lasers at the player on a frame countdown. Wall is an enemy built from
 * several rectangles that share one moving position. It is drawn by repositioning the single
 * sprite for each rectangle, and collision is tested against each rectangle grown by the actor's
 * radius.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.IO;

using Tools;

namespace Limit
{
	class Enemy : Actor
	{
		public static void ResetSpawnMax ()
		{
			// SpawnTime is seconds between spawns and SpawnDelay is seconds after game start
			// before a type may appear. Because SpawnLast is set to now, the first Cloud comes
			// after 4 s, Shooter after 25 s (both conditions must hold), Shooter2 after 40 s and
			// Wall after 15 s.
			SpawnTime[(int)EnemyType.Cloud] = 4f;
			SpawnTime[(int)EnemyType.Shooter] = 25f;
			SpawnTime[(int)EnemyType.Shooter2] = 40f;
			SpawnTime[(int)EnemyType.Wall] = 15f;
			
			SpawnDelay[(int)EnemyType.Cloud] = 0;
			SpawnDelay[(int)EnemyType.Shooter] = 20f;
			SpawnDelay[(int)EnemyType.Shooter2] = 35f;
			SpawnDelay[(int)EnemyType.Wall] = 10f;
			
			for (int i = 0; i < SpawnLast.Length; i++)
				SpawnLast[i] = DateTime.Now;
		}
		
		static string[] words = new string[]
		{ 
			"Space", "Time", "Rocket", "Cloud", "Alien", 
			"Monster", "Power", "Thunder", "Lightning", "Sun",
			"Moon", "Planet", "Dark", "Light",
		};
		
		public static void LoadWords ()
		{
			// A words file, if present, replaces the built-in list, and every entry then has all
			// matches of Engine.CleanName removed.
			if (File.Exists("Data/words.txt"))
				words = File.ReadAllLines("Data/words.txt");
			
			for (int i = 0; i < words.Length; i++)
				words[i] = Engine.CleanName.Replace (words[i], "");
		}
		
		public static int TypeCount = Enum.GetNames(typeof(EnemyType)).Length;
		public static float[] SpawnDelay = new float[TypeCount];
		public static float[] SpawnTime = new float[TypeCount];
		public static DateTime[] SpawnLast = new DateTime[TypeCount];
		/// <summary>
		/// Each spawn multiplies that type's interval by this factor, so after ten Cloud spawns the
		/// 4 s interval is about 3.1 s.
		/// </summary>
		public static float SpawnIncrease = 0.975f;
		protected int ProjectileCooldown;
		
		public string Word, WordLower;
		public float Max = 0;
		public float MaxMax = 0;
		public float MaxGain = 0;
		Vector2 measures;
		int shootCooldown;
		
		public int Points = 1;
		
		protected ProjectileType Projectile = ProjectileType.NONE;
		
		public EnemyType Type;
		
		/// <summary>
		/// Chooses any EnemyType uniformly at random.
		/// </summary>
		public Enemy (Space space, Vector2 Position) : this(space, Position, (EnemyType)Engine.Rnd.Next(TypeCount))
		{
			
		}
		
		public Enemy (Space space, Vector2 Position, EnemyType type) : base (space)
		{
			Type = type;
			position = Position;
			
			// basic enemy, passive cloud
			switch (type)
			{
				case EnemyType.Cloud:
					tex = Engine.texSheet1;
					texSource = new Rectangle (48, 16, 32, 32);
					Word = getword ();
					Velocity = new Vector2(Randomize.NextFloat(Engine.Rnd, -0.6f, -1.2f), 0);
					Radius = 16;
					MaxMax = 10f;
					break;
				
				// left-moving shooter
				case EnemyType.Shooter:
					tex = Engine.texSheet1;
					texSource = new Rectangle (48, 48, 16, 16);
					Velocity = new Vector2(Randomize.NextFloat(Engine.Rnd, -0.2f, -0.4f), 0);
					Radius = 8;
					Projectile = ProjectileType.Laser;
					ProjectileCooldown = 300;
					MaxMax = 5f;
					Points = 3;
					break;
				
				// bouncing shooter
				case EnemyType.Shooter2:
					tex = Engine.texSheet1;
					texSource = new Rectangle (48, 48, 16, 16);
					Velocity = new Vector2(-0.4f, -0.4f);
					Radius = 8;
					Projectile = ProjectileType.Laser;
					ProjectileCooldown = 450;
					MaxMax = 5f;
					Points = 10;
					break;
			}
			
			// Centres the sprite origin on the source rectangle.
			if (texSource.HasValue)
				origin = new Vector2 (texSource.Value.Width / 2, texSource.Value.Height / 2);
			
			shootCooldown = ProjectileCooldown;
			
			if (Word != null)
			{
				// Half the text size, used as the draw origin so the word is centred on the enemy.
				measures = Engine.font1.MeasureString (Word) / 2;
				WordLower = Word.ToLower();
			}
		}
		
		public override void Update ()
		{
			// Removes the enemy once it has travelled 30 px past the left edge.
			if (position.X < -30)
			{
				Dispose();
				return;
			}
			
			if (Projectile != ProjectileType.NONE)
			{
				// Counts update calls, so a Shooter fires once every 300 updates and a Shooter2
				// every 450.
				shootCooldown--;
				if (shootCooldown <= 0)
				{
					Audio.Play("laser1");
					shootCooldown = ProjectileCooldown;
					new Projectile (Space, Projectile, position, Space.Player, false);
				}
			}
			
			// Shooter2 ENEMY
			if (Type == EnemyType.Shooter2)
			{
				// Forces the vertical speed down when near the top and up when below GameRes.Y,
				// keeping its magnitude, so Shooter2 zigzags.
				if (position.Y < 10)
					Velocity.Y = Math.Abs (Velocity.Y);
				else if (position.Y > Engine.GameRes.Y)
					Velocity.Y = -Math.Abs (Velocity.Y);
			}
			
			// Touching the player removes the enemy and kills the player.
			if (CheckCollision(Space.Player))
			{
				Dispose ();
				Space.Player.Die ();
			}
			
			base.Update ();
		}
		
		public override void Draw(SpriteBatch sb)
		{
			base.Draw (sb);
			
			if (Word != null)
			{
				// Four white copies offset by one pixel diagonally form an outline behind the red
				// word.
				sb.DrawString (Engine.font1, Word, new Vector2 (position.X+1, position.Y+1), Color.White, 0, measures, 1, 0, 0);
				sb.DrawString (Engine.font1, Word, new Vector2 (position.X-1, position.Y+1), Color.White, 0, measures, 1, 0, 0);
				sb.DrawString (Engine.font1, Word, new Vector2 (position.X+1, position.Y-1), Color.White, 0, measures, 1, 0, 0);
				sb.DrawString (Engine.font1, Word, new Vector2 (position.X-1, position.Y-1), Color.White, 0, measures, 1, 0, 0);
				
				sb.DrawString (Engine.font1, Word, position, Color.Red, 0, measures, 1f, 0, 0);
			}
		}
		
		public virtual bool CheckCollision(Actor actor)
		{
			// Compares the squared centre distance with the sum of both RadiusSq values.
			return Vector2.DistanceSquared(actor.position, position) < actor.RadiusSq + RadiusSq;
		}
		
		public override void Dispose ()
		{
			// Unregisters from the enemy list before the base Dispose runs.
			Space.enemies.Remove(this);
			base.Dispose ();
		}
		
		string getword ()
		{
			return words[Engine.Rnd.Next(words.Count())];
		}
		
		public override string ToString()
		{
			return base.ToString ()+" "+Type;
		}
	}
	
	class Wall : Enemy
	{
		/// <summary>
		/// Segment rectangles with offsets relative to the wall's position.
		/// </summary>
		Rectangle[] rects;
		
		public Wall (Space space, Vector2 Position, params Rectangle[] rectangles) : base (space, Position, EnemyType.Wall)
		{
			rects = rectangles;
			texSource =  new Rectangle (80, 48, 16, 80);
			Velocity = new Vector2(-0.35f, 0);
			tex = Engine.texSheet1;
		}
		
		public override void Draw(SpriteBatch sb)
		{
			// Each segment is drawn by temporarily moving the shared position and stretching the
			// 16×80 source to the rectangle size; the position is restored afterwards so movement
			// is unaffected.
			var ppos = position;
			
			foreach (var rect in rects)
			{
				position = ppos + new Vector2(rect.X, rect.Y);
				scale = new Vector2((float)rect.Width / texSource.Value.Width, (float)rect.Height / texSource.Value.Height);
				base.Draw (sb);
			}
			
			position = ppos;
		}
		
		public override bool CheckCollision (Actor actor)
		{
			foreach (var rectOrg in rects)
			{
				var rect = rectOrg;
				// Grows each segment by 0.8 of the actor's radius on every side, then offsets it
				// by the truncated wall position, so a point-in-rectangle test approximates circle
				// overlap.
				rect.Inflate (actor.Radius*0.8f, actor.Radius*0.8f);
				rect.X += (int)position.X;
				rect.Y += (int)position.Y;
				
				if (rect.Contains (actor.position))
				{
					return true;
				}
			}
			return false;
		}
		
		public static Wall Generate (Space space, float progress)
		{
			float rnd = Randomize.NextFloat (Engine.Rnd);
			
			// Roughly 8% of walls are three 80 px segments at offsets 0, 105 and 210, leaving 25
			// px gaps; 27% are a 160 px pair, 20% a single segment 160 px down and 45% a single
			// segment. Vertical ranges keep each layout within GameRes.Y.
			if (rnd > 0.92f)
			{
				return new Wall (space, new Vector2(Engine.GameRes.X, 0),
					new Rectangle (0, 0, 16, 80),
					new Rectangle (0, 105, 16, 80),
					new Rectangle (0, 210, 16, 80));
			}
			else if (rnd > 0.65)
			{
				return new Wall (space, new Vector2(Engine.GameRes.X, Engine.Rnd.Next(0, Engine.GameRes.Y-160)),
					new Rectangle (0, 0, 16, 80),
					new Rectangle (0, 80, 16, 80));
			}
			else if (rnd > 0.45)
			{
				return new Wall (space, new Vector2(Engine.GameRes.X, Engine.Rnd.Next(0, Engine.GameRes.Y-240)),
					new Rectangle (0, 160, 16, 80));
			}
			else
			{
				return new Wall (space, new Vector2(Engine.GameRes.X, Engine.Rnd.Next(0, Engine.GameRes.Y-80)),
					new Rectangle (0, 0, 16, 80));
			}
		}
	}
}
