/*
 * Writes a fixed message to the Unity console when Hmm is called.
 */
using UnityEngine;

namespace Scratch {
	public class Debugger : MonoBehaviour {
		public void Hmm() {
			Debug.Log("Hmm");
		}
	}
}
