/*
 * Friend record holding a name and a numeric ID.
 */
using System;


namespace BrainPacket.ValueTypes
{
    [Serializable] //Used for manual android login
    public class Friend
    {
        public string Name;
        public ulong ID;        
        
        public Friend(string name, string id)
        {   this.Name = name;
            // Parse throws on null, non-digit or out-of-range text; "12345" becomes 12345.
            this.ID = ulong.Parse(id);
        }

		public override string ToString()
		{	return "Name: " + this.Name + ", ID: " + this.ID;
		}
    }
}
