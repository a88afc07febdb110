/*
 * Request for the scores of a list of account IDs in one game; ToString prints the type name and
 * then one ID per line.
 */
using System.Text;
using BrainPacket.Mid;
using MyLib.ValueTypes;
using BrainPacket.ValueTypes;


namespace BrainPacket.ToServer.Game
{
    public class GetPlayerScores
    {
        public GameEnum GameEnum;
        public ulong[] FacebookIDs;

        public GetPlayerScores(GameEnum gameEnum, ulong[] facebookIDs)
            : base()
        {
            GameEnum = gameEnum;
            FacebookIDs = facebookIDs;
        }

        public override string ToString()
        {
            StringBuilder sText = new StringBuilder();
            sText.Append(base.ToString() + "\n");
            sText.Append("FacebookIDs:\n");
            foreach (ulong item in FacebookIDs)
            {
                sText.Append(item + "\n");
            }
            // Drops the final newline. An empty FacebookIDs drops the header's newline instead,
            // and a null FacebookIDs throws in the loop above.
            sText.Remove(sText.Length - 1, 1);
            return sText.ToString();
        }
    }
}
