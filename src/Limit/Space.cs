/*
 * Holds one game session: the player, the sprites and enemies, the score, and a scrolling
 * background. Update advances Progress, spawns each EnemyType when its delay and interval from
 * Enemy have both passed, and updates sprites and player only while the engine is in the Game
 * state. Draw paints parallax layers, then sprites, a fading score popup and the player. Reset
 * returns everything to a fresh round and must run before spawning, since it restores Enemy's
 * spawn timers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Tools;

namespace Limit
{
	class Space
	{
		public Ship Player;
		public int Score = 0;
		public float Progress;
		
		List<Texture2D> bgLayers = new List<Texture2D>();
		
		public List<Sprite> sprites = new List<Sprite>();
		public List<Enemy> enemies = new List<Enemy>();
		Particle2DSystem particle;
		
		public DateTime gameStart;
		
		public static string catchPhrase;
		
		public static string[] catchPhrases = new string[]
		{
			"When touchscreens aren't bad enough",
			"Stephen Hawking simulator",
			"How games were played 25 years ago",
			"Testing your typing skills",
			"Because controllers suck",
			"Who needs VR anyway?",
			"Typing is fun again!",
			"How fast can you type?",
			"Type to survive",
			"Stop looking at your keyboard",
			"Learn to type or die trying",
			"Die because you suck at typing",
			"If programing was like flying a spaceship",
			"If you can code you can do anything",
			"Programming is freedom",
			"Learn to not look down",
			"Don't look down",
			"Coding is killing",
			"Coding is your only weapon",
		};
		
		
		public Space()
		{
			Player = new Ship(this);
			// Reset runs last because it depends on Player and the lists already existing.
			particle = new Particle2DSystem("sheet1");
			
			Reset();
		}
		
		public void Reset()
		{
			Engine.State = GameState.Game;
			sprites.Clear();
			enemies.Clear();
			Score = 0;
			Engine.textInput = "";
			
			Enemy.ResetSpawnMax();
			gameStart = DateTime.Now;
			Progress = 0;
			catchPhrase = Randomize.FromArray<string>(catchPhrases);
		}
		
		public void Load (ContentManager content)
		{
			Player.Load (content);
			// Adds bgcity5 down to bgcity2, so layer 0 is bgcity5.
			for (int i = 5; i >= 2; i--)
				bgLayers.Add (content.Load<Texture2D> ("bgcity"+i));
		}
		
		public void Update ()
		{
			// Grows even outside the Game state, so the background keeps scrolling.
			Progress += 0.1f;
			
			if (Engine.State == GameState.Game)
			{
				float seconds = (float)(DateTime.Now - gameStart).TotalSeconds;
				
				for (int i = 0; i < Enemy.TypeCount; i++)
				{
					// A type spawns only once SpawnDelay seconds have passed since game start and
					// SpawnTime seconds since its last spawn.
					if (seconds > Enemy.SpawnDelay[i] && DateTime.Now > Enemy.SpawnLast[i] + TimeSpan.FromSeconds(Enemy.SpawnTime[i]))
					{
						Enemy.SpawnTime[i] *= Enemy.SpawnIncrease;
						Enemy.SpawnLast[i] = DateTime.Now;
							
						var type = (EnemyType)i;
						Enemy e;
						
						if (type == EnemyType.Wall)
							e = Wall.Generate(this, Progress);
						else
							e = new Enemy (this, new Vector2(Engine.GameRes.X + 100f, Engine.Rnd.Next(10, Engine.GameRes.Y-10)), type);
						
						// Spawned enemies go in both lists: sprites for update and draw, enemies
						// for targeting.
						sprites.Add(e);
						enemies.Add(e);
					}
				}
				
				for (int i = 0; i < sprites.Count; i++)
					sprites[i].Update();
				
				Player.Update();
			}
			
			if (scoreTime > 0) 	scoreTime--;
		}
		
		string scoreText;
		int scoreTime;
		Vector2 scorePos;
		
		public void AddScore (int score, Vector2 pos)
		{
			Score += score;
			scorePos = pos;
			scoreText = "+"+score;
			// The popup lasts 30 updates.
			scoreTime = 30;
		}
		
		public void Draw (SpriteBatch sb)
		{
			for (int i = 0; i < bgLayers.Count; i++)
				sb.Draw (bgLayers[i], new Vector2 (-Progress*i, 0), new Rectangle (0,0,5000,300), Color.White);
			
			foreach (var sprite in sprites)
				sprite.Draw(sb);
			
			if (scoreTime > 0)	sb.DrawString (Engine.font1, scoreText, new Vector2((int)scorePos.X, (int)scorePos.Y),
				                new Color (Color.LightGreen, Math.Min(1f, 2f - (30-scoreTime)*0.06f)));
			
			if (Engine.State == GameState.Game)
				Player.Draw (sb);
		}
	}
}
