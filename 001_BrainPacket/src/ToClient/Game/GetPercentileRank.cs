/*
 * Reply carrying one percentile rank as a byte, from 0 to 255, which ToString appends after the
 * base error text.
 */
using MyLib.ValueTypes;
using BrainPacket.ValueTypes;

namespace BrainPacket.ToClient.Game
{
    public class GetPercentileRank : BasePacket
    {
        public byte PercentileRank;

        public GetPercentileRank(byte percentileRank)
            : base()
        {
            PercentileRank = percentileRank;
        }

        public override string ToString()
        {
            return base.ToString() + "\nPercentileRank: " + PercentileRank;
        }
    }
}
