/*
 * Reply to a login by account name and password: the outcome, the account's ID, birthday, gender
 * and access token, one GetTotalGameData per requested game, and the friend list. ToString prints
 * each game's key on its own line, followed by that record's full text or "null".
 */
using System.Text;
using MyLib.ValueTypes;
using BrainPacket.Mid;
using BrainPacket.ValueTypes;
using BrainPacket.ToClient.Game;

namespace BrainPacket.ToClient.Login2
{
    public class Login : BasePacket
    {
        public enum _LoginState
        {
            Success,
            Fail_WrongAccountOrPassword
        }
        public _LoginState LoginState;
        public ulong FacebookID;
        public Date Birthday;
        public bool IsMale;
        public string AccessToken;
        public System.Collections.Generic.Dictionary<GameEnum, GetTotalGameData> TotalGameDatas;        
        public System.Collections.Generic.List<Friend> Friends;

        public Login(_LoginState loginState, ulong facebookID, Date birthday, bool isMale, string accessToken, System.Collections.Generic.Dictionary<GameEnum, GetTotalGameData> totalGameData, System.Collections.Generic.List<Friend> friends)
            : base()
        {
            LoginState = loginState;
            FacebookID = facebookID;
            Birthday = birthday;
            IsMale = isMale;
            AccessToken = accessToken;
            TotalGameDatas = totalGameData;
            Friends = friends;
        }

        public override string ToString()
        {
            StringBuilder sText = new StringBuilder();
            // The base error text and the Friends list are not part of this text.
            sText.Append("LoginState: " + LoginState.ToString() + "\n");
            sText.Append("FacebookID: " + FacebookID + "\n");
            sText.Append("Birthday: " + Birthday + "\n");
            sText.Append("IsMale: " + IsMale.ToString() + "\n");
            sText.Append("AccessToken: " + AccessToken + "\n");
            sText.Append("TotalGameDatas (Count: " + TotalGameDatas.Count + "\n");
            foreach (var item in TotalGameDatas)
                sText.Append(item.Key + "\n" + (item.Value == null ? "null" : item.Value.ToString()) + "\n");
            // Drops the final newline. TotalGameDatas must be non-null, because its Count is read
            // earlier.
            sText.Remove(sText.Length - 1, 1);
            return sText.ToString();
        }
    }
}
