/*
 * Home screen view. It slides in, passes its two button clicks to the controller's callbacks, and
 * shows either the news of the day or an error text once the controller supplies one.
 */
namespace DralaTix.UI.View
{
    using System;
    using DralaTix.Misc;
    using DralaTix.UI.View.home;   
    using DralaTix.Prefab;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class Home : MonoBehaviour
    {        
        public RectTransform RectT;
        public RectTransform Folder_Mid;
        public Button Button_Games;
        public Button Button_Statistics;
        public Color Color_BG;
        public NewsOfTheDay NewsOfTheDay;
        public LoadingScreen LoadingScreen;
        public TextMeshProUGUI Text_BrainNuggetError;
        public TextMeshProUGUI Text;


        public void Construct(Direction tweenFromDir, float tweenTime, string onlineWelcomeText, Action click_Games, Action click_Statistics)
        {
            this.RectT.SetOuterParentPosition(tweenFromDir);
            this.RectT.Tween_MoveToMiddle(tweenTime);

            // The Invoke method group is bound when this line runs, so a null callback throws here
            // rather than on click.
            this.Button_Games.onClick.AddListener(click_Games.Invoke);
            this.Button_Statistics.onClick.AddListener(click_Statistics.Invoke);
        }

        public void Destruct(Direction toDirection, float tweenTime)
        {
            // The object is destroyed only after the slide finishes.
            this.RectT.Tween_MoveToEdge(toDirection, tweenTime, LeanTweenType.easeOutQuad, delegate
            {
                Destroy(this.gameObject);
            });
        }

        /// <summary>
        /// Only the two body buttons are disabled. The top panel's buttons do not belong to this
        /// view.
        /// </summary>
        public void DisableAllButtons()
        {
            this.Button_Games.interactable = false;
            this.Button_Statistics.interactable = false;
        }
        //==========================================================
        // NewsOfTheDay
        //==========================================================
        public void SetNewsOfTheDay(string error, string jsonObject)
        {
            this.LoadingScreen.Hide();

            // A null or empty error means success: the news panel is activated and built from the
            // JSON. Otherwise Text is hidden, the error text is shown, and the news panel is left
            // unchanged.
            if(error == null || error == string.Empty)
            {
                this.Text.gameObject.SetActive(true);
                this.NewsOfTheDay.gameObject.SetActive(true);
                this.NewsOfTheDay.Construct(jsonObject);
            }
            else
            {
                this.Text.gameObject.SetActive(false);
                this.Text_BrainNuggetError.gameObject.SetActive(true);
                this.Text_BrainNuggetError.text = error;
            }
        }
    }
}
