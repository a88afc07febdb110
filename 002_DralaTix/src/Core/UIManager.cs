/*
 * Owns the app's single active UI screen and its startup layout. Construct opens the login screen,
 * builds lookup dictionaries from the inspector lists, and moves the ad panel onto the canvas with
 * the UI area above it. Construct has to run before GetCategorySpriteFromGameEnum.
 * SetCreateNewController swaps the current screen, and the remaining methods tween the background
 * colour and the banner.
 */
using DralaTix.Core.uiManager;
using DralaTix.Misc;
using BrainPacket.Mid;
using BrainPacket.ToServer.Game;
using UnityEngine;
using System.Collections.Generic;
using DralaTix.UI.Controller;
using DralaTix.Prefab;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DralaTix.Core
{
	public class UIManager : MonoBehaviour
	{
		public CoreManager CoreMGR;

		public RectTransform RectT_Canvas;

		public RectTransform Folder_TopPanel;

		public RectTransform Folder_Mid;

		public RectTransform Folder_AdPanel;

		public RectTransform Folder_UIArea;

		public RectTransform Background;

		public RectTransform Banner;

		public EventSystem EventSystem;

		public LoadingScreen LoadingScreen;

		public Prefabs_Controllers Prefabs_Controllers;

		public Prefabs_Misc Prefabs_Misc;

		public Sprite Sprite_DefaultPortrait;

		public List<GameCatSprite> GameCatSprites;

		public Dictionary<GameCategory, Sprite> GameCatSpritesDic;

		public List<GameItemInfo> GameItemInfos;

		public Dictionary<GameEnum, GameItemInfo> GameItemInfosDic;

		[Disabled]
		public GameObject CurController;

        public System.Action OnGameLoaded;

		public void Construct()
		{
			// The IsChineseVersion flag picks the Login2 prefab; otherwise the Login prefab is
			// used.
			if (CoreManager.Inst.IsChineseVersion)
			{
				SetCreateNewController<Login2>(this.Prefabs_Controllers.Login2).Construct(string.Empty);
			}
			else
			{
				SetCreateNewController<Login>(this.Prefabs_Controllers.Login).Construct(string.Empty);
			}
			this.GameCatSpritesDic = new Dictionary<GameCategory, Sprite>();
			for (int i = 0; i < this.GameCatSprites.Count; i++)
			{
				// Dictionary.Add throws on a repeated key, so each category may appear only once
				// in GameCatSprites, and the same holds for each game in GameItemInfos below.
				this.GameCatSpritesDic.Add(this.GameCatSprites[i].GameCategory, this.GameCatSprites[i].Sprite);
			}
			this.GameItemInfosDic = new Dictionary<GameEnum, GameItemInfo>();
			for (int j = 0; j < this.GameItemInfos.Count; j++)
			{
				this.GameItemInfosDic.Add(this.GameItemInfos[j].GameEnum, this.GameItemInfos[j]);
			}

			// The ad panel is lifted out of its original parent, which is then destroyed, leaving
			// the panel directly under the canvas.
			GameObject oldAdPanelParent = Folder_AdPanel.transform.parent.gameObject;
			Folder_AdPanel.SetParent(RectT_Canvas);
			Destroy(oldAdPanelParent);
			// Passes the height multiplied by the Y scale (100 at scale 0.5 gives 50) before the
			// scale is reset to 1, so the on-screen height stays the same.
			Folder_AdPanel.SetHeight(Folder_AdPanel.rect.height * Folder_AdPanel.localScale.y);
			Folder_AdPanel.localScale = new Vector3(1, 1, 1);
			Folder_AdPanel.anchoredPosition3D = new Vector3(0, 0, 0);
			Folder_AdPanel.SetOffsetLeft(0);
			Folder_AdPanel.SetOffsetRight(0);
			// Raises the UI area's bottom edge by the ad panel's height so the two do not overlap.
			Folder_UIArea.SetOffsetBot(Folder_AdPanel.rect.height);
		}

		public T SetCreateNewController<T>(GameObject prefab_NewController)
		{
			// The old controller is flagged IsDead before Destroy, because Destroy takes effect
			// only at the end of the frame and code running until then can check the flag. The old
			// object must carry a BaseController.
			if (this.CurController != null && this.CurController.gameObject != null)
			{
				this.CurController.GetComponent<BaseController>().IsDead = true;
				UnityEngine.Object.Destroy(this.CurController.gameObject);
			}
			this.CurController = UnityEngine.Object.Instantiate(prefab_NewController);
			// New controllers are parented under the CoreManager object. T must be on the prefab's
			// root, or null is returned.
			this.CurController.transform.SetParent(CoreManager.Inst.gameObject.transform);
			return this.CurController.GetComponent<T>();
		}

		public void SetBGColor(Color color)
		{
			// GetComponentsInChildren lists an Image on Background itself first when one exists,
			// so index 1 is the next Image found. Fewer than two Images throws.
			Image image = Background.GetComponentsInChildren<Image>()[1];
			LeanTween.value(this.Background.gameObject, delegate (Color _color)
            {
                image.color = _color;
            }, image.color, color, 0.5f);
		}

		public void ShowBanner()
		{
			// Cancelling first stops a running hide tween, whose completion would otherwise
			// deactivate the banner that was just shown.
			LeanTween.cancel(this.Banner.gameObject);
			this.Banner.gameObject.SetActive(true);
			// Zero offsets stretch the banner back to its anchors and undo the hide slide.
			this.Banner.offsetMin = new Vector2(0f, 0f);
			this.Banner.offsetMax = new Vector2(0f, 0f);
		}

		public void HideBanner()
		{
			LeanTween.cancel(this.Banner.gameObject);
			// Slides down over 0.4 seconds and only then deactivates, which is why ShowBanner
			// cancels tweens first.
			Banner.Tween_MoveToEdge(Direction.Down, 0.4f, LeanTweenType.easeOutQuad, delegate
			{
				this.Banner.gameObject.SetActive(false);
			});
		}

		public Sprite GetCategorySpriteFromGameEnum(GameEnum gameEnum)
		{
			// Throws KeyNotFoundException when the game's category has no sprite.
			return this.GameCatSpritesDic[gameEnum.GetGameCategoryByGame()];
		}
	}
}
