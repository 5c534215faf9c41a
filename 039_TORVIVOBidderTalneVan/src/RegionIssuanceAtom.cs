/*
 * Builds the bidder's bid package in the solution's work folder, and can also export chapter files
 * for printing. Execute checks seals and the CA lock, then picks the two-envelope or one-envelope
 * path from DModel.Current.是否双信封开标. Each path does the same steps: copy the prepared files into
 * 标书, fill a DataInterfaceModel, compile XML data files from templates, then zip, sign and encrypt
 * the stage packages and write the CAInfo and Structure XML. It then builds the shell file and
 * unzips and decrypts it again to verify it before giving it its final name. Every path is
 * resolved through CombineWorkDir, so the 标书 subfolder is shared state between steps, and each
 * path clears it before it starts.
 */
using TORVIVO.Common.EvvaTia;
using TORVIVO.Bidder.PelbeNo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using TORVIVO.ComnBidderV5;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.TalneVan
{
    /// <summary>
    /// Overrides Execute and ExportPDFFiles of IssuanceAtom, and reports progress through the
    /// inherited pbar.
    /// </summary>
    public class RegionIssuanceAtom : IssuanceAtom
    {
        //解密后的文件大小（针对投标文件较大，超过500M）
        public String UnEncryptFileSize { get; set; }
        #region ElectronicBidding
        /// <summary>
        /// Runs the pre-checks, then one generation path, then logs the result size. Exceptions are
        /// logged and shown, not rethrown. The finally block calls CompleteOperate on the security
        /// service even when the user declines the overwrite question, because a return inside try
        /// still runs finally.
        /// </summary>
        public override void Execute(XmlNode xml)
        {
            try
            {
                // This base path (BuildFilePath plus BuildFileName) is passed to both paths as
                // filename, and they append suffixes such as "（未加密）" and "（加密）" to it.
                // Directory.Exists is true only for a folder, so an existing file at this path
                // does not trigger the question.
                string path = Path.Combine(DModel.Current.BuildFilePath, DModel.Current.BuildFileName);
                if (Directory.Exists(path))
                {
                    if (!GMessageHelper.Question("该路径已存在同名文件夹，确定覆盖吗？"))
                        return;
                }
                pbar.SetPercent(10);
                pbar.SetPercent(15, "正在检查签章");
                #region 检查CA签章

                // In debug mode the seal check is skipped. Otherwise every 签章文件 item that has an
                // OutFile marked IsNeedSignature must have at least one seal, and the first item
                // without one aborts with its title.
                if (!ServiceManager.IsDebug)
                {
                    foreach (var item in GModel.Current.签章文件)
                    {
                        if (item.OutFile != null)
                        {
                            if (item.OutFile.IsNeedSignature)
                            {
                                if (GSignature.GetSealCount(item.OutFile.OutFilePath()) <= 0)
                                {
                                    throw new Exception(string.Format("{0} 没有签章或者签章后没有保存", item.Title));
                                }
                            }
                        }
                    }
                }

                #endregion

                pbar.SetPercent(20, "正在检查CA锁");
                #region 检查当前CA锁能否解密投标文件
                if (!ServiceManager.IsDebug)
                {
                    // An empty lock name is reported first with its own message. After that the
                    // name must equal 投标人 exactly, character for character.
                    string 当前锁号 = GIssuance.Security.Service.GetCAName();
                    if (String.IsNullOrEmpty(当前锁号))
                        throw new Exception("未能读取CA锁中的单位名称，请插入正确的CA锁！");
                    if (当前锁号 != DModel.Current.投标人)
                        throw new Exception(string.Format("文件的投标单位名称【{0}】与当前锁【{1}】不一致，请调整后再生成！", DModel.Current.投标人, 当前锁号));
                }
                #endregion


                DateTime now = System.DateTime.Now;

                if (DModel.Current.是否双信封开标)
                {
                    IssuanceBidForTwoStage(path);
                }
                else
                {
                    IssuanceBidForOneEnvelope(path);
                }

                Dictionary<string, string> args = new Dictionary<string, string>();
                // 最后一次标书位置 is set by each generation path to the final encrypted file.
                // Math.Ceiling rounds the size up to whole megabytes: for example, 1,572,864 bytes
                // is 1.5 MB and is logged as "2 MB".
                FileInfo fileInfo = new FileInfo(DModel.Current.最后一次标书位置);
                if (fileInfo != null)
                {
                    args.Add("文件大小", string.Format("{0} MB", Math.Ceiling(fileInfo.Length / 1024.0 / 1024.0)));
                }

                ServiceManager.DaldarenLogFrameworkAction(FnSort.解决方案体工程管理_制作投标文件, args);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
            finally
            {
                GIssuance.SecurityService<ISecurityEx>().CompleteOperate();
            }
        }



        //双信封开标投标文件生成逻辑
        //1、将所有文件拷贝到目标路径下
        //2、引用配置文件生成“数据交换接口”
        //3、遍历全部文件生成“投标文件结构组成”
        //4、将1、2、3中的内容全部压缩
        //5、签名并加密
        //6、生成壳文件
        private void IssuanceBidForTwoStage(string filename)
        {
            // Clears the work folder first, so files from an earlier run are neither packed nor
            // picked up by the folder scans that build Structure.xml.
            GFileHelper.DirectoryDelete(CombineWorkDir("标书"));
            DataInterfaceModel xdm = new DataInterfaceModel();
            xdm.投标文件列表.Clear();
            xdm.二信封投标文件列表.Clear();
            xdm.投标清单列表.Clear();


            pbar.SetPercent(20, "正在组织文件");
            #region 将投标文件拷贝至目标路径
            // i and ii number the stage-1 and stage-2 files separately, so each list's 序号 starts
            // at 1.
            int i = 0;
            int ii = 0;
            foreach (var item in GModel.Current.编制文件)
            {
                if (item.OutFile != null)
                {
                    // The Catalog prefix decides the envelope. For example, "1.3" goes to Stage1
                    // and 投标文件列表, "2.1" goes to Stage2 and 二信封投标文件列表, and "3.1" is neither copied
                    // nor listed.
                    if (item.Catalog.StartsWith("1."))
                    {
                        i++;
                        // The copied file is named Title plus the source file's extension. The
                        // recorded 路径 is relative to 标书 and starts with a backslash, which is the
                        // same form ScanAndCalcFilesInFolder produces and the verification loop
                        // appends to "标书".
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\Stage1\{0}{1}", item.Title, Path.GetExtension(item.OutFile.OutFilePath()))));
                        xdm.投标文件列表.Add(new TBFile()
                        {
                            序号 = i,
                            名称 = item.Title,
                            是否暗标 = item.Tags.TagValue("是否暗标"),
                            类型 = item.Tags.TagValue("类型"),
                            评审阶段 = "1",  //评审阶段（1、表示第一评审阶段开启；2、表示第二评审阶段开启）
                            路径 = string.Format(@"\Stage1\{0}{1}", item.Title, Path.GetExtension(item.OutFile.OutFilePath()))
                        });
                    }
                    else if (item.Catalog.StartsWith("2."))
                    {
                        ii++;
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\Stage2\{0}{1}", item.Title, Path.GetExtension(item.OutFile.OutFilePath()))));
                        xdm.二信封投标文件列表.Add(new TBFile()
                        {
                            序号 = ii,
                            名称 = item.Title,
                            是否暗标 = item.Tags.TagValue("是否暗标"),
                            类型 = item.Tags.TagValue("类型"),
                            评审阶段 = "2",  //评审阶段（1、表示第一评审阶段开启；2、表示第二评审阶段开启）
                            路径 = string.Format(@"\Stage2\{0}{1}", item.Title, Path.GetExtension(item.OutFile.OutFilePath()))
                        });
                    }
                }
            }
            //2.将投标清单拷贝至目标路径
            if (GModel.Current.编制清单.Count > 0)
            {
                // One counter serves both branches below. An item that has a 清单节点 segment and also
                // an OutFile gets two consecutive 序号 values, for example 1 and 2.
                i = 0;
                foreach (var item in GModel.Current.编制清单)
                {
                    if (item.FileSegment is 清单节点)
                    {
                        i++;
                        var dir = item.FileSegment as 清单节点;
                        // List source files take their extension from dir.Extensions and go under
                        // Stage2\<标段编号>\投标清单.
                        GFileHelper.FileCopy(dir.UserSourceFilePath(), CombineWorkDir(string.Format(@"标书\Stage2\{0}\投标清单\{1}{2}", DModel.Current.标段编号, item.Title, dir.Extensions)));
                        xdm.投标清单列表.Add(new TBFile() { 序号 = i, 名称 = item.Title, 类型 = item.Tags.TagValue("类型"), 路径 = string.Format(@"\Stage2\{0}\投标清单\{1}{2}", DModel.Current.标段编号, item.Title, dir.Extensions) });
                    }
                    if (item.OutFile != null)
                    {
                        i++;
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\Stage2\{0}\投标清单\{1}{2}", DModel.Current.标段编号, item.Title, Path.GetExtension(item.OutFile.OutFilePath()))));
                        // Output files of list items are always recorded with 类型 "1", not with a
                        // tag value.
                        xdm.投标清单列表.Add(new TBFile() { 序号 = i, 名称 = item.Title, 类型 = "1", 路径 = string.Format(@"\Stage2\{0}\投标清单\{1}{2}", DModel.Current.标段编号, item.Title, Path.GetExtension(item.OutFile.OutFilePath())) });
                    }
                }
            }

            #endregion
            // 当前模板生成时的专用数据缓存（适用于模板根节点下定义单值项与列表循环的格式）
            xdm.开标一览表.Clear();
            i = 0;//开标增序号
            ii = 0;//报价序号
            foreach (var item in GModel.Current.开标信息)
            {
                string t = "";
                // Items whose 评审阶段 tag is "1" go to 开标一览表. Every other item, including one without
                // the tag, goes to 二信封开标一览表, and each table is numbered by its own counter.
                if (item.Tags.TagValue("评审阶段") == "1")
                {
                    i++;

                    // The value is chosen by 明细类型: B01 takes the code from GetBZJName, B02 takes
                    // the fixed "2", and anything else takes the DModel.Current value stored under
                    // item.Name.
                    if (item.Tags.TagValue("明细类型") == "B01")
                    {
                        t = GetBZJName();
                    }
                    else if (item.Tags.TagValue("明细类型") == "B02")
                    {
                        t = "2";
                    }
                    else
                    {
                        t = DModel.Current[item.Name];
                    }

                    xdm.开标一览表.Add(new TBInfo() { Xh = i.ToSafeString(), Name = item.Tags.TagValue("明细名称"), Value = t,Unit= item.Tags.TagValue("明细单位")});
                }
                else
                {
                    ii++;
                    string str = "";
                    if (item.Tags.TagValue("明细类型") == "B01")
                    {
                        str = GetBZJName();
                    }
                    else if (item.Tags.TagValue("明细类型") == "B02")
                    {
                        str = "2";
                    }
                    else
                    {
                        str = DModel.Current[item.Name];
                    }

                    xdm.二信封开标一览表.Add(new TBInfo() { Xh = ii.ToSafeString(), Name = item.Tags.TagValue("明细名称"), Value = str, Unit = item.Tags.TagValue("明细单位") }); ;
                }
            }
            xdm.报价明细.Clear();
            foreach (var item in GModel.Current.报价信息)
            {
                // Unlike the tables above, 报价明细 uses item.Code as its Xh rather than a running
                // counter.
                xdm.报价明细.Add(new TBInfo() { ID = item.Tags.TagValue("报价ID"), Xh = item.Code, Name = item.Name, Value = DModel.Current[item.Name] });
            }

            #region 智能评审数据
            DModel.Current.WriteValue("智能评审数据_信封1_投标人名称", DModel.Current.投标人);
            List<Dictionary<string, string>> 报价列表 = new List<Dictionary<string, string>>();
            // Rewrites the stored list only when it already holds at least one entry. The key set
            // of its first entry serves as a template.
            List<Dictionary<string, string>> 原报价列表 = DModel.Current.ReadListValue("智能评审数据_信封2_投标报价", "[]");
            if (原报价列表.Count != 0)
            {
                // For each 报价信息 item, one dictionary is built with the template's keys. Each value
                // comes from the item's tag of the same name, or from the DModel value under
                // item.Name when that tag is null. For example, template keys K1 and K2 with two
                // items give two dictionaries, each holding K1 and K2.
                Dictionary<string, string> 报价模板 = DModel.Current.ReadListValue("智能评审数据_信封2_投标报价", "[]")[0];
                foreach (var item in GModel.Current.报价信息)
                {
                    报价列表.Add(new Dictionary<string, string>());
                    foreach (string key in 报价模板.Keys)
                    {
                        报价列表.Last().Add(key, item.Tags.TagValue(key) ?? DModel.Current.ReadValue(item.Name, ""));
                    }
                }
                DModel.Current.WriteListValue("智能评审数据_信封2_投标报价", 报价列表);
            }
            #endregion

            #region 生成数据文件
            pbar.SetPercent(30, "正在生成数据文件");
            // The two 投标文件.xml files are written inside the stage folders, so they are zipped with
            // them. Project.xml stays at the top of 标书. Each file is checked against its XSD.
            GIssuance.Xml.RunCompileAndValidate(CombineWorkDir(@"标书生成\模板\一信封.xml"), CombineWorkDir(@"标书\Stage1\投标文件.xml"), CombineWorkDir(@"标书生成\投标文件.xsd"), xdm);
            GIssuance.Xml.RunCompileAndValidate(CombineWorkDir(@"标书生成\模板\二信封.xml"), CombineWorkDir(@"标书\Stage2\投标文件.xml"), CombineWorkDir(@"标书生成\投标文件.xsd"), xdm);
            GIssuance.Xml.RunCompileAndValidate(CombineWorkDir(@"标书生成\模板\Project.xml"), CombineWorkDir(@"标书\Project.xml"), CombineWorkDir(@"标书生成\Project.xsd"), xdm);
            // Scans all subfolders before zipping. 文件组成 therefore lists every file inside Stage1
            // and Stage2 with its MD5, and verification later requires each of these files to
            // exist after decryption.
            List<MFile> 文件组成 = ScanAndCalcFilesInFolder(CombineWorkDir("标书"), SearchOption.AllDirectories);
            #endregion

            #region 生成标书文件
            pbar.SetPercent(40, "正在生成标书");
            // Each stage folder is zipped, its size recorded and the folder deleted. Sizes are
            // rounded up to whole MB, giving for example "（第一信封：3MB；第二信封：1MB）".
            GIssuance.Zip.ZipFolder(CombineWorkDir(@"标书\Stage1"), CombineWorkDir(@"标书\Stage1.zip"));
            this.UnEncryptFileSize = string.Format("（第一信封：{0}MB；", Math.Ceiling(new FileInfo(CombineWorkDir(@"标书\Stage1.zip")).Length / 1024.0 / 1024.0));
            GFileHelper.DirectoryDelete(CombineWorkDir(@"标书\Stage1\"));
            GIssuance.Zip.ZipFolder(CombineWorkDir(@"标书\Stage2"), CombineWorkDir(@"标书\Stage2.zip"));
            this.UnEncryptFileSize += string.Format("第二信封：{0}MB）", Math.Ceiling(new FileInfo(CombineWorkDir(@"标书\Stage2.zip")).Length / 1024.0 / 1024.0));
            GFileHelper.DirectoryDelete(CombineWorkDir(@"标书\Stage2\"));
            #endregion

            #region 加密
            {
                string sign;
                //生成加密文件1
                sign = GIssuance.Security.Sign(CombineWorkDir(@"标书\Stage1.zip"));
                // This first round produces the unencrypted shell. Structure.xml is built from
                // 文件组成 plus the top-level files present now, such as Project.xml, Stage1.zip and
                // Stage2.zip.
                ScanAndRunCompileToCreateStructure(xdm, 文件组成);
                xdm.数字签名2 = sign;
                // CAInfo.xml is compiled from xdm, so it carries the 数字签名2 value that was set just
                // before it.
                GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\CAInfo.xml"), CombineWorkDir(@"标书\Stage1.xml"), xdm);

                //生成加密文件2
                sign = GIssuance.Security.Sign(CombineWorkDir(@"标书\Stage2.zip"));
                ScanAndRunCompileToCreateStructure(xdm, 文件组成);
                xdm.数字签名2 = sign;
                GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\CAInfo.xml"), CombineWorkDir(@"标书\Stage2.xml"), xdm);
                // The 壳文件 built here holds the stage zips unencrypted. Stage1.xml and Stage2.xml
                // are then removed so that the encrypted round writes new ones.
                GIssuance.Zip.BuildBidFile(CombineWorkDir("标书"), filename + "（未加密）" + ServiceManager.Region.扩展名.未加密投标文件, BidSort.壳文件);
                GFileHelper.DirectoryDelete(CombineWorkDir(@"标书\Stage1.xml"));
                GFileHelper.DirectoryDelete(CombineWorkDir(@"标书\Stage2.xml"));
            }

            #region 文件列表
            // The two lists are paired by index: Stage1.zip goes to Stage1.enc and Stage2.zip to
            // Stage2.enc. The same lists are passed in reverse order to DecryptFileList during
            // verification.
            List<string> strFiles = new List<string>();
            strFiles.Add(CombineWorkDir(@"标书\Stage1.zip"));
            strFiles.Add(CombineWorkDir(@"标书\Stage2.zip"));
            List<string> strOutFiles = new List<string>();
            strOutFiles.Add(CombineWorkDir(@"标书\Stage1.enc"));
            strOutFiles.Add(CombineWorkDir(@"标书\Stage2.enc"));

            string result = null;
            #endregion

            pbar.SetPercent(60, "正在加密标书");

            // 数字签名2 is taken from Stage1.zip for Stage1.xml; Stage2.xml below is compiled with
            // the value taken from Stage2.zip.
            xdm.数字签名2 =  GIssuance.Security.Sign(CombineWorkDir(@"标书\Stage1.zip"));
            //加签名和加密
            result = GIssuance.SecurityService<ISecurityEx>().SignAndEncryptList(strFiles, strOutFiles);
            // One encryption result covers both files. Its CipherKey and CA类型 are therefore set on
            // xdm once, and both Stage1.xml and Stage2.xml are compiled with the same values.
            EncryptResult ercr = JsonHelper.DeserializeObject<EncryptResult>(result);
            xdm.数字信封2 = ercr.CipherKey;

            xdm.CA类型 = ercr.CA类型;
            // 中招协数字信封 is the listed EncryptResult fields, serialized to JSON and then
            // Base64-encoded as UTF-8.
            xdm.中招协数字信封 = Base64Helper.EncodeBase64("utf-8", JsonHelper.SerializeObject(new
            {
                CA类型 = ercr.CA类型,
                OrgCode = ercr.OrgCode,
                CaOrgCode = ercr.CaOrgCode,
                IdCardHash = ercr.IdCardHash,
                EncryptionUserType = ercr.EncryptionUserType,
                EncryptionCertSn = ercr.EncryptionCertSn,
                EncryptionCert = ercr.EncryptionCert,
                PublicKeyAlgorithm = ercr.PublicKeyAlgorithm,
                CipherKey = ercr.CipherKey
            }));

            // The plain zip is deleted before the final package is built, so only Stage1.enc and
            // its CAInfo file remain for the first envelope.
            GFileHelper.FileDelete(CombineWorkDir(@"标书\Stage1.zip"));
           

            GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\CAInfo.xml"), CombineWorkDir(@"标书\Stage1.xml"), xdm);

            // The previous Structure.xml is deleted first. Otherwise the top-level scan would list
            // the old Structure.xml as one of the package's own files.
            GFileHelper.FileDelete(CombineWorkDir(@"标书\Structure.xml"));
            
            ScanAndRunCompileToCreateStructure(xdm, 文件组成);


            pbar.SetPercent(80, "正在加密标书");
            // Stage2.zip is signed before it is deleted on the next line.
            xdm.数字签名2 = GIssuance.Security.Sign(CombineWorkDir(@"标书\Stage2.zip"));

            GFileHelper.FileDelete(CombineWorkDir(@"标书\Stage2.zip"));            
            GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\CAInfo.xml"), CombineWorkDir(@"标书\Stage2.xml"), xdm);

            // Rebuilt again after Stage2.zip is deleted and Stage2.xml is written, so the final
            // Structure.xml matches the final top-level file set.
            GFileHelper.FileDelete(CombineWorkDir(@"标书\Structure.xml"));
            ScanAndRunCompileToCreateStructure(xdm, 文件组成);

            // Path.ChangeExtension puts the region's extension on the name. For example, filename
            // "D:\out\ABC" with extension ".xyz" gives "D:\out\ABCtemp.xyz" and
            // "D:\out\ABC（加密）.xyz".
            string ss = Path.ChangeExtension(filename + "temp", ServiceManager.Region.扩展名.投标文件);
            string ss2 = Path.ChangeExtension(filename + "（加密）", ServiceManager.Region.扩展名.投标文件);
            // The package is built under a temp name, and it receives its final name only after
            // verification passes.
            GIssuance.Zip.BuildBidFile(CombineWorkDir("标书"), ss);
            #endregion
            #region 验证检查
            // 增加投标文件验证
            try
            {
                // Verification clears 标书, unzips the built package into it, and checks the
                // required top-level files. It then decrypts and unzips both envelopes and checks
                // every file listed in Structure.xml.
                pbar.SetPercent(90, "正在尝试解密验证标书");

                GFileHelper.DirectoryDelete(CombineWorkDir("标书"));
                GIssuance.Zip.UnZip(ss, CombineWorkDir("标书"));
                if (!File.Exists(Path.Combine(CombineWorkDir("标书"), "Structure.xml"))) throw new Exception("验证不通过[缺失 Structure.xml]");
                if (!File.Exists(Path.Combine(CombineWorkDir("标书"), "Project.xml"))) throw new Exception("验证不通过[缺失 Project.xml]");

                if (!File.Exists(Path.Combine(CombineWorkDir("标书"), "Stage1.xml"))) throw new Exception("验证不通过[缺失 Stage1.xml]");
                if (!File.Exists(Path.Combine(CombineWorkDir("标书"), "Stage1.enc"))) throw new Exception("验证不通过[缺失 Stage1.enc]");
                if (!File.Exists(Path.Combine(CombineWorkDir("标书"), "Stage2.xml"))) throw new Exception("验证不通过[缺失 Stage2.xml]");
                if (!File.Exists(Path.Combine(CombineWorkDir("标书"), "Stage2.enc"))) throw new Exception("验证不通过[缺失 Stage2.enc]");

                // Each stage XML must carry a non-empty 加密证书序列号, or generation stops.
                CheckKeyID(CombineWorkDir(@"标书\Stage1.xml"));
                CheckKeyID(CombineWorkDir(@"标书\Stage2.xml"));

                XmlDocument xd = new XmlDocument();
                xd.Load(CombineWorkDir(@"标书\Stage1.xml"));
                List<CAItem> items = new List<CAItem>();
                CAItem caItem = new CAItem();
                //加解密改造  加密信封里的CA类型 为1：标CA； 2：安全标解密结果集

                string jsonFileEncryptResult = string.Empty;
                // The decrypt argument depends on CA类型. For "1" it is Base64 JSON of CA类型 and the
                // 数字信封 attribute; for "2" it is the 扩展项 attribute as stored. Any other value
                // leaves the string empty. The string is read from Stage1.xml alone and is used
                // for both files.
                if (xdm.CA类型 == "1")
                {
                    jsonFileEncryptResult = Base64Helper.EncodeBase64("utf-8",JsonHelper.SerializeObject(new {
                         CA类型 = xdm.CA类型,
                         数字信封 = xd.SelectSingleNode("CA信息/加密信封").ReadNodeAttribute("数字信封")
                     })
                    );
                }
                else if (xdm.CA类型 == "2")
                {
                    jsonFileEncryptResult = xd.SelectSingleNode("CA信息/加密信封/信封项").ReadNodeAttribute("扩展项");
                }

                #region 解密签名加密文件
                // The .enc files are decrypted back to Stage1.zip and Stage2.zip inside 标书, where
                // the package was just unzipped. Unzipping them then restores paths such as
                // \Stage1\a.docx.
                GIssuance.SecurityService<ISecurityEx>().DecryptFileList(strOutFiles, strFiles, jsonFileEncryptResult);
                //文件解压
                GIssuance.Zip.UnZip(CombineWorkDir(@"标书\Stage1.zip"),CombineWorkDir(@"标书\Stage1"));
                #endregion
                #region 解压第二信封并校验文件组成

                xd = new XmlDocument();
                xd.Load(CombineWorkDir(@"标书\Stage2.xml"));
                items = new List<CAItem>();
                //文件解压
                GIssuance.Zip.UnZip(CombineWorkDir(@"标书\Stage2.zip"),CombineWorkDir(@"标书\Stage2"));



                // Each 文件路径 in Structure.xml starts with a backslash and is appended to "标书". For
                // example, "\Stage1\投标文件.xml" is checked as 标书\Stage1\投标文件.xml.
                XmlDocument dom = new XmlDocument();
                dom.Load(CombineWorkDir(@"标书\Structure.xml"));
                foreach (XmlNode node in dom.SelectNodes(@"文件组成/文件"))
                {
                    if (!File.Exists(CombineWorkDir("标书" + node.ReadNodeAttribute("文件路径"))))
                        throw new Exception("验证不通过[缺失 " + node.ReadNodeAttribute("文件名称") + "]");
                }

                // On success the verification copy is deleted.
                GFileHelper.DirectoryDelete(CombineWorkDir("标书"));
                #endregion
            }
            catch
            {
                // On any failure the temp package and the work folder are removed, and the
                // exception goes back to Execute to be shown. The unencrypted shell built earlier
                // is not touched here.
                GFileHelper.FileDelete(ss);
                GFileHelper.DirectoryDelete(CombineWorkDir("标书"));
                throw;
            }
            #endregion
            //输出标书生成路径
            GFileHelper.FileCopy(ss, ss2);
            // The temp package has just been copied to ss2 and is deleted here, so only the
            // verified file keeps the final name.
            GFileHelper.FileDelete(ss);
            // Execute reads this location to log the file size.
            DModel.Current.最后一次标书位置 = ss2;
            GMessageHelper.ShowSuccessInfo("标书生成成功！　　　　　　　　　　　　　　　　　　　(注意：开标时请携带加密文件时使用的CA锁！)");
        }

        /// <summary>
        /// Throws if the 信封项 node of CA信息/加密信封 has an empty 加密证书序列号 attribute. It is used only
        /// during verification.
        /// </summary>
        private static void CheckKeyID(string file)
        {
            XmlDocument xd = new XmlDocument();
            xd.Load(file);
            XmlNode xn = xd.SelectSingleNode(@"CA信息/加密信封/信封项");
            string keyID = xn.ReadAttribute("加密证书序列号");
            if (string.IsNullOrEmpty(keyID))
                throw new Exception("生成文件失败，未获取到CA锁号，请重新安装CA驱动后重试或联系工作人员！");
        }


        /// <summary>
        /// 遍历全部文件生成“投标文件结构组成”
        /// </summary>
        private static void ScanAndRunCompileToCreateStructure(DataInterfaceModel xdm, List<MFile> list)
        {
            // Scans only the top of 标书, because the stage files are already in list from the full
            // scan made before zipping.
            List<MFile> LXFiles = ScanAndCalcFilesInFolder(CombineWorkDir("标书"), SearchOption.TopDirectoryOnly);
            // Drops top-level files already in list, keyed by relative path. For example, with
            // list holding \Project.xml and \Stage1\a.docx, a scan that finds \Project.xml and
            // \Stage1.zip appends only \Stage1.zip.
            LXFiles.Remove(p => list.Contains(o => o.文件路径 == p.文件路径));
            // A new list is assigned on each call, so the caller's list is never changed and
            // earlier results are not carried over.
            xdm.文件组成列表 = new List<MFile>(list);
            xdm.文件组成列表.AddRange(LXFiles);
            GIssuance.Xml.RunCompileAndValidate(CombineWorkDir(@"标书生成\模板\Structure.xml"), CombineWorkDir(@"标书\Structure.xml"), CombineWorkDir(@"标书生成\Structure.xsd"), xdm);
        }


        /// <summary>
        /// 单信封开标投标文件生成逻辑
        /// 1、将所有文件拷贝到目标路径下
        /// 2、组织开标一览表、报价明细、投标文件列表等数据
        /// 3、生成数据交换文件
        /// 4、生成文件组成结构
        /// 5、打包、签名并加密
        /// 6、生成壳文件并验证
        /// </summary>
        private void IssuanceBidForOneEnvelope(string filename)
        {
            // Same folder reset as in the two-envelope path.
            GFileHelper.DirectoryDelete(CombineWorkDir("标书"));
            DataInterfaceModel xdm;
            pbar.SetPercent(20, "正在组织文件");
            // Every 编制文件 item with an output file goes into the single Stage folder; Catalog is
            // not checked here.
            foreach (var item in GModel.Current.编制文件)
            {
                if (item.OutFile == null) continue;
                GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\Stage\{0}{1}", item.Title, Path.GetExtension(item.OutFile.OutFilePath()))));
            }

            pbar.SetPercent(30, "正在组织清单");

            // List files go under Stage\<标段编号>\投标清单. Here the source file's extension is taken
            // from its path, not from dir.Extensions.
            foreach (var item in GModel.Current.编制清单)
            {
                if (item.FileSegment is 清单节点)
                {
                    var dir = item.FileSegment as 清单节点;
                    string extensions = Path.GetExtension(dir.UserSourceFilePath());
                    // Cleared list entries go under Stage, with the rest of the
                    // single-envelope package.
                    GFileHelper.FileCopy(dir.UserSourceFilePath(), CombineWorkDir(string.Format(@"标书\Stage\{0}\投标清单\{1}{2}", DModel.Current.标段编号, item.Title, extensions)));
                }
                if (item.OutFile != null)
                {
                    GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\Stage\{0}\投标清单\{1}{2}", DModel.Current.标段编号, item.Title, Path.GetExtension(item.OutFile.OutFilePath()))));
                }
            }
            pbar.SetPercent(35, "正在组织数据");

            xdm = new DataInterfaceModel();
            #region 当前模板生成时的专用数据缓存（适用于模板根节点下定义单值项与列表循环的格式）
            xdm.开标一览表.Clear();
            // i is not reset before the file list below, so 序号 there continues from the count of
            // 开标信息. For example, with three 开标信息 items the first file gets 序号 4.
            int i = 0;
            foreach (var item in GModel.Current.开标信息)
            {
                i++;
                string str = "";
                if (item.Tags.TagValue("明细类型") == "B01")
                {
                    str = GetBZJName();
                }
                else if (item.Tags.TagValue("明细类型") == "B02")
                {
                    str = "2";
                }
                else
                {
                    str = DModel.Current[item.Name];
                }

                xdm.开标一览表.Add(new TBInfo() { Xh = i.ToSafeString(), Name = item.Tags.TagValue("明细名称"), Value = str, Unit = item.Tags.TagValue("明细单位") });
            }
            xdm.报价明细.Clear();
            foreach (var item in GModel.Current.报价信息)
            {
                xdm.报价明细.Add(new TBInfo() { ID = item.Tags.TagValue("报价ID"), Xh = item.Code, Name = item.Name, Value = DModel.Current[item.Name] });
            }

            #region 投标文件组成
            xdm.投标文件列表.Clear(); ;
            foreach (var item in GModel.Current.编制文件)
            {
                if (item.OutFile == null)
                {
                    //继续生成下一个文件
                    continue;
                }
                i++;
                xdm.投标文件列表.Add(new TBFile()
                {
                    序号 = i,
                    名称 = item.Title,
                    是否暗标 = item.Tags.TagValue("是否暗标"),
                    类型 = item.Tags.TagValue("类型"),//套打需要区分类型
                    评审阶段 = "1",  //评审阶段（1、表示第一评审阶段开启；2、表示第二评审阶段开启）
                    路径 = string.Format(@"\Stage\{0}{1}", item.Title, Path.GetExtension(item.OutFile.OutFilePath())),
                });
            }
            #endregion
            #endregion

            #region 处理投标文件在编制阶段上传的附件信息
            // 附件列表 may be null on a new model, so it is created when missing and cleared
            // otherwise.
            if (xdm.附件列表 != null)
                xdm.附件列表.Clear();
            else
                xdm.附件列表 = new List<TBFile>();
            foreach (var item in GModel.Current.导入附件列表)
            {
                // 序号 of each attachment comes from its Size, converted with ToSafeInt.
                xdm.附件列表.Add(new TBFile()
                {
                    序号 = item.Size.ToSafeInt(),
                    名称 = item.Name,
                    路径 = item.Path
                });
            }
            #endregion

            #region 组织联合体列表
            // Requires both flags: 是否接受联合体投标 must be true and 是否联合体投标 must equal the string "是".
            if (DModel.Current.是否接受联合体投标 && DModel.Current.是否联合体投标 == "是")
            {
                //处理联合体清单，将主牵头单位加入到列表中
                var 联合体列表 = GetLianHeTiList();
                xdm.联合体list.Clear();
                xdm.联合体list.AddRange(联合体列表);
            }
            #endregion

            #region 生成数据文件
            // As in the two-envelope path, 投标文件.xml sits inside Stage and Project.xml at the top
            // of 标书.
            GIssuance.Xml.RunCompileAndValidate(CombineWorkDir(@"标书生成\模板\单信封.xml"), CombineWorkDir(@"标书\Stage\投标文件.xml"), CombineWorkDir(@"标书生成\投标文件.xsd"), xdm);
            GIssuance.Xml.RunCompileAndValidate(CombineWorkDir(@"标书生成\模板\Project.xml"), CombineWorkDir(@"标书\Project.xml"), CombineWorkDir(@"标书生成\Project.xsd"), xdm);
            #endregion

            // Full scan before zipping, so Structure.xml and the verification step cover every
            // file inside Stage.
            List<MFile> 文件组成 = ScanAndCalcFilesInFolder(CombineWorkDir("标书"), SearchOption.AllDirectories);

            #region 打包
            pbar.SetPercent(40, "正在打包文件");
            GIssuance.Zip.ZipFolder(CombineWorkDir(@"标书\Stage"), CombineWorkDir(@"标书\Stage.zip"));
            GFileHelper.DirectoryDelete(CombineWorkDir(@"标书\Stage\"));
            // The size text is set before the limit check, so it is recorded even when the check
            // throws.
            this.UnEncryptFileSize = string.Format("（单信封：{0}MB；", Math.Ceiling(new FileInfo(CombineWorkDir(@"标书\Stage.zip")).Length / 1024.0 / 1024.0));
            // 524288000 bytes is 500 × 1024 × 1024, the 500M limit in the message. The check
            // applies to the unencrypted zip, after the Stage folder has already been deleted.
            if (new FileInfo(CombineWorkDir(@"标书\Stage.zip")).Length > 524288000)
            {
                throw new Exception("投标文件大小不能超过500M！");
            }
            #endregion

            #region 加密流程
            pbar.SetPercent(45, "正在加密文件");
            {
                // Order for the unencrypted shell: sign the zip, build Structure.xml, compile
                // Stage.xml, pack the shell, then delete Stage.xml so that the encrypted round
                // writes a new one.
                xdm.数字签名2 = GIssuance.Security.Sign(CombineWorkDir(@"标书\Stage.zip"));
                ScanAndRunCompileToCreateStructure(xdm, 文件组成);
                GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\CAInfo.xml"), CombineWorkDir(@"标书\Stage.xml"), xdm);
                GIssuance.Zip.BuildBidFile(CombineWorkDir("标书"), filename + "（未加密）" + ServiceManager.Region.扩展名.未加密投标文件, BidSort.壳文件);
                GFileHelper.DirectoryDelete(CombineWorkDir(@"标书\Stage.xml"));

                // SignAndEncrypt writes Stage.enc and returns JSON, which is read into
                // EncryptResult as in the two-envelope path.
                string signCA = GIssuance.Security.SignAndEncrypt(CombineWorkDir(@"标书\Stage.zip"), CombineWorkDir(@"标书\Stage.enc"));
                EncryptResult ercr = JsonHelper.DeserializeObject<EncryptResult>(signCA);
                xdm.数字信封2 = ercr.CipherKey;

                xdm.CA类型 = ercr.CA类型;
                xdm.中招协数字信封 = Base64Helper.EncodeBase64("utf-8", JsonHelper.SerializeObject(new
                {
                    CA类型 = ercr.CA类型,
                    OrgCode = ercr.OrgCode,
                    CaOrgCode = ercr.CaOrgCode,
                    IdCardHash = ercr.IdCardHash,
                    EncryptionUserType = ercr.EncryptionUserType,
                    EncryptionCertSn = ercr.EncryptionCertSn,
                    EncryptionCert = ercr.EncryptionCert,
                    PublicKeyAlgorithm = ercr.PublicKeyAlgorithm,
                    CipherKey = ercr.CipherKey
                }));

                GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\CAInfo.xml"), CombineWorkDir(@"标书\Stage.xml"), xdm);
                
                // The plain zip is deleted so the encrypted package holds only Stage.enc and
                // Stage.xml.
                GFileHelper.FileDelete(CombineWorkDir(@"标书\Stage.zip"));

                // The names are built by plain concatenation, so the region extension is appended
                // as it stands.
                string ss = filename + "temp" + ServiceManager.Region.扩展名.投标文件;
                string ss2 = filename + "（加密）" + ServiceManager.Region.扩展名.投标文件;
                GIssuance.Zip.BuildBidFile(CombineWorkDir("标书"), ss);

                #endregion
                #region 验证检查
                GIssuance.Zip.UnZip(ss, CombineWorkDir("标书"));
                pbar.SetPercent(60, "正在验证文件");

                try
                {
                    pbar.SetPercent(90, "正在尝试解密验证标书");

                    // Clears and unzips again, so the checks below see only what the built package
                    // contains.
                    GFileHelper.DirectoryDelete(CombineWorkDir("标书"));
                    GIssuance.Zip.UnZip(ss, CombineWorkDir("标书"));
                    if (!File.Exists(Path.Combine(CombineWorkDir("标书"), "Structure.xml"))) throw new Exception("验证不通过[缺失 Structure.xml]");
                    if (!File.Exists(Path.Combine(CombineWorkDir("标书"), "Project.xml"))) throw new Exception("验证不通过[缺失 Project.xml]");

                    if (!File.Exists(Path.Combine(CombineWorkDir("标书"), "Stage.xml"))) throw new Exception("验证不通过[缺失 Stage1.xml]");
                    if (!File.Exists(Path.Combine(CombineWorkDir("标书"), "Stage.enc"))) throw new Exception("验证不通过[缺失 Stage.enc]");
                    CheckKeyID(CombineWorkDir(@"标书\Stage.xml"));

                    XmlDocument xd = new XmlDocument();
                    xd.Load(CombineWorkDir(@"标书\Stage.xml"));
                    List<CAItem> items = new List<CAItem>();
                    string jsonFileEncryptResult = string.Empty;
                    // The decrypt argument is chosen by CA类型 in the same way as in the
                    // two-envelope path; a value other than "1" or "2" leaves it empty.
                    if (xdm.CA类型 == "1")
                    {
                        jsonFileEncryptResult = Base64Helper.EncodeBase64("utf-8", JsonHelper.SerializeObject(new
                        {
                            CA类型 = xdm.CA类型,
                            数字信封 = xd.SelectSingleNode("CA信息/加密信封").ReadNodeAttribute("数字信封")
                        })
                        );
                    }
                    else if (xdm.CA类型 == "2")
                    {
                        jsonFileEncryptResult = xd.SelectSingleNode("CA信息/加密信封/信封项").ReadNodeAttribute("扩展项");
                    }

                    // Decrypts Stage.enc back to Stage.zip, which is then unzipped to restore the
                    // \Stage\… paths listed in Structure.xml.
                    GIssuance.Security.Decrypt(CombineWorkDir(@"标书\Stage.enc"), CombineWorkDir(@"标书\Stage.zip"), jsonFileEncryptResult);

                    //文件解压
                    GIssuance.Zip.UnZip(CombineWorkDir(@"标书\Stage.zip"),CombineWorkDir(@"标书\Stage"));

                    XmlDocument dom = new XmlDocument();
                    dom.Load(CombineWorkDir(@"标书\Structure.xml"));
                    // The first listed file that does not exist aborts verification, naming its
                    // 文件名称.
                    foreach (XmlNode node in dom.SelectNodes(@"文件组成/文件"))
                    {
                        if (!File.Exists(CombineWorkDir("标书" + node.ReadNodeAttribute("文件路径"))))
                            throw new Exception("验证不通过[缺失 " + node.ReadNodeAttribute("文件名称") + "]");
                    }
                    GFileHelper.DirectoryDelete(CombineWorkDir("标书"));
                }
                catch
                {
                    // Removes the temp package and the work folder, then rethrows to Execute.
                    GFileHelper.FileDelete(ss);
                    GFileHelper.DirectoryDelete(CombineWorkDir("标书"));
                    throw;
                }
                #endregion
                // The final copy is made only after verification, and the temp file is deleted
                // afterwards.
                GFileHelper.FileCopy(ss, ss2);
                GFileHelper.FileDelete(ss);
                pbar.SetPercent(99, "生成成功");

                // This path also records the generation time alongside the file location.
                DModel.Current.最后一次生成时间 = System.DateTime.Now;
                DModel.Current.最后一次标书位置 = ss2;
                GMessageHelper.ShowSuccessInfo("标书生成成功！　　　　　　　　　　　　　　　　　　　(注意：开标时请携带加密文件时使用的CA锁！)");

            }

        }
        /// <summary>
        /// Maps 保证金类型 to a code string. Both "免交（信用报告、其他）" and any unlisted value give "9". For
        /// example, "电汇" gives "4".
        /// </summary>
        private static string GetBZJName()
        {
            string name = "";
            switch (DModel.Current.保证金类型)
            {
                case "现金":
                    name = "1";
                    break;
                case "银行保函":
                    name = "2";
                    break;
                case "担保保函（保单）":
                    name = "3";
                    break;
                case "电汇":
                    name = "4";
                    break;
                case "投标保证金信用承诺函":
                    name = "7";
                    break;
                case "免交（信用报告、其他）":
                    name = "9";
                    break;
                case "保险保函（保单）":
                    name = "10";
                    break;
                default:
                    name = "9";
                    break;
            }
            return name;
        }

        #region DLL外提
        /// <summary>
        /// Returns the file's SHA-1 as 40 uppercase hex digits. BitConverter gives "AB-CD-…", and
        /// the dashes are removed.
        /// </summary>
        private static string GetFileHash(string path)
        {
            //构建SHA1对象
            System.Security.Cryptography.SHA1 sha1 = System.Security.Cryptography.SHA1.Create();
            //构建文件流
            FileStream fileStream = new FileStream(path, FileMode.Open);
            //对文件流计算出散列值并获得字节数组
            byte[] result = sha1.ComputeHash(fileStream);
            //一定记得关闭文件流，不关闭会出现：由于文件被另一个进程使用，因此该进程无法访问该文件
            fileStream.Close();
            //把数组元素用-连成string返回
            return BitConverter.ToString(result).Replace("-", "");
        }

        /// <summary>
        /// Gives the same 40-digit uppercase hex as GetFileHash, built byte by byte with "X2". Any
        /// exception, such as a missing file, yields the empty string.
        /// </summary>
        public static string getSHA1FromFile(string pathName)
        {
            string str = string.Empty;
            try
            {
                FileStream fs = new FileStream(pathName, FileMode.Open);
                System.Security.Cryptography.SHA1 SHA1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
                byte[] result = SHA1.ComputeHash(fs);
                fs.Close();
                StringBuilder str_sha1_out = new StringBuilder();
                for (int i = 0; i < result.Length; i++)
                    str_sha1_out.Append(result[i].ToString("X2"));
                return str_sha1_out.ToString();
            }
            catch
            {
                return str;
            }
        }

        /// <summary>
        /// Every relative path with backslashes, such as @"标书\Stage1.zip", is rooted at the current
        /// solution's WorkDir.
        /// </summary>
        private static string CombineWorkDir(string value)
        {
            return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, value);
        }
        /// <summary>
        /// Shared static state. Export_PDFFiles sets it to the export folder and resets it to empty
        /// when done.
        /// </summary>
        private static string TempUnZipPath = "";
        /// <summary>
        /// When TempUnZipPath is empty, a fresh folder under the system temp path is chosen
        /// (GEBUNZIP plus a new GUID). That folder is reused until TempUnZipPath is reset.
        /// </summary>
        private static string CombineUnZipDir(string value)
        {
            if (string.IsNullOrEmpty(TempUnZipPath))
                TempUnZipPath = Path.Combine(Path.GetTempPath(), "GEBUNZIP", Guid.NewGuid().ToString());
            return Path.Combine(TempUnZipPath, value);
        }

        public override void ExportPDFFiles(string path, string name)
        {
            Export_PDFFiles(path, name);
        }

        /// <summary>
        /// Copies each chapter's output file into 投标文件按章节导出 under path\fileName, then opens that
        /// folder. Errors are logged and shown, and TempUnZipPath is cleared in every case.
        /// </summary>
        public void Export_PDFFiles(string path, string fileName)
        {
            try
            {
                pbar.SetPercent(5, "正在准备导出PDF文件");
                // Setting TempUnZipPath makes every CombineUnZipDir call below resolve inside the
                // chosen export folder.
                TempUnZipPath = Path.Combine(path, fileName);
                // Removes an earlier export of the same name, so only this run's files remain.
                GFileHelper.DirectoryDelete(Path.Combine(TempUnZipPath, "投标文件按章节导出"));
                pbar.SetPercent(15, "正在按章节导出PDF文件");
                foreach (var item in GModel.Current.编制文件)
                {
                    // 技术标节点 files are named Catalog plus DocumentID with the Catalog text removed.
                    // Every other file is named Catalog plus Title with invalid characters
                    // replaced by '_'. For example, Catalog "1.2" with Title "报价" gives
                    // "1.2报价.pdf".
                    if (item.OutFile == null)
                        continue;
                    else if (item.FileSegment is 技术标节点)
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineUnZipDir(string.Format(@"投标文件按章节导出\{0}{1}", item.Catalog + item.OutFile.DocumentID.Replace(item.Catalog, ""), Path.GetExtension(item.OutFile.OutFilePath()))));
                    else if (item.FileSegment is 其他材料节点)
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineUnZipDir(string.Format(@"投标文件按章节导出\{0}{1}", item.Catalog + item.Title.ToSafeFileName('_'), Path.GetExtension(item.OutFile.OutFilePath()))));
                    else
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineUnZipDir(string.Format(@"投标文件按章节导出\{0}{1}", item.Catalog + item.Title.ToSafeFileName('_'), Path.GetExtension(item.OutFile.OutFilePath()))));
                }

                // List outputs are copied with the same Catalog plus safe Title naming.
                foreach (var item in GModel.Current.编制清单)
                {
                    if (item.OutFile != null)
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineUnZipDir(string.Format(@"投标文件按章节导出\{0}{1}", item.Catalog + item.Title.ToSafeFileName('_'), Path.GetExtension(item.OutFile.OutFilePath()))));
                }
                // Starting a process on a folder path opens it in the shell's file browser.
                Process.Start(TempUnZipPath);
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
        /// Builds a bookmark tree from 签章文件 and merges the files into one print PDF, optionally
        /// adding scanned files from G7BRIRALIN. Parents must come before their children in the
        /// collection. A child whose parent Catalog has not been seen yet is attached nowhere.
        /// </summary>
        private static void MergPDF(string outPutPath, string FileName)
        {
            List<Outline> outline = new List<Outline>();
            Dictionary<string, Outline> dic = new Dictionary<string, Outline>();
            foreach (var item in GModel.Current.签章文件)
            {
                //书签//如果父书签存在 添加到父书签 否则加到根书签上
                Outline p = new Outline()
                {
                    title = item.Title,
                };
                // An item without a parent becomes a root bookmark. An item whose parent Catalog
                // is already in dic becomes a child of that bookmark.
                var parentCode = GModel.Current.签章文件.FindParent(item);
                if (parentCode == null) outline.Add(p);
                if (parentCode != null)
                {
                    if (dic.ContainsKey(parentCode.Catalog))
                    {
                        p.Parent = dic[parentCode.Catalog];
                        if (p.Parent.items == null)
                            p.Parent.items = new List<Outline>();
                        p.Parent.items.Add(p);
                    }
                }
                if (item.OutFile != null)
                    p.target = item.OutFile.OutFilePath();
                // dic.Add throws on a repeated Catalog, so each Catalog may appear only once.
                dic.Add(item.Catalog, p);
            }
            //新目录合成文档
            var MergeSource = Path.Combine(ServiceManager.ExesRoot, @"temp.pdf"); //PDF合成源URl
            // Temp folder shared with GetNoteImgFileByName, which unzips the downloaded files into
            // it.
            var tempPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");
            GFileHelper.DirectoryCreate(tempPath);

            // The scan section is added only when 企业 has entries and at least one chapter PDF was
            // produced.
            if (G7BRIRALIN.企业.Count > 0)
            {
                var item = new Outline()
                {
                    title = "扫描件打印",
                    items = new List<Outline>()
                };
                var itemb = GetNoteImgFileByName();
                if (itemb != null && itemb.Count > 0) item.items.AddRange(itemb);
                if (item.items.Count > 0) outline.Add(item);
            }
            var MergedFile = Path.Combine(outPutPath, FileName + "_投标文件（打印用）.pdf");
            // temp.pdf under ExesRoot serves as the merge source for the combined print file.
            PDFHelper.MergePdfFilesInsertFileName(MergeSource, MergedFile, outline, false, true, true);

            // The temp folder is deleted in the background after merging; a failure is only
            // logged.
            Task.Run(() =>
            {
                try
                {
                    GFileHelper.DirectoryDelete(tempPath);
                }
                catch (Exception ex)
                {
                    ServiceManager.LogError("下载企业库附件，删除文件失败：", ex);
                }
            });
        }

        /// <summary>
        /// Downloads the scanned files for each chapter and converts each one to PDF. It merges
        /// each chapter into one PDF and returns one bookmark per chapter. Errors are passed on to
        /// the caller.
        /// </summary>
        private static List<Outline> GetNoteImgFileByName()
        {
            List<Outline> outline = new List<Outline>();
            try
            {
                string mergeSourcePath = Path.Combine(ServiceManager.ExesRoot, @"temp.pdf"); //PDF合成源URl
                string FileName = string.Empty; var fileCount = 0;
                BRIRALINWebServiceAdapter.InitBRIRALINWebService();
                BRIRALIN_FJInfo model = BRIRALINWebServiceAdapter.GetBRIRALINFileIds();
                var tempDir = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN"); //临时解压缩文件夹
                // With no image IDs nothing is downloaded and the list is returned empty.
                if (!string.IsNullOrEmpty(model.AllImgFileIDs))
                {
                    // The server reply is split on '★': the first part is the folder name inside
                    // the zip, and the second is the file count passed to getImgPDFs.
                    string[] temp = BRIRALINWebServiceAdapter.GetHyScanFileOnServer(model.AllImgFileIDs).Split(new[] { '★' });
                    if (temp.Length > 0)
                    {
                        FileName = temp[0];
                        fileCount = Convert.ToInt32(temp[1]);
                    }
                    else
                    {
                        throw new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！");
                    }
                    // A GUID-named zip under the same temp folder avoids clashing with earlier
                    // downloads.
                    string guidStr = GuidHelper.GetGuidN();
                    string zipFileName = guidStr + ".zip";
                    string zipFile = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN", zipFileName);

                    BRIRALINWebServiceAdapter.getImgPDFs(FileName, fileCount, zipFile);
                    ZipHelper.UnZipFile(zipFile, tempDir);

                    // The server is told the download is finished in the background; a failure is
                    // only logged.
                    Task.Run(() =>
                    {
                        try
                        {
                            BRIRALINWebServiceAdapter.HyScanFileDownFinish(FileName);
                        }
                        catch (Exception ex)
                        {
                            ServiceManager.LogError("下载企业库附件，删除新点诚信库网络服务器文件失败：", ex);
                        }
                    });

                    foreach (var linkModel in model.EachChapterNameAndImgFileID)
                    {
                        String fileNameTile = linkModel.Key;
                        // TrimEnd removes a trailing comma. For example, "a,b," becomes "a,b",
                        // which splits into two IDs.
                        var imgIDs = linkModel.Value.TrimEnd(',');
                        if (!string.IsNullOrEmpty(imgIDs))
                        {
                            List<Outline> outline1 = new List<Outline>();
                            foreach (var imgID in imgIDs.Split(','))
                            {
                                string folderPath = Path.Combine(tempDir, FileName);
                                DirectoryInfo TheFolder = new DirectoryInfo(folderPath);
                                // Finds files named <imgID>.<any extension>. When several match,
                                // the last one found is used.
                                FileInfo[] TheFilelist = TheFolder.GetFiles(imgID + ".*");
                                string fileFullName = string.Empty;
                                foreach (FileInfo NextFile in TheFilelist)
                                {
                                    fileFullName = NextFile.FullName;
                                }
                                var pdfFile = Path.Combine(tempDir, FileName, imgID + ".pdf");

                                #region DOC转PDF
                                // Word files are converted to PDF and image files are inserted
                                // into a PDF. Other types produce no PDF.
                                if (GFileHelper.IsDocName(fileFullName) || GFileHelper.IsDocxName(fileFullName))
                                {
                                    //插入文件
                                    WordHelper.WordSaveToPDF(fileFullName, pdfFile, true);
                                }
                                else if (GFileHelper.IsImageName(fileFullName))
                                {
                                    PDFHelperOfIText7.InsertImgToPdf(fileFullName, pdfFile);
                                }
                                #endregion

                                // The bookmark target is left empty when no PDF was produced for
                                // the ID.
                                Outline outlineSub = new Outline() {
                                    title = imgID,
                                    target = File.Exists(pdfFile) ? pdfFile : ""
                                };
                                outline1.Add(outlineSub);
                            }
                            // Each chapter's files are merged into their own GUID-named PDF, which
                            // becomes that chapter's bookmark target.
                            var TempMergeFilesFile1 = Path.Combine(tempDir, GuidHelper.GetGuidN() + ".pdf");
                            PDFHelper.MergePdfFilesInsertFileName(mergeSourcePath, TempMergeFilesFile1, outline1, false, false, false); //合成文档
                            outline.Add(new Outline() {
                                title = fileNameTile,
                                target = TempMergeFilesFile1
                            });
                        }
                    }
                }
            }
            catch (Exception error) { throw error; }
            return outline;
        }

        #endregion

        #region 低层次工具函数
        /// <summary>
        /// 扫描目录中的所有文件并且计算MD5生成投标文件组成列表
        /// 使用此函数进行工具文件服务封装
        /// </summary>
        private static List<MFile> ScanAndCalcFilesInFolder(string path, SearchOption option)
        {
            // Each file's path is stored relative to the scanned folder by removing the folder
            // prefix. For example, with path "W\标书", the file "W\标书\Stage1\a.docx" becomes
            // "\Stage1\a.docx".
            List<MFile> list = new List<MFile>();
            foreach (string item in Directory.GetFiles(path, "*.*", option))
            {
                string temppath = item.Replace(path, "");
                if (list.Contains(p => p.文件路径 == temppath))
                {
                    //Directory.GetFiles 通常是不会的到路径相同的但是在没有开启独占的情况跑了一次4G的文件发现这个BUG
                    continue;
                }
                // Files named exactly 投标文件.xml are stored with 标识 "7"; all other files get no 标识.
                // Every file gets an MD5.
                if ("投标文件.xml" != Path.GetFileName(item))
                {
                    list.Add(new MFile()
                    {
                        名称 = Path.GetFileName(item),
                        文件路径 = temppath,
                        MD5 = SecurityHelper.MD5FileHash(item)
                    });
                }
                else
                {
                    list.Add(new MFile()
                    {
                        标识 = "7",
                        名称 = Path.GetFileName(item),
                        文件路径 = temppath,
                        MD5 = SecurityHelper.MD5FileHash(item)
                    });
                }
            }

            return list;
        }

        /// <summary>
        /// 联合体列表
        /// </summary>
        /// <returns></returns>
        private List<联合体> GetLianHeTiList()
        {
            // Returns an empty list when 联合体名称 is empty. Otherwise it returns one entry per name,
            // in the order the names appear.
            List<联合体> 联合体列表 = new List<联合体>();

            if (!string.IsNullOrEmpty(DModel.Current.联合体名称))
            {
                List<ComnBidderV5.联合体信息> 联合体信息List = new List<ComnBidderV5.联合体信息>();
                // Gathers the lead unit from 投标牵头单位 and the members from 联合体列表, both stored as
                // JSON. This list is used only to test whether a name has details.
                if (!string.IsNullOrEmpty(DModel.Current.ReadValue("投标牵头单位", null)) || !string.IsNullOrEmpty(DModel.Current.联合体列表))
                {
                    if (!string.IsNullOrEmpty(DModel.Current.ReadValue("投标牵头单位", null)))
                    {
                        var model = JsonHelper.DeserializeObject<ComnBidderV5.联合体信息>(DModel.Current.ReadValue("投标牵头单位", null));
                        if (model != null)
                        {
                            联合体信息List.Add(model);
                        }
                    }
                    if (!string.IsNullOrEmpty(DModel.Current.联合体列表))
                    {
                        var model = JsonHelper.DeserializeObject<ObservableCollection<ComnBidderV5.联合体信息>>(DModel.Current.联合体列表);
                        if (model != null)
                        {
                            联合体信息List.AddRange(model);
                        }
                    }
                }
                // Names are separated by ';' and empty entries are dropped. For example, "A;B;"
                // gives A with 序号 1 and B with 序号 2.
                var nameList = DModel.Current.联合体名称.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (nameList.Count != 0)
                {
                    for (int i = 0; i < nameList.Count; i++)
                    {
                        联合体 lht = new 联合体()
                        {
                            序号 = i + 1,
                            单位名称 = nameList[i]
                        };
                        // This re-reads the lead unit for every name; if 投标牵头单位 is empty the
                        // unit is not marked as lead.
                        lht.是否牵头单位 = (!string.IsNullOrEmpty(DModel.Current.ReadValue("投标牵头单位", null)) && lht.单位名称 == JsonHelper.DeserializeObject<ComnBidderV5.联合体信息>(DModel.Current.ReadValue("投标牵头单位", null))?.单位名称) ? "true" : "false";
                        // A new 单位标识 GUID is assigned only when the name matches a unit in the
                        // gathered details.
                        var info = 联合体信息List.FirstOrDefault(o => o.单位名称 == nameList[i]);
                        if (info != null)
                        {
                            lht.单位标识 = GuidHelper.GetGuidN();
                        }
                        // The unified social credit code is filled only when a 企业 entry has
                        // exactly the same name.
                        var briralinModel = G7BRIRALIN.企业.FirstOrDefault(o => o.企业名称 == nameList[i]);
                        if (briralinModel != null)
                        {
                            lht.统一社会信用代码 = briralinModel.统一社会信用代码;
                        }
                        联合体列表.Add(lht);
                    }
                }
            }
            return 联合体列表;
        }
        #endregion
        #endregion
    }
}
