/*
 * Test hook for the game list. Pressing Space copies the category sprites and game entries from
 * UIMGR and constructs the linked GameList on the Memory category with callbacks that do nothing,
 * so the list can be tried without a controller. Each press rebuilds the list from fresh copies.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.Misc;
using DralaTix.UI.View.gameList;
using BrainPacket.Mid;
using System.Collections.Generic;
using UnityEngine;

namespace DralaTix.UI.View.gameList
{
    public class Debugger : MonoBehaviour
    {
        public GameList GameList;
        public GameCategory GameCat;
        private List<GameCategorySprite> gameCatSprites;
        private List<GameItemInfo> gameItemInfos;
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                gameCatSprites = CoreManager.Inst.UIMGR.GameCatSprites.ConvertAll(item => new GameCategorySprite(item.GameCategory, item.Sprite));
                gameItemInfos = CoreManager.Inst.UIMGR.GameItemInfos.ConvertAll(item => new GameItemInfo(item.Name, item.GameEnum, item.Sprite));
                this.GameList.Construct(Direction.Right, 0.5f, GameCategory.Memory, gameCatSprites, gameItemInfos,
                    (BrainPacket.Mid.GameEnum gameEnum) => { }, (GameCategory gameCat) => { }
                    );
            }
        }

    }
}
