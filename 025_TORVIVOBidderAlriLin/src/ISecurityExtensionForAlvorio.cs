using TORVIVO.Framework;

namespace TORVIVO.Bidder.AlriLin
{
    /// <summary>
    /// 可以对接江苏电子交易安全服务平台的扩展
    /// 安全扩展在进行签名、验签、加密解密的操作之前
    /// 必须初始化驱动检查是否安装安全驱动
    /// </summary>
    public interface ISecurityExtensionForAlvorio : IRegionService
    {
        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <param name="company">企业名称</param>
        /// <param name="code">文件名</param>
        /// <returns>验证码</returns>
        string GetCheckNo(string company, string code);

        /// <summary>
        /// 数据签名
        /// </summary>
        /// <param name="orgData">签名前数据</param>
        /// <returns>签名过的数据</returns>
        string SignData(string orgData);

        /// <summary>
        /// 对文件进行加密签名（与江苏的扩展组合）
        /// </summary>
        /// <param name="file">需要加密签名的文件</param>
        /// <returns>返回加密签名后文件的路径</returns>
        string SignFile_OnlyJS(string file);

        /// <summary>
        /// 使用招标人的加密公钥和投标人企业证书，对文件进行加密和签名，以及Hash验证
        /// </summary>
        /// <param name="ZipBidFile">需要加密的文件路径</param>
        /// <param name="zbEncryptPublicKey">招标人公钥信息</param>
        /// <param name="EncBase64File">加密后的文件路径</param>
        /// <param name="randHash">Hash验证值</param>
        /// <returns>加密后文件的Base64码字符串</returns>
        string EncryptFile_OnlyJS(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);

        /// <summary>
        /// 使用招标人的加密私钥和对应的企业证书数字信封,以及Hash验证
        /// </summary>
        /// <param name="EncBase64">加密的base64编码字符串</param>
        /// <param name="dest">解密后文件路径</param>
        /// <param name="Envelope">签名数字信封</param>
        /// <param name="RandomHash">Hash验证值</param>
        /// <param name="zbPublicEncryptKey">招标人公钥信息</param>
        void DecryptAndValidateFile_OnlyJS(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);

        /// <summary>
        /// 使用投标人自己加密公钥,加密文件(自己的扩展加签使用)
        /// </summary>
        /// <param name="zipfile">加密的文件</param>
        /// <param name="encfile">数字信封文件</param>
        /// <param name="randHash">Hash验证值</param>
        /// <returns>加密文件base64字符串</returns>
        string EncryptFile_OnlyJS_WithOutZBPK(string zipfile, out string encfile, out string randHash);

        /// <summary>
        /// 使用投标人私钥和数字信封,解密文件(自己的扩展加签使用)
        /// </summary>
        /// <param name="encfile">加密文件</param>
        /// <param name="dest">解密文件</param>
        /// <param name="envelope">数字信封</param>
        void DecryptAndValidateFile_OnlyJS_WithOutZBPK(string encfile, string dest, string envelope);

        /// <summary>
        /// 使用招标人的公钥对文件进行加密和签名
        /// </summary>
        /// <param name="zipfile">需要加密的文件</param>
        /// <param name="zbEncryptPublicKey">招标人公钥加密信息</param>
        /// <param name="encfile">加密后输出的文件路径</param>
        /// <param name="randHash">Hash验证值</param>
        /// <returns>加密后文件的Base64码字符串</returns>
        string EncryptFileOnlyBYZBPKey(string zipfile, string zbEncryptPublicKey, out string encfile, out string randHash);

        //没有在接口规范中定义初始化的方法 但是在扩展实现中需要对该方法实现
        //将该方法供报价文件和投标文件在加密前初始化服务
        /// <summary>
        /// 初始化服务
        /// </summary>
        void InitService();

        /// <summary>
        /// 关闭安全服务
        /// </summary>
        /// <param name="success">销端驱动</param>
        void Close(bool success);

    }
}
