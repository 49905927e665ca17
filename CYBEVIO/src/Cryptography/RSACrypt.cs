/*
 * Performs RSA encryption, decryption, signing and verification with one 2048-bit
 * RSACryptoServiceProvider per instance, taking keys as XML strings. Every operation first loads
 * its key with FromXmlString, replacing whatever key the provider held, so the key state is
 * whatever the last call loaded. Text becomes bytes as UTF-16, and ciphertext and signatures
 * travel as Base64. The single-argument EncryptData and DecryptData use the RSAKeyStruct passed to
 * the constructor. RetreivePrivateKey joins two strings and decrypts the result with
 * TripleDESCrypt.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace CYBEVIO.Cryptography
{
    /// <summary>
    /// Structure for storing the private and public key pair
    /// </summary>
    public struct RSAKeyStruct
    {
        /// <summary>
        /// Both fields are null in a default struct, which the single-argument methods treat as
        /// having no key.
        /// </summary>
        public string privateKey;
        public string publicKey;
        public RSAKeyStruct(string privateKey, string publicKey)
        {
            this.privateKey = privateKey;
            this.publicKey = publicKey;
        }
    }
    /// <summary>
    /// Structure for storing the Extended Rsa Key Sturct.
    /// </summary>
    public struct ExRSAKeyStruct
    {
        public string privateKey1;
        public string privateKey2;
        public string publicKey;
        public ExRSAKeyStruct(string privateKey1, string privateKey2, string publicKey)
        {
            this.privateKey1 = privateKey1;
            this.privateKey2 = privateKey2;
            this.publicKey = publicKey;
        }
    }
    /// <summary>
    /// Class used for performing RSA cryptography.
    /// </summary>
    public class RSACrypt
    {
        /// <summary>
        /// Left at its default, with both keys null, when the parameterless constructor is used.
        /// EncryptData(string) and DecryptData(string) then return null.
        /// </summary>
        private RSAKeyStruct keyPair;
        private RSACryptoServiceProvider RSAEncryptor = null;

        public RSACrypt()
        {
            // The 2048-bit size applies to a key the provider would generate itself. Every method
            // here loads a key with FromXmlString first, which replaces that key.
            RSAEncryptor = new RSACryptoServiceProvider(2048);
        }

        /// <summary>
        /// Uses the given key pair for EncryptData(string) and DecryptData(string).
        /// </summary>
        public RSACrypt(RSAKeyStruct keyPair) : this()
        {
            this.keyPair = keyPair;
        }

        /// <summary>
        /// Retrieves the Private Key 
        /// </summary>
        public string RetreivePrivateKey(string privateKey1, string privateKey2, string tripleDESKey)
        {
            try
            {
                // TripleDESCrypt derives its key from the passphrase. The two parts are simply
                // concatenated before Base64 decoding, so the split point can fall anywhere in the
                // string.
                TripleDESCrypt tripleDes = new TripleDESCrypt(tripleDESKey);
                // DecryptTripleDES returns null instead of throwing on bad input, so a wrong
                // passphrase or malformed parts usually comes back as null rather than as the
                // exception below.
                return tripleDes.DecryptTripleDES(privateKey1 + privateKey2);
            }
            catch (Exception e)
            {
                // The new exception's message is the full text of the original, stack trace
                // included.
                throw new ApplicationException(e.ToString());
            }
        }

        /// <summary>
        /// Encrypts Data using the RSA public key
        /// </summary>
        public string EncryptData(string dataToEncrypt)
        {
            // A null public key gives null. An empty key or empty data falls through to the
            // exception below, and null data throws NullReferenceException when Length is read.
            if (keyPair.publicKey == null)
            {
                return null;
            }
            if ((dataToEncrypt.Length > 0) && (keyPair.publicKey.Length > 0))
            {
                RSAEncryptor.FromXmlString(keyPair.publicKey);
                // Passing false selects PKCS#1 v1.5 padding, which with a 2048-bit key allows at
                // most 245 input bytes. Since each UTF-16 character takes two bytes, that is 122
                // characters, and longer text throws CryptographicException.
                return (Convert.ToBase64String(RSAEncryptor.Encrypt(TextToByteArray(dataToEncrypt), false)));
            }
            throw new Exception("Empty String exception");
        }


        /// <summary>
        /// Encrypts Data using the RSA public key
        /// </summary>
        public string EncryptData(string dataToEncrypt, string CryptoKey)
        {
            if ((dataToEncrypt.Length > 0) && (CryptoKey.Length > 0))
            {
                // Loads the caller's key for this call only. The stored keyPair is not changed,
                // though the provider now holds this key.
                RSAEncryptor.FromXmlString(CryptoKey);
                return (Convert.ToBase64String(RSAEncryptor.Encrypt(TextToByteArray(dataToEncrypt), false)));
            }
            throw new Exception("Empty String exception");
        }

        /// <summary>
        /// Decrypts the encrypted Data using the RSA private key
        /// </summary>
        /// <returns>Decrypted Data</returns>
        public string DecryptData(string dataToDecrypt)
        {
            if (keyPair.privateKey == null)
            {
                return null;
            }
            if ((dataToDecrypt.Length > 0) && (keyPair.privateKey.Length > 0))
            {
                RSAEncryptor.FromXmlString(keyPair.privateKey);
                // The key XML must include the private parameters, or Decrypt throws. The
                // plaintext bytes are read back as UTF-16, matching EncryptData.
                return ByteArrayToText(RSAEncryptor.Decrypt(Convert.FromBase64String(dataToDecrypt), false));
            }
            throw new Exception("Empty String exception");
        }


        /// <summary>
        /// Decrypts the encrypted Data using the RSA private key
        /// </summary>
        /// <returns>Decrypted Data</returns>
        public string DecryptData(string dataToDecrypt, string CryptoKey)
        {

            if ((dataToDecrypt.Length > 0) && (CryptoKey.Length > 0))
            {
                RSAEncryptor.FromXmlString(CryptoKey);
                return ByteArrayToText(RSAEncryptor.Decrypt(Convert.FromBase64String(dataToDecrypt), false));
            }
            throw new Exception("Empty String exception");
        }
        /// <summary>
        /// Signs data using the private key
        /// </summary>
        /// <returns>The signed data</returns>
        public string SignData(string dataToSign, string privateKey)
        {
            try
            {
                if (dataToSign.Length > 0)
                {
                    RSAEncryptor.FromXmlString(privateKey);
                    // Signs the SHA-1 digest of the text's UTF-16 bytes, so verification must hash
                    // exactly the same bytes.
                    byte[] binarySignedData = RSAEncryptor.SignData(TextToByteArray(dataToSign), new SHA1CryptoServiceProvider());
                    // Appends the Base64 signature to the original text between <RS> and </RS>,
                    // the layout VerifyData(string, string) parses. For example, abc becomes
                    // abc<RS>…</RS>.
                    return dataToSign + "<RS>" + Convert.ToBase64String(binarySignedData) + "</RS>";
                }
                throw new Exception("Empty String exception");
            }
            catch (NullReferenceException)
            {
                // Only a null dataToSign lands here. The empty-data exception and key errors from
                // FromXmlString pass through unchanged.
                throw new Exception("Data sent is Invalid");
            }
        }

        /// <summary>
        /// Signs data using the private key
        /// </summary>
        /// <returns>The signature</returns>
        public byte[] SignData(byte[] dataToSign, string privateKey)
        {
            try
            {
                if (dataToSign.Length > 0)
                {
                    RSAEncryptor.FromXmlString(privateKey);
                    // Returns the raw signature bytes, which are 256 bytes for a 2048-bit key.
                    return RSAEncryptor.SignData(dataToSign, new SHA1CryptoServiceProvider());
                }
                throw new Exception("Empty String exception");
            }
            catch (NullReferenceException)
            {
                throw new Exception("Data sent is Invalid");
            }
        }
        /// <summary>
        /// Verifies whether the data has been tampered using the Public key
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if the signature matches the data; otherwise, <c>false</c>.
        /// </returns>
        public bool VerifyData(byte[] dataToVerify, byte[] signedData, string publicKey)
        {
            try
            {
                // Both arrays must be non-empty. A null one reaches the NullReferenceException
                // handler.
                if ((dataToVerify.Length > 0) && signedData.Length > 0)
                {
                    RSAEncryptor.FromXmlString(publicKey);
                    // A signature that does not match yields false rather than an exception.
                    return RSAEncryptor.VerifyData(dataToVerify, new SHA1CryptoServiceProvider(), signedData);
                }
                throw new Exception("Empty String exception");
            }
            catch (NullReferenceException)
            {
                throw new Exception("Data sent is Invalid");
            }
        }


        /// <summary>
        /// Verifies whether the data has been tampered using the Public key
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if the signature matches the data; otherwise, <c>false</c>.
        /// </returns>
        public bool VerifyData(string dataToVerify, string publicKey)
        {
            try
            {
                if (dataToVerify.Length > 0)
                {
                    RSAEncryptor.FromXmlString(publicKey);
                    // Adding 4 skips the four characters of <RS>. For abc<RS>QUJD</RS>, startIndex
                    // is 7 and endIndex is 11, so the Base64 part is QUJD. A missing or misplaced
                    // marker makes one of the Substring calls throw ArgumentOutOfRangeException,
                    // which the handler below turns into false.
                    int startIndex = dataToVerify.IndexOf("<RS>") + 4;
                    int endIndex = dataToVerify.IndexOf("</RS>");
                    byte[] signedData = Convert.FromBase64String(dataToVerify.Substring(startIndex, endIndex - startIndex));
                    // The signed text is everything before the first <RS>, re-encoded as UTF-16 to
                    // match SignData(string, string).
                    return RSAEncryptor.VerifyData(TextToByteArray(dataToVerify.Substring(0, dataToVerify.IndexOf("<RS>"))), new SHA1CryptoServiceProvider(), signedData);
                }
                throw new Exception("Empty String exception");
            }
            catch (NullReferenceException)
            {
                throw new Exception("Data sent is Invalid");
            }
            catch (ArgumentOutOfRangeException)
            {
                // No signature markers, or in the wrong order.
                return false;
            }
            catch (FormatException)
            {
                // The signature between the markers is not Base64.
                return false;
            }
        }




        /// <summary>
        /// Converts string to byte array
        /// </summary>
        private byte[] TextToByteArray(string aText)
        {
            // Empty text throws instead of giving an empty array, so every path through these
            // helpers rejects empty input.
            if (aText.Length > 0)
            {
                return Encoding.Unicode.GetBytes(aText);
            }
            throw new Exception("Empty String Exception");
        }

        private string ByteArrayToText(byte[] aByte)
        {
            if (aByte.Length > 0)
            {
                // Decodes as UTF-16 little-endian, the reverse of TextToByteArray.
                return Encoding.Unicode.GetString(aByte);
            }
            throw new Exception("Empty String Exception");
        }
    }
}
