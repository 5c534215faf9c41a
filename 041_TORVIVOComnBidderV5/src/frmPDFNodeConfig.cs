/*
 * Builds a small WinForms dialog in code. It maps one PDF chapter, keyed by the template name and
 * the chapter's DocumentID, to a company-library picker name. When shown, it lists an empty item
 * plus each key of GCache.BRIRALIN.Funcs and selects the entry stored for the key. Saving rewrites
 * the mapping JSON in key order and copies it into the template folder beside the application
 * root. Both handlers log any exception and show its message in a box, and the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// Template debug form for a PDF chapter (the PDF counterpart of frmHtmlItemsConfig): picks the company-library
    /// picker (GCache.BRIRALIN function) offered on that chapter. The choice is kept in 示范文本\企业库对照.json under
    /// "{范本名称}_{DocumentID}" (the key PM_章节文件_PDF looks up) and copied to the region's template folder; the
    /// empty item removes the entry.
    /// </summary>
    public class frmPDFNodeConfig : Form
    {
        private readonly PDF节点 node;
        /// <summary>
        /// DropDownList restricts the choice to the listed items, so only the empty item or a
        /// registered picker key can be saved.
        /// </summary>
        private readonly ComboBox cmb_BRIRALIN = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        private readonly TextBox txt_Key = new TextBox { ReadOnly = true, Dock = DockStyle.Top };

        public frmPDFNodeConfig(PDF节点 node)
        {
            this.node = node;
            Text = "PDF章节配置";
            Width = 420;
            Height = 170;
            StartPosition = FormStartPosition.CenterScreen;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var btn_Cancel = new Button { Text = "关闭" };
            var btn_Save = new Button { Text = "保存" };
            btn_Cancel.Click += (s, e) => Close();
            btn_Save.Click += btn_Save_Click;
            buttons.Controls.Add(btn_Cancel);
            buttons.Controls.Add(btn_Save);
            // Top-docked controls stack with the last one added at the top. The form therefore
            // reads, from top to bottom: the 章节标识 label, the key box, the picker label and the
            // combo, with the buttons docked at the bottom.
            Controls.Add(cmb_BRIRALIN);
            Controls.Add(new Label { Text = "挑选企业库资料：", Dock = DockStyle.Top });
            Controls.Add(txt_Key);
            Controls.Add(new Label { Text = "章节标识：", Dock = DockStyle.Top });
            Controls.Add(buttons);
            Shown += frmPDFNodeConfig_Shown;
        }

        /// <summary>
        /// For example, a template named A and a chapter with DocumentID 7 give the key "A_7".
        /// </summary>
        private string Key => $"{DataModel<DModel>.Current.范本名称}_{node.DocumentID}";

        private string MappingFile => Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "企业库对照.json");

        private void frmPDFNodeConfig_Shown(object sender, EventArgs e)
        {
            try
            {
                txt_Key.Text = Key;
                // The empty first item means no picker; saving it removes the key from the
                // mapping.
                cmb_BRIRALIN.Items.Add("");
                foreach (string item in GCache.BRIRALIN.Funcs.Keys)
                    cmb_BRIRALIN.Items.Add(item);
                var dic = File.Exists(MappingFile)
                    ? JsonHelper.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(MappingFile, Encoding.UTF8))
                    : new Dictionary<string, string>();
                // If the file has no entry for this key, the empty item is selected.
                cmb_BRIRALIN.SelectedItem = dic.ContainsKey(Key) ? dic[Key] : "";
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
                // Reading into a SortedDictionary makes the rewritten file list its keys in order.
                var content = File.Exists(MappingFile)
                    ? JsonHelper.DeserializeObject<SortedDictionary<string, string>>(File.ReadAllText(MappingFile, Encoding.UTF8))
                    : new SortedDictionary<string, string>();
                // An empty selection becomes "" and is treated as removal.
                var value = cmb_BRIRALIN.SelectedItem.ToSafeString("");
                if (string.IsNullOrEmpty(value))
                    content.Remove(Key);
                else
                    content[Key] = value;
                File.WriteAllText(MappingFile, JsonHelper.SerializeObject(content, true), Encoding.UTF8);
                // The copy goes to the template folder beside the application root's parent. For
                // example, a 范本 of "R.gtp" gives template\R\示范文本\企业库对照.json.
                var dstfile = Path.Combine(Directory.GetParent(ServiceManager.AppRoot).FullName,
                    "template", $"{Path.GetFileNameWithoutExtension(ServiceManager.Region.范本)}", "示范文本", "企业库对照.json");
                GFileHelper.FileCopy(MappingFile, dstfile, 5);
                MessageBox.Show("保存成功");
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                MessageBox.Show(ex.Message);
            }
        }
    }
}
