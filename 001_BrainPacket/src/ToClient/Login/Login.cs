/*
 * Login reply stating whether the account is new, seen on the same device or seen on a new device.
 * It also carries one GetTotalGameData record per requested game.
 */
using System.Text;
using MyLib.ValueTypes;
using BrainPacket.Mid;
using BrainPacket.ToClient.Game;


namespace BrainPacket.ToClient.Login
{
    public class Login : BasePacket
    {
        public enum _LoginState
        {
            NewAccount,
            SameDevice,
            NewDevice
        }
        public _LoginState LoginState;
        public System.Collections.Generic.Dictionary<GameEnum, GetTotalGameData> TotalGameDatas;

        public Login(_LoginState loginState, System.Collections.Generic.Dictionary<GameEnum, GetTotalGameData> totalGameData)
            : base()
        {
            LoginState = loginState;
            TotalGameDatas = totalGameData;
        }

        public override string ToString()
        {
            StringBuilder sText = new StringBuilder();
            sText.Append("LoginState: " + LoginState + "\n");
            // TotalGameDatas must not be null. Null values inside it print as "null", and the base
            // error text is not included.
            sText.Append("TotalGameDatas (Count: " + TotalGameDatas.Count + ")\n");
            foreach (var item in TotalGameDatas)
                sText.Append(item.Key + ": " + (item.Value != null ? item.Value.ToString() : "null" ) + "\n");
            return sText.ToString();
        }
    }
}
