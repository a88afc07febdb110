/*
 * Inspector slots for the screen prefabs that UIManager.SetCreateNewController instantiates.
 */
using System;
using UnityEngine;

namespace DralaTix.Core.uiManager
{
	[Serializable]
	public class Prefabs_Controllers
	{
		public GameObject CategoryStatistics;

		public GameObject GameList;

		public GameObject GameOver;

		public GameObject GamePage;

		public GameObject GameStatistics;

		public GameObject Home;

		/// <summary>
		/// UIManager.Construct opens Login2 when IsChineseVersion is set and opens Login otherwise.
		/// </summary>
		public GameObject Login;

		public GameObject Login2;

		public GameObject Pause;

		public GameObject PlayerAbout;

		public GameObject PlayerAbout2;

		public GameObject Menu;
	}
}
