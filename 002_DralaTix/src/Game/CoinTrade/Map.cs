/*
 * Links the hand list to the GameManager whose sprites and timing each Hand reads.
 */
using UnityEngine;

namespace DralaTix.Game.CoinTrade {
	public class Map : MonoBehaviour {
		public GameManager GameManager;
		public Hand[] Hands;
	}
}
