/*
 * Static helpers that derive display and scoring values from company records. They join province
 * and city codes, pick the larger of a primary and a supplementary financial figure, look up
 * attachment addresses by type code, and join attachment addresses with line breaks. Both
 * attachment-string overloads go through the collection helper in the 材料完善 region, so
 * qualification and financial-status records are filtered and joined the same way. The last method
 * creates a company module and passes it a row predicate for an Excel import of qualifications. No
 * method keeps state, so call order does not matter.
 */
using TORVIVO.CompanyPkg;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORVIVO.Bidder.ValreDex
{
    /// <summary>
    /// QYK工具类帮助类
    /// 用于少一点重复代码，和规范一下字段取的规则
    /// 对于获取的可以都放到这里
    /// </summary>
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        #region 企业基本信息

        /// <summary>
        /// 获取省下市代号
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        public static string Get省下市代码(TORVIVO.CompanyPkg.QYK企业资质 q)
        {
            // For example, province code "32" and city code "01" give "32-01".
            return q.省份_代码 + "-" + q.市县_代码;
        }

        /// <summary>
        /// 获取字符型的附件字段集合，使用 换行串联
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        public static string Get附件字符串_换行串联(TORVIVO.CompanyPkg.QYK企业资质 q)
        {
            return Get附件集合字符串_换行串联(q.附件集合);
        }

        /// <summary>
        /// 获取字符型的附件字段集合，使用 换行串联
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        public static string Get附件字符串_换行串联(TORVIVO.CompanyPkg.QYK企业财务状况 q)
        {
            return Get附件集合字符串_换行串联(q.附件集合);
        }

        #endregion

        #region 企业经济指标 — 财务指标

        /// <summary>
        /// 获取有效的平均主营业务收入，取较大的数
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        public static decimal Get信用分财务有效平均主营业务收入(TORVIVO.CompanyPkg.企业财务指标信息 q)
        {
            // A missing primary figure counts as 0, so the supplementary figure alone can decide
            // the result.
            decimal a = q.平均主营业务收入 == null ? 0m : q.平均主营业务收入.金额万元;
            decimal b = q.平均主营业务收入补充数据 == null ? 0m : q.平均主营业务收入补充数据.金额万元;
            // For example, 120 and 150 give 150. If both figures are missing the result is 0, and
            // on a tie the supplementary value is returned.
            return a > b ? a : b;
        }

        /// <summary>
        /// 获取信用分财务有效平均总资产
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        public static decimal Get信用分财务有效平均总资产(TORVIVO.CompanyPkg.企业财务指标信息 q)
        {
            // The primary figure here is read from 信用评价信用评价平均总资产分. It follows the same
            // zero-for-null and larger-wins rule as the income method above.
            decimal a = q.信用评价信用评价平均总资产分 == null ? 0m : q.信用评价信用评价平均总资产分.金额万元;
            decimal b = q.平均总资产补充数据 == null ? 0m : q.平均总资产补充数据.金额万元;
            return a > b ? a : b;
        }

        #endregion

        #region 企业经济指标 — 附件集合

        /// <summary>
        /// 上缴资金历史凭证
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string Get获取上缴资金历史凭证(TORVIVO.CompanyPkg.QYK企业经济指标 item)
        {
            // Returns the address of the first attachment with type code "022" and a non-empty
            // address. A null collection or no match yields an empty string. The same filter is
            // evaluated twice, once for the null test and once to read the address.
            return item.附件集合 == null
                 ? string.Empty
                 : item.附件集合.Where(p => (p.附件类型代码 == "022") && !string.IsNullOrEmpty(p.获取地址)).FirstOrDefault() == null
                 ? string.Empty
                 : item.附件集合.Where(p => (p.附件类型代码 == "022") && !string.IsNullOrEmpty(p.获取地址)).FirstOrDefault().获取地址;
        }

        /// <summary>
        /// 上缴资金历史凭证1
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string Get上缴资金历史凭证1(TORVIVO.CompanyPkg.QYK企业经济指标 item)
        {
            // Same lookup as above, but it also requires 附件序号 to equal the string "1".
            return item.附件集合 == null
                 ? string.Empty
                 : item.附件集合.Where(p => (p.附件类型代码 == "022") && p.附件序号 == "1" && !string.IsNullOrEmpty(p.获取地址)).FirstOrDefault() == null
                 ? string.Empty
                 : item.附件集合.Where(p => (p.附件类型代码 == "022") && p.附件序号 == "1" && !string.IsNullOrEmpty(p.获取地址)).FirstOrDefault().获取地址;
        }

        #endregion

        #region 材料完善
        /// <summary>
        /// 有附件地址的模型
        /// </summary>
        /// <param name="附件集合"></param>
        /// <returns></returns>
        public static string Get附件集合字符串_换行串联(IEnumerable<TORVIVO.CompanyPkg.QYK附件> 附件集合)
        {
            // A null or empty sequence returns an empty string before any filtering.
            if (附件集合 == null || 附件集合.Count() <= 0)
                return string.Empty;
            var tarItems = 附件集合.Where(p => !string.IsNullOrEmpty(p.获取地址));
            if (tarItems == null)
                return string.Empty;
            // Attachments with a null or empty address are dropped. The addresses "a" and "b"
            // become "a\r\nb", and if no attachment has an address the join yields an empty
            // string.
            return string.Join("\r\n", tarItems.Select(p => p.获取地址).ToArray());
        }
        #endregion

        #region 资质与业绩

        public static List<TORVIVO.CompanyPkg.QYK企业资质> DaoRuWithOutDC()
        {
            TORVIVO.CompanyPkg.ModuleCompany MCompay = new TORVIVO.CompanyPkg.ModuleCompany();
            return MCompay.IO.ImportFromExcelFileWithoutDC((p) =>
            {
                // The null check comes first so the field reads below never dereference a missing
                // row.
                if (p == null)
                    return true;
                if (string.IsNullOrEmpty(p.首张证书编号))
                    return true;
                if (string.IsNullOrEmpty(p.资质名称) ||
                    string.IsNullOrEmpty(p.资质类别编码) ||
                    string.IsNullOrEmpty(p.资质等级))
                    return true;
                // True answers for an empty or incomplete row (no certificate number, or a field missing);
                // a row that gets here has all three fields set, so this is false, unlike those.
                return string.IsNullOrEmpty(p.资质名称) || string.IsNullOrEmpty(p.资质类别编码) || string.IsNullOrEmpty(p.资质等级);
            });
        }
        #endregion
    }
}
