/*
 * Pairs a game category with its sprite. The view GameList keys these by category in a dictionary,
 * where a repeated category makes Add throw.
 */
using DralaTix.UI.View.gameList;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DralaTix;
using DralaTix.Core;
using DralaTix.Misc;
using BrainPacket.Mid;

namespace DralaTix.UI.View.gameList
{
    public class GameCategorySprite
    {
        public GameCategory GameCategory;
        public Sprite Sprite;

        public GameCategorySprite(GameCategory gameCat, Sprite sprite)
        {
            GameCategory = gameCat;
            Sprite = sprite;
        }
    }
}
