// Stand-in for the DralaTix game server (not the real one): an account as the server keeps it, in memory only.
using System.Collections.Generic;
using BrainPacket.Mid;
using BrainPacket.ToServer.Game;
using MyLib.ValueTypes;

namespace GameServer
{
    public sealed class Account
    {
        public ulong ID;            // the FacebookID, or the ID given to a Login2 account
        public string Name;         // Login2 only
        public string Password;     // Login2 only
        public string AccessToken;  // Login2 only: given at createaccount, asked by addfriend/deletefriends
        public string DeviceID;     // the device of the last login
        public bool IsMale;
        public Date Birthday;
        public string Locale;
        public string Salt;         // login/getsalt, made on the first ask
        public List<ulong> FriendIDs = new List<ulong>(); // Login2 only
        public Dictionary<GameEnum, SubmitScoreGetPercentileRank> Games = new Dictionary<GameEnum, SubmitScoreGetPercentileRank>(); // the last submission per game
    }
}
