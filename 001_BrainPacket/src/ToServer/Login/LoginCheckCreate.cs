/*
 * Login request that can also create the account, sending the ID, token, device, gender, birthday
 * and locale.
 */
using System.Text;

using MyLib.ValueTypes;

namespace BrainPacket.ToServer.Login 
{
    public class LoginCheckCreate
    {
        public ulong FacebookID;
        public string DeviceID;
        /// <summary>
        /// Gender is an int here, where the other packets use a bool.
        /// </summary>
        public int IsMale;
        public Date Birthday;
        public string Locale;
        public string AccessToken;

        /// <summary>
        /// The parameters come in a different order from the fields, with accessToken second.
        /// ToString leaves the token out.
        /// </summary>
        public LoginCheckCreate(ulong facebookId, string accessToken, string deviceId, int isMale, Date birthday, string locale)
            : base()
        {
            FacebookID = facebookId;
            AccessToken = accessToken;
            DeviceID = deviceId;
            IsMale = isMale;
            Birthday = birthday;
            Locale = locale;
        }

        public override string ToString()
        {
            StringBuilder sText = new StringBuilder();
            sText.Append(base.ToString() + "\n");
            sText.Append("FacebookID: " + FacebookID + "\n");
            sText.Append("DeviceID: " + DeviceID + "\n");
            sText.Append("IsMale: " + IsMale + "\n");
            sText.Append("Birthday: " + Birthday + "\n");
            sText.Append("Locale: " + Locale);

            return sText.ToString();
        }
    }
}
