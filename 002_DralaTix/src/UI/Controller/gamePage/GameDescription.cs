/*
 * Serializable entry pairing a game with its English and Chinese description text for the game
 * page.
 */
using BrainPacket.Mid;

namespace DralaTix.UI.Controller.gamePage
{
    [System.Serializable]
    public class GameDescription
    {
        public BrainPacket.Mid.GameEnum GameEnum;
        public string Description;
        public string DescriptionChinese;
    }
}
