/*
 * Connects the browser-hosted page scripts to the bidding data. Each public method is called from
 * JavaScript, reads or writes DataModel.Current and StructureModel.Current, and returns plain
 * strings or JSON for the page. Page-binding methods register fields and items per page id with
 * the Html helpers; jsCheckPageItemOnCompleted then uses PModel's error count to log uncaught
 * bindings and fire DoReloadActionOnBrowser. Validation goes through PModel or through
 * ValidateHelper rules keyed by page id and item name. Attachment methods copy chosen files under
 * the solution's 示范文本 folder and later resolve the returned relative path back inside it, and the
 * CA methods read the inserted lock and check it against the lead bidder and the consortium list.
 * Most methods catch every exception, log it, and return an empty string, null, false or the
 * message instead of throwing to the script.
 */
#pragma warning disable CA1707 // 标识符不应包含下划线
using DocumentFormat.OpenXml.Packaging;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using System.Xml;
using DataModel = TORVIVO.Framework.DataModel<TORVIVO.ComnBidderV5.DModel>;
using StructureModel = TORVIVO.Framework.StructureModel<TORVIVO.ComnBidderV5.GModel>;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 支持JS方法调用
    /// </summary>
    public class JsTemplateAdapter
    {
        /// <summary>
        /// 用于前端获取数据
        /// </summary>
        public HtmlStandardPageModel PModel { get; set; }

        /// <summary>
        /// Serialized from PModel on every read, so the page receives the model's state at the
        /// moment it asks.
        /// </summary>
        public string datajson => JsonHelper.SerializeObject(PModel);

        /// <summary>
        /// 用于切换时替换Browser.TmpObject执行初始化页面
        /// </summary>
        public string jsTag { get; set; }

        /// <summary>
        /// Invoked by jsCheckPageItemOnCompleted after it clears the page's item list; when it is
        /// unset, that method skips the reload.
        /// </summary>
        public Action DoReloadActionOnBrowser { get; set; }

        /// <summary>
        /// Created together with the adapter, so scripts can reach extension members at once unless
        /// the property is later reassigned.
        /// </summary>
        public JsTemplateExtensionAdapter extension { get; set; } = new JsTemplateExtensionAdapter();

        /// <summary>
        /// 新建一个Guid
        /// </summary>
        /// <returns></returns>
        public string jsNewGUID()
        {
            // Delegates to GuidHelper so scripts get identifiers in the same format the attachment
            // import uses for stored file names.
            return GuidHelper.GetGuid();
        }

        /// <summary>
        /// 将当前页面字段加入维护序列
        /// </summary>
        /// <param name="pageId">当前页面Id</param>
        /// <param name="itemname">数据名称</param>
        public void jsRegistPageItem(string sourcename, string pageId, string itemname)
        {
            try
            {
                // The empty-name guard only runs when ServiceManager.IsDebug is set; otherwise an
                // empty name is passed on to HtmlItemsHelper unchanged.
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(itemname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return;
                }

                // Registration is keyed by source, page id and item name; jsUnRegistPageItem
                // removes the same triple, and jsCheckPageItemOnCompleted reads the list back for
                // logging.
                HtmlItemsHelper.RegistPageItemForHtml(sourcename, pageId, itemname);
            }
            catch (Exception e)
            {
                // Errors go to LogAndShowInDebug instead of propagating, so the script call
                // returns normally even when registration fails.
                ServiceManager.LogAndShowInDebug(e);
            }
        }

        public void jsRegistPageItemFinished(string pageId)
        {
            try
            {
                // Refreshes the workbench once the page reports that it has finished registering
                // its items.
                ServiceManager.UpdateWorkBench();
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
            }
        }

        public void jsCheckPageItemOnCompleted(string pageId)
        {
            try
            {
                // The || chain short-circuits, so PageItemCheckCount is incremented only when the
                // page id matches and PModel reports errors. Trace: the first such call sees 0,
                // bumps it to 1 and continues; a second call sees 1 >= 1 and returns, so logging
                // and reload happen at most once for that counter.
                if (PModel.PageId != pageId || PModel.SumErrorCount() <= 0 || (PModel.PageItemCheckCount++) >= 1)
                    return;
                var log = new Dictionary<string, string>();
                log.Add("PageId", pageId);
                // Items are listed as Source.ItemName joined by commas; if ReadItemList returns
                // null the ?. chain stops and the logged value is null.
                log.Add("字段列表", HtmlItemsHelper.ReadItemList(pageId)?.Select(p => $"{p.Source}.{p.ItemName}").Join(","));
                ServiceManager.LogAction((int)FnSort.未捕获的界面绑定数据, FnSort.未捕获的界面绑定数据.Name(), log);
                // The list is cleared before the reload so the re-rendered page registers its
                // items again from an empty list rather than adding to stale entries.
                HtmlItemsHelper.ClearItemList(pageId);
                if (DoReloadActionOnBrowser != null)
                    DoReloadActionOnBrowser();
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
            }
        }

        /// <summary>
        /// 将当前页面字段移出维护序列
        /// </summary>
        /// <param name="pageId">当前页面Id</param>
        /// <param name="itemname">数据名称</param>
        public void jsUnRegistPageItem(string sourcename, string pageId, string itemname)
        {
            try
            {
                // Same debug-only guard as registration; outside debug an empty name goes straight
                // to the removal call.
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(itemname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return;
                }

                // Mirror of jsRegistPageItem: removal uses the same source, page id and item name
                // triple.
                HtmlItemsHelper.RemovePageItemForHtml(sourcename, pageId, itemname);
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
            }
        }

        /// <summary>
        /// 传入原始值，返回显示值
        /// </summary>
        /// <param name="pageId">Rebind页面Id</param>
        /// <param name="name">名称翻译</param>
        /// <returns></returns>
        public string jsConvertFieldName(string pageId, string name)
        {
            try
            {
                // In debug mode every translated name is also recorded on PModel, the same
                // registration jsRegistPageFieldsList performs in bulk.
                if (ServiceManager.IsDebug)
                    PModel.RegistPageFieldForHtml(pageId, name);

                // Returns the display text mapped for this name on the page; any exception yields
                // GStr.Empty to the script.
                return HtmlFieldsHelper.ReadField(pageId, name);
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
                return GStr.Empty;
            }
        }

        /// <summary>
        /// 用于设置当前页面的维护序列
        /// </summary>
        /// <param name="listjson"></param>
        public void jsRegistPageFieldsList(string pageId, string listjson)
        {
            try
            {
                // listjson must be a JSON array of strings, e.g. ["A","B"] registers A and B.
                // Fields accumulate because nothing is cleared first, unlike
                // jsRegistPageItemsList. A null result from deserialization makes the foreach
                // throw, which lands in the catch.
                List<string> registerNames = JsonHelper.DeserializeObject<List<string>>(listjson);
                foreach (var registerName in registerNames)
                {
                    PModel.RegistPageFieldForHtml(pageId, registerName);
                }
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
            }
        }

        public void jsRegistPageItemsList(string pageId, string listjson)
        {
            try
            {
                // This replaces rather than appends: the "{pageId}.ALL" list is emptied first,
                // then every name is registered under source ALL. For page P1 and ["x","y"], list
                // P1.ALL ends holding exactly the items x and y.
                HtmlItemsHelper.ClearItemList($"{pageId}.ALL");
                foreach (var registerName in JsonHelper.DeserializeObject<List<string>>(listjson))
                {
                    HtmlItemsHelper.RegistPageItemForHtml("ALL", $"{pageId}.ALL", registerName);
                }
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
            }
        }

        public string jsGetValue(string propertyname)
        {
            try
            {
                // The value is JSON-encoded before it returns, so stored text abc reaches the
                // script as "abc" with quotes and must be parsed there; ReadValue is called with
                // "" as its second argument.
                return JsonHelper.SerializeObject(DataModel.Current.ReadValue(propertyname, ""));
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
                return GStr.Empty;
            }
        }

        public void jsSetValue(string propertyname, string value)
        {
            try
            {
                // Both guards here only apply in debug mode, where an empty name or a null value
                // is logged, shown as a warning and ignored.
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(propertyname))
                {
                    ServiceManager.LogDebug("前端传入了null字段名");
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return;
                }

                if (ServiceManager.IsDebug && value == null)
                {
                    ServiceManager.LogDebug(string.Format("前端保存数据[{0}]传入了错误的null值", propertyname));
                    GMessageHelper.ShowWarningInfo(string.Format("前端保存数据[{0}]传入了错误的null值", propertyname));
                    return;
                }

                // value must itself be a JSON string literal: a script sending "abc" including its
                // quotes stores abc, pairing with jsGetValue's encoding. jsSetListValue, by
                // contrast, stores value exactly as received.
                DataModel.Current.WriteValue(propertyname, JsonHelper.DeserializeObject<string>(value));
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
            }
        }

        public void jsRemoveValue(string propertyname)
        {
            try
            {
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(propertyname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return;
                }

                // Removes the key from DataModel.Current; only the debug guard above checks the
                // name.
                DataModel.Current.RemoveValue(propertyname);
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
            }
        }

        /// <summary>
        /// 调用一个数据绑定项的错误校验事件
        /// </summary>
        /// <param name="itemname">数据名称</param>
        /// <returns>错误目录</returns>
        public string jsValidate(string source, string itemname)
        {
            try
            {
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(itemname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return GStr.Empty;
                }

                // Returns PModel's validation text for the stored item value; on an exception the
                // message itself is returned, so the page displays it as the validation result.
                return PModel.ValidateItem(source, itemname);
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
                return e.Message;
            }
        }

        public string jsValidateValue(string source, string itemname, string value)
        {
            try
            {
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(itemname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return GStr.Empty;
                }

                // Passes the value the page is currently editing to ValidateItem's three-argument
                // overload, so a candidate can be checked before it is written.
                return PModel.ValidateItem(source, itemname, value);
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
                return e.Message;
            }
        }

        public bool jsIsItemRequired(string pageId, string itemname)
        {
            try
            {
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(itemname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return false;
                }
                // Required-ness is probed by running the item's Data rule on an empty value: a
                // non-empty result (an error for blank input) returns true, and an empty result
                // returns false.
                return !string.IsNullOrEmpty(ValidateHelper.FindExecuteRule("Data", pageId, itemname, ""));
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
                return false;
            }
        }

        public void jsDoMethod(string datasourceid, string methodname, string param)
        {
            try
            {
                // Defaults to the page model; a non-empty datasourceid instead selects a cached
                // NotifyModel, and an id missing from _Caches throws before any method lookup.
                NotifyModel model = PModel;
                if (!string.IsNullOrEmpty(datasourceid))
                {
                    if (!NotifyModel._Caches.ContainsKey(datasourceid))
                        throw new Exception(string.Format("缓存中没有找到对应数据[{0}]", datasourceid));

                    model = NotifyModel._Caches[datasourceid];
                }
                // GetMethods lists public methods, and the first one whose name matches is used.
                // If that first match does not take exactly one string, the call throws even when
                // another overload of the same name would fit.
                var method = model?.GetType()?.GetMethods();
                foreach (var m in method)
                {
                    if (m.Name == methodname)
                    {
                        var ps = m.GetParameters();
                        if (ps.Length != 1 || ps[0].ParameterType != typeof(string))
                            throw new Exception("绑定的方法仅支持一个string参数");

                        // Invoked with param as the only argument; any return value is discarded
                        // and the loop exits after the first match.
                        m.Invoke(model, new object[] { param });
                        return;
                    }
                }
                // An unmatched method name is reported only in debug mode; otherwise the call does
                // nothing.
                if (ServiceManager.IsDebug)
                    throw new Exception(string.Format("未定义[{0}]", methodname));
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
            }
        }

        public bool jsOpenWindow(string pagename, string tag, string title, double width, double height)
        {
            bool val = default;
            try
            {
                // The dialog is created and shown inside GApplication.Invoke and its boolean
                // result returned; pagename is resolved under the local web Resource folder. On
                // error val keeps its default of false.
                val = GApplication.Invoke(() => GMessageHelper.ShowDialogWithBg(
                    ServiceManager.CreateWindow(
                        new PM_通用弹框页面(LocalWeb.ResourcePath($"Resource/{pagename}"), tag, title, width, height)))
                );
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow(e);
            }
            return val;
        }

        public string jsToBigRMB(string value)
        {
            try
            {
                // Converts the amount text through the ToBigRMB extension; a conversion error is
                // shown and GStr.Empty returned.
                return value.ToBigRMB();
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow(e);
                return GStr.Empty;
            }
        }

        public string jsToBigRMB2(string data)
        {
            try
            {
                var bigStr = data.ToBigRMB();
                // When the wording contains 角 or 分, any 整 is stripped; results without those units
                // are returned unchanged.
                if (bigStr.Contains("角") || bigStr.Contains("分"))
                {
                    bigStr = bigStr.Replace("整", "");
                }
                return bigStr;
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow(e);
                return GStr.Empty;
            }
        }

        #region 项目信息

        public string getBidOpeningList()
        {
            try
            {
                // Only visible rows are projected. Each JsG8Item pairs the structural metadata
                // with the current value read under the item's Name, and editable is the inverse
                // of IsReadonly. On failure the error is shown and null, not a JSON array, is
                // returned.
                var daldarenBody = new List<JsG8Item>();
                foreach (var item in StructureModel.Current.开标信息)
                {
                    if (!item.IsVisable)
                    {
                        continue;
                    }
                    daldarenBody.Add(new JsG8Item
                    {
                        code = item.Code,
                        name = item.Name,
                        text = item.Text,
                        unit = item.Unit,
                        value = DataModel.Current.ReadValue<string>(item.Name),
                        stage = item.Stage,
                        visable = item.IsVisable,
                        editable = !item.IsReadonly
                    });
                }
                return JsonHelper.SerializeObject(daldarenBody);
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow(e);
                return null;
            }
        }

        /// <summary>
        /// 调用一个数据绑定项的错误校验事件
        /// </summary>
        /// <param name="itemname">数据名称</param>
        /// <returns>错误目录</returns>
        public string jsValidateBidOpeningItem(string itemname)
        {
            try
            {
                // An unknown or hidden item is treated as valid and returns an empty string.
                var item = StructureModel.Current.开标信息.FirstOrDefault(p => p.Name == itemname);
                if (item == null || !item.IsVisable)
                    return string.Empty;

                // The page id comes from the bidder adapter reached through
                // ServiceManager.g7JsAdapter, not from this adapter's PModel, so rules are looked
                // up under that page.
                var pageId = ((ServiceManager.g7JsAdapter.business as JsBusinessAdapter).bidder.PModel).PageId;
                // A rule registered under the item name wins. Otherwise a Type tag selects a
                // shared rule named "{pageId}.TYPE_{type}"; for example, page P1 with Type=Money
                // uses P1.TYPE_Money. Items with neither pass with an empty string.
                if (ValidateHelper.ContainsRule("Data", pageId, itemname))
                    return ValidateHelper.FindExecuteRule("Data", pageId, itemname, DataModel.Current.ReadValue(itemname, null));
                else
                {
                    if (item != null && item.Tags.Contains(p => p.Key == "Type"))
                    {
                        var type = item.Tags.FirstOrDefault(p => p.Key == "Type").Value;
                        return ValidateHelper.FindExecuteRule("Data", pageId, $"{pageId}.TYPE_{type}", DataModel.Current.ReadValue(itemname, null));
                    }
                    return string.Empty;
                }
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
                return e.Message;
            }
        }
        #endregion

        #region 报价信息

        public string getPriceItemList()
        {
            try
            {
                // Same projection as getBidOpeningList, applied to the 报价信息 rows.
                var daldarenBody = new List<JsG8Item>();
                foreach (var item in StructureModel.Current.报价信息)
                {
                    if (!item.IsVisable)
                    {
                        continue;
                    }
                    daldarenBody.Add(new JsG8Item
                    {
                        code = item.Code,
                        name = item.Name,
                        text = item.Text,
                        unit = item.Unit,
                        value = DataModel.Current.ReadValue<string>(item.Name),
                        stage = item.Stage,
                        visable = item.IsVisable,
                        editable = !item.IsReadonly
                    });
                }
                return JsonHelper.SerializeObject(daldarenBody);
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow(e);
                return null;
            }
        }

        /// <summary>
        /// 调用一个数据绑定项的错误校验事件
        /// </summary>
        /// <param name="itemname">数据名称</param>
        /// <returns>错误目录</returns>
        public string jsValidatePriceItem(string itemname)
        {
            try
            {
                // Same lookup order as jsValidateBidOpeningItem (own rule first, then the Type-tag
                // rule), applied to 报价信息.
                var item = StructureModel.Current.报价信息.FirstOrDefault(p => p.Name == itemname);
                if (item == null || !item.IsVisable)
                    return string.Empty;

                var pageId = ((ServiceManager.g7JsAdapter.business as JsBusinessAdapter).bidder.PModel).PageId;
                if (ValidateHelper.ContainsRule("Data", pageId, itemname))
                    return ValidateHelper.FindExecuteRule("Data", pageId, itemname, DataModel.Current.ReadValue(itemname, null));
                else
                {
                    if (item != null && item.Tags.Contains(p => p.Key == "Type"))
                    {
                        var type = item.Tags.FirstOrDefault(p => p.Key == "Type").Value;
                        return ValidateHelper.FindExecuteRule("Data", pageId, $"{pageId}.TYPE_{type}", DataModel.Current.ReadValue(itemname, null));
                    }
                    return string.Empty;
                }
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
                return e.Message;
            }
        }

        /// <summary>
        /// 设置省市自动填报被投标人当前取值标志，默认为0
        /// </summary>
        /// <param name="value">当前标记</param>
        public void jsSetAutoFillCurrentValue(int value)
        {
            try
            {
                // Stores the flag on the static HtmlHelper, so it is shared by every page rather
                // than held per adapter instance.
                HtmlHelper.AutoFillCurrentValue = value;
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow(e);
            }
        }

        #endregion


        #region 广东四项报告


        /// <summary>
        /// 从BIM项目文件，或者PDF项目文件中加载商务标工程量清单内容
        /// </summary>
        public string importList()
        {
            // Import runs first; if it fails, the script receives an empty JSON array rather than
            // null, so it can still render an empty list.
            if (BQItemHelper.ImportBQItem())
                return BQItemHelper.getLaundryList();
            else
                return "[]";
        }

        /// <summary>
        /// 获得已导入得BIM项目文件，或者PDF项目文件中得商务标工程量清单内容
        /// </summary>
        /// <returns></returns>
        public string getLaundryList()
        {
            // Returns the list already held by BQItemHelper without importing again.
            return BQItemHelper.getLaundryList();
        }

        /// <summary>
        /// 获得已导入的BIM项目文件中管理费总额和利润总额
        /// </summary>
        /// <returns></returns>
        public string getBQTotalList()
        {
            return BQItemHelper.getBQTotalList();
        }

        /// <summary>
        /// 生成整改意见
        /// </summary>
        public void buildFile()
        {
            // Unlike most bridged methods, the BQ calls in this region have no catch, so
            // exceptions from BQItemHelper propagate to the caller.
            BQItemHelper.ReportBQItem();
        }

        /// <summary>
        /// 执行对比检查
        /// </summary>
        public void startCheck()
        {
            // The comparison runs on a new thread so this call returns at once; progress is read
            // through buildgetCheckProcessStatusFile.
            Thread thread = new Thread(BQItemHelper.CheckBQItem);
            thread.Start();
        }

        /// <summary>
        /// 每次刷新时候调用
        /// </summary>
        public void stopCheck()
        {
            BQItemHelper.stopCheck();
        }

        /// <summary>
        /// 获取对比状态（休眠、启动、流程完成、SQL执行阶段、JSON生成阶段）
        /// </summary>
        /// <returns></returns>
        public string buildgetCheckProcessStatusFile()
        {
            // Returns BQItemHelper's current status text, which lets the page follow the thread
            // started by startCheck.
            return BQItemHelper.buildgetCheckProcessStatusFile();

        }

        public void exportReport()
        {
            BQItemHelper.exportReport();
        }

        public void operateClickOverView()
        {
            // Only records a usage action for the overview click; no data changes.
            ServiceManager.DaldarenLogFrameworkAction(FnSort.创新_广东报价文件符合性指标检查_操作_点击总览图标, null);
        }
        public void operateClickReportDetail()
        {
            // Only records a usage action for this click; no data changes.
            ServiceManager.DaldarenLogFrameworkAction(FnSort.创新_广东报价文件符合性指标检查_操作_点击撤回工作量清单修改, null);
        }

        #endregion

        #region 附件

        public string jsSelectAndImportFile(string extensions, int maxsize = 0)
        {
            return GApplication.Invoke(() =>
            {
                try
                {
                    var fileDialogue = new OpenFileDialog();
                    // extensions is used both as the label and as the pattern, e.g. "*.pdf;*.docx"
                    // yields the filter 文件(*.pdf;*.docx)|*.pdf;*.docx.
                    fileDialogue.Filter = string.Format("文件({0})|{0}", extensions);
                    // Cancelling returns null rather than a jsDataResult, so the script must
                    // handle both shapes.
                    if (fileDialogue.ShowDialog() != true)
                        return null;

                    // maxsize is in KB; when it is 0 or negative, the region limit is scaled by
                    // 1024. With a region limit of 10 the limit is 10240 KB, and any file over
                    // 10485760 bytes is rejected before copying.
                    var sizelimitK = maxsize > 0 ? maxsize : ServiceManager.Region.导入文件大小限制 * 1024/*为了保证精度，这里先以KB为单位*/;
                    var fi = new FileInfo(fileDialogue.FileName);
                    if (fi.Length > sizelimitK * 1024/*判断超大时，用byte*/)
                        throw new Exception(string.Format("文件大小超过{0}KB，请先压缩！", sizelimitK));

                    var size = (decimal)fi.Length;
                    // Sizes above 1048576 bytes are shown as MB, otherwise as KB, rounded to two
                    // places away from zero: 1572864 bytes gives 1.5MB and 512000 bytes gives
                    // 500KB.
                    var sizestr = size > 1024 * 1024 ? string.Format("{0}MB", Math.Round(size / 1024 / 1024, 2, MidpointRounding.AwayFromZero)) : string.Format("{0}KB", Math.Round(size / 1024, 2, MidpointRounding.AwayFromZero));

                    // The copy gets a fresh GUID name under Attachments with the original
                    // extension, so repeated uploads of one file do not overwrite each other.
                    // filesrc in the result is this relative path, which jsDeleteFile and
                    // jsViewFile later resolve.
                    var fileNewName = string.Format("Attachments\\{0}{1}", GuidHelper.GetGuid(), Path.GetExtension(fileDialogue.FileName));
                    GFileHelper.FileCopy(fileDialogue.FileName, Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", fileNewName), 5);

                    // type is the extension without its dot in its original case, e.g. report.PDF
                    // gives PDF.
                    var result = new Dictionary<string, string>
                    {
                        { "filesrc", fileNewName },
                        { "size", sizestr },
                        { "filename", Path.GetFileName(fileDialogue.FileName)},
                        { "name", Path.GetFileNameWithoutExtension(fileDialogue.FileName)},
                        { "type", Path.GetExtension(fileDialogue.FileName).TrimStart('.') }
                    };
                    return JsonHelper.SerializeObject(new jsDataResult(true, "导入成功", result));
                }
                catch (Exception e)
                {
                    ServiceManager.LogError(e);
                    // Failures, including the size check, return a jsDataResult with false and the
                    // exception message after logging.
                    return JsonHelper.SerializeObject(new jsDataResult(false, e.Message));
                }
            });
        }

        /// <summary>
        /// 上海市选择附件的特殊验证
        /// </summary>
        /// <param name="extensions"></param>
        /// <param name="maxsize"></param>
        /// <returns></returns>
        public string jsShangHaiAttachSelectAndImportFile(string extensions, int maxsize = 0)
        {
            return GApplication.Invoke(() =>
            {
                try
                {
                    var fileDialogue = new OpenFileDialog();
                    fileDialogue.Filter = string.Format("文件({0})|{0}", extensions);
                    if (fileDialogue.ShowDialog() != true)
                        return null;

                    // No size check happens here; the limit applies only to the PDF branch below.
                    var fi = new FileInfo(fileDialogue.FileName);
                    var size = (decimal)fi.Length;
                    var sizestr = size > 1024 * 1024 ? string.Format("{0}MB", Math.Round(size / 1024 / 1024, 2, MidpointRounding.AwayFromZero)) : string.Format("{0}KB", Math.Round(size / 1024, 2, MidpointRounding.AwayFromZero));

                    // type keeps the extension's original case; the comparisons below lower-case
                    // it.
                    var type = Path.GetExtension(fileDialogue.FileName).TrimStart('.');
                    // 如果是澄清低价法的商务标里的投标函必须上传zip格式
                    if (DataModel.Current.ReadValue("评标办法名称") == "澄清低价法" && DataModel.Current.ReadValue("投标文件类型") == "商务标")
                    {
                        // Under 澄清低价法 with 商务标, a zip is relabelled 技术标资料 and routed to the
                        // archive validation. In any other mode a zip keeps type zip and falls
                        // through to the unsupported-format error.
                        if (type.ToLower() == "zip")
                            type = "技术标资料";
                    }
                    // Only pdf in any case and relabelled zips are accepted; for a pdf the
                    // returned type is the original-case extension.
                    if (type.ToLower() == "pdf")
                    {
                        var sizelimitK = maxsize > 0 ? maxsize : ServiceManager.Region.导入文件大小限制 * 1024/*为了保证精度，这里先以KB为单位*/;
                        if (fi.Length > sizelimitK * 1024/*判断超大时，用byte*/)
                            throw new Exception(string.Format("文件大小超过{0}KB，请先压缩！", sizelimitK));

                        var fileNewName = string.Format("Attachments\\{0}{1}", GuidHelper.GetGuid(), Path.GetExtension(fileDialogue.FileName));
                        GFileHelper.FileCopy(fileDialogue.FileName, Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", fileNewName), 5);

                        var result = new Dictionary<string, string>
                    {
                        { "filesrc", fileNewName },
                        { "size", sizestr },
                        { "filename", Path.GetFileName(fileDialogue.FileName)},
                        { "name", Path.GetFileNameWithoutExtension(fileDialogue.FileName)},
                        { "type", type }
                    };
                        return JsonHelper.SerializeObject(new jsDataResult(true, "导入成功", result));
                    }
                    else if (type == "技术标资料")
                    {
                        // The fixed tempZip folder is deleted first, so files left from an earlier
                        // archive cannot satisfy the checks below.
                        string tempfilepath = Path.Combine(Path.GetTempPath(), @"tempZip");
                        GFileHelper.DirectoryDelete(tempfilepath, 5);
                        TORVIVO.Framework.GIssuance.Zip.UnZip(fileDialogue.FileName, tempfilepath);
                        // http://zxzb.hypec.net/admin/baseData/zxzbfile/down?ywxxid=1
                        // 企业网上传单位\专业标识上海市.建设工程.工程总承包.房屋建筑工程标准施工确认下载: 工程总承包电子技术标资料-工程总承包电子技术标投标文件hash值XML数据文件
                        // 企业网上传单位\专业标识上海市.建设工程.房屋建筑和市政基础设施工程.施工确认下载: 施工电子技术标资料-施工电子技术标投标文件hash值XML数据文件
                        // 招标项目标段通\专业标识上海市.建设工程.工程总承包.房屋建筑工程标准施工确认下载: 工程总承包电子技术标资料
                        // 招标项目标段通\专业标识上海市.建设工程.房屋建筑和市政基础设施工程.施工确认下载: 施工电子技术标资料
                        if (ServiceManager.Region.专业标识.Contains("上海市.建设工程.工程总承包."))
                        {
                            // Region identifiers containing 上海市.建设工程.工程总承包. expect the
                            // 工程总承包电子技术标资料 folder, and all others expect 施工电子技术标资料. In both, the
                            // fixed hash XML must exist before anything else is checked.
                            string testxmlpath1 = Path.Combine(tempfilepath, @"工程总承包电子技术标资料", @"工程总承包电子技术标投标文件hash值XML数据文件.xml");
                            if (!File.Exists(testxmlpath1))
                                throw new Exception("非法的【技术标资料】文件压缩包");

                            string dirPath = Path.Combine(tempfilepath, @"工程总承包电子技术标资料");
                            string[] allFileNames = Directory.GetFiles(dirPath, "*.*", SearchOption.AllDirectories);
                            // 由于情况特殊，总承包场景中，接口文件名称以【**本体.tb.xml】命名，不以【标识号】打头了
                            // 01-62-0000166 TB(3).xml
                            // 01-62-0000166 TB.xml
                            // 06-60-0001033_本体.tb.xml
                            testxmlpath1 = allFileNames.Where(p => p.ToLower().EndsWith("tb.xml")).FirstOrDefault();
                            // The interface file is the first path, in Directory.GetFiles order,
                            // whose lower-cased name ends with tb.xml anywhere under the folder,
                            // so names such as X_本体.tb.xml or X TB.xml qualify.
                            if (string.IsNullOrEmpty(testxmlpath1) || !File.Exists(testxmlpath1))
                                throw new GMatchException("非法的【技术标资料】文件压缩包，缺少【**TB.xml】接口文件！");

                            var techdoc = new XmlDocument();
                            techdoc.Load(testxmlpath1);
                            // 唯一名称取：//正文/数据项子目[@数据项名称='项目名称']
                            string projectname = techdoc.SelectSingleNode("//正文/数据项子目[@数据项名称='项目名称']")?.InnerText;
                            // The 项目名称 data item must be present and equal DataModel.Current.项目名称
                            // exactly, so an archive prepared for another project is rejected.
                            if (string.IsNullOrEmpty(projectname) || projectname != DataModel.Current.项目名称)
                                throw new GMatchException("【技术标资料】文件压缩包内【项目名称】和当前项目不符！");
                        }
                        else
                        {
                            // Same checks as the 工程总承包 branch, run against the 施工电子技术标资料 folder.
                            string testxmlpath1 = Path.Combine(tempfilepath, @"施工电子技术标资料", @"施工电子技术标投标文件hash值XML数据文件.xml");
                            if (!File.Exists(testxmlpath1))
                                throw new Exception("非法的【技术标资料】文件压缩包");

                            string dirPath = Path.Combine(tempfilepath, @"施工电子技术标资料");
                            string[] allFileNames = Directory.GetFiles(dirPath, "*.*", SearchOption.AllDirectories);
                            // 由于情况特殊，“施工电子技术标投标文件hash值XML数据文件”中需要做唯一性验证的为*****TB.xml
                            // E_N2202047561446012_01-62-000020902-ML.tb.xml
                            testxmlpath1 = allFileNames.Where(p => p.ToLower().EndsWith("tb.xml")).FirstOrDefault();
                            if (string.IsNullOrEmpty(testxmlpath1) || !File.Exists(testxmlpath1))
                                throw new GMatchException("非法的【技术标资料】文件压缩包，缺少【**TB.xml】接口文件！");

                            var techdoc = new XmlDocument();
                            techdoc.Load(testxmlpath1);
                            // 唯一名称取：//正文/数据项子目[@数据项名称='项目名称']
                            string projectname = techdoc.SelectSingleNode("//正文/数据项子目[@数据项名称='项目名称']")?.InnerText;
                            if (string.IsNullOrEmpty(projectname) || projectname != DataModel.Current.项目名称)
                                throw new GMatchException("【技术标资料】文件压缩包内【项目名称】和当前项目不符！");
                        }
                        // Only after validation is the original zip copied into Attachments; the
                        // extracted temp files are not what gets stored.
                        var fileNewName2 = string.Format("Attachments\\{0}{1}", GuidHelper.GetGuid(), Path.GetExtension(fileDialogue.FileName));
                        GFileHelper.FileCopy(fileDialogue.FileName, Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", fileNewName2), 5);

                        var result = new Dictionary<string, string>
                    {
                        { "filesrc", fileNewName2 },
                        { "size", sizestr },
                        { "filename", Path.GetFileName(fileDialogue.FileName)},
                        { "name", Path.GetFileNameWithoutExtension(fileDialogue.FileName)},
                        { "type", type }
                    };
                        return JsonHelper.SerializeObject(new jsDataResult(true, "导入成功", result));
                    }
                    else
                        throw new Exception("不支持的文件格式！");
                }
                catch (Exception e)
                {
                    ServiceManager.LogError(e);
                    // GMatchException and plain exceptions alike end up as a failure jsDataResult
                    // carrying the message.
                    return JsonHelper.SerializeObject(new jsDataResult(false, e.Message));
                }
            });
        }

        public string jsDeleteFile(string filesrc)
        {
            try
            {
                // filesrc is the relative path returned by the import methods, and
                // ResolveAttachmentPath rejects anything that escapes the 示范文本 folder. Success
                // returns an empty string; failure returns the message.
                var file = ResolveAttachmentPath(filesrc);
                GFileHelper.FileDelete(file, 5);
                return GStr.Empty;
            }
            catch (Exception e)
            {
                ServiceManager.LogError(e);
                return e.Message;
            }
        }

        public void jsViewFile(string filesrc)
        {
            try
            {
                var file = ResolveAttachmentPath(filesrc);
                // Opens the resolved file with Process.Start; errors are logged and shown.
                System.Diagnostics.Process.Start(file);
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow(e);
            }
        }

        private static string ResolveAttachmentPath(string filesrc)
        {
            // Both paths are normalised with GetFullPath so .. segments resolve before the
            // containment test. The prefix always ends in a separator, so a sibling such as 示范文本2
            // fails; e.g. ..\x.txt resolves beside the folder and throws. An absolute filesrc
            // replaces baseDir in Combine and is rejected unless it lies inside.
            var baseDir = Path.GetFullPath(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本"));
            var file = Path.GetFullPath(Path.Combine(baseDir, filesrc));
            var prefix = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDir : baseDir + Path.DirectorySeparatorChar;
            if (!file.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                throw new Exception("文件路径不在示范文本目录内！");
            return file;
        }

        #endregion

        public string readCAInfo(int index)
        {
            try
            {
                // An empty lock company name counts as no lock; an empty certificate serial is
                // tolerated only in debug mode.
                string name = TORVIVO.Framework.GIssuance.Security.CA锁内企业名称;
                if (name == "") throw new Exception("未检测到CA锁，请先插入锁并安装正确驱动程序后重试！");
                string CANO = TORVIVO.Framework.GIssuance.Security.签名证书序列号;
                if (CANO == "" && !ServiceManager.IsDebug) throw new Exception("未检测到CA锁，请先插入锁并安装正确驱动程序后重试！");
                // A member's lock may not carry the same company name as the lead bidder.
                if (name == DataModel.Current.投标人) throw new Exception("锁名称不能和牵头单位的锁名称相同！");
                if (!string.IsNullOrEmpty(DataModel.Current.联合体列表))
                {
                    try
                    {
                        var items = JsonHelper.DeserializeObject<ObservableCollection<联合体信息>>(DataModel.Current.联合体列表);
                        if (items != null)
                        {
                            // index is the 1-based position of the member being read, and that
                            // entry is skipped, so reading the same member's lock again is
                            // allowed. With three members and index 2, the name is compared
                            // against entries 1 and 3 only.
                            var idx = 1;
                            foreach (var p in items)
                            {
                                if (idx == index)
                                {
                                    idx++;
                                    continue;
                                }
                                if (p.单位名称 == name)
                                    throw new G7Exception("锁名称不能和其他成员单位的锁名称相同！");

                                idx++;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Only the duplicate-name G7Exception is rethrown, as a plain Exception.
                        // Any other failure, such as an unparsable list, is swallowed and the read
                        // continues.
                        if (e is G7Exception)
                            throw new Exception(e.Message);
                    }
                }
                // Returns the member record as JSON without writing it into 联合体列表.
                var t = new 联合体信息() { 单位名称 = name, 锁序列号 = CANO };
                return JsonHelper.SerializeObject(t);
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow(e);
                return null;
            }
        }

        public string readLeadCAInfo()
        {
            try
            {
                string name = TORVIVO.Framework.GIssuance.Security.CA锁内企业名称;
                if (name == "") throw new Exception("未检测到CA锁，请先插入锁并安装正确驱动程序后重试！");
                string CANO = TORVIVO.Framework.GIssuance.Security.签名证书序列号;
                if (CANO == "" && !ServiceManager.IsDebug) throw new Exception("未检测到CA锁，请先插入锁并安装正确驱动程序后重试！");
                // Here the check uses the certificate serial: a member whose 锁序列号 matches blocks
                // the read, so the lead cannot reuse a member's lock.
                var items = JsonHelper.DeserializeObject<ObservableCollection<联合体信息>>(DataModel.Current.联合体列表);
                if (items != null && items.FirstOrDefault(t => t.锁序列号 == CANO) != null)
                    throw new Exception("当前检测到的CA锁已包含在成员单位中，请读取其他锁！");

                // Reading the lead lock rewrites 投标人 and the 投标人名称 entry in three stored tables,
                // keeping them aligned with the lock's company name.
                DataModel.Current.投标人 = name;

                SetDicValue("智能评审数据_信封1_投标函", "投标人名称", name);
                SetDicValue("智能评审数据_信封2_投标函", "投标人名称", name);

                SetDicValue("智能评审数据_信封1_法定代表人身份证明", "投标人名称", name);

                var t = new 联合体信息() { 单位名称 = name, 锁序列号 = CANO };
                return JsonHelper.SerializeObject(t);
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow(e);
                return null;
            }
        }

        public string readCAInfoEx(int index)
        {
            try
            {
                string name = TORVIVO.Framework.GIssuance.Security.CA锁内企业名称;
                if (name == "") throw new Exception("未检测到CA锁，请先插入锁并安装正确驱动程序后重试！");
                string CANO = TORVIVO.Framework.GIssuance.Security.签名证书序列号;
                if (CANO == "" && !ServiceManager.IsDebug) throw new Exception("未检测到CA锁，请先插入锁并安装正确驱动程序后重试！");
                if (name == DataModel.Current.投标人) throw new Exception("锁名称不能和牵头单位的锁名称相同！");
                // The Ex variant runs the same checks as readCAInfo and also returns CA锁硬件序列号 in
                // the 统一社会信用代码 field and CA厂商 in CA类型.
                string creditno = TORVIVO.Framework.GIssuance.Security.CA锁硬件序列号;
                string cakind = TORVIVO.Framework.GIssuance.Security.CA厂商;
                if (!string.IsNullOrEmpty(DataModel.Current.联合体列表))
                {
                    try
                    {
                        var items = JsonHelper.DeserializeObject<ObservableCollection<联合体信息>>(DataModel.Current.联合体列表);
                        if (items != null)
                        {
                            var idx = 1;
                            foreach (var p in items)
                            {
                                if (idx == index)
                                {
                                    idx++;
                                    continue;
                                }
                                if (p.单位名称 == name)
                                    throw new G7Exception("锁名称不能和其他成员单位的锁名称相同！");

                                idx++;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        if (e is G7Exception)
                            throw new Exception(e.Message);
                    }
                }
                var t = new 联合体信息() { 单位名称 = name, 锁序列号 = CANO, 统一社会信用代码 = creditno, CA类型 = cakind };
                return JsonHelper.SerializeObject(t);
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow(e);
                return null;
            }
        }


        public string readLeadCAInfoEx()
        {
            try
            {
                string name = TORVIVO.Framework.GIssuance.Security.CA锁内企业名称;
                if (name == "") throw new Exception("未检测到CA锁，请先插入锁并安装正确驱动程序后重试！");
                string CANO = TORVIVO.Framework.GIssuance.Security.签名证书序列号;
                if (CANO == "" && !ServiceManager.IsDebug) throw new Exception("未检测到CA锁，请先插入锁并安装正确驱动程序后重试！");
                var items = JsonHelper.DeserializeObject<ObservableCollection<联合体信息>>(DataModel.Current.联合体列表);
                if (items != null && items.FirstOrDefault(t => t.锁序列号 == CANO) != null)
                    throw new Exception("当前检测到的CA锁已包含在成员单位中，请读取其他锁！");
                // Same as readLeadCAInfo, plus the hardware serial and vendor fields in the
                // returned record.
                string creditno = TORVIVO.Framework.GIssuance.Security.CA锁硬件序列号;
                string cakind = TORVIVO.Framework.GIssuance.Security.CA厂商;
                DataModel.Current.投标人 = name;

                SetDicValue("智能评审数据_信封1_投标函", "投标人名称", name);
                SetDicValue("智能评审数据_信封2_投标函", "投标人名称", name);
                SetDicValue("智能评审数据_信封1_法定代表人身份证明", "投标人名称", name);

                var t = new 联合体信息() { 单位名称 = name, 锁序列号 = CANO, 统一社会信用代码 = creditno, CA类型 = cakind };
                return JsonHelper.SerializeObject(t);
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow(e);
                return null;
            }
        }

        private static void SetDicValue(string KVDBKey, string DicKey, string DicValue)
        {
            // KVDBKey holds a JSON array of objects; only the first object is edited, and only
            // when it already has DicKey. Empty text, an empty array or a missing key leave
            // storage untouched; otherwise the whole array is reserialised and written back
            // through KVDB.
            var xxx1 = DataModel.Current.ReadValue<string>(KVDBKey);

            if (!string.IsNullOrEmpty(xxx1))
            {
                var items = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(xxx1);
                if (items != null && items.FirstOrDefault() != null)
                {
                    var xxx = items.FirstOrDefault();

                    if (xxx.ContainsKey(DicKey))
                    {
                        xxx[DicKey] = DicValue;//修改法定代表人身份证明里信封1中 投标人名称
                        DataModel.Current.KVDB.SetValue($"{KVDBKey}", JsonHelper.SerializeObject(items));
                    }
                }
            }
        }

        public void deleteCAInfo(string company)
        {
            // An empty company name does nothing.
            if (string.IsNullOrEmpty(company)) return;
            // Removes only the first enterprise with that name, breaking right after Remove so the
            // foreach does not continue over the changed collection.
            foreach (var t in G7BRIRALIN.企业)
            {
                if (t.企业名称 == company)
                {
                    G7BRIRALIN.企业.Remove(t);
                    break;
                }
            }
            if (!DataModel.Current.联合体列表.IsNullOrEmpty())
            {
                var lst = JsonHelper.DeserializeObject<ObservableCollection<联合体信息>>(DataModel.Current.联合体列表);
                // If no member has that name, FirstOrDefault gives null, Remove returns false and
                // the stored list is left as it was.
                if (lst != null && lst.Count > 0 && lst.Remove(lst.FirstOrDefault(t => t.单位名称 == company)))
                    DataModel.Current.联合体列表 = JsonHelper.SerializeObject(lst);
            }
        }

        public void jsSetListValue(string propertyname, string value)
        {
            try
            {
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(propertyname))
                {
                    ServiceManager.LogDebug("前端传入了null字段名");
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return;
                }

                if (ServiceManager.IsDebug && value == null)
                {
                    ServiceManager.LogDebug(string.Format("前端保存数据[{0}]传入了错误的null值", propertyname));
                    GMessageHelper.ShowWarningInfo(string.Format("前端保存数据[{0}]传入了错误的null值", propertyname));
                    return;
                }
                // A public property on the data model with this exact name takes precedence and
                // receives value as raw text; otherwise the value is written as a key through
                // WriteValue. Unlike jsSetValue, value is not JSON-decoded.
                var pi = DataModel<DModel>.Current.GetType()?.GetProperty(propertyname);
                if (pi != null)
                {
                    pi.SetValue(DataModel<DModel>.Current, value);
                    return;
                }
                DataModel.Current.WriteValue(propertyname, value);
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShowInDebug(e);
            }
        }

        /// <summary>
        /// 检查是否是VIP账号
        /// </summary>
        /// <returns></returns>
        public bool isVIP()
        {
            // Returns ServiceManager.CanUseStatus as it stands.
            return ServiceManager.CanUseStatus;
        }
    }
}
#pragma warning restore CA1707 // 标识符不应包含下划线
