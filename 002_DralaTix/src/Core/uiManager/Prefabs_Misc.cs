/*
 * Inspector slot for the top panel prefab.
 */
using System;
using UnityEngine;

namespace DralaTix.Core.uiManager
{
	[Serializable]
	public class Prefabs_Misc
	{
		public GameObject TopPanel;
	}
}
