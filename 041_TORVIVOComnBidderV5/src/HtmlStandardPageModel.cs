/*
 * Serves as the default page model for an HTML page that has no dedicated model class, and is
 * bound to one file path whose name without extension is the page id. It reads the page's
 * registered items from HtmlItemsHelper and fetches each item's value from either QYData or the
 * Data model. SumErrorCount runs each value through ValidateHelper rules and counts the failures.
 * CalcValueMark joins the values and hashes them, so a change in any input changes the mark. Items
 * whose path contains ".*." stand for every row of a list.
 */
using TORVIVO.Framework;
using TORVIVO.CompanyPkg;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 首页可以直接绑定字段PageFields
    /// DotNetBrowser 在前端使用方式
    /// document.querySelector('#p_PageFields li b').innerText="23"
    /// </summary>
    public class HtmlStandardPageModel : HtmlPageModel
    {
        private String currentpath = "";
        /// <summary>
        /// 指向当前的Html页面
        /// </summary>
        /// <param name="htmlpath"></param>
        public HtmlStandardPageModel(String htmlpath)
        {
            currentpath = htmlpath;
            // Turns off the inherited IsDoNotifyEnabled flag.
            IsDoNotifyEnabled = false;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<String> rf = new List<String>();
        /// <summary>
        /// Excluded from JSON serialization. Change notification fires only when a different list
        /// is assigned, not when items are added to the current one.
        /// </summary>
        [JsonIgnore]
        public List<String> PageFields { get { return rf; } private set { if (Object.Equals(rf, value)) return; rf = value; RaisePropertyChanged("PageFields"); } }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Int32 rg = 0;
        /// <summary>
        /// 页面项校验次数
        /// </summary>
        public Int32 PageItemCheckCount
        {
            get { return rg; }
            set
            {
                if (rg == value) return;
                rg = value;
                RaisePropertyChanged("PageItemCheckCount");
            }
        }

        /// <summary>
        /// 从页路径，取得业务名
        /// 这里的pageId是处理的文件名或模块名
        /// </summary>
        public string PageId { get { return Path.GetFileNameWithoutExtension(currentpath); } }



        #region 分层处理

        public bool IsDebug { get { return ServiceManager.IsDebug; } }


        /// <summary>
        /// PageModel 借用了Data模型的业务信息
        /// </summary>
        public DModel Data { get { return DataModel<DModel>.Current; } }



        public BRIRALINData QYData { get { return G7BRIRALIN.QYData; } }


        /// <summary>
        /// 计算当前页面的校验项数
        /// </summary>
        /// <returns></returns>
        public override Int32 SumErrorCount()
        {
            // An unregistered page reports a fixed count of 100 rather than zero.
            if (!HtmlItemsHelper.ContainsPage(PageId)) return 100;

            Int32 errorcount = 0;

            foreach (var itemname in HtmlItemsHelper.ReadItemList(PageId))
            {
                // A plain path validates one value, and each non-empty message from ValidateItem
                // counts as one error.
                if (!itemname.ItemName.Contains(".*."))
                {
                    errorcount += String.IsNullOrEmpty(ValidateItem(itemname.Source, itemname.ItemName)) ? 0 : 1;
                    continue;
                }

                //['key1.*.id','key1.*.name']处理数组中的所有子项,支持多维数组 key1.*.key2.*.name
                //'key1.*.key2.*.name'已保存在页面的每个DataColumn中
                var keyname = itemname.ItemName.Remove(itemname.ItemName.IndexOf(".*."));
                var datarows = Data.ReadListValue(keyname, "");
                // If the list is absent, it adds no errors.
                if (datarows == null) continue;
                // Everything after the first ".*." becomes the per-row key. For
                // "key1.*.key2.*.name", the list key is "key1" and the row key is "key2.*.name".
                var childkeyname = itemname.ItemName.Substring(itemname.ItemName.IndexOf(".*.") + 3);
                foreach (var row in datarows)
                {
                    // Each row is validated with its own value, so a list of three rows can add up
                    // to three errors for a single item.
                    errorcount += String.IsNullOrEmpty(ValidateItem(itemname.Source, itemname.ItemName, row.TryGetValue(childkeyname, null))) ? 0 : 1;
                }
            }

            return errorcount;

        }

        /// <summary>
        /// 计算页面校验值，检测页面输入值有没有发生改变
        /// </summary>
        /// <returns></returns>
        public override string CalcValueMark()
        {
            // With no registration, the mark is an empty string instead of a hash.
            if (!HtmlItemsHelper.ContainsPage(PageId)) return "";

            var hassets = new List<string>();
            var sets = new List<string>();

            foreach (var itemname in HtmlItemsHelper.ReadItemList(PageId))
            {
                //['key1.*.id','key1.*.name']处理数组中的所有子项,如果其中的任一项改变那么整个set都将视作检测通过
                //多维数组'key1.*.key2.*.name'
                //'key1.*.key2.*.name'已保存在页面的每个DataColumn中
                if (!itemname.ItemName.Contains(".*."))
                {
                    sets.Add(ReadItemValueString(itemname.Source, itemname.ItemName));
                    hassets.Add(itemname.ItemName);
                    continue;
                }

                var keyname = itemname.ItemName.Remove(itemname.ItemName.IndexOf(".*."));
                // A list item adds its whole list value once, however many ".*." items share that
                // list. For example, items "a", "b.*.x" and "b.*.y" give the set [value of a,
                // value of b].
                if (!hassets.Contains(keyname))
                {
                    sets.Add(ReadItemValueString(itemname.Source, keyname));
                    hassets.Add(keyname);
                }
            }

            if (ServiceManager.IsValueMarkDebug) ServiceManager.LogDebug(String.Format("{0}.{1}：{2}", ServiceManager.SlnService.CurrentSln.Project?.GUID, PageId, String.Join("&", sets)));
            // The values are joined with "&" before hashing, so the mark depends on the order of
            // items in the registered list.
            return SecurityHelper.MD5StringHash(String.Join("&", sets));
        }
        /// <summary>
        /// 从指定数据源读默认值
        /// </summary>
        /// <param name="source"></param>
        /// <param name="itemname"></param>
        /// <returns></returns>
        private String ReadItemValueString(String source, String itemname)
        {
            if (source == "QYData")
            {
                return QYData.ReadJsonValue(itemname);
            }
            else if (source == "Data")
            {
                // A Data key falls back to a "QY."-prefixed key when the plain key is absent. For
                // example, "Name" is then read as "QY.Name".
                return Data.ContainsKey(itemname) ? Data.ReadValue(itemname, null) : Data.ReadValue(String.Format("QY.{0}", itemname), null);
            }
            return "";
        }



        /// <summary>
        /// 按DMode模板读取验证规则解析得出错误信息
        /// 只返回第一个错误信息
        /// </summary>
        /// <returns></returns>
        public String ValidateItem(String source, String itemname)
        {
            // QYData items are validated only when QYData exposes a property of that name.
            // Otherwise, and for any other source, the result is an empty message.
            if (source == "QYData" && QYData.ItemPropertys.ContainsKey(itemname))
            {
                return ValidateHelper.FindExecuteRule(source, PageId, itemname, QYData.ItemPropertys[itemname]?.GetValue(QYData));
            }
            else if (source == "Data")
            {
                var Value = Data.ContainsKey(itemname) ? Data.ReadValue(itemname, null) : Data.ReadValue(String.Format("QY.{0}", itemname), null);

                return ValidateHelper.FindExecuteRule(source, PageId, itemname, Value);
            }
            return "";
        }


        /// <summary>
        /// 按给定的值读取验证规则解析得出错误信息
        /// </summary>
        /// <param name="source"></param>
        /// <param name="itemname"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public String ValidateItem(String source, String itemname, object value)
        {
            // For QYData the passed value is not used, and the property's current value is
            // validated instead, as in the overload above.
            if (source == "QYData" && QYData.ItemPropertys.ContainsKey(itemname))
            {
                return ValidateHelper.FindExecuteRule(source, PageId, itemname, QYData.ItemPropertys[itemname]?.GetValue(QYData));
            }
            else if (source == "Data")
            {
                return ValidateHelper.FindExecuteRule(source, PageId, itemname, value);
            }
            return "";
        }



        /// <summary>
        /// 登记页面字段
        /// </summary>
        /// <param name="pageId"></param>
        /// <param name="name"></param>
        public void RegistPageFieldForHtml(string pageId, string name)
        {
            // Keeps the list free of duplicates, using the same "pageId.name" key form as
            // HtmlFieldsHelper.
            if (!PageFields.Contains(String.Format("{0}.{1}", pageId, name)))
                PageFields.Add(String.Format("{0}.{1}", pageId, name));
        }


        #endregion
    }
}
