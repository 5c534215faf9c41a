using System;
using System.Collections.Generic;
using System.Reflection;
using TORVIVO.Framework;

namespace TORVIVO.Security.Common
{
    /// <summary>
    /// Base class of the CA-key drivers 050, 052 and 053. The host calls an ISecurityMult driver's file jobs by the
    /// names Sign / SignAndEncrypt / Decrypt (GIssuance.SecurityMult); a driver that names them SignFile (050, 052),
    /// SignAndEncryptFile / DecryptFile (050) gets them here. (053 answers them from its multi-CA class, since its
    /// single-CA class answers SignFile with one signature.)
    /// </summary>
    public abstract class G8BaseSecurityService
    {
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
