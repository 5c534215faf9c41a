/*
 * Wraps a JSON web service that creates, queries and updates QR records, and also makes QR images
 * locally. Each service method fills an AppQrModel and serializes it to JSON. It signs that text
 * with HMAC-SHA1 keyed by appsecret and posts it through HttpWebHelper.GetReqData, sending
 * appkeyid as the app identifier. The reply is read as AppResModel<AppQrModel>, and data is
 * returned only when code is "200"; any other outcome, including an exception, yields null. The
 * static fields baseUrl, appkeyid and appsecret are shared by all calls and must be set before the
 * first request.
 */
using Newtonsoft.Json;
using TORVIVO.Common.EvvaTia;
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ZXing.Common;
using ZXing;
using System.Drawing.Imaging;
using TORVIVO.Framework;



namespace TORVIVO.Security.ZallaNix
{
    public class AppHelper
    {
        /// <summary>
        /// Sent as the appId header, but GetReqStream adds it only when the signature is non-empty.
        /// </summary>
        public static string appkeyid;
        /// <summary>
        /// Key for HMACSHA1Text in every request. If it is null, Encoding.UTF8.GetBytes throws, and
        /// the calling method returns null.
        /// </summary>
        public static string appsecret;
        /// <summary>
        /// Endpoint names are appended with no separator, so the value needs its own trailing one;
        /// for example "api/" gives "api/CreateQRData".
        /// </summary>
        public static string baseUrl;
        /// <summary>
        /// 生成二维码
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="data">二维码里面携带的数据</param>
        /// <returns></returns>
        public static AppQrModel GetQrCode(string type, string data)
        {
            try
            {
                string url = baseUrl + "CreateQRData";
                AppQrModel QrData = new AppQrModel
                {
                    type = type,
                    data = data
                };
                string json = JsonConvert.SerializeObject(QrData);
                // The signature covers this exact JSON text. The same object is serialized again
                // below with the same default settings, so the posted body matches what was
                // signed.
                string signature = HMACSHA1Text(json, appsecret);

                string rtn = HttpWebHelper.GetReqData(url, JsonConvert.SerializeObject(QrData), "post", appkeyid, signature);
                var res = JsonConvert.DeserializeObject<AppResModel<AppQrModel>>(rtn);
                // GetReqData reports a transport failure as a body with code 500, so such failures
                // also reach the null branch.
                if (res.code == "200")
                {
                    return res.data;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // A bad reply, a failed parse and a signing error all end here, so a null result
                // does not show which kind of failure happened.
                return null;
            }
        }
        /// <summary>
        /// 查询二维码结果
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        public static AppQrModel QueryQRResult(string uuid)
        {
            try
            {
                string url = baseUrl + "QueryQRResult";
                AppQrModel QrData = new AppQrModel
                {
                    uuid = uuid
                };
                string json = JsonConvert.SerializeObject(QrData);
                string signature = HMACSHA1Text(json, appsecret);

                string rtn = HttpWebHelper.GetReqData(url, JsonConvert.SerializeObject(QrData), "post", appkeyid, signature);
                var res = JsonConvert.DeserializeObject<AppResModel<AppQrModel>>(rtn);
                if (res.code == "200")
                {
                    return res.data;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Same request flow as GetQrCode, but sends uuid, type, data and result together to the
        /// UpdateQRResult endpoint.
        /// </summary>
        public static AppQrModel UpdateQRResult(string uuid, string type, string data, string result)
        {
            try
            {
                string url = baseUrl + "UpdateQRResult";
                AppQrModel QrData = new AppQrModel
                {
                    uuid = uuid,
                    type = type,
                    data = data,
                    result = result
                };
                string json = JsonConvert.SerializeObject(QrData);
                string signature = HMACSHA1Text(json, appsecret);

                string rtn = HttpWebHelper.GetReqData(url, JsonConvert.SerializeObject(QrData), "post", appkeyid, signature);
                var res = JsonConvert.DeserializeObject<AppResModel<AppQrModel>>(rtn);
                if (res.code == "200")
                {
                    return res.data;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        static AppHelper()
        {
        }


        /// <summary>
        /// 用ZXing生成QRCode
        /// </summary>
        /// <param name="data">二维码中携带的数据，注意字符长度太长时，会生成失败</param>
        /// <returns>生成后的二维码图片</returns>
        public static Bitmap GenByZXingNet(string data)
        {
            BarcodeWriter qrWrite = new BarcodeWriter();
            qrWrite.Format = BarcodeFormat.QR_CODE;
            qrWrite.Options.Hints.Add(ZXing.EncodeHintType.CHARACTER_SET, "UTF-8");   //支持中文
            // Level H lets roughly 30% of the symbol be damaged and still decode, which lowers how
            // much data fits in one code.
            qrWrite.Options.Hints.Add(ZXing.EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.H);

            qrWrite.Options.Height = 240;
            qrWrite.Options.Width = 240;
            // Width and height are pixel sizes, and Margin is the quiet zone around the symbol
            // measured in modules.
            qrWrite.Options.Margin = 1;

            BitMatrix bit = qrWrite.Encode(data);
            Bitmap img = qrWrite.Write(bit);
            return img;
        }

        #region Base64转图片
        public static Bitmap Base64StringToImage(string qrCodeImageBase64)
        {

            // Throws FormatException when the input is not valid Base64, and nothing here catches
            // it.
            byte[] imageBytes = Convert.FromBase64String(qrCodeImageBase64);
            var ms = new MemoryStream(imageBytes);
            var bmpOriginal = Image.FromStream(ms);
            // Redraws the decoded image at 255 by 255 pixels whatever its original aspect ratio.
            var bitmap = new Bitmap(bmpOriginal, 255, 255);

            return bitmap;
        }


        #endregion



        #region 生成HMACSHA1消息摘要算法
        public static string HMACSHA1Text(string EncryptText, string EncryptKey)
        {
            HMACSHA1 hmacsha1 = new HMACSHA1();
            hmacsha1.Key = Encoding.UTF8.GetBytes(EncryptKey);

            byte[] buffer = Encoding.UTF8.GetBytes(EncryptText);
            byte[] hashbuffer = hmacsha1.ComputeHash(buffer);
            // The 20-byte digest comes out as "AB-01-…" from BitConverter, and after the dashes
            // are removed it is a 40-character upper-case hex string.
            string returnStr = BitConverter.ToString(hashbuffer);
            returnStr = returnStr.Replace("-", "").ToUpper();
            return returnStr;
        }
   
        #endregion
    } 
}
