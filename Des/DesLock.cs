/*
 * Encrypts and decrypts strings with DES, turning UTF-8 text into Base64 ciphertext and back. Both
 * methods use one key and IV fixed in the constructor, so a string encrypted here decrypts only
 * with an instance built from the same two inputs. A separate helper builds random letter strings.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Des
{
    /// <summary>
    /// DesLock 算法加密通讯
    ///   备注：加密的结果是base64编码的，可以直接在网络上传输~！
    /// </summary>
    public class DesLock
    {
        //向量iv
        private byte[] rgbIV;
        //密钥
        private byte[] rgbKey;
 
        //传入的密码
        private string key;

        private string encryptKey;

        public DesLock(string key1,string key2)
        {
            key=   key1;
            encryptKey = key2;
            // Only the first 8 characters of each argument are used, so each must be at least 8
            // characters long; ASCII characters give the 8 bytes DES needs for the IV and the key.
            rgbIV = Encoding.UTF8.GetBytes(key.Substring(0, 8));
            rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8)); 
        }

        /// <summary>
        /// 用DES加密方式对字符串加密
        /// </summary>
        public string EncryptDES(string encryptString)
        {
            string result;
			try{
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cst = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), //直接用密码字符串作为向量
                CryptoStreamMode.Write);
            cst.Write(inputByteArray, 0, inputByteArray.Length);
            // Writes the padded final block; without it the last partial block would be missing
            // from the stream.
            cst.FlushFinalBlock();



            result = Convert.ToBase64String(mStream.ToArray());

			}catch{
			//加密失败时返回null, 不把明文当作密文返回
			result=null;
			}
			return result;
        }

        /// <summary>
        /// 用DES加密方式对字符串解密
        /// </summary>
        /// <returns></returns>
        public string DecryptDES(string decryptString)
        {
            // Unlike encryption, failures here are not caught: bad Base64, a wrong key or IV, or
            // bad padding throw to the caller.
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cst = new CryptoStream(mStream, dCSP.CreateDecryptor(rgbKey, rgbIV), //使用密码作为向量
                CryptoStreamMode.Write);
            cst.Write(inputByteArray, 0, inputByteArray.Length);
            cst.FlushFinalBlock();
              
            return Encoding.UTF8.GetString(mStream.ToArray());
           
        }

      


        /// <summary>
        /// 随即生成字符串
        /// </summary>
        /// <param name="len">长度</param>
        /// <returns></returns>
        public string Randstr(int len)
        {
            string temp = "";
            Random rd = new Random();
            for (int i = 0; i < len; i++)
            {
                // Next(26) yields 0 to 25, one index per entry of the array, which mixes upper and
                // lower case letters.
                int num = rd.Next(26);//生成的数字在0-25
                //生成的数字对应的地方就是临时字符
                char[] array = new char[] {'a','b','c','D','e','f','g','h','i','j','K','L','m','N','O','p','Q','R','s','t','u','v','W','X','Y','Z'};
                    
                char letter = array[num];
                
                //连接字符，将生成的数赋给临时字符串
                temp += Convert.ToString(letter);

            }

            // A len of 0 or less returns an empty string.
            return temp;
        }


    }
}
