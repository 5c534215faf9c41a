/*
 * Turns a packaged bid file into navigation menus, or exports its documents, depending on its
 * FileSort. For FileSort.呼叫文件 the file's bytes are reversed into a temp copy that is unzipped,
 * project fields come from ProMenu.xml, and PDF entries come from Menu.xml. For FileSort.解密文件 an
 * outer archive is unzipped, CA.TBWJ is decrypted with the text of CA.txt into Decrypt.zip, that
 * is unzipped, and ProMenu.xml, TenderInfo.xml and PdfXml.xml are read. ExportFile unpacks the
 * same way but copies the PDFs and a bill-of-quantities attachment into an emptied folder. Paths
 * read from XML go through ResolveInside, and every XML file is loaded by LoadXmlDocument.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;

namespace TORVIVO.ComnViewerV5.TorleTo
{
    /// <summary>
    /// Holds no fields, so each call works only on the paths it is given plus fresh GUID-named temp
    /// paths.
    /// </summary>
    public class ZTViewer_v1_0
    {
        /// <summary>
        /// Returns the menu for the supported kinds and throws for the rest. Only
        /// AggregateException is caught and flattened; any other exception, including the plain
        /// ones thrown here, reaches the caller unchanged.
        /// </summary>
        public ObservableCollection<NavMenu> OpenFile(FileSort sort, string file, string destpath)
        {
            try
            {
                ObservableCollection<NavMenu> menu = new ObservableCollection<NavMenu>();
                switch (sort)
                {
                    case FileSort.呼叫文件:
                        {
                            // A new GUID name per call keeps concurrent or repeated opens from
                            // sharing a temp file; the file is not deleted here.
                            string tmpfile = Path.Combine(Path.GetTempPath(), GuidHelper.GetGuid());
                            // The unzip step that follows reads this reversed copy, not the
                            // original file.
                            GFileHelper.ReverseBytes(file, tmpfile);
                            // Unlike ExportFile, contents are extracted under destpath, so the PDF
                            // paths given to SignaturePageModel stay valid after this method
                            // returns.
                            string tmpPath = Path.Combine(destpath, "招标文件");
                            ZipHelper.UnZipFile(tmpfile, tmpPath);
                            //读取项目信息
                            Dictionary<string, string> dicProject = new Dictionary<string, string>
                            {
                                { "项目编号", LoadXmlDocument(Path.Combine(tmpPath, "Xml", "ProMenu.xml")).SelectSingleNode("//field[@name='项目编码']")?.InnerText},
                                { "项目名称", LoadXmlDocument(Path.Combine(tmpPath, "Xml", "ProMenu.xml")).SelectSingleNode("//field[@name='项目名称']")?.InnerText},
                                { "标段编号", LoadXmlDocument(Path.Combine(tmpPath, "Xml", "ProMenu.xml")).SelectSingleNode("//field[@name='标段编号']")?.InnerText},
                                { "标段名称", LoadXmlDocument(Path.Combine(tmpPath, "Xml", "ProMenu.xml")).SelectSingleNode("//field[@name='标段名称']")?.InnerText},
                                { "招标人", LoadXmlDocument(Path.Combine(tmpPath, "Xml", "ProMenu.xml")).SelectSingleNode("//field[@name='建设单位']")?.InnerText},
                                { "招标代理", LoadXmlDocument(Path.Combine(tmpPath, "Xml", "ProMenu.xml")).SelectSingleNode("//field[@name='招标代理']")?.InnerText},
                                { "是否暗标", LoadXmlDocument(Path.Combine(tmpPath, "Xml", "MethodSettingPage.xml")).SelectSingleNode("//node") is XmlElement nodeTender? (nodeTender.ReadNodeAttribute("ismingan", "1") == "2"?"是":"否") :"否"},
                            };
                            // In the dictionary above, ProMenu.xml is loaded once per entry. A
                            // missing field leaves a null value through ?., while a missing file
                            // throws from LoadXmlDocument. 是否暗标 is 是 only when the first node
                            // element's ismingan attribute reads "2"; any other value, the "1"
                            // passed as the second argument, or no node gives 否.
                            menu.Add(new NavMenu("项目信息", new PM_项目信息页面(dicProject), ""));

                            //读取文件
                            XmlDocument xmlMenu = LoadXmlDocument(Path.Combine(tmpPath, "Menu.xml"));
                            // //menu matches menu elements at any depth, so nested menus are
                            // flattened into one list.
                            foreach (XmlElement node in xmlMenu.SelectNodes("//menu"))
                            {
                                string name = node.GetAttribute("name")?.Trim();

                                // These three named entries are never shown.
                                if (name == "生成招标文件" || name == "证件扫描件" || name == "招标信息")
                                {
                                    continue;
                                }

                                // A missing pdf attribute gives "", so the path becomes the Pdf
                                // folder itself, File.Exists returns false, and the entry is
                                // skipped. A value that resolves outside tmpPath throws instead
                                // and aborts the whole open.
                                string pdfPath = ResolveInside(tmpPath, "Pdf", node.GetAttribute("pdf")?.Trim());

                                if (File.Exists(pdfPath))
                                {
                                    // The decrypt branch joins parent and child names with "/", so
                                    // a slash inside a name is swapped for the full-width ／ to
                                    // keep the two apart.
                                    menu.Add(new NavMenu(name?.Replace("/","／"), new SignaturePageModel(pdfPath, false,true), ""));
                                }
                            }

                            break;
                        }
                    case FileSort.答疑文件:
                        // Thrown as a plain Exception, this bypasses the catch below.
                        throw new Exception("解析失败，不支持答疑文件");
                    case FileSort.解密文件:
                        {
                            // The outer archive is unpacked straight into destpath and must
                            // contain CA.txt and CA.TBWJ.
                            GIssuance.Zip.UnZip(file, destpath);

                            // The whole file text, untrimmed, is passed as the third argument to
                            // Decrypt.
                            string ca = File.ReadAllText(Path.Combine(destpath, "CA.txt"));

                            GIssuance.Security.Decrypt(Path.Combine(destpath, "CA.TBWJ"), Path.Combine(destpath, "Decrypt.zip"), ca);

                            string tmpPath = Path.Combine(destpath, "Decrypt");

                            // Decrypt.zip must exist by now; its contents go to destpath\Decrypt,
                            // which then serves as the base for every later path.
                            GIssuance.Zip.UnZip(Path.Combine(destpath, "Decrypt.zip"), tmpPath);

                            //读取项目信息
                            Dictionary<string, string> dicProject = new Dictionary<string, string>
                            {
                                { "项目编号", LoadXmlDocument(Path.Combine(tmpPath, "Xml", "ProMenu.xml")).SelectSingleNode("//field[@name='项目编码']")?.InnerText},
                                { "项目名称", LoadXmlDocument(Path.Combine(tmpPath, "Xml", "ProMenu.xml")).SelectSingleNode("//field[@name='项目名称']")?.InnerText},
                                { "标段编号", LoadXmlDocument(Path.Combine(tmpPath, "Xml", "ProMenu.xml")).SelectSingleNode("//field[@name='标段编号']")?.InnerText},
                                { "标段名称", LoadXmlDocument(Path.Combine(tmpPath, "Xml", "ProMenu.xml")).SelectSingleNode("//field[@name='标段名称']")?.InnerText},
                                { "招标人", LoadXmlDocument(Path.Combine(tmpPath, "Xml", "ProMenu.xml")).SelectSingleNode("//field[@name='建设单位']")?.InnerText},
                                { "招标代理", LoadXmlDocument(Path.Combine(tmpPath, "Xml", "ProMenu.xml")).SelectSingleNode("//field[@name='招标代理']")?.InnerText},
                                { "是否暗标", LoadXmlDocument(Path.Combine(tmpPath, "Xml", "MethodSettingPage.xml")).SelectSingleNode("//node") is XmlElement nodeTenderInfo? (nodeTenderInfo.ReadNodeAttribute("ismingan", "1") == "2"?"是":"否") :"否"},
                            };
                            menu.Add(new NavMenu("项目信息", new PM_项目信息页面(dicProject), ""));
                            //读取开标信息
                            Dictionary<string, string> dicKaiBiao = new Dictionary<string, string>();
                            // Each field element's name attribute becomes a key. Dictionary.Add
                            // throws if two fields share a name, so a duplicate in TenderInfo.xml
                            // fails the whole open.
                            var xmlTenderInfo = LoadXmlDocument(Path.Combine(tmpPath, "Xml", "TenderInfo.xml"));
                            foreach (XmlElement field in xmlTenderInfo.SelectNodes("//field"))
                            {
                                dicKaiBiao.Add(field.ReadNodeAttribute("name"), field.InnerText);
                            }
                            menu.Add(new NavMenu("开标信息", new PM_项目信息页面(dicKaiBiao), ""));

                            //读取文件
                            XmlDocument xmlMenu = LoadXmlDocument(Path.Combine(tmpPath, "Xml", "PdfXml.xml"));
                            foreach (XmlElement node in xmlMenu.SelectNodes("//menu"))
                            {
                                // A menu element with no text of its own has no PDF and becomes a heading
                                // with no page; its children (with their own paths) are still added below.
                                if (string.IsNullOrEmpty(node.SelectSingleNode("text()")?.Value))
                                {
                                    menu.Add(new NavMenu(node.ReadNodeAttribute("name")?.Replace("/", "／"), null, ""));
                                }
                                else
                                {
                                    // Unlike the 呼叫文件 branch, there is no File.Exists check, so a
                                    // listed but absent PDF still gets an entry.
                                    menu.Add(new NavMenu(node.ReadNodeAttribute("name")?.Replace("/", "／"), new SignaturePageModel(ResolveInside(tmpPath, node.SelectSingleNode("text()")?.Value), false, true), ""));
                                }
                                foreach (XmlElement node1 in node.SelectNodes("child"))
                                {
                                    // Child entries are flattened under their parent as
                                    // "parent/child". For example, parent "A/B" and child "C" give
                                    // "A／B/C", because the inner slash was replaced first.
                                    menu.Add(new NavMenu($"{node.ReadNodeAttribute("name")?.Replace("/", "／")}/{node1.ReadNodeAttribute("name")?.Replace("/", "／")}", new SignaturePageModel(ResolveInside(tmpPath, node1.InnerText), false, true), ""));
                                }
                            }
                            break;
                        }
                    case FileSort.未加密文件:
                        throw new Exception("解析失败，不支持未加密投标文件");
                    case FileSort.限制价格文件:
                        throw new Exception("解析失败，不支持控制价文件");
                    default:
                        throw new Exception("解析失败，不支持的文件类型");
                }
                return menu;
            }
            catch (AggregateException ex)
            {
                // Inner messages are joined with commas and the trailing comma trimmed. For
                // example, "x" and "y" give "x,y,", then "x,y". Trim(',') also strips commas at
                // the ends of the messages themselves. The rethrown Exception carries only this
                // text, without the inner exceptions.
                string errMsg = "";
                foreach (var inner in ex.InnerExceptions)
                {
                    errMsg += string.Format("{0},", inner.Message);
                }
                errMsg = errMsg.Trim(',');
                ServiceManager.LoggerFacade.Error(errMsg);
                throw new Exception(errMsg);
            }
        }

        /// <summary>
        /// Empties destpath first, then copies documents into it under names built from the menu
        /// names. Errors are handled as in OpenFile.
        /// </summary>
        public void ExportFile(FileSort sort, string file, string destpath)
        {
            try
            {
                // Deleting before creating leaves destpath empty, so earlier exports never mix in.
                // Its old contents are lost even if the kind turns out to be unsupported.
                GFileHelper.DirectoryDelete(destpath, 5);
                GFileHelper.DirectoryCreate(destpath, 5);

                switch (sort)
                {
                    case FileSort.呼叫文件:
                        {
                            string tmpfile = Path.Combine(Path.GetTempPath(), GuidHelper.GetGuid());
                            GFileHelper.ReverseBytes(file, tmpfile);
                            // Extracting to a separate GUID temp folder keeps destpath holding
                            // only the exported copies.
                            string tmpPath = Path.Combine(Path.GetTempPath(), GuidHelper.GetGuid(), "招标文件");
                            ZipHelper.UnZipFile(tmpfile, tmpPath);

                            XmlDocument xmlMenu = LoadXmlDocument(Path.Combine(tmpPath, "Menu.xml"));
                            foreach (XmlElement node in xmlMenu.SelectNodes("//menu"))
                            {
                                string name = node.GetAttribute("name")?.Trim();
                                if (name == "生成招标文件" || name == "证件扫描件" || name == "招标信息")
                                {
                                    continue;
                                }
                                string pdfPath = ResolveInside(tmpPath, "Pdf", node.GetAttribute("pdf")?.Trim());
                                if (File.Exists(pdfPath))
                                    GFileHelper.FileCopy(pdfPath, Path.Combine(destpath, $"{name.ToSafeFileName(' ')}{Path.GetExtension(pdfPath)}"), 5);

                                // Every menu whose form is frmQingDan reloads ZtbAttachment.xml
                                // and copies the 清单ZB attachment to the same target name.
                                if (node.GetAttribute("form")?.Trim() == "frmQingDan")
                                {
                                    XmlElement xmlAttach = LoadXmlDocument(Path.Combine(tmpPath, "Xml", "ZtbAttachment.xml")).SelectSingleNode("//field[@name='清单ZB']") as XmlElement;
                                    if (xmlAttach != null)
                                    {
                                        // The file attribute is resolved against tmpPath itself,
                                        // not the Pdf folder, and the copy is named 招标工程量清单 with
                                        // the source's extension.
                                        if (File.Exists(ResolveInside(tmpPath, xmlAttach.GetAttribute("file")?.Trim())))
                                            GFileHelper.FileCopy(ResolveInside(tmpPath, xmlAttach.GetAttribute("file")?.Trim()), Path.Combine(destpath, $"招标工程量清单{Path.GetExtension(xmlAttach.GetAttribute("file")?.Trim())}"), 5);
                                    }
                                }
                            }
                            break;
                        }
                    case FileSort.解密文件:
                        {
                            // The outer archive goes to its own temp folder rather than destpath.
                            string unzipPath = Path.Combine(Path.GetTempPath(), GuidHelper.GetGuid());
                            GIssuance.Zip.UnZip(file, unzipPath);

                            string ca = File.ReadAllText(Path.Combine(unzipPath, "CA.txt"));

                            GIssuance.Security.Decrypt(Path.Combine(unzipPath, "CA.TBWJ"), Path.Combine(unzipPath, "Decrypt.zip"), ca);

                            string tmpPath = Path.Combine(Path.GetTempPath(), GuidHelper.GetGuid(), "投标文件");
                            GIssuance.Zip.UnZip(Path.Combine(unzipPath, "Decrypt.zip"), tmpPath);

                            XmlDocument xmlMenu = LoadXmlDocument(Path.Combine(tmpPath, "Xml", "PdfXml.xml"));
                            foreach (XmlElement node in xmlMenu.SelectNodes("//menu"))
                            {
                                // Only menus with their own text are copied; heading-only menus
                                // add nothing, though their children still do. No existence check
                                // is made before FileCopy.
                                if (!string.IsNullOrEmpty(node.SelectSingleNode("text()")?.Value))
                                {
                                    string pdfPath = ResolveInside(tmpPath, node.SelectSingleNode("text()")?.Value);
                                    // The name is read without ?. here, unlike in OpenFile.
                                    GFileHelper.FileCopy(pdfPath, Path.Combine(destpath, $"{node.ReadNodeAttribute("name").ToSafeFileName(' ')}{Path.GetExtension(pdfPath)}"), 5);
                                }
                                foreach (XmlElement node1 in node.SelectNodes("child"))
                                {
                                    string childPath = ResolveInside(tmpPath, node1.InnerText);
                                    // Child copies are named parent_child; for example, "A" and
                                    // "B" with a .pdf source give "A_B.pdf".
                                    GFileHelper.FileCopy(childPath, Path.Combine(destpath, $"{(node.ReadNodeAttribute("name") + "_" + node1.ReadNodeAttribute("name")).ToSafeFileName(' ')}{Path.GetExtension(childPath)}"), 5);
                                }
                            }

                            // The 清单TB attachment is looked up once, after all menus, and copied
                            // as 投标工程量清单 only if the field exists and its file is present.
                            XmlElement xmlAttach = LoadXmlDocument(Path.Combine(tmpPath, "Xml", "ZtbAttachment.xml")).SelectSingleNode("//field[@name='清单TB']") as XmlElement;
                            if (xmlAttach != null)
                            {
                                if (File.Exists(ResolveInside(tmpPath, xmlAttach.GetAttribute("file")?.Trim())))
                                    GFileHelper.FileCopy(ResolveInside(tmpPath, xmlAttach.GetAttribute("file")?.Trim()), Path.Combine(destpath, $"投标工程量清单{Path.GetExtension(xmlAttach.GetAttribute("file")?.Trim())}"), 5);
                            }
                            break;
                        }
                    case FileSort.限制价格文件:
                    default:
                        // FileSort.限制价格文件, and every kind not handled above, including 答疑文件 and
                        // 未加密文件, ends here.
                        throw new Exception("导出失败，不支持的文件类型");
                }
            }
            catch (AggregateException ex)
            {
                string errMsg = "";
                foreach (var inner in ex.InnerExceptions)
                {
                    errMsg += string.Format("{0},", inner.Message);
                }
                errMsg = errMsg.Trim(',');
                ServiceManager.LoggerFacade.Error(errMsg);
                throw new Exception(errMsg);
            }
        }

        /// <summary>
        /// 组合路径，并确认结果位于基础目录之内
        /// </summary>
        private static string ResolveInside(string basePath, params string[] parts)
        {
            // The base is normalized to a full path without a trailing separator so the checks
            // below compare like with like.
            string baseFull = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // GetFullPath collapses ".." segments. If a part is rooted, Path.Combine drops
            // everything before it, so an absolute path from XML is taken as is and then checked.
            string full = Path.GetFullPath(Path.Combine(basePath, Path.Combine(parts)));
            // A path is accepted when it equals the base or starts with the base plus a separator,
            // compared case-insensitively. The separator keeps a sibling such as C:\t\abc2 from
            // passing for base C:\t\abc. Anything else throws, naming only the combined parts.
            if (!string.Equals(full.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), baseFull, StringComparison.OrdinalIgnoreCase)
                && !full.StartsWith(baseFull + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                throw new Exception($"文件路径无效：{Path.Combine(parts)}");
            return full;
        }

        /// <summary>
        /// 加载xml文档
        /// </summary>
        private XmlDocument LoadXmlDocument(string xmlpath)
        {
            // A missing file throws with just its file name, which surfaces as the error for the
            // whole open or export.
            if (!File.Exists(xmlpath))
                throw new Exception($"没有找到文件{Path.GetFileName(xmlpath)}！");
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, DTD and external entity references in the file are not fetched
            // from elsewhere while loading.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(xmlpath);
            return xmlDocument;
        }
    }
}
