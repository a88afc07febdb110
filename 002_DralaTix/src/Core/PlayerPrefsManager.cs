/*
 * Keeps small pieces of player state in Unity PlayerPrefs, one nested helper class per concern,
 * each owning its own keys. Construct builds every helper, and the public fields stay null until
 * it runs. _GameStatisticsFilterStuff, _AutoFillLogin and _RateStoreStuff read their values once
 * in their constructors and cache them, while _Sound and _Vibrate read PlayerPrefs on every get.
 * The friend-watch key depends on CoreManager.Inst.FacebookMGR.Account, so that account must be
 * loaded before those methods run.
 */
using DralaTix.GameMisc;
using BrainPacket.ValueTypes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace DralaTix.Core
{
	/// <summary>
	/// Self contained/handled class. No other code should write to it directly. Also, do NOT save to PlayerPrefs here yourself anywhere.
	/// </summary>
	public class PlayerPrefsManager : MonoBehaviour
	{
		public class _AccountExistingStuff
		{
			public _AccountExistingStuff()
			{
			}

			/// <summary>
			/// The known IDs live as one string under this key, split and joined on ','.
			/// </summary>
			const string ppKey_knownExistingAccountsInServer = "core_misc_knownexistingaccountsinserver";
			/// <summary>
			/// Also, this function will return false if you've not set. Absense => Assume don't exist.
			/// </summary>
			public bool DoesAccountExist100PercentInServer(string facebookID)
			{
				// Exact string match against each stored ID; an ID that was never recorded yields
				// false.
				string[] knownIDs = PlayerPrefsExt.GetStringArray(ppKey_knownExistingAccountsInServer, ',');

				foreach (var s in knownIDs)
				{
					if (facebookID == s)
					{ return true; }
				}

				return false;
			}

			/// <summary>
			/// This function will get called everytime the server successfully logs in.
			/// </summary>
			public void SetAccountExist100Percent(string facebookID)
			{
				// Merging through a HashSet keeps one copy of each ID, so repeated logins with the
				// same ID do not grow the list; the saved order is not guaranteed to follow
				// insertion.
				HashSet<string> knownIDSet = new HashSet<string>();

				string[] knownIDs = PlayerPrefsExt.GetStringArray(ppKey_knownExistingAccountsInServer, ',');

				foreach (var s in knownIDs)
				{
					knownIDSet.Add(s);
				}

				knownIDSet.Add(facebookID.ToString());

				PlayerPrefsExt.SetStringArray(ppKey_knownExistingAccountsInServer, ',', knownIDSet.ToArray());
				PlayerPrefs.Save();
			}
		}

		public class _FriendWatchStuff
		{
			public _FriendWatchStuff()
			{

			}

			/// <summary>
			/// Scoped per account: an account whose FacebookID is 42 reads and writes
			/// account_42_friendwatchfacebookid.
			/// </summary>
			string ppKey_friendWatchFacebookIDs { get { return "account_" + CoreManager.Inst.FacebookMGR.Account.FacebookID + "_friendwatchfacebookid"; } }
			/// <summary>
			/// Returns only the watched IDs that are still friends, and saves that cleaned array back.
			/// </summary>
			public UInt64[] GetFriendWatchFacebookIDs()
			{
				// Without the friends permission it returns an empty array and leaves the stored
				// list as it was.
				if (!CoreManager.Inst.FacebookMGR.Account.HasPermisson_user_friends)
				{ return new UInt64[0]; }
				UInt64[] friendIDs = PlayerPrefsExt.GetULongArray(ppKey_friendWatchFacebookIDs);

				List<UInt64> listOfCorrectOnes = new List<ulong>();
				foreach (UInt64 fbIDWatched in friendIDs)
				{
					if (CoreManager.Inst.FacebookMGR.Account.Friends.ContainsKey(fbIDWatched))
					{
						listOfCorrectOnes.Add(fbIDWatched);
					}
				}
				UInt64[] correctFriendIDs = listOfCorrectOnes.ToArray();

				// The getter also writes the filtered list back, so IDs no longer in Friends are
				// dropped from storage for good.
				SetFriendWatchFacebookIDs(correctFriendIDs);
				return correctFriendIDs;
			}

			public void SetFriendWatchFacebookIDs(UInt64[] friendIDs)
			{
				PlayerPrefsExt.SetULongArray(ppKey_friendWatchFacebookIDs, friendIDs);
				PlayerPrefs.Save();
			}
		}

		public class _FriendListChineseVersion
		{
			public string AccountName;

			public _FriendListChineseVersion()
			{

			}
			
			/// <summary>
			/// Built from AccountName, which both SetUpdateFriendList and GetFriendList assign
			/// first, so the two must be given the same name to reach the same entry.
			/// </summary>
			public string ppKey_friendlist { get { return "account_" + AccountName + "_friendlist"; } }
			
			public void SetUpdateFriendList(string name)
			{
				AccountName = name;
				
				var m_list = CoreManager.Inst.FacebookMGR.Account.Friends;
				if (m_list.Count > 0)
				{
					// Only the Friend values are saved; the dictionary keys are dropped.
					string m_jsonObject = JsonConvert.SerializeObject(m_list.Select(x=>x.Value).ToList());
					PlayerPrefs.SetString(ppKey_friendlist, m_jsonObject);
				}
				else
				{
					// An empty friends dictionary is stored as an empty string, which
					// GetFriendList turns back into an empty list.
					PlayerPrefs.SetString(ppKey_friendlist, string.Empty);
				}
				PlayerPrefs.Save();
			}

			public List<Friend> GetFriendList(string name)
			{
				AccountName = name;
				string m_jsonData = PlayerPrefs.GetString(ppKey_friendlist);
				// A missing key also reads as empty, since GetString without a default returns an
				// empty string.
				if (m_jsonData == string.Empty)
				{
					return new List<Friend>();
				}
				else
				{
					return JsonConvert.DeserializeObject<List<Friend>>(m_jsonData);
				}
			}
		}

		public class _GameStatisticsFilterStuff
		{
			const string ppKey_GenderAgeGroup = "core_gamestatistics_gender";
			public BrainPacket.ValueTypes.GenderAgeGroup GenderAgeGroup;

			public _GameStatisticsFilterStuff()
			{
				// With nothing saved yet the filter starts as Both, All and the full
				// MinPossibleAge to MaxPossibleAge range; this default is not written until
				// SetGenderAgeGroup is called.
				var dataText = PlayerPrefs.GetString(ppKey_GenderAgeGroup, String.Empty);
				if (dataText == String.Empty)
				{
					GenderAgeGroup = new BrainPacket.ValueTypes.GenderAgeGroup(BrainPacket.Mid.Gender.Both, BrainPacket.Mid.AgeGroupEnum.All, BrainPacket.ValueTypes.GenderAgeGroup.MinPossibleAge, BrainPacket.ValueTypes.GenderAgeGroup.MaxPossibleAge);
				}
				else
				{
					GenderAgeGroup = JsonConvert.DeserializeObject<BrainPacket.ValueTypes.GenderAgeGroup>(dataText);
				}
			}

			public void SetGenderAgeGroup(BrainPacket.ValueTypes.GenderAgeGroup genderAgeGroup)
			{
				// Updates the cached value and persists it as JSON together, so the constructor
				// reads the same value on the next launch.
				GenderAgeGroup = genderAgeGroup;
				var jsonString = JsonConvert.SerializeObject(genderAgeGroup);

				PlayerPrefs.SetString(ppKey_GenderAgeGroup, jsonString);
				PlayerPrefs.Save();
			}
		}

		public class _AutoFillLogin
		{
			public string Name { get; private set; }
			public string Password { get; private set; }

			const string ppKey_AutoFillLoginName = "core_misc_accountautofillname";
			const string ppKey_AutoFillLoginPass = "core_misc_accountautofillpass";
			
			public _AutoFillLogin()
			{
				// Loaded once here; later changes go through SetNewData or ClearData, which update
				// both the properties and PlayerPrefs.
				Name = PlayerPrefs.GetString(ppKey_AutoFillLoginName);
				Password = PlayerPrefs.GetString(ppKey_AutoFillLoginPass);
			}
			public void SetNewData(string name, string password)
			{
				this.Name = name;
				this.Password = password;
				PlayerPrefs.SetString(ppKey_AutoFillLoginName, name);
				PlayerPrefs.SetString(ppKey_AutoFillLoginPass, password);
			}
			public void ClearData()
			{
				this.Name = string.Empty;
				this.Password = string.Empty;
				PlayerPrefs.SetString(ppKey_AutoFillLoginName, string.Empty);
				PlayerPrefs.SetString(ppKey_AutoFillLoginPass, string.Empty);
			}
		}

		public class _RateStoreStuff
		{
			const string ppKey_shallPrompt = "core_ratestore_inPromptMode";
			const string ppKey_gamesBackToPrompt = "core_ratestore_gamesbacktoprompt";

			public _RateStoreStuff()
			{
				// -1 is the default passed to GetInt, so it marks a key never written; a stored 1
				// keeps prompting and 0 turns it off. Assigning through the property writes the
				// key back at once.
				var i = PlayerPrefs.GetInt(ppKey_shallPrompt, -1);
				if (i == -1 || i == 1)//first time OR just prompted last time
				{ InPromptMode = true; }
				else
				{ InPromptMode = false; }

				// Defaults to 20 games; assigned through the property, so the value is saved back
				// immediately.
				GamesBackToPrompt = PlayerPrefs.GetInt(ppKey_gamesBackToPrompt, 20);
			}
			
			bool inPromptMode;
			public bool InPromptMode
			{
				get { return inPromptMode; }
				set
				{
					inPromptMode = value;
					PlayerPrefs.SetInt(ppKey_shallPrompt, value ? 1 : 0);
					PlayerPrefs.Save();
				}
			}

			int gamesBackToPrompt;
			public int GamesBackToPrompt
			{
				get { return gamesBackToPrompt; }
				set
				{
					gamesBackToPrompt = value;
					PlayerPrefs.SetInt(ppKey_gamesBackToPrompt, value);
					PlayerPrefs.Save();
				}
			}
		}

		public class _Sound
		{
			public _Sound()
			{
				// Sound is switched on only when the key is absent, so the default is on and a
				// stored 0 survives restarts.
				if (!PlayerPrefs.HasKey(ppKey_sound))
				{
					IsSoundOn = true;
				}
			}

			const string ppKey_sound = "core_sound";

			/// <summary>
			/// default is true.
			/// </summary>
			public bool IsSoundOn
			{
				// Read from PlayerPrefs on each get; any stored value other than 1 counts as off.
				get { return PlayerPrefs.GetInt(ppKey_sound) == 1; }
				set
				{
					PlayerPrefs.SetInt(ppKey_sound, value ? 1 : 0);
				}
			}
		}

		public class _Vibrate
		{
			public _Vibrate()
			{
				if (!PlayerPrefs.HasKey(ppKey_vibrate))
				{
					IsVibrateOn = true;
				}
			}

			const string ppKey_vibrate = "core_vibrate";
			
			/// <summary>
			/// default is true.
			/// </summary>
			public bool IsVibrateOn
			{
				get { return PlayerPrefs.GetInt(ppKey_vibrate) == 1; }
				set
				{
					PlayerPrefs.SetInt(ppKey_vibrate, value ? 1 : 0);
				}
			}
		}

		public _AccountExistingStuff AccountExistingStuff;
		public _FriendWatchStuff FriendWatchStuff;
		public _GameStatisticsFilterStuff GameStatisticsFilterStuff;
		public _FriendListChineseVersion FriendListChineseVersion;
		public _AutoFillLogin AutoFillLogin;
		public _RateStoreStuff RateStoreStuff;
		public _Sound Sound;
		public _Vibrate Vibrate;

		public PlayerPrefsManager()
		{
		}

		/// <summary>
		/// Creates every helper fresh; calling it again replaces them, and the helpers that cache
		/// values reload them from PlayerPrefs.
		/// </summary>
		public void Construct()
		{
			AccountExistingStuff = new _AccountExistingStuff();
			FriendWatchStuff = new _FriendWatchStuff();
			GameStatisticsFilterStuff = new _GameStatisticsFilterStuff();
			FriendListChineseVersion = new _FriendListChineseVersion();
			AutoFillLogin = new _AutoFillLogin();
			RateStoreStuff = new _RateStoreStuff();
			Sound = new _Sound();
			Vibrate = new _Vibrate();
		}
	}
}
