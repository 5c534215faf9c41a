/*
 * Turns a list of JSON response strings about an enterprise's authorized agents into a collection
 * of agent records, each with its attachments. Each string holds a "data" array, and every active
 * row becomes one agent carrying its identifier, name, ID card number and the supplied enterprise
 * name. Attachments are gathered in three passes: the row's ID-card-front files, then education
 * files and then social insurance files, taken from the matching lists by equal ID card number.
 * Any exception stops the whole build and is logged, and the agents completed so far are returned.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORVIVO.Bidder.RenvoRio
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        /// <summary>
        /// 授权委托人
        /// </summary>
        private G7BRIRALINCollection<QYK授权委托人> InitBRIRALIN_SQWTR(string 企业名称, List<string> QYRYInfos, List<string> ryYJInfos, List<string> ryJTYJInfos, List<string> rySLYJInfos, List<string> ryZZInfos, List<string> ryXLInfos, List<string> rySBZMInfos, List<string> ryHJInfos)
        {
            // The collection is created first so that every exit path, including the early return
            // and the catch, returns a non-null result.
            G7BRIRALINCollection<QYK授权委托人> qyk授权委托人s = new G7BRIRALINCollection<QYK授权委托人>();
            // A null or empty source list yields an empty collection without parsing anything.
            if (QYRYInfos == null || QYRYInfos.Count() <= 0)
                return qyk授权委托人s;
            try
            {
                // Each string is deserialized separately, so agents from several responses end up
                // in one flat collection in input order.
                foreach (var info in QYRYInfos)
                {
                    var jsonObj = JsonHelper.DeserializeObject<dynamic>(info);
                    foreach (var item in jsonObj["data"])
                    {
                        // Rows without a DATA_STATE key are kept; only a present value other than
                        // "1" skips the row. For example, "0" is skipped and a missing key is
                        // processed.
                        if (item["DATA_STATE"] != null && item["DATA_STATE"].ToString() != "1")
                            continue;
                        QYK授权委托人 授权委托人 = new QYK授权委托人();
                        {
                            // A missing PID, name or ID card becomes an empty string rather than
                            // null.
                            授权委托人.唯一标识 = item["PID"] != null ? item["PID"].ToString() : "";
                            授权委托人.姓名 = item["PERSON_NAME"] != null ? item["PERSON_NAME"].ToString() : "";
                            授权委托人.身份证号 = item["ID_CARD"] != null ? item["ID_CARD"].ToString() : "";
                            授权委托人.所在单位 = 企业名称;
                            var val = item["IDCARD_FRONT_FILE"] != null ? item["IDCARD_FRONT_FILE"] : "";
                            if (val != null)
                            {
                                foreach (var voo in val)
                                {
                                    // Each file object maps to one attachment. Its type code is
                                    // translated through GetTypeValueByKey with the "附件类型"
                                    // category, and PID fills both the unique identifier and the
                                    // file ID.
                                    var 附件 = new QYK附件
                                    {
                                        材料名称 = GetTypeValueByKey("附件类型", voo["ATTACHMENT_TYPE"] != null ? voo["ATTACHMENT_TYPE"].ToString() : ""),
                                        获取地址 = voo["URL"].ToString(),
                                        文件类型 = voo["ATTACHMENT_FORMAT"].ToString(),
                                        唯一标识 = voo["PID"].ToString(),
                                        文件ID = voo["PID"].ToString()
                                    };
                                    // An attachment is marked selectable only when it has a URL;
                                    // an entry with an empty URL stays unselected but is still
                                    // added.
                                    附件.是否选中.Edit = !string.IsNullOrEmpty(附件.获取地址);
                                    授权委托人.附件.Add(附件);
                                }
                            }
                            if (授权委托人.附件.Count > 0)
                            {
                                // This runs before the education and social insurance passes, so
                                // the agent's own address comes only from the ID-card files. If
                                // none of them has a URL, the null-conditional leaves it null.
                                授权委托人.获取地址 = 授权委托人.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址))?.获取地址;
                            }
                            //学历
                            if (ryXLInfos != null)
                            {
                                // For every agent the whole education list is parsed again, so the
                                // work grows with the number of agents times the number of
                                // education strings.
                                foreach (var ryItem in ryXLInfos)
                                {
                                    var ryJsonObj = JsonHelper.DeserializeObject<dynamic>(ryItem);
                                    foreach (var voo in ryJsonObj["data"])
                                    {
                                        if (voo["DATA_STATE"] != null && voo["DATA_STATE"].ToString() != "1")
                                            continue;
                                        // Matching is plain string equality on the ID card number.
                                        // Every matching active row contributes its files, so two
                                        // matching rows add both sets.
                                        if (voo["ID_CARD"].ToString() == 授权委托人.身份证号)
                                        {
                                            var val2 = voo["EDUCATION_FILE"] != null ? voo["EDUCATION_FILE"] : "";
                                            if (val2 != null)
                                            {
                                                foreach (var file in val2)
                                                {
                                                    var 附件 = new QYK附件
                                                    {
                                                        材料名称 = GetTypeValueByKey("附件类型", file["ATTACHMENT_TYPE"] != null ? file["ATTACHMENT_TYPE"].ToString() : ""),
                                                        获取地址 = file["URL"].ToString(),
                                                        文件类型 = file["ATTACHMENT_FORMAT"].ToString(),
                                                        唯一标识 = file["PID"].ToString(),
                                                        文件ID = file["PID"].ToString()
                                                    };
                                                    附件.是否选中.Edit = !string.IsNullOrEmpty(附件.获取地址);
                                                    授权委托人.附件.Add(附件);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            //社保证明
                            if (rySBZMInfos != null)
                            {
                                foreach (var ryItem in rySBZMInfos)
                                {
                                    var ryJsonObj = JsonHelper.DeserializeObject<dynamic>(ryItem);
                                    foreach (var voo in ryJsonObj["data"])
                                    {
                                        if (voo["DATA_STATE"] != null && voo["DATA_STATE"].ToString() != "1")
                                            continue;
                                        // Same matching rule as the education pass, but the files
                                        // are read from the "FILE" key instead.
                                        if (voo["ID_CARD"].ToString() == 授权委托人.身份证号)
                                        {
                                            var val2 = voo["FILE"] != null ? voo["FILE"] : "";
                                            if (val2 != null)
                                            {
                                                foreach (var file in val2)
                                                {
                                                    var 附件 = new QYK附件
                                                    {
                                                        材料名称 = GetTypeValueByKey("附件类型", file["ATTACHMENT_TYPE"] != null ? file["ATTACHMENT_TYPE"].ToString() : ""),
                                                        获取地址 = file["URL"].ToString(),
                                                        文件类型 = file["ATTACHMENT_FORMAT"].ToString(),
                                                        唯一标识 = file["PID"].ToString(),
                                                        文件ID = file["PID"].ToString()
                                                    };
                                                    附件.是否选中.Edit = !string.IsNullOrEmpty(附件.获取地址);
                                                    授权委托人.附件.Add(附件);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The agent is added only after all three passes finish, so an
                            // exception partway through one agent leaves that agent out while
                            // earlier agents stay.
                            qyk授权委托人s.Add(授权委托人);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged and not rethrown, so callers get the partial collection with
                // no signal that it is incomplete.
                ServiceManager.LogError(string.Format("企业授权委托人实例化对象失败：{0}", e.Message), e);
            }
            return qyk授权委托人s;
        }
    }
}
