/*
 * Login request by account ID, access token and device ID, listing the games whose full data the
 * reply should include.
 */
using System.Text;

using BrainPacket.Mid;

namespace BrainPacket.ToServer.Login
{
    public class Login
    {
        public ulong FacebookID;
        public string AccessToken;
        public string DeviceID;
        public GameEnum[] GetTotalGameDatas;

        public Login(ulong facebookID, string accessToken, string deviceID, GameEnum[] GetTotalGameDatas)
            : base()
        {
            FacebookID = facebookID;
            AccessToken = accessToken;
            DeviceID = deviceID;
            // this. is needed here because the parameter has the same name as the field.
            this.GetTotalGameDatas = GetTotalGameDatas;
        }

        public override string ToString()
        {
            StringBuilder sText = new StringBuilder();
            sText.Append(base.ToString() + "\n");
            sText.Append("FacebookID: " + FacebookID + "\n");
            // The token and the game list are left out of the text.
            sText.Append("DeviceID: " + DeviceID);
            return sText.ToString();
        }
    }
}
