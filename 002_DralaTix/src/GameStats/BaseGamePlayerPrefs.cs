/*
 * Keeps one game's rankscore, percentile rank, five best scores and game-specific integer values,
 * mirrored into PlayerPrefs under a per-player, per-game key prefix. An instance is filled by one
 * of three routes, each of which sets IsInitialized: InitializeFirstTimeNewPlayer,
 * InitializeFromServer or PP_LoadVariables. PP_DeleteAndUnInitialize clears that flag. SetNewScore
 * folds a finished round into these values, appends it to a capped score history and requests the
 * percentile rank, which the reply callback stores and saves. A hash of the rankscore is stored
 * next to it and compared on load. GameScore rounds a submitted score to a multiple of its round
 * value.
 */
using UnityEngine;
using MyLib.ValueTypes;
using DralaTix.Misc;
using DralaTix.Core;
using Newtonsoft.Json;
using System.Linq;
using System.Text;
using BrainPacket.ToClient;
using BrainPacket.ToClient.Game;
using BrainPacket.Mid;
using System;
using System.Collections.Generic;
using BrainPacket.ToServer.Game;

	
namespace DralaTix.GameStats
{
	

	/// <summary>
	/// Holds the local statistics of a single game and stores them in the PlayerPrefs
	/// </summary>
    public abstract class BaseGame
    {
    	/// <summary>
    	/// Suffixes appended to PPPreName to form PlayerPrefs keys. The two highscore suffixes also
    	/// get the slot index 0 to 4 appended.
    	/// </summary>
    	public const string  PPKey_Rankscore = "rankscore";
    	public const string  PPKey_HashedRankscore = "hashedrankscore";
    	public const string  PPKey_PercentileRank   = "percentilerank";
    	public const string  PPKey_DateOfPercentileRank   = "dateofpercentilerank";
    	
    	public const string PPKey_Highscore = "highscore";
    	public const string PPKey_DateOfHighscore = "dateofhighscore";
    	
    	public readonly GameEnum GameEnum;
		public readonly string ID;
		public IntSecure Rankscore;
		public sbyte PercentileRank; // -1 for unknown
		/// 1,2,3,4 are other highscores
		public ScoreDate[] Highscores; // index 0 is the highscore
		/// <summary>
		/// Starts as the subclass's defaults. Each entry is saved as its own PlayerPrefs int under
		/// PPPreName plus the key.
		/// </summary>
		public Dictionary<string, int> CustomGameData; // different variables that the game might have and needs to save
		
		// #Network
		public bool Net_CalledServerDone = false;
		public bool Net_CallServerSuccess;
		/// <summary>
		/// The percentile rank held just before the latest successful reply, with negative values
		/// stored as 0.
		/// </summary>
		public int Net_PrevPercentileRank;
		
		// #constructor
    	/// <summary>
    	/// For construction only
    	/// </summary>
    	public BaseGame(GameEnum gameEnum, string id)
		{
			GameEnum = gameEnum;
			ID = id;
			IsInitialized = false;
		}
    	
    	/// <summary>
    	/// For example, index 3 gives "highscore3", matching slot 3 of Highscores and the JSON keys
    	/// exchanged with the server.
    	/// </summary>
    	public static string PPKey_GetHighscore(int index)
    	{ // the index corrundpongts to location in ScoreDates
    		return PPKey_Highscore + index;
    	}
		public static string PPKey_GetDateOfHighscore(int index)
    	{
    		return PPKey_DateOfHighscore + index;
    	}
		
		
    	public GameCategory GameCategory
    	{
    		get
    		{
    			return BrainPacket.Mid.Misc.GetGameCategoryByGame(GameEnum);
    		}
    	}
    	
    	/// <summary>
    	/// With ID "abc" and MemoryGrid this is "game_abc_memorygrid_", so the rankscore key
    	/// becomes "game_abc_memorygrid_rankscore".
    	/// </summary>
    	public string PPPreName
		{
			get
			{
				return "game_" + ID + "_" + GameEnum.ToString().ToLower() + "_";
			}
		}
	       
		/// <summary>
		/// Recomputed on each read from the current Rankscore, so it must be read after Rankscore
		/// changes. Without an account the inputs are "local" and an empty token.
		/// </summary>
		public string HashedRankscore
		{
			get
			{
				var security = CoreManager.Inst.SecurityMGR;
				var facebookMGR = CoreManager.Inst.FacebookMGR;
				var id = facebookMGR.Account != null ? facebookMGR.Account.FacebookID.ToString() : "local"; 
				var token = facebookMGR.Account != null ? facebookMGR.Account.AccessToken : string.Empty; 
				return security.HashPlayerPrefs(id, GameEnum, Rankscore, token);
			}
		}
    	
    	
    	
