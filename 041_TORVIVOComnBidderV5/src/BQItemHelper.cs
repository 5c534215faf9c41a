/*
 * Imports, checks and reports on bills of quantities for the current solution, and supplies their
 * summary data as JSON. The public entry points either show a file dialog and pass a mode number
 * and path to a ProcessOfImportBQItem dialog on the UI thread, or do the work directly.
 * ImportBQItemFile validates a bid bill and stores a copy at the bill node's source-file path.
 * CreateReportFile turns that copy into the node's PDF, and CheckBQItem compares it with the
 * tender bill. All of them read and write DataModel.Current and StructureModel.Current, and they
 * load XML into throwaway SQLite copies of template databases in the temp folder. An import clears
 * the earlier report and check results, so reporting and checking must follow each import.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBQItemToPDF;
using TORVIVO.Framework;
using Docs;
using static TORVIVO.Framework.ServiceManager;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using System.Xml.Schema;
using DataModel = TORVIVO.Framework.DataModel<TORVIVO.ComnBidderV5.DModel>;
using StructureModel = TORVIVO.Framework.StructureModel<TORVIVO.ComnBidderV5.GModel>;


namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 工程量清单导入辅助功能
    /// </summary>
    public partial class BQItemHelper
    {
        /// <summary>
        /// 读取工程量清单模板配置是否对报表进行排序
        /// </summary>
        /// <returns></returns>
        public static string ReadBQReportSort()
        {
            // Looks for 工程量清单模板.xml in the 投标清单 folder of the solution work dir. A missing file
            // yields "" rather than an error, so callers get an empty sort setting.
            string BQItemXmlConfigPath = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单", "工程量清单模板.xml");
            if (!File.Exists(BQItemXmlConfigPath)) return "";

            XmlDocument doc = new XmlDocument();
            doc.Load(BQItemXmlConfigPath);
            // Reads the ReportSort attribute of the root Report element, falling back to "" when
            // the attribute is absent.
            return doc.SelectSingleNode("Report").ReadAttribute("ReportSort", "");
        }

        /// <summary>
        /// 获取单项工程列表
        /// </summary>
        /// <returns></returns>
        public static string getLaundryList()
        {
            // Builds a JSON array with one object per entry of DataModel.Current.单项工程信息, which
            // ImportBQItemFile fills from the imported bill. The amount is sent under the key
            // amountMoneyprojectName. With no imported items the result is an empty array.
            List<Dictionary<string, string>> lists = new List<Dictionary<string, string>>();
            foreach (BQItemInfo bqItemInfo in DataModel.Current.单项工程信息)
            {
                lists.Add(new Dictionary<string, string>
                {
                    {"projectCode",bqItemInfo.单项工程编号},
                    {"projectName",bqItemInfo.单项工程名称},
                    {"amountMoneyprojectName",bqItemInfo.金额}
                });
            }
            return JsonHelper.SerializeObject(lists);
        }
        /// <summary>
        /// 获取投标单位及投标价格
        /// </summary>
        /// <returns></returns>
        public static string getBQTotalList()
        {
            // The array always has exactly one element: the bidder and total price as last stored
            // by SynInfo. It is wrapped in an array to match the shape of getLaundryList.
            List<Dictionary<string, string>> lists = new List<Dictionary<string, string>>();
            lists.Add(new Dictionary<string, string>
            {
                {"projectTenderer",DataModel.Current.清单投标人},
                {"TotalPrices",DataModel.Current.投标总价}
            });
            return JsonHelper.SerializeObject(lists);
        }
        /// <summary>
        /// 建设工程清单导入
        /// </summary>
        public static bool ImportBQItem()
        {
            string file = "";
            // The file dialog has to run on the UI thread, so it goes through the dispatcher.
            // Invoke blocks until the dialog closes, so file is set before it is tested below.
            // Cancelling leaves file as "", which File.Exists rejects, and the method returns
            // false.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var dialog = new OpenFileDialog { Filter = $"清单文件(*{ StructureModel.Current.清单节点Node.Extensions})|*{ StructureModel.Current.清单节点Node.Extensions}" };
                if (dialog.ShowDialog() != true) return;
                file = dialog.FileName;
            }));

            if (!File.Exists(file)) return false;

            DateTime opTime = DateTime.Now; //当前时间 
            // The mode-1 progress dialog receives the chosen path, and its return value is
            // discarded. Success is then judged by whether a file exists at the node's source-file
            // path, which is where ImportBQItemFile copies an accepted bill.
            Application.Current.Dispatcher.Invoke(() =>
            {
                return GMessageHelper.ShowDialogWithBg(new ProcessOfImportBQItem(1, "正在导入工程量清单......", file));
            });
            return File.Exists(PdfNodeExtensions.UserSourceFilePath(StructureModel.Current.清单节点Node));
        }

        /// <summary>
        /// Compares the tender bill from the tender documents with the user's imported bid bill.
        /// Each is loaded into a fresh SQLite copy and checked by BQItemCheckHelper2, and the
        /// results are then published. The 2-suffixed status and time fields are a working set; the
        /// unsuffixed ones are copied from them only when both phases finish. Status "1" is set
        /// before a phase runs, "2" means errors were found, "3" means none were found, and "0"
        /// means reset.
        /// </summary>
        public static void CheckBQItem()
        {
            // 清单检查时间 stays empty until a check completes, and ImportBQItemFile clears it. So the
            // first check after each import is logged as a start, and later ones as a recheck.
            if (string.IsNullOrEmpty(DataModel.Current.清单检查时间)) ServiceManager.DaldarenLogFrameworkAction(FnSort.清单符合性自检开始检查, null);
            else ServiceManager.DaldarenLogFrameworkAction(FnSort.清单符合性自检重新检查, null);

            // Clears any earlier stop request. stopCheck2 raises this flag again, and this method
            // polls it only between phases.
            DataModel.Current.用户停止清单检查 = false;
            // Each temp database name carries a tick count so repeated checks do not collide. The
            // two names are computed separately, so their tick values can differ.
            string tempBQDbFile = Path.Combine(Path.GetTempPath(), "GEB", $"招标清单_{DateTime.Now.Ticks}.db");
            string tempBidQDbFile = Path.Combine(Path.GetTempPath(), "GEB", $"投标清单_{DateTime.Now.Ticks}.db");

            try
            {
                DataModel.Current.符合性检查状态2 = "1";
                DataModel.Current.符合性检查时间2 = GetCurrentDateTime();
                DataModel.Current.计算错误检查状态2 = "0";
                DataModel.Current.计算错误检查时间2 = "";
                // The tender side starts from a blank template database copied into the temp
                // folder, so the template itself is never written to.
                var tempSoucreDbFilePath = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单", "招标工程量清单_空.db");
                GFileHelper.FileCopy(tempSoucreDbFilePath, tempBQDbFile, 5);

                var BQItemXmlFile1 = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单", "工程量清单Config_招标.xml");

                // Picks the tender-bill attachment with the newest Order_TimeStamp. If there is
                // none, ?? supplies "" and Path.Combine returns just the work directory.
                // File.Exists is false for a directory, so the exception below is thrown.
                var ZbQDFile = Path.Combine(SlnService.CurrentSln.WorkDir, DataModel.Current.招标文件集
                    .OrderByDescending(b => b.Order_TimeStamp).FirstOrDefault(p => p.类型 == EFileSort.清单附件)?.FilePath() ?? "");
                if (string.IsNullOrEmpty(ZbQDFile) || !File.Exists(ZbQDFile))
                {
                    throw new Exception("【招标清单文件】不存在或者文件名与招标文件里生成的名称不一致");
                }
                XmlTextReader reader1 = new XmlTextReader(ZbQDFile);

                TORVIVO.Framework.XmlImportService import1 = new TORVIVO.Framework.XmlImportService();
                // Imports the tender XML with the 招标 mapping config, then applies the
                // region-specific number rewrite in AfterImport.
                import1.Import(BQItemXmlFile1, tempBQDbFile, reader1);
                AfterImport(import1, tempBQDbFile);

                // A stop request is honoured only here and after the bid import. Throwing sends
                // control to the catch, which restores the working fields from the published ones
                // and deletes both temp files.
                if (DataModel.Current.用户停止清单检查) throw new Exception("用户停止检查");
                Thread.Sleep(300);
                var tempSoucreDbFilePath2 = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单", "工程量清单_空.db");
                GFileHelper.FileCopy(tempSoucreDbFilePath2, tempBidQDbFile, 5);

                var BQItemXmlFile2 = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单", "工程量清单Config_投标.xml");
                // The bid side reads the copy that ImportBQItemFile stored at the node's
                // source-file path, not the file the user originally picked.
                XmlTextReader reader2 = new XmlTextReader(PdfNodeExtensions.UserSourceFilePath(StructureModel.Current.清单节点Node));

                TORVIVO.Framework.XmlImportService import2 = new TORVIVO.Framework.XmlImportService();
                import2.Import(BQItemXmlFile2, tempBidQDbFile, reader2);

                // The same rewrite runs on both databases, so item numbers are compared in the
                // same form.
                AfterImport(import2, tempBidQDbFile);

                if (DataModel.Current.用户停止清单检查) throw new Exception("用户停止检查");
                Thread.Sleep(300);
                var BQItemCheckConfigFile = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单", "BQCheckConfig2.xml");
                var helper = new BQItemCheckHelper2(tempBQDbFile, tempBidQDbFile, BQItemCheckConfigFile);
                // BeforeCheck runs before either check on the helper. The consistency results and
                // their status are stored before the calculation phase starts, so each status
                // reflects only its own error list.
                helper.BeforeCheck();
                DataModel.Current.符合性错误 = helper.ConsistentCheck();
                if (DataModel.Current.符合性错误.Count > 0)
                    DataModel.Current.符合性检查状态2 = "2";
                else DataModel.Current.符合性检查状态2 = "3";

                DataModel.Current.计算错误检查状态2 = "1";
                DataModel.Current.计算错误检查时间2 = GetCurrentDateTime();
                DataModel.Current.计算性错误 = helper.CalculateCheck();

                if (DataModel.Current.计算性错误.Count > 0)
                    DataModel.Current.计算错误检查状态2 = "2";
                else DataModel.Current.计算错误检查状态2 = "3";

                // This is reached only when both phases finish. The working status and time values
                // are published, and 清单检查时间 takes the start time of the consistency phase.
                DataModel.Current.清单检查时间 = DataModel.Current.符合性检查时间2;
                DataModel.Current.符合性检查时间 = DataModel.Current.符合性检查时间2;
                DataModel.Current.符合性检查状态 = DataModel.Current.符合性检查状态2;

                DataModel.Current.计算错误检查时间 = DataModel.Current.计算错误检查时间2;
                DataModel.Current.计算错误检查状态 = DataModel.Current.计算错误检查状态2;

                // The cache is saved before the temp files are removed and before listeners are
                // notified through RaiseBQFileChanged.
                GCache.Save();

                FileDelete(tempBQDbFile);
                FileDelete(tempBidQDbFile);

                GCache.RaiseBQFileChanged();
            }
            catch (Exception ex)
            {
                // On failure the working fields are reset to the published results, and the
                // error is only logged.
                DataModel.Current.符合性检查状态2 = DataModel.Current.符合性检查状态;
                DataModel.Current.符合性检查时间2 = DataModel.Current.符合性检查时间;
                DataModel.Current.计算错误检查状态2 = DataModel.Current.计算错误检查状态;
                DataModel.Current.计算错误检查时间2 = DataModel.Current.计算错误检查时间;
                // Temp files are removed on failure as well. FileDelete retries and then gives up
                // silently, so a locked file cannot raise a second exception here.
                FileDelete(tempBQDbFile);
                FileDelete(tempBidQDbFile);

                // The exception is not rethrown, so callers can tell a failed or stopped check
                // from a finished one only through the status fields.
                ServiceManager.LogDebug("检查清单文件失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Sets the stop flag and logs the stop action. A running CheckBQItem notices the flag at
        /// its next checkpoint.
        /// </summary>
        public static void stopCheck()
        {
            stopCheck2();
            ServiceManager.DaldarenLogFrameworkAction(FnSort.清单符合性自检停止检查, null);
        }



        /// <summary>
        /// Builds a two-item JSON array by hand: the consistency check first, then the calculation
        /// check, each with name, status and time. After a stop it reports the published fields,
        /// because stopCheck2 has blanked the working ones. Otherwise it reports the working
        /// fields, which show live progress. Values are inserted as they are, without JSON
        /// escaping.
        /// </summary>
        public static string buildgetCheckProcessStatusFile()
        {
            string fileinfo = "";
            if (DataModel.Current.用户停止清单检查)
            {
                fileinfo += $@"{{""name"":""清单符合性检查"",""status"":""{DataModel.Current.符合性检查状态}"",""time"":""{DataModel.Current.符合性检查时间}""}}";
                fileinfo = fileinfo + "," + $@"{{""name"":""计算错误检查"",""status"":""{DataModel.Current.计算错误检查状态}"",""time"":""{DataModel.Current.计算错误检查时间}""}}";
            }
            else
            {
                fileinfo += $@"{{""name"":""清单符合性检查"",""status"":""{DataModel.Current.符合性检查状态2}"",""time"":""{DataModel.Current.符合性检查时间2}""}}";
                fileinfo = fileinfo + "," + $@"{{""name"":""计算错误检查"",""status"":""{DataModel.Current.计算错误检查状态2}"",""time"":""{DataModel.Current.计算错误检查时间2}""}}";
            }
            return "[" + fileinfo + "]";
        }

        /// <summary>
        /// Needs an imported bill at the node's source-file path, and returns false without opening
        /// anything when there is none.
        /// </summary>
        public static bool ReportBQItem()
        {
            string file = PdfNodeExtensions.UserSourceFilePath(StructureModel.Current.清单节点Node);
            if (!File.Exists(file)) return false;

            DateTime startTime = DateTime.Now;
            // Dispatcher.Invoke is synchronous, so the duration logged below covers the whole
            // mode-2 progress dialog.
            Application.Current.Dispatcher.Invoke(() =>
            {
                return GMessageHelper.ShowDialogWithBg(new ProcessOfImportBQItem(2, "正在生成（转化）工程量清单......", ""));
            });
            var operation = new Dictionary<string, string>
            {
                { "操作时长", $"{(DateTime.Now - startTime).TotalSeconds} 秒" }
            };
            ServiceManager.DaldarenLogFrameworkAction(FnSort.导入工程量清单_转化报表_工程量清单, operation);

            // Success means the PDF exists at the node's user-file path, which is where
            // CreateReportFile copies its result.
            return File.Exists(PdfNodeExtensions.UserFilePath(StructureModel.Current.清单节点Node));
        }

        public static void exportReport()
        {
            // When both error lists are empty, nothing is exported and the user is told the check
            // passed.
            if (DataModel.Current.符合性错误.Count <= 0 && DataModel.Current.计算性错误.Count <= 0)
            {
                GMessageHelper.ShowWarningInfo("检查通过，没有错误信息！");
                return;
            }
            string file = "";
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // The default name carries the time to the millisecond, so 14:30:05.123 gives
                // 清单错误项列表_143005123.xlsx. Repeated exports into one folder therefore get distinct
                // names.
                var dialog = new SaveFileDialog
                {
                    InitialDirectory = Path.GetDirectoryName(SlnService.CurrentSln.FullName),
                    Filter = "清单错误项(*xlsx)|*xlsx",
                    FileName = $"清单错误项列表_{DateTime.Now.ToString("HHmmssfff")}.xlsx"
                };
                if (dialog.ShowDialog() != true) return;
                file = dialog.FileName;
            }));
            // A cancelled dialog leaves file empty and ends the method here, before anything is
            // logged.
            if (string.IsNullOrEmpty(file)) return;
            ServiceManager.DaldarenLogFrameworkAction(FnSort.导出清单检查报告, null);
            // The chosen path goes to the mode-3 progress dialog. ExportReportFile below takes a
            // path of this kind and writes the error workbook.
            Application.Current.Dispatcher.Invoke(() =>
            {
                return GMessageHelper.ShowDialogWithBg(new ProcessOfImportBQItem(3, "正在导出错误项目......", file));
            });
        }

        #region 私有方法
        /// <summary>
        /// 创建单项工程汇总信息
        /// </summary>
        /// <param name="tbDBPath"></param>
        /// <returns></returns>
        public static ObservableCollection<BQItemInfo> CreateBQItemInfo(string tbDBPath)
        {
            // Reads every 标段结构 row of type 单项工程 from the imported database, in the order the query
            // returns them.
            ObservableCollection<BQItemInfo> itemInfos = new ObservableCollection<BQItemInfo>();
            var helper = new SQLiteService(tbDBPath);
            var dt = helper.ExecuteQuery(@"select * from 标段结构 where 类型='单项工程'");
            foreach (DataRow dr in dt.Rows)
            {
                itemInfos.Add(new BQItemInfo
                {
                    序号 = $"{ itemInfos.Count() + 1:D2}",
                    单项工程编号 = dr["编码"].ToString(),
                    单项工程名称 = dr["名称"].ToString(),
                    金额 = dr["单项金额"].ToString()
                });
            }
            return itemInfos;
        }

        /// <summary>
        /// 检查清单文件中的softname信息
        /// </summary>
        /// <param name="node">检查项配置节点</param>
        /// <param name="xmlfile">清单xml文件路径</param>
        private static void Check_Softname(XmlNode node, string xmlfile)
        {
            // Loads the whole bill and selects nodes by the XPath in the config item's
            // XPath/Value, then tests the attribute named in Field/Value. The first matching node
            // whose attribute is missing, empty or whitespace aborts the import with the softname
            // message. If no nodes match, the check passes.
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlfile);
            var xpath = node.SelectSingleNode("XPath")?.ReadAttribute("Value", null);
            var field = node.SelectSingleNode("Field")?.ReadAttribute("Value", null);
            foreach (XmlNode item in doc.SelectNodes(xpath))
            {
                if (string.IsNullOrEmpty(item.ReadAttribute(field, null)?.Trim()))
                {
                    throw new Exception("清单文件缺少softname信息，请重新生成或联系造价软件厂家！");
                }
            }
        }

        /// <summary>
        /// 导入投标工程量清单文件
        /// </summary>
        /// <param name="file">清单文件路径</param>
        public static void ImportBQItemFile(string file)
        {
            // Imports a bid bill in a fixed order: schema validation, optional special checks,
            // then name and version matching against the tender bill. After that it copies the
            // bill into the project, loads it into a temp database, syncs summary data, and clears
            // old reports and check results. Any failure is shown to the user, and the finally
            // block always logs the result, size, duration and reason.
            DateTime startTime = DateTime.Now;
            bool isSuccess = true;
            string failReason = string.Empty;
            try
            {
                Thread.Sleep(1000);
                TORVIVO.Framework.XmlImportService import = new TORVIVO.Framework.XmlImportService();
                string validateMessage = "";
                // Validation tries 工程量清单.xsd first. The V5.0 schema is a fallback used only when
                // its file exists, and a failure against it gives the generic message.
                bool isValid = import.CheckXmlValidate(file, Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单", "工程量清单.xsd"), ref validateMessage);
                if (!isValid)
                {
                    var xsdV5File = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单", "工程量清单V5.0.xsd");
                    if (File.Exists(xsdV5File))
                    {
                        isValid = import.CheckXmlValidate(file, xsdV5File, ref validateMessage);
                        if (!isValid)
                        {
                            throw new Exception("投标清单不符合接口标准，请检查修改后重新导入！");
                        }
                    }
                    else
                    {
                        // Without the fallback schema, a validation message that starts with the
                        // SoftName error prefix gets the specific softname message instead of the
                        // generic one.
                        if (validateMessage.StartsWith("Err:“SoftName")) throw new Exception("清单文件缺少softname信息，请重新生成或联系造价软件厂家！");
                        throw new Exception("投标清单不符合接口标准，请检查修改后重新导入！");
                    }
                }

                // The special-check file is optional. Each G8CheckItem is dispatched on its Type;
                // only Empty_Check_Softname is acted on, and other types are ignored.
                var specialCheckConfigFile = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单", "BQCheckConfig_Special.xml");
                if (File.Exists(specialCheckConfigFile))
                {
                    XmlDocument configDoc = new XmlDocument();
                    configDoc.Load(specialCheckConfigFile);
                    foreach (XmlNode checkItem in configDoc.SelectNodes("BQCheckItems/G8CheckItem"))
                    {
                        switch (checkItem.ReadAttribute("Type", null))
                        {
                            case "Empty_Check_Softname":
                                Check_Softname(checkItem, file);
                                break;
                        }
                    }
                }

                var ZbQDFile = Path.Combine(SlnService.CurrentSln.WorkDir, DataModel.Current.招标文件集
                    .OrderByDescending(b => b.Order_TimeStamp).FirstOrDefault(p => p.类型 == EFileSort.清单附件)?.FilePath() ?? "");
                if (string.IsNullOrEmpty(ZbQDFile) || !File.Exists(ZbQDFile))
                {
                    throw new Exception("【招标清单文件】不存在或者文件名与招标文件里生成的名称不一致");
                }

                var zbBidName = GetBidName(ZbQDFile);
                var tbBidName = GetBidName(file);
                // Names are compared after trimming. GetBidName returns "" for any root other than
                // JingJiBiao, so two such files pass this check.
                if (zbBidName.Trim() != tbBidName.Trim()) throw new Exception("工程名称与招标清单不匹配，请导入当前工程的工程量清单文件。");

                // For this Liaoning template only, a 6.0.1 tender bill rejects a 6.0 bid bill.
                // Every other pair of versions passes.
                if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程施工招标文件示范文本"))
                {
                    var zbBidVer = GetBidVer(ZbQDFile);
                    var tbBidVer = GetBidVer(file);
                    if (zbBidVer == "6.0.1" && tbBidVer == "6.0") throw new Exception("投标清单版本号不能低于招标清单版本号！");
                }

                Thread.Sleep(1000);
                // The bill is copied into the project only after all checks pass, so a rejected
                // file never replaces an earlier import.
                GFileHelper.FileCopy(file, PdfNodeExtensions.UserSourceFilePath(StructureModel.Current.清单节点Node), 5);

                var tempSoucreDbFilePath = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单", "工程量清单_空.db");
                // A blank template database is copied to a tick-named temp file, and the import
                // writes into that copy.
                var tempDbFile = Path.Combine(Path.GetTempPath(), "GEB", $"TMP_{DateTime.Now.Ticks}.db");
                GFileHelper.FileCopy(tempSoucreDbFilePath, tempDbFile, 5);

                var BQItemXmlFile = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单", "工程量清单Config.xml");
                XmlTextReader reader = new XmlTextReader(PdfNodeExtensions.UserSourceFilePath(StructureModel.Current.清单节点Node));
                import.Import(BQItemXmlFile, tempDbFile, reader);

                // 单项工程信息 is replaced wholesale, then SynInfo copies the summary fields. Both read
                // the same temp database before it is deleted.
                DataModel.Current.单项工程信息 = CreateBQItemInfo(tempDbFile);
                SynInfo(import, tempDbFile);

                // Removes the report PDF from the previous import and clears both error lists and
                // the last check time. ReportBQItem and CheckBQItem must then be run again for the
                // new bill.
                FileDelete(PdfNodeExtensions.UserFilePath(StructureModel.Current.清单节点Node));
                DataModel.Current.符合性错误.Clear();
                DataModel.Current.计算性错误.Clear();
                DataModel.Current.清单检查时间 = "";
                FileDelete(tempDbFile);

                // For Liaoning bills of version 6.0.1 that carry at least one Gclqdbb element,
                // SaveBQFileBase64 writes out the embedded PDFs. This runs after the old report
                // was removed above.
                if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程施工招标文件示范文本"))
                {
                    var bidVer = GetBidVer(file);
                    if (bidVer == "6.0.1" && isContainBQFileBase64(file))
                    {
                        SaveBQFileBase64(file);
                    }
                }
            }
            catch (Exception ex)
            {
                isSuccess = false;
                failReason = ex.Message.ToString();
                ServiceManager.LogAndShow("", ex);
            }
            finally
            {
                var operation = new Dictionary<string, string>();
                // Size is rounded up to whole megabytes: a 300 KB file logs "1 MB", a 2.1 MB file
                // "3 MB" and an empty file "0 MB".
                FileInfo fileInfo = new FileInfo(file);
                operation.Add("导入结果", isSuccess ? "成功" : "失败");
                operation.Add("文件大小", $"{Math.Ceiling(fileInfo.Length / 1024d / 1024d)} MB");
                operation.Add("操作时长", $"{(DateTime.Now - startTime).TotalSeconds} 秒");
                operation.Add("失败原因", failReason);
                ServiceManager.DaldarenLogFrameworkAction(FnSort.导入工程量清单_导入清单, operation);
            }
        }

        /// <summary>
        /// 生成工程量清单报表文件
        /// </summary>
        public static void CreateReportFile()
        {
            // The report is always built from the stored source copy of the bill.
            string file = PdfNodeExtensions.UserSourceFilePath(StructureModel.Current.清单节点Node);
            try
            {
                // The report service is created on first use. If it still cannot be created,
                // CreateReportFile_Old is called instead.
                if (BQReportServiceAdapter.currentBQReportService == null) BQReportServiceAdapter.InitBQReportService();
                if (BQReportServiceAdapter.currentBQReportService != null)
                {
                    var WorkDir = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单");
                    var pdfFilePath = Path.Combine(WorkDir, "工程量清单_转换后.PDF");
                    // Conversion writes to a fixed intermediate PDF in 投标清单, which is then copied
                    // to the node's user file. FileMark is the MD5 of that copy, so it has to be
                    // computed after the copy.
                    if (!BQReportServiceAdapter.ConvertBQReport2PDF(file, pdfFilePath))
                    {
                        throw new Exception("清单报表生成失败！");
                    }
                    GFileHelper.FileCopy(pdfFilePath, PdfNodeExtensions.UserFilePath(StructureModel.Current.清单节点Node), 5);
                    StructureModel.Current.清单节点Node.Documents.FileMark = SecurityHelper.MD5FileHash(PdfNodeExtensions.UserFilePath(StructureModel.Current.清单节点Node));

                    var coverPdfPath = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单", "封面.html.pdf");
                    // When no cover has been imported, any earlier cover PDF is deleted. A new one
                    // is built from 封面.html only if that file exists; without the HTML, the cover
                    // PDF stays absent.
                    if (!DataModel.Current.清单封面已导入 && File.Exists(coverPdfPath))
                    {
                        FileDelete(coverPdfPath);
                    }
                    var coverHtmlPath = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单", "封面.html");
                    if (!DataModel.Current.清单封面已导入 && File.Exists(coverHtmlPath))
                    {
                        HtmlHelper.SaveHtmlToPDF(coverHtmlPath, HtmlModels.TryGetPageModel(coverHtmlPath), $"{coverHtmlPath}.pdf");
                    }
                }
                else
                {
                    CreateReportFile_Old();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 导出清单检查错误报告
        /// </summary>
        /// <param name="file">导出文件路径</param>
        public static void ExportReportFile(string file)
        {
            try
            {
                // The workbook starts as a copy of 错误模版.xlsx. A missing template stops the export
                // with a warning and writes nothing.
                var templateFile = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单", "错误模版.xlsx");
                if (!File.Exists(templateFile))
                {
                    GMessageHelper.ShowWarningInfo("未找到错误模版文件：错误模版.xlsx");
                    return;
                }
                // An existing file at the target is deleted first so the template copy can replace
                // it. OpenXmlHelper.ExportExcel then fills that copy.
                if (File.Exists(file)) GFileHelper.FileDelete(file, 5);
                GFileHelper.FileCopy(templateFile, file, 5);
                OpenXmlHelper.ExportExcel(file);
                GMessageHelper.ShowSuccessInfo("导出清单检查报告成功！");
            }
            catch (Exception ex)
            {
                // Failures are shown to the user here and are not rethrown.
                GMessageHelper.ShowFailInfo("导出错误文件失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 根据报表模板将数据库生成pdf
        /// </summary>
        private static bool ChangeToPDF(TORVIVO.Framework.XmlImportService import, string dbPath, string reportPath, string pdfFilePath, bool isCacheData = false)
        {
            // With isCacheData set, GenerateData runs on a pool thread and the call blocks until
            // it finishes. The tmp tables therefore exist before the report is preprocessed.
            if (isCacheData) Task.Run(() =>
            {
                GenerateData(import, dbPath);
            }).Wait();
            ReportPreProcessor preProcessor = new ReportPreProcessor();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            IParameter parameter = new Parameter();
            // The report is preprocessed against the database in XML mode with an empty parameter
            // set, then rendered to pdfFilePath. The method returns the renderer's result.
            IReport report = preProcessor.PreProcess(reportPath, dbPath, parameters, "XML");
            ReportController controller = new ReportController();
            bool result = controller.CreatePDF(report, pdfFilePath);
            return result;
        }

        /// <summary>
        /// Copies each V_ view into a tmp table with an index on its ID column, all in one batch.
        /// Every table is dropped first, so the batch can run again on the same database.
        /// </summary>
        private static void GenerateData(TORVIVO.Framework.XmlImportService import, string dbPath)
        {
            var flag = import.ExecuteNonQuery(dbPath, @"

drop table if exists tmp单项工程汇总表;
CREATE TABLE tmp单项工程汇总表 AS SELECT * FROM V_单项工程汇总表;
CREATE INDEX '单项工程汇总表单项工程ID' ON 'tmp单项工程汇总表'( '单项工程ID' COLLATE BINARY ASC);


drop table if exists tmp分部分项清单与单价措施清单金额汇总;
CREATE TABLE tmp分部分项清单与单价措施清单金额汇总 AS SELECT * FROM V_分部分项清单与单价措施清单金额汇总;
CREATE INDEX '分部分项清单与单价措施清单单位工程ID' ON 'tmp分部分项清单与单价措施清单金额汇总'( '单位工程ID' COLLATE BINARY ASC);

 
drop table if exists tmp分部分项清单综合单价组成明细;
CREATE TABLE tmp分部分项清单综合单价组成明细 AS SELECT * FROM V_分部分项清单综合单价组成明细;
CREATE INDEX '分部分项清单综合单价组成明细清单ID' ON 'tmp分部分项清单综合单价组成明细' ('分部分项清单ID' COLLATE BINARY ASC);
 
drop table if exists tmp分部分项清单综合单价组成明细小计;
CREATE TABLE tmp分部分项清单综合单价组成明细小计 AS SELECT * FROM V_分部分项清单综合单价组成明细小计;
CREATE INDEX '分部分项清单综合单价组成明细小计清单ID' ON 'tmp分部分项清单综合单价组成明细小计' ('分部分项清单ID' COLLATE BINARY ASC);
 
drop table if exists tmp分部分项清单材料费明细;
CREATE TABLE tmp分部分项清单材料费明细 AS SELECT * FROM V_分部分项清单材料费明细;
CREATE INDEX '分部分项清单材料费明细单位工程ID' ON 'tmp分部分项清单材料费明细' ('单位工程ID' COLLATE BINARY ASC);
CREATE INDEX '分部分项清单材料费明细分部分项清单ID' ON 'tmp分部分项清单材料费明细' ('分部分项清单ID' COLLATE BINARY ASC);
 
drop table if exists tmp分部分项清单材料费明细合并行条数;
CREATE TABLE tmp分部分项清单材料费明细合并行条数 AS SELECT * FROM V_分部分项清单材料费明细合并行条数;
CREATE INDEX '分部分项清单材料费明细合并行条数分部分项清单ID' ON 'tmp分部分项清单材料费明细合并行条数' ('分部分项清单ID' COLLATE BINARY ASC);
 
drop table if exists tmp分部分项清单其他材料费合价小计;
CREATE TABLE tmp分部分项清单其他材料费合价小计 AS SELECT * FROM V_分部分项清单其他材料费合价小计;
CREATE INDEX '分部分项清单其他材料费合价小计清单ID' ON 'tmp分部分项清单其他材料费合价小计' ('分部分项清单ID' COLLATE BINARY ASC);
 
drop table if exists tmp分部分项清单材料费小计;
CREATE TABLE tmp分部分项清单材料费小计 AS SELECT * FROM V_分部分项清单材料费小计;
CREATE INDEX '分部分项清单材料费小计清单ID' ON 'tmp分部分项清单材料费小计' ('分部分项清单ID' COLLATE BINARY ASC);
 
drop table if exists tmp单价措施清单综合单价组成明细;
CREATE TABLE tmp单价措施清单综合单价组成明细 AS SELECT * FROM V_单价措施清单综合单价组成明细;
CREATE INDEX '单价措施清单综合单价组成明细清单ID' ON 'tmp单价措施清单综合单价组成明细' ('单价措施清单ID' COLLATE BINARY ASC);
 
drop table if exists tmp单价措施清单综合单价组成明细小计;
CREATE TABLE tmp单价措施清单综合单价组成明细小计 AS SELECT * FROM V_单价措施清单综合单价组成明细小计;
CREATE INDEX '单价措施清单综合单价组成明细小计清单ID' ON 'tmp单价措施清单综合单价组成明细小计' ('单价措施清单ID' COLLATE BINARY ASC);
 
drop table if exists tmp单价措施清单材料费明细;
CREATE TABLE tmp单价措施清单材料费明细 AS SELECT * FROM V_单价措施清单材料费明细;
CREATE INDEX '单价措施清单材料费明细单位工程ID' ON 'tmp单价措施清单材料费明细' ('单位工程ID' COLLATE BINARY ASC);
CREATE INDEX '单价措施清单材料费明细单价措施清单ID' ON 'tmp单价措施清单材料费明细' ('单价措施清单ID' COLLATE BINARY ASC);
 
drop table if exists tmp单价措施清单材料费明细合并行条数;
CREATE TABLE tmp单价措施清单材料费明细合并行条数 AS SELECT * FROM V_单价措施清单材料费明细合并行条数;
CREATE INDEX '单价措施清单材料费明细合并行条数单价措施清单ID' ON 'tmp单价措施清单材料费明细合并行条数' ('单价措施清单ID' COLLATE BINARY ASC);
 
drop table if exists tmp单价措施清单其他材料费合价小计;
CREATE TABLE tmp单价措施清单其他材料费合价小计 AS SELECT * FROM V_单价措施清单其他材料费合价小计;
CREATE INDEX '单价措施清单其他材料费合价小计清单ID' ON 'tmp单价措施清单其他材料费合价小计' ('单价措施清单ID' COLLATE BINARY ASC);
 
drop table if exists tmp单价措施清单材料费小计;
CREATE TABLE tmp单价措施清单材料费小计 AS SELECT * FROM V_单价措施清单材料费小计;
CREATE INDEX '单价措施清单材料费小计清单ID' ON 'tmp单价措施清单材料费小计' ('单价措施清单ID' COLLATE BINARY ASC);


drop table if exists tmp暂估材料合价汇总;
CREATE TABLE tmp暂估材料合价汇总 AS SELECT * FROM V_暂估材料合价汇总;
CREATE INDEX '暂估材料合价汇总单位工程ID' ON 'tmp暂估材料合价汇总'( '单位工程ID' COLLATE BINARY ASC);


drop table if exists tmp总价项目进度款支付分解表合价汇总;
CREATE TABLE tmp总价项目进度款支付分解表合价汇总 AS SELECT * FROM V_总价项目进度款支付分解表合价汇总;
CREATE INDEX '总价项目进度款支付分解表合价汇总单位工程ID' ON 'tmp总价项目进度款支付分解表合价汇总'( '单位工程ID' COLLATE BINARY ASC);


drop table if exists tmp总价措施项目清单条数;
CREATE TABLE tmp总价措施项目清单条数 AS SELECT * FROM V_总价措施项目清单条数;
CREATE INDEX '总价措施项目清单条数单位工程ID' ON 'tmp总价措施项目清单条数'( '单位工程ID' COLLATE BINARY ASC);

drop table if exists tmp其他项目条数;
CREATE TABLE tmp其他项目条数 AS SELECT * FROM V_其他项目条数;
CREATE INDEX '其他项目条数单位工程ID' ON 'tmp其他项目条数'( '单位工程ID' COLLATE BINARY ASC);

drop table if exists tmp暂列金额条数;
CREATE TABLE tmp暂列金额条数 AS SELECT * FROM V_暂列金额条数;
CREATE INDEX '暂列金额条数单位工程ID' ON 'tmp暂列金额条数'( '单位工程ID' COLLATE BINARY ASC);

drop table if exists tmp暂估材料条数;
CREATE TABLE tmp暂估材料条数 AS SELECT * FROM V_暂估材料条数;
CREATE INDEX '暂估材料条数单位工程ID' ON 'tmp暂估材料条数'( '单位工程ID' COLLATE BINARY ASC);

drop table if exists tmp专业工程暂估价条数;
CREATE TABLE tmp专业工程暂估价条数 AS SELECT * FROM V_专业工程暂估价条数;
CREATE INDEX '专业工程暂估价条数单位工程ID' ON 'tmp专业工程暂估价条数'( '单位工程ID' COLLATE BINARY ASC);

drop table if exists tmp计日工条数;
CREATE TABLE tmp计日工条数 AS SELECT * FROM V_计日工条数;
CREATE INDEX '计日工条数计日工标题ID' ON 'tmp计日工条数'( '计日工标题ID' COLLATE BINARY ASC);

drop table if exists tmp总承包服务费条数;
CREATE TABLE tmp总承包服务费条数 AS SELECT * FROM V_总承包服务费条数;
CREATE INDEX '总承包服务费条数单位工程ID' ON 'tmp总承包服务费条数'( '单位工程ID' COLLATE BINARY ASC);

drop table if exists tmp规费税金项目计价表条数;
CREATE TABLE tmp规费税金项目计价表条数 AS SELECT * FROM V_规费税金项目计价表条数;
CREATE INDEX '规费税金项目计价表条数单位工程ID' ON 'tmp规费税金项目计价表条数'( '单位工程ID' COLLATE BINARY ASC);

drop table if exists tmp总价项目进度款支付分解表条数;
CREATE TABLE tmp总价项目进度款支付分解表条数 AS SELECT * FROM V_总价项目进度款支付分解表条数;
CREATE INDEX '总价项目进度款支付分解表条数单位工程ID' ON 'tmp总价项目进度款支付分解表条数'( '单位工程ID' COLLATE BINARY ASC);

drop table if exists tmp发包人提供材料和工程设备表条数;
CREATE TABLE tmp发包人提供材料和工程设备表条数 AS SELECT * FROM V_发包人提供材料和工程设备表条数;
CREATE INDEX '发包人提供材料和工程设备表条数单位工程ID' ON 'tmp发包人提供材料和工程设备表条数'( '单位工程ID' COLLATE BINARY ASC);

drop table if exists tmp承包人材料造价信息差额调整法信息表条数;
CREATE TABLE tmp承包人材料造价信息差额调整法信息表条数 AS SELECT * FROM V_承包人材料造价信息差额调整法信息表条数;
CREATE INDEX '承包人材料造价信息差额调整法信息表条数单位工程ID' ON 'tmp承包人材料造价信息差额调整法信息表条数'( '单位工程ID' COLLATE BINARY ASC);
 ");
        }

        /// <summary>
        /// 同步概况数据
        /// </summary>
        /// <param name="dbPath"></param>
        private static void SynInfo(TORVIVO.Framework.XmlImportService import, string dbPath)
        {
            // Summary fields are copied only when 投标信息 has exactly one row; with zero rows or
            // several, all of them are skipped. The segment name below is read either way. Each
            // column is optional and is copied only if it is present.
            var dt = import.InitDataBySql(dbPath, "select * from 投标信息");
            if (dt.Rows.Count == 1)
            {
                var dr = dt.Rows[0];
                if (dt.Columns.Contains("投标人"))
                    DataModel.Current.清单投标人 = dr["投标人"].ToSafeString();
                // An empty 编制日期 is skipped. Otherwise it is parsed and stored in the form
                // yyyy年MM月dd日.
                if (dt.Columns.Contains("编制日期") && !string.IsNullOrEmpty(dr["编制日期"].ToSafeString()))
                    DataModel.Current.清单封面编制日期 = Convert.ToDateTime(dr["编制日期"]).ToString("yyyy年MM月dd日");
                if (dt.Columns.Contains("招标人"))
                    DataModel.Current.清单招标人名称 = dr["招标人"].ToSafeString();
                if (dt.Columns.Contains("投标总价"))
                {
                    // In any region whose 专业标识 contains 辽宁, the total goes only to 投标报价, and only
                    // when 报价方式 is 人民币价格 and 报价单位 is 元. In that case 投标总价 and its hash keep their
                    // old values. In other regions the total, its MD5 hash and 投标报价 are all set.
                    if (ServiceManager.Region.专业标识.Contains("辽宁"))
                    {
                        if (DataModel.Current.ReadValue("报价方式") != null && DataModel.Current.ReadValue("报价单位") != null && DataModel.Current.ReadValue("报价方式") == "人民币价格" && DataModel.Current.ReadValue("报价单位") == "元")
                        {
                            DataModel.Current.WriteValue("投标报价", dr["投标总价"].ToSafeString());
                        }
                    }
                    else
                    {
                        DataModel.Current.投标总价 = dr["投标总价"].ToSafeString();
                        DataModel.Current.投标总价Hash = MD5Helper.GetMD5FromString(dr["投标总价"].ToSafeString());
                        DataModel.Current.WriteValue("投标报价", dr["投标总价"].ToSafeString());
                    }
                }
                if (dt.Columns.Contains("投标人法定代表人或其授权人"))
                    DataModel.Current.清单投标人法定代表人或其授权人 = dr["投标人法定代表人或其授权人"].ToSafeString();
                if (dt.Columns.Contains("编制人"))
                    DataModel.Current.投标编制人 = dr["编制人"].ToSafeString();
                #region 措施项目费
                // The same 措施项目费 value is written under both 措施项目费 and 总措施项目费.
                if (dt.Columns.Contains("措施项目费"))
                    DataModel.Current.WriteValue("措施项目费", dr["措施项目费"].ToSafeString());
                if (dt.Columns.Contains("措施项目费"))
                    DataModel.Current.WriteValue("总措施项目费", dr["措施项目费"].ToSafeString());
                if (dt.Columns.Contains("安全文明施工费"))
                    DataModel.Current.WriteValue("安全文明施工费", dr["安全文明施工费"].ToSafeString());
                #endregion

            }
            // The segment name comes from the first 标段 row, and the method returns when there is
            // none.
            dt = import.InitDataBySql(dbPath, "select 名称 from 标段结构 where 类型='标段'");
            if (dt.Rows.Count < 1) return;
            var dr1 = dt.Rows[0];
            if (dt.Columns.Contains("名称"))
                DataModel.Current.清单标段名称 = dr1["名称"].ToSafeString();
        }

        /// <summary>
        /// Returns the trimmed Xmmc attribute when the root element is JingJiBiao, and "" for any
        /// other root.
        /// </summary>
        private static string GetBidName(string BQItemFile)
        {
            var BidName = "";
            XmlDocument doc = new XmlDocument();
            doc.Load(BQItemFile);
            var engrootnode = doc.DocumentElement;
            if (engrootnode.Name == "JingJiBiao") BidName = engrootnode.ReadAttribute("Xmmc", null);

            return BidName.Trim();
        }

        /// <summary>
        /// 获取清单xml版本号
        /// </summary>
        /// <param name="BQItemFile"></param>
        /// <returns></returns>
        private static string GetBidVer(string BQItemFile)
        {
            // Follows the same pattern as GetBidName but reads the Version attribute.
            // ImportBQItemFile compares the result as plain text, such as "6.0" or "6.0.1".
            var Version = "";
            XmlDocument doc = new XmlDocument();
            doc.Load(BQItemFile);
            var engrootnode = doc.DocumentElement;
            if (engrootnode.Name == "JingJiBiao") Version = engrootnode.ReadAttribute("Version", null);

            return Version.Trim();

        }

        /// <summary>
        /// 保存清单封面或者正文的base64转化成的pdf到对应的唯一节点中
        /// </summary>
        /// <param name="BQItemFile">清单xml文件路径</param>
        /// <returns></returns>
        private static string SaveBQFileBase64(string BQItemFile)
        {
            // Walks the root's direct Gclqdbb children and acts only on those with Qdlx "T". An Fm
            // item is decoded to 封面.pdf and copied into the first 编制清单 entry whose title contains
            // 封面, if that entry is a 自定义节点. A Zw item is decoded to 工程量清单.pdf and copied into the
            // entry titled 清单正文, if that entry is a 清单节点.
            var pdfbase64 = "";
            XmlDocument doc = new XmlDocument();
            doc.Load(BQItemFile);
            var engrootnode = doc.DocumentElement;
            if (engrootnode.Name == "JingJiBiao")
            {
                var WorkDir = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单");
                foreach (XmlNode item in engrootnode.SelectNodes("Gclqdbb"))
                {
                    if (item.ReadAttribute("Qdlx", "") == "T")
                    {
                        if (item.ReadAttribute("Qdbmfl", "") == "Fm")
                        {
                            //封面
                            if (item != null)
                            {
                                pdfbase64 = item.ReadAttribute("QdbbFileBase64", null);
                                var filePath = Path.Combine(WorkDir, "封面.pdf");
                                EpointComn.Base64StrToFile(pdfbase64, filePath);

                                //保存到封面自定义唯一节点里
                                var fengmianNode = StructureModel.Current.编制清单.FirstOrDefault(p => p.Title.Contains("封面"))?.FileSegment as 自定义节点;
                                if (fengmianNode != null)
                                {
                                    // The node's file path is rebuilt from its DocumentID plus the
                                    // PDF extension before copying. FileMark is then the MD5 of
                                    // the copied file.
                                    fengmianNode.Documents.UserFile = Path.Combine("用户文件", $"{fengmianNode.DocumentID}{Path.GetExtension(filePath)}");
                                    GFileHelper.FileCopy(filePath, UserNodeExtensions.UserFilePath(fengmianNode), 5);
                                    fengmianNode.Documents.FileMark = SecurityHelper.MD5FileHash(UserNodeExtensions.UserFilePath(fengmianNode));
                                }

                            }


                        }
                        if (item.ReadAttribute("Qdbmfl", "") == "Zw")
                        {
                            //正文
                            if (item != null)
                            {
                                pdfbase64 = item.ReadAttribute("QdbbFileBase64", null);
                                var filePath = Path.Combine(WorkDir, "工程量清单.pdf");
                                EpointComn.Base64StrToFile(pdfbase64, filePath);

                                //保存到清单正文节点里
                                var qingdannode = StructureModel.Current.编制清单.FirstOrDefault(p => p.Title.Contains("清单正文"))?.FileSegment as 清单节点;
                                if (qingdannode != null)
                                {
                                    qingdannode.Documents.UserFile = Path.Combine("用户文件", $"{qingdannode.DocumentID}{Path.GetExtension(filePath)}");
                                    // The source path is set under 用户文件/原始 with the bill's own
                                    // extension, but only the PDF is copied here. That PDF takes
                                    // the place of the report that ImportBQItemFile removed just
                                    // before.
                                    qingdannode.Documents.UserSourceFile = Path.Combine("用户文件", "原始", $"{qingdannode.DocumentID}{Path.GetExtension(BQItemFile)}");
                                    GFileHelper.FileCopy(filePath, PdfNodeExtensions.UserFilePath(qingdannode), 5);
                                    qingdannode.Documents.FileMark = SecurityHelper.MD5FileHash(PdfNodeExtensions.UserFilePath(qingdannode));
                                }

                            }
                        }

                    }

                }
            }

            // Returns the base64 text of the last matching item, or "" when none matched.
            // ImportBQItemFile ignores this value.
            return pdfbase64.Trim();

        }
        /// <summary>
        /// 判断是否包含base64可转换的清单封面和正文的节点
        /// </summary>
        /// <param name="BQItemFile">清单xml文件路径</param>
        /// <returns></returns>
        private static bool isContainBQFileBase64(string BQItemFile)
        {
            // Returns true when the root is JingJiBiao and has at least one direct Gclqdbb child,
            // and false for any other root.
            XmlDocument doc = new XmlDocument();
            doc.Load(BQItemFile);
            var engrootnode = doc.DocumentElement;
            XmlNode Gclqdbb = null;
            if (engrootnode.Name == "JingJiBiao")
                Gclqdbb = engrootnode.SelectSingleNode("Gclqdbb");

            return Gclqdbb == null ? false : true;
        }


        #endregion


        #region 暂不清楚作用

        /// <summary>
        /// Raises the stop flag and resets the working statuses to "0" with empty times. The
        /// published fields are left alone, so buildgetCheckProcessStatusFile shows the last
        /// completed results.
        /// </summary>
        public static void stopCheck2()
        {
            DataModel.Current.用户停止清单检查 = true;

            DataModel.Current.符合性检查状态2 = "0";
            DataModel.Current.符合性检查时间2 = "";
            DataModel.Current.计算错误检查状态2 = "0";
            DataModel.Current.计算错误检查时间2 = "";
        }

        private static void AfterImport(TORVIVO.Framework.XmlImportService import, string dbPath)
        {
            // Applies to the two Heilongjiang highway templates, and to the three-in-one template
            // when 评标办法编号 is JTZHPGF[JT]. Rows whose 编号 starts with "-" get their title row's 编号
            // as a prefix: title 203 with item -1 becomes 203-1. Other regions leave the database
            // unchanged.
            if (ServiceManager.Region.专业标识 == "黑龙江.建设工程.黑龙江省公路工程标准施工招标文件模板" || ServiceManager.Region.专业标识 == "黑龙江.建设工程.黑龙江省公路工程标准施工（两阶段）招标文件模板")
            {
                var helper = new SQLiteService(dbPath);
                helper.ExecuteNonQuery(@"update 分部分项清单 set 编号= (select b.编号 from 分部分项清单 b where 分部分项清单.分部分项标题ID = b.id) || 编号 where substr(编号,1,1)='-'");
            }
            if (ServiceManager.Region.专业标识 == "黑龙江.建设工程.黑龙江省（房建、水利、公路）综合评估法（三合一）")
            {
                if (DataModel.Current.评标办法编号 == "JTZHPGF[JT]")
                {
                    var helper = new SQLiteService(dbPath);
                    helper.ExecuteNonQuery(@"update 分部分项清单 set 编号= (select b.编号 from 分部分项清单 b where 分部分项清单.分部分项标题ID = b.id) || 编号 where substr(编号,1,1)='-'");

                }
            }
        }


        private static string GetCurrentDateTime()
        {
            DateTime now;
            now = default(DateTime);
            now = DateTime.Now;
            // Hour and minute are not zero-padded, so 9:05 appears as 9:5 after the date part.
            string nowstr = string.Format("{0}年{1}月{2}日", now.Year, now.Month, now.Day) + string.Format("{0}:{1}", now.Hour, now.Minute);
            return nowstr;
        }


        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="source">删除文件路径</param>
        public static void FileDelete(string source, int times = 3)
        {
            // Retries deletion after each failure with a 300 ms pause. With the default times of
            // 3, the fourth failure drives times to -1 and the method returns silently. A missing
            // file ends the loop at once.
            while (true)
            {
                try
                {
                    if (File.Exists(source))
                    {
                        // The file is unlocked through GFileHelper before File.Delete is called.
                        GFileHelper.FileUnLock(source, 5);
                        File.Delete(source);
                    }
                }
                catch (Exception)
                {
                    //ignore
                    if (--times < 0) return;
                    System.Threading.Thread.Sleep(300);
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Logs an action with the project GUID, the current time, the device MAC and the segment
        /// number. The action name is the FnSort name with "_" replaced by "|", so 导入工程量清单_导入清单
        /// becomes 导入工程量清单|导入清单.
        /// </summary>
        public static void logData(FnSort sort)
        {
            var operation = new Dictionary<string, string>
            {
                { "N0001",  SlnService.CurrentSln.Project.GUID},
                { "操作时间",  DateTime.Now.ToString()},
                { "设备ID",  GIssuance.Hardware.MAC地址},
                { "标段编号",  DataModel.Current.标段编号}

            };
            ServiceManager.LogAction((int)sort, sort.Name().Replace("_", "|"), operation);
        }

        /// <summary>
        /// Works like the overload above, but records startTime as the operation time and adds the
        /// seconds elapsed since then.
        /// </summary>
        public static void logData(FnSort sort, DateTime startTime)
        {
            var operation = new Dictionary<string, string>
            {
                { "N0001",  SlnService.CurrentSln.Project.GUID},
                { "操作时间",  startTime.ToString()},
                { "设备ID",  GIssuance.Hardware.MAC地址},
                { "标段编号",  DataModel.Current.标段编号},
                { "操作用时",  (DateTime.Now-startTime).TotalSeconds+" 秒" }
            };
            ServiceManager.LogAction((int)sort, sort.Name().Replace("_", "|"), operation);
        }

        /// <summary>
        /// Resets all bill data: empty item and error lists, empty times and status "0" for both
        /// published and working fields, and a cleared stop flag.
        /// </summary>
        public static void InitBQItemData()
        {
            DataModel.Current.单项工程信息 = new ObservableCollection<BQItemInfo>();
            DataModel.Current.符合性错误 = new ObservableCollection<ConsistentError>();
            DataModel.Current.计算性错误 = new ObservableCollection<CalculateError>();
            DataModel.Current.清单检查时间 = "";
            DataModel.Current.符合性检查时间 = "";
            DataModel.Current.符合性检查状态 = "0";
            DataModel.Current.符合性检查时间2 = "";
            DataModel.Current.符合性检查状态2 = "0";
            DataModel.Current.计算错误检查时间 = "";
            DataModel.Current.计算错误检查状态 = "0";
            DataModel.Current.计算错误检查时间2 = "";
            DataModel.Current.计算错误检查状态2 = "0";
            DataModel.Current.用户停止清单检查 = false;

            if (StructureModel.Current.编制清单 != null)
            {
                // Loops over an array copy of 编制清单 and, for each entry that holds a 清单节点, clears
                // its user and source files.
                foreach (var item in StructureModel.Current.编制清单.ToArray())
                {
                    if (item.FileSegment != null && item.FileSegment is 清单节点) (item.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                }
            }
        }


        #endregion
    }
}
