/*
 * Builds a one-envelope bid package for the current region and project. Execute checks the output
 * folder and, outside development mode, sets fixed platform fields and requires a logged-in, paid
 * account. It then adjusts the interface keys for centralized procurement and hands off to
 * IssuanceBidForOneEnvelope. That method stages the body file, the bill of quantities and the
 * attachments under the solution's 标书\投标文件 folder, and fills a DataInterfaceModel with numbered
 * rows from the data model lists. It then compiles the XML template against that model, zips the
 * folder, enforces a size limit, unzips into a temp folder to verify every expected file, and
 * copies the package to the output folder. The errMsg field and the UnEncryptFileSize property
 * carry results into the issuance log that Execute writes in its finally block.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace TORVIVO.Bidder.GalnoVan
{
    /// <summary>
    /// Region-specific issuance step. Execute is the public entry point, and within this class only
    /// Execute calls IssuanceBidForOneEnvelope. The static helpers turn relative,
    /// backslash-separated paths into work-directory or temp-directory paths.
    /// </summary>
    public class RegionIssuanceAtom : IssuanceAtom
    {
        // 打包用的统计
        public string UnEncryptFileSize { get; set; }

        /// <summary>
        /// Holds the text of the last failure: either an exception message caught in Execute or
        /// 用户取消生成 when the user chooses to merge enterprise data. Execute passes it to the issuance
        /// log.
        /// </summary>
        private string errMsg = string.Empty;
        /// <summary>
        /// Catches every exception raised while building, so failures are logged and shown instead
        /// of propagating. The finally block writes one log entry per run with the start time,
        /// success flag, error text and packaged size, and it runs on the early return after a
        /// declined overwrite as well.
        /// </summary>
        public override void Execute(XmlNode xml)
        {
            // Taken before any prompt or login dialog and passed to the issuance log as the start
            // of the run.
            DateTime startime = DateTime.Now;
            bool IsSuccess = false;
            try
            {
                // The output is a folder named BuildFileName inside BuildFilePath. The finished
                // package is later copied into it as BuildFileName plus the region's bid
                // extension, e.g. name X gives folder <BuildFilePath>\X and file
                // <BuildFilePath>\X\X{ext}.
                string OutPath = Path.Combine(DataModel<DModel>.Current.BuildFilePath, DataModel<DModel>.Current.BuildFileName);
                // Only an existing folder triggers the prompt. Declining returns at once, and
                // finally still logs the run as unsuccessful.
                if (Directory.Exists(OutPath))
                {
                    if (!GMessageHelper.Question("该路径已存在同名文件夹，确定覆盖吗？"))
                    {
                        return;
                    }
                }
                pbar.SetPercent(10, null);
                //增加判断，增加是否采用集中采购
                string IsPUdecent = DataModel<DModel>.Current.ReadValue("是否采用集中采购");
                //缓存以前数据
                string str_JrID = DataModel<DModel>.Current.标段编号;
                // The original section and project numbers are cached before anything changes
                // them, so that the centralized procurement block further down can put them back.
                string str_XmID = DataModel<DModel>.Current.项目编号;
                // Outside development mode, fixed platform fields are written into the structure
                // model on every run, the two interface keys default to the current project and
                // section numbers, and a logged-in, authorized account is required before anything
                // is built. In development mode this whole block is skipped.
                if (!ServiceManager.IsInDevelop)
                {
                    StructureModel<GModel>.Current.产品编码 = 13500;
                    StructureModel<GModel>.Current.平台编码 = "GEB0019";
                    StructureModel<GModel>.Current.平台地区 = "gardevel";
                    StructureModel<GModel>.Current.市编号 = "310000";
                    StructureModel<GModel>.Current.省编号 = "310000";
                    //20200421 默认写这两个值
                    DataModel<DModel>.Current.WriteValue("项目编号接口", DataModel<DModel>.Current.项目编号);//正常招标投标记录文件  项目编号 标段编号
                    DataModel<DModel>.Current.WriteValue("标段编号接口", DataModel<DModel>.Current.标段编号);//一标一号
                    // With centralized procurement, both numbers are replaced by the 集中采购招标交易登记号
                    // value, and the interface keys written just above are blanked again.
                    if (IsPUdecent == "是")
                    {
                        str_JrID = DataModel<DModel>.Current.标段编号; //缓存原标段编号
                        str_XmID = DataModel<DModel>.Current.项目编号;//缓存原标工程编号
                        DataModel<DModel>.Current.标段编号 = DataModel<DModel>.Current.ReadValue("集中采购招标交易登记号");
                        DataModel<DModel>.Current.项目编号 = DataModel<DModel>.Current.ReadValue("集中采购招标交易登记号");
                        DataModel<DModel>.Current.WriteValue("项目编号接口", "");
                        DataModel<DModel>.Current.WriteValue("标段编号接口", "");
                    }
                    // Authorization check. If the user is not logged in, a login window is shown
                    // modally on the UI thread through GApplication.Invoke; a true result goes on
                    // to the paid check, and any other result throws 登录授权失败. An already logged-in
                    // user goes straight to the paid check.
                    CheckPayHelper hlp = new CheckPayHelper();
                    if (!hlp.CheckIsLogin())
                    {
                        // The login URL is the user-system platform base plus fixed query
                        // parameters, with the region name appended last. If Region or 地区 is null,
                        // the ?. chain yields null and string concatenation appends nothing,
                        // leaving the area parameter empty.
                        if (GApplication.Invoke(() => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserLoginPageModel(string.Format("{0}login?type=geb&action=pay&area=", ServiceManager.g7JsAdapter.userCenter.getUserSystem_Platform())+ ServiceManager.Region?.地区?.名称)))))
                        {
                            // Two-step paid check. When the first CheckIsPayedVIP fails,
                            // CheckIs_UserCenterVIP is called and the check is repeated; only a
                            // second failure throws.
                            if (!hlp.CheckIsPayedVIP())
                            {
                                hlp.CheckIs_UserCenterVIP();
                                if (!hlp.CheckIsPayedVIP()) throw new Exception("账号无可用授权，请联系管理员或工作人员协助解决！");
                            }
                        }
                        else
                        {
                            throw new Exception("登录授权失败，请重试！");
                        }
                    }
                    else
                    {
                        // The same two-step paid check, for an account that was already logged in.
                        if (!hlp.CheckIsPayedVIP())
                        {
                            hlp.CheckIs_UserCenterVIP();
                            if (!hlp.CheckIsPayedVIP()) throw new Exception("账号无可用授权，请联系管理员或工作人员协助解决！");
                        }
                    }
                }

                // Runs in development mode too. The numbers are set to the registration number and
                // then set straight back to the values cached above. After this block, 标段编号 and
                // 项目编号 hold their originals and only the two interface keys stay blank.
                if (IsPUdecent == "是")
                {
                    DataModel<DModel>.Current.标段编号 = DataModel<DModel>.Current.ReadValue("集中采购招标交易登记号");//一标一号
                    DataModel<DModel>.Current.项目编号 = DataModel<DModel>.Current.ReadValue("集中采购招标交易登记号");//正常招标投标记录文件
                    DataModel<DModel>.Current.WriteValue("项目编号接口", "");
                    DataModel<DModel>.Current.WriteValue("标段编号接口", "");
                    DataModel<DModel>.Current.标段编号 = str_JrID;
                    DataModel<DModel>.Current.项目编号 = str_XmID;
                }
                //增加结束
                if (DataModel<DModel>.Current.是否双信封开标)
                {
                    throw new Exception("暂不支持双信封文件");
                }
                else
                {
                    // IssuanceBidForOneEnvelope returns false only when the user chose to merge
                    // enterprise data. Every other failure arrives here as an exception.
                    IsSuccess = IssuanceBidForOneEnvelope(OutPath);
                }
            }
            catch (Exception ex)
            {
                // Catches every exception from the build, including verification errors rethrown
                // after cleanup. Its message becomes errMsg for the log, and the user is shown the
                // error.
                IsSuccess = false;
                errMsg = ex.Message.ToString();
                ServiceManager.LogAndShow(ex, "");
            }
            finally
            {
                // Runs on success, failure and early return. UnEncryptFileSize is only set after
                // zipping, so a run that fails earlier logs whatever the property last held, which
                // is null on a fresh instance.
                DaldarenLogHelper.Write_IssuanceLog(UnEncryptFileSize, IsSuccess, errMsg, startime);
            }
        }

        /// <summary>
        /// The order of steps matters: body file, bill of quantities, attachments, compiled XML,
        /// zip, size limit, verification, and only then the copy to OutPath. Returns true on
        /// success and false only when the user chooses to merge enterprise data; every other
        /// failure throws.
        /// </summary>
        private bool IssuanceBidForOneEnvelope(string OutPath)
        {
            pbar.SetPercent(15, "正在检查数据");
            var qlyt = G7LocalBRIRALIN.Current;
            qlyt.Init();
            // The question is asked only when FindChangesFromLocalDB reports at least one
            // difference, because && short-circuits. Answering yes merges the enterprise data into
            // the project, opens the 编制文件 page on the UI thread and stops generation. Answering no
            // builds with the current project data.
            if (LocalDatasMergeHelper.FindChangesFromLocalDB().Count > 0 && GMessageHelper.Question("工程文件与企业库数据不一致，是否使用企业库数据 ? 取消将继续生成文件。"))
            {
                LocalDatasMergeHelper.MergeDatasFromLocalDB();
                GApplication.Invoke(new Action(() => ServiceManager.WorkBenchService.OpenPage(ServiceManager.WorkBenchService.FlowPads.Find("编制文件"))));
                errMsg = "用户取消生成";
                return false;
            }

            //先清空
            GFileHelper.DirectoryDelete(CombineWorkDir("标书"), 5);//删除文件
            //再开始生成，不要忘记投标文件.xml，这个和标书目录平级
            DataInterfaceModel dataInterface = new DataInterfaceModel();
            pbar.SetPercent(20, "正在组织文件");
            // File stem is the project number followed by the section number, e.g. 项目编号 "X1" and
            // 标段编号 "Y2" give "X1Y2". With centralized procurement the registration number alone
            // replaces it. The stem names the body file and the compiled XML, and it is what
            // verification looks for.
            string str_BjJyBDDjH = String.Format("{0}{1}", DataModel<DModel>.Current.项目编号, DataModel<DModel>.Current.标段编号);

            string IsPUdecent2 = DataModel<DModel>.Current.ReadValue("是否采用集中采购");//增加判断，增加是否采用集中采购
            if (IsPUdecent2 == "是")
            {
                str_BjJyBDDjH = DataModel<DModel>.Current.ReadValue("集中采购招标交易登记号");
            }
            // Suffix is TB by default and YS when the specialty name, up to its first dot,
            // contains 资格预审. Verification tries TB first and falls back to YS.
            string str_Pbfa = "TB";////资格预审模糊 //
            if (SubSpecialtyString(ServiceManager.Region.专业.名称).Contains("资格预审")) str_Pbfa = "YS";
            // The first 编制文件 node that has an OutFile is taken as the document body. A missing
            // node or a missing file throws before anything is staged.
            DocumentNode BuildFileNode = StructureModel<GModel>.Current.编制文件.FirstOrDefault(p => p.OutFile != null);

            if (BuildFileNode == null) throw new Exception("编制文件输出配置不正确");
            if (!File.Exists(BuildFileNode.OutFile.OutFilePath())) throw new Exception("投标文件正文 不存在");
            // Body is copied to 标书\投标文件\{specialty}正文\{stem}{TB|YS}{ext}, keeping the source
            // extension. Verification later expects this file to be a .pdf.
            GFileHelper.FileCopy(BuildFileNode.OutFile.OutFilePath(),
                CombineWorkDir(String.Format(@"标书\投标文件\{0}正文\{1}{2}{3}",
                    SubSpecialtyString(ServiceManager.Region.专业.名称), str_BjJyBDDjH, str_Pbfa, Path.GetExtension(BuildFileNode.OutFile.OutFilePath()))
                ), 5);


            //只保留第一步，做主标书，//工程量清单文件
            pbar.SetPercent(30, "正在组织清单");

            // Path of the bill-of-quantities XML, relative to the solution work directory. An
            // empty value means no bill of quantities is packaged.
            var boqXmlPath = DataModel<DModel>.Current.ReadValue("清单文件保存路径");

            // For 澄清低价法 technical bids, only an empty 工程量清单 folder is created and nothing is
            // copied. Verification skips the bill-of-quantities check for the same case.
            if (DataModel<DModel>.Current.ReadValue("评标办法名称") == "澄清低价法" && DataModel<DModel>.Current.ReadValue("投标文件类型") == "技术标")
            {
                Directory.CreateDirectory(CombineWorkDir(@"标书\投标文件\工程量清单\"));
            }
            else
            {
                if (!string.IsNullOrEmpty(boqXmlPath))
                {
                    // Resolved against the solution work directory, and a configured but missing
                    // file throws. The target name is 报建编号 + 标段号 + TBQD.xml, which must match the
                    // name that verification builds.
                    var SlnDir = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, boqXmlPath);
                    if (!File.Exists(SlnDir)) throw new Exception("投标工程量清单 不存在");
                    GFileHelper.FileCopy(SlnDir,//因为gec已经写入了扩展名，就不要写死了
                        CombineWorkDir(String.Format(@"标书\投标文件\工程量清单\{0}{1}TBQD.xml",
                            DataModel<DModel>.Current.ReadValue("报建编号"), DataModel<DModel>.Current.ReadValue("标段号"))
                        ), 5);
                }
            }


            //这个时候才把附件资料给处理了

            pbar.SetPercent(40, "正在组织附件");

            // The attachment folder is created even when the attachment list is empty.
            GFileHelper.DirectoryCreate(CombineWorkDir(@"标书\投标文件\其他附件资料文件\"), 5);
            // 1-based row counter shared by the attachment loop and every list below; it is reset
            // to 1 before each list that numbers from the start.
            int intIndexFj = 1;

            // An entry with an empty name is skipped, and a missing source under 示范文本 throws.
            // Listed entries are copied as {name}{source extension} and recorded with the type
            // upper-cased. Verification later lower-cases that type and looks for {name}.{type},
            // so a listed attachment passes only when its type matches its source extension, e.g.
            // type pdf with source a.pdf.
            foreach (var fj in DataModel<DModel>.Current.ReadListValue("其他资料附件", "[]"))
            {
                var filename = fj.TryGetValue("name", "");
                if (string.IsNullOrEmpty(filename)) continue;
                var filesrc = CombineWorkDir(string.Format(@"示范文本\{0}", fj.TryGetValue("filesrc", "")));
                if (!File.Exists(filesrc)) throw new Exception(string.Format("{0} 不存在", filename));
                // 2021 05 12 技术标和商务标都有文件情况，商务标压缩包只保留PDF文件
                var filetype = fj.TryGetValue("type", "");
                // For 澄清低价法 commercial bids, attachments typed 技术标资料 are extracted into the
                // attachment folder rather than copied, and they are neither listed nor counted.
                // Verification therefore never looks for them. Their extracted files pass the
                // extra-file check only because extras are allowed under 澄清低价法.
                if (DataModel<DModel>.Current.ReadValue("评标办法名称") == "澄清低价法" && DataModel<DModel>.Current.ReadValue("投标文件类型") == "商务标")
                {
                    if (filetype == "技术标资料")
                    {
                        GIssuance.Zip.UnZip(filesrc, CombineWorkDir(@"标书\投标文件\其他附件资料文件"));
                    }
                    else
                    {
                        // No is the counter. PadNo is the counter left-padded with zeros to three
                        // characters, e.g. 7 becomes "007"; PadLeft never truncates, so 1000 stays
                        // "1000".
                        dataInterface.其他资料列表.Add(new Dictionary<string, string>()
                        {
                            {"No", (intIndexFj).ToSafeString() },
                            {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                            {"附件名称",filename  },
                            {"文件格式", fj.TryGetValue("type", "").ToUpper() }
                        });
                        GFileHelper.FileCopy(filesrc, CombineWorkDir(string.Format(@"标书\投标文件\其他附件资料文件\{0}{1}", filename, Path.GetExtension(filesrc))), 5);
                        intIndexFj++;
                    }
                }
                else
                {
                    // Same row shape as the commercial branch. Every named attachment of any other
                    // bid type lands here.
                    dataInterface.其他资料列表.Add(new Dictionary<string, string>()
                     {
                         {"No", (intIndexFj).ToSafeString() },
                         {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                         {"附件名称",filename  },
                         {"文件格式", fj.TryGetValue("type", "").ToUpper() }
                     });
                    GFileHelper.FileCopy(filesrc, CombineWorkDir(string.Format(@"标书\投标文件\其他附件资料文件\{0}{1}",
                        filename,
                        Path.GetExtension(filesrc))), 5);
                    intIndexFj++;
                }

            }

            pbar.SetPercent(50, "正在组织数据");

            intIndexFj = 1;
            // Each list below copies selected keys from the data model rows, turning missing keys
            // into empty strings, and adds No/PadNo from a counter restarted at 1. An absent list
            // reads as "[]" and produces no rows.
            foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("投标单位列表", "[]"))
            {
                dataInterface.投标单位列表.Add(new Dictionary<string, string>()
                {
                    {"No", (intIndexFj).ToSafeString() },
                    {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                    {"单位名称", tbdw.TryGetValue("单位名称", "") },
                    {"统一社会信用代码", tbdw.TryGetValue("统一社会信用代码", "")},
                    {"法定代表人姓名", tbdw.TryGetValue("法定代表人姓名", "")},
                    {"法定代表人身份证件类型", tbdw.TryGetValue("法定代表人身份证件类型", "") },
                    {"法定代表人证件号码", tbdw.TryGetValue("法定代表人证件号码", "")},
                    {"是否牵头单位", tbdw.TryGetValue("是否牵头单位", "")},
                    {"办公地址", tbdw.TryGetValue("办公地址", "")},
                    {"单位名称缩写", tbdw.TryGetValue("单位名称缩写", "")},
                    {"承担相应工作量资质类别", tbdw.TryGetValue("承担相应工作量资质类别", "")},
                    {"工作内容", tbdw.TryGetValue("工作内容", "")},
                    {"合同工作量占比", tbdw.TryGetValue("合同工作量占比", "")},
                    {"是否为中小企业", tbdw.TryGetValue("是否为中小企业", "")},
                });
                intIndexFj++;
            }
            intIndexFj = 1;
            // Qualification, award and performance rows link to their company only through
            // 统一社会信用代码. No check against the company list is made here.
            foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("投标单位资质列表", "[]"))
            {
                dataInterface.投标单位资质列表.Add(new Dictionary<string, string>()
                {
                    {"No", (intIndexFj).ToSafeString() },
                    {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                    {"统一社会信用代码", tbdw.TryGetValue("统一社会信用代码", "")},
                    {"资质名称", tbdw.TryGetValue("资质名称", "")},
                    {"资质等级", tbdw.TryGetValue("资质等级", "")},
                    {"资质有效日期", tbdw.TryGetValue("资质有效日期", "")},
                    {"资质证书编号", tbdw.TryGetValue("资质证书编号", "") },
                });
                intIndexFj++;
            }
            intIndexFj = 1;
            foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("投标单位奖项列表", "[]"))
            {
                dataInterface.投标单位奖项列表.Add(new Dictionary<string, string>()
                {
                    {"No", (intIndexFj).ToSafeString() },
                    {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                    {"统一社会信用代码", tbdw.TryGetValue("统一社会信用代码", "")},
                    {"取得日期", tbdw.TryGetValue("取得日期", "")},
                    {"奖项和荣誉名称", tbdw.TryGetValue("奖项和荣誉名称", "") },
                    {"获奖项目", tbdw.TryGetValue("获奖项目", "") },
                    {"颁发部门", tbdw.TryGetValue("颁发部门", "") },
                });
                intIndexFj++;
            }
            intIndexFj = 1;
            foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("投标单位业绩列表", "[]"))
            {
                dataInterface.投标单位业绩列表.Add(new Dictionary<string, string>()
                {
                    {"No", (intIndexFj).ToSafeString() },
                    {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                    {"统一社会信用代码", tbdw.TryGetValue("统一社会信用代码", "")},
                    {"项目编号", tbdw.TryGetValue("项目编号", "")},
                    {"项目名称", tbdw.TryGetValue("项目名称", "")},
                    {"项目类型", tbdw.TryGetValue("项目类型", "")},
                    {"工程规模", tbdw.TryGetValue("工程规模", "")},
                    {"发包人名称", tbdw.TryGetValue("发包人名称", "")},
                    {"合同金额", tbdw.TryGetValue("合同金额", "")},
                    {"合同签订日期", tbdw.TryGetValue("合同签订日期", "")},
                    {"开竣工日期", tbdw.TryGetValue("开竣工日期", "") },
                    {"建设地点", tbdw.TryGetValue("建设地点", "") },
                    {"项目负责人", tbdw.TryGetValue("项目负责人", "") },
                });
                intIndexFj++;
            }
            intIndexFj = 1;
            // In main staff rows, 证件类型 and 身份证件类型 are both filled from the source's 身份证件类型 key.
            // For the three specialty markers further down, this list is cleared and rebuilt.
            foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("项目主要人员列表", "[]"))
            {
                dataInterface.项目主要人员列表.Add(new Dictionary<string, string>()
                {
                    {"No", (intIndexFj).ToSafeString() },
                    {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                    {"本项目任职", tbdw.TryGetValue("本项目任职", "")},
                    {"姓名", tbdw.TryGetValue("姓名", "")},
                    {"职称", tbdw.TryGetValue("职称", "")},
                    {"专业", tbdw.TryGetValue("专业", "")},
                    {"执业资格证书名称", tbdw.TryGetValue("执业资格证书名称", "")},
                    {"执业资格证书级别", tbdw.TryGetValue("执业资格证书级别", "") },
                    {"执业资格证书编号", tbdw.TryGetValue("执业资格证书编号", "") },
                    {"备注", tbdw.TryGetValue("备注", "") },
                    {"证件类型", tbdw.TryGetValue("身份证件类型", "") },
                    {"身份证件类型", tbdw.TryGetValue("身份证件类型", "") },
                    {"证件号码", tbdw.TryGetValue("证件号码", "") },
                });
                intIndexFj++;
            }
            intIndexFj = 1;
            // Leader rows carry registration fields as well. 证件类型 again comes from 身份证件类型.
            foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("项目负责人列表", "[]"))
            {
                dataInterface.项目负责人列表.Add(new Dictionary<string, string>()
                {
                    {"No", (intIndexFj).ToSafeString() },
                    {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                    {"姓名", tbdw.TryGetValue("姓名", "")},
                    {"出生年月", tbdw.TryGetValue("出生年月", "")},
                    {"职称", tbdw.TryGetValue("职称", "")},
                    {"学历", tbdw.TryGetValue("学历", "")},
                    // G1上沪数据接口的 证件类型 在字典中的key 不是这个 是身份证件类型
                    {"证件类型", tbdw.TryGetValue("身份证件类型", "")},
                    {"身份证件类型", tbdw.TryGetValue("身份证件类型", "")},
                    {"证件号码", tbdw.TryGetValue("证件号码", "") },
                    {"性别", tbdw.TryGetValue("性别", "")},
                    {"注册类别", tbdw.TryGetValue("注册类别", "")},
                    {"注册单位", tbdw.TryGetValue("注册单位", "") },
                    {"注册专业", tbdw.TryGetValue("注册专业", "") },
                    {"注册号", tbdw.TryGetValue("注册号", "") },
                    {"注册有效期", tbdw.TryGetValue("注册有效期", "") },

                    {"专业", tbdw.TryGetValue("专业", "")},

                    {"执业资格证书名称", tbdw.TryGetValue("执业资格证书名称", "")},
                    {"执业资格证书级别", tbdw.TryGetValue("执业资格证书级别", "") },
                    {"执业资格证书编号", tbdw.TryGetValue("执业资格证书编号", "") },
                    {"拟任职位", tbdw.TryGetValue("拟任职位", "") },
                    {"所属单位", tbdw.TryGetValue("所属单位", "") },
                });
                intIndexFj++;
            }
            intIndexFj = 1;
            // Leader awards and performance link to the leader through the source key 项目负责人证件号码,
            // which is written out as 证件号码.
            foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("项目负责人获奖列表", "[]"))
            {
                dataInterface.项目负责人获奖列表.Add(new Dictionary<string, string>()
                {
                    {"No", (intIndexFj).ToSafeString() },
                    {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                    {"获奖日期", tbdw.TryGetValue("获奖日期", "")},
                    {"获奖名称", tbdw.TryGetValue("获奖名称", "")},
                    {"颁发部门", tbdw.TryGetValue("颁发部门", "")},
                    {"证件号码", tbdw.TryGetValue("项目负责人证件号码", "") }
                });
                intIndexFj++;
            }
            intIndexFj = 1;
            foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("项目负责人业绩列表", "[]"))
            {
                dataInterface.项目负责人业绩列表.Add(new Dictionary<string, string>()
                {
                    {"No", (intIndexFj).ToSafeString() },
                    {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                    {"项目编号", tbdw.TryGetValue("项目编号", "")},
                    {"项目名称", tbdw.TryGetValue("项目名称", "")},
                    {"项目类型", tbdw.TryGetValue("项目类型", "")},
                    {"工程规模", tbdw.TryGetValue("工程规模", "")},
                    {"发包人名称", tbdw.TryGetValue("发包人名称", "")},
                    {"合同金额", tbdw.TryGetValue("合同金额", "")},
                    {"合同签订日期", tbdw.TryGetValue("合同签订日期", "")},
                    {"开竣工日期", tbdw.TryGetValue("开竣工日期", "") },
                    {"证件号码", tbdw.TryGetValue("项目负责人证件号码", "") },
                    {"建设地点", tbdw.TryGetValue("建设地点", "") },
                });
                intIndexFj++;
            }

            //投标、拟投勘察费的表格
            intIndexFj = 1;
            // Fee and equipment rows are copied as strings. Nothing here sums, converts or checks
            // the amounts.
            foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("勘察费投标报价明细表", "[]"))
            {
                dataInterface.勘察费投标报价明细表.Add(new Dictionary<string, string>()
                {
                    {"No", (intIndexFj).ToSafeString() },
                    {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                    {"编码", tbdw.TryGetValue("编码", "")},
                    {"项目名称", tbdw.TryGetValue("项目名称", "")},
                    {"备注", tbdw.TryGetValue("备注", "")},
                    {"单位", tbdw.TryGetValue("单位", "")},
                    {"数量", tbdw.TryGetValue("数量", "")},
                    {"单价（元）", tbdw.TryGetValue("单价（元）", "")},
                    {"费用（元）", tbdw.TryGetValue("费用（元）", "")},

                });
                intIndexFj++;
            }
            intIndexFj = 1;
            foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("拟投入本项目的主要勘察设备表", "[]"))
            {
                dataInterface.拟投入勘察设备表.Add(new Dictionary<string, string>()
                {
                    {"No", (intIndexFj).ToSafeString() },
                    {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                    {"设备名称", tbdw.TryGetValue("设备名称", "")},
                    {"型号规格", tbdw.TryGetValue("型号规格", "")},
                    {"单位", tbdw.TryGetValue("单位", "")},
                    {"数量", tbdw.TryGetValue("数量", "")},
                    {"制造年份", tbdw.TryGetValue("制造年份", "")},
                    {"备注", tbdw.TryGetValue("备注", "")}
                });
                intIndexFj++;
            }
            // Counter reset for the design fee table below.
            intIndexFj = 1;

            //投标、拟投勘察设计费的表格
            foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("设计费报价明细表", "[]"))
            {
                dataInterface.设计费报价明细表.Add(new Dictionary<string, string>()
                {
                    {"No", (intIndexFj).ToSafeString() },
                    {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                    {"序号", tbdw.TryGetValue("序号", "")},
                    {"工作内容分类", tbdw.TryGetValue("工作内容分类", "")},
                    {"工作内容", tbdw.TryGetValue("工作内容", "")},
                    {"工程投资估算", tbdw.TryGetValue("工程投资估算", "")},
                    {"设计面积", tbdw.TryGetValue("设计面积", "")},
                    {"费率", tbdw.TryGetValue("费率", "")},
                    {"设计费报价", tbdw.TryGetValue("设计费报价", "") }

                });
                intIndexFj++;
            }
            intIndexFj = 1;
            // Estimate rows keep their own 序号 from the source alongside the generated No.
            foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("项目分项投资估算表", "[]"))
            {
                dataInterface.项目分项投资估算表.Add(new Dictionary<string, string>()
                {
                    {"No", (intIndexFj).ToSafeString() },
                    {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                    {"序号", tbdw.TryGetValue("序号", "")},
                    {"项目编号", tbdw.TryGetValue("项目编号", "")},
                    {"项目名称", tbdw.TryGetValue("项目名称", "")},
                    {"工程量", tbdw.TryGetValue("工程量", "")},
                    {"工程量单位", tbdw.TryGetValue("工程量单位", "")},
                    {"造价（万元）", tbdw.TryGetValue("造价（万元）", "") }
                });
                intIndexFj++;
            }

            //特殊处理，如果是房建的，要末尾追加 项目主要人员列表，自己的才

            //"是否为联合体项目职务列表"
            if (ServiceManager.Region.专业标识.Contains("gardevel.建设工程.房建施工资格预审.C-01-Ver1-2019"))
            {
                intIndexFj = 1;
                dataInterface.项目主要人员列表.Clear();
                foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("项目负责人列表", "[]"))
                {
                    dataInterface.项目主要人员列表.Add(new Dictionary<string, string>()
                    {
                        {"No", (intIndexFj).ToSafeString() },
                        {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                        {"姓名", tbdw.TryGetValue("姓名", "")},
                        {"出生年月", tbdw.TryGetValue("出生年月", "")},
                        {"职称", tbdw.TryGetValue("职称", "")},
                        {"学历", tbdw.TryGetValue("学历", "")},
                        // G1上沪数据接口的 证件类型 在字典中的key 不是这个 是身份证件类型
                        {"证件类型", tbdw.TryGetValue("身份证件类型", "")},
                        {"身份证件类型", tbdw.TryGetValue("身份证件类型", "") },
                        {"证件号码", tbdw.TryGetValue("证件号码", "") },
                        {"性别", tbdw.TryGetValue("性别", "")},
                        {"注册类别", tbdw.TryGetValue("注册类别", "")},
                        {"注册单位", tbdw.TryGetValue("注册单位", "") },
                        {"注册专业", tbdw.TryGetValue("注册专业", "") },
                        {"注册号", tbdw.TryGetValue("注册号", "") },
                        {"注册有效期", tbdw.TryGetValue("注册有效期", "") },

                        {"专业", tbdw.TryGetValue("专业", "")},

                        {"执业资格证书名称", tbdw.TryGetValue("执业资格证书名称", "")},
                        {"执业资格证书级别", tbdw.TryGetValue("执业资格证书级别", "") },
                        {"执业资格证书编号", tbdw.TryGetValue("执业资格证书编号", "") },
                        {"本项目任职", "项目负责人" },
                        {"备注", tbdw.TryGetValue("备注", "") },
                    });
                    intIndexFj++;
                }

                //"是否为联合体项目职务列表"
                foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("项目主要人员列表", "[]"))
                {
                    // The counter is not reset here, so staff numbers continue after the leaders.
                    dataInterface.项目主要人员列表.Add(new Dictionary<string, string>()
                    {
                    {"No", (intIndexFj).ToSafeString() },
                    {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                    {"姓名", tbdw.TryGetValue("姓名", "")},
                    {"出生年月", tbdw.TryGetValue("出生年月", "")},
                    {"职称", tbdw.TryGetValue("职称", "")},
                    {"学历", tbdw.TryGetValue("学历", "")},
                    // G1上沪数据接口的 证件类型 在字典中的key 不是这个 是身份证件类型
                    {"证件类型", tbdw.TryGetValue("身份证件类型", "")},
                     {"身份证件类型", tbdw.TryGetValue("身份证件类型", "")},
                        {"证件号码", tbdw.TryGetValue("证件号码", "") },
                        {"性别", tbdw.TryGetValue("性别", "")},
                        {"注册类别", tbdw.TryGetValue("注册类别", "")},
                        {"注册单位", tbdw.TryGetValue("注册单位", "") },
                        {"注册专业", tbdw.TryGetValue("注册专业", "") },
                        {"注册号", tbdw.TryGetValue("注册号", "") },
                        {"注册有效期", tbdw.TryGetValue("注册有效期", "") },

                        {"专业", tbdw.TryGetValue("专业", "")},

                        {"执业资格证书名称", tbdw.TryGetValue("执业资格证书名称", "")},
                        {"执业资格证书级别", tbdw.TryGetValue("执业资格证书级别", "") },
                        {"执业资格证书编号", tbdw.TryGetValue("执业资格证书编号", "") },
                        {"本项目任职", tbdw.TryGetValue("本项目任职", "") },
                        {"备注", tbdw.TryGetValue("备注", "") },
                    });
                    intIndexFj++;
                }

                foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("新增现场管理成员列表", "[]"))
                {
                    // New site members use different source keys: 技术职称 feeds 职称, and 证书名称, 证书级别
                    // and 证书证号 feed the 执业资格证书 fields. 证件类型 is read from its own key.
                    dataInterface.项目主要人员列表.Add(new Dictionary<string, string>()
                    {
                    {"No", (intIndexFj).ToSafeString() },
                    {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                    {"姓名", tbdw.TryGetValue("姓名", "")},
                    {"出生年月", tbdw.TryGetValue("出生年月", "")},
                    {"职称", tbdw.TryGetValue("技术职称", "")},
                    {"学历", tbdw.TryGetValue("学历", "")},
                    // G1上沪数据接口的 证件类型 在字典中的key 不是这个 是身份证件类型
                    {"证件类型", tbdw.TryGetValue("证件类型", "")},
                    {"身份证件类型", tbdw.TryGetValue("身份证件类型", "")},
                        {"证件号码", tbdw.TryGetValue("证件号码", "") },
                        {"性别", tbdw.TryGetValue("性别", "")},
                        {"注册类别", tbdw.TryGetValue("注册类别", "")},
                        {"注册单位", tbdw.TryGetValue("注册单位", "") },
                        {"注册专业", tbdw.TryGetValue("注册专业", "") },
                        {"注册号", tbdw.TryGetValue("注册号", "") },
                        {"注册有效期", tbdw.TryGetValue("注册有效期", "") },

                        {"专业", tbdw.TryGetValue("专业", "")},

                        {"执业资格证书名称", tbdw.TryGetValue("证书名称", "")},
                        {"执业资格证书级别", tbdw.TryGetValue("证书级别", "") },
                        {"执业资格证书编号", tbdw.TryGetValue("证书证号", "") },
                        {"本项目任职",tbdw.TryGetValue("本项目任职", "") },
                        {"备注", tbdw.TryGetValue("备注", "") },
                    });
                    intIndexFj++;
                }
            }

            //特殊处理，如果是园林施工电子资格预审的，要末尾追加 项目主要人员列表，自己的才
            if (ServiceManager.Region.专业标识.Contains("gardevel.园林绿化.工程施工电子资格预审.C-03-Ver1-2021"))
            {
                intIndexFj = 1;
                dataInterface.项目主要人员列表.Clear();
                foreach (Dictionary<string, string> tbdw in DataModel<DModel>.Current.ReadListValue("项目负责人列表", "[]"))
                {
                    dataInterface.项目主要人员列表.Add(new Dictionary<string, string>()
                    {
                        {"No", (intIndexFj).ToSafeString() },
                        {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                        {"姓名", tbdw.TryGetValue("姓名", "")},
                        {"出生年月", tbdw.TryGetValue("出生年月", "")},
                        {"职称", tbdw.TryGetValue("职称", "")},
                        {"学历", tbdw.TryGetValue("学历", "")},
                        // G1上沪数据接口的 证件类型 在字典中的key 不是这个 是身份证件类型
                        {"证件类型", tbdw.TryGetValue("身份证件类型", "")},
                        {"身份证件类型", tbdw.TryGetValue("身份证件类型", "") },
                        {"证件号码", tbdw.TryGetValue("证件号码", "") },
                        {"性别", tbdw.TryGetValue("性别", "")},
                        {"注册类别", tbdw.TryGetValue("注册类别", "")},
                        {"注册单位", tbdw.TryGetValue("注册单位", "") },
                        {"注册专业", tbdw.TryGetValue("注册专业", "") },
                        {"注册号", tbdw.TryGetValue("注册号", "") },
                        {"注册有效期", tbdw.TryGetValue("注册有效期", "") },

                        {"专业", tbdw.TryGetValue("专业", "")},

                        {"执业资格证书名称", tbdw.TryGetValue("执业资格证书名称", "")},
                        {"执业资格证书级别", tbdw.TryGetValue("执业资格证书级别", "") },
                        {"执业资格证书编号", tbdw.TryGetValue("执业资格证书编号", "") },
                        {"本项目任职", "项目负责人" },
                        {"备注", tbdw.TryGetValue("备注", "") },
                    });
                    intIndexFj++;
                }

                //"是否为联合体项目职务列表"
                foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("项目主要人员列表", "[]"))
                {
                    dataInterface.项目主要人员列表.Add(new Dictionary<string, string>()
                    {
                        {"No", (intIndexFj).ToSafeString() },
                        {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                        {"姓名", tbdw.TryGetValue("姓名", "")},
                        {"出生年月", tbdw.TryGetValue("出生年月", "")},
                        {"职称", tbdw.TryGetValue("职称", "")},
                        {"学历", tbdw.TryGetValue("学历", "")},
                        // G1上沪数据接口的 证件类型 在字典中的key 不是这个 是身份证件类型
                         {"证件类型", tbdw.TryGetValue("身份证件类型", "")},
                     {"身份证件类型", tbdw.TryGetValue("身份证件类型", "")},
                        {"证件号码", tbdw.TryGetValue("证件号码", "") },
                        {"性别", tbdw.TryGetValue("性别", "")},
                        {"注册类别", tbdw.TryGetValue("注册类别", "")},
                        {"注册单位", tbdw.TryGetValue("注册单位", "") },
                        {"注册专业", tbdw.TryGetValue("注册专业", "") },
                        {"注册号", tbdw.TryGetValue("注册号", "") },
                        {"注册有效期", tbdw.TryGetValue("注册有效期", "") },

                        {"专业", tbdw.TryGetValue("专业", "")},

                        {"执业资格证书名称", tbdw.TryGetValue("执业资格证书名称", "")},
                        {"执业资格证书级别", tbdw.TryGetValue("执业资格证书级别", "") },
                        {"执业资格证书编号", tbdw.TryGetValue("执业资格证书编号", "") },
                        {"本项目任职", tbdw.TryGetValue("本项目任职", "") },
                        {"备注", tbdw.TryGetValue("备注", "") },
                    });
                    intIndexFj++;
                }

                foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("新增现场管理成员列表", "[]"))
                {
                    // In this variant, new members take 证件类型 from their own key, and the row has
                    // no 身份证件类型 entry.
                    dataInterface.项目主要人员列表.Add(new Dictionary<string, string>()
                    {
                        {"No", (intIndexFj).ToSafeString() },
                        {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                        {"姓名", tbdw.TryGetValue("姓名", "")},
                        {"出生年月", tbdw.TryGetValue("出生年月", "")},
                        {"职称", tbdw.TryGetValue("技术职称", "")},
                        {"学历", tbdw.TryGetValue("学历", "")},
                        // G1上沪数据接口的 证件类型 在字典中的key 不是这个 是身份证件类型
                        {"证件类型", tbdw.TryGetValue("证件类型", "")},
                        {"证件号码", tbdw.TryGetValue("证件号码", "") },
                        {"性别", tbdw.TryGetValue("性别", "")},
                        {"注册类别", tbdw.TryGetValue("注册类别", "")},
                        {"注册单位", tbdw.TryGetValue("注册单位", "") },
                        {"注册专业", tbdw.TryGetValue("注册专业", "") },
                        {"注册号", tbdw.TryGetValue("注册号", "") },
                        {"注册有效期", tbdw.TryGetValue("注册有效期", "") },

                        {"专业", tbdw.TryGetValue("专业", "")},

                        {"执业资格证书名称", tbdw.TryGetValue("证书名称", "")},
                        {"执业资格证书级别", tbdw.TryGetValue("证书级别", "") },
                        {"执业资格证书编号", tbdw.TryGetValue("证书证号", "") },
                        {"本项目任职",tbdw.TryGetValue("本项目任职", "") },
                        {"备注", tbdw.TryGetValue("备注", "") },
                    });
                    intIndexFj++;
                }

            }

            //特殊处理，如果是园林施工正式招投标的，要末尾追加 项目主要人员列表，自己的才
            if (ServiceManager.Region.专业标识.Contains("gardevel.园林绿化.工程施工.C-03-Ver1-2021"))
            {
                intIndexFj = 1;
                dataInterface.项目主要人员列表.Clear();
                foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("项目负责人列表", "[]"))
                {
                    dataInterface.项目主要人员列表.Add(new Dictionary<string, string>()
                    {
                        {"No", (intIndexFj).ToSafeString() },
                        {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                        {"姓名", tbdw.TryGetValue("姓名", "")},
                        {"出生年月", tbdw.TryGetValue("出生年月", "")},
                        {"职称", tbdw.TryGetValue("职称", "")},
                        {"学历", tbdw.TryGetValue("学历", "")},
                        // G1上沪数据接口的 证件类型 在字典中的key 不是这个 是身份证件类型
                         {"证件类型", tbdw.TryGetValue("身份证件类型", "")},
                     {"身份证件类型", tbdw.TryGetValue("身份证件类型", "")},
                        {"证件号码", tbdw.TryGetValue("证件号码", "") },
                        {"性别", tbdw.TryGetValue("性别", "")},
                        {"注册类别", tbdw.TryGetValue("注册类别", "")},
                        {"注册单位", tbdw.TryGetValue("注册单位", "") },
                        {"注册专业", tbdw.TryGetValue("注册专业", "") },
                        {"注册号", tbdw.TryGetValue("注册号", "") },
                        {"注册有效期", tbdw.TryGetValue("注册有效期", "") },

                        {"专业", tbdw.TryGetValue("专业", "")},

                        {"执业资格证书名称", tbdw.TryGetValue("执业资格证书名称", "")},
                        {"执业资格证书级别", tbdw.TryGetValue("执业资格证书级别", "") },
                        {"执业资格证书编号", tbdw.TryGetValue("执业资格证书编号", "") },
                        {"本项目职务", tbdw.TryGetValue("本项目职务","")},
                        {"备注", tbdw.TryGetValue("备注", "") },
                    });
                    intIndexFj++;
                }

                //"是否为联合体项目职务列表"
                foreach (Dictionary<string, string> tbdw in DataModel<DModel>.Current.ReadListValue("技术负责人列表", "[]"))
                {
                    dataInterface.项目主要人员列表.Add(new Dictionary<string, string>()
                    {
                        {"No", (intIndexFj).ToSafeString() },
                        {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                        {"姓名", tbdw.TryGetValue("姓名", "")},
                        {"出生年月", tbdw.TryGetValue("出生年月", "")},
                        {"职称", tbdw.TryGetValue("职称", "")},
                        {"学历", tbdw.TryGetValue("学历", "")},
                        // G1上沪数据接口的 证件类型 在字典中的key 不是这个 是身份证件类型
                         {"证件类型", tbdw.TryGetValue("身份证件类型", "")},
                     {"身份证件类型", tbdw.TryGetValue("身份证件类型", "")},
                        {"证件号码", tbdw.TryGetValue("证件号码", "") },
                        {"性别", tbdw.TryGetValue("性别", "")},
                        {"注册类别", tbdw.TryGetValue("注册类别", "")},
                        {"注册单位", tbdw.TryGetValue("注册单位", "") },
                        {"注册专业", tbdw.TryGetValue("注册专业", "") },
                        {"注册号", tbdw.TryGetValue("注册号", "") },
                        {"注册有效期", tbdw.TryGetValue("注册有效期", "") },

                        {"专业", tbdw.TryGetValue("专业", "")},

                        {"执业资格证书名称", tbdw.TryGetValue("执业资格证书名称", "")},
                        {"执业资格证书级别", tbdw.TryGetValue("执业资格证书级别", "") },
                        {"执业资格证书编号", tbdw.TryGetValue("执业资格证书编号", "") },
                        {"本项目职务", tbdw.TryGetValue("本项目职务","")},
                        {"备注", tbdw.TryGetValue("备注", "") },
                    });
                    intIndexFj++;
                }

                //"是否为联合体项目职务列表"
                foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("质量负责人列表", "[]"))
                {
                    dataInterface.项目主要人员列表.Add(new Dictionary<string, string>()
                    {
                        {"No", (intIndexFj).ToSafeString() },
                        {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                        {"姓名", tbdw.TryGetValue("姓名", "")},
                        {"出生年月", tbdw.TryGetValue("出生年月", "")},
                        {"职称", tbdw.TryGetValue("职称", "")},
                        {"学历", tbdw.TryGetValue("学历", "")},
                        // G1上沪数据接口的 证件类型 在字典中的key 不是这个 是身份证件类型
                         {"证件类型", tbdw.TryGetValue("身份证件类型", "")},
                     {"身份证件类型", tbdw.TryGetValue("身份证件类型", "")},
                        {"证件号码", tbdw.TryGetValue("证件号码", "") },
                        {"性别", tbdw.TryGetValue("性别", "")},
                        {"注册类别", tbdw.TryGetValue("注册类别", "")},
                        {"注册单位", tbdw.TryGetValue("注册单位", "") },
                        {"注册专业", tbdw.TryGetValue("注册专业", "") },
                        {"注册号", tbdw.TryGetValue("注册号", "") },
                        {"注册有效期", tbdw.TryGetValue("注册有效期", "") },

                        {"专业", tbdw.TryGetValue("专业", "")},

                        {"执业资格证书名称", tbdw.TryGetValue("执业资格证书名称", "")},
                        {"执业资格证书级别", tbdw.TryGetValue("执业资格证书级别", "") },
                        {"执业资格证书编号", tbdw.TryGetValue("执业资格证书编号", "") },
                        {"本项目职务", tbdw.TryGetValue("本项目职务","")},
                        {"备注", tbdw.TryGetValue("备注", "") },
                    });
                    intIndexFj++;
                }

                //"是否为联合体项目职务列表"
                foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("安全负责人列表", "[]"))
                {
                    dataInterface.项目主要人员列表.Add(new Dictionary<string, string>()
                    {
                        {"No", (intIndexFj).ToSafeString() },
                        {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                        {"姓名", tbdw.TryGetValue("姓名", "")},
                        {"出生年月", tbdw.TryGetValue("出生年月", "")},
                        {"职称", tbdw.TryGetValue("职称", "")},
                        {"学历", tbdw.TryGetValue("学历", "")},
                        // G1上沪数据接口的 证件类型 在字典中的key 不是这个 是身份证件类型
                         {"证件类型", tbdw.TryGetValue("身份证件类型", "")},
                     {"身份证件类型", tbdw.TryGetValue("身份证件类型", "")},
                        {"证件号码", tbdw.TryGetValue("证件号码", "") },
                        {"性别", tbdw.TryGetValue("性别", "")},
                        {"注册类别", tbdw.TryGetValue("注册类别", "")},
                        {"注册单位", tbdw.TryGetValue("注册单位", "") },
                        {"注册专业", tbdw.TryGetValue("注册专业", "") },
                        {"注册号", tbdw.TryGetValue("注册号", "") },
                        {"注册有效期", tbdw.TryGetValue("注册有效期", "") },

                        {"专业", tbdw.TryGetValue("专业", "")},

                        {"执业资格证书名称", tbdw.TryGetValue("执业资格证书名称", "")},
                        {"执业资格证书级别", tbdw.TryGetValue("执业资格证书级别", "") },
                        {"执业资格证书编号", tbdw.TryGetValue("执业资格证书编号", "") },
                        {"本项目职务", tbdw.TryGetValue("本项目职务","")},
                        {"备注", tbdw.TryGetValue("备注", "") },
                    });
                    intIndexFj++;
                }

                foreach (var tbdw in DataModel<DModel>.Current.ReadListValue("新增机构人员列表", "[]"))
                {
                    // New organization staff are mapped with the same keys as the lead lists,
                    // unlike the site-member lists above.
                    dataInterface.项目主要人员列表.Add(new Dictionary<string, string>()
                    {
                        {"No", (intIndexFj).ToSafeString() },
                        {"PadNo", (intIndexFj).ToSafeString().PadLeft(3,'0') },
                        {"姓名", tbdw.TryGetValue("姓名", "")},
                        {"出生年月", tbdw.TryGetValue("出生年月", "")},
                        {"职称", tbdw.TryGetValue("职称", "")},
                        {"学历", tbdw.TryGetValue("学历", "")},
                        // G1上沪数据接口的 证件类型 在字典中的key 不是这个 是身份证件类型
                        {"证件类型", tbdw.TryGetValue("身份证件类型", "")},
                     {"身份证件类型", tbdw.TryGetValue("身份证件类型", "")},
                        {"证件号码", tbdw.TryGetValue("证件号码", "") },
                        {"性别", tbdw.TryGetValue("性别", "")},
                        {"注册类别", tbdw.TryGetValue("注册类别", "")},
                        {"注册单位", tbdw.TryGetValue("注册单位", "") },
                        {"注册专业", tbdw.TryGetValue("注册专业", "") },
                        {"注册号", tbdw.TryGetValue("注册号", "") },
                        {"注册有效期", tbdw.TryGetValue("注册有效期", "") },

                        {"专业", tbdw.TryGetValue("专业", "")},

                        {"执业资格证书名称", tbdw.TryGetValue("执业资格证书名称", "")},
                        {"执业资格证书级别", tbdw.TryGetValue("执业资格证书级别", "") },
                        {"执业资格证书编号", tbdw.TryGetValue("执业资格证书编号", "") },
                        {"本项目职务",tbdw.TryGetValue("本项目职务", "") },
                        {"备注", tbdw.TryGetValue("备注", "") },
                    });
                    intIndexFj++;
                }

            }

            //这是从gec里面，执行后，从版本目录下复制到  工作版本目录\标书  路径
            GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\TB.xml"),
                CombineWorkDir($@"标书\投标文件\{SubSpecialtyString(ServiceManager.Region.专业.名称)}正文\{str_BjJyBDDjH}{str_Pbfa}.xml"), (DataInterfaceBase)dataInterface);
            // The compiled file is parsed and written back as UTF-8 text. Load without
            // PreserveWhitespace drops whitespace-only nodes, and Encoding.UTF8 writes a
            // byte-order mark. A malformed compile result fails here with an XmlException.
            XmlDocument xmldoc = new XmlDocument(); //创建文件对象 
            xmldoc.Load(CombineWorkDir($@"标书\投标文件\{SubSpecialtyString(ServiceManager.Region.专业.名称)}正文\{str_BjJyBDDjH}{str_Pbfa}.xml")); //加载Xml文档 

            File.WriteAllText(CombineWorkDir($@"标书\投标文件\{SubSpecialtyString(ServiceManager.Region.专业.名称)}正文\{str_BjJyBDDjH}{str_Pbfa}.xml"), xmldoc.OuterXml, Encoding.UTF8);

            pbar.SetPercent(60, "正在打包文件");

            // The whole 投标文件 folder is packed into 标书\投标文件.zip as a one-envelope bid.
            GIssuance.Zip.BuildBidFile(CombineWorkDir("标书\\投标文件"), CombineWorkDir("标书\\投标文件.zip"), BidSort.OneEnvelope);

            // Size for the log in whole megabytes, rounded up: 1,572,864 bytes is 1.5 MB and is
            // logged as "2MB".
            UnEncryptFileSize = $"{Math.Ceiling(new FileInfo(CombineWorkDir("标书\\投标文件.zip")).Length / 1024.0 / 1024.0)}MB";

            //控制文件的大小
            int ControlSize = 50;
            // Limit in bytes: 50 × 1024 × 1024 = 52,428,800. For 澄清低价法 commercial bids under
            // either of the two markers below, it becomes 80 MB, or 83,886,080 bytes.
            int Lvmbyte = ControlSize * 1024 * 1024;
            if (ServiceManager.Region.专业标识.Contains("gardevel.建设工程.工程总承包.Q"))
            {
                if (DataModel<DModel>.Current.ReadValue("评标办法名称") == "澄清低价法" && DataModel<DModel>.Current.ReadValue("投标文件类型") == "商务标")
                {
                    ControlSize = 80;//控制文件大小80兆 20211026 10.2客户反馈 澄清低价商务标文件太大不能通过
                    Lvmbyte = ControlSize * 1024 * 1024;
                }
            }
            if (ServiceManager.Region.专业标识.Contains("gardevel.建设工程.房建施工.C"))
            {
                if (DataModel<DModel>.Current.ReadValue("评标办法名称") == "澄清低价法" && DataModel<DModel>.Current.ReadValue("投标文件类型") == "商务标")
                {
                    ControlSize = 80;//控制文件大小80兆 20211026
                    Lvmbyte = ControlSize * 1024 * 1024;
                }
            }
            // The test is strictly greater, so a zip exactly at the limit passes. An oversized zip
            // throws before verification, leaving the staged files for the next run to clear.
            if (new FileInfo(CombineWorkDir("标书\\投标文件.zip")).Length > Lvmbyte)
            {
                throw new Exception("投标文件大小不能超过" + ControlSize + "M！");
            }


            //验证文件内容是否正确
            pbar.SetPercent(70, "正在验证文件");

            // Verification. Any failure inside this block deletes the whole 标书 staging folder, zip
            // included, and rethrows to Execute.
            try
            {
                ZipComment desComment = GIssuance.Zip.ReadComment(CombineWorkDir("标书\\投标文件.zip"));
                // 先删除临时目录
                GFileHelper.DirectoryDelete(CombineUnZipDir("标书"), 5);
                //再解压到临时目录下
                GIssuance.Zip.UnZip(CombineWorkDir("标书\\投标文件.zip"), CombineUnZipDir("标书"));
                //读取列表
                List<string> list_UnZipFile =
                    Directory.GetFiles(CombineUnZipDir("标书"), @"*.*", SearchOption.AllDirectories).ToList();

                // Expected paths sit directly under 标书 without the 投标文件 level used while staging,
                // so the checks assume archive entries relative to that folder.
                var filepath = CombineUnZipDir(string.Format(@"标书\{0}正文\{1}TB.xml", SubSpecialtyString(ServiceManager.Region.专业.名称), str_BjJyBDDjH));
                if (!File.Exists(filepath)) filepath = CombineUnZipDir(string.Format(@"标书\{0}正文\{1}YS.xml", SubSpecialtyString(ServiceManager.Region.专业.名称), str_BjJyBDDjH));
                if (!GIssuance.File.IsExists(filepath)) throw new Exception(string.Format("验证不通过[缺失 {0}]", Path.GetFileName(filepath)));
                // Matching ignores case through ToLower. If Find returns null, Remove does
                // nothing.
                list_UnZipFile.Remove(list_UnZipFile.Find(p => p.ToLower() == filepath.ToLower()));

                // The body must be present as {stem}TB.pdf or {stem}YS.pdf, so a body file with
                // any other extension fails here.
                filepath = CombineUnZipDir(string.Format(@"标书\{0}正文\{1}TB.pdf", SubSpecialtyString(ServiceManager.Region.专业.名称), str_BjJyBDDjH));
                if (!File.Exists(filepath)) filepath = CombineUnZipDir(string.Format(@"标书\{0}正文\{1}YS.pdf", SubSpecialtyString(ServiceManager.Region.专业.名称), str_BjJyBDDjH));
                if (!GIssuance.File.IsExists(filepath)) throw new Exception(string.Format("验证不通过[缺失 {0}]", Path.GetFileName(filepath)));
                list_UnZipFile.Remove(list_UnZipFile.Find(p => p.ToLower() == filepath.ToLower()));

               
                // No bill of quantities is expected for 澄清低价法 technical bids, matching the empty
                // folder created during staging.
                if (DataModel<DModel>.Current.ReadValue("评标办法名称") == "澄清低价法" && DataModel<DModel>.Current.ReadValue("投标文件类型") == "技术标")
                {
                }
                else
                {
                    boqXmlPath = DataModel<DModel>.Current.ReadValue("清单文件保存路径");
                    if (!string.IsNullOrEmpty(boqXmlPath))
                    {
                        // The bill of quantities is expected under 标书\工程量清单 with the same name
                        // used when it was copied.
                        filepath = CombineUnZipDir(string.Format(@"标书\工程量清单\{0}{1}TBQD.xml",
                            DataModel<DModel>.Current.ReadValue("报建编号"), DataModel<DModel>.Current.ReadValue("标段号")));
                        if (!GIssuance.File.IsExists(filepath))
                            throw new Exception(string.Format("验证不通过[缺失 {0}]", Path.GetFileName(filepath)));
                        list_UnZipFile.Remove(list_UnZipFile.Find(p => p.ToLower() == filepath.ToLower()));
                    }

                }

                // Created so the folder exists even when the archive carried no attachments.
                GFileHelper.DirectoryCreate(CombineUnZipDir(@"标书\其他附件资料文件\"), 5);

                foreach (var tbdw in dataInterface.其他资料列表)
                {
                    // Listed attachments are looked up as {name}.{lower-cased type}. 技术标资料 maps to
                    // zip, although commercial 澄清低价法 runs never list that type.
                    var fileext = tbdw.TryGetValue("文件格式", "").ToLower();
                    //投标的技术标资料变了
                    if (fileext == "技术标资料") fileext = "zip";
                    filepath = CombineUnZipDir(string.Format(@"标书\其他附件资料文件\{0}.{1}", tbdw.TryGetValue("附件名称", ""), fileext));
                    if (!GIssuance.File.IsExists(filepath)) throw new Exception(string.Format("验证不通过[缺失 {0}]", Path.GetFileName(filepath)));
                    list_UnZipFile.Remove(list_UnZipFile.Find(p => p.ToLower() == filepath.ToLower()));
                }

                // Leftover files are allowed for any 澄清低价法 bid, technical or commercial. Otherwise
                // the first leftover is named in the error.
                if (list_UnZipFile.Count > 0)
                {
                    if (DataModel<DModel>.Current.ReadValue("评标办法名称") == "澄清低价法")
                    {
                        //由于自己开发要加 文件，所以暂时排除掉
                    }
                    else
                    {
                        throw new Exception(String.Format("验证不通过[多余文件 {0}]", Path.GetFileName(list_UnZipFile[0])));
                    }

                }

            }
            catch
            {
                // Removes the staged body, bill of quantities, attachments and zip before
                // rethrowing, so a package that failed verification is not left in the work
                // directory.
                GFileHelper.DirectoryDelete(CombineWorkDir("标书"), 5);//删除文件
                throw;
            }


            pbar.SetPercent(85, "落地输出文件");
            //落地一次，给用户看
            GFileHelper.FileCopy(CombineWorkDir("标书\\投标文件.zip"), Path.Combine(OutPath, String.Format("{0}{1}", DataModel<DModel>.Current.BuildFileName, ServiceManager.Region.扩展名.投标文件)), 5);

            pbar.SetPercent(99, "生成成功");
            //写入历史库
            DataModel<DModel>.Current.最后一次生成时间 = DateTime.Now;
            // Time and location are recorded on the data model only after the copy has succeeded.
            DataModel<DModel>.Current.最后一次标书位置 = Path.Combine(OutPath, String.Format("{0}{1}", DataModel<DModel>.Current.BuildFileName, ServiceManager.Region.扩展名.投标文件));

            // The returned text is shown as the second line of the success message.
            var pay_hlp = BraletorPayHelper.AddUserPointsToPlatform();

            GMessageHelper.ShowSuccessInfo(new string[] { "标书生成成功！", pay_hlp });
            // Opens the output folder once generation has succeeded.
            Process.Start(OutPath);
            return true;
        }

        /// <summary>
        /// Static, so it is shared by all instances. It is set once on first use and reused for the
        /// rest of the process.
        /// </summary>
        static string TempUnZipPath = "";
        /// <summary>
        /// 合并生成路径
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        static string CombineWorkDir(string value)
        {
            // Resolved against the current solution's work directory at each call.
            // Backslash-separated arguments are passed through as given.
            return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, value);
        }
        /// <summary>
        /// 合并生成路径
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        static string CombineUnZipDir(string value)
        {
            // On first use this builds the temp path plus GEBUNZIP plus a new GUID. Because the
            // GUID is chosen only once, later runs reuse the folder and must clear it first.
            // Backslashes in the result become the platform separator, so callers can pass
            // Windows-style relative paths.
            if (string.IsNullOrEmpty(TempUnZipPath)) TempUnZipPath = Path.Combine(Path.GetTempPath(), "GEBUNZIP", Guid.NewGuid().ToString());
            return Path.Combine(TempUnZipPath, value).Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Copies the compiled body file, keeping its file name, into {path}\{name}\投标文件导出 after
        /// clearing that folder, then opens the folder. Without an output node or file, the folder
        /// is left empty and is not opened. Errors are logged and shown, not rethrown.
        /// </summary>
        public override void ExportPDFFiles(string path, string name)
        {
            try
            {
                pbar.SetPercent(35, "正在导出PDF文件");
                var tempPath = Path.Combine(path, name, "投标文件导出");
                GFileHelper.DirectoryDelete(tempPath, 5);
                GFileHelper.DirectoryCreate(tempPath, 5);

                var BuildFileNode = StructureModel<GModel>.Current.编制文件.FirstOrDefault(p => p.OutFile != null);
                if (BuildFileNode != null && File.Exists(BuildFileNode.OutFile.OutFilePath()))
                {
                    GFileHelper.FileCopy(BuildFileNode.OutFile.OutFilePath(), Path.Combine(tempPath, Path.GetFileName(BuildFileNode.OutFile.OutFilePath())), 5);
                    Process.Start(tempPath);
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导出失败",ex);
            }
        }

        /// <summary>
        /// Returns the text before the first dot, e.g. "name.suffix.v1" gives "name". A value
        /// without a dot is returned unchanged. The result names the {specialty}正文 folder and is
        /// tested for 资格预审.
        /// </summary>
        private string SubSpecialtyString(string value)
        {
            string SubSpecialtyStr = value;
            if (SubSpecialtyStr.Contains("."))
            {
                int intIndex = SubSpecialtyStr.IndexOf(".");
                SubSpecialtyStr = SubSpecialtyStr.Substring(0, intIndex);
            }
            return SubSpecialtyStr;
        }
    }

}
