using System;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

using Common.Utility;


namespace Crossfire.GameDialog
{
    public class RecentServerInfo
    {
        private string _Password = "";
        private string _EncryptedPassword = "";

        [XmlAttribute]
        public string Host { get; set; } = String.Empty;

        [XmlAttribute]
        public int Port { get; set; }

        [XmlAttribute]
        [DefaultValue("")]
        public string UserName { get; set; } = String.Empty;

        [XmlAttribute]
        [DefaultValue(false)]
        public bool SavePassword { get; set; }

        /// <summary>
        /// Encryption happens only inside this setter and reads SavePassword and Host at that
        /// moment. Set both before Password. Changing either one afterwards does not re-encrypt.
        /// </summary>
        [XmlIgnore]
        [DefaultValue("")]
        public string Password
        {
            get { return _Password; }
            set
            {
                _Password = value;
                // Cleared first, so an early return or an encryption failure leaves nothing to
                // write.
                _EncryptedPassword = "";

                // Do we want to encrypt?
                if (!SavePassword) return;

                // Only if we have a valid password.
                if (string.IsNullOrWhiteSpace(_Password)) return;


                // Encrypt password
                byte[] passwordData, key, encryptedPasswordData;
                try
                {
                    passwordData = Encoding.UTF8.GetBytes(_Password);           // convert to byte array
                    // Host must match exactly at decryption time. If Host is changed after saving,
                    // Unprotect fails and the password comes back blank.
                    key = Encoding.UTF8.GetBytes(Host ?? Program.Name);      // Grabbing entropy from host name

                    // CurrentUser scope means another Windows account cannot decrypt this value.
                    // In that case the password loads as blank.
                    encryptedPasswordData = ProtectedData.Protect(passwordData, key, DataProtectionScope.CurrentUser);  // This allows our code to run for only our userid, so we don't have to worry about keeping an insanely safe key.
                }
                catch
                {
                    // If we can't encrypt, we don't save the password at all.
                    // Otherwise we might record a cleartext password somewhere, which would defeat the purpose completely.
                    return;
                }

                // Convert encrypted password to base64.  This guarantees no funky whitespace or XML-reserved characters.
                _EncryptedPassword = Convert.ToBase64String(encryptedPasswordData);

            }
        }


        /// <summary>
        /// XmlSerializer reads attributes before child elements, so Host is already set when this
        /// setter decrypts during load.
        /// </summary>
        [XmlElement("Password")]    // This is what will be written out to XML.
        [DefaultValue("")]          // Only affects serialization
        public string EncryptedPassword
        {
            get { return _EncryptedPassword; }
            set
            {
                _EncryptedPassword = value;
                // Cleared first, so a failed Base64 decode or Unprotect leaves Password as an
                // empty string, never stale text.
                _Password = "";

                // Only if password is not empty
                if (string.IsNullOrWhiteSpace(_EncryptedPassword))
                    return;


                // Decrypt

                byte[] encryptedPasswordData, key, passwordData;

                try
                {
                    encryptedPasswordData = Convert.FromBase64String(_EncryptedPassword);   // Convert back to encrypted data

                    // This must produce the same entropy bytes as the encrypting setter, including
                    // the Program.Name fallback when Host is null.
                    key = Encoding.UTF8.GetBytes(Host ?? Program.Name);
                    passwordData = ProtectedData.Unprotect(encryptedPasswordData, key, DataProtectionScope.CurrentUser);    // Decrypt, using the same key used to encrypt
                }
                catch
                {
                    // If we can't decrypt, just use a blank password.
                    // This would only happen if they replace the password with a manual edit, so whatever other problems they have cause us to refuse to decrypt will be _their_ problems,
                    // and not anything we can fix.
                    return;
                }

                _Password = Encoding.UTF8.GetString(passwordData);

            }
        }


        [XmlAttribute]
        [DefaultValue("")]
        public string Description { get; set; } = string.Empty;
    }
}
