using System;
using UnityEngine;

namespace DralaTix.Core.soundManager
{
	/// <summary>
	/// Inspector slots for miscellaneous sound-effect prefabs that SoundManager.PlaySound can
	/// instantiate.
	/// </summary>
	[Serializable]
	public class Prefab_OtherSounds
	{
		public GameObject Blob;

		public GameObject BoxDoor;

		public GameObject Coin;

		public GameObject FingerSnap;

		public GameObject Hover;

		public GameObject Impact;

		public GameObject Splash;

		public GameObject Swoosh;

		public GameObject Swoosh2;
	}
}
