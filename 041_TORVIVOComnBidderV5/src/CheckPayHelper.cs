/*
 * Checks whether the current project package has been paid for or authorised, and records project
 * orders and user points, by POSTing to paths under the user-system interface URL from
 * ServiceManager.g7JsAdapter.userCenter. Most request bodies are built from the current DModel and
 * GModel values, many with a device id read from the registry, so those models must be loaded
 * before any call. The gebOrder endpoints take an SM4-encrypted body and return an envelope whose
 * data is SM4-decrypted and compared field by field against what was sent. The memberWriteOff and
 * member-list endpoints instead send plain JSON with the user-center token as Authorization.
 * Methods with a try block log exceptions through ServiceManager.LogError and return a fallback
 * value (false, true, -1 or an empty string) instead of throwing.
 */
using TORVIVO.Framework;
using Microsoft.Win32;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using TORVIVO.CompanyPkg;
using System.Diagnostics;
using System.Security.Cryptography;
using System.IO;
using TORVIVO.ComnBQItemToPDF;
using System.IO.Compression;

namespace TORVIVO.ComnBidderV5
{
    public class CheckPayHelper
    {
        /// <summary>
        /// Cast to int and sent as authType. Null (0) goes out on every query that does not create
        /// an order; create calls take the value from their caller, so for example 次包 is sent as 2.
        /// </summary>
        public enum EAuthsort {
            Null = 0,
            年费 = 1,
            次包 = 2,
            单次 = 3,
            免费 = 4
        }

        /// <summary>
        /// Cast to int and sent in the orderStatus field of the project-record request, so Query
        /// sends 0 and Create sends 1 to the same queryProjectRecordByEncrypt endpoint.
        /// </summary>
        private enum EProjectRecordFuncSort { Query = 0, Create = 1}

        /// <summary>
        /// Result is exactly that of the once-pay order status check below, with no further logic.
        /// </summary>
        public bool CheckIsPayedNew()
        {
            var ret = PlatformAutoRecordProjectRecordForOncePay();
            return ret;
        }

