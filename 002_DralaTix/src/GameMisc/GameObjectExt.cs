using System;
using UnityEngine;

namespace DralaTix.GameMisc
{
	public static class GameObjectExt
	{
		public static RectTransform InstantiateUI(this GameObject prefab, RectTransform parent)
		{
			RectTransform component = UnityEngine.Object.Instantiate<GameObject>(prefab).GetComponent<RectTransform>();
			RectTransform component2 = prefab.GetComponent<RectTransform>();
			component.SetParent(parent);
			component.localPosition = component2.localPosition;
			component.localEulerAngles = component2.localEulerAngles;
			component.localScale = component2.localScale;
			component.anchorMin = component2.anchorMin;
			component.anchorMax = component2.anchorMax;
			component.offsetMin = component2.offsetMin;
			component.offsetMax = component2.offsetMax;
			return component;
		}

		public static T InstantiateUI<T>(this GameObject prefab, RectTransform parent) where T : Component
		{
			return GameObjectExt.InstantiateUI(prefab, parent).GetComponent<T>();
		}

		public static void SetActiveEx(this GameObject gameObject, bool value)
		{
			if (gameObject.activeSelf != value)
			{
				gameObject.SetActive(value);
			}
		}
	}
}
