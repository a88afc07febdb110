/*
 * Describes the SpinBoard game's stats object, registering its GameEnum and id with BaseGame and
 * starting CustomGameData with LastLevelPlayed and MaxLevelReached both at 1.
 */
using DralaTix.GameMisc;
using DralaTix.Prefab;
using BrainPacket.ValueTypes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.GameStats
{
	public class SpinBoard : BaseGame
	{
		public SpinBoard(string id)
			: base(BrainPacket.Mid.GameEnum.SpinBoard, id)
		{
			this.CustomGameData = CreateCustomValuesDic();
		}

		public static Dictionary<string, int> CreateCustomValuesDic()
		{
			return new Dictionary<string, int>() { { "LastLevelPlayed", 1 }, { "MaxLevelReached", 1 } };
		}
	}
}
