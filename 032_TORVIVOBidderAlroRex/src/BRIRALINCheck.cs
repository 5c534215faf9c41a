/*
 * Checks a company name read from a lock against the current bid data model. It returns normally
 * when the name is accepted and throws an exception carrying that name when it is not. In debug
 * mode no check runs. For a joint bid, the name may match 投标人 or any 单位名称 in the JSON stored in
 * 联合体列表, but only once CompanyPkg.G7BRIRALIN.企业 already has entries; before that, only 投标人 is
 * accepted. For a single bid, only 投标人 matches.
 */
using TORVIVO.Framework;
using System;
using System.Collections.ObjectModel;

namespace TORVIVO.Bidder.AlroRex
{
    /// <summary>
    /// 用于检查企业库check
    /// </summary>
    public static class BRIRALINCheck
    {
        /// <summary>
        /// 用于检查企业库check
        /// </summary>
        /// <param name="dogNum"></param>
        /// <param name="company"></param>
        public static void CanGetQyInfo(string dogNum, string company)
        {
            // Returning here lets every name pass without any comparison while
            // ServiceManager.IsDebug is set.
            if (ServiceManager.IsDebug) return;
            //正常处理
            if (DataModel<ComnBidderV5.DModel>.Current.是否联合体投标 == "是")
            {
                //如果是联合体
                if (CompanyPkg.G7BRIRALIN.企业.Count == 0)
                {
                    // While 企业 is still empty, member names are not consulted, so the first
                    // company accepted must be the 投标人 one.
                    if (company != DataModel<ComnBidderV5.DModel>.Current.投标人)
                        throw new Exception(string.Format("请先获取牵头人的企业信息，当前锁名称为[{0}]", company));
                }
                else
                {
                    bool flag = false;
                    // flag is built up with OR, so a single exact match, whether against 投标人 or
                    // any list member, is enough to accept the name.
                    flag = flag || (company == DataModel<ComnBidderV5.DModel>.Current.投标人);

                    if (!string.IsNullOrEmpty(DataModel<ComnBidderV5.DModel>.Current.联合体列表))
                    {
                        // If the JSON cannot be parsed, the empty catch ignores the error and flag
                        // keeps only the 投标人 result.
                        try
                        {
                            //反序列实际存入的对象
                            var lhtlist = JsonHelper.DeserializeObject<ObservableCollection< TORVIVO.ComnBidderV5.联合体信息>>(DataModel<TORVIVO.ComnBidderV5.DModel>.Current.联合体列表);
                            
                            if (lhtlist != null)
                            {
                                foreach (var item in lhtlist)
                                {
                                    // The comparison is exact string equality, so a name that
                                    // differs only by a trailing space or letter case does not
                                    // match.
                                    flag = flag || (item.单位名称 == company);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    if (!flag)
                        throw new Exception(string.Format("请插入联合体牵头人或者联合体成员的锁，当前锁名称为[{0}]", company));
                }
            }
            else
            {
                // Without a joint bid, only an exact match with 投标人 is accepted.
                if (company != DataModel<ComnBidderV5.DModel>.Current.投标人)
                    throw new Exception(string.Format("锁名称和投标人名称不同，当前锁名称为[{0}]", company));
            }
        }
        /// <summary>
        /// 当前函数专业允许，明确不能使用企业库信息
        /// </summary>
        /// <param name="dogNum"></param>
        /// <param name="company"></param>
        /// <param name="data"></param>
        public static void CanUseQyInfo(string dogNum, string company, string data)
        {
        }
    }
}
