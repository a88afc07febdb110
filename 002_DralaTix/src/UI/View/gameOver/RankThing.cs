/*
 * Holds the rank area's two items, the error texts and loading icons for the online ("Both") and
 * offline ("Placement") cases, and the arrow colours RankItem uses.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DralaTix.UI.View.gameOver
{
    public class RankThing : MonoBehaviour
    {
        public RankItem RankItem_Rankscore;
        public RankItem RankItem_Placement;

        public TextMeshProUGUI Text_Error_Both;
        public TextMeshProUGUI Text_Error_Placement;

        public GameObject LoadingIcon_Both;
        public GameObject LoadingIcon_Placement;

        public Color Color_Increase;
        public Color Color_Decrease;
        public Color Color_None;
    }
}
