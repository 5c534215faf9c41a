/*
 * Adapts the bidding framework to one group of regional professions, selected at run time through
 * ServiceManager.Region.专业标识. CreateModel loads the caches and script adapters. SyncDatasFrom
 * builds a project from a tender archive, optionally seeded from an earlier bid archive.
 * ImportAndUpdateDY re-applies the same structural fixes after a tender file is imported again,
 * and InitWorkBench sets platform codes, change listeners, navigation flows and tools. All of
 * these work on the shared singletons DataModel<DModel>.Current (key/value data and documents) and
 * StructureModel<GModel>.Current (node trees), and the private helpers run in a fixed order after
 * each import: opening items, PDF conversion, node cleanup, attachment nodes, check rules, list
 * chapter type, step names, then opening names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml;
using TORVIVO.ComnBidderV5;
using TORVIVO.ComnBidderV5.Braletor;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.QualaFen
{
    /// <summary>
    /// Hooks into the framework by overriding GTBSolutionBase; every public override here is called
    /// by the host, not by other code in this class.
    /// </summary>
    public class ModuleBidder : GTBSolutionBase
    {
        public override string Version
        {
            get
            {
                // Reports the executing assembly's four-part version, so the number shown follows
                // whatever the build stamps into this add-in.
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public override void CreateModel()
        {
            // The data cache, structure cache, enterprise library and common bidder module are
            // loaded before the adapters are set, so the script bridge never sees an uninitialised
            // model.
            GCache.Init<DModel>();
            GCache.InitStructure<GModel>();
            G7BRIRALIN.Init();
            G8ComnBidderV5.Init();
            ServiceManager.InitRunMode();

            // 设置适配器
            var api = ServiceManager.g7JsAdapter;
            // Replaces the whole business adapter object on the shared script adapter with
            // region-specific bidder and issuance adapters.
            api.business = new JsBusinessAdapter
            {
                bidder = new JsYCBidderInfoAdapter(),
                issuance = new RegionJsIssuanceAdapter(),
            };

            // 限制为安装版
            if (!ServiceManager.IsGBA)
            {
                // The check comes after all initialisation, so a non-installed run still leaves
                // caches and adapters loaded when this exception reaches the host; InitWorkBench
                // repeats the same check.
                throw new Exception("当前不是最新版本，请到http://203.0.113.10:8088/下载盐城最新版本并使用。");
            }
        }

        /// <summary>
        /// Iterates only the nodes in the given collection, without recursing into children. It
        /// acts only in 江苏盐城.房建.施工 and only on a PDF node titled （四）已标价工程量清单. That node's Word
        /// template in the work directory is rendered to a PDF with a GUID file name under
        /// TempDatas and mounted as its user file.
        /// </summary>
        private void ChangePDF(ObservableCollection<DocumentNode> Nodes)
        {
            foreach (var item in Nodes)
            {
                // Reset for every node, so a match on one node never carries over to the next.
                bool isMatch = false;

                //文档节点是pdf格式时候，将word作为pdf导入招标人的pdf中
                if (item.FileSegment is PDF节点)
                {
                    var title = item.Title;
                    if (ServiceManager.Region.专业标识 == "江苏盐城.房建.施工")
                    {
                        isMatch = title == "（四）已标价工程量清单";
                    }
                    if (isMatch)
                    {
                        var pdf = item.FileSegment as PDF节点;
                        var word = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir,
                            pdf.Template);
                        // Templates that are neither .doc nor .docx are skipped silently, leaving
                        // the node's current user file in place.
                        if (!GFileHelper.IsDocName(word) && !GFileHelper.IsDocxName(word))
                            continue;
                        try
                        {
                            var tepdf = System.IO.Path.Combine(ServiceManager.TempDatas,
                                string.Format("{0}.pdf", GuidHelper.GetGuid()));
                            // Conversion runs before the old user file is cleared, so if Word
                            // conversion throws, the catch below leaves the previous file mounted.
                            WordHelper.WordSaveToPDF(word, tepdf, true);

                            pdf.ClearAndDeleteUserFileUserSourceFile();
                            // The Word template path is passed alongside the new PDF; ResetNodes,
                            // which both callers run right after this method, then deletes that
                            // template from disk.
                            pdf.CommitAndMountUserFile(tepdf, word);
                        }
                        catch (Exception ex)
                        {
                            // Errors are logged and swallowed, so one failed conversion does not
                            // stop the import sequence that called this method.
                            ServiceManager.LogError("转换Word文件到PDF错误：", ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 特殊节点，merge后丢弃
        /// 记下资质证书节点
        /// </summary>
        private void ResetNodes(ObservableCollection<DocumentNode> Nodes)
        {
            // Targets the same node as ChangePDF, in the same profession. It marks the node as not
            // importable and removes its Word template and its UserSourceFile from the work
            // directory. Each File.Exists guard means a file already gone is simply skipped rather
            // than treated as an error.
            foreach (var item in Nodes)
            {
                if (item.FileSegment is PDF节点)
                {
                    var pdf = item.FileSegment as PDF节点;
                    var title = item.Title;
                    if (ServiceManager.Region.专业标识 == "江苏盐城.房建.施工")
                    {
                        if (title == "（四）已标价工程量清单")
                        {
                            pdf.Import = false;
                            var word = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir,
                                pdf.Template);
                            if (File.Exists(word))
                                //delete file
                                GFileHelper.FileDelete(word);

                            var userfile = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir,
                                pdf.Documents.UserSourceFile);
                            if (File.Exists(userfile))
                                //delete file
                                GFileHelper.FileDelete(userfile);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Guarantees that the bidder information table has one HTML child node per attachment. The
        /// method works on the list from TypeExtension.Clone and only at the end clears 编制文件 and
        /// refills it, sorted by catalog and re-mounted. Professions outside the four branches get
        /// no new nodes but still go through that clear-and-refill.
        /// </summary>
        private void ResetQYAttachNodes()
        {
            var nodes = TypeExtension.Clone(StructureModel<GModel>.Current.编制文件);
            if (ServiceManager.Region.专业标识 == "江苏盐城.房建.施工")
            {
                //检查三处节点是否已经存在
                string[] tags = { "投标人基本情况表", "资质附件", "项目管理机构附件", "授权委托人附件", "企业业绩附件", "企业获奖附件", "财务附件", "其它投标证明附件" };
                string[] htmls = {
                    "盐城房建施工_1.02.01(一)投标人基本情况表.html",
                    "盐城房建施工_1.02.01(一)投标人基本情况表-01资质附件.html",
                    "盐城房建施工_1.02.01(一)投标人基本情况表-02项目管理机构附件.html",
                    "盐城房建施工_1.02.01(一)投标人基本情况表-03授权委托人附件.html",
                    "盐城房建施工_1.02.01(一)投标人基本情况表-04企业业绩附件.html",
                    "盐城房建施工_1.02.01(一)投标人基本情况表-05企业获奖附件.html",
                    "盐城房建施工_1.02.01(一)投标人基本情况表-06财务附件.html",
                    "盐城房建施工_1.02.01(一)投标人基本情况表-07其它投标证明附件.html"
                };
                // Holds the anchor node's catalog; it stays empty when no anchor exists, and then
                // nothing is inserted because tar is also null.
                String catalog = "";
                // Walks the tags from last to first and inserts each missing one directly after
                // the anchor. The earlier tags therefore end up nearer the anchor, and the final
                // order matches the array order.
                for (int i = tags.Length - 1; i >= 0; i--)
                {
                    string tag = tags[i];
                    bool found = false;
                    DocumentNode tar = null;
                    foreach (var item in nodes)
                    {
                        // The anchor is cleared and re-tagged on every pass of the outer loop, so
                        // it ends as a folder node with exactly these four tags whatever it held
                        // before.
                        if (item.Title == "（一）投标人基本情况表")
                        {
                            // 投标人基本情况表
                            tar = item;
                            catalog = tar.Catalog;
                            tar.FileSegment = null;
                            tar.Tags = new GTagList<Tag>();
                            tar.Tags.Add(new Tag("文件节点名称", "（一）投标人基本情况表"));
                            tar.Tags.Add(new Tag("是否暗标", "false"));
                            tar.Tags.Add(new Tag("类型", "商务标文件"));
                            tar.Tags.Add(new Tag("评审阶段", "1"));

                        }
                        // Presence is tested by title anywhere in the list, not only under the
                        // anchor. A node with that title elsewhere therefore also counts as
                        // existing.
                        if (item.Title == tag)
                            found = true;
                    }
                    if (!found && tar != null)
                    {
                        // The child's catalog is the anchor's catalog plus the tag's one-based
                        // position: anchor "3.1" with 资质附件 (index 1) gives "3.1.2". The first tag
                        // differs from the anchor title, so it is added as ".1" unless a node
                        // titled exactly 投标人基本情况表 exists.
                        var childn = new DocumentNode(catalog + "." + (tags.ToList().IndexOf(tag) + 1), tag);
                        childn.FileSegment = new HTML节点
                        {
                            DocumentID = G8NavMenuNodeExtension.CalcDocumentID(childn),
                            Template = Path.Combine("示范文本", htmls[i]),
                            ZbTemplateMark = "",
                        };
                        // Inserting at anchor index + 1 depends on tar being found in this same
                        // pass, which the scan above guarantees whenever tar is non-null.
                        nodes.Insert(nodes.IndexOf(tar) + 1, childn);
                    }
                }

            }
            else if (ServiceManager.Region.专业标识 == "江苏盐城.房建.监理")
            {
                //检查三处节点是否已经存在
                string[] tags = { "投标人基本情况表", "资质附件", "项目管理机构附件", "授权委托人附件", "企业业绩附件", "其他材料附件" };
                string[] htmls = {
                    "投标人基本情况表.html",
                    "投标人基本情况表-01资质附件.html",
                    "投标人基本情况表-02项目管理机构附件.html",
                    "投标人基本情况表-03授权委托人附件.html",
                    "投标人基本情况表-04企业业绩附件.html",
                    "投标人基本情况表-05其它投标证明附件.html"
                };
                String catalog = "";
                for (int i = tags.Length - 1; i >= 0; i--)
                {
                    string tag = tags[i];
                    bool found = false;
                    DocumentNode tar = null;
                    foreach (var item in nodes)
                    {
                        // Two titles are matched as written here: the one without a space before
                        // （含附件） only has its content cleared when it has children, while the one
                        // with the space and no children becomes the anchor.
                        if (item.Title == "投标人基本情况表（含附件）" && item.HasChild)
                        {
                            item.FileSegment = null;
                        }

                        if (item.Title == "投标人基本情况表 （含附件）" && !item.HasChild)
                        {
                            // 投标人基本情况表
                            tar = item;
                            catalog = tar.Catalog;
                            tar.FileSegment = null;
                            tar.Tags = new GTagList<Tag>();
                            // The 文件节点名称 tag gets only （含附件）, unlike the other branches, which use
                            // the full anchor title.
                            tar.Tags.Add(new Tag("文件节点名称", "（含附件）"));
                            tar.Tags.Add(new Tag("是否暗标", "false"));
                            tar.Tags.Add(new Tag("类型", "商务标文件"));
                            tar.Tags.Add(new Tag("评审阶段", "1"));
                        }
                        if (item.Title == tag)
                            found = true;
                    }
                    if (!found && tar != null)
                    {
                        var childn = new DocumentNode(catalog + "." + (tags.ToList().IndexOf(tag) + 1), tag);
                        childn.FileSegment = new HTML节点
                        {
                            DocumentID = G8NavMenuNodeExtension.CalcDocumentID(childn),
                            Template = Path.Combine("示范文本", htmls[i]),
                            ZbTemplateMark = "",
                        };
                        nodes.Insert(nodes.IndexOf(tar) + 1, childn);
                    }
                }
            }
            else if(ServiceManager.Region.专业标识 == "江苏盐城.房建.设计")
            {
                //检查三处节点是否已经存在
                string[] tags = { "投标人基本情况表", "资质附件", "项目经理附件", "项目组成员附件", "企业业绩附件", "企业获奖附件", "财务附件", "其它投标证明附件" };
                string[] htmls = {
                    "投标人基本情况表.html",
                    "投标人基本情况表-01资质附件.html",
                    "投标人基本情况表-02项目经理附件.html",
                    "投标人基本情况表-03项目组成员附件.html",
                    "投标人基本情况表-04企业业绩附件.html",
                    "投标人基本情况表-05企业获奖附件.html",
                    "投标人基本情况表-06财务附件.html",
                    "投标人基本情况表-07其它投标证明附件.html"
                };
                String catalog = "";
                for (int i = tags.Length - 1; i >= 0; i--)
                {
                    string tag = tags[i];
                    bool found = false;
                    DocumentNode tar = null;
                    foreach (var item in nodes)
                    {
                        // In this profession the anchor title is just 基本情况表, while the first tag,
                        // 投标人基本情况表, is a separate child.
                        if (item.Title == "基本情况表")
                        {
                            // 投标人基本情况表
                            tar = item;
                            catalog = tar.Catalog;
                            tar.FileSegment = null;
                            tar.Tags = new GTagList<Tag>();
                            tar.Tags.Add(new Tag("文件节点名称", "基本情况表"));
                            tar.Tags.Add(new Tag("是否暗标", "false"));
                            tar.Tags.Add(new Tag("类型", "商务标文件"));
                            tar.Tags.Add(new Tag("评审阶段", "1"));
                        }
                        if (item.Title == tag)
                            found = true;
                    }
                    if (!found && tar != null)
                    {
                        var childn = new DocumentNode(catalog + "." + (tags.ToList().IndexOf(tag) + 1), tag);
                        childn.FileSegment = new HTML节点
                        {
                            DocumentID = G8NavMenuNodeExtension.CalcDocumentID(childn),
                            Template = Path.Combine("示范文本", htmls[i]),
                            ZbTemplateMark = "",
                        };
                        nodes.Insert(nodes.IndexOf(tar) + 1, childn);
                    }
                }

            }
            else if(ServiceManager.Region.专业标识 == "江苏盐城.农业农村.施工")
            {
                string[] tags = { "投标人基本情况", "资质附件", "项目管理机构附件", "授权委托人附件", "企业业绩附件", "企业获奖附件", "财务附件", "其他投标证明附件" };
                string[] htmls = {
                    "江苏盐城农业农村施工范本_2.1投标人基本情况表.html",
                    "江苏盐城农业农村施工范本_2.2资质附件.html",
                    "江苏盐城农业农村施工范本_2.3项目管理机构附件.html",
                    "江苏盐城农业农村施工范本_2.4授权委托人附件.html",
                    "江苏盐城农业农村施工范本_2.5企业业绩附件.html",
                    "江苏盐城农业农村施工范本_2.6企业获奖附件.html",
                    "江苏盐城农业农村施工范本_2.7财务附件.html",
                    "江苏盐城农业农村施工范本_2.8其他投标证明附件.html"
                };
                //检查三处节点是否已经存在
                String catalog = "";
                // Same backward insert loop as the branches above. Here the anchor is matched by
                // the title 投标人基本情况表, which is not the same as the first tag, 投标人基本情况.
                for (int i = tags.Length - 1; i >= 0; i--)
                {
                    string tag = tags[i];
                    bool found = false;
                    DocumentNode tar = null;
                    foreach (var item in nodes)
                    {
                        if (item.Title == "投标人基本情况表")
                        {
                            // 投标人基本情况表
                            tar = item;
                            catalog = tar.Catalog;
                            tar.FileSegment = null;
                            tar.Tags = new GTagList<Tag>();
                            tar.Tags.Add(new Tag("文件节点名称", "投标人基本情况表"));
                            tar.Tags.Add(new Tag("是否暗标", "false"));
                            tar.Tags.Add(new Tag("类型", "商务标文件"));
                            tar.Tags.Add(new Tag("评审阶段", "1"));
                        }
                        if (item.Title == tag)
                            found = true;
                    }
                    if (!found && tar != null)
                    {
                        var childn = new DocumentNode(catalog + "." + (tags.ToList().IndexOf(tag) + 1), tag);
                        childn.FileSegment = new HTML节点
                        {
                            DocumentID = G8NavMenuNodeExtension.CalcDocumentID(childn),
                            Template = Path.Combine("示范文本", htmls[i]),
                            ZbTemplateMark = "",
                        };
                        nodes.Insert(nodes.IndexOf(tar) + 1, childn);
                    }
                }
            }
            // The live collection is changed only here, in two steps, so a failure earlier in the
            // method leaves 编制文件 as it was.
            StructureModel<GModel>.Current.编制文件.Clear();
            StructureModel<GModel>.Current.编制文件.AddRange(nodes.SortByCatalog().MountChild());
        }

        /// <summary>
        /// 设置表格中的日期
        /// </summary>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <param name="date"></param>
        private void SetTableDate(string table, string field, string date)
        {
            // Writes date into the first KVDB key that contains both substrings, in dictionary
            // enumeration order, and then stops. With table "投标保证金信用承诺函" and field "信用承诺函日期", the
            // longer key "盐城房建施工_投标保证金信用承诺函.投标保证金信用承诺函日期" also matches. When no key matches,
            // nothing is written.
            foreach (var item in DataModel<DModel>.Current.KVDB)
            {
                if (item.Key.Contains(table) && item.Key.Contains(field))
                {
                    DataModel<DModel>.Current.WriteValue(item.Key, date);
                    // The loop ends straight after the write, so the enumeration is not resumed
                    // once the store has changed.
                    break;
                }
            }
        }

        /// <summary>
        /// 设置默认日期
        /// </summary>
        private void SetDefaultDate()
        {
            // 获取今天日期字符串
            DateTime dt = new DateTime();
            dt = DateTime.Now;
            // Builds the Chinese-style date without zero padding, so single-digit months and days
            // appear as one digit.
            string date = string.Format("{0}年{1}月{2}日", dt.Year, dt.Month, dt.Day);
            // Every plain key below receives the same date string. The qualified keys that follow
            // address individual fields of particular sample-text pages.
            DataModel<DModel>.Current.WriteValue("封面日期", date);
            DataModel<DModel>.Current.WriteValue("投标函日期", date);
            DataModel<DModel>.Current.WriteValue("投标函附录日期", date);
            DataModel<DModel>.Current.WriteValue("委托人日期", date);
            DataModel<DModel>.Current.WriteValue("法人日期", date);
            DataModel<DModel>.Current.WriteValue("日期", date);
            DataModel<DModel>.Current.WriteValue("资格审查封面日期", date);
            DataModel<DModel>.Current.WriteValue("商务标封面日期", date);
            DataModel<DModel>.Current.WriteValue("经济标封面日期", date);
            DataModel<DModel>.Current.WriteValue("技术标1封面日期", date);
            DataModel<DModel>.Current.WriteValue("技术标2封面日期", date);

            DataModel<DModel>.Current.WriteValue("投标人承诺函日期", date);
            DataModel<DModel>.Current.WriteValue("投标函附表日期", date);
            DataModel<DModel>.Current.WriteValue("授权委托日期", date);
            DataModel<DModel>.Current.WriteValue("法定代表人申明日期", date);
            DataModel<DModel>.Current.WriteValue("法定代表人身份证明日期", date);
            DataModel<DModel>.Current.WriteValue("法定证明日期", date);
            DataModel<DModel>.Current.WriteValue("授权委托书日期", date);
            DataModel<DModel>.Current.WriteValue("盐城房建施工_1.03二、商务标(投标函).date1", date);
            DataModel<DModel>.Current.WriteValue("盐城房建施工_1.03.02(二)法定代表人身份证明.text9", date);
            DataModel<DModel>.Current.WriteValue("盐城房建施工_1.03.03(三)授权委托书.date1", date);
            DataModel<DModel>.Current.WriteValue("盐城房建施工_1.04四、法定代表人申明.date1", date);
            DataModel<DModel>.Current.WriteValue("盐城房建施工_1.05.1五、投标文件封袋格式.date1", date);
            DataModel<DModel>.Current.WriteValue("盐城房建施工_1.05.1五、投标文件封袋格式.date2", date);

            // These tables get their date through SetTableDate because their exact key is found by
            // substring search rather than written literally.
            SetTableDate("盐城房建施工_投标保证金信用承诺函", "投标保证金信用承诺函日期", date);
            SetTableDate("投标保证金信用承诺函", "信用承诺函日期", date);
            SetTableDate("江苏盐城货物_十一、投标保证金缴纳证明材料", "投标保证金信用承诺函日期", date);
            SetTableDate("投标保证金缴纳证明材料", "日期", date);
            SetTableDate("6、投标保证金信用承诺函", "日期", date);
            SetTableDate("入库信息诚信承诺书", "入库信息诚信承诺书日期", date);
        }

        /// <summary>
        /// 设置默认项默认值（招标人给一种空）
        /// </summary>
        private void SetDefaultValue()
        {
            // Sets the quality target through its typed property, while the standard and the total
            // quote are cleared as keys so the bidder fills them in.
            DataModel<DModel>.Current.质量目标 = "合格";
            DataModel<DModel>.Current.WriteValue("质量标准", "");
            DataModel<DModel>.Current.WriteValue("投标总报价","");

            // Always followed by Clear_UNeed_Data, so every caller of SetDefaultValue also empties
            // the list and deposit fields.
            Clear_UNeed_Data();
        }

        private void Clear_UNeed_Data()
        {
            // Empties cover and list fields that may have come from the tender data or an earlier
            // bid, so the bidder must re-enter them.
            DataModel<DModel>.Current.WriteValue("保证金类型", "");  //默认给投标保证金赋值为空 ，后边在监听器里判断是什么类型保证金
            DataModel<DModel>.Current.WriteValue("投标总价","");
            DataModel<DModel>.Current.WriteValue("清单投标人", "");
            DataModel<DModel>.Current.WriteValue("清单封面编制日期", "");
            DataModel<DModel>.Current.WriteValue("清单招标人名称", "");
            DataModel<DModel>.Current.WriteValue("投标总价", "");
            DataModel<DModel>.Current.WriteValue("清单投标人法定代表人或其授权人", "");
            DataModel<DModel>.Current.WriteValue("投标编制人", "");
            DataModel<DModel>.Current.WriteValue("清单标段名称", "");
        }

        /// <summary>
        /// 重置检核规则
        /// </summary>
        private void ResetCheckRules()
        {
            // Rules.xml is read from 示范文本 in the work directory; XmlDocument.Load throws if the
            // file is missing, and the exception reaches the import caller.
            var path = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "Rules.xml");
            var doc = new XmlDocument();
            doc.Load(path);
            var documentElement = doc.DocumentElement;
            // Each quote item with no Item element of the same Name gets a required, non-negative
            // decimal rule (the Decimal13_2 rule string). Its data value is also cleared. Items
            // that already have a rule keep both the rule and their value.
            foreach (var item in StructureModel<GModel>.Current.报价信息)
            {
                bool found = false;
                foreach (XmlNode node in documentElement.ChildNodes)
                {
                    if (node.ReadAttribute("Name") == item.Name)
                        found = true;
                }
                if (found == false)
                {
                    XmlNode nItem = doc.CreateElement("Item");
                    XmlElement el = (XmlElement)nItem;
                    el.SetAttribute("Source", "Data");
                    el.SetAttribute("Name", item.Name);
                    el.SetAttribute("Rules", "Required,Decimal13_2,GreaterEqual0");
                    documentElement.AppendChild(nItem);
                    DataModel<DModel>.Current.WriteValue(item.Name, "");

                }
            }

            //开标数据单位不定，默认给对标数据加规则
            var dwName = "";
            // Only the first opening item of detail type Z02 is used; its Name is read before
            // ResetBidOpening renames it, because both callers run this method earlier.
            foreach (var item in StructureModel<GModel>.Current.开标信息)
            {
                if (item.Tags.TagValue("明细类型") == "Z02")
                {
                    dwName = item.Name;
                    break;
                }
            }
            if (dwName != "")
            {
                bool found = false;
                // The loop does not stop at the first match, so every Item with that Name has its
                // Rules replaced with the required text rule.
                foreach (XmlNode node in documentElement.ChildNodes)
                {
                    if (node.ReadAttribute("Name") == dwName)
                    {
                        found = true;
                        XmlElement el = (XmlElement)node;
                        el.SetAttribute("Rules", "Required,MaxLength200");
                    }
                }
                if (found == false)
                {
                    XmlNode nItem = doc.CreateElement("Item");
                    XmlElement el = (XmlElement)nItem;
                    el.SetAttribute("Source", "Data");
                    el.SetAttribute("Name", dwName);
                    el.SetAttribute("Rules", "Required,MaxLength200");
                    documentElement.AppendChild(nItem);
                }

            }

            // The file is saved before ValidateHelper.Init so that validation reloads the rules
            // just written.
            doc.Save(path);
            ValidateHelper.Init();
        }

        /// <summary>
        /// 已标价工程量清单节点改为清单节点
        /// </summary>
        private void ChangeBQItemChapterType()
        {
            // Converts the top-level node titled exactly 已标价工程量清单 into a 清单节点. Callers run this
            // only for the 公路 and 农业农村 professions, the same ones for which InitWorkBench
            // registers an editor page for 清单节点.
            foreach (var item in StructureModel<GModel>.Current.编制文件)
            {
                if (item.Title == "已标价工程量清单")
                {
                    // A node already changed to a 清单节点 is left as it is. Only these five
                    // properties move to the new list node.
                    var pdf = item.FileSegment as PDF节点;
                    if (pdf == null) continue;
                    var newPDF = new 清单节点();
                    newPDF.DocumentID = pdf.DocumentID;
                    newPDF.ZbTemplateMark = pdf.ZbTemplateMark;
                    newPDF.Import = pdf.Import;
                    newPDF.Edit = pdf.Edit;
                    newPDF.MustImport = pdf.MustImport;
                    item.FileSegment = newPDF;
                }
            }
        }

        private void ChangeStepName()
        {
            // Renames both trees' step nodes; once renamed the titles no longer match, so running
            // this again changes nothing.
            foreach (var item in StructureModel<GModel>.Current.编制文件)
            {
                if (item.Title == "第一阶段")
                    item.Title = "第一信封";
                else if (item.Title == "第二阶段")
                    item.Title = "第二信封";
            }
            foreach (var item in StructureModel<GModel>.Current.签章文件)
            {
                if (item.Title == "第一阶段")
                    item.Title = "第一信封";
                else if (item.Title == "第二阶段")
                    item.Title = "第二信封";
            }
        }

        /// <summary>
        /// 開標必填項重置，保證文件關聯商家可展示就先清掉
        /// </summary>
        private void ResetBidOpening()
        {
            // Maps detail-type codes to fixed names: T01 becomes 投标人 and is locked, P01 becomes
            // 项目负责人, Z01 becomes 工期 and Z02 becomes 质量标准. Other items keep their Name, and every
            // item's Text is set to its Name.
            foreach (var item in StructureModel<GModel>.Current.开标信息)
            {
                var mxlx = item.Tags.TagValue("明细类型");
                var value = item.Name;
                if (mxlx == "T01")
                {
                    value = "投标人";
                    item.IsReadonly = true;
                }
                else if (mxlx == "P01")
                {
                    value = "项目负责人";
                }
                else if (mxlx == "Z01")
                {
                    value = "工期";
                }
                else if (mxlx == "Z02")
                {
                    value = "质量标准";
                }
                item.Name = value;
                item.Text = value;

            }
        }

        /// <summary>
        ///     根据zip压缩文件抽取内容导入
        /// </summary>
        /// <param name="bidder"></param>
        /// <param name="hisfile"></param>
        public override void SyncDatasFrom(string zbfile, string bidder, string hisfile)
        {
            // Builds the working project from the tender archive zbfile, and also from the earlier
            // bid archive hisfile when one is given. The post-import helpers then run in a fixed
            // order, dates and bidder are set, data is saved and snapshotted, and the open event
            // is logged.
            var renew = false;
            // 招标文件
            if (!File.Exists(zbfile))
                throw new FileNotFoundException(string.Format("文件[{0}]不存在", System.IO.Path.GetFileName(zbfile)));

            // An empty or missing history file means a fresh bid: only the tender archive is
            // imported, and the history branch below is skipped.
            if (string.IsNullOrEmpty(hisfile) || !File.Exists(hisfile))
            {
                var tzt = new ZTReader_v4_3();
                tzt.ImportToDB(zbfile);
            }
            else
            {
                // 历史投标文件
                if (!File.Exists(hisfile))
                    throw new FileNotFoundException(string.Format("文件[{0}]不存在", System.IO.Path.GetFileName(hisfile)));
                // 标记为续投
                renew = true;
                // 历史投标文件解压
                var destPath = System.IO.Path.Combine(ServiceManager.TempDatas, "his", MD5Helper.GetMD5FromString(hisfile));
                // The extraction folder is named from the MD5 of the history file's path string,
                // so reopening the same path reuses the same folder.
                ZipHelper.UnZipFile(hisfile, destPath, false);

                var Data = JsonHelper.DeserializeObject<DModel>(File.ReadAllText(System.IO.Path.Combine(destPath,"工程文件", "Data.json"), Encoding.UTF8));
                if (File.Exists(System.IO.Path.Combine(destPath, "工程文件", "BRIRALIN.xml")))
                {
                    // Restores the earlier bid's files into the work directory. The enterprise
                    // library and Data.json are reloaded right after each copy, and missing parts
                    // are skipped one by one.
                    GFileHelper.FileCopy(System.IO.Path.Combine(destPath, "工程文件", "BRIRALIN.xml"), System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"));
                    // BRIRALIN.xml is copied first and the library reloaded, so enterprise data from
                    // the earlier bid is live before anything reads it.
                    G7BRIRALIN.Init();
                }
                if (File.Exists(System.IO.Path.Combine(destPath, "工程文件", "Data.json")))
                {
                    GFileHelper.FileCopy(System.IO.Path.Combine(destPath, "工程文件", "Data.json"), System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"));
                    // Reloads the data cache from the copied Data.json, so the clears below act on
                    // the earlier bid's values.
                    GCache.Init<DModel>();
                }
                if (Directory.Exists(System.IO.Path.Combine(destPath, "工程文件", "企业库")))
                    GFileHelper.DirectoryCopy(System.IO.Path.Combine(destPath, "工程文件", "企业库"), System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库"));
                if (Directory.Exists(System.IO.Path.Combine(destPath, "工程文件", "用户文件")))
                    GFileHelper.DirectoryCopy(System.IO.Path.Combine(destPath, "工程文件", "用户文件"), System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件"));
                if (Directory.Exists(System.IO.Path.Combine(destPath, "工程文件", "输出文件")))
                    GFileHelper.DirectoryCopy(System.IO.Path.Combine(destPath, "工程文件", "输出文件"), System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "输出文件"));

                // Guarantee, export and last-bid fields belong to the earlier submission and are
                // cleared so they are not carried into the new one.
                DataModel<DModel>.Current.保函申请编号 = "";
                DataModel<DModel>.Current.保函支付凭证 = "";
                DataModel<DModel>.Current.保函支付凭证原文件 = "";
                DataModel<DModel>.Current.导出文件位置 = "";
                DataModel<DModel>.Current.最后一次标书位置 = "";
                // 文件导入替换
                var tzt = new ZTReader_v4_3();
                tzt.ImportToDB(zbfile);

                // 划分bqitems
                BQItemHelper.InitBQItemData();

                // When the earlier structure is present, every guarantee item's value is cleared.
                // An opening item also loses its value when its text, DW tag or Type tag differs
                // between the two structures. Items missing from the earlier structure keep their
                // current values.
                if (File.Exists(System.IO.Path.Combine(destPath, "工程文件", "Structure.xml")))
                {
                    var bidStructure = XmlHelper.LoadFromXml<GModel>(System.IO.Path.Combine(destPath, "工程文件", "Structure.xml"));

                    foreach (var saveItem in bidStructure.保函信息)
                    {
                        DataModel<DModel>.Current[saveItem.Name] = "";
                    }

                    foreach (var saveItem in StructureModel<GModel>.Current.开标信息)
                    {
                        if (bidStructure.开标信息.Contains(item => item.Name == saveItem.Name) == false)
                            continue;

                        var openItem = bidStructure.开标信息.First(p => p.Name == saveItem.Name);
                        // 不同
                        if (saveItem.Text != openItem.Text
                             || saveItem.Tags.TagValue("DW") != openItem.Tags.TagValue("DW")
                            || saveItem.Tags.TagValue("Type") != openItem.Tags.TagValue("Type"))
                        {
                            DataModel<DModel>.Current[saveItem.Name] = "";
                        }
                    }
                }

                // 清除之前的输出文件
                foreach (var item in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    if (item.OutFile is null)
                        continue;

                    if (item.OutFile != null && item.OutFile.HasOutFile)
                        item.OutFile.ClearAndDeleteOutFile();
                }
                //清单封面主動導入
                DataModel<DModel>.Current.清单封面已导入 = false;
                GFileHelper.FileDelete(System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html.pdf"));

                // List outputs are deleted, and PDF list nodes also lose their user and source
                // files.
                foreach (var item in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    if (item.OutFile != null && item.OutFile.HasOutFile)
                        item.OutFile.ClearAndDeleteOutFile();

                    if (item.FileSegment != null)
                        if (item.FileSegment is PDF节点)
                            (item.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                }
            }

            // The shared post-import sequence starts here; ImportAndUpdateDY runs the same steps
            // except SetDefaultValue, SetDefaultDate and the bidder fields.
            SetOpeningBid();

            // pdf类型修改
            ChangePDF(StructureModel<GModel>.Current.编制文件);
            // 取消资质证书lock
            ResetNodes(StructureModel<GModel>.Current.编制文件);
            //重置三处企业节点
            ResetQYAttachNodes();
            // 重置默认项，没有可取就先空着
            SetDefaultValue();

            // 为新增开标信息写检核规则
            ResetCheckRules();
            // 特殊文件修改，更换章节类型，改成清单专用章节类型，合并清单时候自动合并
            if (ServiceManager.Region.专业标识.Contains("江苏盐城.公路") || ServiceManager.Region.专业标识.Contains("江苏盐城.农业农村"))
                ChangeBQItemChapterType();
            // 修改父步骤名称，方便显示
            if (ServiceManager.Region.专业标识.Contains("江苏盐城.公路"))
                ChangeStepName();

            // 开标预采集信息重置
            ResetBidOpening();

            // 默认日期
            SetDefaultDate();

            // The bidder name is written after the defaults, so SetDefaultValue cannot overwrite
            // it.
            DataModel<DModel>.Current.投标人 = bidder;


            // Deposit type and total price are cleared again after all helpers, and the consortium
            // structure is switched on for every project.
            DataModel<DModel>.Current.保证金类型 = "";
            DataModel<DModel>.Current.投标总价 = "";
            DataModel<DModel>.Current.是否使用联合体结构 = true;

            DataModel<DModel>.Current.WriteValue("SignatureGuideCount", "0");
            // Exporting the tender and templates happens only when the system ini flag is true; it
            // defaults to false when absent.
            bool IsExportTenderFlies = IniHelper.Get(ServiceManager.SYSTEM_INI, "IsExportTenderFlies", false);
            if (IsExportTenderFlies)
            {
                //添加导出文件，给天津305测试准备的，导出招标文件
                ExportFiles();
            }
            // Data is saved before the snapshot below, so the copies in Datas hold the state just
            // prepared.
            ServiceManager.SlnService.CurrentSln.SaveData();

            // The Datas snapshot is taken only when that folder does not exist yet, so later opens
            // never overwrite it here.
            if (!Directory.Exists(System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas")))
            {
                if (File.Exists(System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml")))
                    GFileHelper.FileCopy(System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"), System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "BRIRALIN.xml"));
                if (File.Exists(System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json")))
                    GFileHelper.FileCopy(System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"), System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Data.json"));
                if (File.Exists(System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml")))
                    GFileHelper.FileCopy(System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml"), System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Structure.xml"));
            }

            //write file
            GTasker.Run(() => ServiceManager.SlnService.SaveSln());

            var logInfo = new Dictionary<string, string>();
            logInfo.Add("地区", ServiceManager.Region.地区.名称.ToString());
            logInfo.Add("专业", ServiceManager.Region.专业.名称.ToString());
            // Project identifiers go into the log only through GEBEncryptString, while region and
            // profession names are logged in plain text.
            logInfo.Add("项目名称", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目名称));
            logInfo.Add("项目编号", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目编号));
            logInfo.Add("标段名称", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段名称));
            logInfo.Add("标段编号", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段编号));
            // The log event records whether this was a continued bid (history file used) or a new
            // one.
            ServiceManager.DaldarenLogFrameworkAction(renew ? FnSort.打开续投工程_成功V5 : FnSort.打开未投工程_成功V5, logInfo);
        }

        /// <summary>
        /// 設置開標信息
        /// </summary>
        private static void SetOpeningBid()
        {
            // Hides the opening items of types B01 and B02 and, in some professions, locks Z02.
            // Runs in every profession. It only hides or locks and never makes an item visible or
            // editable again.
            foreach (var item in StructureModel<GModel>.Current.开标信息)
            {
                //不需要录入的直接隐藏
                if (item.Tags.TagValue("明细类型") == "B01" || item.Tags.TagValue("明细类型") == "B02")
                    item.IsVisable = false;
                else if (item.Tags.TagValue("明细类型") == "Z02")
                {
                    if (ServiceManager.Region.专业标识 == "江苏盐城.房建.监理")

                    {
                        item.IsReadonly = true;
                    }
                }
            }

            // 设计 and 货物 lock Z02 in separate loops, while 监理 is handled inside the first loop; the
            // outcome is the same.
            if (ServiceManager.Region.专业标识 == "江苏盐城.房建.设计")
            {
                foreach (var item in StructureModel<GModel>.Current.开标信息)
                {
                    if (item.Tags.TagValue("明细类型") == "Z02")
                        item.IsReadonly = true;
                }
            }

            if (ServiceManager.Region.专业标识 == "江苏盐城.房建.货物")
            {
                foreach (var item in StructureModel<GModel>.Current.开标信息)
                {
                    if (item.Tags.TagValue("明细类型") == "Z02")
                        item.IsReadonly = true;
                }
            }
        }


        /// <summary>
        /// 导出招标文件及投标文件模板
        /// </summary>
        private void ExportFiles()
        {
            // Any failure is logged and shown but not rethrown, so a partial export folder can
            // remain.
            try
            {
                //导出到当前工作空间外
                var outputPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ServiceManager.SlnService.CurrentSln.FullName), string.Format("{0}-招文及模板-[{1}]", DataModel<DModel>.Current.标段名称.ToSafeFileName(), System.DateTime.Now.ToString("yyyy-M-d HH：mm：ss")));

                // The folder is deleted and re-created, so an earlier export with the same name is
                // replaced completely.
                GFileHelper.DirectoryDelete(outputPath);
                GFileHelper.DirectoryCreate(outputPath);
                int fnci = (int)FnSort.开始输出文件Copy;
                String fnn = FnSort.开始输出文件Copy.Name();
                ServiceManager.LogAction(fnci, fnn, new Dictionary<string, string> { { "目标文件夹", outputPath } });

                // Remembers the export location in the data model; SyncDatasFrom clears this field
                // when restoring an earlier bid.
                DataModel<DModel>.Current.导出文件位置 = outputPath;

                var src = ServiceManager.SlnService.CurrentSln.WorkDir;

                //获取文件copy
                foreach (var item in DataModel<DModel>.Current.招标文件集)
                {
                    // Tender, Q&A and appendix files go under the first-level menu title, into
                    // 招标文件 or 答疑文件. XXBG and WJBYS files go into 工程量清单, and any other type is not
                    // exported.
                    switch (item.类型)
                    {
                        case EFileSort.AppendixFile:
                        case EFileSort.QAFile:
                        case EFileSort.ZBWJ:
                            GFileHelper.FileCopy(System.IO.Path.Combine(src, item.路径), System.IO.Path.Combine(outputPath, item.一级菜单标题, item.一级菜单标题 == "招标文件" ? "招标文件" : "答疑文件", System.IO.Path.GetFileName(item.路径)));
                            break;
                        case EFileSort.XXBG:
                        case EFileSort.WJBYS:
                            GFileHelper.FileCopy(System.IO.Path.Combine(src, item.路径), System.IO.Path.Combine(outputPath, item.一级菜单标题, "工程量清单", System.IO.Path.GetFileName(item.路径)));
                            break;
                    }
                }
                foreach (var item in StructureModel<GModel>.Current.编制文件)
                {
                    if (item.FileSegment == null || !(item.FileSegment is PDF节点))
                    {
                        continue;
                    }
                    var pdf = item.FileSegment as PDF节点;
                    // A PDF node without its own template falls back to template.docx from the
                    // program folder; the copy is named after the node's DocumentID with the
                    // template's extension.
                    var ps = pdf.HasTemplateFile() ? pdf.TemplateFilePath() : System.IO.Path.Combine(ServiceManager.ExesRoot, "template.docx");
                    var name = string.Format("{0}{1}", pdf.DocumentID, System.IO.Path.GetExtension(ps));
                    //技术标保存到文档id文件夹
                    if (pdf is 技术标节点)
                    {
                        // Technical-bid nodes are grouped in a folder named after their parent's
                        // document ID, so the parts of one technical section stay together.
                        var p = StructureModel<GModel>.Current.编制文件.FindParent(item);
                        GFileHelper.FileCopy(ps, System.IO.Path.Combine(outputPath, "投标文件模板", p.CalcDocumentID(), name));
                    }
                    else
                        GFileHelper.FileCopy(ps, System.IO.Path.Combine(outputPath, "投标文件模板", name));
                }

            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        public override void LoadDaldarenData()
        {
            // Builds the open-file log. N0001 is the project GUID, N0002 the tender file location,
            // and N0003 to N0006 the project and section identifiers, passed through
            // GEBEncryptString.
            var logInfo = new Dictionary<string, string>();
            logInfo.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID);
            logInfo.Add("N0002", DataModel<DModel>.Current.招标文件位置);
            logInfo.Add("N0003", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目编号));
            logInfo.Add("N0004", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目名称));
            logInfo.Add("N0005", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段编号));
            logInfo.Add("N0006", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段名称));
            ServiceManager.DaldarenLogFrameworkAction(FnSort.打开文件_成功V5, logInfo);
        }

        /// <summary>
        /// 重新导入文件以后
        /// </summary>
        public override void ImportAndUpdateDY(string file)
        {
            // The reader updates the data first. All structure and data changes after it run
            // inside GApplication.Invoke, on the application thread, in the same order as in
            // SyncDatasFrom.
            var tzt = new ZTReader_v4_3();
            tzt.ImportAndUpdateDY(file);
            GApplication.Invoke(() =>
            {
                DataModel<DModel>.Current.是否使用联合体结构 = true;
                DataModel<DModel>.Current.保证金类型 = "";

                // 开标预采集信息重置
                SetOpeningBid();
                // pdf类型修改
                ChangePDF(StructureModel<GModel>.Current.编制文件);
                // 取消资质证书lock
                ResetNodes(StructureModel<GModel>.Current.编制文件);
                //重置三处企业节点
                ResetQYAttachNodes();
                // 为新增开标信息写检核规则
                ResetCheckRules();
                // 特殊文件修改，更换章节类型，改成清单专用章节类型，合并清单时候自动合并
                if (ServiceManager.Region.专业标识.Contains("江苏盐城.公路") || ServiceManager.Region.专业标识.Contains("江苏盐城.农业农村"))
                    ChangeBQItemChapterType();
                // 修改父步骤名称，方便显示
                if (ServiceManager.Region.专业标识.Contains("江苏盐城.公路"))
                    ChangeStepName();
                // 开标预采集信息重置
                ResetBidOpening();
                // The platform address is picked from 工具版本: empty or 1.0.1 selects the first login
                // address, and any other value, for example 1.0.2, selects the second.
                var ver = DataModel<DModel>.Current.ReadValue("工具版本", "");
                // The region add-in's 交易平台地址 (its setting) is kept; the version picks the platform only when it names none.
                if (string.IsNullOrEmpty(ServiceManager.Region.交易平台地址))
                if (string.IsNullOrEmpty(ver) || ver == "1.0.1")
                {
                    ServiceManager.Region.交易平台地址 = "http://203.0.113.11:880/#/login";
                }
                else
                {
                    ServiceManager.Region.交易平台地址 = "https://ycggzy.jszwfw.gov.cn/gb-web/#/login";
                }

            });
        }

        /// <summary>
        /// 改变指定名称的节点为指定的磁盘文件
        /// </summary>
        /// <param name="title"></param>
        /// <param name="htmlFile"></param>
        public void ChangeBZJInfo(string title, string htmlFile)
        {
            // Swaps the node titled title between a PDF and an HTML deposit page, following 保证金类型.
            // On first use it caches a clone of the matching node as the PDF form and builds an
            // HTML form with the same catalog. Both cached forms live on the structure model and
            // are reused on later calls.
            if (StructureModel<GModel>.Current.保证金PDFNode == null)
            {
                foreach (var item in StructureModel<GModel>.Current.编制文件)
                {
                    if (item.Title == title)
                    {
                        //保存pdf内容
                        StructureModel<GModel>.Current.保证金PDFNode = item.Clone();
                        break;
                    }
                }

            }
            if (StructureModel<GModel>.Current.保证金HTMLNode == null)
            {
                // Without a cached PDF form no HTML form can take its catalog, so the method stops
                // before any swap.
                if (StructureModel<GModel>.Current.保证金PDFNode == null) return;

                //保存HTML内容
                StructureModel<GModel>.Current.保证金HTMLNode = new DocumentNode(StructureModel<GModel>.Current.保证金PDFNode.Catalog, title);
                StructureModel<GModel>.Current.保证金HTMLNode.FileSegment = new HTML节点
                {
                    DocumentID = G8NavMenuNodeExtension.CalcDocumentID(StructureModel<GModel>.Current.保证金HTMLNode),
                    Template = Path.Combine("示范文本", htmlFile),
                    ZbTemplateMark = "",
                };
            }
            DocumentNode result = null;
            foreach (var item in StructureModel<GModel>.Current.编制文件)
            {
                if (item.Title == title)
                {
                    result = item;
                    break;
                }
            }

            if (result == null) return;
            // Type 投标保证金信用承诺函 on a non-HTML node swaps in the HTML form. The two conditions test
            // opposite type values, so at most one swap happens per call.
            if ((DataModel<DModel>.Current.保证金类型 == "投标保证金信用承诺函") && !(result.FileSegment is HTML节点) && (StructureModel<GModel>.Current.保证金HTMLNode != null))
            {
                //修改节点内容
                var node = StructureModel<GModel>.Current.保证金HTMLNode.Clone();

                result.FileSegment = node.FileSegment;
                //清空节点生成文件
                foreach (var kv in DataModel<DModel>.Current.Documents)
                {
                    var pair = kv;
                    if (pair.Key == node.FileSegment.DocumentID)
                    {
                        Document ff = pair.Value;
                        ff.FileMark = "";
                    }
                }
            }
            // Any other type, including an empty one, restores the cached PDF form when the node
            // currently shows the HTML page.
            if ((DataModel<DModel>.Current.保证金类型 != "投标保证金信用承诺函") && (result.FileSegment is HTML节点) && (StructureModel<GModel>.Current.保证金PDFNode != null))
            {
                //修改节点内容
                var node = StructureModel<GModel>.Current.保证金PDFNode.Clone();

                result.FileSegment = node.FileSegment;
                //清空节点生成文件
                foreach (var kv in DataModel<DModel>.Current.Documents)
                {
                    var pair = kv;
                    if (pair.Key == node.FileSegment.DocumentID)
                    {
                        Document ff = pair.Value;
                        ff.FileMark = "";
                    }
                }
            }
        }

        /// <summary>
        /// 虚拟工作台初始化的时候可以初始化一下
        /// </summary>
        public override void InitWorkBench()
        {
            // 限制为安装版
            if (!ServiceManager.IsGBA)
            {
                throw new Exception("当前不是最新版本，请到http://203.0.113.10:8088/下载盐城最新版本并使用。");
            }
            // Fixed product, platform, region, city and province codes for this platform, set on
            // every workbench start.
            StructureModel<GModel>.Current.产品编码 = 3496;
            StructureModel<GModel>.Current.平台编码 = "GEB0018";
            StructureModel<GModel>.Current.平台地区 = "江苏盐城";
            StructureModel<GModel>.Current.市编号 = "320900";
            StructureModel<GModel>.Current.省编号 = "320000";

            // Appends the two VIP features each time this method runs; nothing here checks whether
            // they are already listed.
            BraletorPayHelper.SVIP.AddRange(new List<string> { "autosign", "upload" });

            var sln = ServiceManager.SlnService.CurrentSln.Project;
            // Version compares component by component: a project last updated at 8.0.1041.9000 is
            // at or below 8.0.1041.9910 and gets this migration. new Version throws if UpdateVers
            // is null or not a version string.
            if (new Version(sln.UpdateVers) <= new Version("8.0.1041.9910"))
            {
                if (G7BRIRALIN.企业.Count > 0 && ServiceManager.Region.专业标识 == "江苏盐城.房建.施工")
                {
                    foreach (var item in DataModel<DModel>.Current.OutDocuments)
                    {
                        // Clears the FileMark of qualification-review outputs in 房建.施工 projects
                        // that already hold at least one enterprise.
                        if (item.Key.Contains("投标人资格审查资料"))
                        {
                            var ff = item.Value;
                            ff.FileMark = "";
                        }
                    }
                }
            }
            if (new Version(sln.UpdateVers) <= new Version("8.0.1041.14740"))
            {
                // Zero or one enterprise means a single bidder. Two or more mark a consortium bid
                // and prompt the user to set it up.
                if (G7BRIRALIN.企业.Count <= 1)
                {
                    DataModel<DModel>.Current.是否联合体投标 = "否";
                }
                else
                {
                    DataModel<DModel>.Current.是否联合体投标 = "是";
                    GMessageHelper.ShowSuccessInfo("请在【投标信息】组建联合体信息！");
                }
            }
            // 联合体结构吧
            DataModel<DModel>.Current.是否使用联合体结构 = true;
            // 开标
            SetOpeningBid();

            // For each top-level output, the whole subtree under it is checked. Any validation
            // error deletes the output. Otherwise, when no node in the subtree changed after the
            // output was made, its FileMark is recomputed so the output counts as up to date.
            foreach (var one in StructureModel<GModel>.Current.编制文件.ToArray())
            {
                //如果输出文件不存在，不用治理，下次生成。
                if (one.OutFile is null)
                    continue;

                //如果校验有问题，先清除，后边不生成
                if (StructureModel<GModel>.Current.编制文件.FindNodeTree(one).Sum(p => p.SumErrorCount()) > 0)
                {

                    var doc = one.OutFile;
                    if (doc is null) continue;
                    else
                        doc.ClearAndDeleteOutFile();
                    continue;
                }

                //没有新修改时，刷新文件标记
                if (StructureModel<GModel>.Current.编制文件.FindNodeTree(one).Count(p => p.FileSegment != null && p.FileSegment.Documents.UpdateTicks > one.OutFile.Documents.UpdateTicks) == 0)
                {
                    //修改timestrap，刷新状态
                    one.OutFile.Documents.FileMark = StructureModel<GModel>.Current.编制文件.CalcNodeTreeFileMark(one);
                }
            }
            foreach (var one in StructureModel<GModel>.Current.编制清单.ToArray())
            {
                if (one.OutFile is null)
                    continue;
                //如果校验有问题，跳过
                if (StructureModel<GModel>.Current.编制清单.FindNodeTree(one).Sum(p => p.SumErrorCount()) > 0)
                {

                    continue;
                }

                //没有新修改时，刷新文件标记
                if (StructureModel<GModel>.Current.编制清单.FindNodeTree(one).Count(p => p.FileSegment != null && p.FileSegment.Documents.UpdateTicks > one.OutFile.Documents.UpdateTicks) == 0)
                {
                    //修改timestrap，刷新状态
                    one.OutFile.Documents.FileMark = StructureModel<GModel>.Current.编制清单.CalcNodeTreeFileMark(one);
                }
            }

            // Handlers are attached to the static DataBaseModel.PropertyChanged event and are
            // never detached here, so each run of this method adds another copy.
            DataBaseModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "投标总价")
                {
                    // Mirrors the total price into 投标总报价 and returns at once, so none of the
                    // checks below run for this property.
                    DataModel<DModel>.Current.WriteValue("投标总报价", DataModel<DModel>.Current.ReadValue("投标总价"));
                    return;
                }
                if (e.PropertyName.Contains("盐城房建施工_1.03.05(五)项目经理简历表.") || e.PropertyName.Contains("盐城房建施工_1.02.04(四)项目负责人简历表"))
                {
                    // 项目经理简历表与项目负责人简历表互相同步
                    var v = (DataModel<DModel>.Current.KVDB[e.PropertyName]).ToSafeString();
                    // Splits the changed key into table prefix, row part and field. For
                    // "盐城房建施工_1.03.05(五)项目经理简历表.r1.name", item is ".name", replace is ".r1.name"
                    // and temp is "r1". k then names the same cell in the other table, because a
                    // key equal to the changed one is switched to the 项目负责人 table.
                    var item = e.PropertyName.Substring(e.PropertyName.LastIndexOf("."));
                    if (string.IsNullOrEmpty(item))
                        return;
                    var replace = e.PropertyName.Replace("盐城房建施工_1.03.05(五)项目经理简历表", "").Replace("盐城房建施工_1.02.04(四)项目负责人简历表", "");
                    // Expects at least two dot-separated segments after the table prefix, as in
                    // the row-and-field example above.
                    var temp = replace.Substring(1, replace.LastIndexOf(".") - 1);
                    var k = "盐城房建施工_1.03.05(五)项目经理简历表." + temp + item;
                    if (e.PropertyName == k)
                        k = "盐城房建施工_1.02.04(四)项目负责人简历表." + temp + item;
                    // The mirrored cell is created in KVDB when the other table has no such key
                    // yet.
                    if (DataModel<DModel>.Current.KVDB.Keys.Contains(k))
                        DataModel<DModel>.Current.KVDB[k] = v;
                    else
                        DataModel<DModel>.Current.KVDB.Add(k, v);
                }
                else if (e.PropertyName == "保证金类型")
                {
                    if (ServiceManager.Region.专业标识 == "江苏盐城.房建.施工")
                    {
                        ////投标保证金,需要换一下文件，分两种
                        ChangeBZJInfo("（七）投标保证金缴纳证明材料", "盐城房建施工_投标保证金信用承诺函.html");
                    }
                    else if (ServiceManager.Region.专业标识 == "江苏盐城.房建.施工总承包")
                    {
                        ////投标保证金,需要换一下文件，分两种
                        ChangeBZJInfo("（九）投标保证金缴纳证明材料", "6、投标保证金信用承诺函.html");
                        ChangeBZJInfo("投标保证金缴纳证明材料", "6、投标保证金信用承诺函.html");
                    }
                    else if (ServiceManager.Region.专业标识 == "江苏盐城.房建.设计")
                    {
                        //投标保证金,需要换一下文件
                        ChangeBZJInfo("投标保证金缴纳证明材料", "投标保证金缴纳证明材料.html");
                    }
                    else if (ServiceManager.Region.专业标识 == "江苏盐城.房建.监理")
                    {
                        ////投标保证金,需要换一下文件
                        ChangeBZJInfo("投标保证金缴纳证明材料", "投标保证金信用承诺函.html");
                    }
                    else if (ServiceManager.Region.专业标识 == "江苏盐城.房建.货物")
                    {
                        ////投标保证金,需要换一下文件
                        ChangeBZJInfo("投标保证金缴纳证明材料", "江苏盐城货物_十一、投标保证金缴纳证明材料.html");
                    }
                    else if (ServiceManager.Region.专业标识 == "江苏盐城.公路.施工")
                    {
                        ChangeBZJInfo("投标保证金", "盐城公路工程标准施工招标文件示范文本_03四、投标保证金.html");
                    }
                }
                else if (e.PropertyName.Contains("投标保证金信用承诺函日期"))
                {
                    // Any date key holding this name is copied to the two fixed deposit-date keys
                    // used by the 房建.施工 and 施工总承包 pages.
                    var dateValue = DataModel<DModel>.Current.ReadValue(e.PropertyName);
                    DataModel<DModel>.Current.KVDB.SetValue("盐城房建施工_投标保证金信用承诺函.投标保证金信用承诺函日期", dateValue);
                    DataModel<DModel>.Current.KVDB.SetValue("6、投标保证金信用承诺函.投标保证金信用承诺函日期", dateValue);
                }
                else if (e.PropertyName.Contains("业绩类别"))
                {
                    // Any change to a key containing 业绩类别 resets all three fixed category values,
                    // whatever value was entered.
                    DataModel<DModel>.Current.KVDB.SetValue("业绩类别", "设计业绩");
                    DataModel<DModel>.Current.KVDB.SetValue("2.11、资格审查资料-类似工程业绩情况表.业绩类别", "设计业绩");
                    DataModel<DModel>.Current.KVDB.SetValue("2.10、投标人类似工程业绩一览表.业绩类别", "加分业绩");
                }
            };

            // 清单编制子章节需要特殊处理
            if (ServiceManager.Region.专业标识.Contains("江苏盐城.公路"))
                FileSegmentPageHelper.Rigest(typeof(清单节点).Name, typeof(PM_章节文件_清单_EXCEL));
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.农业农村"))
            {
                FileSegmentPageHelper.Rigest(typeof(清单节点).Name, typeof(PM_章节文件_清单_EXCEL_XML));
            }

            // 赋值地区信息专用于招标类型
            var ver = DataModel<DModel>.Current.ReadValue("工具版本", "");
            // The region add-in's 交易平台地址 (its setting) is kept; the version picks the platform only when it names none.
            if (string.IsNullOrEmpty(ServiceManager.Region.交易平台地址))
            if (string.IsNullOrEmpty(ver) || ver == "1.0.1")
            {
                ServiceManager.Region.交易平台地址 = "http://203.0.113.11:880/#/login";
            }
            else
            {
                ServiceManager.Region.交易平台地址 = "https://ycggzy.jszwfw.gov.cn/gb-web/#/login";
            }

            // 最后设置
            DataBaseModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "RaiseBRIRALINChanged")
                {
                    DataModel<DModel>.Current.地区 = G7BRIRALIN.企业.Select(p => p.注册地址).FirstOrDefault();
                    DataModel<DModel>.Current.法定代表人姓名 = G7BRIRALIN.企业.Select(p => p.法定代表人姓名).FirstOrDefault();
                    DataModel<DModel>.Current.WriteValue("法定代表人身份证号码", G7BRIRALIN.企业.Select(p => p.法定代表人身份证号).FirstOrDefault());

                    //项目负责人
                    if (ServiceManager.Region.专业标识 == "江苏盐城.房建.施工总承包")
                    {
                        //项目经理,设计组长，施工负责人
                        var pms = G7BRIRALIN.企业.ReadSelect(p => p.施工总承包项目经理列表);
                        // Names are joined with "；", so entries X and Y give "X；Y". The MD5 of
                        // that string is compared with the stored hash. The field is overwritten
                        // only when the library's list changes, so a manual edit survives
                        // refreshes until the list itself changes. An empty or missing list clears
                        // the field and hash.
                        var pmList = pms?.Select(p => $"{p.姓名}");
                        if (pmList != null && pmList.Count() > 0)
                        {
                            var pmStr = pmList.Join("；");
                            var pmHash = MD5Helper.GetMD5FromString(pmStr);
                            if (DataModel<DModel>.Current.项目负责人Hash != pmHash)
                            {
                                DataModel<DModel>.Current.项目负责人Hash = pmHash;
                                DataModel<DModel>.Current.项目负责人 = pmStr;
                            }
                        }
                        else
                        {
                            DataModel<DModel>.Current.项目负责人Hash = "";
                            DataModel<DModel>.Current.项目负责人 = "";
                        }

                        // Design and construction leads follow the same hash rule as the project
                        // manager above, each with its own stored hash.
                        var sjzzs = G7BRIRALIN.企业.ReadSelect(p => p.设计负责人列表);
                        var sjzzList = sjzzs?.Select(p => $"{p.姓名}");
                        if (sjzzList != null && sjzzList.Count() > 0)
                        {
                            var sjzzStr = sjzzList.Join("；");
                            var sjzzHash = MD5Helper.GetMD5FromString(sjzzStr);
                            if (DataModel<DModel>.Current.设计负责人Hash != sjzzHash)
                            {
                                DataModel<DModel>.Current.设计负责人Hash = sjzzHash;
                                DataModel<DModel>.Current.设计负责人 = sjzzStr;
                            }
                        }
                        else
                        {
                            DataModel<DModel>.Current.设计负责人Hash = "";
                            DataModel<DModel>.Current.设计负责人 = "";
                        }

                        var zzfzrs = G7BRIRALIN.企业.ReadSelect(p => p.施工负责人列表);
                        var shifzrList = zzfzrs?.Select(p => $"{p.姓名}");
                        if (shifzrList != null && shifzrList.Count() > 0)
                        {
                            var shigzrStr = shifzrList.Join("；");
                            var shifzrHash = MD5Helper.GetMD5FromString(shigzrStr);
                            if (DataModel<DModel>.Current.施工负责人Hash != shifzrHash)
                            {
                                DataModel<DModel>.Current.施工负责人Hash = shifzrHash;
                                DataModel<DModel>.Current.施工负责人 = shigzrStr;
                            }
                        }
                        else
                        {
                            DataModel<DModel>.Current.施工负责人Hash = "";
                            DataModel<DModel>.Current.施工负责人 = "";
                        }
                    }
                    else if (!(ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工")
                        && !ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工总承包")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.房建.监理")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.房建.设计")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.水利.监理")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.交通.水运监理")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.交通.公路监理")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.交通.公路勘察设计")))
                    {
                        //其他专业的项目负责人
                        var pms = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人);
                        var pmList = pms?.Select(p => $"{p.姓名}");
                        if (pmList != null && pmList.Count() > 0)
                        {
                            var pmStr = pmList.Join("；");
                            var pmHash = MD5Helper.GetMD5FromString(pmStr);
                            if (DataModel<DModel>.Current.项目负责人Hash != pmHash)
                            {
                                DataModel<DModel>.Current.项目负责人Hash = pmHash;
                                DataModel<DModel>.Current.项目负责人 = pmStr;
                            }
                        }
                        else
                        {
                            DataModel<DModel>.Current.项目负责人Hash = "";
                            DataModel<DModel>.Current.项目负责人 = "";
                        }

                    }

                    //授权委托人
                    if (ServiceManager.Region.专业标识 == "江苏盐城.房建.施工"
                        || ServiceManager.Region.专业标识 == "江苏盐城.房建.监理"
                        || ServiceManager.Region.专业标识 == "江苏盐城.房建.设计")
                    {
                        // Only the first delegate marked 是否选中 is used. When none is marked, both
                        // typed fields and both key/value fields are cleared.
                        var wtr = G7BRIRALIN.企业.ReadSelect(p => p.授权委托人);
                        var amntr = wtr?.Where(p => p.是否选中).FirstOrDefault();

                        if (amntr != null)
                        {
                            DataModel<DModel>.Current.授权委托人姓名 = amntr.姓名;
                            DataModel<DModel>.Current.授权委托人身份证号 = amntr.身份证号;
                            DataModel<DModel>.Current.WriteValue("委托代理人姓名", amntr.姓名);
                            DataModel<DModel>.Current.WriteValue("委托代理人身份证号", amntr.身份证号);
                        }
                        else
                        {
                            DataModel<DModel>.Current.授权委托人姓名 = "";
                            DataModel<DModel>.Current.授权委托人身份证号 = "";
                            DataModel<DModel>.Current.WriteValue("委托代理人姓名", "");
                            DataModel<DModel>.Current.WriteValue("委托代理人身份证号", "");
                        }
                    }
                }
            };

            #region 工作台流程

            // 标书编制流程---------------
            // 投标编制
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("招标信息", new PM_招标信息列表页面()) { IcoImage = "招标信息", Status = -1 });
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("投标信息", new PM_投标基本信息页面()) { IcoImage = "投标基本信息" });

            // 投标编制
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制文件", new PM_范本编制页面()) { IcoImage = "编制文件" });

            // 工程量清单
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制清单", new PM_清单编制页面()) { IcoImage = "编制清单", Visible = () => StructureModel<GModel>.Current.编制清单.Count > 0 && !ServiceManager.Region.专业标识.Contains("江苏盐城.水利") });

            // 开标预采集信息
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("开标信息", new PM_投标信息页面()) { IcoImage = "投标信息", });

            // 签章
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("签章", new PM_文件签章页面())
            {
                IcoImage = "签章",
                Command = sender =>
                {
                    try
                    {
                        // Cancelling signature selection stops the command before any conversion
                        // starts.
                        if (GSignature.SelectSignature() == false)
                            return;
                        var ts = G7ProgressBarTasker.Start(pbar =>
                        {
                            try
                            {
                                // Conversion errors are shown inside the task and not rethrown, so
                                // the follow-up below opens the signing page even after a failed
                                // conversion.
                                pbar.SetPercent(5, "正在转换文件");
                                ConvertFilesHelper.RunConvert(pbar, false);
                            }
                            catch (G7MergePdfException ex)
                            {
                                ServiceManager.LogAndShow(ex, string.Format("转换文件失败，{0} {1}，请替换后重新签章！", ex.MergePath, ex.Message));
                            }
                            catch (Exception ex)
                            {
                                ServiceManager.LogAndShow("转换文件失败", ex);
                            }
                        }, "Signature", false, 500);
                        // When the progress tasker returns null, no follow-up runs; otherwise the
                        // page opens on the UI thread once conversion ends.
                        ts?.ContinueWith(a => GApplication.Invoke(() => ServiceManager.WorkBenchService.OpenPage(sender)));

                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow("签章失败", ex);
                    }
                }
            });

            // 标书生成流程---------------
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("生成文件", new PM_标书生成页面()) { IcoImage = "生成文件", Status = -1, Enabled = () => ServiceManager.IsDebug || ServiceManager.ErrorCount == 0 });

            #endregion

            #region 工具

            HtmlHelper.IsOpenURLByPopupBrowser = true;
            HtmlHelper.IsTryOpenURLByIEFirst = false;
            // 交易平台
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("交易平台") { IcoImage = "交易系统.png", Command = sender => {
                try
                {
                    try
                    {
                        try
                        {
                            // The platform address is first opened in Internet Explorer; when that
                            // start fails, the address is handed to the system's default handler.
                            Process.Start("iexplore.exe", ServiceManager.Region.交易平台地址);

                        }
                        catch
                        {
                            Process.Start(ServiceManager.Region.交易平台地址);

                        }
                    }
                    finally
                    {
                        // The success event is logged in finally, so it is written even when both
                        // starts fail and the outer catch shows the error.
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.启动交易网站_成功V5);
                    }
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow("打开交易平台网站失败", ex);
                } } });
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("同步企业库") { IcoImage = "同步企业库.png", Command = sender => {
                //不是第一次登录情况安全提醒
                var result = true;
                // The confirmation dialog appears only when enterprises are already loaded; a
                // first sync goes straight to the download dialog.
                if(G7BRIRALIN.企业.Count > 0)
                    result = Application.Current.Dispatcher.Invoke(() => GMessageHelper.ShowDialogWithBg(new frmConfirm()));
                if (result)
                {
                    Application.Current.Dispatcher.Invoke(() => GMessageHelper.ShowDialogWithBg(new ProcessOfDownData()));
                }
                else
                {
                    return;
                } } });
            // 工作台调试
            ServiceManager.WorkBenchService.DebugTools.Add(new NavTool("重新签章") { Command = (sender) =>
            {
                // Clears every signed output record, so all files must be signed again.
                DataModel<DModel>.Current.OutDocuments.Clear();
                GMessageHelper.ShowSuccessInfo("重置完成");
            } });
            ServiceManager.WorkBenchService.DebugTools.Add(new NavTool("读文件填挖空") {
                Command = sender =>
                {
                    var df = new Microsoft.Win32.OpenFileDialog();
                    df.Filter = "文件(*.json)|*.json";
                    if (df.ShowDialog() != true)
                        return;
                    var fn = df.FileName;

                    // 有数据,有格式,直接取值
                    var ss = JsonHelper.DeserializeObject<Dictionary<String, object>>(File.ReadAllText(fn, Encoding.UTF8));
                    var dd = JsonHelper.DeserializeObject<Dictionary<String, String>>(JsonHelper.SerializeObject(ss["KVDB"]));

                    foreach (var doc in StructureModel<GModel>.Current.编制文件)
                    {
                        if (doc.FileSegment is null)
                            continue;
                        if (!(doc.FileSegment is HTML节点))
                            continue;
                        // Only HTML nodes whose template name is a known page are filled. Only
                        // their Data-sourced items whose key exists in the file are written, so
                        // document-sourced items are left untouched.
                        var mark = Path.GetFileNameWithoutExtension(doc.FileSegment.TemplateFilePath());
                        if (!HtmlItemsHelper.ContainsPage(mark))
                            continue;
                        foreach (var item in HtmlItemsHelper.ReadItemList(mark))
                        {
                            // 不填写文档内容
                            if (item.Source != "Data")
                                continue;
                            if (!dd.ContainsKey(item.ItemName))
                                continue;
                            // 直接写
                            DataModel<DModel>.Current.WriteValue(item.ItemName, dd[item.ItemName]);
                        }
                    }
                    GMessageHelper.ShowSuccessInfo("数据填充完成");
                } });

            // The guide is shown once: only in gba run mode, while the ini counter is below 1, and
            // for users without VIP. The counter is set to 1 right away on this thread, before the
            // background task shows the dialog.
            if (ServiceManager.RunMode == "gba" && IniHelper.Get(ServiceManager.SYSTEM_INI, "jsyc_gba_guide", 0) < 1 && !BraletorPayHelper.IsCurrentUserHaveVip())
            {
                // The background task polls every 10 ms until the workbench finishes initialising,
                // then shows the dialog on the UI thread.
                GTasker.Run(() =>
                {
                    // 虚拟工作台初始化完成再显示
                    while (!ServiceManager.WorkBenchService.IsInit)
                        Thread.Sleep(10);
                    // 弹出一个对话框，显示引导信息
                    GApplication.Invoke(() => GMessageHelper.ShowDialogWithBg(new frmGuideGBA()));
                }, true);
                IniHelper.Set(ServiceManager.SYSTEM_INI, "jsyc_gba_guide", 1);
            }

            #endregion
        }
    }
}
