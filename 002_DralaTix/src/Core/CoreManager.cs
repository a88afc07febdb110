/*
 * Central singleton that holds a reference to each manager and starts them up. Start publishes
 * itself as CoreManager.Inst before constructing PlayerPrefsMGR, AdsMGR and UIMGR, because those
 * managers and MyDebug read Inst. Callbacks are queued with StartThreadSafeFunction and drained by
 * Update, which starts each one as a coroutine after its delay. Static helpers switch the allowed
 * screen orientations.
 */
namespace DralaTix.Core {
  using UnityEngine;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using BrainPacket.Mid;

  public class CoreManager : MonoBehaviour {
    // MANAGERS
    public GameStatManager GameStatMGR;
    public UIManager UIMGR;
    public FacebookManager FacebookMGR;
    public SecurityManager SecurityMGR;
    public PlayerPrefsManager PlayerPrefsMGR;
    public AdsManager AdsMGR;
    public NetManager NetMGR;
    public RateStoreManager RateStoreMGR;
    public MiscManager MiscMGR;
    public SoundManager SoundMGR;
    // VARIABLES
    public bool IsChineseVersion, ShowAds, ShallLog, IsStartedFromMainScene, ExitIfHacker;
    // STATIC VARIABLES
    public static CoreManager Inst;

    /// <summary>
    /// Actions waiting to be started; StartThreadSafeFunction fills the queue and Update empties it
    /// each frame.
    /// </summary>
    private Queue<TimeDelegate> threadActions = new Queue<TimeDelegate>();

    #region heavy informative funcs
    /// <summary>
    /// Turns true as soon as FacebookManager assigns an Account, which in the friends branch
    /// happens before its requests finish.
    /// </summary>
    public bool IsOnline { get { return (FacebookMGR.Account != null); } }
    #endregion

    #region Core funcs
    public void Start() {
      Inst = this;

      // THIS HAS TO BE CALLED FIRST
      if(PlayerPrefsMGR != null) {
        PlayerPrefsMGR.Construct();
      }

      // Ads and UI are only built when the game starts from the main scene.
      if(IsStartedFromMainScene) {
        AdsMGR.Construct();
        UIMGR.Construct();

        AdsMGR.ShowAdMobBanner();
      }
    }

    public static void WriteOutException(Exception e, string funcName) {
      // Logs only the exception type and message, without the stack trace, and only while ShallLog
      // is on.
      MyDebug.Log("EXCEPTION CATCHED IN " + funcName + " TYPE: " + e.GetType().ToString() + "\nMessage: " + e.Message);
    }

    public void LoadGame(GameEnum gameEnum, Action onLoadDone) {
      UIMGR.LoadingScreen.Show();
      UIMGR.OnGameLoaded = onLoadDone;

      // The scene name equals the enum member's name, and the scene is loaded on top of the
      // current one.
      Application.LoadLevelAdditiveAsync(gameEnum.ToString());
    }

    public void StartThreadSafeFunction(Action action) {
      StartThreadSafeFunction(0f, action);
    }

    public void StartThreadSafeFunction(float startDelay, Action action) {
      threadActions.Enqueue(new TimeDelegate(startDelay, action));
    }
    /// <summary>
    /// Waits startDelay seconds, then runs the action from Unity's main loop.
    /// </summary>
    private IEnumerator ThreadSafeFunction(float startDelay, Action action) {
      yield return new WaitForSeconds(startDelay);


      action.Invoke();
    }

    private void Update() {
      // The whole queue is drained in one frame and each action gets its own coroutine, so delays
      // run in parallel: actions queued with delays of 2 s and 0 s run the 0 s one first.
      while (threadActions.Count > 0) {
        TimeDelegate newTimedAction = threadActions.Dequeue();
        StartCoroutine(ThreadSafeFunction(newTimedAction.Time, newTimedAction.Action));
      }
    }

    #endregion

    #region static control funcs
    public static void SetScreenOrientationAuto() {
      Screen.autorotateToPortrait = true;
      Screen.autorotateToPortraitUpsideDown = true;
      Screen.autorotateToLandscapeLeft = true;
      Screen.autorotateToLandscapeRight = true;

      Screen.orientation = ScreenOrientation.AutoRotation;
    }

    public static void SetScreenOrientationLandscape() {
      // Forcing LandscapeLeft first puts the screen in an allowed orientation before AutoRotation
      // takes over.
      if(Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.Landscape && Screen.orientation != ScreenOrientation.LandscapeRight) {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
      }
      Screen.autorotateToPortrait = false;
      Screen.autorotateToPortraitUpsideDown = false;
      Screen.autorotateToLandscapeLeft = true;
      Screen.autorotateToLandscapeRight = true;

      Screen.orientation = ScreenOrientation.AutoRotation;
    }

    public static void SetScreenOrientationPortrait() {
      // Same step for portrait: Portrait is forced unless the screen is already Portrait or
      // PortraitUpsideDown.
      if(Screen.orientation != ScreenOrientation.Portrait && Screen.orientation != ScreenOrientation.PortraitUpsideDown) {
        Screen.orientation = ScreenOrientation.Portrait;
      }
      Screen.autorotateToLandscapeLeft = false;
      Screen.autorotateToLandscapeRight = false;
      Screen.autorotateToPortraitUpsideDown = true;
      Screen.autorotateToPortrait = true;

      Screen.orientation = ScreenOrientation.AutoRotation;
    }

    public void HackerDetection(string text) {
      // ExitIfHacker chooses between quitting and only logging the text through MyDebug, which
      // stays silent when ShallLog is off.
      if(ExitIfHacker) {
        Application.Quit();
      } else {
        MyDebug.LogError(text);
      }
    }

    /// <summary>
    /// Pairs a delay in seconds with the action waiting in threadActions.
    /// </summary>
    private class TimeDelegate {
      public float Time;
      public Action Action;

      public TimeDelegate(float time, Action action) {
        Time = time;
        Action = action;
      }
    }
    #endregion
  }
}
