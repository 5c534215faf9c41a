/*
 * Builds an encrypted bid package from the current project, checks that it can be decrypted again,
 * and exports the chapters as one bookmarked PDF. Execute runs the user prompts, the login and
 * licence checks, and the seal and CA checks, then hands the output folder to
 * IssuanceBidForOneEnvelope. That method copies files into the work directory's 标书 folder, renders
 * TB.xml and zips it, encrypts the zip and splices the ciphertext into TBFileInfo.xml. It then
 * splits that file back apart, decrypts and unzips it to validate the result, and only then copies
 * the outputs. CombineWorkDir and CombineUnZipDir resolve paths, and the static TempUnZipPath is
 * shared state that Export_PDFFiles overrides and then resets.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;


namespace TORVIVO.Bidder.DalviTix
{

    /// <summary>
    /// 标书生成时，实现不同地区差异化
    /// </summary>
    public class RegionIssuanceAtom : IssuanceAtom
    {
        /// <summary>
        /// 未加密文件大小
        /// </summary>
        public string UnEncryptFileSize { get; set; }

        /// <summary>
        /// 执行后会在指定的位置生成标书文件夹
        /// </summary>
        /// <param name="xml"></param>
        public override void Execute(XmlNode xml)
        {
            // The start time is taken before any prompt, so the logged duration includes the time
            // the user spends in dialogs and in login.
            DateTime _startTime = DateTime.Now; //记录生成标书时间
            bool _isSucceed = false;            //生成标书结果
            string _errorReason = string.Empty; //失败原因

            try
            {
                #region 附件导入
                //弹框让用户上传附件
                if (GMessageHelper.Question("请根据招标文件要求上传！\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000点击[确定] 后会弹出上传附件窗口; 若招标文件无要求，请点击[取消] 按钮继续生成。"))
                    GApplication.Invoke(() => GMessageHelper.ShowDialogWithBg(
                        ServiceManager.CreateWindow(new 附件导入PageModel(StructureModel<GModel>.Current.导入附件列表))));
                else
                    GApplication.Invoke(() =>
                    {
                        //存储一个标志位，记录无附件要求，清空附件
                        GFileHelper.DirectoryDelete(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Attachment"));
                        // The list is cleared together with the folder so the project model and
                        // the disk stay consistent.
                        StructureModel<GModel>.Current.导入附件列表.Clear();
                    });
                #endregion

                // The bid is written to a folder named after BuildFileName inside BuildFilePath.
                string OutPath = Path.Combine(DataModel<DModel>.Current.BuildFilePath, DataModel<DModel>.Current.BuildFileName);
                // Declining the overwrite returns from inside the try, so the finally block still
                // writes a log entry, with _isSucceed false and an empty reason.
                if (Directory.Exists(OutPath) && GMessageHelper.Question("该路径已存在同名文件夹，确定覆盖吗？") == false) return;    //如果已存在所输标书文件夹，则询问是否覆盖

                pbar.SetPercent(10, null);

                #region 更改一）点击生成时切换测试和正式环境 二）测试用户无限制生成标书 三）点击生成时投标人不登录不能导出标书

                // Outside development mode the platform and region codes are overwritten with
                // fixed values, and the account must be logged in and hold a paid licence before
                // anything is built.
                if (!ServiceManager.IsInDevelop)
                {
                    //【1】
                    StructureModel<GModel>.Current.产品编码 = 3530;
                    StructureModel<GModel>.Current.平台编码 = "GEB0012";
                    StructureModel<GModel>.Current.平台地区 = "安徽宿州";
                    StructureModel<GModel>.Current.市编号 = "341300";
                    StructureModel<GModel>.Current.省编号 = "340000";

                    // Both branches below apply the same licence rule: check it, refresh the
                    // cached licence once, check again, and throw if it still fails.
                    CheckPayHelper checkPayHelper = new CheckPayHelper();
                    if (!checkPayHelper.CheckIsLogin())
                    { //【4】
                        // The login window's URL is the user-centre base address plus a query that
                        // carries the region name; when Region or 地区 is null, the null-conditional
                        // yields null and the area value is empty.
                        if (GApplication.Invoke(() => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserLoginPageModel($"{ServiceManager.g7JsAdapter.userCenter.getUserSystem_Platform()}login?type=geb&action=pay&area=" + ServiceManager.Region?.地区?.名称))))) //【3】
                        {
                            // This is reached only when the login dialog returned true; a false
                            // result throws the login failure message instead.
                            if (!checkPayHelper.CheckIsPayedVIP())
                            {
                                checkPayHelper.CheckIs_UserCenterVIP();   //【5】清空授权缓存重新获取 
                                if (!checkPayHelper.CheckIsPayedVIP())
                                    throw new Exception("账号无可用授权，请联系管理员或工作人员协助解决！");
                            }
                        }
                        else { throw new Exception("登录授权失败，请重试！"); }
                    }
                    else
                    {
                        if (!checkPayHelper.CheckIsPayedVIP())
                        {
                            checkPayHelper.CheckIs_UserCenterVIP();   //【5】清空授权缓存重新获取 
                            if (!checkPayHelper.CheckIsPayedVIP())
                                throw new Exception("账号无可用授权，请联系管理员或工作人员协助解决！");
                        }
                    }
                }

                #endregion

                #region 检查如果有需签名文件，签名文件盖章液裙是否保存
                // Progress values grow through the run (10, 15, 20 and so on, then 99), and
                // IssuanceBidForOneEnvelope starts again at 20.
                pbar.SetPercent(15, "正在检查签章");

                if (!ServiceManager.IsDebug)
                {
                    // In non-debug runs, every signature node with an output file that needs a
                    // seal must hold at least one seal in the saved file; a count of 0 or less
                    // aborts the build.
                    foreach (SignatureNode node in StructureModel<GModel>.Current.签章文件)
                    {
                        if (node.OutFile == null) continue;
                        if (node.OutFile.IsNeedSignature && GSignature.GetSealCount(node.OutFile.OutFilePath()) <= 0)
                            throw new Exception($"{node.Title} 没有签章或者签章后没有保存");
                    }
                }
                #endregion

                pbar.SetPercent(20, "正在检查CA锁");
                if (!ServiceManager.IsDebug)
                {
                    //检测CA单位与锁的单位是否一致
                    string caName = GIssuance.Security.Service.GetCAName();
                    // A CA lock that returns no unit name is rejected before the name comparison.
                    if (string.IsNullOrEmpty(caName))
                        throw new Exception("未能读取CA锁中的单位名称，请插入正确的CA锁！");
                    // The comparison is exact and ordinal, so any difference in spacing or
                    // punctuation between the bidder name and the lock name fails.
                    if (caName != DataModel<DModel>.Current.投标人)
                        throw new Exception($"文件的投标单位名称【{DataModel<DModel>.Current.投标人}】与当前锁【{caName}】不一致，请调整后再生成！");
                }



                // Double-envelope projects always throw here, so only the single-envelope path
                // builds a package.
                if (DataModel<DModel>.Current.是否双信封开标)
                {
                    throw new Exception("暂不支持双信封文件");
                }
                else
                {
                    IssuanceBidForOneEnvelope(OutPath);
                }

                // The points message returned by the platform call is shown as part of the success
                // dialog.
                string pointMessage = BraletorPayHelper.AddUserPointsToPlatform();
                GMessageHelper.ShowSuccessInfo("标书生成成功！", pointMessage, "(注意：开标时请携带加密文件时使用的CA锁！)");
                // The output folder is opened in the shell only after a fully successful build.
                Process.Start(OutPath);
                _isSucceed = true;
            }
            catch (Exception e)
            {
                _isSucceed = false;
                // Only the message is kept for the log; the full exception goes to LogAndShow.
                _errorReason = e.Message.ToString();
                ServiceManager.LogAndShow(e);
            }
            finally
            {
                //记录生成标书日志
                DaldarenLogHelper.Write_IssuanceLog(UnEncryptFileSize, _isSucceed, _errorReason, _startTime);
            }

        }
       
        /// <summary>
        /// Runs the single-envelope pipeline: copy, render XML, zip, sign, encrypt, splice, verify,
        /// then copy the outputs. Any failure in verification deletes the work 标书 folder and
        /// rethrows to Execute.
        /// </summary>
        private void IssuanceBidForOneEnvelope(string OutPath)
        {
            // The work folder is deleted first so files from an earlier build cannot end up in the
            // new package.
            GFileHelper.DirectoryDelete(CombineWorkDir("标书"));                         //临时创建目录

            pbar.SetPercent(20, "正在组织文件");                               //自动生成的附件 
            foreach (DocumentNode node in StructureModel<GModel>.Current.编制文件) //拷贝文件
            {
              
                    if (node.OutFile == null) continue;  //跳过不需要拷贝的
                    // A technical node whose user source is a .doc or .docx is also copied into
                    // TechDoc, named by its DocumentID with the catalog removed. Because it is not
                    // a 其他材料节点, it then also goes through the else branch below, so it yields two
                    // copies.
                    if (node.FileSegment is 技术标节点)  //DOC文件另存一下
                    {
                        技术标节点 tech = node.FileSegment as 技术标节点;
                        if (GFileHelper.IsDocName(tech.UserSourceFilePath()) || GFileHelper.IsDocxName(tech.UserSourceFilePath()))
                            GFileHelper.FileCopy(tech.UserSourceFilePath(), CombineWorkDir($"标书\\投标文件\\TechDoc\\{node.OutFile.DocumentID.Replace(node.Catalog, "")}"));
                    
                    }
                    if (node.FileSegment is 其他材料节点)
                    {
                        其他材料节点 moth = node.FileSegment as 其他材料节点;
                        GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineWorkDir($"标书\\投标文件\\BiaoShu\\{node.Title}{Path.GetExtension(node.OutFile.OutFilePath())}"));
                    }
                    else
                        GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineWorkDir($"标书\\投标文件\\BiaoShu\\{node.Title}{Path.GetExtension(node.OutFile.OutFilePath())}")); //最终都拷贝到同一个目录 然后更改config文件


            }

            pbar.SetPercent(30, "正在组织清单");
            // Every list node with a 清单节点 segment copies its source to the same Echo.xml path, so
            // when there are several, the last one copied remains.
            foreach (DocumentNode node in StructureModel<GModel>.Current.编制清单) //拷贝文件
            {
                if (node.FileSegment is 清单节点)
                {
                    清单节点 item = node.FileSegment as 清单节点;
                    GFileHelper.FileCopy(item.UserSourceFilePath(), CombineWorkDir("标书\\投标文件\\JingJibiao\\Echo.xml"));
                }
                if (node.OutFile != null)
                    GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineWorkDir($"标书\\投标文件\\BiaoShu\\{node.Title}{Path.GetExtension(node.OutFile.OutFilePath())}"));
            }

            // User attachments travel inside the zipped package under 投标文件\Attachment.
            if (Directory.Exists(CombineWorkDir("Attachment")))
            {
                GFileHelper.DirectoryCopy(CombineWorkDir("Attachment"), CombineWorkDir("标书\\投标文件\\Attachment"));
            }

            pbar.SetPercent(35, "正在组织数据");
            DataInterfaceModel dataModel = new DataInterfaceModel();


            #region 保存数据

            //保存数据


            dataModel.CheckNo_TBXML = GIssuance.SecurityService<ISecurityExtension>().GetCheckNo("BraletorSoft230000", dataModel.JiaoYanNumber);

            dataModel.开标一览表.Clear();
            // Each opening-table row takes its name, unit and remark from the item's tags, and its
            // value from the data model entry keyed by the item's Name.
            foreach (G8Item item in StructureModel<GModel>.Current.开标信息) //开标一览表
            {
                dataModel.开标一览表.Add(new TBInfo
                {
                    Name = item.Tags.TagValue("MC"),          //  名称
                    Value = DataModel<DModel>.Current[item.Name],  //数值
                    Unit = item.Tags.TagValue("DW"),           // 单位
                    AttributeBeiZhu = item.Tags.TagValue("AttributeBeiZhu")
                }); //关联
            }

            // xh is the running sequence number. It increments once per listed item, so both
            // entries for an other-material item share the same Xh.
            int xh = 1;//序号
            dataModel.投标文件列表.Clear();
            // This single-space value is written as PbSignatureKey on every file that has an
            // output file.
            string fileHash = " ";
            // Compiled files and the list nodes that have output files are merged, ordered by
            // catalog, and each one becomes at least one TBFile entry.
            foreach (var item in StructureModel<GModel>.Current.编制文件.Union(StructureModel<GModel>.Current.编制清单.Where(p => p.OutFile != null)).SortByCatalog()) //目录
            {
                // 因合并了父节点 跳过
                if (StructureModel<GModel>.Current.编制文件.FindAllParents(item).Contains(p => p.OutFile != null)) continue;

                dataModel.投标文件列表.Add(new TBFile
                {
                    Xh = xh,
                    FileName = item.Title,
                    TBFileLx = item.Tags.TagValue("FileLx"),
                    FileType = "1",
                    FileSignature = "",
                    PbSignatureKey = "",
                    TenderName = "",
                    BinFile = "",
                    Ehash = "",                 //(1)加密包upload; (3)单个文件uplaod
                    FileCatalog = item.Catalog,
                });  //投标文件

                //判断一下，如果是其他材料，
                if (item.FileSegment is 其他材料节点 && item.OutFile != null)
                {
                    // Other-material items get a second entry whose catalog ends in ".1". The
                    // fields set below are applied to that second entry through Last(), and the
                    // first keeps its empty values.
                    dataModel.投标文件列表.Add(new TBFile
                    {
                        Xh = xh,
                        FileName = item.Title,
                        TBFileLx = item.Tags.TagValue("FileLx"),
                        FileType = "1",
                        FileSignature = "",
                        PbSignatureKey = "",
                        TenderName = "",
                        BinFile = "",
                        Ehash = "",                 //(1)加密包upload; (3)单个文件uplaod
                        FileCatalog = item.Catalog + ".1",
                    });  //投标文件
                    TBFile file = dataModel.投标文件列表.Last();
                    file.FileName = item.Title;
                    file.PbSignatureKey = fileHash;
                    file.SignatureType = item.OutFile.IsNeedSignature ? "28" : "";
                    // Ehash is the uppercase hex SHA1 from GetFileHash, or empty when HasOutFile
                    // is false.
                    file.Ehash = item.OutFile.HasOutFile ? GetFileHash(item.OutFile.OutFilePath()) : "";
                    file.TenderName = $"{item.Title}{Path.GetExtension(item.OutFile.OutFilePath())}";

                }
                else if (item.OutFile != null)
                {
                    TBFile file = dataModel.投标文件列表.Last();
                    file.PbSignatureKey = fileHash;
                    file.SignatureType = item.OutFile.IsNeedSignature ? "28" : "";
                    file.Ehash = item.OutFile.HasOutFile ? GetFileHash(item.OutFile.OutFilePath()) : "";
                    file.TenderName = $"{item.Title}{Path.GetExtension(item.OutFile.OutFilePath())}";
                }
                xh++;
            }

            // Extension entries come from three sources in order: the tender's extension items,
            // the optional TBExtItems.txt lines, and finally MachineKey.
            dataModel.投标扩展信息表.Clear();
            foreach (G8Item item in StructureModel<GModel>.Current.招标扩展信息) //招标扩展信息
            {
                dataModel.投标扩展信息表.Add(new TBExInfo { Key = item.Tags.TagValue("BookMarkName"), Value = item.Tags.TagValue("MarkValue"), KeyExt = "", KeyType = null });
            }

            #region 12.1检测到之前工程可能有未配置的，这样以便于后续需要导入数据
            // Each TBExtItems.txt line reads key[,dataItem[,default]]. For example, "A" gives key
            // A and data item A; "A,B,7" gives key A, data item B and default "7". Blank lines are
            // skipped.
            if (File.Exists(CombineWorkDir("标书生成\\模板\\TBExtItems.txt")))
            {
                foreach (string item in File.ReadAllLines(CombineWorkDir("标书生成\\模板\\TBExtItems.txt"), Encoding.UTF8))
                {
                    if (string.IsNullOrEmpty(item)) continue;
                    // The default mr stays empty unless the line has a third comma-separated
                    // field.
                    string xm = item.Trim(), sj = item.Trim(), mr = ServiceManager.IsDebug ? "" : "";

                    //支持key与value不等，并且使用逗号分隔
                    if (xm.Contains(","))
                    {
                        xm = item.Trim().Split(',')[0].Trim();
                        sj = item.Trim().Split(',')[1].Trim();
                    }

                    if (item.Trim().Split(',').Length >= 3)
                    {
                        mr = item.Trim().Split(',')[2].Trim();
                    }

                    // A line whose key part is empty (for example ",B") is only logged and adds
                    // nothing.
                    if (string.IsNullOrEmpty(xm))
                    {
                        Debug.WriteLine($"TBExtItems.txt 异常配置项：[{item}] {xm},{sj}");
                    }
                    else
                    {
                        // A data item that is not in the data model is only logged; the entry is
                        // still added with whatever ReadData returns for it and the default.
                        if (!DataModel<DModel>.Current.ContainsKey(sj))
                        {
                            Debug.WriteLine($"TBExtItems.txt 异常配置项 无数据项：[{item}] {xm},{sj}");
                        }

                        dataModel.投标扩展信息表.Add(new TBExInfo { Key = xm, Value = dataModel.ReadData(sj, mr), KeyExt = "", KeyType = null });
                    }
                }
            }
            #endregion

            dataModel.投标扩展信息表.Add(new TBExInfo { Key = "MachineKey", Value = dataModel.MachineKey, KeyExt = "", KeyType = null });

            #endregion

            // TB.xml is rendered into the package folder before zipping, which is why verification
            // later expects TB.xml inside the decrypted zip.
            GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\TB.xml"), CombineWorkDir("标书\\投标文件\\TB.xml"), dataModel); //首先保存投标文件的xml

            pbar.SetPercent(40, "正在打包文件");                               //
            GIssuance.Zip.ZipFolder(CombineWorkDir("标书\\投标文件"), CombineWorkDir("标书\\投标文件.zip")); //文件打包
            // The size is rounded up to whole megabytes; a 1.2 MB zip gives Ceiling(1.2) = "2MB",
            // and this value is what Execute logs.
            UnEncryptFileSize = $"{Math.Ceiling((double)new FileInfo(CombineWorkDir("标书\\投标文件.zip")).Length / 1024 / 1024)}MB";
            pbar.SetPercent(45, "正在加密文件");

            //生成签名
            dataModel.TBFileDigitalSignal = GIssuance.Security.Sign(CombineWorkDir("标书\\投标文件.zip"));

            //加密文件并计算HASH
            string enOrgFilePath = "", DeSymmetryKeyBase64 = "";     //加密后的，和原始AES密钥的base64
            // The call returns the digital envelope in Base64, and through out parameters it gives
            // the encrypted file's path and the symmetric key in Base64.
            string DigitalEnvelopeBase64 = GIssuance.SecurityService<ISecurityExtension>().EncryptFile(CombineWorkDir("标书\\投标文件.zip"), DataModel<DModel>.Current.招标加密公钥, out enOrgFilePath, out DeSymmetryKeyBase64);

            //生成数据
            dataModel.FileGLGuid = dataModel.JiaoYanNumber;
            // A placeholder is rendered into the Cryptograph element instead of the ciphertext, so
            // the template engine never holds the whole encrypted file; the splice below replaces
            // it.
            dataModel.Cryptograph = "__XX_Cryptograph_XX_";
            dataModel.Ehash = SecurityHelper.SHA1FileHash(enOrgFilePath);      //加密文件的SHA1Hash
            // The second hash, which reads the whole file as text, is computed only for encrypted
            // files under 50 × 1024 × 1024 = 52,428,800 bytes, and a mismatch aborts the build.
            if (new FileInfo(enOrgFilePath).Length < 50 * 1024 * 1024)
            {
                string calculate = dataModel.GetSha1Hash(File.ReadAllText(enOrgFilePath));      //计算SHA1时，增加一步判断，使用 File.ReadAllText进行校验 
                if (dataModel.Ehash != calculate)
                    throw new Exception("标书文件计算Ehash验证不一致，请联系运维人员。");
            }

            dataModel.DigitalEnvelope = DigitalEnvelopeBase64;                 //数字信封
            // OrgHash stores the symmetric key, then "★★★", then the SHA1 of the plain zip;
            // verification later splits on '★' and keeps element 0, which is the key part.
            dataModel.OrgHash = DeSymmetryKeyBase64 + "★★★" + getSHA1FromFile(CombineWorkDir("标书\\投标文件.zip"));  //5.23 此处保存SymmetryKey+★★★+投标文件.zip的源码的hash值
            GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\TBFileInfo.xml"), CombineWorkDir("标书\\TBFileInfo.xml"), dataModel);  //保存Ehash之后 编译上传


            string txt = File.ReadAllText(CombineWorkDir("标书\\TBFileInfo.xml"));
            // If the placeholder is present, the file is rebuilt as the text before the
            // placeholder, then the encrypted file's text, then the text after it.
            if (txt.Contains("__XX_Cryptograph_XX_"))
            {
                GFileHelper.FileDelete(CombineWorkDir("标书\\TBFileInfo.xml"));
                // IndexOf finds the first occurrence, and the 20 skipped at the end is the length
                // of "__XX_Cryptograph_XX_".
                int index = txt.IndexOf("__XX_Cryptograph_XX_");//找到加密字段
                File.AppendAllText(CombineWorkDir("标书\\TBFileInfo.xml"), txt.Remove(index));//写入在加密之前的内容

                using (TextReader textReader = File.OpenText(enOrgFilePath))
                {
                    bool reading = false;
                    // The ciphertext is copied in chunks of 10 × 1024 × 1024 chars, so the whole
                    // file is never loaded into one string.
                    char[] buffer = new char[10 * 1024 * 1024];
                    do
                    {
                        int read = textReader.Read(buffer, 0, buffer.Length);    //当前读取了多少
                        File.AppendAllText(CombineWorkDir("标书\\TBFileInfo.xml"), new string(buffer, 0, read)); //上传字符串                          
                        // The do-while always performs one read, so an empty encrypted file still
                        // appends an empty string before the loop ends.
                        reading = textReader.Peek() == -1;   //如果读取完毕，最后停止
                    }
                    while (reading == false);

                }
                File.AppendAllText(CombineWorkDir("标书\\TBFileInfo.xml"), txt.Substring(index + 20));//写入在加密文件之后的内容    
            }
            pbar.SetPercent(60, "正在验证文件");

            #region 20.31 验证标书是否正确生成
            // Verification splits the output back into the XML part (DecryptTBFileInfo.xml) and
            // the ciphertext (Decrypt.zip.base64Enc), then decrypts, unzips and inspects the
            // result.
            try
            {
                #region 20.33 解决大文件下读取失败问题，分割文件读取，判断是否为Base64编码，写入一个小的base64文件，验证加解密

                try
                {

                    // Both split files are deleted first because every write below appends.
                    GFileHelper.FileDelete(CombineWorkDir("标书\\DecryptTBFileInfo.xml"));
                    GFileHelper.FileDelete(CombineWorkDir("标书\\Decrypt.zip.base64Enc"));

                    // read counts characters consumed. start ends up just after "<Cryptograph>",
                    // and end ends up just before "</Cryptograph>".
                    int read = 0, start = -1, end = -1;
                    using (TextReader textReader = File.OpenText(CombineWorkDir("标书\\TBFileInfo.xml")))
                    {
                        while (textReader.Peek() != -1)
                        {
                            read++;
                            // After each '<', up to 12 characters are read into the buffer; a
                            // further '<' restarts the fill at index 0, so the buffer holds the
                            // text after the last '<' seen.
                            if ((ushort)textReader.Read() == '<')
                            {
                                int i = 0;
                                char[] buffer = new char[12];
                                while (i < buffer.Length && textReader.Peek() != -1)
                                {
                                    buffer[i] = (char)textReader.Read();
                                    read++;
                                    i = buffer[i] == '<' ? 0 : i + 1;
                                }
                                // "Cryptograph>" and "/Cryptograph" are both 12 characters. For
                                // "<a><Cryptograph>XYZ</Cryptograph></a>", start = 16 and end = 32
                                // − 13 = 19, the length of "<a><Cryptograph>XYZ".
                                if (new string(buffer, 0, buffer.Length) == "Cryptograph>")
                                    start = read;
                                if (new string(buffer, 0, buffer.Length) == "/Cryptograph")
                                    end = read - 13;
                            }
                        }
                    }
                    // Without both tag positions, the exception sends control to the block-based
                    // fallback below.
                    if (!(read > 0 && start > -1 && end > -1))
                        throw new Exception("验证文件拆分失败，请尝试重新生成。");

                    using (TextReader textReader = File.OpenText(CombineWorkDir("标书\\TBFileInfo.xml")))
                    {
                        // The first start characters, through "<Cryptograph>", go to the XML part.
                        // Characters from start to end go to the ciphertext in slices of at most
                        // 5,000,000. The remaining read − end characters, from "</Cryptograph>"
                        // on, complete the XML part; in the example that is 37 − 19 = 18
                        // characters.
                        char[] buffer = new char[start];
                        textReader.Read(buffer, 0, buffer.Length);
                        File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), new string(buffer, 0, buffer.Length)); //上传字符串  

                        int read2 = start;
                        while (read2 < end)
                        {
                            int tmp = (read2 + 5000000 <= end) ? 5000000 : end - read2;
                            buffer = new char[tmp];
                            read2 += textReader.Read(buffer, 0, buffer.Length);
                            File.AppendAllText(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), new string(buffer, 0, buffer.Length)); //上传字符串          
                        }
                        buffer = new char[read - end];
                        textReader.Read(buffer, 0, buffer.Length);
                        File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), new string(buffer, 0, buffer.Length)); //上传字符串          

                    }
                    // Loading the XML part checks that the split produced well-formed XML; a
                    // failure falls through to the fallback.
                    XmlDocument doc = new XmlDocument();
                    doc.Load(CombineWorkDir("标书\\DecryptTBFileInfo.xml"));



                }
                catch (Exception splitError)
                {
                    //拆分方法一失败时，按块读取并以标签位置拆分
                    ServiceManager.LogError("拆分方法一异常", splitError);
                    GFileHelper.FileDelete(CombineWorkDir("标书\\DecryptTBFileInfo.xml"));
                    GFileHelper.FileDelete(CombineWorkDir("标书\\Decrypt.zip.base64Enc"));

                    // The fallback reads blocks of 5 × 1024 × 1024 chars and routes each block by
                    // which Cryptograph tags it contains.
                    using (TextReader textReader = File.OpenText(CombineWorkDir("标书\\TBFileInfo.xml")))
                    {
                        bool finished = false;
                        bool passedEnd = false;   //是否已读过加密字段的结束标签
                        string block;
                        int blockSize = 5 * 1024 * 1024;
                        // The 200 extra chars are room for extending a block until no tag is cut
                        // at its end; going past that room throws.
                        char[] buffer = new char[blockSize + 200];
                        do
                        {
                            int count = textReader.Read(buffer, 0, blockSize);
                            block = new string(buffer, 0, count);
                            // A block whose last '<' comes after its last '>' ends inside a tag,
                            // so one more character is read until the tag closes.
                            while (block.LastIndexOf("<") > block.LastIndexOf(">"))   //保证标签完整
                            {
                                textReader.Read(buffer, count, 1);
                                count++;
                                block = new string(buffer, 0, count);
                                if (count >= buffer.Length)
                                    throw new Exception("查找超过了预置字符集长度，请联系运维人员。");
                            }

                            if (block.Contains("<Cryptograph>") && block.Contains("</Cryptograph>"))
                            {
                                int begin = block.IndexOf("<Cryptograph>");
                                int finish = block.IndexOf("</Cryptograph>");
                                // 13 is the length of "<Cryptograph>". The text through the start
                                // tag and the text from the end tag onward go to the XML part, and
                                // the text between them goes to the ciphertext.
                                File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), block.Remove(begin + 13));
                                File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), block.Substring(finish));
                                File.AppendAllText(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), block.Substring(begin + 13, finish - begin - 13));
                            }
                            else if (block.Contains("<Cryptograph>"))
                            {
                                int begin = block.IndexOf("<Cryptograph>");
                                File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), block.Remove(begin + 13));
                                File.AppendAllText(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), block.Substring(begin + 13));
                            }
                            else if (block.Contains("</Cryptograph>"))
                            {
                                // From here on, blocks that contain neither tag go to the XML
                                // part; until then such blocks are appended to the ciphertext.
                                passedEnd = true;
                                int finish = block.IndexOf("</Cryptograph>");
                                File.AppendAllText(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), block.Remove(finish));
                                File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), block.Substring(finish));
                            }
                            else if (!passedEnd)
                            {
                                File.AppendAllText(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), block);
                            }
                            else
                            {
                                File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), block);
                            }
                            // The loop stops once Peek reports the end of the reader.
                            finished = textReader.Peek() == -1;
                        }
                        while (finished == false);
                    }
                }
                #endregion

                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(CombineWorkDir("标书\\DecryptTBFileInfo.xml"));
                string DigitalEnvelope = xDoc.SelectSingleNode("//DigitalEnvelope")?.InnerText;
                // For example "K★★★H" splits into "K", "", "", "H", and element 0 ("K") is the key
                // passed to decryption.
                string OrgHash = xDoc.SelectSingleNode("//OrgHash")?.InnerText?.Split(new char[] { '★' })[0];
                // Decryption uses the envelope and key read back from the written file, not the
                // in-memory values, so a flaw in the written output shows up here.
                GIssuance.SecurityService<ISecurityExtension>().DecryptAndValidateFile(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), CombineWorkDir("标书\\Decrypt.zip"), DigitalEnvelope, OrgHash, DataModel<DModel>.Current.招标加密公钥);  //自校验

                // The zip is unpacked under CombineUnZipDir, which is a GUID temp folder unless
                // Export_PDFFiles has set TempUnZipPath.
                ZipHelper.UnZipFile(CombineWorkDir("标书\\Decrypt.zip"), CombineUnZipDir("标书\\Decrypt"), false);
                if (!GIssuance.File.IsExists(CombineUnZipDir("标书\\Decrypt\\TB.xml"))) throw new Exception("验证不通过[缺失 TB.xml]");
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(CombineUnZipDir("标书\\Decrypt\\TB.xml"));
                // The package must contain at least one XiangMuInfo/BiaoShu/TBFiles node.
                XmlNodeList xmlList = xmlDoc.SelectNodes("XiangMuInfo/BiaoShu/TBFiles");
                if (xmlList == null || xmlList.Count == 0) throw new Exception("标书文件里投标文件目录缺失,请重新生成标书！");

            }
            catch (Exception ex)
            {
                // On any verification failure the work folder is removed and the original
                // exception propagates to Execute, which logs it.
                GFileHelper.DirectoryDelete(CombineWorkDir("标书"));
                throw;
            }
            #endregion

            pbar.SetPercent(65, "落地输出文件");                               //输出文件            
            // The spliced XML becomes the encrypted output file, and the plain zip is kept beside
            // it, each with the region's extension.
            GFileHelper.FileCopy(CombineWorkDir("标书\\TBFileInfo.xml"), Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（加密）{ServiceManager.Region.扩展名.投标文件}"));
            GFileHelper.FileCopy(CombineWorkDir("标书\\投标文件.zip"), Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（未加密）{ServiceManager.Region.扩展名.未加密投标文件}"));
            pbar.SetPercent(99, "生成成功");                               //标书生成成功
            // The build time and the encrypted file's path are stored in the data model only after
            // all copies succeed.
            DataModel<DModel>.Current.最后一次生成时间 = DateTime.Now;
            DataModel<DModel>.Current.最后一次标书位置 = Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（加密）{ServiceManager.Region.扩展名.投标文件}"); ;
        }





        /// <summary>
        /// Hashes the file with SHA1 and returns uppercase hex without dashes; bytes 0A 1B give
        /// "0A1B". Open or read errors propagate to the caller.
        /// </summary>
        static string GetFileHash(string path)
        {
            var sha1 = SHA1.Create();
            var fileStream = new FileStream(path, FileMode.Open);
            byte[] array = sha1.ComputeHash(fileStream);
            fileStream.Close();
            return BitConverter.ToString(array).Replace("-", "");
        }


        #region 计算文件SHA1
        /// <summary>
        /// 计算文件文件的SHA1
        /// </summary>
        /// <param name="pathName">文件所在路径</param>
        /// <returns>SHA1</returns>
        public static string getSHA1FromFile(string pathName)
        {
            // Returns the same uppercase hex format as GetFileHash (X2 per byte), but any
            // exception yields an empty string instead of propagating.
            string SHA1 = string.Empty;
            try
            {
                FileStream fs = new FileStream(pathName, FileMode.Open);
                SHA1 ge7file = new SHA1CryptoServiceProvider();
                byte[] a = ge7file.ComputeHash(fs);
                fs.Close();
                StringBuilder str = new StringBuilder();

                for (int i = 0; i < a.Length; i++)
                {
                    str.Append(a[i].ToString("X2"));
                }
                SHA1 = str.ToString();
                return SHA1;
            }
            catch
            {
                return SHA1;
            }
        }
        #endregion

        /// <summary>
        /// Resolves a path relative to the current solution's work directory, which is read on each
        /// call.
        /// </summary>
        static string CombineWorkDir(string value) =>
               Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, value);

        /// <summary>
        /// Shared by all callers: the first use of CombineUnZipDir creates a GUID folder under the
        /// temp path, and it is reused until Export_PDFFiles resets it.
        /// </summary>
        static string TempUnZipPath = "";
        static string CombineUnZipDir(string value)
        {
            if (string.IsNullOrEmpty(TempUnZipPath))
                TempUnZipPath = Path.Combine(Path.GetTempPath(), "GEBUNZIP", Guid.NewGuid().ToString());
            return Path.Combine(TempUnZipPath, value);
        }

        public override void ExportPDFFiles(string path, string name)
        {
            Export_PDFFiles(path, name);
        }
        public void Export_PDFFiles(string path, string fileName)
        {
            try
            {
                pbar.SetPercent(5, "正在准备导出PDF文件");
                // Pointing TempUnZipPath at the output folder makes CombineUnZipDir write the
                // chapter files there; the finally block clears it so the next build gets a new
                // temp folder.
                TempUnZipPath = Path.Combine(path, fileName);
                // Earlier chapter exports are deleted first, so the folder holds only this run's
                // files.
                GFileHelper.DirectoryDelete(Path.Combine(TempUnZipPath, "投标文件按章节导出"));
                pbar.SetPercent(15, "正在按章节导出PDF文件");
                // Technical nodes are named by DocumentID minus their catalog; all other nodes use
                // their title passed through ToSafeFileName, with the output file's extension.
                foreach (DocumentNode node in StructureModel<GModel>.Current.编制文件)//编制文件下的节点
                {
                    if (node.OutFile == null) continue;
                    else if (node.FileSegment is 技术标节点)
                        GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineUnZipDir($"投标文件按章节导出\\{node.OutFile.DocumentID.Replace(node.Catalog, "")}{Path.GetExtension(node.OutFile.OutFilePath())}"));
                    else if (node.FileSegment is 其他材料节点)
                        GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineUnZipDir($"投标文件按章节导出\\{node.Title.ToSafeFileName()}{Path.GetExtension(node.OutFile.OutFilePath())}"));
                    else
                        GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineUnZipDir($"投标文件按章节导出\\{node.Title.ToSafeFileName()}{Path.GetExtension(node.OutFile.OutFilePath())}"));
                }

                foreach (DocumentNode node in StructureModel<GModel>.Current.编制清单)//编制清单下的节点
                {
                    if (node.OutFile != null)
                        GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineUnZipDir($"投标文件按章节导出\\{node.Title.ToSafeFileName()}{Path.GetExtension(node.OutFile.OutFilePath())}"));
                }

                pbar.SetPercent(70, "正在下载企业库扫描件生成PDF中");
                // Merging runs after the copies, but it builds its bookmarks from 签章文件 and their
                // output paths, not from the copied files.
                MergPDF(TempUnZipPath, fileName);
                Process.Start(TempUnZipPath);
            }
            catch (Exception e)
            { ServiceManager.LogAndShow("导出失败", e); }
            finally { TempUnZipPath = string.Empty; }
        }

        /// <summary>
        /// Builds a bookmark tree from the signature nodes, optionally appends scanned company
        /// files, and merges everything into "&lt;name&gt;_投标文件（打印用）.pdf".
        /// </summary>
        private static void MergPDF(string outPutPath, string FileName)
        {
            List<Outline> outlines = new List<Outline>();
            Dictionary<string, Outline> Dic = new Dictionary<string, Outline>();

            Outline outline;//定义书签变量
            // A node is attached to its parent only if the parent's Catalog was added earlier in
            // this loop; a node whose parent is not found at all becomes a root. Dictionary.Add
            // throws on a duplicate Catalog.
            foreach (var item in StructureModel<GModel>.Current.签章文件)//循环所有章节目录
            {
                outline = new Outline { title = item.Title };
                SignatureNode node = StructureModel<GModel>.Current.签章文件.FindParent(item);//查找该目录的父目录
                if (node == null) outlines.Add(outline);
                if (node != null && Dic.ContainsKey(node.Catalog))
                {
                    outline.Parent = Dic[node.Catalog];                                 //如果父目录存在，将该目录的父节点指向父目录
                    if (outline.Parent.items == null) outline.Parent.items = new List<Outline>();
                    outline.Parent.items.Add(outline);                                //为了书签层级，往父目录内插入子节点 
                }
                // Nodes without an output file remain bookmarks with no target.
                if (item.OutFile != null)
                    outline.target = item.OutFile.OutFilePath();                   //如果文件存在，则将书签指向该文件
                Dic.Add(item.Catalog, outline);
            }
            //---添加荣誉彩印方案----
            string saveFile = Path.Combine(ServiceManager.ExesRoot, $"temp.pdf");
            // This is the same temp folder that GetNoteImgFileByName downloads into; it is created
            // first and deleted in the background after the merge.
            string tempPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");
            GFileHelper.DirectoryCreate(tempPath);
            // The scan section is added only when the company library has entries and at least one
            // chapter PDF was produced.
            if (CompanyPkg.G7BRIRALIN.企业.Count > 0)//如果企业库有企业信息
            {
                var outline1 = new Outline { title = "扫描件打印" };
                var outline2 = outline1.items = new List<Outline>();
                var outlines_Points = GetNoteImgFileByName();
                if (outlines_Points != null && outlines_Points.Count > 0) outline1.items.AddRange(outlines_Points);
                if (outline1.items.Count > 0) outlines.Add(outline1);
            }
            //---添加荣誉彩印方案----
            string fileName = Path.Combine(outPutPath, FileName + "_投标文件（打印用）.pdf");
            PDFHelper.MergePdfFilesInsertFileName(saveFile, fileName, outlines, false, true, true);
            //删除下载的临时文件
            Task.Run(() =>
            {
                // Background deletion errors are only logged and do not affect the export's
                // result.
                try { GFileHelper.DirectoryDelete(tempPath); }
                catch (Exception e) { ServiceManager.LogError("下载企业库附件，删除文件失败：", e); }
            });
        }
        /// <summary>
        /// 下载新点诚信库扫描件到本地，转换成PDF，并生成书签层级数据列表
        /// </summary>
        /// <returns></returns>
        private static List<Outline> GetNoteImgFileByName()
        {
            var newLists = new List<Outline>();
            try
            {
                string saveFile = Path.Combine(ServiceManager.ExesRoot, $"temp.pdf");
                string fileName = string.Empty;
                int filecount = 0;

                // The service is initialised before the file IDs are requested; when AllImgFileIDs
                // is empty, an empty list is returned.
                BRIRALINWebServiceAdapter.InitBRIRALINWebService();
                BRIRALIN_FJInfo briralin_fjInfo = BRIRALINWebServiceAdapter.GetBRIRALINFileIds();
                string DirOutPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");
                if (!string.IsNullOrEmpty(briralin_fjInfo.AllImgFileIDs))
                {
                    // The server reply is split on '★'. Element 0 is the folder or file name used
                    // for download and lookup, and element 1 is the file count; fewer than two
                    // parts throws.
                    string[] arrImageByID = BRIRALINWebServiceAdapter.GetHyScanFileOnServer(briralin_fjInfo.AllImgFileIDs).Split(new char[] { '★' });
                    if (arrImageByID.Length > 1)
                    {
                        fileName = arrImageByID[0];
                        filecount = Convert.ToInt32(arrImageByID[1]);
                    }
                    else
                    {
                        throw new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！");
                    }

                    //将图片文件下载到本地
                    string guid = GuidHelper.GetGuidN();
                    // Each download uses a new GUID zip name, so repeated exports do not overwrite
                    // each other's archives.
                    string tempZipName = guid + ".zip";
                    string filePath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN", tempZipName);
                    BRIRALINWebServiceAdapter.getImgPDFs(fileName, filecount, filePath);
                    ZipHelper.UnZipFile(filePath, DirOutPath);
                    // The finish notice is sent in the background after unzipping, and its failure
                    // is only logged.
                    Task.Run(() =>
                    {
                        try
                        {
                            BRIRALINWebServiceAdapter.HyScanFileDownFinish(fileName); //告诉新点诚信库，已经完成读取操作
                        }
                        catch (Exception e) { ServiceManager.LogError("下载企业库附件，删除新点诚信库网络服务器文件失败：", e); }
                    });
                    foreach (var EachChapter in briralin_fjInfo.EachChapterNameAndImgFileID)
                    {
                        string chapterName = EachChapter.Key;
                        // The chapter's IDs are comma-separated with the trailing comma trimmed;
                        // "12,34," gives "12" and "34", and an empty value skips the chapter.
                        string fileids = EachChapter.Value.TrimEnd(',');


                        if (!string.IsNullOrEmpty(fileids))
                        {
                            List<Outline> outlines = new List<Outline>();
                            foreach (var item in fileids.Split(','))
                            {
                                string FilePath = Path.Combine(DirOutPath, fileName);                                //这样读取扫描件文件夹所有文件动态获取文件名
                                DirectoryInfo folder = new DirectoryInfo(FilePath);
                                // Files are matched by ID with any extension; when several match,
                                // the last in the enumeration is used.
                                FileInfo[] files = folder.GetFiles(item + ".*");
                                string filePathName = string.Empty;
                                foreach (FileInfo file in files)
                                {
                                    filePathName = file.FullName;
                                }
                                string saveImageToPdf = Path.Combine(DirOutPath, fileName, item + ".pdf");   //插入图片后生成的PDF保存路径
                                // Word files are converted and images are inserted into a PDF
                                // named "<id>.pdf"; any other type produces no PDF, and that
                                // bookmark gets an empty target.
                                if (GFileHelper.IsDocName(filePathName) || GFileHelper.IsDocxName(filePathName))   //如果是doc或docx文档，需要转换为pdf，然后合并
                                {
                                    WordHelper.WordSaveToPDF(filePathName, saveImageToPdf, true);                                     //word转pdf
                                }
                                else if (GFileHelper.IsImageName(filePathName))
                                {
                                    PDFHelperOfIText7.InsertImgToPdf(filePathName, saveImageToPdf);                                           //将图片插入到pdf中
                                }
                                //获取文档名称并使用
                                Outline outline = new Outline { title = item, target = File.Exists(saveImageToPdf) ? saveImageToPdf : "" };
                                outlines.Add(outline);
                            }
                            // Each chapter's PDFs are merged into a GUID-named file, which becomes
                            // the target of the chapter bookmark.
                            string saveAllimageToPdf = Path.Combine(DirOutPath, GuidHelper.GetGuidN() + ".pdf");   //插入所有图片后生成的PDF保存路径
                            PDFHelper.MergePdfFilesInsertFileName(saveFile, saveAllimageToPdf, outlines);    //合并本章节所有图片
                            newLists.Add(new Outline { title = chapterName, target = saveAllimageToPdf });
                        }
                    }
                }

            }
            catch (Exception e)
            {
                throw e;
            }
            // The list holds one outline per chapter with IDs, in the order the chapters are
            // enumerated.
            return newLists;
        }

    }
}
