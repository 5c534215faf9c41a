/*
 * View model for editing an HTML chapter node. It loads the node's template page into a single
 * browser shared by all instances and exposes commands for enterprise-library selection, template
 * item editing, toolbar buttons, and attaching, removing or viewing a user file. The first
 * constructor call creates the shared browser and JS adapter and makes both refresh the page when
 * data-model events fire. Assigning Node triggers the visibility check for the library-selection
 * button. Importing converts a chosen Word, PDF or image file to a temporary PDF on a progress
 * task, commits it to the node, reloads the page and logs the outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
	public class PM_章节文件_HTML_JALRIREN : BaseFileSegmentPage
	{
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private HTML节点 _Node;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::TORVIVO.Framework.Browser _Document;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _SelectBRIRALINVisibility;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::TORVIVO.Framework.RelayCommand _SelectBRIRALINCommand;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::TORVIVO.Framework.RelayCommand _DownOrUpdateBRIRALINInfoCommand;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::TORVIVO.Framework.RelayCommand _ImportUserFileCommand;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::TORVIVO.Framework.RelayCommand _DeleteUserFileCommand;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::TORVIVO.Framework.RelayCommand _ViewUserFileCommand;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::TORVIVO.Framework.RelayCommand _EditHtmlItemCommand;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::TORVIVO.Framework.RelayCommand _ToolButtonCommand;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Collections.ObjectModel.ObservableCollection<TemplateExpButton> _ToolsList;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _NodeHasUserFile;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _UserSourceFileOriginalPath;
		/// <summary>
		/// HTML章节节点
		/// </summary>
		public HTML节点 Node
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._Node;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (global::System.Object.Equals(this._Node, value))
				{
					return;
				}
				this._Node = value;
				base.RaisePropertyChanged("Node");
			}
		}
		/// <summary>
		/// 浏览器控件
		/// </summary>
		public TORVIVO.Framework.Browser Document
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._Document;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (global::System.Object.Equals(this._Document, value))
				{
					return;
				}
				this._Document = value;
				base.RaisePropertyChanged("Document");
			}
		}
		/// <summary>
		/// 设置选择企业库按钮可见性
		/// </summary>
		public bool SelectBRIRALINVisibility
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._SelectBRIRALINVisibility;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (this._SelectBRIRALINVisibility == value)
				{
					return;
				}
				this._SelectBRIRALINVisibility = value;
				base.RaisePropertyChanged("SelectBRIRALINVisibility");
			}
		}
		/// <summary>
		/// 选择企业库命令
		/// </summary>
		public TORVIVO.Framework.RelayCommand SelectBRIRALINCommand
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._SelectBRIRALINCommand;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (global::System.Object.Equals(this._SelectBRIRALINCommand, value))
				{
					return;
				}
				this._SelectBRIRALINCommand = value;
				base.RaisePropertyChanged("SelectBRIRALINCommand");
			}
		}
		/// <summary>
		/// 命令下载或更新企业库信息
		/// </summary>
		public TORVIVO.Framework.RelayCommand DownOrUpdateBRIRALINInfoCommand
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._DownOrUpdateBRIRALINInfoCommand;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (global::System.Object.Equals(this._DownOrUpdateBRIRALINInfoCommand, value))
				{
					return;
				}
				this._DownOrUpdateBRIRALINInfoCommand = value;
				base.RaisePropertyChanged("DownOrUpdateBRIRALINInfoCommand");
			}
		}
		/// <summary>
		/// 导入用户文件命令
		/// </summary>
		public TORVIVO.Framework.RelayCommand ImportUserFileCommand
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._ImportUserFileCommand;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (global::System.Object.Equals(this._ImportUserFileCommand, value))
				{
					return;
				}
				this._ImportUserFileCommand = value;
				base.RaisePropertyChanged("ImportUserFileCommand");
			}
		}
		/// <summary>
		/// 删除用户文件命令
		/// </summary>
		public TORVIVO.Framework.RelayCommand DeleteUserFileCommand
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._DeleteUserFileCommand;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (global::System.Object.Equals(this._DeleteUserFileCommand, value))
				{
					return;
				}
				this._DeleteUserFileCommand = value;
				base.RaisePropertyChanged("DeleteUserFileCommand");
			}
		}
		/// <summary>
		/// 查看用户文件命令
		/// </summary>
		public TORVIVO.Framework.RelayCommand ViewUserFileCommand
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._ViewUserFileCommand;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (global::System.Object.Equals(this._ViewUserFileCommand, value))
				{
					return;
				}
				this._ViewUserFileCommand = value;
				base.RaisePropertyChanged("ViewUserFileCommand");
			}
		}
		/// <summary>
		/// 编辑Html项命令
		/// </summary>
		public TORVIVO.Framework.RelayCommand EditHtmlItemCommand
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._EditHtmlItemCommand;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (global::System.Object.Equals(this._EditHtmlItemCommand, value))
				{
					return;
				}
				this._EditHtmlItemCommand = value;
				base.RaisePropertyChanged("EditHtmlItemCommand");
			}
		}
		/// <summary>
		/// 范本表按钮命令
		/// </summary>
		public TORVIVO.Framework.RelayCommand ToolButtonCommand
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._ToolButtonCommand;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (global::System.Object.Equals(this._ToolButtonCommand, value))
				{
					return;
				}
				this._ToolButtonCommand = value;
				base.RaisePropertyChanged("ToolButtonCommand");
			}
		}
		/// <summary>
		/// 功能按钮列表
		/// </summary>
		public global::System.Collections.ObjectModel.ObservableCollection<TemplateExpButton> ToolsList
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._ToolsList;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (global::System.Object.Equals(this._ToolsList, value))
				{
					return;
				}
				this._ToolsList = value;
				base.RaisePropertyChanged("ToolsList");
			}
		}
		/// <summary>
		/// 节点是否有用户文件
		/// </summary>
		public bool NodeHasUserFile
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._NodeHasUserFile;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (this._NodeHasUserFile == value)
				{
					return;
				}
				this._NodeHasUserFile = value;
				base.RaisePropertyChanged("NodeHasUserFile");
			}
		}
		/// <summary>
		/// 原始附件文件路径
		/// </summary>
		public string UserSourceFileOriginalPath
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._UserSourceFileOriginalPath;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (string.Equals(this._UserSourceFileOriginalPath, value, global::System.StringComparison.Ordinal))
				{
					return;
				}
				this._UserSourceFileOriginalPath = value;
				base.RaisePropertyChanged("UserSourceFileOriginalPath");
			}
		}
		/// <summary>
		/// 范本项配置界面
		/// </summary>
		private frmHtmlItemsConfig frmConfig = null;
		/// <summary>
		/// Created once by the first constructor and then reused by every instance; each
		/// OpenDocument call loads its own node's template into it.
		/// </summary>
		private static Browser Browser = null;
		/// <summary>
		/// Registered in the browser under the name "g7"; its PModel is replaced on every
		/// OpenDocument, so it always reflects the page opened most recently.
		/// </summary>
		private static JsTemplateAdapter jsAdapter = null;
		/// <summary>
		/// 范本模板项目
		/// </summary>
		public static Dictionary<string, string> 范本 { get; private set; } = new Dictionary<string, string>();
		/// <summary>
		/// 章节文件类构造方法
		/// </summary>
		/// <param name="node">HTML节点</param>
		public PM_章节文件_HTML_JALRIREN(HTML节点 node)
		{
			try
			{
				// The null check makes setup run only once, so the JS object registration and the
				// DataBaseModel subscription are not repeated for later instances.
				if (Browser == null)
				{
					Browser = new Browser();
					jsAdapter = (ServiceManager.g7JsAdapter.business as JsBusinessAdapter).template;
					jsAdapter.DoReloadActionOnBrowser = () => Browser.RefreshPageDatas();
					Browser.RegisterJsObject("g7", jsAdapter);
					DataBaseModel.PropertyChanged += (sender, e) =>
					{
						// Only library or background-data changes reload the page data; other
						// property changes are ignored.
						if (e.PropertyName == nameof(DataModel<DModel>.RaiseBRIRALINChanged) || e.PropertyName == nameof(DataModel<DModel>.RaiseBgDataChanged))
							Browser.RefreshPageDatas();
					};
				}
				// Subscribe before assigning Node so the handler computes SelectBRIRALINVisibility for
				// this node.
				PropertyChanged += PM_章节文件_HTML_JALRIREN_PropertyChanged;
				Node = node;
				// The user-file fields are filled only for import nodes; the shown name is
				// shortened to 30 characters here, while the import handler uses 50.
				if (Node.Import)
				{
					NodeHasUserFile = Node.HasUserFile;
					UserSourceFileOriginalPath = Node.UserSourceFileOriginalPath().CutFileNameTo(30);
				}
				// The page is loaded before the commands exist; if loading throws, the catch below
				// leaves all commands and ToolsList unset.
				OpenDocument();
				SelectBRIRALINCommand = new RelayCommand(SelectBRIRALINCommandHandler);
				DownOrUpdateBRIRALINInfoCommand = new RelayCommand(DownOrUpdateBRIRALINInfoCommandHandler);
				EditHtmlItemCommand = new RelayCommand(EditHtmlItemCommandHandler);
				ToolButtonCommand = new RelayCommand(ToolButtonCommandHandler);
				ImportUserFileCommand = new RelayCommand(ImportCommandHandler);
				DeleteUserFileCommand = new RelayCommand(DeleteUserFileCommandHandler);
				ViewUserFileCommand = new RelayCommand(ViewUserFileCommandHandler);
				// Toolbar buttons are looked up by the template's file name without its extension,
				// for example "abc" for "abc.html".
				ToolsList = HtmlExpButtonHelper.ReadTemplateExpButtonsByPageId(Path.GetFileNameWithoutExtension(Node.TemplateFilePath()));
			}
			catch (Exception ex)
			{
				ServiceManager.LogAndShow(ex, "");
			}
		}

		private void PM_章节文件_HTML_JALRIREN_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
		{
			try
			{
				if (e.PropertyName == "Node")
				{
					// The mapping table is filled lazily, only when it is still empty.
					if (G7EnumDic.范本企业库对照表.Count == 0)
						G7EnumDic.InitTemplateVSQYKDatas();
					// The button is shown if the table has either the key "{template
					// name}_{DocumentID}" (for example "X_12" for template X and document 12) or
					// the template file name without its extension.
					SelectBRIRALINVisibility = G7EnumDic.范本企业库对照表.ContainsKey(string.Format("{0}_{1}", DataModel<DModel>.Current.范本名称, Node.DocumentID)) || G7EnumDic.范本企业库对照表.ContainsKey(Path.GetFileNameWithoutExtension(Node.TemplateFilePath()));
				}
			}
			catch (Exception ex)
			{
				// Errors here are only logged, not shown to the user.
				ServiceManager.LoggerFacade.Error(ex);
			}
		}
		private void OpenDocument()
		{
			// When there is no template file the view is cleared and neither the adapter nor the
			// log is touched.
			if (!Node.HasTemplateFile())
			{
				Document = null;
				return;
			}
			jsAdapter.PModel = HtmlModels.TryGetPageModel(Node.TemplateFilePath()) as HtmlStandardPageModel;
			// PageId is passed as null when the template has no standard page model.
			HtmlItemsHelper.InitPage(jsAdapter.PModel?.PageId);
			Browser.LoadFile(Node.TemplateFilePath(), HtmlModels.TryGetPageModel(Node.TemplateFilePath()), null);
			Document = Browser;
			ServiceManager.LogAction((int)FnSort.范本内容编辑, FnSort.范本内容编辑.Name(), new Dictionary<string, string>() { ["章节"] = Path.GetFileName(Node.TemplateFilePath()) });
		}

		#region 企业信息库管理命令方法
		private void DownOrUpdateBRIRALINInfoCommandHandler(object sender)
		{
			// Calls the function registered under this name with no argument.
			HtmlExpButtonHelper.ReadFunc("更新网络企业库")(null);
		}
		#endregion

		private void SelectBRIRALINCommandHandler(object sender)
		{
			try
			{
				// Throwing here sends the message through the catch, so the user sees it in a
				// dialog.
				if (Node == null)
					throw new Exception("选择需挑选资料章节再点击挑选资料按钮！");
				HtmlExpButtonHelper.ReadFunc("挑选企业库资料")(Node);
			}
			catch (Exception ex)
			{
				ServiceManager.LogAndShow(ex, "");
			}
			finally
			{
				// This log entry is written in the finally block, so it is recorded whether the
				// selection succeeds or fails.
				ServiceManager.DaldarenLogFrameworkAction(FnSort.点击发布为电子书, null);
			}
		}

		private void ImportCommandHandler(object sender)
		{
			var startTime = DateTime.Now;
			var isSuc = true;
			var errMsg = string.Empty;
			try
			{
				if (Node == null)
					throw new Exception("未选中任何节点！");
				// The dialog filter comes from the node's Extensions string; cancelling returns
				// early without writing any log entry.
				var file = new Microsoft.Win32.OpenFileDialog() { Filter = string.Format("文件|{0}", Node.Extensions) };
				if (file.ShowDialog() != true)
					return;
				ServiceManager.DaldarenLogFrameworkAction(FnSort.剑鱼标书制作客户端_上传文件右键点击, null);
				var source = file.FileName;
				var sfi = new FileInfo(source);
				// The limit is in megabytes; for example, a limit of 20 allows files up to 20 ×
				// 1024 × 1024 = 20,971,520 bytes, and a larger file fails through the outer catch.
				if (sfi.Length > ServiceManager.Region.导入文件大小限制 * 1024 * 1024)
					throw new Exception(string.Format("文件大小不能超过{0}M！", ServiceManager.Region.导入文件大小限制));
				G7ProgressBarTasker.Start(pbar =>
				{
					try
					{
						// Every converted result is written to a new GUID-named .pdf file in the
						// temp data folder.
						var tempfile = Path.Combine(ServiceManager.TempDatas, string.Format("{0}.pdf", GuidHelper.GetGuid()));
						if (GFileHelper.IsDocName(source) || GFileHelper.IsDocxName(source))
						{
							pbar.SetPercent(5, "正在检查文件");
							if (!WordHelper.IsDoc(source) && !WordHelper.IsDocx(source))
								throw new Exception("文件被其他软件占用或者不是有效的doc/docx格式！");
							pbar.SetPercent(25, "正在转换文件");
							ServiceManager.LogDebug("正在转换Word文件");
							var isrun = true;
							Exception taskex = null;
							// The conversion runs on a separate task while this loop advances the
							// progress bar. Any conversion exception is stored and rethrown here
							// so that the catch below records it.
							GTasker.Run(() =>
							{
								try
								{
									WordHelper.WordSaveToPDF(source, tempfile, true);
								}
								catch (Exception ex)
								{
									taskex = ex;
								}
								finally
								{
									isrun = false;
								}
							});
							while (isrun)
							{
								if (pbar.Percent < 85)
									pbar.SetPercent(pbar.Percent + ((85 - pbar.Percent) / 25));
								System.Threading.Thread.Sleep(200);
							}
							if (taskex != null)
								throw taskex;
						}
						else if (GFileHelper.IsPDFName(source))
						{
							pbar.SetPercent(25, "正在检查文件");
							var tempOutFile = Path.GetDirectoryName(tempfile) + "\\TempPDF_" + Path.GetFileNameWithoutExtension(source) + GuidHelper.GetGuid() + Path.GetExtension(source);//PDF文件通过iText7写入时需要写到其他目录再保存
							if (!PDFHelper.CheckPdfProtection(source, tempOutFile))
								throw new Exception("不是有效的PDF文件或者不支持的编码格式！");
							pbar.SetPercent(55, "正在存档文件");
							// The checked copy is written to tempOutFile and then copied to
							// tempfile, which is the path committed below.
							GFileHelper.FileCopy(tempOutFile, tempfile, 5);
						}
						else if (GFileHelper.IsImageName(source))
						{
							pbar.SetPercent(5, "正在检查文件");
							try
							{
								pbar.SetPercent(25, "正在转换文件");
								ServiceManager.LogDebug("正在转换Image文件");
								PDFHelperOfIText7.InsertImgToPdf(source, tempfile);
							}
							catch (Exception ex)
							{
								// Any image failure is rewrapped with a readable message, and the
								// original exception is kept as the inner exception.
								throw new Exception("图片已损坏或者格式无法识别！", ex);
							}
						}
						else if (Node.Extensions.Contains(string.Format("*{0};", Path.GetExtension(source))))
						{
							pbar.SetPercent(5, "正在检查文件");
							tempfile = source;
						}
						else
						{
							throw new Exception(string.Format("不支持的文件类型[{0}]", Path.GetExtension(source)));
						}
						pbar.SetPercent(85, "正在存档文件");
						// Any existing user file is removed before the new one is mounted, so a
						// node never keeps two.
						Node.ClearAndDeleteUserFileUserSourceFile();
						Node.CommitAndMountUserFile(tempfile, source);
						if (Node.Import)
						{
							NodeHasUserFile = Node.HasUserFile;
							UserSourceFileOriginalPath = Node.UserSourceFileOriginalPath().CutFileNameTo(50);
						}
						GCache.RaiseFileChanged();
						isSuc = true;
					}
					catch (Exception ex)
					{
						isSuc = false;
						errMsg = ex.Message.ToString();
						// Failures inside the task are shown here and turned into a failure record
						// for the log in finally.
						ServiceManager.LogAndShow("", ex);
					}
					finally
					{
						// Whatever the outcome, the page is reloaded through GApplication.Invoke,
						// and one log entry is written with the status, any reason and the
						// duration in seconds.
						GApplication.Invoke(() => OpenDocument());
						var dt = new Dictionary<string, string>();
						dt.Add("状态", isSuc ? "成功" : "失败");
						if (!isSuc)
							dt.Add("失败的原因", errMsg);
						dt.Add("时长", string.Format("{0} 秒", (DateTime.Now - startTime).TotalSeconds));
						ServiceManager.DaldarenLogFrameworkAction(FnSort.正文编辑区_插入文件, dt);
					}
				}, "Import");
			}
			catch (Exception ex)
			{
				// This catch handles failures that occur before the task starts, such as no node
				// or an oversized file, so the status logged here is always failure.
				isSuc = false;
				errMsg = ex.Message.ToString();
				var dt = new Dictionary<string, string>();
				dt.Add("状态", isSuc ? "成功" : "失败");
				if (!isSuc)
					dt.Add("失败的原因", errMsg);
				dt.Add("时长", string.Format("{0} 秒", (DateTime.Now - startTime).TotalSeconds));
				ServiceManager.DaldarenLogFrameworkAction(FnSort.正文编辑区_插入文件, dt);
				ServiceManager.LogAndShow("导入失败", ex);
			}
		}

		private void DeleteUserFileCommandHandler(object sender)
		{
			try
			{
				if (Node == null)
					throw new Exception("未选中任何节点！");
				// Nothing is removed unless the user confirms.
				if (GMessageHelper.Question("确定要移除附件么？") != true)
					return;
				Node.ClearAndDeleteUserFileUserSourceFile();
				if (Node.Import)
				{
					NodeHasUserFile = Node.HasUserFile;
					// The shown name is cleared directly instead of being re-read from the node.
					UserSourceFileOriginalPath = "";
				}
				// Notifies the cache of the change, as a successful import does.
				GCache.RaiseFileChanged();
			}
			catch (Exception ex)
			{
				ServiceManager.LogAndShow("删除失败", ex);
			}
		}
		private void ViewUserFileCommandHandler(object sender)
		{
			try
			{
				if (Node == null)
					throw new Exception("未选中任何节点！");
				// Nodes without a source file are skipped silently.
				if (!Node.HasUserSourceFile)
					return;
				var path = Node.UserSourceFileOriginalPath();
				// The original file is preferred; if its path is empty or the file no longer
				// exists, the stored copy's path is used instead.
				if (string.IsNullOrEmpty(path) || !File.Exists(path))
					path = Node.UserSourceFilePath();
				if (string.IsNullOrEmpty(path))
					throw new Exception(string.Format("不存在附件文件！"));
				// Hands the path to Process.Start, which opens it with the application associated
				// with its file type.
				System.Diagnostics.Process.Start(path);
			}
			catch (Exception ex)
			{
				ServiceManager.LogAndShow("查看失败", ex);
			}
		}
		/// <summary>
		/// 打开范本编辑界面
		/// </summary>
		/// <param name="sender"></param>
		private void EditHtmlItemCommandHandler(object sender)
		{
			try
			{
				// Closes any form already open from this instance, so each instance has at most
				// one.
				frmConfig?.Close();
				frmConfig = new frmHtmlItemsConfig(Node);
				frmConfig.Show();
				// When the form closes, the page is reloaded, the mapping table is rebuilt
				// unconditionally, and the button visibility is recomputed with the same two-key
				// rule used on Node assignment.
				frmConfig.FormClosed += (s, e) => { OpenDocument(); G7EnumDic.InitTemplateVSQYKDatas(); SelectBRIRALINVisibility = G7EnumDic.范本企业库对照表.ContainsKey(string.Format("{0}_{1}", DataModel<DModel>.Current.范本名称, Node.DocumentID)) || G7EnumDic.范本企业库对照表.ContainsKey(Path.GetFileNameWithoutExtension(Node.TemplateFilePath())); };
			}
			catch (Exception ex)
			{
				ServiceManager.LogAndShow(ex, "");
			}
		}
		/// <summary>
		/// 范本页面按钮处理方法
		/// </summary>
		/// <param name="sender"></param>
		private void ToolButtonCommandHandler(object sender)
		{
			try
			{
				// The command parameter must be the clicked button. A missing button or an empty
				// FuncMark is reported with the button's text, which is empty when the button is
				// null.
				var button = sender as TemplateExpButton;
				if (button == null || string.IsNullOrEmpty(button.FuncMark))
					throw new Exception(string.Format("范本扩展配置错误，请检查！[{0}]", button?.Text));
				// The function registered under the button's FuncMark is called with the button
				// itself as its argument.
				HtmlExpButtonHelper.ReadFunc(button.FuncMark)(button);
			}
			catch (Exception ex)
			{
				ServiceManager.LogAndShow(ex, "");
			}
		}
		public override int SumErrorCount()
		{
			int count = 0;
			return count;
		}
	}
}
