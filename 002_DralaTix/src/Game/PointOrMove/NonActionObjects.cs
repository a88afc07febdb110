/*
 * Serializable pair of scene references: the parent for spawned arrows and a result popup
 * template.
 */
using DralaTix.Prefab;
using System;
using UnityEngine;

namespace DralaTix.Game.PointOrMove
{
    [Serializable]
    public class NonActionObjects
    {
        public RectTransform ArrowObjectParent;
        public RectTransform ResultPopupTemplate;
    }
}
