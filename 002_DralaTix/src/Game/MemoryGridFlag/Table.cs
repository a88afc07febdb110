/*
 * Unity component that holds the table's RectTransform and its two grid best-fit components, so
 * other scripts can reach them.
 */
using UnityEngine;


using DralaTix.Prefab;
using DralaTix.GameMisc;

namespace DralaTix.Game.MemoryGridFlag
{
    public class Table : MonoBehaviour
    {
        public RectTransform RectT;
        public GridBestFitBG GridBestFitBG;
        public GridBestFit GridBestFit;


        public void Show() { }
        public void Hide() { }



    }
}
