/*
 * Inspector slots for two RectTransforms, Game1Pos and Game2Pos; the class has no behaviour.
 */
using UnityEngine;

public class CountdownTimerPositions : MonoBehaviour {

    public RectTransform Game1Pos;
    public RectTransform Game2Pos;

}
