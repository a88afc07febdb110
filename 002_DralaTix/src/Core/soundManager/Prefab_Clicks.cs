using System;
using UnityEngine;

namespace DralaTix.Core.soundManager
{
	/// <summary>
	/// Inspector slots for click and cancel sound prefabs.
	/// </summary>
	[Serializable]
	public class Prefab_Clicks
	{
		public GameObject Click;

		public GameObject Cancel;
	}
}
