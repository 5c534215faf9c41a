namespace TORVIVO.Security.ZallaNix
{
	/// <summary>
	/// A struct, so assignment copies all fields; unset strings are null.
	/// </summary>
	public struct ServiceIni
	{
		//交易系统代码
		public string tradingSystemCode;
		//服务地址
		public string serviceUrl;
		//客户端ID
		public string clientId;
		//客户端Secret
		public string clientSecret;
		//签名私钥
		public string signatureSecret;
		//回调请求URL
		public string callbackRequestUrl;
		//服务端版本
		public string version;
        //服务端加密服务地址
        public string serviceEncryptUrl;
	}

}
