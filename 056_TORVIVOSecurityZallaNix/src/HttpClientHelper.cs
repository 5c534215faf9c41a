using Newtonsoft.Json;
using System.Net.Http;


namespace TORVIVO.Security.ZallaNix
{
    /// <summary>
    /// 统一请求API接口返回值类
    /// </summary>
    public class AppFileResModel
    {
        /// <summary>
        /// 证书公钥
        /// </summary>
        public string cert { get; set; }
        /// <summary>
        /// 证书公钥唯一标识
        /// </summary>
        public string certSn { get; set; }
        /// <summary>
        /// 返回结果集
        /// </summary>
        public string ext { get; set; }
        /// <summary>
        /// appKey唯一标识
        /// </summary>
        public string appKeyId { get; set; }
        /// <summary>
        /// 32位AES加密key（加密私钥）
        /// </summary>
        public string cipherKey { get; set; }
        /// <summary>
        /// 16位AES加密key
        /// </summary>
        public string sessionKey { get; set; }
    }

    /// <summary>
    /// 加密方法输入类参数
    /// </summary>
    public class AppFileEncDataModel
    {
        /// <summary>
        /// 32位AES加密key（加密私钥）
        /// </summary>
        public string cipherKey { get; set; }

    }



    /// <summary>
    /// 统一请求API接口返回值类
    /// </summary>
    internal class AppResModel<T>
    {

        /// <summary>
        /// 返回码200成功,500失败
        /// </summary>
        public string code { get; set; } = "500";
        /// <summary>
        /// 返回结果集
        /// </summary>
        public T data { get; set; }

        /// <summary>
        /// 提示文字
        /// </summary>
        public string msg { get; set; }
    }



}
