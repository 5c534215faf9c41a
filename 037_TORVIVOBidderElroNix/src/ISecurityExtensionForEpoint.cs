using TORVIVO.Framework;

namespace TORVIVO.Bidder.ElroNix
{
    //重定义GEB中的安全操作接口
    public interface ISecurityExtensionForEpoint:IRegionService
    {
        //安全方式封装文件
        string EncryptFile(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);

        //解封装文件
        void DecryptAndValidateFile(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);

        /// <summary>
        /// 读锁号
        /// </summary>
        /// <param name="company">项目区划</param>
        /// <param name="code">CA编码</param>
        /// <returns>锁号</returns>
        string GetCheckNo(string company, string code);
    }
}
