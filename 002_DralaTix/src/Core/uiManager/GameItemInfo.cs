using BrainPacket.Mid;
using System;
using UnityEngine;

namespace DralaTix.Core.uiManager
{
	/// <summary>
	/// Inspector pairing of a game with its sprite, named after the enum member.
	/// </summary>
	[Serializable]
	public class GameItemInfo
	{
		public GameEnum GameEnum;

		public Sprite Sprite;

		public string Name
		{
			get
			{
				return this.GameEnum.ToString();
			}
		}
	}
}
