using System;
using System.Collections.Generic;
using DralaTix.Misc;
using UnityEngine;

/// <summary>
/// Switches a set of RectTransforms between stored layouts: each layout holds one preset RectTransform per target.
/// </summary>
public class MultiLayout : MonoBehaviour
{
    [Serializable]
    public class Layout
    {
        public string Name;
        public RectTransform[] Presets;
    }

    public RectTransform[] Targets;
    public List<Layout> Layouts;

    public void SetLayout(string name)
    {
        SetLayout(Layouts.FindIndex(layout => layout.Name == name));
    }

    public void SetLayout(int index)
    {
        Layout layout = Layouts[index];
        for (int i = 0; i < Targets.Length; i++)
        {
            Targets[i].SetToSame(layout.Presets[i]);
        }
    }
}
