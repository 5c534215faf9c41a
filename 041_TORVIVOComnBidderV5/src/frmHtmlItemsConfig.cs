/*
 * Lets a developer edit, for one template page, the value set for each page field, a shared
 * history of common field values, the validation rules, and the page's entry in the 企业库对照.json
 * mapping, and then write all of these back. The constructor looks up the page model for the
 * node's template file. The Shown handler fills the rich text boxes with "name：value" lines, fills
 * the combo box, and then clears the dirty flag that this filling has set. Match and Save both
 * parse the history box through LoadHisFromRichTextBox. Save then writes the history, the page
 * fields, Rules.xml and the mapping, in that order, and copies each solution file into the
 * region's template folder. IsChanged is shared by every edit handler and decides whether closing
 * the form asks for confirmation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System.IO;
using System.Text;
using System.Xml;

namespace TORVIVO.ComnBidderV5
{
    public partial class frmHtmlItemsConfig : Form
    {
        /// <summary>
        /// Dirty flag. Every TextChanged handler sets it, including when text is filled in by code.
        /// Only the end of Shown and a complete Save clear it. FormClosing reads it.
        /// </summary>
        private bool IsChanged = false;

        /// <summary>
        /// The tree node this form was opened for. Only its template file path is used, to find the
        /// page model.
        /// </summary>
        private HTML节点 node = null;
        /// <summary>
        /// The page model that supplies PageId and PageFields to every handler. It is resolved
        /// once, in the constructor.
        /// </summary>
        private HtmlStandardPageModel pagemodel = null;

        public frmHtmlItemsConfig(HTML节点 node)
        {
            InitializeComponent();
            this.node = node;
            // The lookup result is cast with "as", so a model of another type gives null here.
            this.pagemodel = HtmlModels.TryGetPageModel(node.TemplateFilePath()) as HtmlStandardPageModel;
            this.txt_PageId.Text = pagemodel.PageId;
        }

        #region 窗体初始化

        private void frmHtmlItemsConfig_Shown(object sender, EventArgs e)
        {
            try
            {
                foreach (var field in pagemodel.PageFields)
                {
                    // The page id plus a dot is passed to TrimStart, so each name is the bare
                    // field name. Match and Save use the same call, so names and lines stay in
                    // step.
                    var name = field.TrimStart(pagemodel.PageId + ".");
                    this.rTxt_Items.AppendText($"{name}：{HtmlFieldsHelper.ReadField(pagemodel.PageId, name)}{Environment.NewLine}");
                }

                foreach (var key in ValidateHelper.listUserRules)
                {
                    // Each rule is written as "Source.Name：Rules", with "：IsEnabled" added only
                    // when it has a value. This is the two- or three-part form that Save parses
                    // back.
                    if (key.IsEnabled.IsNullOrEmpty())
                        this.rTxt_Rules.AppendText($"{key.Source}.{key.Name}：{key.Rules}{Environment.NewLine}");
                    else
                        this.rTxt_Rules.AppendText($"{key.Source}.{key.Name}：{key.Rules}：{key.IsEnabled}{Environment.NewLine}");
                }

                // Fills the history box through the same handler the button uses.
                btn_ReloadHis.PerformClick();

                // The empty first entry lets the user clear the mapping. Save removes the page id
                // when the selected item is empty.
                cmb_BRIRALIN.Items.Add("");
                foreach (string item in GCache.BRIRALIN.Funcs.Keys)
                {
                    cmb_BRIRALIN.Items.Add(item);
                }

                var file = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "企业库对照.json");
                var dic = JsonHelper.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file, Encoding.UTF8));
                // A page id that is not in the mapping gives null, so nothing is selected.
                cmb_BRIRALIN.SelectedItem = dic.ContainsKey(pagemodel.PageId) ? dic[pagemodel.PageId] : null;

                var listrules = ValidateHelper.dicValidators.Keys.ToList();
                listrules.Sort();
                // Sorted validator names, shown only as a reference list beside the rule editor.
                this.rTxt_RuleItems.Lines = listrules.ToArray();

                // Called directly so the common-field box is filled even when setting SelectedItem
                // above did not change the selection.
                cmb_BRIRALIN_SelectedIndexChanged(cmb_BRIRALIN,null);

                // The text appended above has already fired the TextChanged handlers. Without this
                // reset, closing an unedited form would ask to discard changes.
                this.IsChanged = false;
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// Replaces whatever the history box holds with the file's lines. A missing file
        /// leaves the box as it is.
        /// </summary>
        private void btn_ReloadHis_Click(object sender, EventArgs e)
        {
            try
            {
                var file = Path.Combine(Directory.GetParent(ServiceManager.AppRoot).FullName, "template", "common", "hisfields.json");
                if (File.Exists(file))
                {
                    var dic = JsonHelper.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file, Encoding.UTF8));
                    this.rTxt_His.Clear();
                    foreach (var key in dic)
                    {
                        this.rTxt_His.AppendText($"{key.Key}：{key.Value}{Environment.NewLine}");
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Parses the history box into a name-to-value dictionary, skipping blank lines. Each line
        /// must split into exactly two parts once ASCII ':' is turned into '：'. For example,
        /// "工期：90" gives key 工期 and value 90, while "a:b：c" has three parts: it is marked red,
        /// counted and left out. A repeated key makes Dictionary.Add throw, and the caller's catch
        /// reports it.
        /// </summary>
        private Dictionary<string, string> LoadHisFromRichTextBox()
        {
            int index = 0;

            var dic = new Dictionary<string, string>();
            foreach (var department in this.rTxt_His.Lines)
            {
                if (string.IsNullOrEmpty(department.Trim())) continue;
                string[] datas = department.Trim().Replace(':', '：').Split('：');
                if (datas.Length != 2)
                {
                    // Colours the first occurrence of the line's text in the box, then moves on,
                    // so all bad lines are counted before the single message below.
                    this.rTxt_His.Select(this.rTxt_His.Text.IndexOf(department), department.Length);
                    this.rTxt_His.SelectionColor = Color.Red;
                    index++;
                    continue;
                }
                dic.Add(datas[0].Trim(), datas[1].Trim());
            }
            if (index > 0) MessageBox.Show($"历史常用配置存在{index}条数据异常，请检查");
            return dic;
        }

        /// <summary>
        /// Rebuilds the field list. A field keeps its registered value if it has one, otherwise
        /// takes the history value of the same name, otherwise is written as "name：" with nothing
        /// after it. For example, with no registered 工期 and history "工期：90", the line becomes
        /// "工期：90".
        /// </summary>
        private void btn_MatchFromComn_Click(object sender, EventArgs e)
        {
            try
            {
                var dic = LoadHisFromRichTextBox();
                this.rTxt_Items.Clear();
                foreach (var field in pagemodel.PageFields)
                {
                    var name = field.TrimStart(pagemodel.PageId + ".");
                    if (HtmlFieldsHelper.ContainsField(pagemodel.PageId, name))
                        this.rTxt_Items.AppendText($"{name}：{HtmlFieldsHelper.ReadField(pagemodel.PageId, name)}{Environment.NewLine}");
                    else if (dic.ContainsKey(name))
                        this.rTxt_Items.AppendText($"{name}：{dic[name]}{Environment.NewLine}");
                    else
                        this.rTxt_Items.AppendText($"{name}：{Environment.NewLine}");
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                MessageBox.Show(ex.Message);
            }
        }

        private void btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                // The history is parsed and hisfields.json is written before the rules are
                // checked. A rule error later still leaves these files saved.
                var dic = LoadHisFromRichTextBox();

                var file = Path.Combine(Directory.GetParent(ServiceManager.AppRoot).FullName, "template", "common", "hisfields.json");
                File.WriteAllText(file, JsonHelper.SerializeObject(dic), Encoding.UTF8);

                foreach (var field in pagemodel.PageFields)
                {
                    var itemname = field.TrimStart(pagemodel.PageId + ".");
                    // Finds the first line that starts with the field name and a full-width colon.
                    // A field with no such line keeps its stored value.
                    var ditem = this.rTxt_Items.Lines.FirstOrDefault(p => p.StartsWith($"{itemname}："));
                    if (String.IsNullOrEmpty(ditem)) continue;

                    var dm = ditem?.Replace($"{itemname}：", "")?.Trim();
                    // "name：" with nothing after it unregisters the field. Any other value
                    // registers or replaces it.
                    if (String.IsNullOrEmpty(dm))
                    {
                        HtmlFieldsHelper.RemoveField(pagemodel.PageId, itemname);
                        continue;
                    }
                    HtmlFieldsHelper.RegistField(pagemodel.PageId, itemname, dm);
                }

                // The registrations are only written to disk here, after the loop.
                HtmlFieldsHelper.SaveToFile();

                var srcfile = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "PageFields.json");
                var dstfile = Path.Combine(Directory.GetParent(ServiceManager.AppRoot).FullName,
                    "template", $"{Path.GetFileNameWithoutExtension(ServiceManager.Region.范本)}", "示范文本", "PageFields.json");
                //复制到样板文件
                GFileHelper.FileCopy(srcfile, dstfile, 5);

                var index = 0;
                var rules = new StringBuilder();
                rules.AppendLine(@"<?xml version=""1.0""?>");
                rules.AppendLine(@"<Rules>");
                foreach (var rule in this.rTxt_Rules.Lines)
                {
                    if (string.IsNullOrEmpty(rule.Trim())) continue;
                    // Only lines starting with "Data." get source Data. Every other line is
                    // treated as QYData. For example, "Data.工期：Required" gives source Data, name
                    // 工期 and rules Required.
                    var source = rule.Trim().StartsWith("Data.") ? "Data" : "QYData";
                    var data = rule.Trim().TrimStart($"{source}.").Replace(':', '：').Split('：');
                    // Accepts name and rules, with an optional third part that becomes IsEnabled.
                    // For example, "QYData.x：r：false" gives three parts and is written with
                    // IsEnabled="false".
                    if (data.Length != 2 && data.Length != 3)
                    {
                        this.rTxt_Rules.Select(this.rTxt_Rules.Text.IndexOf(rule), rule.Length);
                        this.rTxt_Rules.SelectionColor = Color.Red;
                        index++;
                        continue;
                    }
                    // A line with empty rules and no IsEnabled value is left out of the XML.
                    if (data.Length > 2 && !String.IsNullOrEmpty(data[2].Trim()))
                        rules.AppendLine($@"<Item Source=""{source}"" Name=""{data[0].Trim()}"" Rules=""{data[1].Trim()}"" IsEnabled=""{data[2].Trim()}"" />");
                    else if(!String.IsNullOrEmpty(data[1].Trim()))
                        rules.AppendLine($@"<Item Source=""{source}"" Name=""{data[0].Trim()}"" Rules=""{data[1].Trim()}"" />");
                }
                // Returns before Rules.xml, the mapping and the item cache are written, and
                // IsChanged stays true. The history and page-field files written above are not
                // undone.
                if (index > 0)
                {
                    MessageBox.Show($"校验规则配置存在{index}条数据异常，请检查");
                    return;
                }

                rules.AppendLine(@"</Rules>");
                XmlDocument xmldoc = new XmlDocument();
                // The built text is parsed before saving. Text that is not well-formed XML throws
                // here, the catch reports it, and Rules.xml is not written.
                xmldoc.LoadXml(rules.ToString());
                var srcfile2 = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "Rules.xml");
                var dstfile2 = Path.Combine(Directory.GetParent(ServiceManager.AppRoot).FullName,
                    "template", $"{Path.GetFileNameWithoutExtension(ServiceManager.Region.范本)}", "示范文本", "Rules.xml");
                xmldoc.Save(srcfile2);
                GFileHelper.FileCopy(srcfile2, dstfile2, 5);

                // With nothing selected (null), the mapping file is not touched. The empty first
                // entry is a real item and leads to the removal branch below.
                if (cmb_BRIRALIN.SelectedItem != null)
                {
                    var newfile = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "企业库对照.json");
                    var dstfile3 = Path.Combine(Directory.GetParent(ServiceManager.AppRoot).FullName,
                    "template", $"{Path.GetFileNameWithoutExtension(ServiceManager.Region.范本)}", "示范文本", "企业库对照.json");

                    // A SortedDictionary keeps the page ids ordered by key.
                    var content = JsonHelper.DeserializeObject<SortedDictionary<string, string>>(File.ReadAllText(newfile, Encoding.UTF8));

                    if (string.IsNullOrEmpty(cmb_BRIRALIN.SelectedItem.ToSafeString("")))
                    {
                        if (content.ContainsKey(pagemodel.PageId)) content.Remove(pagemodel.PageId);
                    }
                    else
                    {
                        if (!content.ContainsKey(pagemodel.PageId))
                            content.Add(pagemodel.PageId, cmb_BRIRALIN.SelectedItem.ToSafeString(""));
                        else
                            content[pagemodel.PageId] = cmb_BRIRALIN.SelectedItem.ToSafeString("");
                    }

                    File.WriteAllText(newfile, JsonHelper.SerializeObject(content, true), Encoding.UTF8);
                    GFileHelper.FileCopy(newfile, dstfile3, 5);
                }

                // Called only after every file has been written.
                HtmlItemsHelper.ClearItemList(pagemodel.PageId);

                this.IsChanged = false;
                MessageBox.Show("保存成功");
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                MessageBox.Show(ex.Message);
            }
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            Close();    
        }

        #endregion

        /// <summary>
        /// Trims every line and drops blank ones. The save parser relies on lines that start
        /// directly with "name：". The empty line after the last line break (where the next line
        /// is typed, and what the re-added lines end in) is not taken for a blank one.
        /// </summary>
        private void rTxt_Items_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.IsChanged = true;
                var lines = rTxt_Items.Lines;
                if (lines.Take(lines.Length - 1).Contains(p => string.IsNullOrEmpty(p.Trim())) || lines.Contains(p => p != p.Trim()))
                {
                    rTxt_Items.Clear();
                    foreach (var item in lines)
                    {
                        if (string.IsNullOrEmpty(item.Trim())) continue;
                        rTxt_Items.AppendText(item.Trim() + Environment.NewLine);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Uses the same normalising rule as the items box. Clearing and appending again fires this
        /// handler once more, and that nested call finds nothing to change. For example, lines
        /// ["a：1", " ", "b：2"] become "a：1\r\nb：2\r\n", whose Lines are ["a：1", "b：2", ""]: only
        /// the last line is empty, and it is excluded from the check.
        /// </summary>
        private void rTxt_His_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.IsChanged = true;
                var lines = rTxt_His.Lines;
                if (lines.Take(lines.Length - 1).Contains(p => string.IsNullOrEmpty(p.Trim())) || lines.Contains(p => p != p.Trim()))
                {
                    rTxt_His.Clear();
                    foreach (var item in lines)
                    {
                        if (string.IsNullOrEmpty(item.Trim())) continue;
                        rTxt_His.AppendText(item.Trim() + Environment.NewLine);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Keeps rule lines trimmed and without blank lines, as Save's parser expects. Because the
        /// text is cleared and rebuilt, the edit is reapplied as text appended at the end.
        /// </summary>
        private void rTxt_Rules_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.IsChanged = true;
                var lines = rTxt_Rules.Lines;
                if (lines.Take(lines.Length - 1).Contains(p => string.IsNullOrEmpty(p.Trim())) || lines.Contains(p => p != p.Trim()))
                {
                    rTxt_Rules.Clear();
                    foreach (var item in lines)
                    {
                        if (string.IsNullOrEmpty(item.Trim())) continue;
                        rTxt_Rules.AppendText(item.Trim() + Environment.NewLine);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                MessageBox.Show(ex.Message);
            }
        }

        private void frmHtmlItemsConfig_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Closing is cancelled only when there are unsaved edits and the user picks
                // Cancel. With no edits the form closes without asking.
                e.Cancel = this.IsChanged && MessageBox.Show("数据修改还没有保存，确定放弃修改直接关闭么？", "保存提醒", MessageBoxButtons.OKCancel) == DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Fills the common-field box from the selected entry. With no selection, or when no
        /// property of BRIRALINData has the mapped name, the return still runs the finally block,
        /// which shows the default list.
        /// </summary>
        private void cmb_BRIRALIN_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A new list is built on every call, so clearing it below never empties the
                // defaults seen by a later call.
                var defdms = new List<string> { //默认值
                    "招标人","项目编号","项目名称","标段编号","标段名称","投标人","投标总价","工期",
                    "质量目标","项目负责人","法定代表人","保证金","委托期限","授权委托人姓名","法定代表人或其委托代理人"
                };
                var list = defdms;
                try
                {
                    this.rTxt_QYItems.Clear();

                    string body = cmb_BRIRALIN.SelectedItem.ToSafeString("");
                    if (String.IsNullOrEmpty(body)) return;
                    // The key always comes from the combo box, which was filled from the same
                    // Funcs keys.
                    string method = GCache.BRIRALIN.Funcs[body];
                    var property = typeof(BRIRALINData).GetProperty(method);
                    if (property == null) return;
                    // Reads the property named by the entry from G7BRIRALIN.QYData, then calls
                    // that property type's parameterless method through reflection.
                    var qydata = property.GetValue(G7BRIRALIN.QYData);
                    var m = property.PropertyType.GetMethod("GetBRIRALINModelPropertyNameAndValues");
                    // list still refers to defdms, so the defaults are dropped from here on. If a
                    // call below throws, the finally block shows whatever has been added so far.
                    list.Clear();
                    List<string> elses = new List<string>();
                    foreach (var item in m.Invoke(qydata, new object[] { }) as List<string>)
                    {
                        // Items containing ":@" are placed first. All others follow, each group in
                        // the order the method returned them.
                        if (item.Contains(":@")) list.Add(item);
                        else elses.Add(item);
                    }
                    list.AddRange(elses);
                }
                finally
                {
                    this.rTxt_QYItems.Lines = list.ToArray();
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                MessageBox.Show(ex.Message);
            }
        }
    }
}
