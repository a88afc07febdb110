using System;
using UnityEngine;

namespace DralaTix.Core.soundManager
{
	/// <summary>
	/// Inspector slots for core feedback sound prefabs.
	/// </summary>
	[Serializable]
	public class Prefab_CoreSounds
	{
		public GameObject Good;

		/// <summary>
		/// SoundManager.PlaySound also vibrates the device for this prefab when vibration is on.
		/// </summary>
		public GameObject Fail;

		public GameObject Bonus;

		public GameObject Fantastic;
	}
}
