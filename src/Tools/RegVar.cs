/*
 * Keeps typed settings in the current user's registry, with each variable's value cached and every
 * variable tracked in one shared dictionary by value name. Initialize must run before any Value
 * read: it opens the subkey, sets Active and calls onInitialize on each registered variable, while
 * variables built later call it from their constructor. Value loads lazily through the subclass's
 * LoadValue, and the setter calls SaveValue before ValueChanged.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;


namespace Tools
{
	/// <summary>
	/// Maintains a dictionary of registry variables
	/// </summary>
	public abstract class RegVarMaster
	{
		public static RegistryKey Reg;

		public static Dictionary<string, RegVarMaster> RegVars = new Dictionary<string, RegVarMaster>();

		public static bool Active = false;

		protected bool Loaded;
		public string RegKey;

		public static void Initialize(string RegistryPath)
		{
			Reg = Registry.CurrentUser.CreateSubKey(RegistryPath);
			Active = true;
			foreach (var a in RegVars)
				a.Value.onInitialize();
		}
		protected abstract void onInitialize();

		public string FriendlyName
		{
			get
			{
				// For Audio_Volume this gives Volume; with no underscore, IndexOf returns -1, the
				// start becomes 0 and the whole key is returned.
				return RegKey.Substring(RegKey.IndexOf('_') + 1);
			}
		}
		protected RegVarMaster() { }
	}

	/// <summary>
	/// Maintains a caching system for easy fetching and setting of persistent game data
	/// made possible by implementing IEquatable.
	/// </summary>
	public abstract class RegVar<T> : RegVarMaster where T : IEquatable<T>
	{
		public readonly T Default;

		protected T var;

		public RegVarChange ValueChanged;
		public RegVarCheck GetValue;

		public RegVar(string regKey, T Default, RegVarChange setVal, RegVarCheck getVal)
		{
			RegKey = regKey;
			var = Default;
			Loaded = false;
			// A later variable with the same key replaces this entry, so Initialize reaches only
			// the newest one.
			RegVars[regKey] = this;
			this.Default = Default;
			ValueChanged = setVal;
			GetValue = getVal;
			if (Active) onInitialize();
		}

		public T Value
		{
			get
			{
				if (!Active) throw new Exception("Must initialize RegVariable before use");
				if (!Loaded)
				{
					// RegistryKey.GetValue returns null when the name is absent, so LoadValue must
					// accept null on first use.
					LoadValue(Reg.GetValue(RegKey));
					Loaded = true;
				}
				if (GetValue != null)
				{
					if(!GetValue().Equals(var))
						Value = var;
				}
				return var;
			}
			set
			{
				var = value;
				SaveValue();
				if(ValueChanged != null)
					ValueChanged(value);
			}
		}

		public override string ToString()
		{
			return Value.ToString();
		}

		protected override void onInitialize()
		{
			if (ValueChanged != null)
			{
				ValueChanged(this.Value); // fire off the callback with the loaded value
			}
		}
		protected abstract void LoadValue(object obj);
		protected abstract void SaveValue();

		public delegate void RegVarChange(T Value);
		public delegate T RegVarCheck();
	}
}
