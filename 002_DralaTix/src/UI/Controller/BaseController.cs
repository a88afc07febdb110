/*
 * Base for UI controllers, with shortcuts that read the UI manager, its controller prefabs and the
 * language flag from CoreManager.Inst on every access.
 */
using DralaTix.Core;
using UnityEngine;

namespace DralaTix.UI.Controller {
	public class BaseController : MonoBehaviour {
		[HideInInspector]
		public bool IsDead;

		public UIManager UIMGR {
			get { return CoreManager.Inst.UIMGR; }
		}
		public Core.uiManager.Prefabs_Controllers PrefabControls {
			get { return UIMGR.Prefabs_Controllers; }
		}
		public bool IsChinese {
			get { return CoreManager.Inst.IsChineseVersion; }
		}
	}
}
