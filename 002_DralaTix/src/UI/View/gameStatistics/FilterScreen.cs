/*
 * Filter panel for the statistics screen: the user picks a gender, an age-group mode with an
 * optional age range, and a graph type, and the choice is reported when Done is pressed. The
 * GenderAgeGroup property is the one place that stores the choice and repaints the button
 * highlights, slider interactivity and age label. For that reason every click handler builds a new
 * value and assigns it to the property. Construct must run before any button is used, since it
 * sets up the slider, the done callback and the listeners.
 */
using UnityEngine.UI;
using UnityEngine;
using DralaTix.Misc;
using DralaTix.Prefab;
using TMPro;
using DralaTix.Core;
using BrainPacket.ValueTypes;
using System;
using BrainPacket.Mid;
using DralaTix.UI.Controller.gameStatistics;

namespace DralaTix.UI.View.gameStatistics
{
    public class FilterScreen : MonoBehaviour
    {
        public GameMisc.ShowHide ShowHide;

        public Button Button_GenderBoth, Button_GenderMale, Button_GenderFemale;

        public Button Button_AgeGroupAll, Button_AgeGroupRange, Button_AgeGroupOldest;
        public MinMaxSlider MinMaxSlider_AgeGroup;

        public TextMeshProUGUI Text_AgeGroup;
        public TextMeshProUGUI Text_GraphType;

        /// <summary>
        /// Highlight colours: exactly one gender button and one age-group button get Color_Focused
        /// after each assignment to GenderAgeGroup.
        /// </summary>
        public Color Color_Focused, Color_Unfocused;

        private GraphType GraphType;
        GenderAgeGroup genderAgeGroup;
        GenderAgeGroup GenderAgeGroup
        {
            get { return genderAgeGroup; }
            // Each assignment resets all six buttons to unfocused and then focuses the two that
            // match the new value. Unknown enum values throw ArgumentException after the field is
            // already stored.
            set
            {
                genderAgeGroup = value;


                Button_GenderBoth.targetGraphic.color = Color_Unfocused;
                Button_GenderMale.targetGraphic.color = Color_Unfocused;
                Button_GenderFemale.targetGraphic.color = Color_Unfocused;

                switch (value.Gender)
                {
                    case Gender.Both:
                        Button_GenderBoth.targetGraphic.color = Color_Focused;
                        break;
                    case Gender.Female:
                        Button_GenderFemale.targetGraphic.color = Color_Focused;
                        break;
                    case Gender.Male:
                        Button_GenderMale.targetGraphic.color = Color_Focused;
                        break;
                    default:
                        throw new ArgumentException("No other genders");
                }

                Button_AgeGroupAll.targetGraphic.color = Color_Unfocused;
                Button_AgeGroupOldest.targetGraphic.color = Color_Unfocused;
                Button_AgeGroupRange.targetGraphic.color = Color_Unfocused;

                switch (value.AgeGroupEnum)
                {
                    case AgeGroupEnum.All:
                        Button_AgeGroupAll.targetGraphic.color = Color_Focused;
                        // All and Oldest use fixed labels and lock the slider. The slider's ages
                        // are kept, so switching back to Range restores them.
                        MinMaxSlider_AgeGroup.IsInteractable = false;
                        Text_AgeGroup.text = "Agegroup: +13";
                        break;
                    case AgeGroupEnum.Oldest:
                        Button_AgeGroupOldest.targetGraphic.color = Color_Focused;
                        MinMaxSlider_AgeGroup.IsInteractable = false;
                        Text_AgeGroup.text = "Agegroup: +80";
                        break;
                    case AgeGroupEnum.Range:
                        Button_AgeGroupRange.targetGraphic.color = Color_Focused;
                        MinMaxSlider_AgeGroup.IsInteractable = true;
                        // For example, FromAge 20 and ToAge 35 show "Agegroup: 20-35".
                        Text_AgeGroup.text = "Agegroup: " + value.FromAge + "-" + value.ToAge;
                        break;
                    default:
                        throw new ArgumentException("No other AgeGroupEnum");
                }

            }
        }

        private Action<GraphType, GenderAgeGroup> del_ClickDone;

