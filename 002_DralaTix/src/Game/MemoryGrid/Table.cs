/*
 * Inspector holder for the grid's background and best-fit layout components.
 */
using DralaTix.GameMisc;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.MemoryGrid
{
    public class Table : MonoBehaviour
    {
        public GridBestFitBG GridBestFitBG;
        public GridBestFit GridBestFit;
    }
}
