/*
 * An animated login panel: Construct wires the two buttons, shrinks the logo and message to
 * nothing, and slides the login block and the offline button in from opposite sides. Destruct
 * plays the same moves in reverse, calls back, then removes the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DralaTix.Misc;

//This class sets the login and facebook frame offscreen, then moves them and the brainloginlogo in.

namespace DralaTix.UI.View
{
    public class Login : MonoBehaviour
    {
        public RectTransform RectT;
        public RectTransform RectT_Logo;
        public TextMeshProUGUI Text_Callback;
        public RectTransform RectT_FolderLoginThing;
        public Button Button_Login; public Button Button_Offline;

        public Vector2 AnchorPos_Login;
        public Vector2 AnchorPos_Offline;
        public Vector2 AnchorPos_FacebookPolicy;

        public Color Color_BG;

        public void Construct(string callbackText, Action onClick_Login, Action onClick_Offline)
        {
            // Listeners are added, not replaced, so calling Construct twice on one object would
            // fire each handler twice.
            Button_Login.onClick.AddListener(onClick_Login.Invoke); Button_Offline.onClick.AddListener(onClick_Offline.Invoke);
            Text_Callback.text = callbackText;
            // Starting at zero scale lets the easeOutBack tweens below grow the logo and message
            // to full size with a slight overshoot.
            RectT_Logo.localScale = new Vector3(0,0,0);
            Text_Callback.rectTransform.localScale = new Vector3(0, 0, 0);



            var size = RectT.GetSize();
            // The starting positions just off screen are worked out from this panel's own size:
            // the login block to the right, the offline button to the left.
            RectT_FolderLoginThing.SetOuterScreenPosition(Direction.Right, size);
            Button_Offline.GetComponent<RectTransform>().SetOuterScreenPosition(Direction.Left, size);

            float tweenSpeed = 0.4f;
            LeanTween.scale(RectT_Logo.gameObject, new Vector3(1, 1, 1), tweenSpeed).setEase(LeanTweenType.easeOutBack);
            LeanTween.scale(Text_Callback.gameObject, new Vector3(1, 1, 1), tweenSpeed).setEase(LeanTweenType.easeOutBack);
            RectT_FolderLoginThing.Tween_MoveToAnchorPos(AnchorPos_Login, tweenSpeed, LeanTweenType.easeOutBack);
            Button_Offline.GetComponent<RectTransform>().Tween_MoveToAnchorPos(AnchorPos_Offline, tweenSpeed, LeanTweenType.easeOutBack);
        }

        public void Destruct(Action onDestructDone, float onDestructDoneTimeDiffer)
        {
            StartCoroutine(Coro_Destruct(onDestructDone, onDestructDoneTimeDiffer));
        }
        /// <summary>
        /// Waits the tween length plus the extra delay before calling onDestructDone, and destroys
        /// the object only after that call returns.
        /// </summary>
        IEnumerator Coro_Destruct(Action onDestructDone, float onDestructDoneTimeDiffer)
        {
            float tweenSpeed = 0.4f;
            LeanTween.scale(RectT_Logo.gameObject, new Vector3(0, 0, 0), tweenSpeed).setEase(LeanTweenType.easeInBack);
            LeanTween.scale(Text_Callback.gameObject, new Vector3(0, 0, 0), tweenSpeed).setEase(LeanTweenType.easeInBack);
            RectT_FolderLoginThing.Tween_MoveToEdge(Direction.Right, tweenSpeed, LeanTweenType.easeInBack);
            Button_Offline.GetComponent<RectTransform>().Tween_MoveToEdge(Direction.Left, tweenSpeed, LeanTweenType.easeInBack);
            yield return new WaitForSeconds(tweenSpeed + onDestructDoneTimeDiffer);
            onDestructDone();
            Destroy(gameObject);
        }
    }
}
