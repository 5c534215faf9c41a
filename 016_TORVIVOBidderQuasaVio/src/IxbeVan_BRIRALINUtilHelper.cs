/*
 * Date values are normalized by formatting them to "yyyy-MM-dd HH:mm:ss" and parsing that text
 * back with Convert.ToDateTime, which drops any fraction of a second. Both methods take dynamic
 * input, so any value whose ToString accepts a format string works, and the reverse conversion
 * also takes a string directly. Conversion failures are logged through LogMessage; one method then
 * returns the current time, the other throws.
 */
using System;
using TORVIVO.ComnBidderV5;
using TORVIVO.Bidder.NorraRen;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.QuasaVio
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        public static string strWriteLogToFilePath = null;
        public static bool OutputLog=false;
        /// <summary>
        /// 函数名称:ConvertDateToXMLTime
        /// 函数原型:public static DateTime ConvertDateToXMLTime()
        /// 功能描述:由当前时间得到印鉴数据文件中的指定时间结构格式
        /// 输入参数:无
        /// 输出参数:无
        /// 返回值:时间
        /// </summary>
        public static DateTime ConvertDateToXMLTime(dynamic CurDateTime)
        {
            try
            {
                string tempStr = CurDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                // A value of 12:30:45.678 comes back as 12:30:45.000.
                DateTime retData = Convert.ToDateTime(tempStr);
                return retData;
            }
            catch (Exception e)
            {
                LogMessage.WriteLineError(e.ToString());
                // On any failure the caller gets the current local time, not an exception.
                return DateTime.Now;
            }
        }
        /// <summary>
        /// 函数名称:ConvertXMLTimeToDate
        /// 函数原型:public static DateTime ConvertXMLTimeToDate(string strXMLTime)
        /// 功能描述:由印鉴数据文件中的指定时间结构格式得到当前时间
        /// 输入参数:strXMLTime:印鉴数据文件中的指定时间结构
        /// 输出参数:无
        /// 返回值:时间
        /// </summary>
        public static DateTime ConvertXMLTimeToDate(dynamic strXMLTime)
        {
            try
            {
                // A string is parsed as it is, so its layout only needs to be one
                // Convert.ToDateTime accepts.
                string tempStr = strXMLTime is string ? (string)strXMLTime : strXMLTime.ToString("yyyy-MM-dd HH:mm:ss");
                DateTime retData = Convert.ToDateTime(tempStr);
                return retData;
            }            
            catch (Exception e)
            {
                LogMessage.WriteLineError(e.ToString());
                throw new ApplicationException("BRIRALINUtil:ConvertXMLTimeToDate转换异常!");
            }
        }        
    }
}