        /// <summary>
        /// True only when the decrypted order data reports orderStatus 5 and echoes the company
        /// name, project code and package code that were sent. Any failure along the way yields
        /// false.
        /// </summary>
        public bool PlatformAutoRecordProjectRecordForOncePay()
        {
            try
            {
                // caEntityNumber is always sent empty and productType is fixed at 3, so only the
                // DModel/GModel fields and the device id vary between calls.
                var bodyParam = new GebProjectInfoParam() { 
                    caEntityNumber = "",
                    companyName = DModel.Current.投标人,
                    platformCode = GModel.Current.平台编码,
                    platformName = GModel.Current.平台地区,
                    productType = 3,
                    projectCode = DModel.Current.项目编号,
                    projectName = DModel.Current.项目名称,
                    packageCode = DModel.Current.标段编号,
                    packageName = DModel.Current.标段名称,
                    deviceId = ReadDeviceIdFromReg()
                };

                // The same security service instance encrypts the request body and later decrypts
                // the response data, so both directions use its SM4 setup.
                var serSer = GIssuance.SecurityService<ISecurityOperateplat>();
                var client = new RestClient($"{ServiceManager.g7JsAdapter.userCenter.getUserSystem_Interface()}/gebOrder/getOrderStatusByEncrypt");
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                // The body is the SM4 ciphertext of the serialized JSON rather than the JSON
                // itself, although the content type still says application/json.
                request.AddParameter("application/json", serSer.SM4EncryptString(JsonHelper.SerializeObject(bodyParam)), ParameterType.RequestBody);

                // The LogDebug line is written only when ServiceManager.IsDebug is set, while
                // Debug.WriteLine is compiled in only for builds that define DEBUG, so the two
                // traces can appear independently.
                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Payed" + "发送：" + JsonHelper.SerializeObject(bodyParam));
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Payed" +"发送：" + JsonHelper.SerializeObject(bodyParam));
                // The HTTP status code is not checked here, unlike the member-list checks, so
                // everything depends on the envelope parsed from the content next.
                IRestResponse response = client.Execute(request);
                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Payed" + "接收：" + response.Content);
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Payed" +"接收：" + response.Content);


                var obj = JsonHelper.DeserializeObject<GebOperatePlatResponse>(response.Content);
                // Turning a non-success envelope into an exception routes it through the catch
                // below, which logs the code and message and returns false.
                if (!obj.success)
                {
                    throw new Exception($"{obj.code}：{obj.message}");
                }

                // Only the data field is encrypted; success, code and message are read from the
                // envelope in plain form.
                var decByn = serSer.SM4DecryptString(obj.data);

                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Payed" + "解密数据：" + decByn);
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Payed" +"解密数据：" + decByn);

                var ret_data = JsonHelper.DeserializeObject<GebProjectInfoResultData>(decByn);
                // Names are not compared here, only codes. Example: status 5 with matching company
                // and project but a different packageCode gives false; status 4 with every field
                // matching also gives false.
                return (ret_data != null && ret_data.orderStatus == 5 && ret_data.companyName == bodyParam.companyName
                                                                   && ret_data.projectCode == bodyParam.projectCode
                                                                   && ret_data.packageCode == bodyParam.packageCode);
            }
            catch (Exception ex)
            {
                // Network, parse and decryption failures all end here, so a false result cannot
                // tell "not paid" apart from "check failed".
                ServiceManager.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Logged in means the user-center adapter returns a non-null, non-empty user info string.
        /// There is no try block, so an exception from the adapter reaches the caller.
        /// </summary>
        public bool CheckIsLogin()
        {
            return !String.IsNullOrEmpty(ServiceManager.g7JsAdapter.userCenter.getUserInfo());
        }

        /// <summary>
        /// Sends a project-record query (authType Null, orderStatus 0, empty account fields) and
        /// checks that the decrypted record echoes all six identifying fields. With isSign set, the
        /// record's operateSign must also be true.
        /// </summary>
        public bool CheckIsPayedVIP(bool isSign) {
            try
            {
                var bodyParam = new GebConsumeProductRequest() { 
                    accountId = "",
                    accountName = "",
                    authType = (int)EAuthsort.Null,
                    orderId = "",
                    orderStatus = 0,
                    queryTime = "",
                    deviceId = ReadDeviceIdFromReg(),
                    caEntityNumber = "",
                    companyName = DModel.Current.投标人,
                    platformCode = GModel.Current.平台编码,
                    platformName = GModel.Current.平台地区,
                    productType = 3,
                    projectCode = DModel.Current.项目编号,
                    projectName = DModel.Current.项目名称,
                    packageCode = DModel.Current.标段编号,
                    packageName = DModel.Current.标段名称
                };
                var serSer = GIssuance.SecurityService<ISecurityOperateplat>();
                var client = new RestClient($"{ServiceManager.g7JsAdapter.userCenter.getUserSystem_Interface()}/gebOrder/queryProjectRecordByEncrypt");
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                request.AddParameter("application/json", serSer.SM4EncryptString(JsonHelper.SerializeObject(bodyParam)) , ParameterType.RequestBody);

                if(ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "发送：" + JsonHelper.SerializeObject(bodyParam));
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" +"发送：" + JsonHelper.SerializeObject(bodyParam));
                IRestResponse response = client.Execute(request);
                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "接收：" + response.Content);
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" +"接收：" + response.Content);


                var obj = JsonHelper.DeserializeObject<GebOperatePlatResponse>(response.Content);
                if (!obj.success) {
                    throw new Exception($"{obj.code}：{obj.message}");
                }

                var decByn = serSer.SM4DecryptString(obj.data);

                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "解密数据：" + decByn);
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" +"解密数据：" + decByn);

                // Parsed into GebConsumeProductResultData2, which carries operateSign. The GSC
                // helpers below parse the same endpoint's reply into GebConsumeProductResultData.
                var ret_data = JsonHelper.DeserializeObject<GebConsumeProductResultData2>(decByn);
                // Example: a record matching all six fields but with operateSign false returns
                // false when isSign is true and true when isSign is false.
                if (isSign)
                {
                    return (ret_data != null && ret_data.companyName == bodyParam.companyName
                                         && ret_data.platformCode == bodyParam.platformCode
                                         && ret_data.projectCode == bodyParam.projectCode
                                         && ret_data.projectName == bodyParam.projectName
                                         && ret_data.packageCode == bodyParam.packageCode
                                         && ret_data.packageName == bodyParam.packageName
                                         && ret_data.operateSign == true); //存在返回true
                }
                else {
                    return (ret_data != null && ret_data.companyName == bodyParam.companyName
                                          && ret_data.platformCode == bodyParam.platformCode
                                          && ret_data.projectCode == bodyParam.projectCode
                                          && ret_data.projectName == bodyParam.projectName
                                          && ret_data.packageCode == bodyParam.packageCode
                                          && ret_data.packageName == bodyParam.packageName);
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Same answer as IsExistsProjectOrderByGSC. The debug message is written only on the true
        /// path.
        /// </summary>
        public bool CheckIsPayedVIP()
        {
            if (IsExistsProjectOrderByGSC())
            {
                ServiceManager.LogDebug("已存在云锁授权记录，跳过");
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Runs the memberWriteOff call with operate type "scwj" and accepts only response code
        /// 200. Any other code, e.g. 500, or an exception gives false.
        /// </summary>
        public bool CheckIs_UserCenterVIP()
        {
            try
            {
                var ret = LocalCheck_IsUserCenterVIP("scwj");
                return ret == 200;
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                return false;
            }
        }
        /// <summary>
        /// Passes the caller's operate type through and returns the raw response code, or -1 when
        /// the request or parsing throws, so callers must interpret the codes themselves.
        /// </summary>
        public int UserCenterVIP_MemberWriteOff(string sort)
        {
            try
            {
                var ret = LocalCheck_IsUserCenterVIP(sort);
                return ret;
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                return -1;
            }
        }

        /// <summary>
        /// Unlike the gebOrder calls, the body is plain JSON and the request is authorised with the
        /// user-center token. The envelope's code is returned whether or not success is set, and
        /// exceptions are left to the two public callers to catch.
        /// </summary>
        private int LocalCheck_IsUserCenterVIP(string sort = "scwj")
        {

            var bodyParam = new GebUserCenterRequest
            {
                accountId = "",
                accountName = "",
                caEntityNumber = "",
                cityCode = GModel.Current.市编号,
                provinceCode = GModel.Current.省编号,
                operateType = sort,
                deviceId = ReadDeviceIdFromReg(),
                companyName = DModel.Current.投标人,
                platformCode = GModel.Current.平台编码,
                platformName = GModel.Current.平台地区,
                packageCode = DModel.Current.标段编号,
                packageName = DModel.Current.标段名称,
                projectCode = DModel.Current.项目编号,
                projectName = DModel.Current.项目名称
            };
            var serSer = GIssuance.SecurityService<ISecurityOperateplat>();

            var client = new RestClient($"{ServiceManager.g7JsAdapter.userCenter.getUserSystem_Interface()}/bidOrder/memberWriteOff");
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");
            // The token is fetched fresh for each request, so it reflects the current user-center
            // login at call time.
            var token = ServiceManager.g7JsAdapter.userCenter.getToken();
            request.AddHeader("Authorization", token);
            request.AddParameter("application/json", JsonHelper.SerializeObject(bodyParam), ParameterType.RequestBody);

            if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "发送：" + JsonHelper.SerializeObject(bodyParam));
            Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "发送：" + JsonHelper.SerializeObject(bodyParam));
            IRestResponse response = client.Execute(request);
            if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "接收：" + response.Content);
            Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "接收：" + response.Content);


            var obj = JsonHelper.DeserializeObject<GebOperatePlatResponse>(response.Content);
            // This LogDebug line is unconditional, so the response is logged even when IsDebug is
            // off.
            ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "接收：" + response.Content);
            return obj.code;
        }


