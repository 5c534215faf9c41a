/*
 * Declares the operations of a security service: encrypting a file into Base64 data and a hash
 * through out parameters, decrypting and validating that data, signing data or files, producing
 * check numbers, and starting and closing the service. The _OnlyJS members share their signatures
 * with the plain ones.
 */
#region 命名空间引用 using





using TORVIVO.Framework;
using System.Security;

using Microsoft.Win32;




#endregion

namespace TORVIVO.Bidder.GaldeTra
{
    /// <summary>
    /// 此类为安全扩展类。
    /// </summary>
    public interface ISecurityExtensionForEpoint : IRegionService
    {
        /// <summary>
        /// 文件加密。
        /// </summary>
        /// <param name="ZipBidFile">要加密的文件。</param>
        /// <param name="zbEncryptPublicKey">用于加密生成下载令牌的投标授权书公证公钥。</param>
        /// <param name="EncBase64File">加密后数据。</param>
        /// <param name="randHash">请求下载令牌Base64。</param>
        /// <returns>返回值为空时表示成功，其他值则是加密时的相应错误信息，业务上给予相应提示。</returns>
        string EncryptFile(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);

        /// <summary>
        /// Takes the Base64 data and hash that EncryptFile hands back through its out parameters;
        /// it returns nothing, so unlike EncryptFile it gives no error string.
        /// </summary>
        void DecryptAndValidateFile(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);
        string GetCheckNo(string company, string code);
        string SignData(string orgData);
        string SignFile_OnlyJS(string file);
        /// <summary>
        /// Has the same signature as EncryptFile, so a caller can switch between them without
        /// changing arguments.
        /// </summary>
        string EncryptFile_OnlyJS(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);
        void DecryptAndValidateFile_OnlyJS(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);
       

        /// <summary>
        /// 初始化加密服务。
        /// </summary>
        void InitService();

        /// <summary>
        /// 关闭加密器。
        /// </summary>
        /// <param name="success">此次操作是否录入成功，如果取消或录入失败则为false。</param>
        void Close(bool success);
    }
}
