/*
 * One tile in the game grid, showing a name and picture for a GameEnum. Construct fills it and
 * stores the click callback. Click passes the stored GameEnum to that callback, and Destruct
 * destroys the tile's object.
 */
using BrainPacket.Mid;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.UI.View.gameList
{
    public class GameItem : MonoBehaviour
    {
        public TextMeshProUGUI Text_Name;
        public GameEnum GameEnum;
        public Image Image;
        public Button Button;

        public Action<GameEnum> onClick;
        public void Construct(GameList gameList, string name, GameEnum gameEnum, Sprite imageSprite, Action<GameEnum> onClick)
        {
            Text_Name.text = name;
            GameEnum = gameEnum;
            Image.sprite = imageSprite;

            this.onClick = onClick;
        }
        public void Destruct()
        {
            Destroy(gameObject);
        }
        public void Click()
        {
            onClick(GameEnum);
        }
    }
}
