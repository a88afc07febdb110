using DralaTix.GameMisc;
using TMPro;
using UnityEngine;

namespace DralaTix.Prefab
{
    /// <summary>
    /// Shows the bonus count and how far the combo is to the next bonus.
    /// </summary>
    public class BonusUI : MonoBehaviour
    {
        public TextMeshProUGUI Text_BonusCount;
        public Bar Bar_Combo;
        public int ComboCountToIncrementBonus = 4;

        public void UpdateComboCount(ComboBonus comboBonus)
        {
            ComboCountToIncrementBonus = comboBonus.ComboCountToIncrementBonus;
            UpdateComboCount(comboBonus.CurBonusCount, comboBonus.CurComboCount);
        }

        public void UpdateComboCount(int bonusCount, int comboCount)
        {
            Text_BonusCount.text = bonusCount.ToString();
            Bar_Combo.SetValue((float)comboCount / ComboCountToIncrementBonus);
        }
    }
}
