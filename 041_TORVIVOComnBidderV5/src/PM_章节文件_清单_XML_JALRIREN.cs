/*
 * Shows a 清单节点's user file in a shared PDF viewer, and checks an imported bid XML against the
 * tender bill. ImportHandler picks a file and, inside a progress action, calls CheckHandler.
 * CheckHandler copies empty SQLite templates, loads the chosen XML and the newest 清单附件 into two
 * databases, and then runs either BQItemCheckHelper or the nested BQCheckHelper. BQCheckHelper
 * keys rows by structure path and 编码 through SortHashTable, so keys keep query order. It fills
 * placeholders in an HTML template with rows for added, missing, mismatched and duplicated items,
 * saves the report, opens it when anything was found, and fails when any error was counted. Other
 * members render a database to PDF, copy bid header fields into the DModel, and retry file
 * deletion.
 */
using TORVIVO.Framework;
using Docs;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Xml;

namespace TORVIVO.ComnBidderV5
{
    public class PM_章节文件_清单_XML_JALRIREN : BaseFileSegmentPage
    {
        /// <summary>
        /// Node must be set before OpenDocument, which reads Node.HasUserFile. Any exception,
        /// including one from a null node, is logged and shown here rather than rethrown.
        /// </summary>
        public PM_章节文件_清单_XML_JALRIREN(清单节点 node)
        {
            try
            {
                Node = node;

                ImportCommand = new RelayCommand(ImportHandler);

                OpenDocument();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        #region Properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tBDBPath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private 清单节点 _node;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private UserControl _document;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RelayCommand _ImportCommand;

        /// <summary>
        /// The path of the bid database most recently created by CheckHandler. It is set before the
        /// XML import runs, so it names that file even when the import or the check later fails.
        /// </summary>
        public string TBDBPath { get => _tBDBPath; set { if (string.Equals(_tBDBPath, value, StringComparison.Ordinal)) return; _tBDBPath = value; RaisePropertyChanged(nameof(TBDBPath)); } }

        public RelayCommand ImportCommand { get => _ImportCommand; set { if (Equals(_ImportCommand, value)) return; _ImportCommand = value; RaisePropertyChanged(nameof(ImportCommand)); } }

        public 清单节点 Node { get => _node; set { if (Equals(_node, value)) return; _node = value; RaisePropertyChanged(nameof(Node)); } }
        /// <summary>
        /// The control the page displays: the shared Browser when the node has a user file,
        /// otherwise null. It is compared by reference, not by Equals.
        /// </summary>
        public UserControl Document
        {
            get => _document;
            set
            {
                if (ReferenceEquals(_document, value)) return;
                _document = value;
                RaisePropertyChanged(nameof(Document));
            }
        }

        #endregion

        #region Commands

        //导入
        private bool CheckHandler(string source, string tempPath)
        {
            // Builds two SQLite databases under tempPath, one from the XML at source and one from
            // the tender attachment, then compares them. It returns true only when the chosen
            // checker reports no errors. Every exception in the sequence, for example a missing
            // template, config or attachment, is swallowed and returned as false, so it looks
            // exactly like a failed check.
            try
            {
                //核对招标投标文件,导入招标投标文件
                var rootPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单");
                // configPath is a prefix, not a folder. Appending "_空.db" gives 投标清单\工程量清单_空.db,
                // and appending "Config_投标.xml" gives 投标清单\工程量清单Config_投标.xml.
                var configPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "工程量清单");

                var emptyFile = configPath + "_空.db";
                // Ticks keep each run's file names distinct. With tempPath "", as ImportHandler
                // passes it, Path.Combine returns the bare file name, so both databases land in
                // the process's current directory.
                var BQDBPath = Path.Combine(tempPath, $"投标清单_{DateTime.Now.Ticks}.db");
                var ZBBQDBPath = Path.Combine(tempPath, $"招标工程量清单_{DateTime.Now.Ticks}.db");

                // The bid database starts as a copy of the empty template, so the import writes
                // into the tables that template already holds.
                GFileHelper.FileCopy(emptyFile, BQDBPath, 5);
                TBDBPath = BQDBPath;

                var configbidXMLPath = configPath + "Config_投标.xml";
                var import = new XmlImportService();
                var source_reader = new XmlTextReader(source);
                // A null resolver stops the reader from fetching external DTDs or entities that
                // the chosen XML refers to.
                source_reader.XmlResolver = null;
                import.Import(configbidXMLPath, BQDBPath, source_reader);

                // The tender database likewise starts from its own empty template, 招标工程量清单_空.db.
                GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "招标工程量清单_空.db"), ZBBQDBPath, 5);

                // OrderByDescending puts the newest Order_TimeStamp first, so FirstOrDefault takes
                // the newest 清单附件. With no such entry, combining WorkDir with "" yields WorkDir
                // itself.
                var sourcebid = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir,
                   //取招标文件集的清单附件
                   DataModel<DModel>.Current.招标文件集.OrderByDescending(b => b.Order_TimeStamp).FirstOrDefault(p => p.类型 == EFileSort.清单附件)?.FilePath() ?? "");

                if (string.IsNullOrEmpty(sourcebid) || !File.Exists(sourcebid))
                {
                    ServiceManager.LogDebug("【招标清单文件】不存在或者文件名与招标文件里生成的名称不一致");
                }
                // When the recorded path does not exist on disk, the same file name is tried under
                // WorkDir\招标书 instead.
                if (!string.IsNullOrEmpty(sourcebid) && !File.Exists(sourcebid))
                    sourcebid = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "招标书", Path.GetFileName(sourcebid));
                var configbidXMLPath_zhao = configPath + "Config_招标.xml";
                var import_zhao = new XmlImportService();
                import_zhao.Import(sourcebid, configbidXMLPath_zhao, ZBBQDBPath);

