/*
 * Builds QR code bitmaps, decodes Base64 images to the same 255×255 size, and produces signed
 * expiring tokens from a platform code and secret. It also calls service classes from an assembly
 * loaded through reflection. The host must set assembly before either ExecService overload runs.
 * The first routed ExecService call creates one service instance and caches its post method in
 * static fields, and every later call reuses them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using ZXing;
using ZXing.Aztec;
using ZXing.Common;
using ZXing.QrCode;
using ZXing.QrCode.Internal;
using ZXing.Datamatrix;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;

namespace TORVIVO.Signature.RennoTo
{
    public class QRHelper
    {
        /// <summary>
        /// Source of every type MakeService resolves; while null, MakeService returns null and both
        /// ExecService overloads fail.
        /// </summary>
        public static Assembly assembly { get; set; } = null;

        public static string platformcode { get; private set; } = "YOUR_PLATFORM_CODE";
        public static string appsecret { get; private set; } = "YOUR_APP_SECRET";


        /// <summary>
        /// Cached service object and its post(string, string) method, filled together on the first
        /// routed ExecService call.
        /// </summary>
        private static object instance;
        private static MethodInfo service;


        /// <summary>
        /// 生成二维码 返回Bitmap图片
        /// </summary>
        /// <param name="qrcode">二维码Url</param>
        /// <returns></returns>
        public static Bitmap MakeQRCode(string qrcode)
        {
            var writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.QR_CODE;
            var encOptions = new QrCodeEncodingOptions
            {
                DisableECI = true,
                CharacterSet = "UTF-8",  //设置内容编码
                Width = 255,//设置二维码的宽度和高度
                Height = 255,
                Margin = 0//设置二维码的白色边框
            };
            writer.Options = encOptions;
            var result = writer.Write(qrcode);
            return result;
        }

        /// <summary>
        /// 转化base64二维码（二维码Image）
        /// </summary>
        /// <param name="qrCodeImageBase64"></param>
        /// <returns></returns>
        public static Bitmap Base64StringToImage(string qrCodeImageBase64)
        {
            var bytes = Convert.FromBase64String(qrCodeImageBase64);
            MemoryStream memoryStream = new MemoryStream(bytes);
            Image defaultImage = Image.FromStream(memoryStream);
            // Rescaling to 255×255 gives decoded images the same size as those from MakeQRCode.
            var img = new Bitmap(defaultImage, 255, 255);
            return img;
        }

        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns></returns>
        public static long CalcTimeStamp()
        {
            // Milliseconds since 1970-01-01 converted to local time; the cast to long drops the
            // fractional part.
            return (long)(DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalMilliseconds;
        }

        /// <summary>
        /// 使用默认平台代码和秘钥获取民政对接Token
        /// </summary>
        /// <returns></returns>
        public static string CalcToken()
        {
            return CalcToken(platformcode, appsecret);
        }

        /// <summary>
        /// 获取民政对接Token
        /// </summary>
        /// <param name="platformcode">平台代码</param>
        /// <param name="appsecret">用户秘钥</param>
        /// <returns>民政对接Token</returns>
        public static string CalcToken(string platformcode, string appsecret)
        {
            // Expiry moment five minutes ahead, as whole seconds from ConvertDataTimeToLong.
            var dt = ConvertDataTimeToLong(DateTime.Now.AddMinutes(5)).ToString();

            //把该字符串转换为字节数组
            byte[] bytes = Encoding.Default.GetBytes(dt);
            //字节数组转换为Base64字符串，外界大部分场景会需要这个（也可以通过Convert.FromBase64String()转换回来）
            string arrBase64 = Convert.ToBase64String(bytes);

            //生成的秘钥
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] keyByte = encoding.GetBytes(appsecret);
            HMACSHA1 hmacsha1 = new HMACSHA1(keyByte);

            //获取签名
            byte[] messageBytes = encoding.GetBytes(arrBase64);
            //加密生成的20位字节
            byte[] bytesToken = hmacsha1.ComputeHash(messageBytes);
            //转换生成Base64字符串
            var signatureValue = Convert.ToBase64String(bytesToken);
            // Swaps in the URL-safe Base64 characters but keeps '=' padding, so the 20-byte digest
            // always gives 28 characters ending in '='.
            signatureValue = signatureValue.Replace('+', '-').Replace('/', '_');
            // Result has the form code@signature@payload; a ten-digit seconds value gives a
            // 16-character payload ending in "==".
            var returnStr = platformcode + "@" + signatureValue + "@" + arrBase64;
            return returnStr;
        }

        /// <summary>
        /// 时间戳转换
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static long ConvertDataTimeToLong(System.DateTime dt)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            TimeSpan toNow = dt.Subtract(dtStart);
            long timeStamp = toNow.Ticks;
            // Dropping the last four digits works like dividing by 10,000 (ticks to milliseconds),
            // so 300 seconds = 3,000,000,000 ticks → 300000 → 300 after the division below. A tick
            // count of four or fewer digits makes Substring or long.Parse throw.
            timeStamp = long.Parse(timeStamp.ToString().Substring(0, timeStamp.ToString().Length - 4));
            return timeStamp / 1000;
        }

        /// <summary>
        /// 创建服务实体
        /// </summary>
        /// <param name="service">服务类名</param>
        /// <returns></returns>
        public static System.Type MakeService(string service)
        {
            return QRHelper.assembly?.GetType(service);
        }


        /// <summary>
        /// 执行调用插件（指定调用）
        /// </summary>
        /// <param name="ruter">接口路由</param>
        /// <param name="args">参数</param>
        /// <returns></returns>
        public static JObject ExecService(string ruter, string args)
        {
            if (service == null)
            {

                // This local Type shadows the static service field. If the type is not found, it
                // is null and CreateInstance throws.
                var service = MakeService("EpSignature.epsignature.service.MCertService");

                instance = Activator.CreateInstance(service, "https://cert-sign.example/MobileCertService", platformcode, appsecret);

                QRHelper.service = service.GetMethod("post", new[] { typeof(string), typeof(string) });
            }
            // The returned string is parsed as JSON; "as JObject" yields null when it is an array
            // or a plain value.
            return JsonConvert.DeserializeObject(QRHelper.service.Invoke(instance, new object[] { ruter, args }) as string) as JObject;
        }

        /// <summary>
        /// 执行服务
        /// </summary>
        /// <param name="service"></param>
        /// <param name="method"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static object ExecService(string service, string method, object[] args)
        {
            // Calls a public static method with no target object; a null type from MakeService
            // throws here.
            return MakeService(service).InvokeMember(method, BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public, null, null, args);
        }
    }
}
