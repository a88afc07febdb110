/*
 * Exercises RectTFly from the keyboard: key 1 calls FlyIn with Direction.Up and 0, key 2 calls
 * FlyOut with Direction.Down, both sized to the canvas and with no callback.
 */
using UnityEngine;

namespace DralaTix.Game.CoinTrade {
	public class Debugger : MonoBehaviour {
		public GameMisc.RectTFly RectTFly;
		public RectTransform CanvasRectT;
		// Use this for initialization
		void Start () {
		
		}
	
		// Update is called once per frame
		void Update () {
			if(Input.GetKeyDown(KeyCode.Alpha1))
			{
				RectTFly.FlyIn(Misc.Direction.Up, 0f,new Vector2(CanvasRectT.rect.width, CanvasRectT.rect.height),null);
			}
			if(Input.GetKeyDown(KeyCode.Alpha2))
			{
				RectTFly.FlyOut(Misc.Direction.Down,new Vector2(CanvasRectT.rect.width, CanvasRectT.rect.height),null);
			}
		}
	}

}
