/*
 * Translates a QRCodeType value into the two-character string code the service expects for a QR
 * code's type. The class keeps no state, and GetQRCodeType is a plain switch lookup over the enum.
 */
namespace TORVIVO.Common.EvvaTia
{
    public class StatusHelper
    {
        // 定义二维码的类型
        public enum QRCodeType
        {
            // 登录
            登录 = 1,
            // 签名
            签名 = 2,
            // 加密
            加密 = 3,
            // 解密
            解密 = 4,
            // 生成投标文件签名
            生成投标文件签名 = 5,
            // 生成投标文件加密
            生成投标文件加密 = 6,
            // 生成投标文件预解密
            生成投标文件预解密 = 7,
            // 生成投标文件中止结束
            生成投标文件中止结束 = 8,
            /// <summary>
            /// 二维码 and 业务码 have no case in GetQRCodeType, so both come back as "00", the same
            /// string as 登录.
            /// </summary>
            二维码 = 9,
            业务码 = 10
        }

        // 获得对应二维码的枚举类型:应答中的QrCodeType
        public static string GetQRCodeType(QRCodeType qrCodeType)
        {
            // 定义字符串_赋初值
            string qr_type = "00";

            // The enum starts at 1, not 0. Values outside the enum keep the initial "00", the
            // same as 登录.
            switch (qrCodeType)
            {
                // 登录
                case QRCodeType.登录:
                    {
                        // Enum values 1 to 4 map to "00" to "03", one below their number; for
                        // example, 解密 (4) gives "03".
                        qr_type = "00";
                        break;
                    }
                // 签名
                case QRCodeType.签名:
                    {
                        qr_type = "01";
                        break;
                    }
                // 加密
                case QRCodeType.加密:
                    {
                        qr_type = "02";
                        break;
                    }
                // 解密
                case QRCodeType.解密:
                    {
                        qr_type = "03";
                        break;
                    }
                // 生成投标文件签名
                case QRCodeType.生成投标文件签名:
                    {
                        // The bid-file kinds start a second block: enum values 5 to 8 give "10" to
                        // "13" instead of continuing at "04", so 生成投标文件加密 (6) yields "11".
                        qr_type = "10";
                        break;
                    }
                // 生成投标文件加密
                case QRCodeType.生成投标文件加密:
                    {
                        qr_type = "11";
                        break;
                    }
                // 生成投标文件预解密
                case QRCodeType.生成投标文件预解密:
                    {
                        qr_type = "12";
                        break;
                    }
                // 生成投标文件中止结束
                case QRCodeType.生成投标文件中止结束:
                    {
                        qr_type = "13";
                        break;
                    }
            }
            return qr_type;
        }
    }
}