    	/// <summary>
    	/// Gets and set the highscore to index 0 of ScoreDates
    	/// </summary>
    	public ScoreDate Highscore
    	{
    		get
    		{
    			return Highscores[0];
    		}
    		set
    		{
    			Highscores[0] = value;
    		}
    	}
    	

		public bool IsInitialized
		{
			get; protected set;
		}
		
		/// Checks the PlayerPrefs for existing file
		public bool DoesPPExist
		{
			get
			{
				if(IsInitialized)
					return true; // if PP doesn't exist we havent finished inizializing the object into PP yet, therefore we wont be able to check the PP

				if(PlayerPrefs.HasKey(PPPreName + PPKey_Rankscore))
					return true;
                
				return false;
			}
		}
		
    	/// <summary>
    	/// Throws when uninitialized. Otherwise it is true only when slot 0 holds a positive score.
    	/// </summary>
    	public bool HavePlayedBefore()
    	{
    		if(!IsInitialized)
    			throw new ArgumentException("You cant call this if its not initialized");
			if(Highscore.Score > 0)
				return true;
			
			return false;
    	}
        /// <summary>
        /// Zeroes every slot and writes them, along with the constructor's CustomGameData defaults,
        /// to PlayerPrefs. PP_SetVariables also saves, and this happens before IsInitialized is
        /// set.
        /// </summary>
        public void InitializeFirstTimeNewPlayer()
        {
			Rankscore = 0;
			PercentileRank 	  = 0; 
			Highscores = new ScoreDate[5];
			for(int i = 0; i < Highscores.Length; i++)
				Highscores[i] = default(ScoreDate);
        	PP_SetVariables(); // save to player prefs 
        	IsInitialized = true;
        }
        
        /// <summary>
        /// Initializes the game statistics from a server packet 
        /// </summary>
        public void InitializeFromServer(BrainPacket.ToClient.Game.GetTotalGameData totalPlayerData)
        {
			// Nothing here is written to PlayerPrefs. JsonHighscores must hold
			// "highscore1".."highscore4" and the matching date keys as numeric strings, otherwise
			// the lookup or int.Parse throws.
			Rankscore = totalPlayerData.Rankscore;
			
			Highscores = new ScoreDate[5];
			Highscores[0] = new ScoreDate(totalPlayerData.Highscore, totalPlayerData.DateOfHighscore);
			
			var jsonHighscoresDic = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(totalPlayerData.JsonHighscores);
			for(int i = 1; i < 5; i++)
			{
				var key = PPKey_Highscore + i;
				var dateKey = PPKey_DateOfHighscore + i;
				Highscores[i] = new ScoreDate(int.Parse(jsonHighscoresDic[key]), 
				                              Date.CreateDateFromMySQLDateString(jsonHighscoresDic[dateKey]));
			}
			
			
			
			// The server blob replaces the subclass defaults, so keys absent from the blob are
			// dropped.
			CustomGameData = new Dictionary<string, int>();
			var jsonValuesDic = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(totalPlayerData.TextBlob);
			foreach(var pair in jsonValuesDic)
				CustomGameData.Add(pair.Key, int.Parse(pair.Value));
			
			
			// Percentile rank
			PercentileRank = (sbyte)totalPlayerData.PercentileRank;
			IsInitialized = true;
        }
        
