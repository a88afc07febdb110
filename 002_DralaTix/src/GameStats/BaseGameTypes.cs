using UnityEngine;
using MyLib.ValueTypes;
using DralaTix.Misc;
using Newtonsoft.Json;
using BrainPacket.ToClient;
using BrainPacket.ToClient.Game;
using BrainPacket.Mid;
using System.Collections.Generic;
using System;

	
namespace DralaTix.GameStats
{
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class UniqueSearch : BaseGame 
	{
		
		/// <summary>
		/// Each subclass fixes its own GameEnum. The key it is registered under in
		/// GameStatManager.Construct must match, or a lookup returns a stat for another game.
		/// </summary>
		public UniqueSearch(string id) : base(GameEnum.UniqueSearch, id)
		{
			CustomGameData = CreateCustomValuesDic();
		}
		
		// the keys are exclusive to the game
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			// Each call returns a new dictionary, so instances never share custom data. These key
			// names become PlayerPrefs suffixes and server blob keys, so renaming one leaves the
			// stored value under the old name.
			return new Dictionary<string, int>
			{
				{"LastLevelPlayed", 1},
				{"MaxLevelReached", 1},
			};
		}
	}
	
	// ..............................Color Match.............................. //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class ColorMatch : BaseGame 
	{
		public ColorMatch(string id) : base(GameEnum.ColorMatch, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			// The placeholder is saved under PPPreName + "none" and sent in the blob like any
			// other key.
			return new Dictionary<string, int>
			{
				{"none", 0},
			};
		}
	}
	// ..............................Point Or Move.............................. //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class PointOrMove : BaseGame 
	{
				
		public PointOrMove(string id) : base(GameEnum.PointOrMove, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			return new Dictionary<string, int>
			{
				{"none", 0},
			};
		}
	}
	
	// ..............................Memory Grid.............................. //
	
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class MemoryGrid : BaseGame 
	{
		
		public MemoryGrid(string id) : base(GameEnum.MemoryGrid, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			// Levels here start at 3 instead of 1, and this is the value a new player gets until a
			// score or load overwrites it.
			return new Dictionary<string, int>
			{
				{"LastLevelPlayed", 3},
				{"MaxLevelReached", 3},
			};
		}
	}
	
	// ..............................Memory Grid Flag.............................. //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class MemoryGridFlag : BaseGame 
	{
		
		public MemoryGridFlag(string id) : base(GameEnum.MemoryGridFlag, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			return new Dictionary<string, int>
			{
				{"LastLevelPlayed", 3},
				{"MaxLevelReached", 3},
			};
		}
	}
	// ..............................Alphabet Sort.............................. //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class AlphabetSort : BaseGame 
	{
		
		public AlphabetSort(string id) : base(GameEnum.AlphabetSort, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			// There is no LastLevelPlayed key, so code reading it for this game would throw
			// KeyNotFoundException.
			return new Dictionary<string, int>
			{
				{"MaxLevelReached", 1},
			};
		}
	}
	
	// ..............................Arrow Pointer.............................. //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class ArrowPointer : BaseGame 
	{
		
		public ArrowPointer(string id) : base(GameEnum.ArrowPointer, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			return new Dictionary<string, int>
			{
				{"none", 0},
			};
		}
	}
	
	// ..............................Moon light.............................. //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class Moonlight : BaseGame 
	{
		
		public Moonlight(string id) : base(GameEnum.Moonlight, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		// the keys are exclusive to the game
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			return new Dictionary<string, int>
			{
				{"LastLevelPlayed", 1},
				{"MaxLevelReached", 1},
			};
		}
	}
	
	
	// ..............................		Donut packer...		  .................... //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class DonutPacker : BaseGame 
	{
		
		public DonutPacker(string id) : base(GameEnum.DonutPacker, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		// the keys are exclusive to the game
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			// The key order differs from the other games. Only enumeration order, and with it the
			// JSON order, changes; keyed lookups are unaffected.
			return new Dictionary<string, int>
			{
				{"MaxLevelReached", 1},
				{"LastLevelPlayed", 1},
			};
		}
	}
	// ..............................		Cube Mapper...		  .................... //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class CubeMapper : BaseGame 
	{
		
		public CubeMapper(string id) : base(GameEnum.CubeMapper, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		// the keys are exclusive to the game
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			// Stored as an int like every custom value, and starts at 0 for a new player.
			return new Dictionary<string, int>
			{
				{"HardModeUnlocked", 0},
			};
		}
	}
	
	
	// ..............................Route Tracker.............................. //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class RouteTracker : BaseGame 
	{
		
		public RouteTracker(string id) : base(GameEnum.RouteTracker, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		// the keys are exclusive to the game
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			return new Dictionary<string, int>
			{
				{"LastLevelPlayed", 1},
				{"MaxLevelReached", 1},
			};
		}
	}
	
	
	
	
	// ..............................	Coin Trading Co			  .................... //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class CoinTrade : BaseGame 
	{
		
		public CoinTrade(string id) : base(GameEnum.CoinTrade, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		// the keys are exclusive to the game
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			return new Dictionary<string, int>
			{
				{"LastLevelPlayed", 1},
				{"MaxLevelReached", 1},
			};
		}
	}
	
	
	// ..............................Color Box.............................. //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class ColorBox : BaseGame 
	{
		
		public ColorBox(string id) : base(GameEnum.ColorBox, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		// the keys are exclusive to the game
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			return new Dictionary<string, int>
			{
				{"LastLevelPlayed", 1},
				{"MaxLevelReached", 1},
			};
		}
	}
	
	// ..............................Logic Step.............................. //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class LogicStep : BaseGame 
	{
		
		public LogicStep(string id) : base(GameEnum.LogicStep, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		// the keys are exclusive to the game
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			return new Dictionary<string, int>
			{
				{"LastLevelPlayed", 1},
				{"MaxLevelReached", 1},
			};
		}
	}
	
	// ..............................Weight Scaler.............................. //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class WeightScaler : BaseGame 
	{
		
		public WeightScaler(string id) : base(GameEnum.WeightScaler, id)
		{
			
			// Values reloaded from PlayerPrefs replace these defaults only for keys listed here.
			CustomGameData = CreateCustomValuesDic();
		}
		
		// the keys are exclusive to the game
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			return new Dictionary<string, int>
			{
				{"LastLevelPlayed", 1},
				{"MaxLevelReached", 1},
			};
		}
	}
	
	
	// ..............................Missing Match.............................. //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class MissingMatch : BaseGame 
	{
		
		public MissingMatch(string id) : base(GameEnum.MissingMatch, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		// the keys are exclusive to the game
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			return new Dictionary<string, int>
			{
				{"LastLevelPlayed", 1},
				{"MaxLevelReached", 1},
			};
		}
	}
	
	// ..............................Even and Vowel.............................. //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class EvenAndVowel : BaseGame 
	{
		
		public EvenAndVowel(string id) : base(GameEnum.EvenAndVowel, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		// the keys are exclusive to the game
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			return new Dictionary<string, int>
			{
				{"none", 0},
			};
		}
	}
	
	// ..............................quick pair.............................. //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class QuickPair : BaseGame 
	{
		
		public QuickPair(string id) : base(GameEnum.QuickPair, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		// the keys are exclusive to the game
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			return new Dictionary<string, int>
			{
				{"none", 0},
			};
		}
	}
	
	// ..............................Shape processing.............................. //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class ShapeProcess : BaseGame 
	{
		
		public ShapeProcess(string id) : base(GameEnum.ShapeProcess, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		// the keys are exclusive to the game
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			return new Dictionary<string, int>
			{
				{"none", 0},
			};
		}
	}
	
	// ..............................Spatial processing.............................. //
	/// <summary>
	/// A game stat that is connected to the game enum
	/// </summary>
	public class SpatialProcess : BaseGame 
	{
		
		public SpatialProcess(string id) : base(GameEnum.SpatialProcess, id)
		{
			
			CustomGameData = CreateCustomValuesDic();
		}
		
		// the keys are exclusive to the game
		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			// Removing this entry would make the game send an empty blob object and store no
			// custom keys.
			return new Dictionary<string, int>
			{
				{"none", 0},
			};
		}
	}
}
