/*
 * Declares a region service contract for signing and encrypting a source file, decrypting it back,
 * looking up a check value by company and code, and storing and reading a CAItemEX; SignAndEncrypt
 * returns the CAItem list and content size that Decrypt takes as parameters.
 */
using TORVIVO.Framework;
using System.Collections.Generic;

namespace TORVIVO.ComnViewerV5.FenroNia
{
    /// <summary>
    /// 安全认证扩展
    /// </summary>
    public interface ISecurityExtensionForFenroNia : IRegionService
    {
        /// <summary>
        /// 签名加密
        /// </summary>
        List<CAItem> SignAndEncrypt(string sourceFile, string destEnc, out int DBDFileContentSize);

        /// <summary>
        /// 解密
        /// </summary>
        void Decrypt(string encFile, string zipFile, List<CAItem> CAItemEnc, int DBDFileContentSize);

        /// <summary>
        /// 根据标识号获取校验值
        /// </summary>
        string GetCheckNo(string company, string code);

        /// <summary>
        /// Stores a CAItemEX on the service; GetCAInfoEx is its read-side counterpart.
        /// </summary>
        void SetCAInfoEx(CAItemEX paras);

        CAItemEX GetCAInfoEx();
    }
}