        /// <summary>
        /// Sets the new score and server common variables for this game
		/// and requests the percentile rank from the server
        /// </summary>
		/// <param name="newScore">Score to submit</param>
        public void SetNewScore(GameScore newScore)
        {
            
            // Requires Highscores to be set, that is, initialization first. For a first score,
            // only Rankscore and slot 0 change and the other slots keep their zeros.
            if(Highscore.Score == 0) // Special case, new highscore
            {
            	Rankscore = newScore.Score;
				Highscore = new ScoreDate() {Date = Date.CreateDateFromDateTime(DateTime.Today), Score = newScore.Score};
            }
            else
            {
				
	            // A score at or above Rankscore replaces it outright.
	            if(newScore.Score >= Rankscore)
	            {
	            	Rankscore = newScore.Score; //formally Math.Max
	            }
	            else 
	            {
					// Rankscore drops halfway toward a lower score and is then rounded. For
					// example, 1005 with a new score of 1000 gives a diff of 5, so 5 × 0.5 = 2.5
					// and 1005 − 2.5 truncates to 1002. RoundValue(1002, 10) then gives 1000.
					var diff = Rankscore - newScore.Score;
					float percentToKeep = diff * 0.5f;
					this.Rankscore = RoundValue((int)((int)Rankscore - percentToKeep), newScore.RoundValue);
	            }
            
            
				// Non-zero scores plus the new one are ordered by ScoreDate's default comparison.
				// The first five refill the array, so with five scores already present the sixth
				// after sorting is dropped.
				List<ScoreDate> scoreList = new List<ScoreDate>();
				foreach(var scoreDate in Highscores)
					if(scoreDate.Score != 0)
						scoreList.Add(scoreDate);
				scoreList.Add(new ScoreDate() { Score = newScore.Score, Date = Date.CreateDateFromDateTime(DateTime.Today)});
				scoreList.Sort();
				
				Highscores = new ScoreDate[5]; // reset
				for(int i = 0; i < Highscores.Length; i++)
					Highscores[i] = default(ScoreDate);
					
				for(int i = 0; i < Mathf.Min(scoreList.Count, 5); i++)
					Highscores[i] = scoreList[i];
            }
           
			// History
            var history = PP_History_Get();
            history.Add(newScore.Score);
            while(history.Count > 20) // Get only the latest 20
            	history.RemoveAt(0);
            PP_History_Set(history);
            
            // Overwrites existing keys and adds new ones, so a key is stored by PP_SetVariables if
            // this runs before the save.
            foreach(var pair in newScore.BlobValues)
            	CustomGameData[pair.Key] = newScore.BlobValues[pair.Key]; 
            
            // Runs when the percentile reply arrives. Only the success branch stores and saves,
            // and both branches set Net_CalledServerDone last so readers see the final outcome.
            Action<BrainPacket.ToClient.Game.GetPercentileRank> callback = (rPacket) =>
            {
                if (rPacket.HasError())
				{
					MyDebug.LogError(rPacket.GetErrorString());
					Net_CallServerSuccess = false;
					Net_CalledServerDone = true;
				}
				else
				{
					Net_PrevPercentileRank = PercentileRank >= 0 ? PercentileRank : 0;
					PercentileRank 			= (sbyte)rPacket.PercentileRank;
					PP_SetVariables();
					PlayerPrefs.Save();
					Net_CallServerSuccess = true;
					Net_CalledServerDone = true;
				}
				
            };
			// Cleared before sending so that code polling it does not read the previous request's
			// completion.
			Net_CalledServerDone = false;
			// Online, the whole state goes to the server and local saving waits for a successful
			// reply. Offline, state is saved locally first and only the rankscore is sent to
			// obtain a percentile.
			if(CoreManager.Inst.IsOnline)
				NetManager.Game.SubmitScoreGetPercentileRank(this.GameEnum, GetPacket_SubmitScoreGetPercentileRankPacket(), callback);
			else
			{
				PP_SetVariables();
				PlayerPrefs.Save();
				NetManager.Game.GetPercentileRank((int)Rankscore, GameEnum, callback);
			}
        }
        
        public override string ToString()
		{
			var builder = new StringBuilder();
			builder.Append(string.Format(
				"GameEnum:\t\t\t   {0}\nRankscore:            {1}\nPercentileRank:       {2}\nHighscore0:           {3}\nHighscore1:           {4}\nHighscore2:           {5}\nHighscore3:           {6}\nHighscore4:           {7}\n\n",
				GameEnum.ToString(), Rankscore, PercentileRank, Highscores[0], Highscores[1], Highscores[2], Highscores[3], Highscores[4]));
			foreach(var pair in CustomGameData)
				builder.Append(pair.Key + ": " + pair.Value + "\n");
			
			// Drops the final newline. With no custom entries it removes one of the two trailing
			// newlines from the format string.
			builder.Remove(builder.Length - 1, 1);
			return builder.ToString();
		}
		
