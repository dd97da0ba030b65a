using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace QuadaVia.SecondChance.Arsenal
{
    public enum CryptoTypes
    {
        Rijndael,
        TripleDES
    }

    /// <summary>
    /// Symmetric encryption of settings text. The output is base64 of a fresh IV followed by the
    /// cipher text, so it is plain ASCII and never contains '%'.
    /// </summary>
    public class Crypto
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("QuadaVia.SecondChance.Arsenal");
        private const string Passphrase = "SecondChance settings";

        private readonly CryptoTypes _type;

        public Crypto(CryptoTypes type)
        {
            this._type = type;
        }

        public string Encrypt(string plainText)
        {
            using (SymmetricAlgorithm algorithm = this.CreateAlgorithm())
            using (MemoryStream output = new MemoryStream())
            {
                algorithm.GenerateIV();
                output.Write(algorithm.IV, 0, algorithm.IV.Length);
                using (CryptoStream stream = new CryptoStream(output, algorithm.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(plainText);
                    stream.Write(data, 0, data.Length);
                }

                return Convert.ToBase64String(output.ToArray());
            }
        }

        public string Decrypt(string cipherText)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            using (SymmetricAlgorithm algorithm = this.CreateAlgorithm())
            {
                byte[] iv = new byte[algorithm.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                algorithm.IV = iv;
                using (ICryptoTransform decryptor = algorithm.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private SymmetricAlgorithm CreateAlgorithm()
        {
            SymmetricAlgorithm algorithm = this._type == CryptoTypes.TripleDES
                ? (SymmetricAlgorithm)TripleDES.Create()
                : new RijndaelManaged();
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(Passphrase, Salt, 1000))
            {
                algorithm.Key = derive.GetBytes(algorithm.KeySize / 8);
            }

            return algorithm;
        }
    }
}
