/*
 * Request for the category percentile ranks of one account ID.
 */
namespace BrainPacket.ToServer.TotalCategory
{
    public class GetPercentileRanks
    {
        public ulong FacebookID;

        public GetPercentileRanks(ulong facebookID)
        {
            FacebookID = facebookID;
        }
    }
}