		/// <summary>
		/// Rounds to the nearest multiple, with halves rounding away from zero. For example, 25
		/// with 10 gives 2.5, which rounds to 3 and then 30.
		/// </summary>
		public int RoundValue(int value, int roundValue)
		{
			return (int)Math.Round((double)value / roundValue, MidpointRounding.AwayFromZero) * roundValue;
		}
		
        
        /// <summary>
        /// Reads the account's ID and token, so an account must be present. Slot 0 travels as
        /// separate fields and slots 1–4 travel as JSON.
        /// </summary>
        public SubmitScoreGetPercentileRank GetPacket_SubmitScoreGetPercentileRankPacket()
        {
            var valuesDic = new Dictionary<string, string>();
            var highscoresDic = new Dictionary<string, string>();
			foreach(var pair in CustomGameData)
				valuesDic.Add(pair.Key, pair.Value.ToString());
			// These keys match those InitializeFromServer expects, so a submitted packet and a
			// later server load exchange the same shape.
			for(int i = 1; i < 5; i++)
			{
				highscoresDic.Add(PPKey_Highscore + i, Highscores[i].Score.ToString());
				highscoresDic.Add(PPKey_DateOfHighscore + i, Highscores[i].Date.ToMySQLDateString());
			}
				
				
            var jsonValues = Newtonsoft.Json.JsonConvert.SerializeObject(valuesDic);
            var jsonHighscores = Newtonsoft.Json.JsonConvert.SerializeObject(highscoresDic);
            var account = CoreManager.Inst.FacebookMGR.Account;
			return new SubmitScoreGetPercentileRank(GameEnum
				, account.FacebookID, (int)Rankscore, 
				Highscore.Score, Highscore.Date, jsonHighscores, 
				jsonValues, account.AccessToken, HashedRankscore);
        }
        
        public void PP_SetVariables()
        {
        	PlayerPrefs.SetInt(PPPreName + PPKey_Rankscore, Rankscore);
			// The hash is stored as Base64 of its bytes. PP_LoadVariables rebuilds it the same way
			// for comparison.
			PlayerPrefs.SetString(PPPreName + "hashedrankscore", Convert.ToBase64String(BrainPacket.Mid.Misc.GetBytes(HashedRankscore)));
			PlayerPrefs.SetInt(PPPreName + PPKey_PercentileRank, PercentileRank);
			PlayerPrefs.SetInt(PPPreName + PPKey_GetHighscore(0), Highscores[0].Score);
			PlayerPrefs.SetInt(PPPreName + PPKey_GetHighscore(1), Highscores[1].Score);
			PlayerPrefs.SetInt(PPPreName + PPKey_GetHighscore(2), Highscores[2].Score);
			PlayerPrefs.SetInt(PPPreName + PPKey_GetHighscore(3), Highscores[3].Score);
			PlayerPrefs.SetInt(PPPreName + PPKey_GetHighscore(4), Highscores[4].Score);
			PlayerPrefs.SetString(PPPreName + PPKey_GetDateOfHighscore(0), Highscores[0].Date.ToMySQLDateString());
			PlayerPrefs.SetString(PPPreName + PPKey_GetDateOfHighscore(1), Highscores[1].Date.ToMySQLDateString());
			PlayerPrefs.SetString(PPPreName + PPKey_GetDateOfHighscore(2), Highscores[2].Date.ToMySQLDateString());
			PlayerPrefs.SetString(PPPreName + PPKey_GetDateOfHighscore(3), Highscores[3].Date.ToMySQLDateString());
			PlayerPrefs.SetString(PPPreName + PPKey_GetDateOfHighscore(4), Highscores[4].Date.ToMySQLDateString());
			foreach(var pair in CustomGameData)
				PlayerPrefs.SetInt(PPPreName + pair.Key, pair.Value);
			
			PlayerPrefs.Save();
        }
        
        
        public void PP_LoadVariables()
        {
            // DoesPPExist is also true for an initialized instance, so loading an initialized one
            // whose keys were never written reads PlayerPrefs defaults.
            if(!DoesPPExist)
                throw new ArgumentException("PlayerPrefs doesn't exist");
			

            Rankscore = PlayerPrefs.GetInt(PPPreName + PPKey_Rankscore);

			PercentileRank = (sbyte)PlayerPrefs.GetInt(PPPreName + PPKey_PercentileRank);
			Highscores = new ScoreDate[5];
			for(int i = 0; i < 5; i++)
			{
				Highscores[i] = new ScoreDate()
				{
					Score = PlayerPrefs.GetInt(PPPreName + PPKey_GetHighscore(i)),
					Date = Date.CreateDateFromMySQLDateString(PlayerPrefs.GetString(PPPreName + PPKey_GetDateOfHighscore(i)))
				};
			}
			// A missing key reads as 0, PlayerPrefs' GetInt default.
			foreach(var key in CustomGameData.Keys.ToArray()) // reassignes all the values, doesnt add new keys only assigns values
				CustomGameData[key] = PlayerPrefs.GetInt(PPPreName + key);
			
            // security
			var Pprank = PlayerPrefs.GetString(PPPreName + "hashedrankscore");
			// Recomputed from the just-loaded Rankscore and the current account. A mismatch is
			// reported to CoreManager, but loading still completes.
			var hash = Convert.ToBase64String(BrainPacket.Mid.Misc.GetBytes(HashedRankscore));
            if(hash != Pprank)
				CoreManager.Inst.HackerDetection("HashedRankscore in " + GameEnum +" is not the same as the hashedRankscore in PlayerPrefs");
            
			IsInitialized = true;
        }
        
