/*
 * A title bar slides in on Construct and, on Destruct, disables Back and slides out, destroying
 * itself when the tween ends. Each screen sets the title, replaces the Back handler and swaps the
 * top-right buttons. ClearTopRightButtons destroys every button in Buttons_TopRight.
 * AddTopRightButton instantiates a prefab under Folder_TopRightButtons and adds it to that list.
 */
using System;
using System.Collections.Generic;
using DralaTix.GameMisc;
using DralaTix.Misc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.UI.View
{
    /// <summary>
    /// The title bar the screens hand on to each other: title, Back button and the top-right buttons of the current screen.
    /// </summary>
    public class TopPanel : MonoBehaviour
    {
        [Serializable]
        public class _PrefabTopRightButtons
        {
            public GameObject Menu;
            public GameObject Profile;
            public GameObject Options;
            public GameObject Friends;
        }

        public RectTransform RectT;
        public TextMeshProUGUI Text_Title;
        public Button Button_Back;
        public RectTransform Folder_TopRightButtons;
        public _PrefabTopRightButtons PrefabTopRightButtons;

        /// <summary>
        /// ClearTopRightButtons destroys only buttons in this list, so anything placed in the
        /// folder some other way stays.
        /// </summary>
        public List<Button> Buttons_TopRight = new List<Button>();

        public void Construct(Direction fromDir, float tweenTime, string title)
        {
            RectT.SetOuterParentPosition(fromDir);
            RectT.Tween_MoveToMiddle(tweenTime);

            SetTitle(title);
        }

        public void Destruct(Direction toDir, float tweenTime)
        {
            Button_Back.interactable = false;
            RectT.Tween_MoveToEdge(toDir, tweenTime, LeanTweenType.easeOutQuad, () => Destroy(gameObject));
        }

        public void SetTitle(string title)
        {
            Text_Title.text = title;
        }

        public void SetButtonBackClickEvent(Action onClick)
        {
            // Drops the listeners added from script, so each screen's Back handler replaces the
            // previous one instead of stacking on it.
            Button_Back.onClick.RemoveAllListeners();
            Button_Back.onClick.AddListener(onClick.Invoke);
        }

        public void ClearTopRightButtons()
        {
            foreach (Button button in Buttons_TopRight)
            {
                Destroy(button.gameObject);
            }
            Buttons_TopRight.Clear();
        }

        public void AddTopRightButton(GameObject prefab_Button, Action onClick)
        {
            // The prefab's root must carry a Button component, which InstantiateUI returns.
            Button button = prefab_Button.InstantiateUI<Button>(Folder_TopRightButtons);
            button.onClick.AddListener(onClick.Invoke);
            Buttons_TopRight.Add(button);
        }
    }
}
