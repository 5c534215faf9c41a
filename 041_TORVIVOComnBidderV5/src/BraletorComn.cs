/*
 * Maps seven fixed evaluation codes to labels for the review table, and returns the caller's text
 * unchanged for any other code.
 */
namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 投标工具
    /// </summary>
    public class BraletorComn
    {
        /// <summary>
        /// 格式化，为评审表做转换
        /// </summary>
        public static string ConvertEvalSort(string code, string text)
        {
            switch (code)
            {
                case "B0040001": return "开户许可证";
                case "B0210002": return "投标人名称";
                case "B0030001": return "企业资质";
                case "B0210001": return "投标人基本信息";
                case "B0020001": return "营业执照";
                case "B0010001": return "安全生产许可证";
                case "B0330001": return "投标报价";
            }

            // Reached for any unlisted code, including null, because a null string matches no
            // case.
            return text;
        }
    }
}
