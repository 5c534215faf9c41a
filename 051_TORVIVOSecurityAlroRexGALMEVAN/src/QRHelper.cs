// 051's copy of 053's QRHelper (QR code images).
using System;
using System.Drawing;
using System.IO;
using ZXing;
using ZXing.QrCode;

namespace TORVIVO.Security.AlroRex.GALMEVAN
{
    public class QRHelper
    {
        /// <summary>
        /// 根据URI值生产二维码
        /// </summary>
        /// <param name="qrcode"></param>
        /// <returns></returns>
        public static Bitmap MakeQRCode(string qrcode)
        {
            var writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.QR_CODE;
            var ops = new QrCodeEncodingOptions { DisableECI = true, CharacterSet = "UTF-8", Width = 255, Height = 255, Margin = 0 };
            writer.Options = ops;
            return writer.Write(qrcode);
        }
        public static Bitmap Base64StringToImage(string qrCodeImageBase64)
        {
            var imgBytes = Convert.FromBase64String(qrCodeImageBase64);
            var ms = new MemoryStream(imgBytes);
            var img = System.Drawing.Image.FromStream(ms);

            var bmp = new Bitmap(img, 255, 255);
            return bmp;
        }
    }
}
