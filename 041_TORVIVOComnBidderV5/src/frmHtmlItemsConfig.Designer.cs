using System.Windows.Forms;

namespace TORVIVO.ComnBidderV5
{
    partial class frmHtmlItemsConfig
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Panel pnl_Title;
        private Panel pnl_Main;
        private Panel pnl_Func;
        private TextBox txt_PageId;
        private Button btn_Cancel;
        private Button btn_MatchFromComn;
        private GroupBox grp_Items;
        private Panel pnl_Comn;
        private GroupBox grp_ComItems;
        private Button btn_Save;
        private Button btn_ReloadHis;
        private GroupBox grp_Rules;
        private Splitter splitter1;
        private Label label1;
        private ComboBox cmb_BRIRALIN;
        private GroupBox groupBox1;
        private RichTextBox rTxt_Items;
        private RichTextBox rTxt_His;
        private RichTextBox rTxt_QYItems;
        private Panel panel1;
        private RichTextBox rTxt_Rules;
        private Splitter splitter2;
        private Splitter splitter3;
        private RichTextBox rTxt_RuleItems;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHtmlItemsConfig));
            this.pnl_Title = new System.Windows.Forms.Panel();
            this.cmb_BRIRALIN = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txt_PageId = new System.Windows.Forms.TextBox();
            this.pnl_Main = new System.Windows.Forms.Panel();
            this.grp_Items = new System.Windows.Forms.GroupBox();
            this.rTxt_Items = new System.Windows.Forms.RichTextBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pnl_Comn = new System.Windows.Forms.Panel();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rTxt_QYItems = new System.Windows.Forms.RichTextBox();
            this.grp_ComItems = new System.Windows.Forms.GroupBox();
            this.rTxt_His = new System.Windows.Forms.RichTextBox();
            this.grp_Rules = new System.Windows.Forms.GroupBox();
            this.rTxt_Rules = new System.Windows.Forms.RichTextBox();
            this.pnl_Func = new System.Windows.Forms.Panel();
            this.btn_ReloadHis = new System.Windows.Forms.Button();
            this.btn_Save = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_MatchFromComn = new System.Windows.Forms.Button();
            this.splitter3 = new System.Windows.Forms.Splitter();
            this.rTxt_RuleItems = new System.Windows.Forms.RichTextBox();
            this.pnl_Title.SuspendLayout();
            this.pnl_Main.SuspendLayout();
            this.grp_Items.SuspendLayout();
            this.pnl_Comn.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grp_ComItems.SuspendLayout();
            this.grp_Rules.SuspendLayout();
            this.pnl_Func.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnl_Title
            // 
            this.pnl_Title.Controls.Add(this.cmb_BRIRALIN);
            this.pnl_Title.Controls.Add(this.label1);
            this.pnl_Title.Controls.Add(this.panel1);
            this.pnl_Title.Controls.Add(this.txt_PageId);
            this.pnl_Title.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl_Title.Location = new System.Drawing.Point(0, 0);
            this.pnl_Title.Name = "pnl_Title";
            this.pnl_Title.Size = new System.Drawing.Size(1284, 60);
            this.pnl_Title.TabIndex = 0;
            // 
            // cmb_BRIRALIN
            // 
            this.cmb_BRIRALIN.FormattingEnabled = true;
            this.cmb_BRIRALIN.Location = new System.Drawing.Point(1042, 20);
            this.cmb_BRIRALIN.Name = "cmb_BRIRALIN";
            this.cmb_BRIRALIN.Size = new System.Drawing.Size(210, 20);
            this.cmb_BRIRALIN.TabIndex = 4;
            this.cmb_BRIRALIN.SelectedIndexChanged += new System.EventHandler(this.cmb_BRIRALIN_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(962, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "企业库挑选：";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Location = new System.Drawing.Point(10, 36);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(655, 1);
            this.panel1.TabIndex = 2;
            // 
            // txt_PageId
            // 
            this.txt_PageId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_PageId.Location = new System.Drawing.Point(10, 20);
            this.txt_PageId.Name = "txt_PageId";
            this.txt_PageId.ReadOnly = true;
            this.txt_PageId.Size = new System.Drawing.Size(655, 14);
            this.txt_PageId.TabIndex = 1;
            // 
            // pnl_Main
            // 
            this.pnl_Main.Controls.Add(this.grp_Items);
            this.pnl_Main.Controls.Add(this.splitter1);
            this.pnl_Main.Controls.Add(this.pnl_Comn);
            this.pnl_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Main.Location = new System.Drawing.Point(0, 60);
            this.pnl_Main.Name = "pnl_Main";
            this.pnl_Main.Size = new System.Drawing.Size(1284, 609);
            this.pnl_Main.TabIndex = 1;
            // 
            // grp_Items
            // 
            this.grp_Items.Controls.Add(this.rTxt_Items);
            this.grp_Items.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grp_Items.Location = new System.Drawing.Point(0, 0);
            this.grp_Items.Name = "grp_Items";
            this.grp_Items.Size = new System.Drawing.Size(481, 609);
            this.grp_Items.TabIndex = 0;
            this.grp_Items.TabStop = false;
            this.grp_Items.Text = "当前页面";
            // 
            // rTxt_Items
            // 
            this.rTxt_Items.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rTxt_Items.Location = new System.Drawing.Point(3, 17);
            this.rTxt_Items.Name = "rTxt_Items";
            this.rTxt_Items.Size = new System.Drawing.Size(475, 589);
            this.rTxt_Items.TabIndex = 0;
            this.rTxt_Items.Text = "";
            this.rTxt_Items.TextChanged += new System.EventHandler(this.rTxt_Items_TextChanged);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter1.Location = new System.Drawing.Point(481, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 609);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
            // 
            // pnl_Comn
            // 
            this.pnl_Comn.Controls.Add(this.splitter2);
            this.pnl_Comn.Controls.Add(this.groupBox1);
            this.pnl_Comn.Controls.Add(this.grp_ComItems);
            this.pnl_Comn.Controls.Add(this.grp_Rules);
            this.pnl_Comn.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnl_Comn.Location = new System.Drawing.Point(484, 0);
            this.pnl_Comn.Name = "pnl_Comn";
            this.pnl_Comn.Size = new System.Drawing.Size(800, 609);
            this.pnl_Comn.TabIndex = 1;
            // 
            // splitter2
            // 
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter2.Location = new System.Drawing.Point(557, 0);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(3, 324);
            this.splitter2.TabIndex = 4;
            this.splitter2.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rTxt_QYItems);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(560, 324);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "常用字段";
            // 
            // rTxt_QYItems
            // 
            this.rTxt_QYItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rTxt_QYItems.Location = new System.Drawing.Point(3, 17);
            this.rTxt_QYItems.Name = "rTxt_QYItems";
            this.rTxt_QYItems.Size = new System.Drawing.Size(554, 304);
            this.rTxt_QYItems.TabIndex = 1;
            this.rTxt_QYItems.Text = "";
            // 
            // grp_ComItems
            // 
            this.grp_ComItems.Controls.Add(this.rTxt_His);
            this.grp_ComItems.Dock = System.Windows.Forms.DockStyle.Right;
            this.grp_ComItems.Location = new System.Drawing.Point(560, 0);
            this.grp_ComItems.Name = "grp_ComItems";
            this.grp_ComItems.Size = new System.Drawing.Size(240, 324);
            this.grp_ComItems.TabIndex = 1;
            this.grp_ComItems.TabStop = false;
            this.grp_ComItems.Text = "历史常用配置";
            // 
            // rTxt_His
            // 
            this.rTxt_His.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rTxt_His.Location = new System.Drawing.Point(3, 17);
            this.rTxt_His.Name = "rTxt_His";
            this.rTxt_His.Size = new System.Drawing.Size(234, 304);
            this.rTxt_His.TabIndex = 1;
            this.rTxt_His.Text = "";
            this.rTxt_His.TextChanged += new System.EventHandler(this.rTxt_His_TextChanged);
            // 
            // grp_Rules
            // 
            this.grp_Rules.Controls.Add(this.rTxt_Rules);
            this.grp_Rules.Controls.Add(this.splitter3);
            this.grp_Rules.Controls.Add(this.rTxt_RuleItems);
            this.grp_Rules.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grp_Rules.Location = new System.Drawing.Point(0, 324);
            this.grp_Rules.Name = "grp_Rules";
            this.grp_Rules.Size = new System.Drawing.Size(800, 285);
            this.grp_Rules.TabIndex = 2;
            this.grp_Rules.TabStop = false;
            this.grp_Rules.Text = "校验规则";
            // 
            // rTxt_Rules
            // 
            this.rTxt_Rules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rTxt_Rules.Location = new System.Drawing.Point(3, 17);
            this.rTxt_Rules.Name = "rTxt_Rules";
            this.rTxt_Rules.Size = new System.Drawing.Size(556, 265);
            this.rTxt_Rules.TabIndex = 1;
            this.rTxt_Rules.Text = "";
            this.rTxt_Rules.TextChanged += new System.EventHandler(this.rTxt_Rules_TextChanged);
            // 
            // pnl_Func
            // 
            this.pnl_Func.Controls.Add(this.btn_ReloadHis);
            this.pnl_Func.Controls.Add(this.btn_Save);
            this.pnl_Func.Controls.Add(this.btn_Cancel);
            this.pnl_Func.Controls.Add(this.btn_MatchFromComn);
            this.pnl_Func.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnl_Func.Location = new System.Drawing.Point(0, 669);
            this.pnl_Func.Name = "pnl_Func";
            this.pnl_Func.Size = new System.Drawing.Size(1284, 60);
            this.pnl_Func.TabIndex = 2;
            // 
            // btn_ReloadHis
            // 
            this.btn_ReloadHis.Location = new System.Drawing.Point(163, 16);
            this.btn_ReloadHis.Name = "btn_ReloadHis";
            this.btn_ReloadHis.Size = new System.Drawing.Size(135, 23);
            this.btn_ReloadHis.TabIndex = 4;
            this.btn_ReloadHis.Text = "重新加载历史常用配置";
            this.btn_ReloadHis.UseVisualStyleBackColor = true;
            this.btn_ReloadHis.Click += new System.EventHandler(this.btn_ReloadHis_Click);
            // 
            // btn_Save
            // 
            this.btn_Save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Save.Location = new System.Drawing.Point(1076, 16);
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.Size = new System.Drawing.Size(115, 23);
            this.btn_Save.TabIndex = 3;
            this.btn_Save.Text = "保存当前设置";
            this.btn_Save.UseVisualStyleBackColor = true;
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Cancel.Location = new System.Drawing.Point(1197, 16);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 2;
            this.btn_Cancel.Text = "关闭";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // btn_MatchFromComn
            // 
            this.btn_MatchFromComn.Location = new System.Drawing.Point(22, 16);
            this.btn_MatchFromComn.Name = "btn_MatchFromComn";
            this.btn_MatchFromComn.Size = new System.Drawing.Size(135, 23);
            this.btn_MatchFromComn.TabIndex = 0;
            this.btn_MatchFromComn.Text = "从历史常用配置匹配";
            this.btn_MatchFromComn.UseVisualStyleBackColor = true;
            this.btn_MatchFromComn.Click += new System.EventHandler(this.btn_MatchFromComn_Click);
            // 
            // splitter3
            // 
            this.splitter3.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter3.Location = new System.Drawing.Point(559, 17);
            this.splitter3.Name = "splitter3";
            this.splitter3.Size = new System.Drawing.Size(3, 265);
            this.splitter3.TabIndex = 7;
            this.splitter3.TabStop = false;
            // 
            // rTxt_RuleItems
            // 
            this.rTxt_RuleItems.Dock = System.Windows.Forms.DockStyle.Right;
            this.rTxt_RuleItems.Location = new System.Drawing.Point(562, 17);
            this.rTxt_RuleItems.Name = "rTxt_RuleItems";
            this.rTxt_RuleItems.Size = new System.Drawing.Size(235, 265);
            this.rTxt_RuleItems.TabIndex = 6;
            this.rTxt_RuleItems.Text = "";
            // 
            // frmHtmlItemsConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1284, 729);
            this.Controls.Add(this.pnl_Main);
            this.Controls.Add(this.pnl_Title);
            this.Controls.Add(this.pnl_Func);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmHtmlItemsConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "范本字段配置工具（仅限内部开发使用）";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmHtmlItemsConfig_FormClosing);
            this.Shown += new System.EventHandler(this.frmHtmlItemsConfig_Shown);
            this.pnl_Title.ResumeLayout(false);
            this.pnl_Title.PerformLayout();
            this.pnl_Main.ResumeLayout(false);
            this.grp_Items.ResumeLayout(false);
            this.pnl_Comn.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.grp_ComItems.ResumeLayout(false);
            this.grp_Rules.ResumeLayout(false);
            this.pnl_Func.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
