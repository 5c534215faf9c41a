/*
 * Connects a script front end to the local company library: field reads and writes go through
 * G7LocalBRIRALIN.Current or DModel.Current as JSON text, and the library itself lives in
 * localdb/briralin.db under the application root. jsImportQY parses a .etubasedata or .geblib
 * package into the in-memory 企业信息列表 and either writes it straight over briralin.db or opens the
 * select window. jsGetValueByType then compares that in-memory list with the file on disk to build
 * 增量企业信息列表. saveJson either overwrites the file or merges a posted library into it, matching
 * companies by 单位名称. Most public methods catch their own exceptions, log them, and return an empty
 * string, false or nothing, so script callers get a value back and do not see the exception.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;

using Microsoft.Win32;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Xml;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// Instance state is shared across calls: 企业信息列表 is filled by jsImportQY and read by
    /// jsGetValueByType, so an import must come before a type 1 or type 2 query is useful.
    /// </summary>
    public class JsLocalBRIRALINAdapter
    {
        /// <summary>
        /// Holds field names passed to jsRegistChanges. Names are added without a duplicate check,
        /// and nothing in this class removes them.
        /// </summary>
        private List<string> listchanges = new List<string>();

        /// <summary>
        /// 数据是否发生变化
        /// </summary>
        public bool IsChanged
        {
            get
            {
                // Becomes true after the first successful jsRegistChanges call and stays true from
                // then on. Outside debug mode this includes a call with a null or empty name,
                // because the guard there only runs in debug mode.
                return listchanges.Count > 0;
            }
        }

        /// <summary>
        /// 本地企业信息
        /// </summary>
        public 企业库信息 企业信息列表 { get; set; } = new 企业库信息();

        /// <summary>
        /// 增量企业信息
        /// </summary>
        public 企业库信息 增量企业信息列表 { get; set; } = new 企业库信息();


        /// <summary>
        /// Returns a fresh id from GuidHelper; the same helper renumbers rows during saveJson.
        /// </summary>
        public string jsNewGUID()
        {
            return GuidHelper.GetGuid();
        }


        /// <summary>
        /// 读取字段
        /// </summary>
        /// <param name="propertyname"></param>
        /// <returns></returns>
        public string jsGetValue(string propertyname)
        {
            try
            {
                // Reads from the G7LocalBRIRALIN store and returns the value as JSON text. Any
                // exception yields an empty string, which jsExportQY relies on to detect a failed
                // read of 企业.
                return JsonHelper.SerializeObject(G7LocalBRIRALIN.Current.ReadValue(propertyname));
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex, "");
                return "";
            }
        }

        /// <summary>
        /// 读取字段Select控件使用
        /// </summary>
        /// <param name="propertyname"></param>
        /// <returns></returns>
        public string jsGetSelectValue(string propertyname)
        {
            try
            {
                // Reads from DModel.Current, which is a different store from the one used by
                // jsGetValue, and passes an empty string as the second argument.
                return JsonHelper.SerializeObject(DModel.Current.ReadValue(propertyname, ""));
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex, "");
                return "";
            }
        }

        /// <summary>
        /// 设置字段
        /// </summary>
        /// <param name="propertyname"></param>
        /// <param name="value"></param>
        public void jsSetValue(string propertyname, string value)
        {
            try
            {
                // The empty-name guard only applies in debug mode. In release builds a null or
                // empty name goes on to WriteValue, and any exception it raises is logged by the
                // catch below.
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(propertyname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return;
                }
                // value must be a JSON array of string-to-string objects, for example [{"a":"1"}].
                // Any other shape throws, and the catch logs it before anything is written.
                var smodify = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(value);
                G7LocalBRIRALIN.Current.WriteValue(propertyname, smodify);
                // The store is saved after every single write, so each jsSetValue call persists
                // the change on its own.
                G7LocalBRIRALIN.Current.Save();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex, "");
            }
        }

        /// <summary>
        /// 记录变更字段
        /// </summary>
        /// <param name="propertyname"></param>
        public void jsRegistChanges(string propertyname)
        {
            try
            {
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(propertyname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return;
                }
                // Duplicates are kept, so registering the same name twice adds two entries;
                // IsChanged only checks whether there is any entry.
                listchanges.Add(propertyname);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex, "");
            }
        }

        /// <summary>
        /// 设置字段Select控件使用
        /// </summary>
        /// <param name="propertyname"></param>
        /// <param name="value"></param>
        public void jsSetSelectValue(string propertyname, string value)
        {
            try
            {
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(propertyname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return;
                }
                // value is parsed as JSON into a string, so the front end has to send a quoted
                // JSON string such as "\"abc\"". Bare text is not valid JSON here.
                var smodify = JsonHelper.DeserializeObject<string>(value);
                // Unlike jsSetValue, this method does not call Save after writing.
                DModel.Current.WriteValue(propertyname, smodify);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex, "");
            }
        }

        /// <summary>
        /// 执行验证
        /// </summary>
        /// <param name="sortname"></param>
        /// <param name="itemname"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public string jsValidate(string sortname, string itemname, string value)
        {
            try
            {
                // These debug-only guards return an empty string, which is the same result a
                // passing rule produces.
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(sortname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入数据类型名为空");
                    return "";
                }
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(itemname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入字段名为空");
                    return "";
                }
                // Returns the rule lookup's string unchanged. jsIsItemRequired treats any
                // non-empty result from this same call as meaning the item has a rule.
                return G7LocalBRIRALIN.Current.FindExecuteRule(sortname, itemname, value);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex, "");
                // An exception reaches the front end as its message, through the same return value
                // as a rule result, so it is also non-empty.
                return ex.Message;
            }
        }


        /// <summary>
        /// 执行验证
        /// </summary>
        /// <param name="sortname"></param>
        /// <param name="itemname"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public string jsValidateWithCaches(string sortname, string itemname, string value, string caches)
        {
            try
            {
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(sortname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入数据类型名为空");
                    return "";
                }
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(itemname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入字段名为空");
                    return "";
                }
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(caches))
                {
                    GMessageHelper.ShowWarningInfo("前端传入缓存数据为空");
                    return "";
                }
                // caches must be a JSON object, for example {"x":1}. An array or invalid text
                // throws, and the exception message is returned as the result.
                Dictionary<string, object> dic_caches = JsonHelper.DeserializeObject<Dictionary<string, object>>(caches);
                return G7LocalBRIRALIN.Current.FindExecuteRule(sortname, itemname, value, dic_caches);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex, "");
                return ex.Message;
            }
        }

        /// <summary>
        /// 判断一个字段是否需要验证
        /// </summary>
        /// <param name="sortname"></param>
        /// <param name="itemname"></param>
        /// <returns></returns>
        public bool jsIsItemRequired(string sortname, string itemname)
        {
            try
            {
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(sortname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入数据类型名为空");
                    return false;
                }
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(itemname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入字段名为空");
                    return false;
                }
                // Requiredness is tested by running the rule on an empty value. If validating ""
                // produces any text, the item counts as required; if it produces an empty string,
                // it does not.
                return !string.IsNullOrEmpty(G7LocalBRIRALIN.Current.FindExecuteRule(sortname, itemname, ""));
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex, "");
                // A lookup failure is reported as "not required" rather than as an error.
                return false;
            }
        }

        /// <summary>
        /// 删除企业信息
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public bool jsDeleteQY(string json)
        {
            try
            {
                // json is an array of 企业ID strings. Each id removes every store item whose 企业ID
                // field equals it.
                List<string> selectIDs = JsonHelper.DeserializeObject<List<string>>(json);
                foreach (string guid in selectIDs)
                {
                    G7LocalBRIRALIN.Current.RemoveItems(p => p["企业ID"] == guid);
                }
                // Save runs once, after all removals. If a removal throws, Save is skipped, but
                // the removals that already ran remain in the in-memory store.
                G7LocalBRIRALIN.Current.Save();
                return true;
            }
            catch (Exception ex)
            {
                // Failures here use LogAndShow, unlike the field methods above, which use
                // LogAndShowInDebug.
                ServiceManager.LogAndShow(ex);
                return false;
            }
        }

        /// <summary>
        /// 保存json
        /// type=1：保存Json数据
        /// 其他：解析Json数据并合并保存
        /// </summary>
        /// <param name="jsonData"></param>
        public void saveJson(string jsonData, int type)
        {
            try
            {
                // Type 1 replaces briralin.db with the given text as it is, without parsing it.
                if (type == 1)
                {
                    var path = Path.Combine(ServiceManager.AppRoot, "localdb", "briralin.db");

                    // The text is not parsed or checked, so any string becomes the new content of
                    // briralin.db.
                    File.WriteAllText(path, jsonData, Encoding.UTF8);
                }
                else
                {
                    // The posted library has the same 企业库信息 shape that is stored in briralin.db.
                    企业库信息 企业信息列表jsonData = JsonHelper.DeserializeObject<企业库信息>(jsonData);
                    var path = Path.Combine(ServiceManager.AppRoot, "localdb", "briralin.db");

                    // briralin.db must already exist and hold a readable library. A missing or
                    // unparseable file ends in the catch, and nothing is merged.
                    企业库信息 企业信息列表数据 = JsonHelper.DeserializeObject<企业库信息>(File.ReadAllText(path, Encoding.UTF8));

                    // Companies are matched by exact 单位名称 only. The posted 企业ID is not compared
                    // with the stored ids.
                    foreach (var qyItem in 企业信息列表jsonData.企业)
                    {
                        // If the stored library holds several companies with the same name, only
                        // the first one receives the merge.
                        企业信息 yscomp = 企业信息列表数据.企业.FirstOrDefault(p => p.单位名称 == qyItem.单位名称);
                        if (yscomp == null)
                        {
                            // A company not yet on disk is appended with its posted 企业ID, and its
                            // rows below are selected by that id.
                            企业信息列表数据.企业.Add(qyItem);
                            var qy_GUID = qyItem.企业ID;

                            企业信息列表数据.企业资质.AddRange(企业信息列表jsonData.企业资质.Where(p => p.企业ID == qy_GUID));
                            // This loop renews GUID for every stored row with this 企业ID, which
                            // includes the rows added on the line above.
                            foreach (var item in 企业信息列表数据.企业资质.Where(p => p.企业ID == qy_GUID))
                            {
                                item.GUID = GuidHelper.GetGuid();
                            }

                            企业信息列表数据.企业奖项.AddRange(企业信息列表jsonData.企业奖项.Where(p => p.企业ID == qy_GUID));
                            foreach (var item in 企业信息列表数据.企业奖项.Where(p => p.企业ID == qy_GUID))
                            {
                                item.GUID = GuidHelper.GetGuid();
                            }

                            企业信息列表数据.企业业绩.AddRange(企业信息列表jsonData.企业业绩.Where(p => p.企业ID == qy_GUID));
                            foreach (var item in 企业信息列表数据.企业业绩.Where(p => p.企业ID == qy_GUID))
                            {
                                item.GUID = GuidHelper.GetGuid();
                            }

                            企业信息列表数据.企业人员.AddRange(企业信息列表jsonData.企业人员.Where(p => p.企业ID == qy_GUID));

                            // Each person gets a new GUID but keeps 人员ID, and that id is used to
                            // pull that person's awards and project records.
                            foreach (var rys in 企业信息列表数据.企业人员.Where(p => p.企业ID == qy_GUID))
                            {
                                rys.GUID = GuidHelper.GetGuid();
                                var ry_GUID = rys.人员ID;

                                // For a new company, person rows are matched by both 企业ID and
                                // 人员ID. The existing-company branch below matches by card number
                                // instead.
                                企业信息列表数据.人员获奖.AddRange(企业信息列表jsonData.人员获奖.Where(p => p.企业ID == qy_GUID && p.人员ID == ry_GUID));

                                foreach (var item in 企业信息列表数据.人员获奖.Where(p => p.企业ID == qy_GUID && p.人员ID == ry_GUID))
                                {
                                    item.GUID = GuidHelper.GetGuid();
                                }

                                企业信息列表数据.人员业绩.AddRange(企业信息列表jsonData.人员业绩.Where(p => p.企业ID == qy_GUID && p.人员ID == ry_GUID));

                                foreach (var item in 企业信息列表数据.人员业绩.Where(p => p.企业ID == qy_GUID && p.人员ID == ry_GUID))
                                {
                                    item.GUID = GuidHelper.GetGuid();
                                }
                            }
                        }
                        else
                        {
                            // For a company already on disk, only these six fields are
                            // overwritten. The stored 企业ID and name are kept.
                            yscomp.单位名称缩写 = qyItem.单位名称缩写;
                            yscomp.统一社会信用代码 = qyItem.统一社会信用代码;
                            yscomp.法定代表人姓名 = qyItem.法定代表人姓名;
                            yscomp.法定代表人身份证件类型 = qyItem.法定代表人身份证件类型;
                            yscomp.法定代表人证件号码 = qyItem.法定代表人证件号码;
                            yscomp.办公地址 = qyItem.办公地址;
                            // qy_GUID is the posted company's id and ys_GUID is the stored one.
                            // Rows posted under qy_GUID are moved onto ys_GUID.
                            var qy_GUID = qyItem.企业ID;
                            var ys_GUID = yscomp.企业ID;

                            // Posted rows are appended with no duplicate check. For example, 2
                            // stored qualifications plus 3 posted ones give 5 rows, all with 企业ID
                            // set to ys_GUID and each with a new GUID.
                            企业信息列表数据.企业资质.AddRange(企业信息列表jsonData.企业资质.Where(p => p.企业ID == qy_GUID));
                            foreach (var item in 企业信息列表数据.企业资质.Where(p => p.企业ID == ys_GUID || p.企业ID == qy_GUID))
                            {
                                item.GUID = GuidHelper.GetGuid();
                                item.企业ID = ys_GUID;
                            }

                            企业信息列表数据.企业奖项.AddRange(企业信息列表jsonData.企业奖项.Where(p => p.企业ID == qy_GUID));
                            foreach (var item in 企业信息列表数据.企业奖项.Where(p => p.企业ID == ys_GUID || p.企业ID == qy_GUID))
                            {
                                item.GUID = GuidHelper.GetGuid();
                                item.企业ID = ys_GUID;
                            }

                            企业信息列表数据.企业业绩.AddRange(企业信息列表jsonData.企业业绩.Where(p => p.企业ID == qy_GUID));
                            foreach (var item in 企业信息列表数据.企业业绩.Where(p => p.企业ID == ys_GUID || p.企业ID == qy_GUID))
                            {
                                item.GUID = GuidHelper.GetGuid();
                                item.企业ID = ys_GUID;
                            }

                            // Posted people are appended and moved to the stored company. Each
                            // keeps its own 人员ID.
                            企业信息列表数据.企业人员.AddRange(企业信息列表jsonData.企业人员.Where(p => p.企业ID == qy_GUID));
                            foreach (var item in 企业信息列表数据.企业人员.Where(p => p.企业ID == ys_GUID || p.企业ID == qy_GUID))
                            {
                                item.GUID = GuidHelper.GetGuid();
                                item.企业ID = ys_GUID;
                            }

                            // This loop covers every person now under the stored company,
                            // including people who were already there before the merge.
                            foreach (var rys in 企业信息列表数据.企业人员.Where(p => p.企业ID == ys_GUID))
                            {
                                var ry_GUID = rys.人员ID;
                                var cardID = rys.证件号码;

                                // Person awards are matched by 项目负责人证件号码 against the person's
                                // 证件号码, not by 人员ID. Matching rows take the stored company id and
                                // this person's 人员ID. Each person in the loop appends the posted
                                // rows for its card number, so if two people under the company
                                // share a number, those rows are appended once per person.
                                企业信息列表数据.人员获奖.AddRange(企业信息列表jsonData.人员获奖.Where(p => p.企业ID == qy_GUID && p.项目负责人证件号码 == cardID));
                                foreach (var item in 企业信息列表数据.人员获奖.Where(p => (p.企业ID == ys_GUID || p.企业ID == qy_GUID) && p.项目负责人证件号码 == cardID))
                                {
                                    item.GUID = GuidHelper.GetGuid();
                                    item.企业ID = ys_GUID;
                                    item.人员ID = ry_GUID;
                                }

                                // Project records are merged the same way as the awards above,
                                // keyed by card number.
                                企业信息列表数据.人员业绩.AddRange(企业信息列表jsonData.人员业绩.Where(p => p.企业ID == qy_GUID && p.项目负责人证件号码 == cardID));
                                foreach (var item in 企业信息列表数据.人员业绩.Where(p => (p.企业ID == ys_GUID || p.企业ID == qy_GUID) && p.项目负责人证件号码 == cardID))
                                {
                                    item.GUID = GuidHelper.GetGuid();
                                    item.企业ID = ys_GUID;
                                    item.人员ID = ry_GUID;
                                }
                            }
                        }
                    }
                    // The whole store is written back in one go. An exception before this line
                    // leaves briralin.db unchanged, and the edit window is not reopened.
                    File.WriteAllText(path, JsonHelper.SerializeObject(企业信息列表数据), Encoding.UTF8);
                }

                // Both branches end by closing the current window and opening the edit window.
                jsOpenBRIRALINEditWindow();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex, "");
            }
        }

        /// <summary>
        /// 获取所有企业
        /// type=1：获取全部企业
        /// type=2：获取增量企业
        /// </summary>
        /// <returns></returns>
        public string jsGetValueByType(int type)
        {
            try
            {
                if (type == 1)
                {
                    // This returns the list last loaded by jsImportQY, not the contents of briralin.db.
                    return JsonHelper.SerializeObject(企业信息列表);
                }
                else if (type == 2)
                {
                    var path = Path.Combine(ServiceManager.AppRoot, "localdb", "briralin.db");

                    // The file on disk is the baseline for the comparison. If it is missing or
                    // unreadable, the call returns an empty string.
                    企业库信息 企业信息列表数据 = JsonHelper.DeserializeObject<企业库信息>(File.ReadAllText(path, Encoding.UTF8));

                    // The delta is rebuilt from scratch on each call by comparing the imported
                    // list in memory with briralin.db on disk.
                    增量企业信息列表 = new 企业库信息();

                    // Imported companies are matched to stored ones by exact 单位名称, just as
                    // saveJson does.
                    foreach (var qyItem in 企业信息列表.企业)
                    {
                        企业信息 yscomp = 企业信息列表数据.企业.FirstOrDefault(p => p.单位名称 == qyItem.单位名称);

                        if (yscomp == null)
                        {
                            // A company not on disk goes into the delta in full, together with
                            // every one of its rows, without any per-row comparison.
                            增量企业信息列表.企业.Add(qyItem);
                            var qy_GUID = qyItem.企业ID;
                            增量企业信息列表.企业资质.AddRange(企业信息列表.企业资质.Where(p => p.企业ID == qy_GUID));
                            增量企业信息列表.企业奖项.AddRange(企业信息列表.企业奖项.Where(p => p.企业ID == qy_GUID));
                            增量企业信息列表.企业业绩.AddRange(企业信息列表.企业业绩.Where(p => p.企业ID == qy_GUID));
                            增量企业信息列表.企业人员.AddRange(企业信息列表.企业人员.Where(p => p.企业ID == qy_GUID));
                            增量企业信息列表.人员获奖.AddRange(企业信息列表.人员获奖.Where(p => p.企业ID == qy_GUID));
                            增量企业信息列表.人员业绩.AddRange(企业信息列表.人员业绩.Where(p => p.企业ID == qy_GUID));
                        }
                        else
                        {

                            // count adds up new company-level rows: qualifications, awards,
                            // project records and people. The company itself is added to the delta
                            // only if this count is above zero.
                            var count = 0;
                            var qy_GUID = qyItem.企业ID;
                            var ysqy_GUID = yscomp.企业ID;
                            //企业资质
                            var qyzzs = 企业信息列表.企业资质.Where(p => p.企业ID == qyItem.企业ID).ToList();
                            var ltqyzzs = 企业信息列表数据.企业资质.Where(p => p.企业ID == ysqy_GUID);
                            foreach (var qyzzItem in ltqyzzs)
                            {
                                // Any stored qualification with the same 资质名称 removes every
                                // imported one with that name. For example, imported [X, Y]
                                // against stored [X] leaves [Y] and adds 1 to count.
                                foreach (var sameItem in 企业信息列表.企业资质.Where(p => p.企业ID == qy_GUID && p.资质名称 == qyzzItem.资质名称))
                                {
                                    qyzzs.Remove(sameItem);
                                }
                            }
                            count += qyzzs.Count;
                            增量企业信息列表.企业资质.AddRange(qyzzs);


                            //企业奖项
                            var jxs = 企业信息列表.企业奖项.Where(p => p.企业ID == qyItem.企业ID).ToList();
                            var ltqyjxs = 企业信息列表数据.企业奖项.Where(p => p.企业ID == ysqy_GUID);
                            foreach (var qyzzItem in ltqyjxs)
                            {
                                foreach (var sameItem in 企业信息列表.企业奖项.Where(p => p.企业ID == qy_GUID && p.奖项和荣誉名称 == qyzzItem.奖项和荣誉名称))
                                {
                                    jxs.Remove(sameItem);
                                }
                            }
                            count += jxs.Count;
                            增量企业信息列表.企业奖项.AddRange(jxs);


                            //业绩信息
                            var yjs = 企业信息列表.企业业绩.Where(p => p.企业ID == qyItem.企业ID).ToList();
                            var ltqyyjs = 企业信息列表数据.企业业绩.Where(p => p.企业ID == ysqy_GUID);
                            foreach (var qyzzItem in ltqyyjs)
                            {
                                foreach (var sameItem in 企业信息列表.企业业绩.Where(p => p.企业ID == qy_GUID && p.项目名称 == qyzzItem.项目名称))
                                {
                                    yjs.Remove(sameItem);
                                }
                            }
                            count += yjs.Count;
                            增量企业信息列表.企业业绩.AddRange(yjs);


                            //企业人员
                            var rys = 企业信息列表.企业人员.Where(p => p.企业ID == qyItem.企业ID).ToList();
                            var ltqyrys = 企业信息列表数据.企业人员.Where(p => p.企业ID == ysqy_GUID);
                            foreach (var qyzzItem in ltqyrys)
                            {
                                // People are compared by 证件号码, so an imported person whose card
                                // number is already on disk is left out of the delta.
                                foreach (var sameItem in 企业信息列表.企业人员.Where(p => p.企业ID == qy_GUID && p.证件号码 == qyzzItem.证件号码))
                                {
                                    rys.Remove(sameItem);
                                }
                            }
                            count += rys.Count;
                            增量企业信息列表.企业人员.AddRange(rys);

                            // Only people not already on disk are checked for awards and project
                            // records. Rows belonging to a person who is already stored are not
                            // added here.
                            foreach (var rItem in rys)
                            {

                                var ry_GUID = rItem.人员ID;

                                var jjs = 企业信息列表.人员获奖.Where(p => p.企业ID == qyItem.企业ID && p.人员ID == ry_GUID).ToList();

                                // The comparison list is every stored person award in the company,
                                // not just this person's. A 获奖名称 match with anyone's award removes
                                // the imported row.
                                var ltjjs = 企业信息列表数据.人员获奖.Where(p => p.企业ID == ysqy_GUID);
                                foreach (var qyzzItem in ltjjs)
                                {
                                    foreach (var sameItem in 企业信息列表.人员获奖.Where(p => p.企业ID == qy_GUID && p.人员ID == ry_GUID && p.获奖名称 == qyzzItem.获奖名称))
                                    {
                                        jjs.Remove(sameItem);
                                    }
                                }

                                增量企业信息列表.人员获奖.AddRange(jjs);

                                var yjys = 企业信息列表.人员业绩.Where(p => p.企业ID == qyItem.企业ID && p.人员ID == ry_GUID).ToList();
                                var ltyjys = 企业信息列表数据.人员业绩.Where(p => p.企业ID == ysqy_GUID);
                                foreach (var qyzzItem in ltyjys)
                                {
                                    // Project records are compared by 项目名称 against all stored
                                    // person records of the company, not just this person's.
                                    foreach (var sameItem in 企业信息列表.人员业绩.Where(p => p.企业ID == qy_GUID && p.人员ID == ry_GUID && p.项目名称 == qyzzItem.项目名称))
                                    {
                                        yjys.Remove(sameItem);
                                    }
                                }
                                增量企业信息列表.人员业绩.AddRange(yjys);
                            }
                            // The company enters the delta with its imported 企业ID, which matches
                            // the 企业ID on the rows added above.
                            if (count > 0) 增量企业信息列表.企业.Add(qyItem);
                        }
                    }
                    return JsonHelper.SerializeObject(增量企业信息列表);
                }
                else
                {
                    // Any type other than 1 or 2 ends in the catch and returns an empty string.
                    throw new Exception("不支持的类型！");
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex, "");
                return "";
            }
        }

        /// <summary>
        /// 是否直接导入
        /// </summary>
        /// <param name="isDirectImport"></param>
        /// <returns></returns>
        public bool jsImportQY(int isDirectImport)
        {
            bool result = false;
            try
            {

                // The current window is closed before the file dialog opens. Every exit path after
                // this point reopens a window, except for an unsupported extension or an exception
                // thrown before a window is opened.
                ServiceManager.g7JsAdapter.window.closeFromCancel();

                OpenFileDialog sdlg = new OpenFileDialog();
                sdlg.Filter = string.Format("文件|{0}", "*.geblib;*.etubasedata");
                var bl = sdlg.ShowDialog();

                // Cancelling reopens the edit window and returns false without showing an error.
                if (bl == null || !bl.Value)
                {
                    GApplication.Invoke(() => G7LocalBRIRALIN.OpenBRIRALINEditWindowWithMutex());
                    return false;
                }

                string filepath = sdlg.FileName;
                var extension = Path.GetExtension(filepath);
                // The previous import is discarded here, before any parsing, so a failed parse
                // leaves an empty or partly filled list.
                企业信息列表 = new 企业库信息();

                if (extension == ".etubasedata")
                {
                    // The extraction folder is named by the MD5 of the package path, so importing
                    // the same path again reuses the same folder.
                    string tempdatapath = Path.Combine(ServiceManager.TempDatas, "ETQYK", MD5Helper.GetMD5FromString(filepath));
                    ZipHelper.UnZipFile(filepath, tempdatapath, false);
                    var tempxmlpath = Path.Combine(tempdatapath, "HistoryBaseData.xml");
                    if (File.Exists(tempxmlpath))
                    {
                        XmlDocument hbdoc = new XmlDocument();
                        hbdoc.Load(tempxmlpath);
                        // If there is no HistoryBaseData root, hbroot is null and the loop below
                        // throws. The import then ends in the catch and returns false.
                        XmlNode hbroot = hbdoc.SelectSingleNode("HistoryBaseData");
                        foreach (XmlNode dwall in hbroot.SelectNodes("BaseData[@type='table_dw']/BaseDataItem"))
                        {
                            XmlElement dwitem = dwall as XmlElement;
                            企业信息 cominfo = new 企业信息();
                            cominfo.Selection = false;
                            cominfo.GUID = dwitem.GetAttribute("guid");

                            // 企业ID is generated fresh on every import, so importing the same
                            // package twice gives different ids. Later comparisons match companies
                            // by 单位名称 instead.
                            cominfo.企业ID = GuidHelper.GetGuid();
                            cominfo.单位名称 = dwall.SelectSingleNode("dwmc")?.InnerText;//当前单位名称
                            cominfo.单位名称缩写 = dwall.SelectSingleNode("dwjc")?.InnerText;// 当前单位简称
                            cominfo.统一社会信用代码 = dwall.SelectSingleNode("jgdmz")?.InnerText;// 当前单位证书编码
                            cominfo.法定代表人姓名 = dwall.SelectSingleNode("fddbr")?.InnerText;
                            cominfo.法定代表人身份证件类型 = dwall.SelectSingleNode("fddbr_zjlx")?.InnerText;
                            cominfo.法定代表人证件号码 = dwall.SelectSingleNode("fddbr_zjh")?.InnerText;

                            cominfo.办公地址 = dwall.SelectSingleNode("tbr_dz")?.InnerText;
                            // Awards are listed under the company only as guid references, and
                            // each full record is looked up in the root-level table_jxhry.
                            foreach (XmlElement jxall in dwall.SelectNodes("BaseData[@type='table_jxhry']/BaseDataItem"))
                            {
                                var id = jxall.GetAttribute("guid");
                                var jxnode = hbroot.SelectSingleNode(string.Format("BaseData[@type='table_jxhry']/BaseDataItem[@guid='{0}']", id));
                                // Unlike the person-level loops further down, a guid with no
                                // matching record is not skipped here. The lookup returns null,
                                // the next dereference throws, and the whole import fails.
                                XmlElement jxitem = jxnode as XmlElement;
                                企业奖项 jxinfo = new 企业奖项();
                                jxinfo.Selection = false;
                                jxinfo.GUID = jxitem.GetAttribute("guid");

                                jxinfo.企业ID = cominfo?.企业ID;
                                jxinfo.企业名称 = cominfo?.单位名称;
                                jxinfo.统一社会信用代码 = cominfo.统一社会信用代码;
                                jxinfo.取得日期 = jxnode.SelectSingleNode("qdrq")?.InnerText;
                                jxinfo.奖项和荣誉名称 = jxnode.SelectSingleNode("name")?.InnerText;
                                jxinfo.获奖项目 = jxnode.SelectSingleNode("hjxm")?.InnerText;
                                jxinfo.颁发部门 = jxnode.SelectSingleNode("bfbm")?.InnerText;
                                企业信息列表.企业奖项.Add(jxinfo);
                            }
                            //业绩
                            foreach (XmlElement yjall in dwall.SelectNodes("BaseData[@type='table_xmyj']/BaseDataItem"))
                            {
                                var id = yjall.GetAttribute("guid");
                                var yjnode = hbroot.SelectSingleNode(string.Format("BaseData[@type='table_xmyj']/BaseDataItem[@guid='{0}']", id));
                                XmlElement yjitem = yjnode as XmlElement;
                                企业业绩 yjinfo = new 企业业绩();
                                yjinfo.Selection = false;
                                yjinfo.GUID = yjitem.GetAttribute("guid");

                                yjinfo.企业ID = cominfo?.企业ID;
                                yjinfo.企业名称 = cominfo?.单位名称;
                                yjinfo.统一社会信用代码 = cominfo.统一社会信用代码;
                                yjinfo.项目编号 = yjnode.SelectSingleNode("xmbh")?.InnerText;
                                yjinfo.项目名称 = yjnode.SelectSingleNode("xmmc")?.InnerText;
                                yjinfo.项目类型 = yjnode.SelectSingleNode("xmlx")?.InnerText;
                                yjinfo.工程规模 = yjnode.SelectSingleNode("gm")?.InnerText;
                                yjinfo.发包人名称 = yjnode.SelectSingleNode("fbr")?.InnerText;
                                yjinfo.合同金额 = yjnode.SelectSingleNode("htj")?.InnerText;
                                yjinfo.合同签订日期 = yjnode.SelectSingleNode("htqdrq")?.InnerText;
                                // Anything except the exact text "否" counts as true, including a
                                // missing sfzj node.
                                yjinfo.是否在建项目 = yjnode.SelectSingleNode("sfzj")?.InnerText == "否" ? false : true;
                                // Start and end are joined with a dash. For example, kgrq "2020"
                                // and jgrq "2021" give "2020-2021", and if both are missing the
                                // result is "-".
                                yjinfo.开竣工日期 = yjnode.SelectSingleNode("kgrq")?.InnerText + "-" + yjnode.SelectSingleNode("jgrq")?.InnerText;
                                企业信息列表.企业业绩.Add(yjinfo);
                            }
                            // Qualifications are read directly from the company's own child items,
                            // with no root-level lookup.
                            foreach (XmlNode zzall in dwall.SelectNodes("BaseData[@type='table_dwzz']/BaseDataItem"))
                            {
                                XmlElement zzitem = zzall as XmlElement;
                                企业资质 zzinfo = new 企业资质();
                                zzinfo.Selection = false;
                                zzinfo.GUID = zzitem.GetAttribute("guid");

                                zzinfo.企业ID = cominfo?.企业ID;
                                zzinfo.企业名称 = cominfo?.单位名称;
                                zzinfo.资质名称 = zzall.SelectSingleNode("zzmc")?.InnerText;
                                zzinfo.资质等级 = zzall.SelectSingleNode("zzdj")?.InnerText;
                                zzinfo.资质有效日期 = zzall.SelectSingleNode("zz_time")?.InnerText;
                                zzinfo.资质证书编号 = zzall.SelectSingleNode("zzzsbh")?.InnerText;
                                zzinfo.统一社会信用代码 = cominfo.统一社会信用代码;
                                企业信息列表.企业资质.Add(zzinfo);
                            }

                            // People are taken from the root-level table_ry and not from this
                            // company's node. Every person in the package is therefore added under
                            // each company, with a separate 人员ID each time.
                            foreach (XmlNode ryall in hbroot.SelectNodes("BaseData[@type='table_ry']/BaseDataItem"))
                            {
                                XmlElement ryitem = ryall as XmlElement;
                                企业人员 ryinfo = new 企业人员();
                                ryinfo.Selection = false;
                                ryinfo.GUID = ryitem.GetAttribute("guid");
                                ryinfo.企业ID = cominfo?.企业ID;
                                ryinfo.企业名称 = cominfo?.单位名称;
                                ryinfo.人员ID = GuidHelper.GetGuid();
                                // A person item without a table_ryqkb child leaves qknode null,
                                // and the next line throws, which ends the import.
                                var qknode = ryall.SelectSingleNode("BaseData[@type='table_ryqkb']/BaseDataItem");
                                ryinfo.姓名 = qknode.SelectSingleNode("name")?.InnerText;
                                ryinfo.性别 = qknode.SelectSingleNode("xb")?.InnerText;
                                ryinfo.出生年月 = qknode.SelectSingleNode("csny")?.InnerText;
                                ryinfo.职称 = qknode.SelectSingleNode("zc")?.InnerText;
                                ryinfo.专业 = qknode.SelectSingleNode("byzy")?.InnerText;
                                ryinfo.学历 = qknode.SelectSingleNode("xl")?.InnerText;
                                ryinfo.身份证件类型 = qknode.SelectSingleNode("sfzjlx")?.InnerText;
                                ryinfo.证件号码 = qknode.SelectSingleNode("zjhm")?.InnerText;
                                string bysj = string.Empty;
                                try
                                {
                                    // Convert.ToDateTime on a null string gives DateTime.MinValue,
                                    // so a missing bysj node produces that value's text rather
                                    // than an empty string. Text that cannot be parsed is caught
                                    // and gives an empty string.
                                    bysj = Convert.ToDateTime(qknode.SelectSingleNode("bysj")?.InnerText).ToString();
                                }
                                catch { bysj = ""; }
                                ryinfo.毕业时间 = bysj;
                                ryinfo.学校 = qknode.SelectSingleNode("byxx")?.InnerText;
                                // The position is read from the person item itself, not from the
                                // 情况 child node.
                                ryinfo.职务岗位 = ryitem.SelectSingleNode("zw")?.InnerText;
                                // Only the first certificate item is read, and it is optional.
                                var zgzsnode = ryall.SelectSingleNode("BaseData[@type='table_zs']/BaseDataItem");
                                if (zgzsnode != null)
                                {
                                    ryinfo.执业资格证书专业 = zgzsnode.SelectSingleNode("zy")?.InnerText;
                                    ryinfo.执业资格证书名称 = zgzsnode.SelectSingleNode("name")?.InnerText;
                                    ryinfo.执业资格证书级别 = zgzsnode.SelectSingleNode("jb")?.InnerText;
                                    ryinfo.执业资格证书编号 = zgzsnode.SelectSingleNode("zh")?.InnerText;
                                    ryinfo.注册类别 = zgzsnode.SelectSingleNode("zclb")?.InnerText;
                                    ryinfo.注册单位 = zgzsnode.SelectSingleNode("zcdw")?.InnerText;
                                    ryinfo.注册专业 = zgzsnode.SelectSingleNode("zczy")?.InnerText;
                                    ryinfo.注册号 = zgzsnode.SelectSingleNode("zch")?.InnerText;
                                    ryinfo.注册有效期 = zgzsnode.SelectSingleNode("zcyxq")?.InnerText;
                                }
                                // Person awards are looked up at root level by guid. A guid with
                                // no matching record is skipped.
                                foreach (XmlElement jjryitem in ryall.SelectNodes("BaseData[@type='table_jxhry']/BaseDataItem"))
                                {
                                    var guid = jjryitem.GetAttribute("guid");
                                    var jqnode = hbroot.SelectSingleNode(string.Format("BaseData[@type='table_jxhry']/BaseDataItem[@guid='{0}']", guid));
                                    if (jqnode != null)
                                    {
                                        XmlElement jqitem = jqnode as XmlElement;
                                        人员获奖 jqinfo = new 人员获奖();
                                        jqinfo.Selection = false;
                                        jqinfo.GUID = guid;
                                        jqinfo.人员ID = ryinfo.人员ID;

                                        jqinfo.企业ID = cominfo?.企业ID;
                                        jqinfo.企业名称 = cominfo?.单位名称;

                                        jqinfo.获奖日期 = jqnode.SelectSingleNode("qdrq")?.InnerText;
                                        jqinfo.获奖名称 = jqnode.SelectSingleNode("name")?.InnerText;
                                        jqinfo.颁发部门 = jqnode.SelectSingleNode("bfbm")?.InnerText;
                                        jqinfo.姓名 = ryinfo.姓名;
                                        // The card number copied here is the key that saveJson's
                                        // existing-company merge uses to attach awards to a
                                        // person.
                                        jqinfo.项目负责人证件号码 = ryinfo.证件号码;

                                        企业信息列表.人员获奖.Add(jqinfo);
                                    }
                                }

                                //项目业绩
                                foreach (XmlElement yjs in ryall.SelectNodes("BaseData[@type='table_xmyj']/BaseDataItem"))
                                {
                                    var guid = yjs.GetAttribute("guid");
                                    var yjnode = hbroot.SelectSingleNode(string.Format("BaseData[@type='table_xmyj']/BaseDataItem[@guid='{0}']", guid));
                                    if (yjnode != null)
                                    {
                                        人员业绩 yjinfo = new 人员业绩();
                                        yjinfo.Selection = false;
                                        yjinfo.GUID = guid;
                                        yjinfo.人员ID = ryinfo?.人员ID;
                                        yjinfo.项目编号 = yjnode.SelectSingleNode("xmbh")?.InnerText;
                                        yjinfo.项目名称 = yjnode.SelectSingleNode("xmmc")?.InnerText;
                                        yjinfo.项目类型 = yjnode.SelectSingleNode("xmlx")?.InnerText;
                                        yjinfo.工程规模 = yjnode.SelectSingleNode("gm")?.InnerText;
                                        yjinfo.发包人名称 = yjnode.SelectSingleNode("fbr")?.InnerText;
                                        yjinfo.合同金额 = yjnode.SelectSingleNode("htj")?.InnerText;
                                        yjinfo.合同签订日期 = yjnode.SelectSingleNode("htqdrq")?.InnerText;
                                        yjinfo.开竣工日期 = yjnode.SelectSingleNode("kgrq")?.InnerText + "-" + yjnode.SelectSingleNode("jgrq")?.InnerText;
                                        yjinfo.企业ID = cominfo?.企业ID;
                                        yjinfo.企业名称 = cominfo?.单位名称;
                                        yjinfo.姓名 = ryinfo?.姓名;
                                        yjinfo.项目负责人证件号码 = ryinfo?.证件号码;
                                        yjinfo.是否在建项目 = yjnode.SelectSingleNode("sfzj")?.InnerText == "否" ? false : true;
                                        企业信息列表.人员业绩.Add(yjinfo);
                                    }
                                }
                                // The person is added only after its awards and project records
                                // have been collected.
                                企业信息列表.企业人员.Add(ryinfo);
                            }
                            // The company is added last, after all of its child rows.
                            企业信息列表.企业.Add(cominfo);
                        }

                        // Direct import overwrites briralin.db with the parsed package instead of
                        // merging. Otherwise the list stays in memory for the select window.
                        if (isDirectImport == 1)
                        {
                            var path = Path.Combine(ServiceManager.AppRoot, "localdb", "briralin.db");
                            File.WriteAllText(path, JsonHelper.SerializeObject(企业信息列表), Encoding.UTF8);
                            // Direct import replaces the whole of briralin.db with the parsed
                            // package; nothing already stored is kept.
                            jsOpenBRIRALINEditWindow();
                        }
                        else
                        {
                            jsOpenBRIRALINSelectWindow();
                        }
                    }
                    else
                    {
                        jsOpenBRIRALINEditWindow();
                        // The edit window is opened before the throw, so the user is back in the
                        // editor when the error is shown and the method returns false.
                        throw new Exception("数据包中缺少数据文件！");
                    }
                }
                else if (extension == ".geblib")
                {
                    // With direct import, a .geblib package is copied over briralin.db unchanged.
                    // Otherwise it is parsed into memory for the select window.
                    if (isDirectImport == 1)
                    {
                        var path = Path.Combine(ServiceManager.AppRoot, "localdb", "briralin.db");
                        // Nothing is parsed first, so any file with this extension becomes the new
                        // briralin.db.
                        GFileHelper.FileCopy(filepath, path, 5);
                        jsOpenBRIRALINEditWindow();
                    }
                    else
                    {
                        // A .geblib file is read as the same JSON 企业库信息 format as briralin.db,
                        // which is the format jsExportQY copies out.
                        企业信息列表 = JsonHelper.DeserializeObject<企业库信息>(File.ReadAllText(filepath, Encoding.UTF8));
                        jsOpenBRIRALINSelectWindow();
                    }
                }
                else
                {
                    // The extension check is case-sensitive, so ".GEBLIB" or ".ETUBASEDATA" ends
                    // up here.
                    throw new Exception("不支持的数据格式！");
                }
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                ServiceManager.LogAndShow(ex);
            }
            return result;
        }

        /// <summary>
        /// 导出企业
        /// </summary>
        public void jsExportQY()
        {
            try
            {
                // jsGetValue returns an empty string when the read fails, and in that case the
                // export stops here with a message.
                if(string.IsNullOrEmpty(jsGetValue("企业")))
                {
                    throw new Exception("数据列表为空，无法导出！");
                }

                ServiceManager.g7JsAdapter.window.closeFromCancel();

                string path = Path.Combine(ServiceManager.AppRoot, "localdb", "briralin.db");

                SaveFileDialog sdlg = new SaveFileDialog();

                // The time uses full-width colons, since an ASCII colon is not valid in a Windows
                // file name. Month and day are written without leading zeros.
                string filename = string.Format("企业库基础数据包-[{0}]", DateTime.Now.ToString("yyyy-M-d HH：mm：ss"));

                // The dialog filter label is the suggested file name itself, and the filter allows
                // only .geblib.
                sdlg.Filter = string.Format(filename + "(*{0})|*{0}", ".geblib");
                sdlg.FileName = filename;

                var bl = sdlg.ShowDialog();

                // Cancelling reopens the edit window, the same as cancelling in jsImportQY.
                if (bl == null || !bl.Value)
                {
                    GApplication.Invoke(() => G7LocalBRIRALIN.OpenBRIRALINEditWindowWithMutex());
                    return;
                }

                // The exported package is the briralin.db file as stored, not the in-memory list.
                GFileHelper.FileCopy(path, sdlg.FileName, 5);

                // The success message is shown only after the copy has returned without throwing.
                GMessageHelper.Success("导出成功！");

                // Opens the folder that contains the exported package.
                System.Diagnostics.Process.Start(Path.GetDirectoryName(sdlg.FileName));
            }
            catch (Exception ex)
            {

                ServiceManager.LogAndShow(ex);
            }
        }

        /// <summary>
        /// 关闭填加修改企业页面，打开企业选择页面
        /// </summary>
        public void jsOpenBRIRALINSelectWindow()
        {
            try
            {
                // The current window is closed first, and the select window is then opened through
                // GApplication.Invoke.
                ServiceManager.g7JsAdapter.window.closeFromCancel();
                GApplication.Invoke(() => G7LocalBRIRALIN.OpenBRIRALINSelectWindowWithMutex());
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        /// <summary>
        /// 关闭当前企业页面，打开企业编辑页面
        /// </summary>
        public void jsOpenBRIRALINEditWindow()
        {
            try
            {
                // jsImportQY and saveJson call this same sequence after they have written
                // briralin.db.
                ServiceManager.g7JsAdapter.window.closeFromCancel();
                GApplication.Invoke(() => G7LocalBRIRALIN.OpenBRIRALINEditWindowWithMutex());
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
    }
}
