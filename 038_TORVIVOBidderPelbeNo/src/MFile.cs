/*
 * Plain data holder with four string properties, 标识, 名称, 文件路径 and MD5, that have no logic or
 * validation.
 */
namespace TORVIVO.Bidder.PelbeNo
{
    public class MFile
    {
        public string 标识
        {
            get;set;
        }
        public string 名称
        {
            get;
            set;
        }
        public string 文件路径
        {
            get;
            set;
        }
        public string MD5
        {
            get;
            set;
        }
    }
}
