// 006's copy of 056's HtmlRequstHelper (ZallaNix): the same signed multipart requests and pollers, for 006's own
// PostParam and reply models (JsonResult.cs), which 056's copy cannot take.
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;

namespace TORVIVO.Security.GALMEVAN
{
    /// <summary>
    /// Static helpers around one signed multipart POST. PostUrl sends a single request. Each
    /// HtmlRequestFor method calls it, deserializes the JSON reply with Newtonsoft.Json, and then
    /// returns, waits or gives up.
    /// </summary>
    public static class HtmlRequstHelper
    {
        /// <summary>
        /// Win32 wininet check of whether the machine reports a network connection. PostUrl calls
        /// it with both arguments zero.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("wininet.dll")]
        extern private static bool InternetGetConnectedState(int Description, int ReservedValue);

        /// <summary>
        /// Builds a multipart/form-data body holding one field, businessData, and sends it with the
        /// caller's signing values as headers. It returns the reply decoded as UTF-8. thowerEx
        /// decides what an HTTP error reply does: true logs the body and rethrows, false returns
        /// the body.
        /// </summary>
        public static string PostUrl(PostParam postParam, bool thowerEx = true)
        {
            ServiceManager.LogDebug($"PostUrl:[{postParam.serviceIni.serviceUrl}");
            // Fails before any request object is created when wininet reports no connection.
            if (!InternetGetConnectedState(0, 0))
            {
                throw new Exception("网络异常，请检查！");
            }
            // Tag that ties the response log line to this call: the managed thread id, a dash,
            // then the local time to the millisecond in yyyyMMddHHmmssfff form.
            string strlogguid = $"{System.Threading.Thread.CurrentThread.ManagedThreadId}-{DateTime.Now.ToString("yyyyMMddHHmmssfff")}";

            var request = (HttpWebRequest)WebRequest.Create(postParam.serviceIni.serviceUrl);
            Dictionary<string, string> nvc = new Dictionary<string, string>();

            // This is the only form field. A second Add with the same key would throw.
            nvc.Add("businessData", postParam.businessData);

            //定义随机字符串用来分隔参数
            string boundary = "---------------" + DateTime.Now.Ticks.ToString("x");
            //定义请求方法 为Post
            request.Method = "post";
            //将接口中所需的公共参数传入请求头中
            request.Headers.Add("ServiceCode", postParam.serviceCode);
            request.Headers.Add("FeatureCode", postParam.featureCode);
            // Version and TradingSystemCode come from the shared ServiceIni. The other headers
            // come from per-request values in PostParam.
            request.Headers.Add("Version", postParam.serviceIni.version);
            request.Headers.Add("Authorization", postParam.authorization);
            request.Headers.Add("Timestamp", postParam.timestamp);
            request.Headers.Add("Nonce", postParam.nonce);
            request.Headers.Add("TradingSystemCode", postParam.serviceIni.tradingSystemCode);
            request.Headers.Add("Signature", postParam.signature);
            // The boundary is built from DateTime.Now.Ticks in hex. It must match the delimiters
            // written into the body, and ContentType is how the server learns it.
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            //byte[]的分割参数
            byte[] boundarybytes = System.Text.Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
            // The closing delimiter carries the extra trailing dashes that end a multipart body.
            byte[] endbytes = System.Text.Encoding.ASCII.GetBytes("--" + boundary + "--\r\n");
            byte[] newLine = System.Text.Encoding.UTF8.GetBytes("\r\n");


            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    stream.Write(boundarybytes, 0, boundarybytes.Length);
                    //定义在请求体中的参数结构。
                    string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";

                    foreach (string key in nvc.Keys)
                    {
                        // Each part is the template filled with key and value, then UTF-8 encoded,
                        // so non-ASCII business data is sent as UTF-8 bytes.
                        byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(string.Format(formdataTemplate, key, nvc[key]));

                        stream.Write(boundarybytes, 0, boundarybytes.Length);
                        stream.Write(formitembytes, 0, formitembytes.Length);

                    }

                    //尾部的边界。
                    stream.Write(endbytes, 0, endbytes.Length);
                    // HttpWebRequest needs ContentLength before GetRequestStream is called. That
                    // is why the whole body is first built in a MemoryStream, where its length is
                    // known.
                    request.ContentLength = stream.Length;

                    //将整合后的byte[]放入HttpWebRequest中。
                    stream.Position = 0;
                    // Rewinding to Position 0 lets Read copy the whole body into one array for the
                    // request stream.
                    byte[] tempBuffer = new byte[stream.Length];
                    stream.Read(tempBuffer, 0, tempBuffer.Length);
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        // GetResponse, which follows, throws WebException for an error status.
                        // That moves control to the catch below, past the success log.
                        requestStream.Write(tempBuffer, 0, tempBuffer.Length);
                        //获取返回回来的对象。
                        using (WebResponse response = request.GetResponse())
                        {
                            using (StreamReader sr = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8))
                            {
                                var result = sr.ReadToEnd();

                                //返回回来的值为byte[] 将值转换为string 类型返回.
                                string rtn = result.ToString();

                                ServiceManager.LogDebug($"WebRequest[{strlogguid}:{postParam.serviceIni.serviceUrl}]响应数据：{rtn}");
                                return rtn;

                            }
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Rethrow path: the error body is only logged, and any failure to read it is
                // logged separately before the original exception is rethrown.
                if (thowerEx)
                {
                    try
                    {
                        Stream stream = ex.Response.GetResponseStream();
                        using (StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8))
                        {
                            var res = sr.ReadToEnd();
                            ServiceManager.LogDebug($"中招协扫码异常结果1PostUrl：报文：{postParam.businessData}，结果：{res}");

                        }
                    }
                    catch (Exception e1)
                    {
                        ServiceManager.LogDebug($"中招协扫码异常结果2PostUrl：报文：{e1.Message}");
                    }
                    throw ex;
                }
                else
                {
                    // Return path: an error reply's body becomes the return value, so the caller
                    // can read its code field. With no response at all, the exception is rethrown.
                    Stream stream = ex.Response?.GetResponseStream() ?? throw ex;
                    using (StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8))
                    {
                        var res = sr.ReadToEnd();
                        ServiceManager.LogDebug($"中招协扫码异常结果3PostUrl：报文：{postParam.businessData}，结果：{res}");
                        return res;
                    }
                }
            }
        }

        // 全动态网页码写法
        //2.1	二维码状态轮询接口(13)

        //轮询查询扫描状态；返回类型定义为 bool

        //全动态网页码场景：扫描查询方式存在轮询查询方式：
        //1、咨询发起服务终端，在指定的时间范围内，每间隔一段时间，发起轮询，检查二维码是否最终被扫码，
        //2、当二维码扫码成功后，这时会同步返回扫码信息（如身份），然后系统根据这个信息进行后面的服务办理
        //3、如果在指定时间内，没有收到扫码信息，则提示咨询发起方，需要重新获取二维码，重复上面的办理规程。
        public static bool HtmlRequestForPollingQrStatusDynamic(PostParam postParam)           //（写法一）
        {
            // Makes one attempt per call. It returns true only for code 200 with
            // data.scannedStatus "03". Any other reply waits one second and returns false, so the
            // caller supplies the loop and the overall time limit.
            PostReturn_PollingQrStatus result = null;

            {
                string returnResult = PostUrl(postParam);
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<PostReturn_PollingQrStatus>(returnResult);

                if (result != null && result.code == 200)
                {
                    if (result.data.scannedStatus == "03")
                        return true; // success
                }

                // The pause runs only on the false path, so a caller looping on this method polls
                // about once a second plus request time.
                System.Threading.Thread.Sleep(1000);     // 1000毫秒执行一次，防止请求太频繁

                return false;
            }
        }

        //        2.2	人脸动态网页码场景获取登记信息接口(18)

        //查询获取经人脸确认登记信息，图片使用 base64位字符串返回，方便对接
        public static PostReturn_LoginInfo HtmlRequestForLoginInfoDynamic(PostParam postParam)
        {
            // Polls until a reply deserializes with code 200 and returns it. Exceptions from
            // PostUrl, including those for HTTP error statuses, are not caught and end the loop at
            // once.
            PostReturn_LoginInfo result = null;
            //建立一个超时时间
            DateTime currentTime = DateTime.Now;
            while (true)            //（写法一）
            {
                string returnResult = PostUrl(postParam);
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<PostReturn_LoginInfo>(returnResult);

                if (result != null && result.code == 200)
                    return result;

                // Checked only after a failed attempt. With one-second pauses and fast requests,
                // about 60 attempts fit before the throw, and a request started at 59 s still
                // completes first.
                if ((DateTime.Now - currentTime).TotalSeconds > 60)     // 设置超时时间，防止死循环
                    throw new Exception("操作超时，请重试！");

                System.Threading.Thread.Sleep(1000);     // 1000毫秒执行一次，防止请求太频繁

            }
        }
        //        2.3	签名
        public static PostReturn_SignatureValue HtmlRequestForSignatureValueDynamic(PostParam postParam)          //（写法一）
        {
            // Same loop as HtmlRequestForLoginInfoDynamic; only the reply type differs.
            PostReturn_SignatureValue result = null;

            DateTime currentTime = DateTime.Now;
            while (true)            //（写法一）
            {
                string returnResult = PostUrl(postParam);
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<PostReturn_SignatureValue>(returnResult);

                if (result != null && result.code == 200)
                    return result;

                if ((DateTime.Now - currentTime).TotalSeconds > 60)     // 设置超时时间，防止死循环
                    throw new Exception("操作超时，请重试！");

                System.Threading.Thread.Sleep(1000);     // 1000毫秒执行一次，防止请求太频繁


            }
        }

        //2.4	人脸识别核验接口(10)
        public static PostReturn_SignInfo HtmlRequestForSignInfoDynamic(PostParam postParam)
        {
            // Same loop again. A 200 reply is returned whatever its data holds.
            PostReturn_SignInfo result = null;

            DateTime currentTime = DateTime.Now;
            while (true)            //（写法一）
            {
                string returnResult = PostUrl(postParam);
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<PostReturn_SignInfo>(returnResult);

                if (result != null && result.code == 200)
                {
                    return result;
                }

                if ((DateTime.Now - currentTime).TotalSeconds > 60)     // 设置超时时间，防止死循环
                    throw new Exception("操作超时，请重试！");

                System.Threading.Thread.Sleep(1000);     // 1000毫秒执行一次，防止请求太频繁

            }
        }

        public static PostReturn_EncryptInfo HtmlRequestForEncryptInfoDynamic(PostParam postParam)
        {
            // Same polling shape, with the encrypt-info reply type.
            PostReturn_EncryptInfo result = null;

            DateTime currentTime = DateTime.Now;

            while (true)            //（写法一）
            {
                string returnResult = PostUrl(postParam);
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<PostReturn_EncryptInfo>(returnResult);

                if (result != null && result.code == 200)
                    return result;

                if ((DateTime.Now - currentTime).TotalSeconds > 60)     // 设置超时时间，防止死循环
                    throw new Exception("操作超时，请重试！");

                System.Threading.Thread.Sleep(1000);     // 1000毫秒执行一次，防止请求太频繁
            }
        }

        //2.6	加解密接口(12)
        public static PostReturn_EncryptionStrTo HtmlRequestForEncryptionStrToDynamic(PostParam postParam)
        {
            // Same polling shape, with the encryption reply type.
            PostReturn_EncryptionStrTo result = null;

            DateTime currentTime = DateTime.Now;

            while (true)            //（写法一）
            {
                string returnResult = PostUrl(postParam);
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<PostReturn_EncryptionStrTo>(returnResult);

                if (result != null && result.code == 200)
                    return result;

                if ((DateTime.Now - currentTime).TotalSeconds > 60)     // 设置超时时间，防止死循环
                    throw new Exception("操作超时，请重试！");

                System.Threading.Thread.Sleep(1000);     // 1000毫秒执行一次，防止请求太频繁

            }
        }

        //2.7	获取解密信息接口(13)
        public static PostReturn_GetDecryptInfo HtmlRequestForGetDecryptInfoDynamic(PostParam postParam)
        {
            // Differs from the other pollers in two ways: PostUrl runs with thowerEx false, so
            // HTTP error bodies come back as text, and the timeout check opens each pass.
            PostReturn_GetDecryptInfo result = null;

            DateTime currentTime = DateTime.Now;

            while (true)            //（写法一）
            {
                if ((DateTime.Now - currentTime).TotalSeconds > 60)     // 设置超时时间，防止死循环
                    throw new Exception("操作超时，请重试！");

                string returnResult = PostUrl(postParam, false);
                // The cast needs the reply to be a JSON object. A reply with no code key skips the
                // next check and goes on to typed deserialization.
                JObject jObject = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(returnResult);
                // A code other than 200 goes straight back to the timeout check at the top of the
                // loop, skipping the one-second pause.
                if (jObject.ContainsKey("code") && (int)jObject["code"] != 200)
                {
                    continue;
                }
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<PostReturn_GetDecryptInfo>(returnResult);

                // A 200 reply with a null or empty data list does not return; the loop waits and
                // asks again.
                if (result.data != null && result.data.Count > 0)//超时的时候也会返回count为0
                {
                    if (result != null && result.code == 200)
                    {
                        return result;
                    }
                }

                // Reached only by replies that were parsed but not returned, so each such pass is
                // spaced by one second.
                System.Threading.Thread.Sleep(1000);     // 1000毫秒执行一次，防止请求太频繁
            }
        }



    }




}
