using System;
using UnityEngine;

namespace DralaTix.Core.soundManager
{
	/// <summary>
	/// Inspector slots for spell sound prefabs.
	/// </summary>
	[Serializable]
	public class Prefab_SpellSounds
	{
		public GameObject Bounce;

		public GameObject Final;

		public GameObject Start;
	}
}
