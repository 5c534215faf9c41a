/*
 * Builds an encrypted electronic bid package from the current solution's edited files, and exports
 * those files as a bookmarked PDF. Execute checks seals (outside debug mode), initialises the CA
 * service and requires the CA unit name to contain 投标人. It then hands off to the one- or
 * two-envelope builder according to 是否双信封开标. Each builder fills a DataInterfaceModel, renders XML
 * from templates, then zips, signs and encrypts each stage inside the work folder 标书. It builds a
 * temporary encrypted package, unpacks and decrypts it again to verify it, and only then copies it
 * to the final name. The static TempUnZipPath is shared between Export_PDFFiles and
 * CombineUnZipDir and decides where exported chapter files land.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using DataModel = TORVIVO.Framework.DataModel<TORVIVO.ComnBidderV5.DModel>;
using StructureModel = TORVIVO.Framework.StructureModel<TORVIVO.ComnBidderV5.GModel>;

namespace TORVIVO.Bidder.QualaFen
{
    /// <summary>
    /// 电子投标文件生成器：定制版
    /// </summary>
    public class RegionIssuanceAtom : IssuanceAtom
    {
        /// <summary>
        /// Set by the builders to the zipped stage sizes in whole MB, rounded up. Execute passes it
        /// to the issuance log in its finally block, so a run that fails before zipping logs the
        /// value left by the previous run, or null.
        /// </summary>
        public string UnEncryptFileSize { get; set; }

        public List<MFile> 文件组成列表 { get; set; } = new List<MFile>();

        #region  ====================生成标书====================

        /// <summary>
        /// Runs the whole generation inside one try, so any check or builder step that throws stops
        /// the run. The exception is logged and shown here and never reaches the caller. The CA
        /// service is closed and the log entry written on every path.
        /// </summary>
        public override void Execute(XmlNode xml)
        {
            // Captured before any work so the log entry written in finally can report when this
            // run started.
            var start = DateTime.Now;
            var isSucceed = false;
            var msg = string.Empty;
            try
            {
                // Base path without extension; each builder appends a suffix such as （未加密） or （加密）
                // and then applies the region's extension.
                var filename = Path.Combine(DataModel.Current.BuildFilePath, DataModel.Current.BuildFileName);
                pbar.SetPercent(10);

                pbar.SetPercent(15, "正在检查签章");
                // In debug mode the seal check is skipped entirely. Otherwise every 签章文件 node
                // whose output needs a signature must show at least one seal in its output file,
                // or the run aborts naming that node's Title.
                if (!ServiceManager.IsDebug)
                {
                    foreach (SignatureNode node in StructureModel.Current.签章文件)
                    {
                        // A node with no output file has nothing to check and is skipped, not
                        // treated as unsealed.
                        if (node.OutFile == null)
                            continue;
                        if (node.OutFile.IsNeedSignature && GSignature.GetSealCount(node.OutFile.OutFilePath()) <= 0)
                            throw new Exception($"{node.Title} 没有签章或者签章后没有保存");
                    }
                }

                pbar.SetPercent(20, "正在检查CA锁");
                // A false return is reported as a user cancellation. This happens before any
                // builder touches the 标书 folder.
                if (!GIssuance.SecurityService<ISecurityAutoXml>().Init(OpSort.Issuance, CombineWorkDir("标书\\Stage1.zip")))
                    throw new Exception("已取消操作！");

                #region CA名字验证
                // The CA unit name must be non-empty and must contain 投标人 as a substring. A CA
                // name 甲乙公司 passes for 投标人 甲乙, and an empty 投标人 matches any non-empty CA name.
                var caCorpName = GIssuance.Security.Service.GetCAName();
                if (string.IsNullOrEmpty(caCorpName))
                    throw new Exception("未能读取CA锁中的单位名称，请插入正确的CA锁！");
                if (!caCorpName.Contains(DataModel.Current.投标人))
                    throw new Exception($"文件的投标单位名称【{DataModel.Current.投标人}】与当前锁【{caCorpName}】不一致，请调整后再生成！");
                #endregion

                #region 执行生成投标文件（二信封）
                // 是否双信封开标 chooses the builder: true packs Stage1 and Stage2 envelopes, false packs
                // a single Stage1.
                if (DataModel.Current.是否双信封开标)
                {
                    IssuanceBidForTwoStage(filename);
                }
                #endregion
                #region 执行生成投标文件
                else
                {
                    IssuanceBidForOneStage(filename);
                }
                #endregion

                // Reached only when the builder returned without throwing, so these two values
                // always describe a finished, verified package.
                DataModel.Current.最后一次生成时间 = DateTime.Now;
                // Mirrors the name pattern the builders use for the final encrypted file.
                DataModel.Current.最后一次标书位置 = $"{filename}（加密）{ServiceManager.Region.扩展名.投标文件}";

                //投标成功获得10积分
                var addMsg = BraletorPayHelper.AddUserPointsToPlatform();

                // The finish dialog is created through the WPF Dispatcher so the window is built
                // on the UI thread, whichever thread GTasker.Run uses.
                GTasker.Run(() =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var finish = new FinishIssuance();
                        finish.ShowDialogWithBg();
                    });
                }, true);
                // Set last, so success is logged only when every step above has completed.
                isSucceed = true;
            }
            catch (Exception ex)
            {
                // Failure path: the exception message becomes the log text, and LogAndShow reports
                // it to the user instead of rethrowing.
                isSucceed = false;
                GIssuance.SecurityMult.Close();
                msg = ex.Message.ToString();
                ServiceManager.LogAndShow(ex);
            }
            finally
            {
                // Runs on success and failure alike, so the CA service is always closed before the
                // log entry records the outcome, the size text and the start time.
                GIssuance.SecurityMult.Close();
                //记录生成投标文件日志
                DaldarenLogHelper.Write_IssuanceLog(UnEncryptFileSize, isSucceed, msg, start);
            }
        }

        /// <summary>
        /// 执行生成投标文件（二信封）
        /// </summary>
        /// <param name="filename"></param>
        private void IssuanceBidForTwoStage(string filename)
        {
            // The work folder is cleared first because everything under 标书 is later scanned and
            // hashed into Structure.xml; files left from an earlier run would otherwise end up in
            // the package.
            GFileHelper.DirectoryDelete(CombineWorkDir("标书"), 5);
            var xdm = new DataInterfaceModel();
            xdm.投标文件列表.Clear();
            xdm.二信封投标文件列表.Clear();
            xdm.投标清单列表.Clear();

            pbar.SetPercent(20, "正在组织文件");
            // Separate counters for the first- and second-envelope file lists; pre-increment makes
            // each list start at 序号 1.
            int no = 0, no2 = 0;
            foreach (var node in StructureModel.Current.编制文件)
            {
                // The as-cast skips nodes that are not DocumentNode as well as nodes without
                // output.
                if ((node as DocumentNode)?.OutFile == null)
                    continue;

                // The Catalog prefix decides the envelope: a catalog of 1.3 goes to Stage1 and 2.1
                // to Stage2. A catalog starting with anything else is packed into neither
                // envelope.
                if (node.Catalog.StartsWith("1."))
                {
                    // The target name is Title plus the output file's extension, so two nodes with
                    // the same Title and extension map to the same path. The 路径 field repeats the
                    // same name relative to 标书, with a leading backslash, matching the relative
                    // paths produced by ScanAndCalcFilesInFolder.
                    GFileHelper.FileCopy(
                        (node as DocumentNode).OutFile.OutFilePath(),
                        CombineWorkDir($"标书\\Stage1\\{node.Title}{Path.GetExtension((node as DocumentNode).OutFile.OutFilePath())}"), 5);

                    // 评审阶段 is fixed to 1 here and 2 below, whatever the node's tags say; the
                    // one-envelope builder reads it from the tag instead.
                    xdm.投标文件列表.Add(new TBFile()
                    {
                        序号 = ++no,
                        名称 = node.Title,
                        是否暗标 = node.Tags.TagValue("是否暗标"),
                        类型 = node.Tags.TagValue("类型"),
                        评审阶段 = "1",
                        路径 = $"\\Stage1\\{node.Title}{Path.GetExtension((node as DocumentNode).OutFile.OutFilePath())}"
                    });
                }
                else if (node.Catalog.StartsWith("2."))
                {
                    GFileHelper.FileCopy(
                        (node as DocumentNode).OutFile.OutFilePath(),
                        CombineWorkDir($"标书\\Stage2\\{node.Title}{Path.GetExtension((node as DocumentNode).OutFile.OutFilePath())}"), 5);

                    xdm.二信封投标文件列表.Add(new TBFile()
                    {
                        序号 = ++no2,
                        名称 = node.Title,
                        是否暗标 = node.Tags.TagValue("是否暗标"),
                        类型 = node.Tags.TagValue("类型"),
                        评审阶段 = "2",
                        路径 = $"\\Stage2\\{node.Title}{Path.GetExtension((node as DocumentNode).OutFile.OutFilePath())}"
                    });
                }
            }

            // Bill nodes go to Stage2 under 标段编号\投标清单. no is reused but reset, so 投标清单列表 has its
            // own numbering from 1.
            if (StructureModel.Current.编制清单.Count > 0)
            {
                no = 0;
                foreach (var node in StructureModel.Current.编制清单)
                {
                    // A bill node can add two entries sharing one counter: its JSON data file with
                    // 类型 2 and its output file with 类型 1. Two nodes with both files get 序号 1, 2,
                    // 3, 4.
                    if (node.FileSegment is 清单节点)
                    {
                        //清单JSON数据文件
                        no++;
                        var d = node.FileSegment as 清单节点;
                        GFileHelper.FileCopy(
                            d.UserSourceFilePath(),
                            CombineWorkDir($"标书\\Stage2\\{DataModel.Current.标段编号}\\投标清单\\{node.Title}{d.Extensions}"), 5);

                        xdm.投标清单列表.Add(new TBFile()
                        {
                            序号 = no,
                            名称 = node.Title,
                            类型 = "2",
                            路径 = $"\\Stage2\\{DataModel.Current.标段编号}\\投标清单\\{node.Title}{d.Extensions}"
                        });
                    }

                    // A node without output contributes only its JSON entry, if any.
                    if (node.OutFile == null)
                    {
                        continue;
                    }

                    //根据情况，额外添加PDF文件给投标清单
                    {
                        no++;
                        GFileHelper.FileCopy(
                            node.OutFile.OutFilePath(),
                            CombineWorkDir($"标书\\Stage2\\{DataModel.Current.标段编号}\\投标清单\\{node.Title}{Path.GetExtension(node.OutFile.OutFilePath())}"), 5);
                        xdm.投标清单列表.Add(new TBFile()
                        {
                            序号 = no,
                            名称 = node.Title,
                            类型 = "1",
                            路径 = $"\\Stage2\\{DataModel.Current.标段编号}\\投标清单\\{node.Title}{Path.GetExtension(node.OutFile.OutFilePath())}"
                        });
                    }
                }
            }

            //添加已标价工程量清单
            if (ServiceManager.Region.专业标识 == "江苏盐城.公路.施工")
            {
                // For this 专业标识 the list entries built above are replaced by the priced bill only.
                // Files already copied into Stage2 stay on disk, so they are still scanned into
                // Structure.xml.
                xdm.投标清单列表.Clear();
                //拿清汇PDF格式附件
                foreach (var node in StructureModel.Current.编制文件)
                {
                    if (node.Title == "已标价工程量清单")
                    {
                        // Each node titled 已标价工程量清单 adds an entry with 序号 1 and 类型 3. If its
                        // segment is not a PDF节点, d is null and the copy throws, aborting
                        // generation.
                        var d = node.FileSegment as PDF节点;
                        GFileHelper.FileCopy(
                            d.UserSourceFilePath(),
                            CombineWorkDir($"标书\\Stage2\\{DataModel.Current.标段编号}\\投标清单\\{node.Title}{Path.GetExtension(d.UserSourceFilePath())}"), 5);

                        xdm.投标清单列表.Add(new TBFile()
                        {
                            序号 = 1,
                            名称 = node.Title,
                            类型 = "3",
                            路径 = $"\\Stage2\\{DataModel.Current.标段编号}\\投标清单\\{node.Title}{Path.GetExtension(d.UserSourceFilePath())}"
                        });
                    }
                }
            }

            #region 添加开标一览表

            // Opening-summary items are split by the 评审阶段 tag: exactly 1 goes to 开标一览表, and any
            // other value, including a missing tag, goes to 二信封开标一览表. Each list has its own Xh
            // counter.
            xdm.开标一览表.Clear();
            no = 0;
            no2 = 0;
            foreach (var item in StructureModel.Current.开标信息)
            {
                if (item.Tags.TagValue("评审阶段") == "1")
                {
                    #region 开标一览表 
                    no++;
                    var valueStr = "";
                    // B01 rows carry the deposit code from GetBZJName, B02 rows a fixed 2, and all
                    // other rows the DataModel value stored under the item's Name.
                    if (item.Tags.TagValue("明细类型") == "B01")
                    {
                        valueStr = GetBZJName();
                    }
                    else if (item.Tags.TagValue("明细类型") == "B02")//"1"单项 "2"组合  "3"联合
                    {
                        valueStr = "2";
                    }
                    else
                    {
                        valueStr = DataModel.Current[item.Name];
                    }

                    xdm.开标一览表.Add(new TBInfo()
                    {
                        Xh = no.ToSafeString(),
                        Name = item.Tags.TagValue("明细名称"),
                        Value = valueStr,
                        Unit = item.Tags.TagValue("明细单位")
                    });
                    #endregion
                }
                else
                {
                    #region 二信封开标一览表 
                    no2++;
                    var valueStr = "";
                    if (item.Tags.TagValue("明细类型") == "B01")
                    {
                        valueStr = GetBZJName();
                    }
                    else if (item.Tags.TagValue("明细类型") == "B02")//"1"单项 "2"组合  "3"联合
                    {
                        valueStr = "2";
                    }
                    else
                    {
                        valueStr = DataModel.Current[item.Name];
                    }

                    xdm.二信封开标一览表.Add(new TBInfo()
                    {
                        Xh = no2.ToSafeString(),
                        Name = item.Tags.TagValue("明细名称"),
                        Value = valueStr,
                        Unit = item.Tags.TagValue("明细单位")
                    });
                    #endregion
                }
            }
            #endregion 添加开标一览表

            #region 添加报价明细
            // Every quote item is written unsplit. ID comes from the tag, Xh from Code and Value
            // from DataModel by Name.
            xdm.报价明细.Clear();
            foreach (var item in StructureModel.Current.报价信息)
            {
                xdm.报价明细.Add(new TBInfo()
                {
                    ID = item.Tags.TagValue("报价ID"),
                    Xh = item.Code,
                    Name = item.Name,
                    Value = DataModel.Current[item.Name]
                });
            }
            #endregion
            // The form 投标文件.xml is used for both envelopes and Project.xml sits at the root of 标书.
            // All three are rendered from the same xdm and validated against an XSD, so a
            // validation failure aborts the run before anything is zipped.
            pbar.SetPercent(30, "正在生成数据文件");

            GIssuance.Xml.RunCompileAndValidate(CombineWorkDir("标书生成\\模板\\一信封.xml"), CombineWorkDir("标书\\Stage1\\投标文件.xml"), CombineWorkDir("标书生成\\投标文件.xsd"), xdm, null);
            GIssuance.Xml.RunCompileAndValidate(CombineWorkDir("标书生成\\模板\\二信封.xml"), CombineWorkDir("标书\\Stage2\\投标文件.xml"), CombineWorkDir("标书生成\\投标文件.xsd"), xdm, null);
            GIssuance.Xml.RunCompileAndValidate(CombineWorkDir("标书生成\\模板\\Project.xml"), CombineWorkDir("标书\\Project.xml"), CombineWorkDir("标书生成\\Project.xsd"), xdm, null);

            // A recursive snapshot, with MD5 hashes, of every file now under 标书. It is taken
            // before the stage folders are zipped and deleted, so Structure.xml keeps listing the
            // individual stage files, which verification later checks after decryption.
            var list = ScanAndCalcFilesInFolder(CombineWorkDir("标书"), SearchOption.AllDirectories);

            pbar.SetPercent(40, "正在生成标书");
            // Each stage is zipped and its folder deleted, so afterwards only Stage1.zip and
            // Stage2.zip sit beside Project.xml. A 1,572,864-byte zip is 1.5 MB and is shown as
            // 2MB.
            GIssuance.Zip.ZipFolder(CombineWorkDir("标书\\Stage1"), CombineWorkDir("标书\\Stage1.zip"));
            UnEncryptFileSize = $"（第一信封：{Math.Ceiling(new FileInfo(CombineWorkDir("标书\\Stage1.zip")).Length / 1024.0 / 1024.0)}MB；";
            GFileHelper.DirectoryDelete(CombineWorkDir("标书\\Stage1\\"), 5);
            GIssuance.Zip.ZipFolder(CombineWorkDir("标书\\Stage2"), CombineWorkDir("标书\\Stage2.zip"));
            UnEncryptFileSize += $"第二信封：{Math.Ceiling(new FileInfo(CombineWorkDir("标书\\Stage2.zip")).Length / 1024.0 / 1024.0)}MB）";
            GFileHelper.DirectoryDelete(CombineWorkDir("标书\\Stage2\\"), 5);

            //压缩得到Stage1.zip和Stage2.zip
            var caItems = GIssuance.SecurityMult.Sign(CombineWorkDir("标书\\Stage1.zip"));
            // Adds the top-level files not already in list to Structure.xml, then writes the stage
            // signature into Stage1.xml. Structure.xml is rendered before Stage1.xml exists, so
            // this pass does not list it.
            ScanAndRunCompileToCreateStructure(xdm, list);
            // Only the first CA item is used; an empty result throws here.
            xdm.数字签名2 = caItems[0].数字签名;
            GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\CAInfo.xml"), CombineWorkDir("标书\\Stage1.xml"), xdm);

            // Same sequence for Stage2; Stage1.xml now exists at top level, so this structure pass
            // includes it.
            caItems = GIssuance.SecurityMult.Sign(CombineWorkDir("标书\\Stage2.zip"));
            ScanAndRunCompileToCreateStructure(xdm, list);
            xdm.数字签名2 = caItems[0].数字签名;
            GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\CAInfo.xml"), CombineWorkDir("标书\\Stage2.xml"), xdm);

            var filename_normal = Path.ChangeExtension(filename + "（未加密）", ServiceManager.Region.扩展名.未加密投标文件);

            // The unencrypted package is built from whatever sits at the top of 标书 now:
            // Project.xml, Structure.xml, both zips and both signature XMLs.
            GIssuance.Zip.BuildBidFile(CombineWorkDir("标书"), filename_normal, BidSort.Bid8);

            DataModel.Current.最后一次未加密标书文件路径 = filename_normal;

            // The signature-only Stage1.xml and Stage2.xml are dropped; the encryption steps below
            // write new ones that also carry the envelope data.
            GFileHelper.DirectoryDelete(CombineWorkDir("标书\\Stage1.xml"), 5);
            GFileHelper.DirectoryDelete(CombineWorkDir("标书\\Stage2.xml"), 5);

            pbar.SetPercent(60, "正在加密标书");
            // Stage1.zip is encrypted to Stage1.enc and the zip deleted, so only the encrypted
            // form is packaged. The CA type 手机盾 maps to 加密方式 2 and anything else to 1.
            var cs = GIssuance.SecurityMult.SignAndEncrypt(CombineWorkDir("标书\\Stage1.zip"), CombineWorkDir("标书\\Stage1.enc"));
            xdm.数字信封2 = cs[0].数字信封;
            xdm.数字签名2 = cs[0].数字签名;
            xdm.加密方式 = cs[0].CA类型 == "手机盾" ? "2" : "1";
            GFileHelper.FileDelete(CombineWorkDir("标书\\Stage1.zip"), 5);
            GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\CAInfo.xml"), CombineWorkDir("标书\\Stage1.xml"), xdm);
            // The previous Structure.xml is deleted so the rescan below does not list it as a
            // package file with a stale hash. The rescan then picks up Stage1.enc and the new
            // Stage1.xml.
            GFileHelper.FileDelete(CombineWorkDir("标书\\Structure.xml"), 5);
            //重新扫描文件列表
            ScanAndRunCompileToCreateStructure(xdm, list);

            // 标书加密处理防止客户端未修改加密信封为手机盾状态，导致开标时手机盾解密标书报错
            pbar.SetPercent(80, "正在加密标书");
            // Same encryption sequence for Stage2, ending with a rescan that lists Stage2.enc.
            cs = GIssuance.SecurityMult.SignAndEncrypt(CombineWorkDir("标书\\Stage2.zip"), CombineWorkDir("标书\\Stage2.enc"));
            xdm.数字信封2 = cs[0].数字信封;
            // Only the envelope comes from cs here; the signature and 加密方式 written into Stage2.xml
            // are taken from caItems, returned by the earlier Sign of Stage2.zip.
            xdm.数字签名2 = caItems[0].数字签名;
            xdm.加密方式 = caItems[0].CA类型 == "手机盾" ? "2" : "1";
            GFileHelper.FileDelete(CombineWorkDir("标书\\Stage2.zip"), 5);
            GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\CAInfo.xml"), CombineWorkDir("标书\\Stage2.xml"), xdm);
            GFileHelper.FileDelete(CombineWorkDir("标书\\Structure.xml"), 5);
            //重新扫描文件列表
            ScanAndRunCompileToCreateStructure(xdm, list);


            //定制开始=========================================
            var filename_cache = Path.ChangeExtension(filename + "temp", ServiceManager.Region.扩展名.投标文件);
            // The package is first written to filename_cache. It reaches filename_zip only after
            // the round trip below succeeds, so a failed verification leaves no final encrypted
            // file.
            var filename_zip = Path.ChangeExtension(filename + "（加密）", ServiceManager.Region.扩展名.投标文件);
            // 修改地区专属存储的单位代码（这个单位代码是生成时获取的）
            GIssuance.Zip.BuildBidFile(CombineWorkDir("标书"), filename_cache);
            // Written before verification, so the stored 单位代码 is kept even if the checks below
            // fail.
            DataModel.Current.WriteValue("OrganizationCode_单位代码组织机构代码", xdm.单位代码);
            try
            {
                // Verification works on the package as actually written: 标书 is cleared and the
                // temporary package unzipped back into it.
                pbar.SetPercent(90, "正在尝试解密验证标书");

                GFileHelper.DirectoryDelete(CombineWorkDir("标书"), 5);
                GIssuance.Zip.UnZip(filename_cache, CombineWorkDir("标书"));

                string all = Path.Combine(CombineWorkDir("标书"), "Structure.xml");
                string project = Path.Combine(CombineWorkDir("标书"), "Project.xml");
                string stage1_xml = Path.Combine(CombineWorkDir("标书"), "Stage1.xml");
                string stage1_enc = Path.Combine(CombineWorkDir("标书"), "Stage1.enc");
                string stage2_xml = Path.Combine(CombineWorkDir("标书"), "Stage2.xml");
                string stage2_enc = Path.Combine(CombineWorkDir("标书"), "Stage2.enc");

                // Each of these six top-level files must exist in the unpacked package or
                // generation fails, naming the missing file.
                if (!File.Exists(all)) throw new Exception("验证不通过[缺失 Structure.xml]");
                if (!File.Exists(project)) throw new Exception("验证不通过[缺失 Project.xml]");
                if (!File.Exists(stage1_xml)) throw new Exception("验证不通过[缺失 Stage1.xml]");
                if (!File.Exists(stage1_enc)) throw new Exception("验证不通过[缺失 Stage1.enc]");
                if (!File.Exists(stage2_xml)) throw new Exception("验证不通过[缺失 Stage2.xml]");
                if (!File.Exists(stage2_enc)) throw new Exception("验证不通过[缺失 Stage2.enc]");

                // Both stage XMLs must carry a non-empty 加密证书序列号.
                CheckKeyID(CombineWorkDir("标书\\Stage1.xml"));//检测当前的加密信息
                CheckKeyID(CombineWorkDir("标书\\Stage2.xml"));//检测当前的加密信息

                //解密一阶段
                var enveDoc1 = new XmlDocument();
                // The CAItem is rebuilt only from the attributes stored in Stage1.xml. Decrypting
                // and unzipping with it checks that the written envelope data can open Stage1.enc;
                // any exception from these calls fails verification.
                enveDoc1.Load(CombineWorkDir("标书\\Stage1.xml"));
                List<CAItem> cas1 = new List<CAItem>();
                cas1.Add(new CAItem
                {
                    数字信封 = enveDoc1.SelectSingleNode("CA信息/加密信封").ReadNodeAttribute("数字信封"),
                    CA类型 = enveDoc1.SelectSingleNode("CA信息/加密信封/信封项").ReadNodeAttribute("加密方式") == "2" ? "手机顿" : "CA锁",
                    加密证书序列号 = enveDoc1.SelectSingleNode("CA信息/加密信封/信封项").ReadNodeAttribute("加密证书序列号")
                });
                GIssuance.SecurityMult.Decrypt(CombineWorkDir("标书\\Stage1.enc"), CombineWorkDir("标书\\Stage1.zip"), cas1);
                GIssuance.Zip.UnZip(CombineWorkDir("标书\\Stage1.zip"), CombineWorkDir("标书\\Stage1"));
                //解密二阶段
                var enveDoc2 = new XmlDocument();
                // Same round trip for Stage2, again using only the data stored in Stage2.xml.
                enveDoc2.Load(CombineWorkDir("标书\\Stage2.xml"));
                List<CAItem> cas2 = new List<CAItem>();
                cas2.Add(new CAItem
                {
                    数字信封 = enveDoc2.SelectSingleNode("CA信息/加密信封").ReadNodeAttribute("数字信封"),
                    CA类型 = enveDoc2.SelectSingleNode("CA信息/加密信封/信封项").ReadNodeAttribute("加密方式") == "2" ? "手机顿" : "CA锁",
                    加密证书序列号 = enveDoc2.SelectSingleNode("CA信息/加密信封/信封项").ReadNodeAttribute("加密证书序列号")
                });
                GIssuance.SecurityMult.Decrypt(CombineWorkDir("标书\\Stage2.enc"), CombineWorkDir("标书\\Stage2.zip"), cas2);
                GIssuance.Zip.UnZip(CombineWorkDir("标书\\Stage2.zip"), CombineWorkDir("标书\\Stage2"));


                XmlDocument doc = new XmlDocument();
                doc.Load(CombineWorkDir("标书\\Structure.xml"));
                // Every 文件 entry's path is appended to 标书, so \Stage1\A.pdf is looked up as
                // 标书\Stage1\A.pdf in the work folder. This includes the stage files recorded
                // before zipping, which exist again only if decryption and unzip worked.
                foreach (XmlNode n in doc.SelectNodes("文件组成/文件"))
                {
                    if (!File.Exists(CombineWorkDir("标书" + n.ReadNodeAttribute("文件路径")))) throw new Exception("验证不通过[缺失 " + n.ReadNodeAttribute("文件名称") + "]");
                }

                GFileHelper.DirectoryDelete(CombineWorkDir("标书"), 5);
            }
            catch
            {
                // On any failure the temporary package and the work folder are removed and the
                // exception is rethrown, so Execute logs a failure. The unencrypted package
                // written earlier remains.
                GFileHelper.FileDelete(filename_cache, 5);
                GFileHelper.DirectoryDelete(CombineWorkDir("标书"), 5);
                throw;
            }
            //修改修改地区专属存储的单位代码（这里已经验证完成，复制过去）
            GFileHelper.FileCopy(filename_cache, filename_zip, 5);
            //删除缓存文件
            GFileHelper.FileDelete(filename_cache, 5);
            //定制结束=========================================
        }

        /// <summary>
        /// 执行生成投标文件（一信封）
        /// </summary>
        /// <param name="filename"></param>
        private void IssuanceBidForOneStage(string filename)
        {
            // The single-envelope builder follows the same order as the two-envelope one, but
            // every file goes to Stage1 and only one stage is signed and encrypted.
            GFileHelper.DirectoryDelete(CombineWorkDir("标书"), 5);
            var xdm = new DataInterfaceModel();
            xdm.投标文件列表.Clear();
            xdm.投标清单列表.Clear();

            pbar.SetPercent(20, "正在组织文件");
            int no = 0;
            foreach (var node in StructureModel.Current.编制文件)
            {
                if ((node as DocumentNode)?.OutFile == null)
                    continue;

                GFileHelper.FileCopy(
                    (node as DocumentNode).OutFile.OutFilePath(),
                    CombineWorkDir($"标书\\Stage1\\{node.Title}{Path.GetExtension((node as DocumentNode).OutFile.OutFilePath())}"), 5);

                // Unlike the two-envelope path, 评审阶段 is read from the node's tag.
                xdm.投标文件列表.Add(new TBFile()
                {
                    序号 = ++no,
                    名称 = node.Title,
                    是否暗标 = node.Tags.TagValue("是否暗标"),
                    类型 = node.Tags.TagValue("类型"),
                    评审阶段 = node.Tags.TagValue("评审阶段"),
                    路径 = $"\\Stage1\\{node.Title}{Path.GetExtension((node as DocumentNode).OutFile.OutFilePath())}"
                });
            }

            //添加已标价工程量清单
            if (ServiceManager.Region.专业标识 == "江苏盐城.农业农村.施工")
            {
                //拿清汇PDF格式附件
                foreach (var node in StructureModel.Current.编制文件)
                {
                    if (node.Title == "已标价工程量清单")
                    {
                        var d = node.FileSegment as PDF节点;
                        GFileHelper.FileCopy(
                            d.UserSourceFilePath(),
                            CombineWorkDir($"标书\\Stage1\\{DataModel.Current.标段编号}\\投标清单\\{node.Title}{Path.GetExtension(d.UserSourceFilePath())}"), 5);

                        // For this 专业标识 the priced bill is added with 序号 1. This list is not
                        // cleared afterwards, and the bill loop below restarts its own numbering
                        // at 1.
                        xdm.投标清单列表.Add(new TBFile()
                        {
                            序号 = 1,
                            名称 = node.Title,
                            类型 = "3",
                            路径 = $"\\Stage1\\{DataModel.Current.标段编号}\\投标清单\\{node.Title}{Path.GetExtension(d.UserSourceFilePath())}"
                        });
                    }
                }
            }

            // The general bill loop is skipped for any 专业标识 containing 江苏盐城.水利, and also when 编制清单
            // is empty.
            if (StructureModel.Current.编制清单.Count > 0 && !ServiceManager.Region.专业标识.Contains("江苏盐城.水利"))
            {
                no = 0;
                foreach (var node in StructureModel.Current.编制清单)
                {
                    if (node.FileSegment is 清单节点)
                    {
                        //清单JSON数据文件
                        no++;
                        var d = node.FileSegment as 清单节点;
                        GFileHelper.FileCopy(
                            d.UserSourceFilePath(),
                            CombineWorkDir($"标书\\Stage1\\{DataModel.Current.标段编号}\\投标清单\\{node.Title}{d.Extensions}"), 5);

                        xdm.投标清单列表.Add(new TBFile()
                        {
                            序号 = no,
                            名称 = node.Title,
                            类型 = "2",
                            路径 = $"\\Stage1\\{DataModel.Current.标段编号}\\投标清单\\{node.Title}{d.Extensions}"
                        });
                    }

                    if (node.OutFile == null)
                    {
                        continue;
                    }

                    //根据情况，额外添加PDF文件给投标清单
                    {
                        no++;
                        GFileHelper.FileCopy(
                            node.OutFile.OutFilePath(),
                            CombineWorkDir($"标书\\Stage1\\{DataModel.Current.标段编号}\\投标清单\\{node.Title}{Path.GetExtension(node.OutFile.OutFilePath())}"), 5);
                        xdm.投标清单列表.Add(new TBFile()
                        {
                            序号 = no,
                            名称 = node.Title,
                            类型 = "1",
                            路径 = $"\\Stage1\\{DataModel.Current.标段编号}\\投标清单\\{node.Title}{Path.GetExtension(node.OutFile.OutFilePath())}"
                        });
                    }
                }
            }


            #region 添加开标一览表
            // With one envelope every opening-summary item goes to 开标一览表, whatever its 评审阶段 tag.
            xdm.开标一览表.Clear();
            int no2 = 0;
            foreach (var item in StructureModel.Current.开标信息)
            {
                no2++;
                var valueStr = "";
                if (item.Tags.TagValue("明细类型") == "B01")
                {
                    valueStr = GetBZJName();
                }
                else if (item.Tags.TagValue("明细类型") == "B02")//"1"单项 "2"组合  "3"联合
                {
                    valueStr = "2";
                }
                else
                {
                    valueStr = DataModel.Current[item.Name];
                }
                xdm.开标一览表.Add(new TBInfo()
                {
                    Xh = no2.ToSafeString(),
                    Name = item.Tags.TagValue("明细名称"),
                    Value = valueStr,
                    Unit = item.Tags.TagValue("明细单位")
                });
            }
            #endregion 添加开标一览表

            #region 添加报价明细
            xdm.报价明细.Clear();
            foreach (var item in StructureModel.Current.报价信息)
            {
                xdm.报价明细.Add(new TBInfo()
                {
                    ID = item.Tags.TagValue("报价ID"),
                    Xh = item.Code,
                    Name = item.Name,
                    Value = DataModel.Current[item.Name]
                });
            }
            #endregion
            pbar.SetPercent(20, "正在生成数据文件");

            // Uses the 单信封 template; rendering and validation must happen before the scan so
            // 投标文件.xml and Project.xml are hashed into list.
            GIssuance.Xml.RunCompileAndValidate(CombineWorkDir("标书生成\\模板\\单信封.xml"), CombineWorkDir("标书\\Stage1\\投标文件.xml"), CombineWorkDir("标书生成\\投标文件.xsd"), xdm, null);
            GIssuance.Xml.RunCompileAndValidate(CombineWorkDir("标书生成\\模板\\Project.xml"), CombineWorkDir("标书\\Project.xml"), CombineWorkDir("标书生成\\Project.xsd"), xdm, null);

            var list = ScanAndCalcFilesInFolder(CombineWorkDir("标书"), SearchOption.AllDirectories);

            pbar.SetPercent(40, "正在生成标书");
            GIssuance.Zip.ZipFolder(CombineWorkDir("标书\\Stage1"), CombineWorkDir("标书\\Stage1.zip"));
            // Only one size is recorded, e.g. a 3.2 MB zip gives 4MB.
            UnEncryptFileSize = $"{Math.Ceiling(new FileInfo(CombineWorkDir("标书\\Stage1.zip")).Length / 1024.0 / 1024.0)}MB";
            GFileHelper.DirectoryDelete(CombineWorkDir("标书\\Stage1\\"), 5);

            //压缩得到Stage1.zip
            var caItems = GIssuance.SecurityMult.Sign(CombineWorkDir("标书\\Stage1.zip"));
            // The signature result is not stored in any file here. The unencrypted package built
            // next holds Project.xml, Structure.xml and Stage1.zip.
            ScanAndRunCompileToCreateStructure(xdm, list);

            var filename_normal = Path.ChangeExtension(filename + "（未加密）", ServiceManager.Region.扩展名.未加密投标文件);

            GIssuance.Zip.BuildBidFile(CombineWorkDir("标书"), filename_normal, BidSort.Bid8);

            DataModel.Current.最后一次未加密标书文件路径 = filename_normal;

            pbar.SetPercent(60, "正在加密标书");
            // Encrypts Stage1.zip, deletes the zip, writes Stage1.xml with envelope and signature,
            // and rescans so Structure.xml lists Stage1.enc.
            var cs = GIssuance.SecurityMult.SignAndEncrypt(CombineWorkDir("标书\\Stage1.zip"), CombineWorkDir("标书\\Stage1.enc"));
            xdm.数字信封2 = cs[0].数字信封;
            xdm.数字签名2 = cs[0].数字签名;
            xdm.加密方式 = cs[0].CA类型 == "手机盾" ? "2" : "1";
            GFileHelper.FileDelete(CombineWorkDir("标书\\Stage1.zip"), 5);
            GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\CAInfo.xml"), CombineWorkDir("标书\\Stage1.xml"), xdm);
            GFileHelper.FileDelete(CombineWorkDir("标书\\Structure.xml"), 5);
            //重新扫描文件列表
            ScanAndRunCompileToCreateStructure(xdm, list);

            //定制开始=========================================
            var filename_cache = Path.ChangeExtension(filename + "temp", ServiceManager.Region.扩展名.投标文件);
            var filename_zip = Path.ChangeExtension(filename + "（加密）", ServiceManager.Region.扩展名.投标文件);
            // 修改地区专属存储的单位代码（这个单位代码是生成时获取的）
            GIssuance.Zip.BuildBidFile(CombineWorkDir("标书"), filename_cache);
            // Stored before verification, so it is kept even when verification fails.
            DataModel.Current.WriteValue("OrganizationCode_单位代码组织机构代码", xdm.单位代码);
            try
            {
                // Same round trip as the two-envelope builder, limited to Stage1: required files,
                // key serial, decrypt, unzip and the structure file check.
                GFileHelper.DirectoryDelete(CombineWorkDir("标书"), 5);
                GIssuance.Zip.UnZip(filename_cache, CombineWorkDir("标书"));

                string all = Path.Combine(CombineWorkDir("标书"), "Structure.xml");
                string project = Path.Combine(CombineWorkDir("标书"), "Project.xml");
                string stage1_xml = Path.Combine(CombineWorkDir("标书"), "Stage1.xml");
                string stage1_enc = Path.Combine(CombineWorkDir("标书"), "Stage1.enc");

                if (!File.Exists(all)) throw new Exception("验证不通过[缺失 Structure.xml]");
                if (!File.Exists(project)) throw new Exception("验证不通过[缺失 Project.xml]");
                if (!File.Exists(stage1_xml)) throw new Exception("验证不通过[缺失 Stage1.xml]");
                if (!File.Exists(stage1_enc)) throw new Exception("验证不通过[缺失 Stage1.enc]");

                XmlDocument doc1 = new XmlDocument();
                doc1.Load(CombineWorkDir("标书\\Stage1.xml"));

                CheckKeyID(CombineWorkDir("标书\\Stage1.xml"));//检测当前的加密信息

                List<CAItem> cas1 = new List<CAItem>();
                cas1.Add(new CAItem
                {
                    数字信封 = doc1.SelectSingleNode("CA信息/加密信封").ReadNodeAttribute("数字信封"),
                    CA类型 = doc1.SelectSingleNode("CA信息/加密信封/信封项").ReadNodeAttribute("加密方式") == "2" ? "手机顿" : "CA锁",
                    加密证书序列号 = doc1.SelectSingleNode("CA信息/加密信封/信封项").ReadNodeAttribute("加密证书序列号")
                });
                GIssuance.SecurityMult.Decrypt(CombineWorkDir("标书\\Stage1.enc"), CombineWorkDir("标书\\Stage1.zip"), cas1);
                GIssuance.Zip.UnZip(CombineWorkDir("标书\\Stage1.zip"), CombineWorkDir("标书\\Stage1"));

                XmlDocument doc2 = new XmlDocument();
                doc2.Load(CombineWorkDir("标书\\Structure.xml"));
                foreach (XmlNode n in doc2.SelectNodes("文件组成/文件"))
                {
                    if (!File.Exists(CombineWorkDir("标书" + n.ReadNodeAttribute("文件路径")))) throw new Exception("验证不通过[缺失 " + n.ReadNodeAttribute("文件名称") + "]");
                }

                GFileHelper.DirectoryDelete(CombineWorkDir("标书"), 5);
            }
            catch
            {
                GFileHelper.FileDelete(filename_cache, 5);
                GFileHelper.DirectoryDelete(CombineWorkDir("标书"), 5);
                throw;
            }
            //修改修改地区专属存储的单位代码（这里已经验证完成，复制过去）
            GFileHelper.FileCopy(filename_cache, filename_zip, 5);
            //删除缓存文件
            GFileHelper.FileDelete(filename_cache, 5);
            //定制结束=========================================
        }

        /// <summary>
        /// Static, so every instance shares it. Export_PDFFiles sets it for one export and clears
        /// it in finally. While it is empty, CombineUnZipDir creates a fresh GUID folder under the
        /// system temp path.
        /// </summary>
        private static string TempUnZipPath = "";

        /// <summary>
        /// Structure.xml is always the pre-zip snapshot in list plus whatever new files now sit at
        /// the top of 标书. With list holding \Project.xml and \Stage1\A.pdf, a top scan finding
        /// \Project.xml and \Stage1.zip adds only \Stage1.zip.
        /// </summary>
        private static void ScanAndRunCompileToCreateStructure(DataInterfaceModel xdm, List<MFile> list)
        {
            //都是相对路径
            var up = ScanAndCalcFilesInFolder(CombineWorkDir("标书"), SearchOption.TopDirectoryOnly);
            up.RemoveAll(p => list.Contains(o => o.文件路径 == p.文件路径));

            // A new list is built so the shared snapshot is never extended; each later call starts
            // again from the same pre-zip entries.
            xdm.文件组成列表 = new List<MFile>(list);
            xdm.文件组成列表.AddRange(up);
            GIssuance.Xml.RunCompileAndValidate(CombineWorkDir("标书生成\\模板\\Structure.xml"), CombineWorkDir("标书\\Structure.xml"), CombineWorkDir("标书生成\\Structure.xsd"), xdm);
        }

        /// <summary>
        /// 文件签名并返回列表
        /// </summary>
        /// <param name="path"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        private static List<MFile> ScanAndCalcFilesInFolder(string path, SearchOption option)
        {
            var list = new List<MFile>();
            // Lists files with their MD5, skipping repeated relative paths. 投标文件.xml entries are
            // tagged with 标识 7.
            var files = Directory.GetFiles(path, "*.*", option);
            foreach (var file in files)
            {
                // Removing the root string leaves a path with a leading backslash when path has no
                // trailing separator: …\标书\Stage1\A.pdf becomes \Stage1\A.pdf.
                var curpath = file.Replace(path, "");
                //重复文件直接略过
                if (list.Contains(p => p.文件路径 == curpath))
                {
                    continue;
                }

                if ("投标文件.xml" != Path.GetFileName(file))
                {
                    list.Add(new MFile
                    {
                        名称 = Path.GetFileName(file),
                        文件路径 = curpath,
                        MD5 = SecurityHelper.MD5FileHash(file)
                    });
                }
                else
                {
                    list.Add(new MFile
                    {
                        标识 = "7",
                        名称 = Path.GetFileName(file),
                        文件路径 = curpath,
                        MD5 = SecurityHelper.MD5FileHash(file)
                    });
                }

            }

            return list;
        }

        /// <summary>
        /// Returns the file's SHA-1 as uppercase hex without separators.
        /// </summary>
        private static string GetFileHash(string path)
        {
            System.Security.Cryptography.SHA1 sh = System.Security.Cryptography.SHA1.Create();
            FileStream fileStream = new FileStream(path, FileMode.Open);
            byte[] fileByte = sh.ComputeHash(fileStream);
            fileStream.Close();
            return BitConverter.ToString(fileByte).Replace("-", "");
        }

        /// <summary>
        /// Same SHA-1 hex form as GetFileHash. Any exception, such as a missing or locked file,
        /// yields an empty string instead of propagating.
        /// </summary>
        public static string getSHA1FromFile(string pathName)
        {
            string sha1_str = string.Empty;
            try
            {
                FileStream fs = new FileStream(pathName, FileMode.Open);
                System.Security.Cryptography.SHA1 sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
                byte[] sha1_hash = sha1.ComputeHash(fs);
                fs.Close();

                System.Text.StringBuilder s = new System.Text.StringBuilder();
                for (int i = 0; i < sha1_hash.Length; i++)
                {
                    s.Append(sha1_hash[i].ToString("X2"));
                }

                sha1_str = s.ToString();
            }
            catch (Exception ex)
            {
                sha1_str = string.Empty;
            }
            return sha1_str;
        }

        /// <summary>
        /// Every package path is relative to the current solution's WorkDir, so both builders and
        /// verification read and write the same folder.
        /// </summary>
        private static string CombineWorkDir(string value)
        {
            return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, value);
        }

        /// <summary>
        /// Uses TempUnZipPath when it is set; otherwise it sets it once to a new GUID folder under
        /// the system temp path and keeps it until something clears it.
        /// </summary>
        private static string CombineUnZipDir(string value)
        {
            if(string.IsNullOrEmpty(TempUnZipPath))
                TempUnZipPath = Path.Combine(Path.GetTempPath(), "GEBUNZIP", Guid.NewGuid().ToString());
            return Path.Combine(TempUnZipPath, value);
        }
        #endregion

        #region  ====导出PDF文件====
        /// <summary>
        /// 选择生成PDF文件保存路径
        /// </summary>
        public override void ExportPDFFiles(string path, string name)
        {
            Export_PDFFiles(path, name);
        }
        #endregion

        /// <summary>
        /// 获取报价一览表中的保证金类型
        /// </summary>
        /// <returns></returns>
        private static string GetBZJName()
        {
            // Maps 保证金类型 to the code used in the opening summary. Any unlisted value, including
            // null, falls to the default 9, the same code as 免交（信用报告、其他）.
            var value = "";
            switch (DataModel.Current.保证金类型)
            {
                case "现金":
                    value = "1";
                    break;
                case "银行保函":
                    value = "2";
                    break;
                case "担保保函（保单）":
                    value = "3";
                    break;
                case "电汇":
                    value = "4";
                    break;
                case "投标保证金信用承诺函":
                    value = "7";
                    break;
                case "免交（信用报告、其他）":
                    value = "9";
                    break;
                case "保险保函（保单）":
                    value = "10";
                    break;
                default:
                    value = "9";
                    break;
            }
            return value;
        }
        /// <summary>
        /// 导出PDF
        /// </summary>
        /// <param name="path"></param>
        public void Export_PDFFiles(string path, string fileName)
        {
            // Errors are logged and shown, not rethrown, and TempUnZipPath is cleared on every
            // path.
            try
            {
                pbar.SetPercent(5d, "正在准备导出PDF文件");

                // Setting the shared TempUnZipPath makes every CombineUnZipDir call below write
                // under path\fileName.
                TempUnZipPath = Path.Combine(path, fileName);
                // 因为参数传入投标书(解密、解压)过程实际上取决与当前账号的权限，因此不能保证每次输出文件的名称都是固定的
                GFileHelper.DirectoryDelete(Path.Combine(TempUnZipPath, "投标文件按章节导出"), 5);//先删除

                pbar.SetPercent(15, "正在按章节导出PDF文件");
                // The explicit DocumentNode loop type casts each element, so a node of another
                // type throws and ends the export. 技术标节点 files are named by DocumentID with
                // Catalog removed; all other nodes use Title.
                foreach (DocumentNode node in StructureModel.Current.编制文件)
                {
                    if (node.OutFile == null) continue;
                    if (node.FileSegment is 技术标节点)
                    {
                        GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineUnZipDir($@"投标文件按章节导出\{node.OutFile.DocumentID.Replace(node.Catalog, "")}{Path.GetExtension(node.OutFile.OutFilePath())}"), 5);
                    }
                    else if (node.FileSegment is 其他材料节点)
                    {
                        GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineUnZipDir($@"投标文件按章节导出\{node.Title}{Path.GetExtension(node.OutFile.OutFilePath())}"), 5);
                    }
                    else
                        GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineUnZipDir($@"投标文件按章节导出\{node.Title}{Path.GetExtension(node.OutFile.OutFilePath())}"), 5);
                }
                // Bill nodes with output are copied into the same chapter folder, named by Title.
                foreach (DocumentNode node in StructureModel.Current.编制清单)
                {
                    if (node.OutFile != null)
                        GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineUnZipDir($@"投标文件按章节导出\{node.Title}{Path.GetExtension(node.OutFile.OutFilePath())}"), 5);
                }

                pbar.SetPercent(70, "正在下载企业库扫描件生成PDF中");
                // The combined printable PDF is written beside the chapter folder, then the folder
                // is opened.
                MergPDF(TempUnZipPath, fileName);

                System.Diagnostics.Process.Start(TempUnZipPath);//打开文件目录
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导出失败", ex);
            }
            finally
            {
                TempUnZipPath = string.Empty;
            }
        }

        /// <summary>
        /// 合并PDF文件
        /// </summary>
        /// <param name="outPutPath"></param>
        /// <param name="FileName"></param>
        private static void MergPDF(string outPutPath, string FileName)
        {
            // Builds the bookmark tree from 签章文件. A node without a parent becomes a root, and a
            // child attaches only if its parent's Catalog was already added. A child seen before
            // its parent ends up in neither place, and a repeated Catalog makes Dictionary.Add
            // throw.
            List<Outline> ols = new List<Outline>();
            Dictionary<string, Outline> dic_ls = new Dictionary<string, Outline>();

            //bookmark
            foreach (SignatureNode node in StructureModel.Current.签章文件)
            {
                var ol = new Outline()
                {
                    title = node.Title,
                };
                SignatureNode parent = StructureModel.Current.签章文件.FindParent<SignatureNode>(node);
                if (parent == null) ols.Add(ol);
                if (parent != null && dic_ls.ContainsKey(parent.Catalog))
                {
                    ol.Parent = dic_ls[parent.Catalog];
                    if (ol.Parent.items == null) ol.Parent.items = new List<Outline>();
                    ol.Parent.items.Add(ol);
                }
                // The target is set only when the node has an output file; otherwise it stays
                // unset.
                if (node.OutFile != null) ol.target = node.OutFile.OutFilePath();

                dic_ls.Add(node.Catalog, ol);
            }

            //合并
            string bodyPdfPath = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
            // The same temp folder that GetNoteImgFileByName downloads into, so it is created here
            // first and removed after merging.
            string tempPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");
            GFileHelper.DirectoryCreate(tempPath, 5);
            // Scans are requested only when 企业 has entries. The 扫描件打印 bookmark is added only if at
            // least one chapter outline came back.
            if (G7BRIRALIN.企业.Count > 0)
            {
                var NoteImgFiles = new Outline()
                {
                    title = "扫描件打印",
                    items = new List<Outline>()
                };

                var list = GetNoteImgFileByName();
                if (list != null && list.Count > 0) NoteImgFiles.items.AddRange(list);
                if (NoteImgFiles.items.Count > 0) ols.Add(NoteImgFiles);
            }
            var targetPdfPath = Path.Combine(outPutPath, FileName + "_投标文件（打印用）.pdf");
            PDFHelper.MergePdfFilesInsertFileName(bodyPdfPath, targetPdfPath, ols, false);

            //删除临时目录
            Task.Run(() =>
            {
                try
                {
                    // Runs in the background after the merge; a failed delete is only logged.
                    GFileHelper.DirectoryDelete(tempPath, 5);
                }
                catch (Exception ex)
                {
                    ServiceManager.LogError("下载企业库附件，删除文件失败：", ex);
                }
            });
        }

        /// <summary>
        /// 从服务器上打包好的企业库扫描件，然后添加到当前章节的PDF文件中
        /// </summary>
        private static List<Outline> GetNoteImgFileByName()
        {
            // Any failure is passed on to MergPDF and from there to Export_PDFFiles, which shows
            // it.
            List<Outline> ols = new List<Outline>();
            try
            {
                string gebPdfPath = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
                string FileName = string.Empty;
                int FileLenth = 0;

                BRIRALINWebServiceAdapter.InitBRIRALINWebService();

                BRIRALIN_FJInfo BRIRALINInfo = BRIRALINWebServiceAdapter.GetBRIRALINFileIds();
                string dirPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");
                //获取hyzipFileID
                if (!string.IsNullOrEmpty(BRIRALINInfo.AllImgFileIDs))
                {
                    // The reply is split on ★ into a file name and a length: X★1024 gives FileName
                    // X and FileLenth 1024. A reply without ★ throws, and a non-numeric length
                    // makes Convert.ToInt32 throw.
                    string[] arrayResult = BRIRALINWebServiceAdapter.GetHyScanFileOnServer(BRIRALINInfo.AllImgFileIDs).Split('★');
                    if (arrayResult.Length > 1)
                    {
                        FileName = arrayResult[0];
                        FileLenth = Convert.ToInt32(arrayResult[1]);
                    }
                    else
                    {
                        throw new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！");
                    }

                    //下载hyzip
                    string zipFileRand = GuidHelper.GetGuidN();
                    // The archive is saved under a random name and unzipped into dirPath. Images
                    // are later searched in dirPath\FileName, so if the zip has no folder of that
                    // name, GetFiles throws.
                    string zipFileNameTemp = zipFileRand + ".zip";
                    string zipPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN", zipFileNameTemp);//存放的路径
                    BRIRALINWebServiceAdapter.getImgPDFs(FileName, FileLenth, zipPath);
                    ZipHelper.UnZipFile(zipPath, dirPath);

                    Task.Run(() =>
                    {
                        try
                        {
                            // The server is told in the background that the download finished;
                            // failures are only logged.
                            BRIRALINWebServiceAdapter.HyScanFileDownFinish(FileName);
                        }
                        catch (Exception ex)
                        {
                            ServiceManager.LogError("下载企业库附件，删除新点诚信库网络服务器文件失败：", ex);
                        }
                    });

                    //处理扫描中图片
                    foreach (KeyValuePair<string, string> entry in BRIRALINInfo.EachChapterNameAndImgFileID)
                    {
                        string key = entry.Key;
                        // Each chapter value is a comma-separated list of file IDs; the trailing
                        // comma is trimmed and chapters with no IDs are skipped.
                        string value = entry.Value.TrimEnd(',');
                        if (!string.IsNullOrEmpty(value))
                        {
                            List<Outline> ImgOutLines = new List<Outline>();
                            foreach (string imgFileID in value.Split(','))
                            {
                                string path = Path.Combine(dirPath, FileName);
                                DirectoryInfo Dir = new DirectoryInfo(path);
                                // If several files share the ID, the last one found wins. If none
                                // is found, sourceName stays empty and nothing is converted.
                                FileInfo[] files = Dir.GetFiles(imgFileID + ".*");
                                string sourceName = string.Empty;
                                foreach (FileInfo Foundfile in files)
                                {
                                    sourceName = Foundfile.FullName;
                                }
                                string iamgeSaveName = Path.Combine(dirPath, FileName, imgFileID + ".pdf");//把原来绝对路径中的图片替换转换为PDF文件
                                // Word files are converted and images are inserted into a new PDF.
                                // A source that is already imgFileID.pdf is not converted, but
                                // iamgeSaveName points at it, so it is still used.
                                if (GFileHelper.IsDocName(sourceName) || GFileHelper.IsDocxName(sourceName))
                                {
                                    //Word转PDF
                                    WordHelper.WordSaveToPDF(sourceName, iamgeSaveName, true);
                                }
                                else if (GFileHelper.IsImageName(sourceName))
                                {
                                    //图片转PDF
                                    PDFHelperOfIText7.InsertImgToPdf(sourceName, iamgeSaveName);//插入图片生成特殊命名的Pdf文件
                                }
                                // One bookmark per file ID; the target is empty when no PDF exists
                                // at the expected path.
                                Outline item = new Outline()
                                {
                                    title = imgFileID,
                                    target = File.Exists(iamgeSaveName) ? iamgeSaveName : "",
                                };
                                ImgOutLines.Add(item);
                            }
                            //不直接合成改文件名称的文件是为了防止，原有txt文本文件PDF、图片PDF、Word转换PDF文件影响到编制路径下文件
                            string generatePdfPath = Path.Combine(dirPath, GuidHelper.GetGuidN() + ".pdf");//新生成Pdf的路径
                            PDFHelper.MergePdfFilesInsertFileName(gebPdfPath, generatePdfPath, ImgOutLines, false, false, false);//扫描件不需要做页眉页脚
                            // Each chapter becomes one outline entry pointing to its merged PDF,
                            // titled with the chapter key.
                            ols.Add(new Outline { title = key, target = generatePdfPath });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ols;
        }
        /// <summary>
        /// Loads a stage XML and throws the CA-lock message when the first 信封项 has an empty
        /// 加密证书序列号.
        /// </summary>
        private static void CheckKeyID(string file)
        {
            XmlDocument docStruct = new XmlDocument();
            docStruct.Load(file);
            XmlNode modeNode = docStruct.SelectSingleNode("CA信息/加密信封/信封项");
            string keyID = modeNode.ReadAttribute("加密证书序列号");
            if (string.IsNullOrEmpty(keyID))
                throw new Exception("生成文件失败，未获取到CA锁号，请重新安装CA驱动后重试或联系工作人员！");
        }
    }
}
