/*
 * Creates one statistics object per game, keyed by its GameEnum, and runs bulk PlayerPrefs
 * operations across all of them. Construct must run first, because GameStats stays null until it
 * does. After that, one of the bulk calls sets up every game. A game either starts fresh with
 * default values or loads the values it saved earlier. The delete call wipes each game's stored
 * keys and marks it uninitialized again. Games with no stored data can also be listed so they can
 * be filled from elsewhere.
 */
using UnityEngine;
using Newtonsoft.Json;
using DralaTix.Misc;
using DralaTix.GameStats;
using System.Collections.Generic;
using BrainPacket.ToClient;
using BrainPacket.ToClient.Game;
using BrainPacket.ToServer;
using BrainPacket.ToServer.Game;
using BrainPacket.Mid;

namespace DralaTix.Core
{
	public class GameStatManager : MonoBehaviour
	{
		public CoreManager CoreMGR;
		/// <summary>
		/// One entry per game. Each value keeps the ID passed to Construct, which becomes part of
		/// its PlayerPrefs key prefix, so different IDs keep separate saved data.
		/// </summary>
		public Dictionary<GameEnum, BaseGame> GameStats;
		
		public void Construct(string id)
		{
			// A fresh dictionary replaces any earlier one. Add throws on a duplicate key, so each
			// GameEnum may appear only once below.
			GameStats = new Dictionary<GameEnum, BaseGame>();
			GameStats.Add(GameEnum.UniqueSearch, new UniqueSearch(id));
			GameStats.Add(GameEnum.ColorMatch, new ColorMatch(id));
			GameStats.Add(GameEnum.PointOrMove, new PointOrMove(id));
			GameStats.Add(GameEnum.MemoryGrid, new MemoryGrid(id));
			GameStats.Add(GameEnum.MemoryGridFlag, new MemoryGridFlag(id));
			GameStats.Add(GameEnum.AlphabetSort, new AlphabetSort(id));
			GameStats.Add(GameEnum.ArrowPointer, new ArrowPointer(id));
			GameStats.Add(GameEnum.Moonlight, new Moonlight(id));
			GameStats.Add(GameEnum.DonutPacker, new DonutPacker(id));
			GameStats.Add(GameEnum.CubeMapper, new CubeMapper(id));
			GameStats.Add(GameEnum.RouteTracker, new RouteTracker(id));
			GameStats.Add(GameEnum.CoinTrade, new CoinTrade(id));
			GameStats.Add(GameEnum.ColorBox, new ColorBox(id));
			GameStats.Add(GameEnum.LogicStep, new LogicStep(id));
			GameStats.Add(GameEnum.WeightScaler, new WeightScaler(id));
			GameStats.Add(GameEnum.MathUp, new MathUp(id));
			GameStats.Add(GameEnum.MissingMatch, new MissingMatch(id));
			GameStats.Add(GameEnum.EvenAndVowel, new EvenAndVowel(id));
			GameStats.Add(GameEnum.QuickPair, new QuickPair(id));
			GameStats.Add(GameEnum.ShapeProcess, new ShapeProcess(id));
			GameStats.Add(GameEnum.SpatialProcess, new SpatialProcess(id));
			GameStats.Add(GameEnum.SpinBoard, new SpinBoard(id));
        }
        
        /// <summary>
        /// Initialize all the games to a default new player values
        /// </summary>
        public void InitializeAllGamesAsNew()
        {
        	// Each game zeroes its values and writes them to PlayerPrefs, saving as it goes.
        	foreach(var gameStatPair in GameStats)
				gameStatPair.Value.InitializeFirstTimeNewPlayer();
        }
        
        /// <summary>
        /// Deletes the PlayerPrefs of all the games and leaves them uninitialized
        /// </summary>
        public void DeletePPAndUnInitializeAllGames()
        {
        	// The next call will then find no stored rankscore key and report the game as not
        	// existing, unless it is initialized again.
        	foreach(var gameStatPair in GameStats)
				gameStatPair.Value.PP_DeleteAndUnInitialize();
        }
        
        public void LoadAllExistingGamesFromPP()
        {
        	foreach(var gameStatPair in GameStats)
			{
				// Games without stored data are skipped and remain uninitialized.
				if(gameStatPair.Value.DoesPPExist)
					gameStatPair.Value.PP_LoadVariables();
			}
        }
        
        /// <summary>
        /// Initializes From PlayerPrefs if exists or From scratch with default values
        /// </summary>
        public void Offline_LoadExistingAndInitUnExistingGamesAsNew()
        {
			foreach(var gameStatPair in GameStats)
			{
				if(!gameStatPair.Value.DoesPPExist)
					gameStatPair.Value.InitializeFirstTimeNewPlayer();
				else
					gameStatPair.Value.PP_LoadVariables();
			}
			// Games initialized above already save inside PP_SetVariables. This final call also
			// saves for the games that were only loaded.
			PlayerPrefs.Save(); // save at the end unly
        } 
        
        /// <summary>
        /// Returns the negation of DoesPPExist. An enum missing from GameStats throws
        /// KeyNotFoundException.
        /// </summary>
        public bool IsNewPlayerForThisGame(GameEnum gameEnum)
        {
        	if(!GameStats[gameEnum].DoesPPExist)
        		return true;
        	else 
        		return false;
        }
        
        public GameEnum[] GetGameEnumsThatNeedUpdate()
        {
			List<GameEnum> games = new List<GameEnum>();
			// Reads the dictionary through the CoreManager singleton rather than this instance, so
			// the result reflects whichever manager that singleton holds.
			foreach(var pair in CoreManager.Inst.GameStatMGR.GameStats)
			{
				var gameStat = pair.Value;
				if(!gameStat.DoesPPExist)
					games.Add(pair.Key);
			}
			return games.ToArray();
        }
        
	}
	
	
}
