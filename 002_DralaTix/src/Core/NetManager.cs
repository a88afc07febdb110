/*
 * Sends JSON requests to the game server over HTTP and hands typed replies back through callbacks.
 * Each static helper in the nested classes serializes a request packet with Json.NET, starts the
 * CallWebservice coroutine on CoreManager.Inst.NetMGR with a resource path, and in its callback
 * deserializes the reply into the matching response packet. The short CallWebservice overload
 * picks the host from CoreManager.Inst.IsChineseVersion and hands off to the full overload, which
 * posts the JSON and reports success or the error text. CoreManager.Inst and its NetMGR must exist
 * before any helper is called, and onDone runs later, not before the helper returns.
 */
using DralaTix.GameMisc;
using DralaTix.Prefab;
using BrainPacket.Mid;
using BrainPacket.ToClient;
using BrainPacket.ValueTypes;
using MyLib;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace DralaTix.Core
{
	public class NetManager : MonoBehaviour
	{
		/// <summary>
		/// Domain and Domain2 share the single Port; only the short CallWebservice overload chooses
		/// between them.
		/// </summary>
		public const string Domain = "game-server.example";
		public const string Domain2 = "game-server2.example";
		public const string Port = "8080";

		public NetManager()
		{
		}

		/// <summary>
		/// Yields on the inner coroutine, so when this one is started with StartCoroutine it ends
		/// only after the request has finished and the callback has run.
		/// </summary>
		public IEnumerator CallWebservice(string resource, string param, Action<bool, string> callback)
		{
			yield return StartCoroutine(CallWebservice(CoreManager.Inst.IsChineseVersion ? Domain2 : Domain, Port, resource, param, callback));
		}

		public IEnumerator CallWebservice(string domain, string port, string resource, string param, Action<bool, string> callback)
		{
			// The whole request body is one form field named jsondata holding the serialized
			// packet; WWW given a form sends it as a POST.
			WWWForm parameters = new WWWForm();
			parameters.AddField("jsondata", param);
			string fullURL = "http://" + domain + ":" + port + "/" + resource;
			WWW www = new WWW(fullURL, parameters);

			MyDebug.Log("Sending to: " + fullURL);
			// Suspends until the download completes; Unity resumes the coroutine afterwards, so
			// the callback runs on the main thread.
			yield return www;

			// A non-null error means failure; the callback then gets false and the error text
			// instead of a body.
			if (www.error != null)
			{
				MyDebug.Log("Receive Error:\n" + www.error);
				callback(false, www.error);
			}
			else
			{
				MyDebug.Log("Receive Success:\n" + www.text);
				callback(true, www.text);
			}
			// Reached only after the callback returns; if the callback throws, this line does not
			// run.
			www.Dispose();
		}

		/// <summary>
		/// Score and ranking requests for a single game, identified by GameEnum.
		/// </summary>
		public static class Game
		{
			/// <summary>
			/// The request packet carries gameEnum and rankscore; the reply type is the same
			/// GetPercentileRank that SubmitScoreGetPercentileRank returns.
			/// </summary>
			public static void GetPercentileRank(int rankscore, GameEnum gameEnum, Action<BrainPacket.ToClient.Game.GetPercentileRank> onDone)
			{
				var toServer = new BrainPacket.ToServer.Game.GetPercentileRank(gameEnum, rankscore);
				// StartCoroutine is called on NetMGR, so the request lives with that component: if
				// its GameObject is deactivated or it is destroyed, the coroutine stops and onDone
				// is never called.
				CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("game/getpercentilerank", JsonConvert.SerializeObject(toServer),
					(bool success, string response) =>
					{
						if (!success)
						{
							// On failure the error text is wrapped in BasePacket(0, text),
							// serialized and read back as the expected response type, so onDone
							// gets the same packet type in both cases; members that BasePacket
							// lacks keep their defaults.
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Game.GetPercentileRank>(JsonConvert.SerializeObject(new BrainPacket.ToClient.BasePacket(0, response))));
						}
						else
						{
							// On success the response text is deserialized directly; a body that
							// is not valid JSON makes Json.NET throw inside the callback, and
							// onDone is not called.
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Game.GetPercentileRank>(response));
						}
					}));
			}

			public static void GetGameData(UInt64 facebookID, GameEnum gameEnum, Action<BrainPacket.ToClient.Game.GetGameData> onDone)
			{
				var toServer = new BrainPacket.ToServer.Game.GetGameData(gameEnum, facebookID);
				CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("game/getgamedata", JsonConvert.SerializeObject(toServer),
					(bool success, string response) =>
					{
						if (!success)
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Game.GetGameData>(JsonConvert.SerializeObject(new BrainPacket.ToClient.BasePacket(0, response))));
						}
						else
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Game.GetGameData>(response));
						}
					}));
			}

			/// <summary>
			/// Sends the caller's packet unchanged as the body; the reply is read as
			/// GetPercentileRank.
			/// </summary>
			public static void SubmitScoreGetPercentileRank(GameEnum gameEnum, BrainPacket.ToServer.Game.SubmitScoreGetPercentileRank submitScoreGetPercentileRank, Action<BrainPacket.ToClient.Game.GetPercentileRank> onDone)
			{
				CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("game/submitscoregetpercentilerank", JsonConvert.SerializeObject(submitScoreGetPercentileRank),
					(bool success, string response) =>
					{
						if (!success)
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Game.GetPercentileRank>(JsonConvert.SerializeObject(new BrainPacket.ToClient.BasePacket(0, response))));
						}
						else
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Game.GetPercentileRank>(response));
						}
					}));
			}
			/// <summary>
			/// onDone also receives the gameEnum captured from this call, so replies to overlapping
			/// requests for different games can be told apart.
			/// </summary>
			public static void GetRankscoreGraph(GameEnum gameEnum, BrainPacket.ValueTypes.GenderAgeGroup genderAgeGroup, UInt64[] searchPlayerScores, Action<GameEnum, BrainPacket.ToClient.Game.GetRankscoreGraph> onDone)
			{
				var toServer = new BrainPacket.ToServer.Game.GetRankscoreGraph(gameEnum, genderAgeGroup, searchPlayerScores);
				CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("game/getrankscoregraph", JsonConvert.SerializeObject(toServer),
					(bool success, string response) =>
					{
						if (!success)
						{
							onDone(gameEnum, JsonConvert.DeserializeObject<BrainPacket.ToClient.Game.GetRankscoreGraph>(JsonConvert.SerializeObject(new BrainPacket.ToClient.BasePacket(0, response))));
						}
						else
						{
							onDone(gameEnum, JsonConvert.DeserializeObject<BrainPacket.ToClient.Game.GetRankscoreGraph>(response));
						}
					}));
			}
			public static void GetMedianGraph(GameEnum gameEnum, Action<BrainPacket.ToClient.Game.GetMedianGraph> onDone)
			{
				var toServer = new BrainPacket.ToServer.Game.GetMedianGraph(gameEnum);
				CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("game/getmediangraph", JsonConvert.SerializeObject(toServer),
					(bool success, string response) =>
					{
						if (!success)
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Game.GetMedianGraph>(JsonConvert.SerializeObject(new BrainPacket.ToClient.BasePacket(0, response))));
						}
						else
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Game.GetMedianGraph>(response));
						}
					}));
			}

			/// <summary>
			/// Like GetRankscoreGraph, the captured gameEnum is passed back with the reply;
			/// facebookIDs go into the request packet as given.
			/// </summary>
			public static void GetPlayerScores(GameEnum gameEnum, UInt64[] facebookIDs, Action<GameEnum, BrainPacket.ToClient.Game.GetPlayerScores> onDone)
			{
				var toServer = new BrainPacket.ToServer.Game.GetPlayerScores(gameEnum, facebookIDs);
				CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("game/getplayerscores", JsonConvert.SerializeObject(toServer),
					(bool success, string response) =>
					{
						if (!success)
						{
							onDone(gameEnum, JsonConvert.DeserializeObject<BrainPacket.ToClient.Game.GetPlayerScores>(JsonConvert.SerializeObject(new BrainPacket.ToClient.BasePacket(0, response))));
						}
						else
						{
							onDone(gameEnum, JsonConvert.DeserializeObject<BrainPacket.ToClient.Game.GetPlayerScores>(response));
						}
					}));
			}
		}

		/// <summary>
		/// Requests that cover several games at once; both methods reply with the
		/// GetPercentileRanks response type.
		/// </summary>
		public static class TotalCategory
		{
			public static void GetPercentileRanks(BrainPacket.ToServer.TotalCategory.GetPercentileRanks getPercentileRanks, Action<BrainPacket.ToClient.TotalCategory.GetPercentileRanks> onDone)
			{
				CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("totalcategory/getpercentileranks", JsonConvert.SerializeObject(getPercentileRanks),
					(bool success, string response) =>
					{
						if (!success)
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.TotalCategory.GetPercentileRanks>(JsonConvert.SerializeObject(new BrainPacket.ToClient.BasePacket(0, response))));
						}
						else
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.TotalCategory.GetPercentileRanks>(response));
						}
					}));
			}

			/// <summary>
			/// Sends the caller's per-game rankscores in one request rather than one call per game.
			/// </summary>
			public static void GetPercentileRanksByScores(Dictionary<GameEnum, int> gameEnum_Rankscores, Action<BrainPacket.ToClient.TotalCategory.GetPercentileRanks> onDone)
			{
				var toServer = new BrainPacket.ToServer.TotalCategory.GetPercentileRanksByScores(gameEnum_Rankscores);
				CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("totalcategory/getpercentileranksbyscores", JsonConvert.SerializeObject(toServer),
					(bool success, string response) =>
					{
						if (!success)
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.TotalCategory.GetPercentileRanks>(JsonConvert.SerializeObject(new BrainPacket.ToClient.BasePacket(0, response))));
						}
						else
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.TotalCategory.GetPercentileRanks>(response));
						}
					}));
			}
		}

		/// <summary>
		/// Requests under the login/ path; both methods reply with
		/// BrainPacket.ToClient.Login.Login.
		/// </summary>
		public static class LoginMsg
		{
			public static void Login(BrainPacket.ToServer.Login.Login login, Action<BrainPacket.ToClient.Login.Login> onDone)
			{
				CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("login/login", JsonConvert.SerializeObject(login),
					(bool success, string response) =>
					{
						if (!success)
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Login.Login>(JsonConvert.SerializeObject(new BrainPacket.ToClient.BasePacket(0, response))));
						}
						else
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Login.Login>(response));
						}
					}));
			}

			/// <summary>
			/// Shares the Login response type with Login, but posts its own request packet to
			/// login/logincheckcreate.
			/// </summary>
			public static void LoginCheckCreate(BrainPacket.ToServer.Login.LoginCheckCreate loginCheckCreate, Action<BrainPacket.ToClient.Login.Login> onDone)
			{
				CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("login/logincheckcreate", JsonConvert.SerializeObject(loginCheckCreate),
					(bool success, string response) =>
					{
						if (!success)
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Login.Login>(JsonConvert.SerializeObject(new BrainPacket.ToClient.BasePacket(0, response))));
						}
						else
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Login.Login>(response));
						}
					}));
			}
		}

		/// <summary>
		/// Requests under the login2/ path, each with its own Login2 response type; the caller
		/// builds every request packet.
		/// </summary>
		public static class Login2Msg
		{
			public static void Login(BrainPacket.ToServer.Login2.Login login, Action<BrainPacket.ToClient.Login2.Login> onDone)
			{
				CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("login2/login", JsonConvert.SerializeObject(login),
					(bool success, string response) =>
					{
						if (!success)
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Login2.Login>(JsonConvert.SerializeObject(new BrainPacket.ToClient.BasePacket(0, response))));
						}
						else
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Login2.Login>(response));
						}
					}));
			}

			public static void CreateAccount(BrainPacket.ToServer.Login2.CreateAccount createAccount, Action<BrainPacket.ToClient.Login2.CreateAccount> onDone)
			{
				CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("login2/createaccount", JsonConvert.SerializeObject(createAccount),
					(bool success, string response) =>
					{
						if (!success)
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Login2.CreateAccount>(JsonConvert.SerializeObject(new BrainPacket.ToClient.BasePacket(0, response))));
						}
						else
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Login2.CreateAccount>(response));
						}
					}));
			}

			public static void AddFriend(BrainPacket.ToServer.Login2.AddFriend addFriend, Action<BrainPacket.ToClient.Login2.AddFriend> onDone)
			{
				CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("login2/addfriend", JsonConvert.SerializeObject(addFriend),
					(bool success, string response) =>
					{
						if (!success)
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Login2.AddFriend>(JsonConvert.SerializeObject(new BrainPacket.ToClient.BasePacket(0, response))));
						}
						else
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Login2.AddFriend>(response));
						}
					}));
			}

			public static void DeleteFriends(BrainPacket.ToServer.Login2.DeleteFriends deleteFriends, Action<BrainPacket.ToClient.Login2.DeleteFriends> onDone)
			{
				CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("login2/deletefriends", JsonConvert.SerializeObject(deleteFriends),
					(bool success, string response) =>
					{
						if (!success)
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Login2.DeleteFriends>(JsonConvert.SerializeObject(new BrainPacket.ToClient.BasePacket(0, response))));
						}
						else
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Login2.DeleteFriends>(response));
						}
					}));
			}
		}

		public static class Misc
		{
			/// <summary>
			/// Takes no input: the request body is a newly constructed
			/// BrainPacket.ToServer.Misc.HomeNews.
			/// </summary>
			public static void GetHomeNews(Action<BrainPacket.ToClient.Misc.HomeNews> onDone)
			{
				CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("misc/gethomenews", JsonConvert.SerializeObject(new BrainPacket.ToServer.Misc.HomeNews()),
					(bool success, string response) =>
					{
						if (!success)
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Misc.HomeNews>(JsonConvert.SerializeObject(new BrainPacket.ToClient.BasePacket(0, response))));
						}
						else
						{
							onDone(JsonConvert.DeserializeObject<BrainPacket.ToClient.Misc.HomeNews>(response));
						}
					}));
			}
		}
	}
}
