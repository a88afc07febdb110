/*
 * Reply holding median scores by gender and age group, one Item per group, plus the requesting
 * player's own Item. ToString prints the base error text and then one line for each entry of
 * Medians, such as "Male_20-25: 340".
 */
using System;
using System.Text;
using System.Collections.Generic;
using MyLib.ValueTypes;
using BrainPacket.Mid;
using BrainPacket.ValueTypes;

namespace BrainPacket.ToClient.Game
{
    public class GetMedianGraph : BasePacket
    {
        [Serializable]
        public class Item
        {
            public GenderAgeGroup GenderAgeGroup;
            public int Median;
            public int PlayerCount;

            public Item(GenderAgeGroup genderAgeGroup, int median, int playerCount)
            {
                GenderAgeGroup = genderAgeGroup;
                Median = median;
                PlayerCount = playerCount;
            }

            public override string ToString()
            {
                return this.GenderAgeGroup.ToString() + ": " + Median;
            }
        }

        public Item[] Medians;
        public Item YourMedian;

        public GetMedianGraph(Item[] medians, Item yourMedian)
            : base()
        {
            Medians = medians;
            YourMedian = yourMedian;
        }

        public override string ToString()
        {
            StringBuilder sText = new StringBuilder();
            sText.Append(base.ToString() + "\n");
            foreach (Item item in Medians)
                sText.Append(item.ToString() + "\n");
            // Drops the final newline. With an empty Medians it drops the newline after the base
            // text instead, and a null Medians throws in the foreach.
            sText.Remove(sText.Length - 1, 1);
            return sText.ToString();
        }
    }
}
