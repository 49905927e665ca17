/*
 * Encrypts and decrypts with Triple DES in ECB mode using a 16-byte key. The key is either given
 * directly or derived as the MD5 hash of a passphrase's UTF-16 bytes. The byte-array methods do
 * the cipher work. The string methods wrap them with Base64 and a text encoding and turn any
 * failure into null. With no key set, the byte methods return null.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace CYBEVIO.Cryptography
{
    public class TripleDESCrypt
    {
        private byte[] cryptKey;

        public TripleDESCrypt()
        {
            cryptKey = null;
        }


        public TripleDESCrypt(string EncryptionKey)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // MD5 output is always 16 bytes, the same length the byte constructor and the Key
            // setter insist on.
            cryptKey = md5.ComputeHash(System.Text.Encoding.Unicode.GetBytes(EncryptionKey));
            md5.Clear();
        }


        public TripleDESCrypt(byte[] EncryptionKey)
        {
            if (EncryptionKey.Length != 16)
            {
                throw new Exception("Key size must be 16");
            }
            cryptKey = EncryptionKey;
        }

        public byte[] Key
        {
            set
            {
                // Any length other than 16 is rejected, including 24 bytes.
                if (value.Length != 16)
                {
                    throw new Exception("Key size must be 16");
                }
                cryptKey = value;
            }
        }

        public byte[] EncryptTripleDESToByte(byte[] buffer)
        {
            if (cryptKey == null)
            {
                return null;
            }
            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            tripleDES.Key = cryptKey;
            // ECB uses no IV, and the provider's default PKCS7 padding rounds the output up to the
            // next 8-byte block. For example, 10 bytes become 16, and 16 become 24.
            tripleDES.Mode = CipherMode.ECB;
            ICryptoTransform transform = tripleDES.CreateEncryptor();
            return transform.TransformFinalBlock(buffer, 0, buffer.Length);
        }


        public string EncryptTripleDES(string normalText)
        {
            try
            {
                // Encoding.Default is the system code page, so decryption must run under the same
                // code page to give back the same text.
                byte[] source = System.Text.Encoding.Default.GetBytes(normalText);
                return EncryptTripleDES(source);
            }
            catch
            {
                return null;
            }
        }


        public string EncryptTripleDES(byte[] buffer)
        {
            try
            {
                // A null result from EncryptTripleDESToByte makes ToBase64String throw, and that
                // is returned as null.
                return Convert.ToBase64String(EncryptTripleDESToByte(buffer));
            }
            catch
            {
                return null;
            }
        }

        public string DecryptTripleDES(string encryptedText)
        {
            try
            {
                return System.Text.Encoding.Default.GetString(DecryptTripleDESToByte(encryptedText));
            }
            catch (Exception)
            {
                return null;
            }
        }

        public byte[] DecryptTripleDESToByte(string encryptedText)
        {
            try
            {
                // Invalid Base64 throws FormatException here, which yields null.
                byte[] buffer = Convert.FromBase64String(encryptedText);
                return DecryptTripleDESToByte(buffer);
            }
            catch
            {
                return null;
            }
        }

        public byte[] DecryptTripleDESToByte(byte[] buffer)
        {
            if (cryptKey == null)
            {
                return null;
            }
            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            tripleDES.Key = cryptKey;
            tripleDES.Mode = CipherMode.ECB;
            ICryptoTransform transform = tripleDES.CreateDecryptor();
            // A wrong key or corrupted data usually fails the padding check and throws. This
            // overload lets that through, while the string-taking ones return null.
            return transform.TransformFinalBlock(buffer, 0, buffer.Length);
        }
    }
}
