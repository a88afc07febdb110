/*
 * Account creation request with name, password, device ID, gender and birthday.
 */
using System.Text;

using BrainPacket.Mid;
using MyLib.ValueTypes;

namespace BrainPacket.ToServer.Login2
{
    public class CreateAccount
    {
        public string AccountName;
        public string Password;
        public string DeviceID;
        public bool IsMale;
        public Date Birthday;

        public CreateAccount(string accountName, string password, string deviceID, bool isMale, Date birthday)
            : base()
        {
            AccountName = accountName;
            Password = password;
            DeviceID = deviceID;
            IsMale = isMale;
            Birthday = birthday;
        }

        public override string ToString()
        {
            StringBuilder sText = new StringBuilder();
            sText.Append("AccountName: " + AccountName + "\n");
            // The password is never written; a fixed mask stands in for it whatever its length.
            sText.Append("Password: ****\n");
            sText.Append("DeviceID: " + DeviceID + "\n");
            sText.Append("IsMale: " + IsMale.ToString() + "\n");
            // Nothing from a base type is printed, since this class has no error fields.
            sText.Append("Birthday: " + Birthday);
            return sText.ToString();
        }
    }
}
