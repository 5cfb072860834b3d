/*
 * Keeps a registry of sound effects and songs loaded from a content folder and plays sounds by a
 * normalized relative name. LoadSounds must run first (XnaInstance does it in LoadContent). It
 * groups variant files into one randomized asset and sends anything under a "music\" subfolder to
 * the song list. Play honours per-asset block timers and refuses to start a second copy of an
 * active looped sound. Each started instance is recorded in two parallel lists that UpdateSounds
 * prunes every frame, and UpdateSounds also keeps a random song playing while music is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Tools;


public static class Audio
{
	/// <summary>
	/// Scales listener and emitter positions before Apply3D, so world units map to shorter audio
	/// distances.
	/// </summary>
	public const float DistanceMultiplier = 0.2f;
	public static bool EnableSFX = true;
	public static bool EnableMusic = true;
	private static Dictionary<string, SoundEffectAsset> Sounds = 
		new Dictionary<string, SoundEffectAsset>();
	/// <summary>
	/// ActiveSounds and ActiveSoundsNames are parallel: index i of each describes the same playing
	/// instance, so every add or remove must touch both.
	/// </summary>
	private static List<SoundEffectInstance> ActiveSounds = 
		new List<SoundEffectInstance>();
	private static List<string> ActiveSoundsNames =
		new List<string>();
	/// <summary>
	/// Maps an asset to the time before which Play refuses it; an entry is removed by the first
	/// Play call after it expires.
	/// </summary>
	private static Dictionary<SoundEffectAsset, DateTime> sfxBlocks = 
		new Dictionary<SoundEffectAsset, DateTime>();
	
	public static AudioListener DefaultListener = new AudioListener ()
	{
		Forward = new Vector3 (0,1,0),
	};
	public static AudioEmitter DefaultEmitter = new AudioEmitter ()
	{
		Position = new Vector3 (0, 5, 0),
		Forward = new Vector3 (0, -1, 0),
	};

	public static int RunningSounds { get { return ActiveSounds.Count; } }

	/// <summary>
	/// One logical sound made of variant files; each CreateInstance picks one variant at random,
	/// and an empty asset yields null.
	/// </summary>
	private class SoundEffectAsset : List<SoundEffect>
	{
		public string Name;
		public string Directory;
		
		public SoundEffectInstance CreateInstance()
		{
			if (Count == 0)
				return null;
			else
				return Randomize.FromList<SoundEffect>(this).CreateInstance ();
		}
	}

	public static List<Song> songs = new List<Song>();

	// helper functions to load in assets on initialization
	public static void LoadSounds(ContentManager content, string directory)
	{
		string root = content.RootDirectory;
		// Read all the files in the directory
		string[] files = Directory.GetFiles(Path.Combine(root, directory), "*.xnb", SearchOption.AllDirectories);
		for (int i = 0; i < files.Length; i++)
		{
			// Drops the 4-character ".xnb" extension and uses backslashes so keys look the same on
			// every platform. Example with root "Content", directory "sfx":
			// "Content/sfx/weapons/laser1_b.xnb" becomes "Content\sfx\weapons\laser1_b", then
			// originalPath "sfx\weapons\laser1_b", then "weapons\laser1_b".
			files[i] = files[i].Substring(0, files[i].Length - 4).Replace('/', '\\');
			files[i] = files[i].Remove(0, root.Length + 1);
			// Keeps the root-relative path with its original case for content.Load; only the
			// lookup key is lowercased.
			string originalPath = files[i];
			files[i] = files[i].Remove(0, directory.Length + 1);
			if (files[i].Substring(0, 1) == "\\")
				files[i] = files[i].Remove(0, 1);
			
			string localDir = ""; 
			string name;
			
			// get relative directory
			if (files[i].Contains("\\"))
			{
				int last = files[i].LastIndexOf ('\\');
          	  	localDir = files[i].Substring(0, last + 1).ToLower();
          	  	name = files[i].Substring(last + 1, files[i].Length - last - 1).ToLower();
			}
			else
			{
				name = files[i].ToLower();
			}
			
			// A suffix after '_' marks a variant: "laser1_b" is keyed as "weapons\laser1" and
			// joins an existing asset with that key; the first variant found falls through and
			// creates the asset.
			if (name.Contains ('_'))
			{
				string[] split = name.Split ('_');
				name = split[0];
				
				SoundEffectAsset existing;
				
				if (Sounds.TryGetValue(localDir+name, out existing))
				{
					existing.Add(content.Load<SoundEffect>(originalPath));
					continue;
				}
			}
			
			// The test is on the subfolder below the scanned directory, so "music\" anywhere in it
			// turns the file into a Song.
			if (localDir.Contains ("music\\"))
			{
				songs.Add (content.Load<Song>(originalPath));
			}
			else
			{
				var asset = new SoundEffectAsset ()
				{
					Name = name,
					Directory = localDir,
				};
				
				asset.Add (content.Load<SoundEffect>(originalPath));
				
				Sounds.Add (localDir+name, asset);
			}
		}
	}
	
	public static void BlockPlay (string name, int milliseconds)
	{
		SoundEffectAsset sfx;
		if (string.IsNullOrEmpty (name) || !Sounds.TryGetValue (name.ToLower().Replace ('/', '\\'), out sfx))
		{
			return;
		}
		
		BlockPlay (sfx, milliseconds);
	}
	
	static void BlockPlay (SoundEffectAsset sfx, int milliseconds)
	{
		// Zero or negative durations leave any existing block untouched.
		if (milliseconds > 0)
			sfxBlocks [sfx] = DateTime.Now + TimeSpan.FromMilliseconds (milliseconds);
	}
	
	public static SoundEffectInstance Play(string name, int blockMilliseconds = 0, bool loop = false,
	        AudioListener listener = null, AudioEmitter emitter = null)
	{
		if (!EnableSFX)
			return null;
		
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		if (listener == null) 	listener = DefaultListener;
		if (emitter == null) 	emitter = DefaultEmitter;
		
		// Applies the same lowercasing and slash normalization as the keys built in LoadSounds, so
		// "Weapons/Laser1" finds "weapons\laser1".
		name = name.ToLower().Replace ('/', '\\');
		SoundEffectAsset sfx;
		
		if (Sounds.TryGetValue (name, out sfx))
		{
			DateTime blockEnd;
			
			if (sfxBlocks.TryGetValue (sfx, out blockEnd))
			{
				if (blockEnd > DateTime.Now)
					return null;
				
				sfxBlocks.Remove (sfx);
			}
			
			if (loop)
			{
				// For loops only: a matching entry that is neither stopped nor disposed means the
				// loop is already running, so no second copy starts.
				for (int i = 0; i < ActiveSoundsNames.Count; i++)
					if (ActiveSoundsNames[i] == name &&
						ActiveSounds[i].State != SoundState.Stopped
						&& !ActiveSounds[i].IsDisposed)
					return null;
			}
			
			var sie = sfx.CreateInstance ();
			
			if (loop) 	sie.IsLooped = true;
			
			if (listener != null)
			{
				// Scaled copies go to the instance, so the shared default listener and emitter
				// keep their positions.
				sie.Apply3D (new AudioListener () { Position = listener.Position * DistanceMultiplier, Forward = listener.Forward },
					new AudioEmitter () { Position = emitter.Position * DistanceMultiplier, Forward = emitter.Forward });
			}
			
			sie.Play ();
			
			ActiveSounds.Add (sie);
			ActiveSoundsNames.Add (name);
			
			BlockPlay (sfx, blockMilliseconds);
			
			return sie;
		}
		else
			return null;
	}
	
	/// <summary>
	/// Scans only the tracked names, so a sound that finished still counts until the next
	/// UpdateSounds prunes it.
	/// </summary>
	public static bool IsPlaying (string name)
	{
		name = name.ToLower().Replace ('/', '\\');
		
		for (int j = 0; j < ActiveSoundsNames.Count; j++)
		if (ActiveSoundsNames[j] == name)
			return true;
		
		return false;
	}
	
	public static bool Stop (string name)
	{
		name = name.ToLower().Replace ('/', '\\');
		
		// Stops and disposes only the first instance with this name.
		for (int j = 0; j < ActiveSounds.Count; j++)
		if (ActiveSoundsNames[j] == name.ToLower())
		{
			ActiveSounds[j].Stop();
			ActiveSounds[j].Dispose();
			ActiveSounds.RemoveAt(j);
			ActiveSoundsNames.RemoveAt(j);
			return true;
		}
		
		return false;
	}
	
	
	public class XnaInstance : DrawableGameComponent
	{
		string dir;
		ContentManager content;
		
		public XnaInstance(Game game, ContentManager content, string directory) : base(game)
		{
			this.content = content;
			dir = directory;
		}
		
		protected override void LoadContent ()
		{
			LoadSounds(content, dir);
			base.LoadContent ();
		}
		
		public override void Update (GameTime gameTime)
		{
			UpdateSounds();
			base.Update (gameTime);
		}
	}
	
	private static void UpdateSounds ()
	{
		if (!EnableSFX)
		{
			for (int i = 0; i < ActiveSounds.Count; i++)
					ActiveSounds[i].Stop();
		}
			
		// Walks backwards so RemoveAt does not shift entries that have not been checked yet.
		for (int i = ActiveSounds.Count-1; i >= 0; i--)
		{
			if (ActiveSounds[i].State == SoundState.Stopped || ActiveSounds[i].IsDisposed)
			{
				if (!ActiveSounds[i].IsDisposed)
					ActiveSounds[i].Dispose();
					
				ActiveSounds.RemoveAt(i);
				ActiveSoundsNames.RemoveAt(i);
			}
		}
		
		if (EnableMusic && songs.Count > 0)
		{
			// Starts a new random song whenever the player is not playing, which includes after a
			// song ends.
			if (MediaPlayer.State != MediaState.Playing)
				MediaPlayer.Play(Randomize.FromList<Song>(songs));
		}
		else
			MediaPlayer.Stop();
	}
}
