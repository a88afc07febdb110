/*
 * Reply with pairs of ints; ToString prints each pair as a "ValueA;ValueB" line under a
 * PlayerScores header.
 */
using System.Text;
using BrainPacket.Mid;
using MyLib.ValueTypes;

namespace  BrainPacket.ToClient.Game
{
    public class GetPlayerScores : BasePacket
    {
        public Pair<int>[] PlayerScores;

        public GetPlayerScores(Pair<int>[] playerScores)
            : base()
        {
            PlayerScores = playerScores;
        }

        public override string ToString()
        {
            StringBuilder sText = new StringBuilder();
            sText.Append(base.ToString() + "\n");
            sText.Append("PlayerScores:\n");
            foreach (Pair<int> item in PlayerScores)
                sText.Append(item.ValueA + ";" + item.ValueB + "\n");
            // Removes the last newline; if PlayerScores is empty, the header's own newline is
            // removed instead.
            sText.Remove(sText.Length - 1, 1);
            return sText.ToString();
        }
    }
}
