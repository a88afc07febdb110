/*
 * Inspector group holding the start panel's ShowHide and a SliderText.
 */
using System;
using DralaTix.GameMisc;
using DralaTix.Prefab;

namespace DralaTix.Game.LogicStep
{
    [Serializable]
    public class NonAction
    {
        public ShowHide ShowHide_StartPanel;

        public SliderText SliderText;
    }
}