        /// <summary>
        /// Asks the member list for the current province and city (type 0) and treats the user as
        /// VIP when either the subscription list or the times list has at least one entry.
        /// </summary>
        public bool IsCurrentUserVip()
        {
            try
            {
                var bodyParam = new GebQueryUserMemberListRequest
                {
                    type = 0,
                    provinceCode = GModel.Current.省编号,
                    cityCode = GModel.Current.市编号
                };
           
                var client = new RestClient($"{ServiceManager.g7JsAdapter.userCenter.getUserSystem_Interface()}/members/queryUserMemberList");
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                var token = ServiceManager.g7JsAdapter.userCenter.getToken();
                request.AddHeader("Authorization", token);
                request.AddParameter("application/json", JsonHelper.SerializeObject(bodyParam), ParameterType.RequestBody);

                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "发送：" + JsonHelper.SerializeObject(bodyParam));
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" +"发送：" + JsonHelper.SerializeObject(bodyParam));
                IRestResponse response = client.Execute(request);
                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "接收：" + response.Content);
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" +"接收：" + response.Content);
                // A non-OK HTTP status is turned into an exception before parsing, so error pages
                // are never deserialized as a member list.
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    throw new Exception($"平台服务响应状态异常：{response.StatusCode}");
                }
                var obj = JsonHelper.DeserializeObject<GebQueryUserMemberListResponse>(response.Content);
                if (!obj.success)
                {
                    throw new Exception($"{obj.code}：{obj.message}");
                }
                // Example: subVipList with 0 entries and timesVipList with 2 gives true; both
                // empty gives false.
                return obj.data["subVipList"].Count > 0|| obj.data["timesVipList"].Count > 0;
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Same member-list request as IsCurrentUserVip. True only when the user has no
        /// subscription entry and at least one times entry.
        /// </summary>
        public bool IsTimesVip()
        {
            try
            {
                var bodyParam = new GebQueryUserMemberListRequest
                {
                    type = 0,
                    provinceCode = GModel.Current.省编号,
                    cityCode = GModel.Current.市编号
                };
                
                var client = new RestClient($"{ServiceManager.g7JsAdapter.userCenter.getUserSystem_Interface()}/members/queryUserMemberList");
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                var token = ServiceManager.g7JsAdapter.userCenter.getToken();
                request.AddHeader("Authorization", token);
                request.AddParameter("application/json", JsonHelper.SerializeObject(bodyParam), ParameterType.RequestBody);

                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "发送：" + JsonHelper.SerializeObject(bodyParam));
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" +"发送：" + JsonHelper.SerializeObject(bodyParam));
                IRestResponse response = client.Execute(request);
                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "接收：" + response.Content);
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" +"接收：" + response.Content);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    throw new Exception($"平台服务响应状态异常：{response.StatusCode}");
                }
                var obj = JsonHelper.DeserializeObject<GebQueryUserMemberListResponse>(response.Content);
                if (!obj.success)
                {
                    throw new Exception($"{obj.code}：{obj.message}");
                }
                // Example: 0 subscription and 3 times entries give true; 1 subscription and 3
                // times entries give false, because a subscription takes precedence.
                return obj.data["subVipList"].Count <= 0 && obj.data["timesVipList"].Count > 0;
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                // The catch returns true rather than false, so a failed lookup is reported as a
                // times-only member.
                return true;
            }
        }


        public bool IsExistsProjectOrderByGSC()
        {
            // A pure lookup: Query status, no account name or id, and authType Null. Its result
            // rests only on the six identifying fields echoed back.
            return CallPlatformProjectRecordFunctionForGSC(EProjectRecordFuncSort.Query, "",  "",  EAuthsort.Null, "");
        }

        public bool RecordProjectOrder(string username, string password, EAuthsort authsort,string accountId)
        {
            // The boolean from the create call is discarded, so the return value depends solely on
            // the follow-up query.
            CallPlatformProjectRecordFunctionForGSC(EProjectRecordFuncSort.Create, username, password, authsort, accountId);

            //创建和查询的方法不一样，所以创建后需要查询
            return IsExistsProjectOrderByGSC();
        }
        /// <summary>
        /// Creates through the variant that also sends province and city codes, then verifies
        /// through the ordinary GSC query, which does not send them.
        /// </summary>
        public bool RecordProjectOrderMF(string username, string password, EAuthsort authsort, string accountId)
        {
            CallPlatformProjectRecordFunctionForGSCMF(EProjectRecordFuncSort.Create, username, password, authsort, accountId);

            //创建和查询的方法不一样，所以创建后需要查询
            return IsExistsProjectOrderByGSC();
        }

        /// <summary>
        /// Identical to CallPlatformProjectRecordFunctionForGSC except that the request also
        /// carries provinceCode and cityCode from GModel.
        /// </summary>
        private bool CallPlatformProjectRecordFunctionForGSCMF(EProjectRecordFuncSort func, string username, string password, EAuthsort authsort, string accountId)
        {
            try
            {
                var bodyParam = new GebConsumeProductRequest() { 
                    accountId = accountId,
                    accountName = username,
                    authType = (int)authsort,
                    orderId = "",
                    orderStatus = (int)func,
                    queryTime = "",
                    deviceId = ReadDeviceIdFromReg(),
                    caEntityNumber = "",
                    companyName = DModel.Current.投标人,
                    platformCode = GModel.Current.平台编码,
                    platformName = GModel.Current.平台地区,
                    productType = 3,
                    projectCode = DModel.Current.项目编号,
                    projectName = DModel.Current.项目名称,
                    packageCode = DModel.Current.标段编号,
                    packageName = DModel.Current.标段名称,
                    provinceCode = GModel.Current.省编号,
                    cityCode = GModel.Current.市编号
                };
                var serSer = GIssuance.SecurityService<ISecurityOperateplat>();
                var client = new RestClient($"{ServiceManager.g7JsAdapter.userCenter.getUserSystem_Interface()}/gebOrder/queryProjectRecordByEncrypt");
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                request.AddParameter("application/json", serSer.SM4EncryptString(JsonHelper.SerializeObject(bodyParam)), ParameterType.RequestBody);

                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "发送：" + JsonHelper.SerializeObject(bodyParam));
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" +"发送：" + JsonHelper.SerializeObject(bodyParam));

                IRestResponse response = client.Execute(request);
                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "接收：" + response.Content);
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" +"接收：" + response.Content);



                var obj = JsonHelper.DeserializeObject<GebOperatePlatResponse>(response.Content);
                if (!obj.success)
                {
                    throw new Exception($"{obj.code}：{obj.message}");
                }

                // An envelope with success set but data that fails to decrypt or parse throws here
                // and is logged like any other failure.
                var decByn = serSer.SM4DecryptString(obj.data);

                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "解密数据：" + decByn);
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" +"解密数据：" + decByn);


                var ret_data = JsonHelper.DeserializeObject<GebConsumeProductResultData>(decByn);
                // Returns true when the record echoes company, platform, project code and name,
                // and package code and name. For a Create this means the platform returned the
                // created record.
                return (ret_data != null && ret_data.companyName == bodyParam.companyName
                                       && ret_data.platformCode == bodyParam.platformCode
                                       && ret_data.projectCode == bodyParam.projectCode
                                       && ret_data.projectName == bodyParam.projectName
                                       && ret_data.packageCode == bodyParam.packageCode
                                       && ret_data.packageName == bodyParam.packageName);
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Shared by query and create: func becomes orderStatus and the caller's account id and
        /// name fill the account fields. True means the returned record matches all six identifying
        /// fields of the current package.
        /// </summary>
        private bool CallPlatformProjectRecordFunctionForGSC(EProjectRecordFuncSort func, string username, string password, EAuthsort authsort, string accountId)
        {
            try
            {
                var bodyParam = new GebConsumeProductRequest() { 
                    accountId = accountId,
                    accountName = username,
                    authType = (int)authsort,
                    orderId = "",
                    orderStatus = (int)func,
                    queryTime = "",
                    deviceId = ReadDeviceIdFromReg(),
                    caEntityNumber = "",
                    companyName = DModel.Current.投标人,
                    platformCode = GModel.Current.平台编码,
                    platformName = GModel.Current.平台地区,
                    productType = 3,
                    projectCode = DModel.Current.项目编号,
                    projectName = DModel.Current.项目名称,
                    packageCode = DModel.Current.标段编号,
                    packageName = DModel.Current.标段名称
                };
                var serSer = GIssuance.SecurityService<ISecurityOperateplat>();
                var client = new RestClient($"{ServiceManager.g7JsAdapter.userCenter.getUserSystem_Interface()}/gebOrder/queryProjectRecordByEncrypt");
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                request.AddParameter("application/json", serSer.SM4EncryptString(JsonHelper.SerializeObject(bodyParam)), ParameterType.RequestBody);

                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "发送：" + JsonHelper.SerializeObject(bodyParam));
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" +"发送：" + JsonHelper.SerializeObject(bodyParam));

                IRestResponse response = client.Execute(request);
                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "接收：" + response.Content);
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" +"接收：" + response.Content);



                var obj = JsonHelper.DeserializeObject<GebOperatePlatResponse>(response.Content);
                if (!obj.success)
                {
                    throw new Exception($"{obj.code}：{obj.message}");
                }

                var decByn = serSer.SM4DecryptString(obj.data);

                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" + "解密数据：" + decByn);
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Consume" +"解密数据：" + decByn);


                var ret_data = JsonHelper.DeserializeObject<GebConsumeProductResultData>(decByn);
                // A null record, or any one field that differs (for example a changed projectName
                // with the same projectCode), gives false.
                return (ret_data != null && ret_data.companyName == bodyParam.companyName
                                       && ret_data.platformCode == bodyParam.platformCode
                                       && ret_data.projectCode == bodyParam.projectCode
                                       && ret_data.projectName == bodyParam.projectName
                                       && ret_data.packageCode == bodyParam.packageCode
                                       && ret_data.packageName == bodyParam.packageName);
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                return false;
            }
        }

        
        /// <summary>
        /// Posts the current package to the integration endpoint and returns the server's message
        /// on success, or an empty string on any failure.
        /// </summary>
        public string AddUserPointsToPlatform()
        {
            try
            {
                var bodyParam = new GebAddOrUpIntegrationByEncryptRequest()
                {
                    companyName = DModel.Current.投标人,
                    platformCode = GModel.Current.平台编码,
                    platformName = GModel.Current.平台地区,
                    projectCode = DModel.Current.项目编号,
                    projectName = DModel.Current.项目名称,
                    packageCode = DModel.Current.标段编号,
                    packageName = DModel.Current.标段名称
                };
                // This is the same user info string that CheckIsLogin tests. If it cannot be
                // parsed into a UserInfo, the user id, name and tenant fields are sent unset.
                var userInfo = JsonHelper.DeserializeObject<UserInfo>(ServiceManager.g7JsAdapter.userCenter.getUserInfo());
                if (userInfo != null)
                {
                    bodyParam.userId = userInfo.userId;
                    bodyParam.userName = userInfo.userName;
                    bodyParam.tenantId = userInfo.tenantId;
                }
                var serSer = GIssuance.SecurityService<ISecurityOperateplat>();
                var client = new RestClient($"{ServiceManager.g7JsAdapter.userCenter.getUserSystem_Interface()}/gebOrder/addOrUpIntegrationByEncrypt");
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                request.AddParameter("application/json", serSer.SM4EncryptString(JsonHelper.SerializeObject(bodyParam)), ParameterType.RequestBody);

                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Points" + "发送：" + JsonHelper.SerializeObject(bodyParam));
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Points" +"发送：" + JsonHelper.SerializeObject(bodyParam));
                IRestResponse response = client.Execute(request);
                if (ServiceManager.IsDebug) ServiceManager.LogDebug(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Points" + "接收：" + response.Content);
                Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "Points" +"接收：" + response.Content);



                // Only the envelope is read. The data field is neither decrypted nor checked on
                // this path.
                var obj = JsonHelper.DeserializeObject<GebOperatePlatResponse>(response.Content);
                if (!obj.success)
                {
                    throw new Exception($"{obj.code}：{obj.message}");
                }
                else return obj.message;

            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                return "";
            }
        }

        /// <summary>
        /// Reads the guid value under a fixed HKEY_LOCAL_MACHINE subkey, opened read-only, and is
        /// called anew for every request that carries deviceId.
        /// </summary>
        private string ReadDeviceIdFromReg()
        {
            try {
                var regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Braletor\GDP\2.0", false);
                // OpenSubKey returns null when the key is missing, so the GetValue call then
                // throws. The catch logs that and the request goes out with an empty deviceId.
                return regKey.GetValue("guid").ToSafeString();
            }
            catch (Exception ex) {
                ServiceManager.LogError(ex);
                return "";
            }
        }
    }
}
