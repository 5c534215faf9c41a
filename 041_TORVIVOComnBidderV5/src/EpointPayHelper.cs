/*
 * Asks the payment platform whether the current tender file is paid, and records a paid order with
 * the operations platform. CheckAndPayOrder fills a request from the tender file identifier,
 * security-service values with an MD5 signature, the CA type and the section number. It posts the
 * request as plain-text JSON to getOrderStatus under 中金地址 and checks the reply in stages. A paid
 * reply goes to RecordIssuancePayOrderToPlatform, which repeats the request fields plus payment
 * details in an SM4-encrypted post to the user-system interface. An unpaid reply hands the
 * returned payment URL to the system shell. The nested classes are the wire formats for both
 * exchanges.
 */
using TORVIVO.Framework;
using Microsoft.Win32;
using RestSharp;
using System;

namespace TORVIVO.ComnBidderV5 {
    /// <summary>
    /// Instances hold no state; each CheckAndPayOrder call builds its own request and client.
    /// </summary>
    public class EpointPayHelper {
        #region 支付检查 仅金堆对接调用
        /// <summary>
        /// 中金支付检查
        /// </summary>
        /// <returns></returns>
        public bool CheckAndPayOrder() {
            var payparam= new getOrderStatusParam();
            payparam.UseZBFileGuid = DataModel<DModel>.Current.招标文件标识;
            payparam.OrgData = GIssuance.Security.Service.GetCASerial();
            payparam.SignCert = GIssuance.Security.Service.GetPublicSignKey();
            // SignData is computed from OrgData, so OrgData must be set first. The same values are
            // later copied into the order record.
            payparam.SignData = GIssuance.Security.Service.SignMD5(payparam.OrgData);
            payparam.CAType = StructureModel<GModel>.Current.新点CA类型;
            payparam.BiaoDuanNo = DataModel<DModel>.Current.标段编号;
            //从组件中取中金支付地址
            string url = string.Format("{0}/rest/webservice/getOrderStatus", StructureModel<GModel>.Current.中金地址.TrimEnd('/'));
            var client = new RestClient(url);
            // A value of -1 lets the request wait without a time limit.
            client.Timeout = -1;
            
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "text/plain");
            request.AddHeader("Accept", "*/*");
            // The serialized JSON goes out as a text/plain body, matching the Content-Type header
            // set above.
            request.AddParameter("text/plain", JsonHelper.SerializeObject(payparam), ParameterType.RequestBody);
            ///开始调用请求并取返回Content json字符串
            if (ServiceManager.IsDebug)
                ServiceManager.LogDebug(string.Format("{0}Payed发送：{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), JsonHelper.SerializeObject(payparam)));
            // A failed request leaves Content empty and so ends in the "no valid data" exception
            // below.
            var _payresult = client.Execute(request);
            if (ServiceManager.IsDebug)
                ServiceManager.LogDebug(string.Format("{0}Payed接收：{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _payresult.Content));
            //处理返回json数组
            if (string.IsNullOrEmpty(_payresult.Content))
                throw new Exception("支付平台未返回有效数据");
            getOrderStatusResult result = null;
            // A parse failure is logged and replaced by one protocol-format exception, so callers
            // see the same message for any malformed reply.
            try {
                result= JsonHelper.DeserializeObject<getOrderStatusResult>(_payresult.Content);
            }catch(Exception _ex) {
                ServiceManager.LogError(_ex);
                throw new Exception("支付平台返回错误的协议格式");
            }
            //这里对返回值进行判断
            //===处理返回结果 返回结果检查===============
            if (result == null || result.status == null) throw new Exception("支付平台返回错误的协议格式");
            // The checks run in order: missing status, then a code other than 1 (its text is shown
            // to the user), then a missing custom block. Only after all three is iszhifu read.
            if (result.status.code != 1) 
                throw new Exception($"支付平台：{result.status.text}");
            if (result.custom == null) throw new Exception("支付平台返回协议支付数据为空");
            // An iszhifu of 1 records the order and returns true. A failure while recording is
            // logged inside the recorder and does not change the result.
            if (result.custom.iszhifu == 1) {
                //记录中金订单
                RecordIssuancePayOrderToPlatform(EpointPayHelper.EProjectRecordFuncSort.Create,EpointPayHelper.EAuthsort.中金支付,payparam,result.custom);
                return true;
            } else {
                //如果支付是0 那么调用浏览器打开支付地址
                Uri payUri;
                // Any other iszhifu value returns false. The payment URL is opened only when it
                // parses as an absolute http or https address; otherwise nothing is opened.
                if (Uri.TryCreate(result.custom.zhifuurl, UriKind.Absolute, out payUri) && (payUri.Scheme == Uri.UriSchemeHttp || payUri.Scheme == Uri.UriSchemeHttps))
                    System.Diagnostics.Process.Start(payUri.AbsoluteUri);
                return false;
            }

        }

        /// <summary>
        /// 记录中金支付订单到平台
        /// </summary>
        /// <param name="func"></param>
        /// <param name="authsort"></param>
        /// <param name="payparam"></param>
        /// <param name="payresult"></param>
        private void RecordIssuancePayOrderToPlatform(EProjectRecordFuncSort func, EAuthsort authsort, EpointPayHelper.getOrderStatusParam payparam, EpointPayHelper.mCustom payresult) {
            // Every error is caught and logged, including a failed or malformed platform reply, so
            // recording never affects the caller's result.
            try {
                //组织对象
                var _param = new mRecordEpointPayOrderRequest();
                // Account, order, query time and CA entity fields are sent empty. Identification
                // comes from the device id, the bidder and the tender data.
                _param.accountId = "";
                _param.accountName = "";
                // authType and orderStatus carry the enum numbers, so the call from
                // CheckAndPayOrder sends 8 and 1.
                _param.authType = (int)authsort;
                _param.orderId = "";
                _param.orderStatus = (int)func;
                _param.queryTime = "";
                _param.deviceId = ReadDeviceIdFromReg();
                _param.caEntityNumber = "";
                _param.companyName = DataModel<DModel>.Current.投标人;
                _param.platformCode = StructureModel<GModel>.Current.平台编码;
                _param.platformName = StructureModel<GModel>.Current.平台地区;
                _param.productType = 3;//计价平台是3

                _param.projectCode = DataModel<DModel>.Current.项目编号;
                _param.projectName = DataModel<DModel>.Current.项目名称;
                _param.packageCode = DataModel<DModel>.Current.标段编号;
                _param.packageName = DataModel<DModel>.Current.标段名称;
                // These fields are copied unchanged from the status request, including SoftName
                // and the signature.
                _param.UseZBFileGuid = payparam.UseZBFileGuid;
                _param.OrgData = payparam.OrgData;
                _param.SignCert = payparam.SignCert;
                _param.SignData = payparam.SignData;
                _param.SoftName = payparam.SoftName;
                _param.CAType = payparam.CAType;
                // Payment number, fee amounts and payment time are taken as strings from the
                // payment platform's reply.
                _param.paymentno = payresult.paymentno;
                _param.shoufeimoney = payresult.shoufeimoney;
                _param.shouxumoney = payresult.shouxumoney;
                _param.zhifudate = payresult.zhifudate;

                // This one security service both encrypts the request body and decrypts the reply
                // data.
                var securityOperateplat = GIssuance.SecurityService<ISecurityOperateplat>();
                //加载Gsp管理平台地址
                string url = ServiceManager.g7JsAdapter.userCenter.getUserSystem_Interface().TrimEnd('/');
                //得到完整url
                url = string.Format("{0}/gebOrder/queryWxProjectRecordByEncrypt", url);
                var client = new RestClient(url);
                client.Timeout = -1;
                
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                // The body is the SM4-encrypted JSON string, while the debug log gets the plain
                // JSON.
                request.AddParameter("application/json", securityOperateplat.SM4EncryptString(JsonHelper.SerializeObject(_param)), ParameterType.RequestBody);
                if (ServiceManager.IsDebug)
                    ServiceManager.LogDebug(string.Format("{0}Consume发送：{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), JsonHelper.SerializeObject(_param)));
                // A reply with success false throws with its code and message, and the outer catch
                // logs it. The decrypted data only goes to the debug log.
                IRestResponse response = client.Execute(request);
                if (ServiceManager.IsDebug)
                    ServiceManager.LogDebug(string.Format("{0}Consume接收：{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), response.Content));
                //处理返回json数据
                var _ret = JsonHelper.DeserializeObject<GebOperatePlatResponse>(response.Content);
                //如果返回错误 那么那么处理提示
                if(!_ret.success) throw new Exception($"运营平台记录中金订单报错：{_ret.code}：{_ret.message}");
                //解密数据
                string _data = securityOperateplat.SM4DecryptString(_ret.data);
                if (ServiceManager.IsDebug)
                    ServiceManager.LogDebug(string.Format("{0}Consume解密数据：{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _data));

            }
            catch(Exception ex) {
                ServiceManager.LogError(ex);
            }
        }

        //从注册表中读取webesdk计算机标识 要管理员权限
        private string ReadDeviceIdFromReg() {
            try {
                // The key is opened for writing, which needs administrator rights. If it cannot be
                // opened or does not exist, the exception is logged and an empty device id is
                // returned.
                var key = Registry.LocalMachine
          .OpenSubKey(@"SOFTWARE\WOW6432Node\Braletor\GDP\2.0", true);
                return key.GetValue("guid").ToSafeString();
            }catch(Exception ex) {
                ServiceManager.LogError(ex);
                return "";
            }
        }

        #endregion

        #region 接口交互类和数据类
        /// <summary>
        /// 中金支付会员状态检查请求
        /// </summary>
        public class getOrderStatusParam {
            /// <summary>
            /// 文件标识
            /// </summary>
            public string UseZBFileGuid { get; set; }
            /// <summary>
            /// ca原文
            /// </summary>
            public string OrgData { get; set; }
            /// <summary>
            /// 签名证书
            /// </summary>
            public string SignCert { get; set; }
            /// <summary>
            /// 签名值
            /// </summary>
            public string SignData { get; set; }
            /// <summary>
            /// CA类型 传新点的类型代码 0-未知CA 1-CFCA 2-CA365 3-BJCATDS 4-LOGOS 5-E代理
            /// </summary>
            public string CAType { get; set; }
            /// <summary>
            /// 标段编号 传GEB的标段编号
            /// </summary>
            public string BiaoDuanNo { get; set; }
            /// <summary>
            /// 客户端名称
            /// </summary>
            public string SoftName { get; set; } = "BRALETOR";
        }

        /// <summary>
        /// 记录中金运营平台授权记录请求
        /// </summary>
        public class mRecordEpointPayOrderRequest :GebConsumeProductRequest{
            /// <summary>
            /// UseZBFileGuid文件标识
            /// </summary>
            public string UseZBFileGuid { get; set; }
            /// <summary>
            /// OrgData原文
            /// </summary>
            public string OrgData { get; set; }
            /// <summary>
            /// paymentno交易号
            /// </summary>
            public string paymentno { get; set; }
            /// <summary>
            /// SignCert ca证书
            /// </summary>
            public string SignCert { get; set; }
            /// <summary>
            /// SignData签名值
            /// </summary>
            public string SignData { get; set; }
            /// <summary>
            /// SoftName客户端名称
            /// </summary>
            public string SoftName { get; set; }
            /// <summary>
            /// shoufeimoney 授权费用	
            /// </summary>
            public string shoufeimoney { get; set; }
            /// <summary>
            /// shouxumoney	手续费
            /// </summary>
            public string shouxumoney { get; set; }
            /// <summary>
            /// zhifudate	支付时间
            /// </summary>
            public string zhifudate { get; set; }
            /// <summary>
            /// CAType CA类型
            /// </summary>
            public string CAType { get; set; }
        }


        /// <summary>
        /// 中金支付会员状态对象
        /// </summary>
        public class getOrderStatusResult {
            /// <summary>
            /// Deserialization target for the status reply. Either part may come back null, and
            /// CheckAndPayOrder rejects both cases.
            /// </summary>
            public mOrderStatus status { get; set; }
            public mCustom custom { get; set; }
        }

        /// <summary>
        /// 中金支付会员状态  状态反馈
        /// </summary>
        public class mOrderStatus {
            /// <summary>
            /// 响应码，1公安数字证书匹配查询验证成功 2公安数字证书匹配查询验证失败 10文件标识格式为空 11文件标识格式错误 12文件标识查询结果为空 13用户原文格式错误 14签名证书格式错误 15签名值格式错误 16客户端名称为空 20CA类型为空 21客户端名称与UsezbfileGuid标识不匹配 22证书签名验签不通过 23签名证书的数字证书信息为空或不完整 24图章ID格式为空 25图章ID格式错误 26客户端名称、CA识别码字段为空或空串 27公安数字证书PKCS1签名验签失败 28公安数字证书格式错误，公安数字证书使用BASE64编码 30标段查询结果为空 31系统处理异常，请联系技术支持
            /// </summary>
            public int code { get; set; }
            /// <summary>
            /// 响应反馈  成功；操作失败
            /// </summary>
            public string text { get; set; }
        }

        /// <summary>
        /// 中金支付会员状态检查 查询结果
        /// </summary>
        public class mCustom {
            /// <summary>
            /// paymentno 交易号
            /// </summary>
            public string paymentno { get; set; }
            /// <summary>
            /// iszhifu 是否支付 0： 未支付 ，1 ：已支付
            /// </summary>
            public int iszhifu { get; set; }
            /// <summary>
            /// shoufeimoney 授权费用	
            /// </summary>
            public string shoufeimoney { get; set; }
            /// <summary>
            /// shouxumoney	手续费
            /// </summary>
            public string shouxumoney { get; set; }
            /// <summary>
            /// zhifudate	支付时间
            /// </summary>
            public string zhifudate { get; set; }
            /// <summary>
            /// zhifuurl支付地址	
            /// </summary>
            public string zhifuurl { get; set; }
        }
        /// <summary>
        /// 中金业务消耗枚举
        /// </summary>
        public enum EAuthsort {
            /// <summary>
            /// The numbers are sent as authType. Only 中金支付 (8) is used in this file.
            /// </summary>
            Null=0,
            年费=1,
            次包=2,
            单次=3,
            免费=4,
            中金支付=8
        }

        /// <summary>
        /// 中金支付操作记录方法
        /// </summary>
        enum EProjectRecordFuncSort {
            /// <summary>
            /// Sent as orderStatus; this file uses only Create.
            /// </summary>
            Query = 0,
            Create = 1
        }

        /// <summary>
        /// 新点CA类型拓展接口类
        /// </summary>
        public interface ISecurityExtension : IRegionService {
            /// <summary>
            /// 获取CA类型 
            /// 新点实现局方文档返回的CA类型代码 0-未知CA 1-CFCA 2-CA365 3-BJCATDS 4-LOGOS 5-E代理
            /// 与新点经过沟通 这里调用为基础GetCAType接口获取该值 这由导出组件实现完成
            /// </summary>
            /// <returns></returns>
            string GetCAType();
        }
        #endregion
    }
}