                var templateFile = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "错误模版.html");
                // Both checkers write to 清单错误导出\检查结果.html under the application's base directory.
                // The folder is created on first use and the same report path is reused on every
                // check.
                var MyBQPath = AppDomain.CurrentDomain.BaseDirectory + @"清单错误导出\";
                if (!Directory.Exists(MyBQPath))
                    System.IO.Directory.CreateDirectory(MyBQPath);
                var SaveFile = MyBQPath + "检查结果.html";
                var configPathdb = Path.Combine(rootPath, "BQCheckConfig.xml");
                // If 投标清单\BQCheckConfig.xml exists, the config-driven BQItemCheckHelper runs with
                // 错误模版New.html, and the nested BQCheckHelper below is not used at all.
                if (File.Exists(configPathdb))
                {
                    templateFile = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "错误模版New.html");
                    var BQCheckHelperNew = new BQItemCheckHelper(ZBBQDBPath, BQDBPath, templateFile, SaveFile, configPathdb);
                    if (!BQCheckHelperNew.ImportTBDataCheck())
                        return false;
                    //检查通过
                    return true;
                }
                // The fallback checker uses 错误模版.html. Its ImportTBDataCheck returns false
                // whenever at least one error row was written.
                var BQCheckHelper = new BQCheckHelper(ZBBQDBPath, BQDBPath, templateFile, SaveFile);
                if (!BQCheckHelper.ImportTBDataCheck())
                    return false;
                //检查通过
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The dialog accepts only Node.Extensions; a value of ".xml" gives the filter
        /// 清单文件(*.xml)|*.xml. The check then runs inside a progress action. A failed check only
        /// shows a warning; this handler changes nothing else.
        /// </summary>
        private void ImportHandler(object sender)
        {
            try
            {
                //文件过滤器
                var dlg = new OpenFileDialog() { Filter = $"清单文件(*{Node.Extensions})|*{Node.Extensions}" };
                if (dlg.ShowDialog() != true)
                    return;

                // The stopwatch starts after the dialog closes, so the logged time covers only the
                // progress action's work.
                var sw = new System.Diagnostics.Stopwatch();
                sw.Start();

                var selectedFile = dlg.FileName;
                G7ProgressBarTasker.Start(new ProgressAction(pbar =>
                {
                    // Log entries stored under this node's content ID are cleared, so the log
                    // shows only the new check's results.
                    var Guid = Node.FNode.ToContentID();
                    // The as-cast yields null when the logger is not an ILogBox, and the
                    // null-conditional call then skips the removal.
                    var ibox = ServiceManager.LoggerFacade as ILogBox;
                    ibox?.RemoveLog(Guid);
                    if (!CheckHandler(selectedFile, ""))
                    {
                        // The warning goes through the application's Dispatcher, so it is shown on
                        // the UI thread.
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            GMessageHelper.ShowWarningInfo("清单检查不通过，请仔细核对！");
                        }));
                    }

                    var times = sw.ElapsedMilliseconds;
                    ServiceManager.LogDebug($"选择事件使用时间{times}");
                }), "ImportBQ", false, 0);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导入失败", ex);
            }
        }

        /// <summary>
        /// Deletes source, unlocking it first, and retries after a 300 ms pause when an attempt
        /// throws; a file that does not exist counts as done. With times = 3, the first two
        /// failures are logged and the third leaves the loop silently, so the method never throws.
        /// </summary>
        public static void FileDelete(string source, int times = 3)
        {
            while (true)
            {
                try
                {
                    if (File.Exists(source))
                    {
                        GFileHelper.FileUnLock(source, 5);
                        File.Delete(source);
                    }
                    break;
                }
                catch (Exception ex)
                {
                    times -= 1;
                    if (times <= 0) break;
                    ServiceManager.LoggerFacade.Error(ex);
                    Thread.Sleep(300);
                }
            }
        }

        /// <summary>
        /// Optionally rebuilds the tmp tables first. It then preprocesses the report template at
        /// reportPath against dbPath, writes the PDF to pdfFilePath, and returns CreatePDF's
        /// result.
        /// </summary>
        private bool ChangeToPDF(XmlImportService import, string dbPath, string reportPath, string pdfFilePath, bool isCacheData = false)
        {
            // Task.Run(...).Wait() runs GenerateData on a pool thread but blocks until it ends, so
            // the tables exist before the report is prepared. An exception inside reaches the
            // caller wrapped in an AggregateException.
            if (isCacheData)
                Task.Run(() =>
                {
                    GenerateData(import, dbPath);
                }).Wait();
            ReportPreProcessor reportPreProcessor = new ReportPreProcessor();
            Dictionary<string, string> dataSource = new Dictionary<string, string>();
            IParameter parameter = new Parameter();
            // The dataSource dictionary is passed empty.
            IReport report = reportPreProcessor.PreProcess(reportPath, dbPath, dataSource, "XML");
            var rptController = new ReportController();

            bool ok = rptController.CreatePDF(report, pdfFilePath);
            return ok;
        }

        /// <summary>
        /// Copies each V_ view into a tmp table of the same name and indexes it on its 单位工程ID, list
        /// ID or 计日工标题ID column. Each tmp table is dropped first, so the script can run again on
        /// the same database without a "table exists" error.
        /// </summary>
        private void GenerateData(XmlImportService import, string dbPath)
        {
            import.ExecuteNonQuery(dbPath, @"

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
        /// Copies bid header fields from 投标信息 into the DModel only when that table has exactly one
        /// row; zero rows or several leave the fields unchanged. 编制日期 must convert with
        /// Convert.ToDateTime, or the method throws before the later fields are set.
        /// </summary>
        public void SynInfo(XmlImportService import, string dbPath)
        {
            DataTable table = import.InitDataBySql(dbPath, "select * from 投标信息");
            if (table.Rows.Count == 1)
            {
                DataRow row = table.Rows[0];
                DataModel<DModel>.Current.清单投标人 = row["投标人"].ToString();
                DataModel<DModel>.Current.清单封面编制日期 = Convert.ToDateTime(row["编制日期"]).ToString("yyyy年MM月dd日");
                DataModel<DModel>.Current.清单招标人名称 = row["招标人"].ToString();
                DataModel<DModel>.Current.投标总价 = row["投标总价"].ToString();
                // The hash is the MD5 of the same string stored in 投标总价 on the line above.
                DataModel<DModel>.Current.投标总价Hash = MD5Helper.GetMD5FromString(row["投标总价"].ToString(), null);
                DataModel<DModel>.Current.清单投标人法定代表人或其授权人 = row["投标人法定代表人或其授权人"].ToString();
                DataModel<DModel>.Current.投标编制人 = row["编制人"].ToString();
            }
            // Only the first 标段 row of 标段结构 supplies the section name; any later rows are ignored.
            table = import.InitDataBySql(dbPath, "select 名称 from 标段结构 where 类型='标段'");
            if (table.Rows.Count >= 1)
            {
                DataRow row = table.Rows[0];
                DataModel<DModel>.Current.清单标段名称 = row["名称"].ToString();
            }
        }

        #endregion

        /// <summary>
        /// This page always reports zero errors, whatever the last check found.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0;
        }

        private void CloseDocumentHandler()
        {
            CloseDocument();
        }

        /// <summary>
        /// One static PdfBrowser serves every instance of this page. Opening a file on one page
        /// loads it into the viewer the others hold, and CloseDocument closes it for all of them.
        /// </summary>
        static PdfBrowser Browser = new PdfBrowser();
        /// <summary>
        /// Needs a non-null Node. With no user file, Document becomes null and the page shows no
        /// viewer. Otherwise the file loads with bookmarks expanded two levels deep.
        /// </summary>
        public void OpenDocument()
        {
            if (!Node.HasUserFile)
            {
                //没找到文件结束
                Document = null;
                return;
            }

            Browser.BookmarkAutoExpandLevel = 2;
            Browser.LoadFile(Node.UserFilePath(), true);
            this.Document = Browser;
        }

        public void CloseDocument()
        {
            Browser.Close();
        }

        private void OpenDocumentHandler()
        {
            OpenDocument();
        }

        /// <summary>
        /// Compares the database at FZBDBpath with the one at FTBDBpath and fills an HTML template.
        /// Each check replaces one %…% placeholder either with a title row plus one table row per
        /// finding, or with an empty string. FErrorCount and FWarningCount accumulate over every
        /// check in one ImportTBDataCheck run.
        /// </summary>
        public class BQCheckHelper
        {
            string FZBDBpath = "";
            string FTBDBpath = "";
            string FTemplateFile = "";
            string FSaveFile = "";
            int FErrorCount = 0;
            int FWarningCount = 0;
            string FHtml = "";

            /// <summary>
            /// Any earlier report at SaveFile is deleted, and the whole template is read into
            /// FHtml. A missing template makes StreamReader throw, which CheckHandler turns into
            /// false.
            /// </summary>
            public BQCheckHelper(string ZBDBpath, string TBDBpath, string TemplateFile, string SaveFile)
            {
                FZBDBpath = ZBDBpath;
                FTBDBpath = TBDBpath;
                FTemplateFile = TemplateFile;
                FSaveFile = SaveFile;
                if (File.Exists(FSaveFile))
                {
                    File.Delete(FSaveFile);
                }
                FErrorCount = 0;

                StreamReader sr = new StreamReader(FTemplateFile);
                FHtml = sr.ReadToEnd();
                sr.Close();
            }

            /// <summary>
            /// Writes the finished HTML to FSaveFile, replacing its contents.
            /// </summary>
            private void SaveHtml(string AHtml)
            {
                StreamWriter sw = new StreamWriter(FSaveFile);
                sw.Write(AHtml);
                sw.Close();
            }

            /// <summary>
            /// Resolves a 标段结构 ID to its name, prefixed by its parent's name when PID is set. An ID
            /// named 单位1 under 项目A gives 项目A\单位1. Only one parent level is added, and an unknown ID
            /// gives "".
            /// </summary>
            private string GetBidName(SQLiteService dbservice, string bidID)
            {
                string str = "";
                // 根据清单ID得到清单的父级目录
                DataTable datatable = dbservice.ExecuteQuery("SELECT * from 标段结构 where ID=" + bidID.ToString());
                if (datatable.Rows.Count > 0)
                {
                    DataRow datarow = datatable.Rows[0];
                    str = datarow["名称"].ToString();
                    if (datarow["PID"].ToString() != "")
                    {
                        DataTable d2 = dbservice.ExecuteQuery("SELECT * from 标段结构 where ID=" + datarow["PID"].ToString());
                        if (d2.Rows.Count > 0)
                        {
                            str = d2.Rows[0]["名称"].ToString() + @"\" + str;
                        }
                    }
                }
                return str;
            }

            /// <summary>
            /// Turns one field of a row into text for display and comparison. A column that is
            /// absent, or any other exception, is logged and yields "".
            /// </summary>
            private string GetRecordValue(SQLiteService dbservice, DataRow row, string field, int index, bool isBidTable = false)
            {
                string str = "";
                try
                {
                    switch (field)
                    {
                        // The pseudo-field index prints the passed position plus one, so callers
                        // that start at 0 number rows from 1.
                        case "index":
                            str = (index + 1).ToString();
                            break;
                        case "单位工程ID":
                            // Keys and cells show the structure path instead of the raw ID. Rows
                            // from the two databases therefore match by names, not by their ID
                            // numbers.
                            str = GetBidName(dbservice, row[field].ToString());
                            break;
                        case "名称":
                            // On 标段结构 rows (isBidTable) the name becomes the row's own path from
                            // GetBidName, so sibling names under different parents stay distinct.
                            if (isBidTable)
                                str = GetBidName(dbservice, row["ID"].ToString());
                            else
                                str = row[field].ToString();
                            break;
                        case "综合单价":
                            // The numeric fields are parsed with ToSafeDecimal and printed again,
                            // so text that parses to the same decimal value compares as equal.
                            str = row[field].ToString().ToSafeDecimal().ToString();
                            break;
                        case "数量":
                            str = row[field].ToString().ToSafeDecimal().ToString();
                            break;
                        case "综合合价":
                            str = row[field].ToString().ToSafeDecimal().ToString();
                            break;
                        default:
                            str = row[field].ToString();
                            break;
                    }
                }
                catch (Exception e)
                {
                    ServiceManager.LoggerFacade.Error(e);
                }

                return str;
            }

            /// <summary>
            /// Maps each row's key to its field text. The key is the values of the ;-separated keys
            /// fields joined with ";"; for example, keys "单位工程ID;编码" give "项目A\单位1;010101001001".
            /// Fields are joined the same way.
            /// </summary>
            private SortHashTable CreateHasTable(SQLiteService dbservice, DataTable dt, string keys, string fields, bool isBidTable = false)
            {
                string keyValues = "";
                string fieldValues = "";
                SortHashTable tabel = new SortHashTable();

                foreach (DataRow row in dt.Rows)
                {
                    keyValues = "";
                    string[] arkey = keys.Split(new string[] { ";" }, StringSplitOptions.None);
                    for (int i = 0; i < arkey.Length; i++)
                    {
                        if (keyValues == "")
                        {
                            keyValues = GetRecordValue(dbservice, row, arkey[i], 0, isBidTable);
                        }
                        else
                        {
                            keyValues = keyValues + ";" + GetRecordValue(dbservice, row, arkey[i], 0, isBidTable);
                        }
                    }
                    //加载相同的清单编号的情况
                    if (tabel.ContainsKey(keyValues))
                    {
                        // When two rows share a key, only the first row is kept. A duplicated 编码
                        // is therefore compared once here, and each copy is reported by the
                        // separate 编码重复 SingCheck.
                        continue;
                    }
                    fieldValues = "";
                    string[] arfield = fields.Split(new string[] { ";" }, StringSplitOptions.None);
                    for (int i = 0; i < arfield.Length; i++)
                    {
                        if (fieldValues == "")
                        {
                            fieldValues = GetRecordValue(dbservice, row, arfield[i], 0, isBidTable);
                        }
                        else
                        {
                            fieldValues = fieldValues + ";" + GetRecordValue(dbservice, row, arfield[i], 0, isBidTable);
                        }
                    }
                    tabel.Add(keyValues, fieldValues);
                }
                return tabel;
            }

            /// <summary>
            /// Builds keys exactly as CreateHasTable does, but keeps every row, duplicates
            /// included, in query order, so positions can be compared.
            /// </summary>
            private List<string> CreateListTable(SQLiteService dbservice, DataTable dt, string keys, bool isBidTable = false)
            {
                string keyValues = "";
                List<string> list = new List<string>();

                foreach (DataRow row in dt.Rows)
                {
                    keyValues = "";
                    string[] arkey = keys.Split(new string[] { ";" }, StringSplitOptions.None);
                    for (int i = 0; i < arkey.Length; i++)
                    {
                        if (keyValues == "")
                        {
                            keyValues = GetRecordValue(dbservice, row, arkey[i], 0, isBidTable);
                        }
                        else
                        {
                            keyValues = keyValues + ";" + GetRecordValue(dbservice, row, arkey[i], 0, isBidTable);
                        }
                    }
                    list.Add(keyValues);
                }
                return list;
            }

            /// <summary>
            /// Runs commandText again, limited to one ID, and renders each resulting row through
            /// templateTr. Every %field% is replaced with the HTML-encoded value, and index
            /// supplies the row number shown.
            /// </summary>
            private string GetTrByTableID(SQLiteService dbservice, string id, string commandText, string fields, string templateTr, int index)
            {
                string value = "";
                string val = "";
                string validText = "";
                // Lowercasing changes only Latin letters, so Chinese table names are untouched.
                // "select * from 标段结构" becomes "select * from 标段结构 where id=7", while a query that
                // already contains "where" gets " and id=7" appended.
                string CMDtext = commandText.ToLower();
                if (CMDtext.Contains("where"))
                {
                    CMDtext = CMDtext + " and id=" + id;
                }
                else
                {
                    CMDtext = CMDtext + " where id=" + id;
                }

                DataTable dt = dbservice.ExecuteQuery(CMDtext);

                foreach (DataRow row in dt.Rows)
                {
                    validText = templateTr;
                    string[] arString = fields.Split(new string[] { ";" }, StringSplitOptions.None);
                    for (int i = 0; i < arString.Length; i++)
                    {
                        val = GetRecordValue(dbservice, row, arString[i], index);
                        validText = validText.Replace("%" + arString[i] + "%", WebUtility.HtmlEncode(val));
                    }
                    value = value + validText;
                }
                return value;
            }

            /// <summary>
            /// Treats every row that commandText returns from one database as a finding, numbered
            /// from index+1. Each finding adds one to FErrorCount when isError is true, otherwise
            /// to FWarningCount.
            /// </summary>
            private int SingCheck(SQLiteService dbservice, string commandText, string key, string fields, string title, string templateTr, int index, bool isError)
            {
                int errorCount = 0;
                int iIndex = index;
                string replaceText = "";
                string validText = "";
                string keyValue = "";
                DataTable dt = dbservice.ExecuteQuery(commandText);

                foreach (DataRow row in dt.Rows)
                {
                    validText = templateTr;
                    string[] arString = fields.Split(new string[] { ";" }, StringSplitOptions.None);
                    for (int i = 0; i < arString.Length; i++)
                    {
                        keyValue = GetRecordValue(dbservice, row, arString[i], iIndex);
                        validText = validText.Replace("%" + arString[i] + "%", WebUtility.HtmlEncode(keyValue));
                    }
                    replaceText = replaceText + validText;
                    iIndex++;
                    errorCount++;
                    if (isError)
                    {
                        FErrorCount++;
                    }
                    else
                    {
                        FWarningCount++;
                    }
                }
                if (errorCount > 0)
                {
                    replaceText = title + replaceText;
                }
                // The placeholder is always replaced, with an empty string when nothing matched,
                // so the raw marker does not stay in the report.
                FHtml = FHtml.Replace(key, replaceText);
                return errorCount;
            }

            /// <summary>
            /// Runs the same query on both databases and keys the rows by compareKeys. Within a
            /// key, the joined campareFields values are compared with CheckValueIsEqual. Each
            /// finding re-fetches its row by ID and is numbered from index+1. The title row is
            /// added only when at least one finding exists.
            /// </summary>
            private int MultCheck(SQLiteService zbdbservice, SQLiteService tbdbservice, string commandText, string compareKeys, string campareFields,
                                  bool addFlag, bool lackFlag, string key, string fields, string title, string templateTr, int index, bool isError)
            {
                int errorCount = 0;
                int rowIndex = index;
                string replaceText = "";
                string validText = "";
                string verifyZBKeyValue = "";
                string verifyTBKeyValue = "";
                #region 项目结构
                //招标结构ID
                string verifyZBIDValue = "";
                //检查错误 投标结构ID
                string verifyTBIDValue = "";
                #endregion
                DataTable zbDataTable = zbdbservice.ExecuteQuery(commandText);
                DataTable tbDataTable = tbdbservice.ExecuteQuery(commandText);
                // Four tables in all: field text and row ID, each for both databases, all keyed
                // the same way and kept in query order.
                SortHashTable zbtable = CreateHasTable(zbdbservice, zbDataTable, compareKeys, campareFields);
                SortHashTable zbIDHastable = CreateHasTable(zbdbservice, zbDataTable, compareKeys, "ID");
                SortHashTable tbtable = CreateHasTable(tbdbservice, tbDataTable, compareKeys, campareFields);
                SortHashTable tbIDHastable = CreateHasTable(tbdbservice, tbDataTable, compareKeys, "ID");
                //增项检查
                if (addFlag && !lackFlag)
                {
                    // Add mode walks tbtable and reports the TB row when zbtable lacks the key or
                    // its value differs. The calls below compare 单位工程ID, which is already part of
                    // the key, so a shared key always has equal values and this branch reports
                    // only keys missing from zbtable.
                    var tbkeys = tbtable.Keys;
                    foreach (string key2 in tbkeys)
                    {
                        verifyTBKeyValue = tbtable[key2].ToSafeString("");
                        verifyZBKeyValue = zbtable[key2].ToSafeString("");
                        //当招标中找不到这个编号时
                        if (!zbtable.ContainsKey(key2) || !CheckValueIsEqual(verifyZBKeyValue, verifyTBKeyValue))
                        {
                            verifyTBIDValue = tbIDHastable[key2].ToString();
                            validText = GetTrByTableID(tbdbservice, verifyTBIDValue, commandText, fields, templateTr, rowIndex);
                            replaceText = replaceText + validText;
                            rowIndex++;
                            errorCount++;
                            if (isError)
                            {
                                FErrorCount++;
                            }
                            else
                            {
                                FWarningCount++;
                            }
                        }

                    }
                }
                //缺项检查
                else if (!addFlag & lackFlag)
                {
                    // Lack mode walks zbtable and reports the ZB row, re-fetched from zbdbservice,
                    // when tbtable lacks the key or its value differs. With 单位工程ID as the compared
                    // field, it reports only keys missing from tbtable.
                    var tbkeys = zbtable.Keys;
                    foreach (string key2 in tbkeys)
                    {
                        verifyTBKeyValue = tbtable[key2].ToSafeString("");
                        verifyZBKeyValue = zbtable[key2].ToSafeString("");
                        //当投标中找不到这个编号时
                        if (!tbtable.ContainsKey(key2) || !CheckValueIsEqual(verifyZBKeyValue, verifyTBKeyValue))
                        {
                            verifyZBIDValue = zbIDHastable[key2].ToString();
                            validText = GetTrByTableID(zbdbservice, verifyZBIDValue, commandText, fields, templateTr, rowIndex);
                            replaceText = replaceText + validText;
                            rowIndex++;
                            errorCount++;
                            if (isError)
                            {
                                FErrorCount++;
                            }
                            else
                            {
                                FWarningCount++;
                            }
                        }

                    }
                }
                else
                {
                    // With neither flag set, only keys found in both tables are compared, and the
                    // TB row is reported when its value differs. Keys found on one side only are
                    // left to the add and lack checks.
                    foreach (string key2 in zbtable.Keys)
                    {
                        verifyZBKeyValue = zbtable[key2].ToString();
                        //当 招标和投标都出现这个编号时，继续检查，否则这条记录被忽略
                        if (tbtable.ContainsKey(key2) && compareKeys != "")
                        {
                            verifyTBKeyValue = tbtable[key2].ToSafeString("");
                            if (!CheckValueIsEqual(verifyZBKeyValue, verifyTBKeyValue))
                            {
                                verifyTBIDValue = tbIDHastable[key2].ToSafeString("");
                                validText = GetTrByTableID(tbdbservice, verifyTBIDValue, commandText, fields, templateTr, rowIndex);
                                replaceText = replaceText + validText;
                                rowIndex++;
                                errorCount++;
                                if (isError)
                                {
                                    FErrorCount++;
                                }
                                else
                                {
                                    FWarningCount++;
                                }
                            }
                        }

                    }
                }

                if (errorCount > 0)
                {
                    replaceText = title + replaceText;
                }

                FHtml = FHtml.Replace(key, replaceText);
                return errorCount;
            }
            /// <summary>
            /// Values match when they are equal after newlines, carriage returns, tabs and spaces
            /// are removed and ToDBC is applied. For example, "ＡＢ（１）" and "AB (1)" both become
            /// "AB(1)".
            /// </summary>
            public static bool CheckValueIsEqual(string zbValue, string tbValue)
            {
                //1、去空格、\t、\r、\n
                //2、转全角为半角（中文和英文标点符号，数字）
                return ToDBC(zbValue.Replace("\n", string.Empty).Replace("\r", string.Empty).Replace(" ", string.Empty).Replace("\t", string.Empty)) == ToDBC(tbValue.Replace("\n", string.Empty).Replace("\r", string.Empty).Replace(" ", string.Empty).Replace("\t", string.Empty));
            }

            /// <summary>
            /// Converts full-width text to half-width. The Replace chain then maps punctuation that
            /// lies outside the shifted range, such as '。' and curly quotes, to ASCII.
            /// </summary>
            public static string ToDBC(string input)
            {
                char[] c = input.ToCharArray();

                for (int i = 0; i < c.Length; i++)
                {
                    // 12288 is the ideographic space; it becomes the ASCII space.
                    if (c[i] == 12288)
                    {
                        c[i] = (char)32;
                        continue;
                    }
                    // Full-width forms 65281–65374 shift down by 65248 to ASCII 33–126; for
                    // example, '１' (65297) becomes '1' (49).
                    if (c[i] > 65280 && c[i] < 65375)
                        c[i] = (char)(c[i] - 65248);

                }

                return new string(c).Replace('，', ',')
                                    .Replace('‘', '\'')
                                     .Replace('’', '\'')
                                    .Replace('；', ';')
                                    .Replace('！', '!')
                                    .Replace('（', '(')
                                    .Replace('）', ')')
                                    .Replace('：', ':')
                                    .Replace('。', '.');
            }

            /// <summary>
            /// Compares 标段结构 rows by position, each keyed by "编码;名称" where 名称 is the row's
            /// structure path. Every finding counts as an error, and numbering restarts at 1 in
            /// this section.
            /// </summary>
            private int BidStructureCheck(SQLiteService zbdbservice, SQLiteService tbdbservice, string compareKeys,
                                            string key, string fields, string title, string templateTr)
            {
                int errorCount = 0;
                int rowIndex = 0;
                string replaceText = "";
                string validText = "";
                //项目结构ID
                string verifyZBIDValue = "";
                //检查错误 项目结构ID
                string verifyTBIDValue = "";
                string commandText = "select * from 标段结构";
                DataTable zbDataTable = zbdbservice.ExecuteQuery(commandText);
                DataTable tbDataTable = tbdbservice.ExecuteQuery(commandText);
                List<string> zbtable = CreateListTable(zbdbservice, zbDataTable, compareKeys, true);
                List<string> tbtable = CreateListTable(tbdbservice, tbDataTable, compareKeys, true);
                // Each key maps back to the ID of the first row that produced it, and that ID is
                // used to re-fetch the row for the report.
                Hashtable zbhasTable = CreateHasTable(zbdbservice, zbDataTable, compareKeys, "ID", true);
                Hashtable tbhasTable = CreateHasTable(tbdbservice, tbDataTable, compareKeys, "ID", true);

                for (int i = 0; i < zbtable.Count; i++)
                {
                    if (i == 0)
                    {
                        //i===0的意思是：第一层的结构是一样的，那么从第二层开始检查
                        continue;
                    }
                    else if (tbtable.Count >= i + 1)
                    {
                        // A TB row at this position is reported only when its key appears nowhere
                        // in the ZB list, so reordered rows pass. For example, with 4 ZB rows and
                        // 3 TB rows, TB positions 1 and 2 are checked this way.
                        if (!zbtable.Contains(tbtable[i]))
                        {
                            verifyTBIDValue = tbhasTable[tbtable[i]].ToString();
                            validText = GetTrByTableID(tbdbservice, verifyTBIDValue, commandText, fields, templateTr, rowIndex);
                            replaceText = replaceText + validText;
                            rowIndex++;
                            FErrorCount++;
                            errorCount++;
                        }
                    }
                    else
                    {
                        // The TB list is shorter, so the ZB row at this position counts as missing
                        // from TB; in the 4-against-3 example, ZB position 3 is reported.
                        verifyZBIDValue = zbhasTable[zbtable[i]].ToString();
                        validText = GetTrByTableID(zbdbservice, verifyZBIDValue, commandText, fields, templateTr, rowIndex);
                        replaceText = replaceText + validText;
                        rowIndex++;
                        FErrorCount++;
                        errorCount++;
                    }
                }

                for (int i = 0; i < tbtable.Count; i++)
                {
                    if (i == 0)
                    {
                        //i===0的意思是：第一层的结构是一样的，那么从第二层开始检查
                        continue;
                    }
                    else if (zbtable.Count < i + 1)
                    {
                        // TB rows past the end of the ZB list are extra and reported. Together
                        // with the first loop, this checks each TB position from 1 upward exactly
                        // once.
                        verifyTBIDValue = tbhasTable[tbtable[i]].ToString();
                        validText = GetTrByTableID(tbdbservice, verifyTBIDValue, commandText, fields, templateTr, rowIndex);
                        replaceText = replaceText + validText;
                        rowIndex++;
                        FErrorCount++;
                        errorCount++;
                    }
                }
                if (errorCount > 0)
                {
                    replaceText = title + replaceText;
                }

                FHtml = FHtml.Replace(key, replaceText);
                return errorCount;
            }

            /// <summary>
            /// Runs three sections in order: 标段结构, 分部分项清单 and 单价措施清单. Each section resets
            /// errorCount, fills its placeholders, and swaps its hidden marker for display:block or
            /// display:none. Returns true only when FErrorCount, summed over all sections, is zero.
            /// </summary>
            public bool ImportTBDataCheck()
            {
                int errorCount = 0;
                string fields = "";
                string title = "";
                string trTemplate = "";
                SQLiteService zbdbservice = new SQLiteService(FZBDBpath);
                SQLiteService tbdbservice = new SQLiteService(FTBDBpath);

                errorCount = 0;
                fields = "index;编码;名称;类型";
                title = "<tr style='height:20pt;;'>" +
                              "<td colspan='4' align='left' style='border:solid windowtext 1.0pt;'><b>单项\\单位工程编码、名称与招标清单不符（错误信息）</b></td>"
                              + @"</tr>";
                trTemplate = @"<tr style='height:20pt;'>
                              <td align='center' style='width:10%;border:solid windowtext 1.0pt;'>%index%</td>"
                              + @"<td align='left' style='width:20%;border:solid windowtext 1.0pt;'>%编码%</td>"
                              + @"<td align='left' style='width:55%;border:solid windowtext 1.0pt;'>%名称%</td>"
                              + @"<td align='center' style='width:15%;border:solid windowtext 1.0pt;'>%类型%</td>
                              </tr>";
                // The structure check replaces the %投标中的项目结构与招标中的项目结构不一致% placeholder and shows
                // its block only when it found rows.
                errorCount += BidStructureCheck(zbdbservice, tbdbservice, "编码;名称", "%投标中的项目结构与招标中的项目结构不一致%", fields, title, trTemplate);

                if (errorCount > 0)
                    FHtml = FHtml.Replace("项目结构隐藏标记", "display:block");
                else
                    FHtml = FHtml.Replace("项目结构隐藏标记", "display:none");

                errorCount = 0;
                fields = "index;单位工程ID;编码;名称;项目特征;单位;工程量;综合单价;综合合价";
                trTemplate = @"<tr style='height:20pt;'>
                              <td align='center' style='width:4%;border:solid windowtext 1.0pt;'>%index%</td>"
                              + @"<td align='left' style='width:18%;border:solid windowtext 1.0pt;'>%单位工程ID%</td>"
                              + @"<td align='center' style='width:8%;border:solid windowtext 1.0pt;'>%编码%</td>"
                              + @"<td align='left' style='width:18%;border:solid windowtext 1.0pt;'>%名称%</td>"
                              + @"<td align='left' style='width:20%;border:solid windowtext 1.0pt;'>%项目特征%</td>"
                              + @"<td align='center' style='width:4%;border:solid windowtext 1.0pt;'>%单位%</td>"
                              + @"<td align='right' style='width:8%;border:solid windowtext 1.0pt;'>%工程量%</td>"
                              + @"<td align='right' style='width:10%t;border:solid windowtext 1.0pt;'>%综合单价%</td>"
                              + @"<td align='right' style='width:10%;border:solid windowtext 1.0pt;'>%综合合价%</td>"
                              + @"</tr>";

                title = @"<tr style='height:20pt;'>
                                <td colspan='9' align='left' style='border:solid windowtext 1.0pt;'><b>增项（错误信息）</b></td>"
                          + @"</tr>";
                // errorCount also serves as each call's start index, so numbering runs on through
                // the section. If the 增项 check finds 3 rows, the 缺项 rows start at 4.
                errorCount += MultCheck(zbdbservice, tbdbservice, "select * from 分部分项清单",
                        "单位工程ID;编码",
                        "单位工程ID",
                        true,
                        false,
                        "%分部分项清单编码与招标清单不符（增项）%", fields, title, trTemplate, errorCount, true);
                title = @"<tr style='height:20pt;'>
                                <td colspan='9' align='left' style='border:solid windowtext 1.0pt;'><b>缺项（错误信息）</b></td>"
                          + @"</tr>";
                errorCount += MultCheck(zbdbservice, tbdbservice, "select * from 分部分项清单",
                        "单位工程ID;编码",
                        "单位工程ID",
                        false,
                        true,
                        "%分部分项清单编码与招标清单不符（缺项）%", fields, title, trTemplate, errorCount, true);
                title = @"<tr style='height:20pt;'>
                                <td colspan='9' align='left' style='border:solid windowtext 1.0pt;'><b>名称与招标不符（错误信息）</b></td>"
                          + @"</tr>";
                // Neither flag is set, so this compares 名称 only for keys present in both
                // databases. The 项目特征, 单位 and 工程量 checks below work the same way.
                errorCount += MultCheck(zbdbservice, tbdbservice, "select * from 分部分项清单",
                        "单位工程ID;编码",
                        "名称",
                        false,
                        false,
                        "%分部分项清单名称与招标清单不符%", fields, title, trTemplate, errorCount, true);
                title = @"<tr style='height:20pt;'>
                                <td colspan='9' align='left' style='border:solid windowtext 1.0pt;'><b>项目特征与招标不符（错误信息）</b></td>"
                        + @"</tr>";
                errorCount += MultCheck(zbdbservice, tbdbservice, "select * from 分部分项清单",
                        "单位工程ID;编码",
                        "项目特征",
                        false,
                        false,
                        "%分部分项清单项目特征与招标清单不符%", fields, title, trTemplate, errorCount, true);
                title = @"<tr style='height:20pt;'>
                                <td colspan='9' align='left' style='border:solid windowtext 1.0pt;'><b>单位与招标不符（错误信息）</b></td>"
                        + @"</tr>";
                errorCount += MultCheck(zbdbservice, tbdbservice, "select * from 分部分项清单",
                        "单位工程ID;编码",
                        "单位",
                        false,
                        false,
                        "%分部分项清单单位与招标清单不符%", fields, title, trTemplate, errorCount, true);
                title = @"<tr style='height:20pt;'>
                                <td colspan='9' align='left' style='border:solid windowtext 1.0pt;'><b>工程量与招标不符（错误信息）</b></td>"
                        + @"</tr>";
                errorCount += MultCheck(zbdbservice, tbdbservice, "select * from 分部分项清单",
                        "单位工程ID;编码",
                        "工程量",
                        false,
                        false,
                        "%分部分项清单工程量与招标清单不符%", fields, title, trTemplate, errorCount, true);

                title = @"<tr style='height:20pt;'>
                                <td colspan='9' align='left' style='border:solid windowtext 1.0pt;'><b>编码重复（错误信息）</b></td>"
                        + @"</tr>";
                // Only the database at FTBDBpath is searched. The correlated subquery returns
                // every row whose 编码 occurs more than once within its 单位工程ID, so all copies are
                // listed, not just the extra ones.
                errorCount += SingCheck(tbdbservice,
                   @"select * from 分部分项清单 BQTable
                       where 编码 in (select 编码 from 分部分项清单 where 单位工程ID=BQTable.单位工程ID group by 编码 having count(编码) > 1)",
                       "%分部分项清单编码重复%",
                       fields,
                       title,
                       trTemplate,
                       errorCount, true);

                if (errorCount > 0)
                    FHtml = FHtml.Replace("分部分项工程量清单与计价表隐藏标记", "display:block");
                else
                    FHtml = FHtml.Replace("分部分项工程量清单与计价表隐藏标记", "display:none");

                // The 单价措施清单 section repeats the 分部分项清单 checks with the same columns against its
                // own table and placeholders.
                errorCount = 0;
                fields = "index;单位工程ID;编码;名称;项目特征;单位;工程量;综合单价;综合合价";
                trTemplate = @"<tr style='height:20pt;'>
                              <td align='center' style='width:4%;border:solid windowtext 1.0pt;'>%index%</td>"
                              + @"<td align='left' style='width:18%;border:solid windowtext 1.0pt;'>%单位工程ID%</td>"
                              + @"<td align='center' style='width:8%;border:solid windowtext 1.0pt;'>%编码%</td>"
                              + @"<td align='left' style='width:18%;border:solid windowtext 1.0pt;'>%名称%</td>"
                              + @"<td align='left' style='width:20%;border:solid windowtext 1.0pt;'>%项目特征%</td>"
                              + @"<td align='center' style='width:4%;border:solid windowtext 1.0pt;'>%单位%</td>"
                              + @"<td align='right' style='width:8%;border:solid windowtext 1.0pt;'>%工程量%</td>"
                              + @"<td align='right' style='width:10%t;border:solid windowtext 1.0pt;'>%综合单价%</td>"
                              + @"<td align='right' style='width:10%;border:solid windowtext 1.0pt;'>%综合合价%</td>"
                              + @"</tr>";

                title = @"<tr style='height:20pt;'>
                                <td colspan='9' align='left' style='border:solid windowtext 1.0pt;'><b>增项（错误信息）</b></td>"
                          + @"</tr>";
                errorCount += MultCheck(zbdbservice, tbdbservice, "select * from 单价措施清单",
                        "单位工程ID;编码",
                        "单位工程ID",
                        true,
                        false,
                        "%单价措施清单编码与招标清单不符（增项）%", fields, title, trTemplate, errorCount, true);
                title = @"<tr style='height:20pt;'>
                                <td colspan='9' align='left' style='border:solid windowtext 1.0pt;'><b>缺项（错误信息）</b></td>"
                          + @"</tr>";
                errorCount += MultCheck(zbdbservice, tbdbservice, "select * from 单价措施清单",
                        "单位工程ID;编码",
                        "单位工程ID",
                        false,
                        true,
                        "%单价措施清单编码与招标清单不符（缺项）%", fields, title, trTemplate, errorCount, true);
                title = @"<tr style='height:20pt;'>
                                <td colspan='9' align='left' style='border:solid windowtext 1.0pt;'><b>名称与招标不符（错误信息）</b></td>"
                          + @"</tr>";
                errorCount += MultCheck(zbdbservice, tbdbservice, "select * from 单价措施清单",
                        "单位工程ID;编码",
                        "名称",
                        false,
                        false,
                        "%单价措施清单名称与招标清单不符%", fields, title, trTemplate, errorCount, true);
                title = @"<tr style='height:20pt;'>
                                <td colspan='9' align='left' style='border:solid windowtext 1.0pt;'><b>项目特征与招标不符（错误信息）</b></td>"
                        + @"</tr>";
                errorCount += MultCheck(zbdbservice, tbdbservice, "select * from 单价措施清单",
                        "单位工程ID;编码",
                        "项目特征",
                        false,
                        false,
                        "%单价措施清单项目特征与招标清单不符%", fields, title, trTemplate, errorCount, true);
                title = @"<tr style='height:20pt;'>
                                <td colspan='9' align='left' style='border:solid windowtext 1.0pt;'><b>单位与招标不符（错误信息）</b></td>"
                        + @"</tr>";
                errorCount += MultCheck(zbdbservice, tbdbservice, "select * from 单价措施清单",
                        "单位工程ID;编码",
                        "单位",
                        false,
                        false,
                        "%单价措施清单单位与招标清单不符%", fields, title, trTemplate, errorCount, true);
                title = @"<tr style='height:20pt;'>
                                <td colspan='9' align='left' style='border:solid windowtext 1.0pt;'><b>工程量与招标不符（错误信息）</b></td>"
                        + @"</tr>";
                errorCount += MultCheck(zbdbservice, tbdbservice, "select * from 单价措施清单",
                        "单位工程ID;编码",
                        "工程量",
                        false,
                        false,
                        "%单价措施清单工程量与招标清单不符%", fields, title, trTemplate, errorCount, true);
                title = @"<tr style='height:20pt;'>
                                <td colspan='9' align='left' style='border:solid windowtext 1.0pt;'><b>编码重复（错误信息）</b></td>"
                        + @"</tr>";
                errorCount += SingCheck(tbdbservice,
                   @"select * from 单价措施清单 BQTable
                       where 编码 in (select 编码 from 单价措施清单 where 单位工程ID=BQTable.单位工程ID group by 编码 having count(编码) > 1)",
                       "%单价措施清单编码重复%",
                        fields,
                        title,
                        trTemplate,
                        errorCount, true);

                if (errorCount > 0)
                    FHtml = FHtml.Replace("单价措施清单与计价表隐藏标记", "display:block");
                else
                    FHtml = FHtml.Replace("单价措施清单与计价表隐藏标记", "display:none");

                // Both connections are closed before the report is written.
                zbdbservice.Close();
                tbdbservice.Close();
                SaveHtml(FHtml);
                // Every check in this method passes isError as true, so in this flow only
                // FErrorCount grows. The report opens with its default handler whenever anything
                // was counted.
                if (FWarningCount > 0 || FErrorCount > 0)
                {
                    Process.Start(FSaveFile);
                }
                return FErrorCount > 0 ? false : true;
            }

            /// <summary>
            /// Validates xmlPath against 投标清单\工程量清单.xsd, then loads it into 招标清单.db, which starts
            /// as a copy of 工程量清单.db. A validation failure or an import exception is logged and
            /// returns false; neither is shown to the user here.
            /// </summary>
            public static bool ConvertTenderXmlToDB(string xmlPath)
            {
                XmlImportService import = new XmlImportService();
                var tempDir = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单");
                var xsdFile = Path.Combine(tempDir, "工程量清单.xsd");
                string validateMsg = "";
                // validateMsg is filled by the validator. When it comes back empty, the logged
                // text carries only the generic prefix.
                if (!import.CheckXmlValidate(xmlPath, xsdFile, ref validateMsg))
                {
                    if (string.IsNullOrEmpty(validateMsg))
                        validateMsg = "接口校验不通过，请修改数据后重新导入文件！";
                    else
                        validateMsg = "接口校验不通过，请修改数据后重新导入文件！原因：" + validateMsg;
                    ServiceManager.LoggerFacade.Error(validateMsg);
                    return false;
                }
                var configXMLPath = Path.Combine(tempDir, "工程量清单Config.xml");
                var dbPath = Path.Combine(tempDir, "工程量清单.db");
                var tbdbPath = Path.Combine(tempDir, "招标清单.db");
                GFileHelper.FileCopy(dbPath, tbdbPath, 5);

                try
                {
                    import.Import(xmlPath, configXMLPath, tbdbPath);
                }
                catch (Exception ex)
                {
                    ServiceManager.LoggerFacade.Error($"通过config把xml数据提取到数据库：{ex}");
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A Hashtable that also records its keys in insertion order, so enumerating Keys follows
        /// the order rows were added, which is the query's row order. Keys returns the internal
        /// list itself.
        /// </summary>
        public class SortHashTable : Hashtable
        {
            private ArrayList arrayList = new ArrayList();
            public override void Add(object key, object value)
            {
                // base.Add throws on a duplicate key before the list is updated, so the list never
                // holds a key twice.
                base.Add(key, value);
                arrayList.Add(key);
            }
            public override void Clear()
            {
                base.Clear();
                arrayList.Clear();
            }
            /// <summary>
            /// Each key is in the list at most once, so ArrayList.Remove, which drops the first
            /// match, keeps the list in step with the table.
            /// </summary>
            public override void Remove(object key)
            {
                base.Remove(key);
                arrayList.Remove(key);
            }
            public override ICollection Keys
            {
                get { return arrayList; }
            }
        }
    }
}
