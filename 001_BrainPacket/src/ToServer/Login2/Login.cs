/*
 * Login request by account name and password, naming the games whose full data should come back
 * and whether the friend list should be returned.
 */
using System.Text;

using BrainPacket.Mid;

namespace BrainPacket.ToServer.Login2
{
    public class Login
    {
        public string AccountName;
        public string Password;
        public string DeviceID;
        public GameEnum[] GetTotalGameDatas;
        public bool RetrieveFriends;

        public Login(string accountName, string password, string deviceID, GameEnum[] GetTotalGameDatas, bool retrieveFriends)
            : base()
        {
            AccountName = accountName;
            Password = password;
            DeviceID = deviceID;
            this.GetTotalGameDatas = GetTotalGameDatas;
            this.RetrieveFriends = retrieveFriends;
        }

        public override string ToString()
        {
            StringBuilder sText = new StringBuilder();
            sText.Append("AccountName: " + AccountName + "\n");
            sText.Append("Password: ****\n");
            sText.Append("DeviceID: " + DeviceID + "\n");
            sText.Append("RetrieveFriends: " + RetrieveFriends.ToString() + "\n");
            // GetTotalGameDatas must not be null, since its Length is read; each game then gets
            // its own line.
            sText.Append("GetTotalGameDatas (count: " + GetTotalGameDatas.Length + ")\n");
            foreach (GameEnum item in GetTotalGameDatas)
                sText.Append(item + "\n");
            // Drops the last newline; with no games, it drops the newline after the count header
            // instead.
            sText.Remove(sText.Length - 1, 1);
            return sText.ToString();
        }
    }
}
