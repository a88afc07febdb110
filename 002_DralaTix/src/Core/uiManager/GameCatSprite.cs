using BrainPacket.Mid;
using System;
using UnityEngine;

namespace DralaTix.Core.uiManager
{
	/// <summary>
	/// Inspector pairing of a game category with its sprite.
	/// </summary>
	[Serializable]
	public class GameCatSprite
	{
		public GameCategory GameCategory;

		public Sprite Sprite;
	}
}