        public void Construct(GenderAgeGroup genderAgeGroup, Action<GraphType, GenderAgeGroup> del_ClickDone)
        {
            // The slider spans the full possible age range, starts at the given ages and reports
            // each change through OnAgeGroupChange.
            MinMaxSlider_AgeGroup.Construct(GenderAgeGroup.MinPossibleAge, GenderAgeGroup.MaxPossibleAge, genderAgeGroup.FromAge, genderAgeGroup.ToAge, OnAgeGroupChange);

            this.del_ClickDone = del_ClickDone;
            // The first assignment combines the new gender with the field's previous mode and
            // ages. The next line then replaces it with the passed value, so only that value
            // remains.
            GenderAgeGroup = new GenderAgeGroup(genderAgeGroup.Gender, GenderAgeGroup.AgeGroupEnum, GenderAgeGroup.FromAge, GenderAgeGroup.ToAge);
            GenderAgeGroup = genderAgeGroup;
            // The panel always opens on the rankscore graph, whatever graph was shown last.
            GraphType = GraphType.Rankscore;
            // Each call adds one more listener per button.
            Button_GenderBoth.onClick.AddListener(() => Click_GenderButton(Gender.Both));
            Button_GenderMale.onClick.AddListener(() => Click_GenderButton(Gender.Male));
            Button_GenderFemale.onClick.AddListener(() => Click_GenderButton(Gender.Female));
            Button_AgeGroupAll.onClick.AddListener(() => Click_AgeGroupEnum(AgeGroupEnum.All));
            Button_AgeGroupRange.onClick.AddListener(() => Click_AgeGroupEnum(AgeGroupEnum.Range));
            Button_AgeGroupOldest.onClick.AddListener(() => Click_AgeGroupEnum(AgeGroupEnum.Oldest));
        }
        public void Show()
        {
            ShowHide.Show();
        }

        /// <summary>
        /// Only the mode changes; gender and the last slider ages carry over.
        /// </summary>
        public void Click_AgeGroupEnum(AgeGroupEnum ageGroupEnum)
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);

            GenderAgeGroup = new GenderAgeGroup(GenderAgeGroup.Gender, ageGroupEnum, GenderAgeGroup.FromAge, GenderAgeGroup.ToAge);
        }

        public void Click_GraphType()
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);

            // Toggles between the two graph types. The median graph takes no filter, so every
            // filter control is disabled while it is selected.
            if (GraphType == GraphType.Rankscore)
            {
                GraphType = GraphType.Median;

                Button_GenderBoth.interactable = false;
                Button_GenderMale.interactable = false;
                Button_GenderFemale.interactable = false;

                Button_AgeGroupAll.interactable = false;
                Button_AgeGroupRange.interactable = false;
                Button_AgeGroupOldest.interactable = false;
                MinMaxSlider_AgeGroup.IsInteractable = false;

                Text_GraphType.text = CoreManager.Inst.IsChineseVersion ? "中位數" : "Median";
            }
            else
            {
                // Buttons are re-enabled here, and the slider is left to the setter so it is
                // interactive only in Range mode.
                GraphType = GraphType.Rankscore;

                Button_GenderBoth.interactable = true;
                Button_GenderMale.interactable = true;
                Button_GenderFemale.interactable = true;

                Button_AgeGroupAll.interactable = true;
                Button_AgeGroupRange.interactable = true;
                Button_AgeGroupOldest.interactable = true;
                GenderAgeGroup = this.genderAgeGroup; // To update the focus color
                Text_GraphType.text = CoreManager.Inst.IsChineseVersion ? "比分" : "Rankscore";
            }
        }

        /// <summary>
        /// Called by the slider. The slider can only be moved in Range mode, so gender and mode are
        /// kept and only the ages change.
        /// </summary>
        public void OnAgeGroupChange(int fromAge, int toAge)
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);

            GenderAgeGroup = new GenderAgeGroup(GenderAgeGroup.Gender, GenderAgeGroup.AgeGroupEnum, fromAge, toAge);
        }

        public void Click_GenderButton(Gender gender)
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);

            GenderAgeGroup = new GenderAgeGroup(gender, GenderAgeGroup.AgeGroupEnum, GenderAgeGroup.FromAge, GenderAgeGroup.ToAge);
        }

        /// <summary>
        /// The filter is applied only here, not on each click: the panel hides and then passes the
        /// current graph type and group to the callback given in Construct.
        /// </summary>
        public void Click_Done()
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);

            ShowHide.Hide();
            del_ClickDone(GraphType, GenderAgeGroup);
        }

        

    }
}
