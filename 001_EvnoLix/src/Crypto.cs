using System;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EvnoLix
{
    public sealed class Crypto
    {
        private static readonly string _auth_key = ba.bj.K();
        private static readonly string _iv = ba.bj.k();

        public static string AESEncrypt256(string plain_text)
        {
            try
            {
                RijndaelManaged rm = new RijndaelManaged();
                rm.KeySize = 256;
                rm.BlockSize = 128;
                rm.Mode = CipherMode.CBC;
                rm.Padding = PaddingMode.PKCS7;
                rm.Key = Encoding.UTF8.GetBytes(_auth_key);
                rm.IV = Encoding.UTF8.GetBytes(_iv);

                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, rm.CreateEncryptor(), CryptoStreamMode.Write, leaveOpen: true))
                    {
                        var buffer = Encoding.UTF8.GetBytes(plain_text);

                        cs.Write(buffer, 0, buffer.Length);
                    }
                    return ByteToHex(ms.ToArray());
                }
            }
            catch (Exception e)
            {
                Log.ERROR(ba.bj.I() + e.Message);
                return string.Empty;
            }
        }
        public static string AESDecrypt256(string hex_cipher)
        {
            try
            {
                RijndaelManaged rm = new RijndaelManaged();

                rm.KeySize = 256;
                rm.BlockSize = 128;
                rm.Mode = CipherMode.CBC;
                rm.Padding = PaddingMode.PKCS7;
                rm.Key = Encoding.UTF8.GetBytes(_auth_key);
                rm.IV = Encoding.UTF8.GetBytes(_iv);

                using(MemoryStream ms = new MemoryStream(ToByteArray(hex_cipher))) {
                    using(CryptoStream cs = new CryptoStream(ms, rm.CreateDecryptor(), CryptoStreamMode.Read, leaveOpen: true)) {
                        byte[] buffer = new byte[ms.Length];
                        cs.Read(buffer, 0, buffer.Length);

                        return Encoding.UTF8.GetString(buffer).TrimEnd('\0');
                    }
                }

            }
            catch (Exception e)
            {
                Log.ERROR(ba.bj.i() + e.Message);  
                return string.Empty;
            }
        }
        public static string Base64Encoding(string value)
        {
            try
            {
                if (string.IsNullOrEmpty(value))
                {
                    return string.Empty;
                }

                return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
            }
            catch (Exception e)
            {
                Log.ERROR(ba.bj.J() + e.Message);
                return string.Empty;
            }
        }
        public static string Base64Decoding(string base64EncodeText)
        {
            try
            {
                if (string.IsNullOrEmpty(base64EncodeText))
                {
                    return string.Empty;
                }

                byte[] decodedbytes = Convert.FromBase64String(base64EncodeText);

                return Encoding.UTF8.GetString(decodedbytes);
            }
            catch (Exception e)
            {
                Log.ERROR(ba.bj.j() + e.Message);
                return string.Empty;
            }
        }
        private static byte[] ToByteArray(String hexString)
        {
            try
            {
                byte[] byArray = new byte[hexString.Length / 2];
                for (int i = 0; i < hexString.Length; i += 2)
                {
                    byArray[i / 2] = Convert.ToByte(hexString.Substring(i, 2), 16);
                }

                return byArray;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        private static string ByteToHex(byte[] byArray)
        {
            return string.Join(ba.bj.d(), byArray.Select(by => by.ToString(ba.bj.aJ()).ToLower()));
        }
    }

}