        /// <summary>
        /// PlayerPrefs.Save is not called here, so the deletions are written whenever prefs are
        /// next saved.
        /// </summary>
        public void PP_DeleteAndUnInitialize()
        {
			PlayerPrefs.DeleteKey(PPPreName + PPKey_Rankscore);
			PlayerPrefs.DeleteKey(PPPreName + "hashedrankscore");
			PlayerPrefs.DeleteKey(PPPreName + PPKey_PercentileRank);
			PlayerPrefs.DeleteKey(PPPreName + PPKey_DateOfPercentileRank);
			PlayerPrefs.DeleteKey(PPPreName + PPKey_GetHighscore(0));
			PlayerPrefs.DeleteKey(PPPreName + PPKey_GetHighscore(1));
			PlayerPrefs.DeleteKey(PPPreName + PPKey_GetHighscore(2));
			PlayerPrefs.DeleteKey(PPPreName + PPKey_GetHighscore(3));
			PlayerPrefs.DeleteKey(PPPreName + PPKey_GetHighscore(4));
			PlayerPrefs.DeleteKey(PPPreName + PPKey_GetDateOfHighscore(0));
			PlayerPrefs.DeleteKey(PPPreName + PPKey_GetDateOfHighscore(1));
			PlayerPrefs.DeleteKey(PPPreName + PPKey_GetDateOfHighscore(2));
			PlayerPrefs.DeleteKey(PPPreName + PPKey_GetDateOfHighscore(3));
			PlayerPrefs.DeleteKey(PPPreName + PPKey_GetDateOfHighscore(4));
			foreach(var pair in CustomGameData)
				PlayerPrefs.DeleteKey(PPPreName + pair.Key);
				
			IsInitialized = false;

        }

    	
    	
    	/// <summary>
    	/// The history is stored as a comma-separated string. A missing key reads as an empty
    	/// string, giving an empty list, and a non-numeric element makes int.Parse throw.
    	/// </summary>
    	public List<int> PP_History_Get()
    	{
            var scoreList = new List<int>();
            
            var historyString = PP_History_GetString();
            if(historyString == string.Empty)
                return scoreList;
            var strings = historyString.Split(',');
            for(int i = 0; i < strings.Length; i++)
            	scoreList.Add(int.Parse(strings[i]));
            
    		return scoreList;
    	}
    	
    	string PP_History_GetString()
    	{
    		return PlayerPrefs.GetString(PPPreName + "history");
    	}
    	
        void PP_History_Set(string history)
        {
			PlayerPrefs.SetString(PPPreName + "history", history);
        }
        
        /// <summary>
        /// The list [5, 8, 3] becomes "5,8,3". An empty list stores an empty string.
        /// </summary>
        void PP_History_Set(List<int> scores)
        {
        	var builder = new StringBuilder(scores.Count * 2);
            foreach(var score in scores)
				builder.Append(score + ",");
			if(builder.Length > 0)
				builder.Remove(builder.Length - 1, 1); // get rid of the last comma
			
			PP_History_Set(builder.ToString());
        }
    }
    
    
    /// <summary>
    /// A score of a played game, rounded to the given round value
    /// </summary>
    public sealed class GameScore
    {
    	/// <summary>
    	/// The divisor used by the Score setter. It must be set before Score is assigned, and the
    	/// constructor does so.
    	/// </summary>
    	public IntSecure RoundValue;
		IntSecure score; // secure int to prevent hacking
    	public Dictionary<string, int> BlobValues;
    	
    	public GameScore(int roundValue, Dictionary<string, int> blobValues)
    	{
    		RoundValue = roundValue;
			BlobValues = blobValues;
    	}
    	
        public int Score
        {
            get 
			{ return score;}
            set 
			{ 
				// Rounds to a multiple of RoundValue. For example, 47 with 5 gives 9.4, which
				// rounds to 9 and then 45.
				score = (int)Math.Round((double)value / (int)RoundValue, MidpointRounding.AwayFromZero) * (int)RoundValue;
			}
        }
    }
}
