/*
 * Extension helpers that instantiate a UI prefab under a parent with the prefab's own layout, and
 * that change the active state only when it differs.
 */
using System;
using UnityEngine;

namespace DralaTix.GameMisc
{
	public static class GameObjectExt
	{
		public static RectTransform InstantiateUI(this GameObject prefab, RectTransform parent)
		{
			RectTransform rectT = UnityEngine.Object.Instantiate<GameObject>(prefab).GetComponent<RectTransform>();
			RectTransform prefabRectT = prefab.GetComponent<RectTransform>();
			// SetParent keeps the world position, which alters the local values, so the prefab's
			// local transform, anchors and offsets are copied back afterwards.
			rectT.SetParent(parent);
			rectT.localPosition = prefabRectT.localPosition;
			rectT.localEulerAngles = prefabRectT.localEulerAngles;
			rectT.localScale = prefabRectT.localScale;
			rectT.anchorMin = prefabRectT.anchorMin;
			rectT.anchorMax = prefabRectT.anchorMax;
			rectT.offsetMin = prefabRectT.offsetMin;
			rectT.offsetMax = prefabRectT.offsetMax;
			return rectT;
		}

		public static T InstantiateUI<T>(this GameObject prefab, RectTransform parent) where T : Component
		{
			// Returns null if the instance has no component of type T.
			return GameObjectExt.InstantiateUI(prefab, parent).GetComponent<T>();
		}

		public static void SetActiveEx(this GameObject gameObject, bool value)
		{
			// Compares activeSelf, the object's own flag, not whether it is active in the
			// hierarchy.
			if (gameObject.activeSelf != value)
			{
				gameObject.SetActive(value);
			}
		}
	}
}
