/*
 * Reads tender, clarification and bid packages that arrive as zip archives, and either turns their
 * contents into viewer menu entries or copies their documents out to a folder. OpenFile and
 * ExportFile follow the same path: unzip the package, list every extracted file recursively, and
 * load the XML interface file found by its name suffix and parent folder. They then locate PDFs by
 * suffix and parent-folder name, and by the attachment rows that the XML lists. OpenFile returns
 * NavMenu items whose titles take the form "group/item", while ExportFile copies the same files
 * under fixed names into a destination folder it clears first. Neither method keeps fields between
 * calls, and both rewrite only an AggregateException into a single logged Exception.
 */
using System;
using System.Collections.Generic;
using TORVIVO.Framework;
using System.Linq;
using System.Xml;
using System.IO;
using System.Collections.ObjectModel;

namespace TORVIVO.ComnViewerV5.GalnoVan
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of OpenFile and ExportFile calls in
    /// turn.
    /// </summary>
    public class ZTViewer_v1_0
    {
        /// <summary>   
        /// 打开文件   
        /// </summary>   
        public ObservableCollection<NavMenu> OpenFile(FileSort sort, string file, string destpath)
        {
            // Assigned inside the try, so the value returned at the end is the list filled by
            // whichever case ran; a case that throws leaves the method without returning anything.
            ObservableCollection<NavMenu> menuGroup = null;
            try
            {
                menuGroup = new ObservableCollection<NavMenu>();

                // Each supported kind extracts into its own subfolder of destpath. 投标文件 and 澄清文件
                // share one branch and one folder, while the other kinds do not land in the same
                // folder.
                switch (sort)
                {
                    case FileSort.招标文件:
                        string bidDir = Path.Combine(destpath, "招标文件");
                        // The archive is extracted under destpath\招标文件, and every later lookup in
                        // this branch searches only what was extracted there.
                        ZipHelper.UnZipFile(file, bidDir);
                        string[] bid_dirs = Directory.GetDirectories(bidDir);       //子目录
                        // The list is taken from all subfolders, so the suffix and folder rules
                        // below find files at any depth of the archive.
                        string[] bid_files = Directory.GetFiles(bidDir, "*.*", SearchOption.AllDirectories);
                        //接口文件
                        string bidpath0 = bid_files.FirstOrDefault(p => (p.ToLower().EndsWith("zb.xml") && Path.GetDirectoryName(p).EndsWith("电子招标正文"))
                                                                     || (p.ToLower().EndsWith("zy.xml") && Path.GetDirectoryName(p).EndsWith("电子资格预审正文")));
                        // The interface XML is the first extracted file whose lower-cased name
                        // ends in "zb.xml" inside a folder ending in "电子招标正文", or ends in "zy.xml"
                        // inside a folder ending in "电子资格预审正文"; ToLower lets "XXZB.xml" match.
                        // FirstOrDefault gives null when nothing matches, and that is reported as
                        // a GMatchException, which the AggregateException handler below does not
                        // catch.
                        if (string.IsNullOrEmpty(bidpath0) || !File.Exists(bidpath0)) throw new GMatchException("文件不符合规范，缺少[XXZB.xml]接口文件！");
                        XmlDocument bidXml0 = new XmlDocument();
                        bidXml0.Load(bidpath0);
                        Dictionary<string, string> bidXml0Map = new Dictionary<string, string>();
                        // Builds the project summary from a fixed list of keys. Each key is looked
                        // up among 数据项子目 elements under 正文 by their 数据项名称 attribute, and some keys
                        // also accept other names, so the map is always keyed by the list entry.
                        // Example: a file holding only 数据项名称='招标人名称' still yields map["招标人"]. A
                        // key with no match is left out of the map rather than stored as null, and
                        // since each key is visited once, Add never meets a duplicate.
                        foreach (string item in new string[] { "报建编号", "项目名称", "标段号", "标段名称", "招标人", "招标代理机构", "是否接受联合体" })
                        {
                            if (item == "标段名称")
                            {
                                // SelectSingleNode returns the first match in document order, so
                                // if both 标段名称 and 材料设备标段名称 are present, the one that appears
                                // first in the file is used.
                                if (bidXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='材料设备标段名称']", item)) != null)
                                    bidXml0Map.Add(item, bidXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='材料设备标段名称']", item))?.InnerText);
                            }
                            else if (item == "招标人")
                            {
                                if (bidXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='招标人名称']", item)) != null)
                                    bidXml0Map.Add(item, bidXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='招标人名称']", item))?.InnerText);
                            }
                            else if (item == "招标代理机构")
                            {
                                if (bidXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='招标代理机构名称']", item)) != null)
                                    bidXml0Map.Add(item, bidXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='招标代理机构名称']", item))?.InnerText);
                            }
                            else if (item == "是否接受联合体")
                            {
                                // Any of the three attribute values is accepted, and whichever
                                // comes first in the document is stored under the single key
                                // 是否接受联合体.
                                if (bidXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='是否接受联合体投标' or @数据项名称='是否接受联合体资格预审申请']", item)) != null)
                                    bidXml0Map.Add(item, bidXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='是否接受联合体投标' or @数据项名称='是否接受联合体资格预审申请']", item))?.InnerText);
                            }
                            else
                            {
                                if (bidXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}']", item)) != null)
                                    bidXml0Map.Add(item, bidXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}']", item))?.InnerText);
                            }
                        }
                        // The project entry is added before any document entry, so it heads the
                        // returned list.
                        menuGroup.Add(new NavMenu("项目信息", new[] { new PM_项目信息页面(bidXml0Map) }, ""));

                        //电子档：招标文件正文XXZB.pdf，最高投标限价文件XXCB.pdf，投标人须知前附表|招标公告|评标办法|合同、图纸、工程量清单等其他附件资料XXCB.xml/pdf等压缩文件，其中XXzb.xml允许有多个文件，招标文件文本必须强制下载，其他数据根据客户实现情况下载
                        string bidpath1 = bid_files.FirstOrDefault(p => p.ToLower().EndsWith("zb.pdf") && Path.GetDirectoryName(p).EndsWith("电子招标正文"));
                        // File.Exists returns false for the null that FirstOrDefault gives on no
                        // match, so a missing file simply adds no entry instead of throwing.
                        if (File.Exists(bidpath1)) menuGroup.Add(new NavMenu("招标文件/招标文件正文", new[] { new LookDocumentPageModel(bidpath1, true) }, ""));
                        // The prequalification body under "电子资格预审正文" is tried only when no tender
                        // body PDF was found, so the menu gets at most one body entry, titled by
                        // which one was found.
                        if (!File.Exists(bidpath1))
                        {
                            bidpath1 = bid_files.FirstOrDefault(p => p.ToLower().EndsWith("zy.pdf") && Path.GetDirectoryName(p).EndsWith("电子资格预审正文"));
                            if (File.Exists(bidpath1)) menuGroup.Add(new NavMenu("招标文件/资审文件正文", new[] { new LookDocumentPageModel(bidpath1, true) }, ""));
                        }
                        // Takes the first PDF of any name inside a folder ending in "最高投标限价文件";
                        // reusing the variable discards the earlier match, which has already been
                        // used.
                        bidpath1 = bid_files.FirstOrDefault(p => p.ToLower().EndsWith(".pdf") && Path.GetDirectoryName(p).EndsWith("最高投标限价文件"));
                        if (File.Exists(bidpath1)) menuGroup.Add(new NavMenu("招标文件/最高投标限价文件", new[] { new LookDocumentPageModel(bidpath1, true) }, ""));
                        //其他附件(数据表名称='附件' or '数据表名称='招标文件附件'  or '数据表名称='工程招标附件'),
                        foreach (XmlElement a1 in bidXml0.SelectNodes(@"//正文/数据表子目[@数据表名称='附件' or @数据表名称='招标文件附件' or @数据表代码='AZ01070061' or @数据表代码='BZ01070073' or @数据表代码='FZ01070081' or @数据表代码='UZ01070087' or @数据表代码='CZ01090160' or @数据表代码='CZ04100140']"))
                        {
                            // Attachment tables are those matched by name or by one of the listed
                            // table codes, and each row of such a table describes one attachment
                            // through its 文件格式 and 附件名称 columns.
                            foreach (XmlElement item in a1.SelectNodes(@"数据行子目"))
                            {
                                // The null-conditional chain gives null when a column is missing,
                                // and Trim removes surrounding whitespace so the name comparison
                                // below is not spoiled by padding in the XML.
                                string ext = item.SelectSingleNode(@"数据列子目[@数据列名称='文件格式']")?.InnerText?.Trim();
                                string fileName = item.SelectSingleNode(@"数据列子目[@数据列名称='附件名称']")?.InnerText?.Trim();

                                // Rows missing either column are skipped before any string method
                                // is called on them.
                                if (string.IsNullOrEmpty(ext) || string.IsNullOrEmpty(fileName)) continue;
                                // Only formats ending in "pdf" after lower-casing go on, so "PDF"
                                // and "pdf" both pass while other formats get no menu entry.
                                if (!ext.ToLower().EndsWith("pdf")) continue;
                                // The file on disk must be named exactly 附件名称 + "." + 文件格式,
                                // compared without case, inside a folder ending in "其他附件资料文件".
                                // Example: 附件名称 "施工图纸" with 文件格式 "PDF" builds "施工图纸.pdf" and
                                // matches a file named "施工图纸.PDF".
                                bidpath1 = bid_files.FirstOrDefault(p => Path.GetFileName(p).ToLower() == string.Format("{0}.{1}", fileName, ext).ToLower() && Path.GetDirectoryName(p).EndsWith("其他附件资料文件"));
                                // Titles use "/" between group and item, so a "/" inside the
                                // attachment name is swapped for the full-width "／" to keep a
                                // single separator. Each matching row adds its own entry, so an
                                // attachment listed in two rows appears twice.
                                if (File.Exists(bidpath1)) menuGroup.Add(new NavMenu(string.Format("招标文件/{0}", fileName?.Replace("/", "／")), new[] { new LookDocumentPageModel(bidpath1, true) }, ""));
                            }
                        }
                        break;
                    case FileSort.招标答疑文件:
                        string clrfDir = Path.Combine(destpath, "答疑文件");
                        // The clarification package goes through the same steps as the tender
                        // package, extracted under destpath\答疑文件 and read with the same
                        // interface-file rule and the same summary keys.
                        ZipHelper.UnZipFile(file, clrfDir);
                        string[] clrf_dirs = Directory.GetDirectories(clrfDir);     //子目录
                        string[] clrf_files = Directory.GetFiles(clrfDir, "*.*", SearchOption.AllDirectories);
                        //接口文件
                        string clrfpath0 = clrf_files.FirstOrDefault(p => (p.ToLower().EndsWith("zb.xml") && Path.GetDirectoryName(p).EndsWith("电子招标正文"))
                                                                     || (p.ToLower().EndsWith("zy.xml") && Path.GetDirectoryName(p).EndsWith("电子资格预审正文")));
                        // As in the tender branch, a missing interface XML stops the whole open
                        // with a GMatchException before any menu entry beyond none is added.
                        if (string.IsNullOrEmpty(clrfpath0) || !File.Exists(clrfpath0)) throw new GMatchException("文件不符合规范，缺少[XXZB.xml]接口文件！");
                        XmlDocument clrfXml0 = new XmlDocument();
                        clrfXml0.Load(clrfpath0);
                        Dictionary<string, string> clrfXml0Map = new Dictionary<string, string>();

                        foreach (string item in new string[] { "报建编号", "项目名称", "标段号", "标段名称", "招标人", "招标代理机构", "是否接受联合体" })
                        {
                            if (item == "标段名称")
                            {
                                if (clrfXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='材料设备标段名称']", item)) != null)
                                    clrfXml0Map.Add(item, clrfXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='材料设备标段名称']", item))?.InnerText);
                            }
                            else if (item == "招标人")
                            {
                                if (clrfXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='招标人名称']", item)) != null)
                                    clrfXml0Map.Add(item, clrfXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='招标人名称']", item))?.InnerText);
                            }
                            else if (item == "招标代理机构")
                            {
                                if (clrfXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='招标代理机构名称']", item)) != null)
                                    clrfXml0Map.Add(item, clrfXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='招标代理机构名称']", item))?.InnerText);
                            }
                            else if (item == "是否接受联合体")
                            {
                                if (clrfXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='是否接受联合体投标' or @数据项名称='是否接受联合体资格预审申请']", item)) != null)
                                    clrfXml0Map.Add(item, clrfXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='是否接受联合体投标' or @数据项名称='是否接受联合体资格预审申请']", item))?.InnerText);
                            }
                            else
                            {
                                if (clrfXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}']", item)) != null)
                                    clrfXml0Map.Add(item, clrfXml0.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}']", item))?.InnerText);
                            }
                        }
                        // Like the tender branch, the project entry comes first in the list.
                        menuGroup.Add(new NavMenu("项目信息", new[] { new PM_项目信息页面(clrfXml0Map) }, ""));

                        //电子档：补充说明文件，招标文件正文XXZB.pdf，最高投标限价文件XXCB.pdf，投标人须知前附表|招标公告|评标办法|合同、图纸、工程量清单等其他附件资料XXCB.xml/pdf等压缩文件，其中XXzb.xml允许有多个文件，招标文件文本必须强制下载，其他数据根据客户实现情况下载
                        string clrfpath1 = clrf_files.FirstOrDefault(p => p.ToLower().EndsWith("补充说明.pdf") && Path.GetDirectoryName(p).EndsWith("补正说明文件"));
                        // The supplementary note is added before the body, so it comes first among
                        // the document entries; its file name must end in "补充说明.pdf" inside a
                        // folder ending in "补正说明文件".
                        if (File.Exists(clrfpath1)) menuGroup.Add(new NavMenu("招标文件/补正说明文件", new[] { new LookDocumentPageModel(clrfpath1, true) }, ""));
                        // From here on the entries repeat the tender branch: body, then the
                        // prequalification body as fallback, then the price-cap file, then PDF
                        // attachments.
                        clrfpath1 = clrf_files.FirstOrDefault(p => p.ToLower().EndsWith("zb.pdf") && Path.GetDirectoryName(p).EndsWith("电子招标正文"));
                        if (File.Exists(clrfpath1)) menuGroup.Add(new NavMenu("招标文件/招标文件正文", new[] { new LookDocumentPageModel(clrfpath1, true) }, ""));
                        if (!File.Exists(clrfpath1))
                        {
                            clrfpath1 = clrf_files.FirstOrDefault(p => p.ToLower().EndsWith("zy.pdf") && Path.GetDirectoryName(p).EndsWith("电子资格预审正文"));
                            if (File.Exists(clrfpath1)) menuGroup.Add(new NavMenu("招标文件/资审文件正文", new[] { new LookDocumentPageModel(clrfpath1, true) }, ""));
                        }
                        clrfpath1 = clrf_files.FirstOrDefault(p => p.ToLower().EndsWith(".pdf") && Path.GetDirectoryName(p).EndsWith("最高投标限价文件"));
                        if (File.Exists(clrfpath1)) menuGroup.Add(new NavMenu("招标文件/最高投标限价文件", new[] { new LookDocumentPageModel(clrfpath1, true) }, ""));
                        //其他附件(数据表名称='附件' or '数据表名称='招标文件附件'  or '数据表名称='工程招标附件'),
                        foreach (XmlElement a1 in clrfXml0.SelectNodes(@"//正文/数据表子目[@数据表名称='附件' or @数据表名称='招标文件附件' or @数据表代码='AZ01070061' or @数据表代码='BZ01070073' or @数据表代码='FZ01070081' or @数据表代码='UZ01070087' or @数据表代码='CZ01090160' or @数据表代码='CZ04100140']"))
                        {
                            foreach (XmlElement item in a1.SelectNodes(@"数据行子目"))
                            {
                                string ext = item.SelectSingleNode(@"数据列子目[@数据列名称='文件格式']")?.InnerText?.Trim();
                                string fileName = item.SelectSingleNode(@"数据列子目[@数据列名称='附件名称']")?.InnerText?.Trim();

                                if (string.IsNullOrEmpty(ext) || string.IsNullOrEmpty(fileName)) continue;
                                if (!ext.ToLower().EndsWith("pdf")) continue;
                                clrfpath1 = clrf_files.FirstOrDefault(p => Path.GetFileName(p).ToLower() == string.Format("{0}.{1}", fileName, ext).ToLower() && Path.GetDirectoryName(p).EndsWith("其他附件资料文件"));
                                if (File.Exists(clrfpath1)) menuGroup.Add(new NavMenu(string.Format("招标文件/{0}", fileName?.Replace("/", "／")), new[] { new LookDocumentPageModel(clrfpath1, true) }, ""));
                            }
                        }
                        break;
                    case FileSort.投标文件:
                    case FileSort.澄清文件:
                        string bid_Dir = Path.Combine(destpath, "投标文件");
                        // A bid and a clarification response are read alike, and both are
                        // extracted under destpath\投标文件.
                        ZipHelper.UnZipFile(file, bid_Dir);
                        string[] bidding_dirs = Directory.GetDirectories(bid_Dir);     //子目录
                        string[] bidding_files = Directory.GetFiles(bid_Dir, "*.*", SearchOption.AllDirectories);

                        //电子档：招标文件正文XXTB.pdf，最高投标限价|预算文件XXYS.pdf，投标文件XXTB.xml/pdf等压缩文件，其中XXzb.xml允许有多个文件，招标文件文本必须强制下载，其他数据根据客户实现情况下载
                        //接口文件
                        IEnumerable<string> list = bidding_files.Where(p => (p.ToLower().EndsWith("tb.xml") || p.ToLower().EndsWith("ys.xml")) && Path.GetDirectoryName(p).EndsWith("正文"));
                        // Candidates are files ending in "tb.xml" or "ys.xml" in any folder whose
                        // name ends in "正文", and the shortest full path wins. Example: paths of 48
                        // and 61 characters give the 48-character one, and on a tie the first in
                        // Directory.GetFiles order is kept. The query is lazy, so Min is
                        // recomputed for each candidate, and an empty list returns null without
                        // Min ever running.
                        string bid_path0 = list.FirstOrDefault(p => p.Length == list.Min(l => l.Length));
                        // The missing-file message names both accepted kinds, and like the other
                        // branches this surfaces as a GMatchException.
                        if (string.IsNullOrEmpty(bid_path0) || !File.Exists(bid_path0)) throw new GMatchException("文件不符合规范，缺少[XXTB.xml]或者[XXYS.xml]接口文件！");
                        XmlDocument tb_xml = new XmlDocument();
                        tb_xml.Load(bid_path0);
                        Dictionary<string, string> tb_xmlMap = new Dictionary<string, string>();

                        // This list asks for 是否联合体 rather than 是否接受联合体, and only 标段名称 has another
                        // accepted name; every other key must match 数据项名称 exactly.
                        foreach (string item in new string[] { "报建编号", "项目名称", "标段号", "标段名称", "招标人", "招标代理机构", "是否联合体" })
                        {
                            if (item == "标段名称")
                            {
                                if (tb_xml.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='材料设备标段名称']", item)) != null)
                                    tb_xmlMap.Add(item, tb_xml.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}' or @数据项名称='材料设备标段名称']", item))?.InnerText);
                            }
                            else
                            {
                                if (tb_xml.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}']", item)) != null)
                                    tb_xmlMap.Add(item, tb_xml.SelectSingleNode(string.Format(@"//正文/数据项子目[@数据项名称='{0}']", item))?.InnerText);
                            }
                        }
                        // The project entry comes first here too, followed by the bidder entry.
                        menuGroup.Add(new NavMenu("项目信息", new[] { new PM_项目信息页面(tb_xmlMap) }, ""));

                        Dictionary<string, string> tb_ListtMap = new Dictionary<string, string>();
                        // Bidder details come from the first table found under any of three table
                        // names; each column is searched across all rows of that table and the
                        // first match in document order is taken.
                        var tb_List = tb_xml.SelectSingleNode("//正文/数据表子目[@数据表名称='投标人成员名单' or @数据表名称='投标人情况表' or @数据表名称='申请人成员名单']");
                        // When no such table exists the map stays empty, yet the 投标信息 entry below
                        // is still added with that empty map.
                        if (tb_List != null)
                        {
                            XmlNode tb_ListNode = null;
                            tb_ListNode = tb_List.SelectSingleNode("数据行子目/数据列子目[@数据列名称='单位名称']");
                            // Values are stored under display keys that differ from the column
                            // names, e.g. 单位名称 becomes 投标人, and a column that is absent is just
                            // left out.
                            if (tb_ListNode != null) tb_ListtMap.Add("投标人", tb_ListNode.InnerText);
                            tb_ListNode = tb_List.SelectSingleNode("数据行子目/数据列子目[@数据列名称='统一社会信用代码']");
                            if (tb_ListNode != null) tb_ListtMap.Add("信用代码或组织机构", tb_ListNode.InnerText);
                            // Either of two column names is accepted for the same value; whichever
                            // appears first in the table is used.
                            tb_ListNode = tb_List.SelectSingleNode("数据行子目/数据列子目[@数据列名称='法定代表人' or @数据列名称='法定代表人姓名']");
                            if (tb_ListNode != null) tb_ListtMap.Add("法定代表人名称", tb_ListNode.InnerText);
                            tb_ListNode = tb_List.SelectSingleNode("数据行子目/数据列子目[@数据列名称='法定代表人证件类型' or @数据列名称='法定代表人身份证件类型']");
                            if (tb_ListNode != null) tb_ListtMap.Add("法定代表人证件类型", tb_ListNode.InnerText);
                            tb_ListNode = tb_List.SelectSingleNode("数据行子目/数据列子目[@数据列名称='法定代表人证件号码' or @数据列名称='证件号码']");
                            if (tb_ListNode != null) tb_ListtMap.Add("法定代表人证件号", tb_ListNode.InnerText);
                        }
                        //投标人成员名单
                        menuGroup.Add(new NavMenu("投标信息", new[] { new PM_项目信息页面(tb_ListtMap) }, ""));


                        list = bidding_files.Where(p => (p.ToLower().EndsWith("tb.pdf") || p.ToLower().EndsWith("ys.pdf")) && Path.GetDirectoryName(p).EndsWith("正文"));
                        // The body PDF follows the same suffix, folder and shortest-path rule as
                        // the interface XML, over "tb.pdf" or "ys.pdf".
                        string bid_path1 = list.FirstOrDefault(p => p.Length == list.Min(l => l.Length));
                        // No body PDF means no body entry, with no error.
                        if (File.Exists(bid_path1)) menuGroup.Add(new NavMenu("投标文件/投标文件正文", new[] { new LookDocumentPageModel(bid_path1, true) }, ""));

                        //其他附件(数据表名称='附件'  or '数据表名称='投标文件附件'),
                        foreach (XmlElement a1 in tb_xml.SelectNodes(@"//正文/数据表子目[@数据表名称='其他资料' or @数据表名称='附件' or @数据表名称='投标文件附件']"))
                        {
                            // Bid attachments come from tables named 其他资料, 附件 or 投标文件附件; unlike
                            // the tender branches, no table code is matched.
                            foreach (XmlElement item in a1.SelectNodes(@"数据行子目"))
                            {
                                string ext = item.SelectSingleNode(@"数据列子目[@数据列名称='文件格式']")?.InnerText?.Trim();
                                string fileName = item.SelectSingleNode(@"数据列子目[@数据列名称='附件名称']")?.InnerText?.Trim();

                                if (string.IsNullOrEmpty(ext) || string.IsNullOrEmpty(fileName)) continue;
                                if (!ext.ToLower().EndsWith("pdf")) continue;
                                list = bidding_files.Where(p => Path.GetFileName(p).ToLower() == string.Format("{0}.{1}", fileName, ext).ToLower() && Path.GetDirectoryName(p).EndsWith("其他附件资料文件"));
                                // Files with the same attachment name may sit in several folders
                                // ending in "其他附件资料文件", and the shortest path among them is taken,
                                // with null and no entry when none match.
                                bid_path1 = list.FirstOrDefault(p => p.Length == list.Min(l => l.Length));
                                // The same "/" to "／" swap keeps each title to one separator.
                                if (File.Exists(bid_path1)) menuGroup.Add(new NavMenu(string.Format("投标文件/{0}", fileName?.Replace("/", "／")), new[] { new LookDocumentPageModel(bid_path1, true) }, ""));
                            }
                        }
                        break;
                    case FileSort.控制价文件:
                        // 控制价文件 and any unknown value throw a plain Exception, which the
                        // AggregateException handler below does not catch, so the caller gets it
                        // unchanged.
                        throw new Exception("解析失败，不支持控制价文件");
                    default:
                        throw new Exception("解析失败，不支持的文件类型");
                }
            }
            catch (AggregateException ex)
            {
                // Only an AggregateException is rewritten: the messages of its inner exceptions
                // are joined with commas, commas at either end trimmed, then logged and rethrown
                // as a new Exception carrying just that text. Example: inner messages "A" and "B"
                // give "A,B". Every other exception, GMatchException included, leaves the method
                // untouched.
                string message = string.Empty;
                foreach (var item in ex.InnerExceptions)
                {
                    message += $"{item.Message},";
                }
                message = message.Trim(',');
                ServiceManager.LoggerFacade.Error(message);
                throw new Exception(message);
            }


            // Reached only when a case completed; the list holds the project entry first, then
            // document entries in the order they were found.
            return menuGroup;
        }

        /// <summary>   
        /// 业务导出
        /// </summary>   
        public void ExportFile(FileSort sort, string file, string destpath)
        {
            try
            {
                // The destination is deleted and recreated before anything else, so whatever it
                // held is gone even if reading the package fails later.
                GFileHelper.DirectoryDelete(destpath, 5);
                GFileHelper.DirectoryCreate(destpath, 5);

                switch (sort)
                {
                    case FileSort.招标文件:
                        // Unlike OpenFile, extraction goes to a folder under the system temp path
                        // named by GuidHelper.GetGuid(), and destpath receives only the copied
                        // files.
                        string bidDir = Path.Combine(Path.GetTempPath(), GuidHelper.GetGuid(), "招标文件");
                        ZipHelper.UnZipFile(file, bidDir);
                        string[] bid_dirs = Directory.GetDirectories(bidDir);       //子目录
                        string[] bid_files = Directory.GetFiles(bidDir, "*.*", SearchOption.AllDirectories);
                        //接口文件
                        string bidpath0 = bid_files.FirstOrDefault(p => (p.ToLower().EndsWith("zb.xml") && Path.GetDirectoryName(p).EndsWith("电子招标正文"))
                                                                     || (p.ToLower().EndsWith("zy.xml") && Path.GetDirectoryName(p).EndsWith("电子资格预审正文")));
                        // The interface XML is required here too; a package without it throws
                        // GMatchException after destpath has already been emptied.
                        if (string.IsNullOrEmpty(bidpath0) || !File.Exists(bidpath0)) throw new GMatchException("文件不符合规范，缺少[XXZB.xml]接口文件！");
                        XmlDocument bidXml0 = new XmlDocument();
                        // The XML is loaded only to read the attachment tables, since ExportFile
                        // builds no project summary.
                        bidXml0.Load(bidpath0);

                        //电子档：招标文件正文XXZB.pdf，最高投标限价文件XXCB.pdf，投标人须知前附表|招标公告|评标办法|合同、图纸、工程量清单等其他附件资料XXCB.xml/pdf等压缩文件，其中XXzb.xml允许有多个文件，招标文件文本必须强制下载，其他数据根据客户实现情况下载
                        string bidpath = bid_files.FirstOrDefault(p => p.ToLower().EndsWith("zb.pdf") && Path.GetDirectoryName(p).EndsWith("电子招标正文"));
                        // The body is copied as 招标文件正文 plus the source file's own extension.
                        if (File.Exists(bidpath)) GFileHelper.FileCopy(bidpath, Path.Combine(destpath, string.Format("招标文件正文{0}", Path.GetExtension(bidpath))), 5);
                        if (!File.Exists(bidpath))
                        {
                            bidpath = bid_files.FirstOrDefault(p => p.ToLower().EndsWith("zy.pdf") && Path.GetDirectoryName(p).EndsWith("电子资格预审正文"));
                            // When the tender body is absent, the prequalification body is copied
                            // under the same 招标文件正文 name, so the export holds one body file either
                            // way.
                            if (File.Exists(bidpath)) GFileHelper.FileCopy(bidpath, Path.Combine(destpath, string.Format("招标文件正文{0}", Path.GetExtension(bidpath))), 5);
                        }
                        bidpath = bid_files.FirstOrDefault(p => p.ToLower().EndsWith(".pdf") && Path.GetDirectoryName(p).EndsWith("最高投标限价文件"));
                        // Copied names are fixed per kind, and only the first match of each kind
                        // is copied.
                        if (File.Exists(bidpath)) GFileHelper.FileCopy(bidpath, Path.Combine(destpath, string.Format("最高投标限价文件{0}", Path.GetExtension(bidpath))), 5);
                        //其他附件(数据表名称='附件' or '数据表名称='招标文件附件'  or '数据表名称='工程招标附件')
                        foreach (XmlElement a1 in bidXml0.SelectNodes(@"//正文/数据表子目[@数据表名称='附件' or @数据表名称='招标文件附件' or @数据表代码='AZ01070061' or @数据表代码='BZ01070073' or @数据表代码='FZ01070081' or @数据表代码='UZ01070087' or @数据表代码='CZ01090160' or @数据表代码='CZ04100140']"))
                        {
                            foreach (XmlElement item in a1.SelectNodes(@"数据行子目"))
                            {
                                string ext = item.SelectSingleNode(@"数据列子目[@数据列名称='文件格式']")?.InnerText?.Trim();
                                string fileName = item.SelectSingleNode(@"数据列子目[@数据列名称='附件名称']")?.InnerText?.Trim();

                                if (string.IsNullOrEmpty(ext) || string.IsNullOrEmpty(fileName)) continue;
                                if (!ext.ToLower().EndsWith("pdf")) continue;
                                bidpath = bid_files.FirstOrDefault(p => Path.GetFileName(p).ToLower() == string.Format("{0}.{1}", fileName, ext).ToLower() && Path.GetDirectoryName(p).EndsWith("其他附件资料文件"));
                                // An attachment keeps its 附件名称 as the file name, with the
                                // extension taken from the file actually found.
                                if (File.Exists(bidpath)) GFileHelper.FileCopy(bidpath, Path.Combine(destpath, string.Format("{0}{1}", fileName, Path.GetExtension(bidpath))), 5);
                            }
                        }
                        //工程量清单
                        bidpath = bid_files.FirstOrDefault(p => p.ToLower().EndsWith("zbqd.xml") && Path.GetDirectoryName(p).EndsWith("工程量清单"));
                        // The bill of quantities is the first file ending in "zbqd.xml" in a
                        // folder ending in "工程量清单"; it is copied under the extension that
                        // ServiceManager.Region supplies for tender lists, not under its own
                        // extension.
                        if (File.Exists(bidpath)) GFileHelper.FileCopy(bidpath, Path.Combine(destpath, string.Format("招标工程量清单{0}", ServiceManager.Region.扩展名.招标清单文件)), 5);
                        break;
                    case FileSort.投标文件:
                    case FileSort.澄清文件:
                        string bid_Dir = Path.Combine(Path.GetTempPath(), GuidHelper.GetGuid(), "投标文件");
                        // The bid branch also serves 澄清文件 and extracts into its own temp folder.
                        ZipHelper.UnZipFile(file, bid_Dir);
                        string[] bidding_dirs = Directory.GetDirectories(bid_Dir);     //子目录
                        string[] bidding_files = Directory.GetFiles(bid_Dir, "*.*", SearchOption.AllDirectories);

                        //电子档：招标文件正文XXTB.pdf，最高投标限价|预算文件XXYS.pdf，投标文件XXTB.xml/pdf等压缩文件，其中XXzb.xml允许有多个文件，招标文件文本必须强制下载，其他数据根据客户实现情况下载
                        //接口文件
                        IEnumerable<string> list = bidding_files.Where(p => (p.ToLower().EndsWith("tb.xml") || p.ToLower().EndsWith("ys.xml")) && Path.GetDirectoryName(p).EndsWith("正文"));
                        // Same shortest-path rule as in OpenFile; the variable clrfXml0 below
                        // holds the bid interface XML.
                        string bidding_path0 = list.FirstOrDefault(p => p.Length == list.Min(l => l.Length));
                        if (string.IsNullOrEmpty(bidding_path0) || !File.Exists(bidding_path0)) throw new GMatchException("文件不符合规范，缺少[XXTB.xml]或者[XXYS.xml]接口文件！");
                        XmlDocument clrfXml0 = new XmlDocument();
                        clrfXml0.Load(bidding_path0);

                        list = bidding_files.Where(p => (p.ToLower().EndsWith("tb.pdf") || p.ToLower().EndsWith("ys.pdf")) && Path.GetDirectoryName(p).EndsWith("正文"));
                        string bidding_path1 = list.FirstOrDefault(p => p.Length == list.Min(l => l.Length));
                        // The bid body keeps its own extension under the fixed name 投标文件正文.
                        if (File.Exists(bidding_path1)) GFileHelper.FileCopy(bidding_path1, Path.Combine(destpath, string.Format("投标文件正文{0}", Path.GetExtension(bidding_path1))), 5);

                        //其他附件(数据表名称='附件'  or '数据表名称='投标文件附件'),
                        foreach (XmlElement a1 in clrfXml0.SelectNodes(@"//正文/数据表子目[@数据表名称='其他资料' or @数据表名称='附件' or @数据表名称='投标文件附件']"))
                        {
                            foreach (XmlElement item in a1.SelectNodes(@"数据行子目"))
                            {
                                string ext = item.SelectSingleNode(@"数据列子目[@数据列名称='文件格式']")?.InnerText?.Trim();
                                string fileName = item.SelectSingleNode(@"数据列子目[@数据列名称='附件名称']")?.InnerText?.Trim();

                                if (string.IsNullOrEmpty(ext) || string.IsNullOrEmpty(fileName)) continue;
                                if (!ext.ToLower().EndsWith("pdf")) continue;
                                // Attachments use the same table names, name rule and
                                // shortest-path choice as OpenFile's bid branch.
                                list = bidding_files.Where(p => Path.GetFileName(p).ToLower() == string.Format("{0}.{1}", fileName, ext).ToLower() && Path.GetDirectoryName(p).EndsWith("其他附件资料文件"));
                                bidding_path1 = list.FirstOrDefault(p => p.Length == list.Min(l => l.Length));
                                if (File.Exists(bidding_path1)) GFileHelper.FileCopy(bidding_path1, Path.Combine(destpath, string.Format("{0}{1}", fileName, Path.GetExtension(bidding_path1))), 5);
                            }
                        }
                        //工程量清单
                        list = bidding_files.Where(p => p.ToLower().EndsWith("tbqd.xml") && Path.GetDirectoryName(p).EndsWith("工程量清单"));
                        // The bid quantities list ends in "tbqd.xml", is chosen by shortest path,
                        // and takes the region's bid-list extension when copied.
                        bidding_path1 = list.FirstOrDefault(p => p.Length == list.Min(l => l.Length));
                        if (File.Exists(bidding_path1)) GFileHelper.FileCopy(bidding_path1, Path.Combine(destpath, string.Format("投标工程量清单{0}", ServiceManager.Region.扩展名.投标清单文件)), 5);
                        break;
                    case FileSort.招标答疑文件:
                        string clrfDir = Path.Combine(Path.GetTempPath(), GuidHelper.GetGuid(), "答疑文件");
                        // The clarification export extracts into its own temp folder and copies
                        // the same set of files as the tender export, plus the supplementary note.
                        ZipHelper.UnZipFile(file, clrfDir);
                        string[] clrf_dirs = Directory.GetDirectories(clrfDir);     //子目录
                        string[] clrf_files = Directory.GetFiles(clrfDir, "*.*", SearchOption.AllDirectories);
                        //接口文件
                        string clrfpath0 = clrf_files.FirstOrDefault(p => (p.ToLower().EndsWith("zb.xml") && Path.GetDirectoryName(p).EndsWith("电子招标正文"))
                                                                     || (p.ToLower().EndsWith("zy.xml") && Path.GetDirectoryName(p).EndsWith("电子资格预审正文")));
                        if (string.IsNullOrEmpty(clrfpath0) || !File.Exists(clrfpath0)) throw new GMatchException("文件不符合规范，缺少[XXZB.xml]接口文件！");
                        XmlDocument clrfXml1 = new XmlDocument();
                        clrfXml1.Load(clrfpath0);

                        //电子档：补充说明文件，招标文件正文XXZB.pdf，最高投标限价文件XXCB.pdf，投标人须知前附表|招标公告|评标办法|合同、图纸、工程量清单等其他附件资料XXCB.xml/pdf等压缩文件，其中XXzb.xml允许有多个文件，招标文件文本必须强制下载，其他数据根据客户实现情况下载
                        string clrfpath = clrf_files.FirstOrDefault(p => p.ToLower().EndsWith("补充说明.pdf") && Path.GetDirectoryName(p).EndsWith("补正说明文件"));
                        // The supplementary note is copied as 补正说明文件 with its own extension,
                        // before the body.
                        if (File.Exists(clrfpath)) GFileHelper.FileCopy(clrfpath, Path.Combine(destpath, string.Format("补正说明文件{0}", Path.GetExtension(clrfpath))), 5);
                        clrfpath = clrf_files.FirstOrDefault(p => p.ToLower().EndsWith("zb.pdf") && Path.GetDirectoryName(p).EndsWith("电子招标正文"));
                        if (File.Exists(clrfpath)) GFileHelper.FileCopy(clrfpath, Path.Combine(destpath, string.Format("招标文件正文{0}", Path.GetExtension(clrfpath))), 5);
                        if (!File.Exists(clrfpath))
                        {
                            clrfpath = clrf_files.FirstOrDefault(p => p.ToLower().EndsWith("zy.pdf") && Path.GetDirectoryName(p).EndsWith("电子资格预审正文"));
                            // Both body variants land on the same 招标文件正文 name, as in the tender
                            // export.
                            if (File.Exists(clrfpath)) GFileHelper.FileCopy(clrfpath, Path.Combine(destpath, string.Format("招标文件正文{0}", Path.GetExtension(clrfpath))), 5);
                        }
                        clrfpath = clrf_files.FirstOrDefault(p => p.ToLower().EndsWith(".pdf") && Path.GetDirectoryName(p).EndsWith("最高投标限价文件"));
                        if (File.Exists(clrfpath)) GFileHelper.FileCopy(clrfpath, Path.Combine(destpath, string.Format("最高投标限价文件{0}", Path.GetExtension(clrfpath))), 5);
                        //其他附件(数据表名称='附件' or '数据表名称='招标文件附件'  or '数据表名称='工程招标附件')
                        foreach (XmlElement a1 in clrfXml1.SelectNodes(@"//正文/数据表子目[@数据表名称='附件' or @数据表名称='招标文件附件' or @数据表代码='AZ01070061' or @数据表代码='BZ01070073' or @数据表代码='FZ01070081' or @数据表代码='UZ01070087' or @数据表代码='CZ01090160' or @数据表代码='CZ04100140']"))
                        {
                            foreach (XmlElement item in a1.SelectNodes(@"数据行子目"))
                            {
                                string ext = item.SelectSingleNode(@"数据列子目[@数据列名称='文件格式']")?.InnerText?.Trim();
                                string fileName = item.SelectSingleNode(@"数据列子目[@数据列名称='附件名称']")?.InnerText?.Trim();

                                if (string.IsNullOrEmpty(ext) || string.IsNullOrEmpty(fileName)) continue;
                                if (!ext.ToLower().EndsWith("pdf")) continue;
                                clrfpath = clrf_files.FirstOrDefault(p => Path.GetFileName(p).ToLower() == string.Format("{0}.{1}", fileName, ext).ToLower() && Path.GetDirectoryName(p).EndsWith("其他附件资料文件"));
                                if (File.Exists(clrfpath)) GFileHelper.FileCopy(clrfpath, Path.Combine(destpath, string.Format("{0}{1}", fileName, Path.GetExtension(clrfpath))), 5);
                            }
                        }
                        //工程量清单
                        clrfpath = clrf_files.FirstOrDefault(p => p.ToLower().EndsWith("zbqd.xml") && Path.GetDirectoryName(p).EndsWith("工程量清单"));
                        // The quantities list in a clarification package is found by the tender
                        // rule, "zbqd.xml", and uses the tender-list extension.
                        if (File.Exists(clrfpath)) GFileHelper.FileCopy(clrfpath, Path.Combine(destpath, string.Format("招标工程量清单{0}", ServiceManager.Region.扩展名.招标清单文件)), 5);
                        break;
                    case FileSort.控制价文件:
                    default:
                        // 控制价文件 falls through to default here, so both throw the same plain
                        // Exception, which passes through the handler below.
                        throw new Exception("导出失败，不支持的文件类型");
                }
            }
            catch (AggregateException ex)
            {
                // Handles AggregateException exactly as OpenFile does: the inner messages are
                // joined, logged and rethrown as one Exception.
                var message = "";
                foreach (var item in ex.InnerExceptions)
                {
                    message += $"{item.Message},";
                }
                message = message.Trim(',');
                ServiceManager.LoggerFacade.Error(message);
                throw new Exception(message);
            }
        }
    }
}
