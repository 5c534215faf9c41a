using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using TORVIVO.Framework;

namespace TORVIVO.Security.Common
{
    /// <summary>
    /// Base class of the CA-key drivers 050, 052 and 053 (and the Epoint driver stand-in). The host calls an
    /// ISecurityMult driver's file jobs by the names Sign / SignAndEncrypt / Decrypt (GIssuance.SecurityMult); a driver
    /// that names them SignFile (050, 052), SignAndEncryptFile / DecryptFile (050) gets them here. (053 answers them
    /// from its multi-CA class, since its single-CA class answers SignFile with one signature.) With it each driver
    /// publishes the bidders' ISecurityOperateplat too: the SM4 of their queries to the user centre (order and
    /// membership records).
    /// </summary>
    public abstract class G8BaseSecurityService
    {
        /// <summary>The SM4 key agreed with the user centre (SM4-CBC, PKCS#7, the key text is key and IV).</summary>
        private const string OperateplatKey = "G8GebOrder@2020!";

        /// <summary>The text SM4-encrypted for the user centre, as Base64.</summary>
        public string SM4EncryptString(string text)
        {
            return Convert.ToBase64String(EncryptionSM4.Process(true, OperateplatKey, Encoding.UTF8.GetBytes(text ?? "")));
        }

        /// <summary>The text of the user centre's Base64 SM4 ciphertext.</summary>
        public string SM4DecryptString(string text)
        {
            return Encoding.UTF8.GetString(EncryptionSM4.Process(false, OperateplatKey, Convert.FromBase64String(text ?? "")));
        }

        /// <summary>
        /// ISecurity's initialisation for a driver whose own InitService returns nothing (053): the host calls the
        /// driver's method by name, which does the work; called through the interface it reports ready.
        /// </summary>
        public bool InitService()
        {
            return true;
        }

        public List<CAItem> Sign(string file)
        {
            return (List<CAItem>)Own("SignFile", typeof(string)).Invoke(this, new object[] { file });
        }

        public List<CAItem> SignAndEncrypt(string source, string dest, out int size)
        {
            var args = new object[] { source, dest, 0 };
            var result = (List<CAItem>)Own("SignAndEncryptFile", typeof(string), typeof(string), typeof(int).MakeByRefType()).Invoke(this, args);
            size = (int)args[2];
            return result;
        }

        public void Decrypt(string source, string dest, List<CAItem> items, int size)
        {
            Own("DecryptFile", typeof(string), typeof(string), typeof(List<CAItem>), typeof(int)).Invoke(this, new object[] { source, dest, items, size });
        }

        private MethodInfo Own(string name, params Type[] types)
        {
            var method = GetType().GetMethod(name, types);
            if (method == null) throw new NotSupportedException($"{GetType().FullName}未提供{name}");
            return method;
        }
    }
}
