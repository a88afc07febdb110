/*
 * Base for a mini-game scene's controller. On Start it hooks into the running CoreManager, or,
 * when the scene is launched alone, spawns a debug CoreManager with local offline stats. It then
 * applies the screen orientation and calls the subclass's StartGame. Pausing and game over switch
 * to automatic orientation and open the Pause or GameOver screen through UIManager.
 * SubmitGameScore has to run before GotoGameOver so that the stored rank score change is the one
 * shown.
 */
using DralaTix.Core;
using DralaTix.Misc;
using DralaTix.UI.Controller;
using BrainPacket.Mid;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DralaTix.GameStats;
using MyLib.ValueTypes;

namespace DralaTix.GameMisc
{
	public abstract class BaseHeadManager : UIBehaviour
	{
		public enum _ScreenOrientation
		{
			Both,
			Portrait,
			Landscape
		}

		public GameObject Prefab_DebugCoreManager;

		public Camera Camera_Game;

		public EventSystem EventSystem;

		public Canvas Canvas;

		/// <summary>
		/// Both leaves the orientation unchanged in Start and ResumeGame.
		/// </summary>
		public BaseHeadManager._ScreenOrientation ScreenOrientation;

        public GraphicRaycaster GRaycaster;

        public GameScore GameScore;

        public GameEnum GameEnum;

        public Button Button_Pause;

		[HideInInspector]
		public Vector2 ScreenSize;
        
		/// <summary>
		/// Rank score change from the last SubmitGameScore. It stays 0 until one runs.
		/// </summary>
		private int rankscoreDiffer;

        protected abstract void StartGame();

        public bool IsPaused
        {
            get;
            private set;
        }

        protected override void Start()
        {
            if (CoreManager.Inst != null)
            {
                // The delegate is invoked directly, so it throws if nothing is subscribed to
                // OnGameLoaded.
                CoreManager.Inst.UIMGR.OnGameLoaded();

                // The scene's own EventSystem is destroyed so only the core's remains, and the
                // core's is taken over for later use.
                UnityEngine.Object.Destroy(EventSystem.gameObject);
                CoreManager.Inst.AdsMGR.ShowFullscreenAd();
                this.EventSystem = CoreManager.Inst.UIMGR.EventSystem;
            }
            else
            {
                EventSystem.gameObject.SetActive(true);
                Camera_Game.gameObject.AddComponent<AudioListener>();
                // The debug core is started by hand and given offline stats under "local", so
                // GameStats lookups work without a login.
                CoreManager coreManager = UnityEngine.Object.Instantiate(Prefab_DebugCoreManager).GetComponent<CoreManager>();
                coreManager.Start();
                coreManager.GameStatMGR.Construct("local");
                coreManager.GameStatMGR.Offline_LoadExistingAndInitUnExistingGamesAsNew();
                coreManager.UIMGR.EventSystem = this.EventSystem;
            }
            if (ScreenOrientation == _ScreenOrientation.Landscape)
            {
                CoreManager.SetScreenOrientationLandscape();
            }
            else if (ScreenOrientation == _ScreenOrientation.Portrait)
            {
                CoreManager.SetScreenOrientationPortrait();
            }
            // The size is read after the orientation is applied, so it matches the final layout.
            ScreenSize = Canvas.GetComponent<RectTransform>().GetSize();
            this.StartGame();
        }

        public virtual void ResumeGame()
        {
            this.Button_Pause.interactable = true;
            if (this.ScreenOrientation == _ScreenOrientation.Landscape)
            {
                CoreManager.SetScreenOrientationLandscape();
            }
            else if (this.ScreenOrientation == _ScreenOrientation.Portrait)
            {
                CoreManager.SetScreenOrientationPortrait();
            }
            this.ScreenSize = this.Canvas.GetComponent<RectTransform>().GetSize();
        }

        public virtual void PauseGame()
        {
            Button_Pause.interactable = false;
            CoreManager.SetScreenOrientationAuto();
            this.ScreenSize = this.Canvas.GetComponent<RectTransform>().GetSize();
            // Opening Pause replaces the current controller and destroys the previous one.
            CoreManager.Inst.UIMGR.SetCreateNewController<Pause>(CoreManager.Inst.UIMGR.Prefabs_Controllers.Pause).Construct(this, Direction.Left, 0.25f,this.GameEnum);
        }

        public virtual void SubmitGameScore()
        {
            // The old rank score is read before SetNewScore. For example, 1200 before and 1250
            // after gives a rankscoreDiffer of 50. The int cast drops any fraction.
            int oldRankscore = (int)CoreManager.Inst.GameStatMGR.GameStats[this.GameEnum].Rankscore;
            // A score above the game's maximum is clamped to that maximum before it is recorded.
            if(this.GameScore.Score > this.GameEnum.GetMaxScoreByGame())
            {
                this.GameScore.Score = this.GameEnum.GetMaxScoreByGame();
            }
            CoreManager.Inst.GameStatMGR.GameStats[this.GameEnum].SetNewScore(this.GameScore);
            this.rankscoreDiffer = (int)CoreManager.Inst.GameStatMGR.GameStats[this.GameEnum].Rankscore - oldRankscore;
        }

        public virtual void GotoGameOver()
        {
            // Passes a null notes array to the params overload.
            this.GotoGameOver(null);
        }

        public virtual void GotoGameOver(params string[] notes)
        {
            CoreManager.SetScreenOrientationAuto();
            this.ScreenSize = this.Canvas.GetComponent<RectTransform>().GetSize();

            ScoreDate[] highscores = CoreManager.Inst.GameStatMGR.GameStats[GameEnum].Highscores;
            CoreManager.Inst.UIMGR.SetCreateNewController<GameOver>(CoreManager.Inst.UIMGR.Prefabs_Controllers.GameOver).Construct(gameObject, this.GameEnum, this.GameScore.Score, notes, (int)CoreManager.Inst.GameStatMGR.GameStats[GameEnum].Rankscore, rankscoreDiffer, highscores);
        }

        public virtual void OnQuitClickFromPause()
        {
        }

        protected override void OnRectTransformDimensionsChange()
        {
            // Keeps ScreenSize current when the canvas is resized, such as on rotation.
            this.ScreenSize = this.Canvas.GetComponent<RectTransform>().GetSize();
        }

    }
}
