using DralaTix.GameMisc;
using DralaTix.Prefab;
using BrainPacket.ValueTypes;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace DralaTix.Core
{
	public class RateStoreManager : MonoBehaviour
	{
		public GameObject Prefab_PromptBox;
		public PlayerPrefsManager PlayerPrefsMGR;

		[Serializable]
		public class StoreURL
		{
			public _StoreEnum StoreEnum;
			public string URL;
		}
		public enum _StoreEnum
		{
			GooglePlay,
			iOS,
			Amazon
		}

		public List<StoreURL> StoreURLs;
		public Dictionary<_StoreEnum, string> StoreURLsDic;

		/// <summary>
		/// Determine what build is this, because different build has different Info.plist, CID .. they are different.
		/// So, it is irrelevant of the device you are using now (which you can do in Application.platform).
		/// </summary>
		public _StoreEnum StoreEnumBuildVersion;

		DralaTix.Prefab.RatePromptBox box;

		public RateStoreManager()
		{
		}

		void Start()
		{
			StoreURLsDic = new Dictionary<_StoreEnum, string>();
			// Dictionary.Add throws if two StoreURLs entries share the same StoreEnum.
			foreach (var spu in StoreURLs)
			{
				StoreURLsDic.Add(spu.StoreEnum, spu.URL);
			}
		}

		/// <summary>
		/// This function shall be call at the end of each game, not in the middle. So that it won't interfere player's attention.
		/// </summary>
		public void OnGameDone_ShowRatePromptIfReady(RectTransform boxParent)
		{
			if (!PlayerPrefsMGR.RateStoreStuff.InPromptMode)
			{ return; }

			// The count only goes down in prompt mode. Once it reaches 0 it stays at or below 0,
			// so each later game shows another box until a button resets it or ends prompt mode.
			PlayerPrefsMGR.RateStoreStuff.GamesBackToPrompt--;
			if (PlayerPrefsMGR.RateStoreStuff.GamesBackToPrompt <= 0)
			{
				box = GameObjectExt.InstantiateUI<DralaTix.Prefab.RatePromptBox>(Prefab_PromptBox, boxParent);
				box.Construct(Del_ClickRate, Del_ClickNotNow, Del_ClickDontShowAgain);
			}
		}

		void Del_ClickRate()
		{
			// Throws KeyNotFoundException if StoreURLs has no entry for this build's store.
			Application.OpenURL(StoreURLsDic[StoreEnumBuildVersion]);
			PlayerPrefsMGR.RateStoreStuff.InPromptMode = false;
			Destroy(box.gameObject);
		}
		void Del_ClickNotNow()
		{
			// Prompt mode stays on, and the next box comes after 15 more finished games.
			PlayerPrefsMGR.RateStoreStuff.GamesBackToPrompt = 15;
			Destroy(box.gameObject);
		}
		void Del_ClickDontShowAgain()
		{
			PlayerPrefsMGR.RateStoreStuff.InPromptMode = false;
			Destroy(box.gameObject);
		}

		/// <summary>
		/// For when player want to rate via store interface by himself own will.
		/// </summary>
		public void RateGame()
		{
			Application.OpenURL(StoreURLsDic[StoreEnumBuildVersion]);
			PlayerPrefsMGR.RateStoreStuff.InPromptMode = false;
		}
	}
}
