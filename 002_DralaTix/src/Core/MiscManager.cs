/*
 * Holds the home news JSON text for later use: Start creates the _HomeNews holder, SetHomeNews
 * stores the text, and IsNewsSet reports false while it is null or empty.
 */
using DralaTix.GameMisc;
using BrainPacket.ValueTypes;
using UnityEngine;

namespace DralaTix.Core
{
	public class MiscManager : MonoBehaviour
	{
		public MiscManager()
		{
		}

		void Start()
		{
			HomeNews = new _HomeNews();
		}

		public _HomeNews HomeNews;
		public class _HomeNews
		{
			public _HomeNews()
			{

			}

			public string JsonObject_HomeNews;
			public void SetHomeNews(string jsonObject_HomeNews)
			{
				JsonObject_HomeNews = jsonObject_HomeNews;
			}
			public bool IsNewsSet
			{
				get
				{
					if(JsonObject_HomeNews == null || JsonObject_HomeNews == string.Empty)
					{ return false; }
					return true;
				}
			}
		}
	}
}
