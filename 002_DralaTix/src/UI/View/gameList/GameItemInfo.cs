/*
 * Display data for one game: the name shown when not localized, its GameEnum (which decides its
 * category) and its picture.
 */
using BrainPacket.Mid;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.UI.View.gameList
{
    public class GameItemInfo
    {
        public string Name;
        public GameEnum GameEnum;
        public Sprite Sprite;

        public GameItemInfo(string name, GameEnum gameEnum, Sprite sprite)
        {
            Name = name;
            GameEnum = gameEnum;
            Sprite = sprite;
        }
    }
}
