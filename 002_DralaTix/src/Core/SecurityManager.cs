/*
 * Builds a string from a player's id, game, rank score and a server-issued salt, and returns its
 * SHA-512 digest. HashPlayerPrefs stores the inputs in fields, then fires SetSaltTokenEvent and
 * SetHashingEvent. The listeners on those events can call SetSaltToken, the AddXToBuffer methods
 * and EncryptStringBuffer, which read those fields and append to the shared stringBuffer. The
 * order in which listeners append decides the text that is hashed.
 */
using BrainPacket.Mid;
using BrainPacket.ToClient.Login;
using BrainPacket.ToServer.Login;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

namespace DralaTix.Core
{
    public class SecurityManager : MonoBehaviour
    {
        public string SaltToken;

        public string PublicEncryptionKey;

        public UnityEvent SetHashingEvent;

        public UnityEvent SetSaltTokenEvent;

        private string id;

        private string accessToken;

        private GameEnum gameEnum;

        private int rankscore;

        private string stringBuffer;

        public string HashPlayerPrefs(string id, GameEnum gameEnum, int rankscore, string accessToken)
        {
            // The buffer is cleared first because every Add method appends, and leftover text from
            // an earlier call would change the digest.
            this.stringBuffer = string.Empty;
            this.id = id;
            this.gameEnum = gameEnum;
            this.rankscore = rankscore;
            this.accessToken = accessToken;
            // SetSaltToken starts the salt request as a coroutine, and its callback sets SaltToken
            // whenever the reply is handled.
            if (accessToken != string.Empty)
            {
                this.SetSaltTokenEvent.Invoke();
            }
            this.SetHashingEvent.Invoke();
            // An empty salt, including one cleared by a failed salt request, returns an empty
            // string instead of a digest.
            if (this.SaltToken == string.Empty)
            {
                return string.Empty;
            }
            string result;
            using (SHA512 sHA = SHA512.Create())
            {
                byte[] bytes = BrainPacket.Mid.Misc.GetBytes(this.stringBuffer);
                // The 64-byte digest is returned as an ASCII-decoded string.
                result = Encoding.ASCII.GetString(sHA.ComputeHash(bytes));
            }
            return result;
        }

        public void AddScoreToBuffer()
        {
            // Appends rankscore as decimal text, so 1250 adds "1250".
            this.stringBuffer += this.rankscore;
        }

        public void AddGameEnumToBuffer()
        {
            this.stringBuffer += this.gameEnum;
        }

        public void AddIDToBuffer()
        {
            this.stringBuffer += this.id;
        }

        public void AddSaltToBuffer()
        {
            this.stringBuffer += this.SaltToken;
        }

        public void SetSaltToken()
        {
            // ulong.Parse throws unless id is a decimal number that fits in an unsigned 64-bit
            // value, so HashPlayerPrefs must have stored a numeric id first.
            string s = JsonConvert.SerializeObject(new BrainPacket.ToServer.Login.GetSaltToken(ulong.Parse(this.id), this.accessToken));
            CoreManager.Inst.NetMGR.StartCoroutine(CoreManager.Inst.NetMGR.CallWebservice("login/getsalt", s, delegate (bool success, string jsonData)
            {
                if (success)
                {
                    BrainPacket.ToClient.Login.GetSaltToken getSaltToken = JsonConvert.DeserializeObject<BrainPacket.ToClient.Login.GetSaltToken>(jsonData);
                    this.SaltToken = getSaltToken.SaltToken;
                }
                else
                {
                    // A failed call clears the salt, which makes a later HashPlayerPrefs return an
                    // empty string.
                    this.SaltToken = string.Empty;
                }
            }));
        }

        public void EncryptStringBuffer()
        {
            // Loads the public key from its XML form and OAEP-encrypts the ASCII bytes of the
            // buffer, then appends the ciphertext as text, so the buffer holds the plaintext
            // followed by its encryption. RSA limits the plaintext to the key size minus the OAEP
            // overhead, so an overly long buffer makes Encrypt throw.
            using (RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider())
            {
                rSACryptoServiceProvider.FromXmlString(this.PublicEncryptionKey);
                try
                {
                    byte[] bytes = Encoding.ASCII.GetBytes(this.stringBuffer);
                    byte[] bytes2 = rSACryptoServiceProvider.Encrypt(bytes, true);
                    string text = BrainPacket.Mid.Misc.GetString(bytes2);
                    this.stringBuffer += text;
                }
                finally
                {
                    // Stops the loaded key from being kept in the machine's key container once the
                    // provider is disposed.
                    rSACryptoServiceProvider.PersistKeyInCsp = false;
                }
            }
        }
    }
}
