/*
 * View model for the file-signing page. It binds a tree of signing nodes, the sign counters and
 * the smart-signing panel state, and it opens the selected node's output file in the right-hand
 * pane as a PDF signing page or an attachment page. Smart signing runs as a chain of steps. An
 * entry command checks payment, the network, the CA seals and the key password, then shows a mask
 * and a seal-type dialog. It writes rules.json and documents.json into a per-solution input
 * folder, opens a named pipe and launches PreviewSignature.exe. When that tool exits, its output
 * files drive the real seal placement on a progress task, and ActualSignatureFinished may loop
 * back to sign with another key. The fields seals, SignDictionary, SignPassword, isSelectSealType
 * and the two timestamps carry state between these steps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Windows;
using System.Threading.Tasks;
using TORVIVO.Framework;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 文件签章页面
    /// </summary>
    public class PM_文件签章页面 : WorkBenchBaseModel
    {
        /// <summary>
        /// 是否允许显示签章指导
        /// </summary>
        public bool IsShowSignatureGuide
        {
            get => m_IsShowSignatureGuide;
            set
            {
                if (m_IsShowSignatureGuide == value) return;
                m_IsShowSignatureGuide = value;
                RaisePropertyChanged(nameof(IsShowSignatureGuide));
            }
        }
        /// <summary>
        /// Read by InitPageLoad to decide whether the signing guide dialog may open; nothing in
        /// this class assigns it, so it stays false unless set from outside.
        /// </summary>
        private bool m_IsShowSignatureGuide;

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool CanUseStatus
        {
            get => m_CanUseStatus;
            set
            {
                if (m_CanUseStatus == value) return;
                m_CanUseStatus = value;
                RaisePropertyChanged(nameof(CanUseStatus));
            }
        }
        private bool m_CanUseStatus;

        /// <summary>
        /// 导航文件清单
        /// </summary>
        public ObservableCollection<SignatureNode> NavTree
        {
            get => m_NavTree;
            set
            {
                if (Equals(m_NavTree, value)) return;
                m_NavTree = value;
                RaisePropertyChanged(nameof(NavTree));
            }
        }
        /// <summary>
        /// The constructor sets this to the same collection instance as
        /// StructureModel&lt;GModel&gt;.Current.签章文件. SumErrorCount walks the model directly while
        /// the other methods walk NavTree, and both see the same nodes unless the property is later
        /// replaced.
        /// </summary>
        private ObservableCollection<SignatureNode> m_NavTree;

        /// <summary>
        /// 共有X份文件
        /// </summary>
        public int TotalCount
        {
            get => m_TotalCount;
            set
            {
                if (m_TotalCount == value) return;
                m_TotalCount = value;
                RaisePropertyChanged(nameof(TotalCount));
            }
        }
        /// <summary>
        /// Recomputed by SumErrorCount as the number of visible nodes that have an OutFile.
        /// </summary>
        private int m_TotalCount = 0;

        /// <summary>
        /// 已完成X份文件
        /// </summary>
        public int SignCount
        {
            get => m_SignCount;
            set
            {
                if (m_SignCount == value) return;
                m_SignCount = value;
                RaisePropertyChanged(nameof(SignCount));
            }
        }
        /// <summary>
        /// Set by SumErrorCount to the number of visible nodes whose OutFile.HasOutFile is true and
        /// whose IsSignature is true.
        /// </summary>
        private int m_SignCount = 0;

        /// <summary>
        /// 未完成X份文件
        /// </summary>
        public int UnSignCount
        {
            get => m_UnSignCount;
            set
            {
                if (m_UnSignCount == value) return;
                m_UnSignCount = value;
                RaisePropertyChanged(nameof(UnSignCount));
            }
        }
        /// <summary>
        /// Set by SumErrorCount to the number of visible nodes with an existing output file that
        /// need a signature and are not yet signed.
        /// </summary>
        private int m_UnSignCount = 0;

        /// <summary>
        /// 已签署的文件个数
        /// </summary>
        public int SignFileCount
        {
            get => m_SignFileCount;
            set
            {
                if (m_SignFileCount == value) return;
                m_SignFileCount = value;
                RaisePropertyChanged(nameof(SignFileCount));
            }
        }
        /// <summary>
        /// Reset to zero once a smart-signing run has launched the preview tool, then raised by one
        /// for each file handed to AddSignatureToFile. Together with SignSealCount it decides
        /// whether DoActualSignature logs the wait time when it leaves through a break.
        /// </summary>
        private int m_SignFileCount = 0;

        /// <summary>
        /// 已签署印章操作个数
        /// </summary>
        public int SignSealCount
        {
            get => m_SignSealCount;
            set
            {
                if (m_SignSealCount == value) return;
                m_SignSealCount = value;
                RaisePropertyChanged(nameof(SignSealCount));
            }
        }
        /// <summary>
        /// Sum of the values returned by AddSignatureToFile during the current run; reset alongside
        /// SignFileCount.
        /// </summary>
        private int m_SignSealCount = 0;

        /// <summary>
        /// 是否启用智能签章功能
        /// </summary>
        public bool IsSmartSignatureEnabled
        {
            get => m_IsSmartSignatureEnabled;
            set
            {
                if (m_IsSmartSignatureEnabled == value) return;
                m_IsSmartSignatureEnabled = value;
                RaisePropertyChanged(nameof(IsSmartSignatureEnabled));
            }
        }
        /// <summary>
        /// The constructor sets this once, to true only when the solution's work folder holds
        /// 文件签章/rules.json; it is not rechecked later.
        /// </summary>
        private bool m_IsSmartSignatureEnabled = false;

        /// <summary>
        /// 智能签章功能面板宽度
        /// </summary>
        public int SignaturePanelWidth
        {
            get => m_SignaturePanelWidth;
            set
            {
                if (m_SignaturePanelWidth == value) return;
                m_SignaturePanelWidth = value;
                RaisePropertyChanged(nameof(SignaturePanelWidth));
            }
        }
        /// <summary>
        /// Pixel width the view binds to. It is 240 when expanded, 28 when collapsed by
        /// SignPanelExpandHandler, and 0 when smart signing is disabled.
        /// </summary>
        private int m_SignaturePanelWidth = 0;

        /// <summary>
        /// 智能签章功能面板当前sub panel索引
        /// </summary>
        public int SignaturePanelSubIdx
        {
            get => m_SignaturePanelSubIdx;
            set
            {
                if (m_SignaturePanelSubIdx == value) return;
                m_SignaturePanelSubIdx = value;
                RaisePropertyChanged(nameof(SignaturePanelSubIdx));
            }
        }
        /// <summary>
        /// Sub panel 0 is the default. DoActualSignature and ActualSignatureFinished switch it to 1
        /// when a signing run ends with signed files.
        /// </summary>
        private int m_SignaturePanelSubIdx = 0;

        /// <summary>
        /// 树型菜单命令
        /// </summary>
        public RelayCommand NavTreeMenuCommand
        {
            get => m_NavTreeMenuCommand;
            set
            {
                if (Equals(m_NavTreeMenuCommand, value)) return;
                m_NavTreeMenuCommand = value;
                RaisePropertyChanged(nameof(NavTreeMenuCommand));
            }
        }
        private RelayCommand m_NavTreeMenuCommand;

        /// <summary>
        /// 智能签章功能-入口1
        /// </summary>
        public RelayCommand SmartSignatureFirstCommand
        {
            get => m_SmartSignatureFirstCommand;
            set
            {
                if (Equals(m_SmartSignatureFirstCommand, value)) return;
                m_SmartSignatureFirstCommand = value;
                RaisePropertyChanged(nameof(SmartSignatureFirstCommand));
            }
        }
        private RelayCommand m_SmartSignatureFirstCommand;

        /// <summary>
        /// 智能签章功能-入口2
        /// </summary>
        public RelayCommand SmartSignatureSecondCommand
        {
            get => m_SmartSignatureSecondCommand;
            set
            {
                if (Equals(m_SmartSignatureSecondCommand, value)) return;
                m_SmartSignatureSecondCommand = value;
                RaisePropertyChanged(nameof(SmartSignatureSecondCommand));
            }
        }
        private RelayCommand m_SmartSignatureSecondCommand;

        /// <summary>
        /// 智能签章功能面板宽度切换命令
        /// </summary>
        public RelayCommand SignPanelExpandCommand
        {
            get => m_SignPanelExpandCommand;
            set
            {
                if (Equals(m_SignPanelExpandCommand, value)) return;
                m_SignPanelExpandCommand = value;
                RaisePropertyChanged(nameof(SignPanelExpandCommand));
            }
        }
        private RelayCommand m_SignPanelExpandCommand;

        /// <summary>
        /// 签章流程
        /// </summary>
        public RelayCommand SignatureFlowCommand
        {
            get => m_SignatureFlowCommand;
            set
            {
                if (Equals(m_SignatureFlowCommand, value)) return;
                m_SignatureFlowCommand = value;
                RaisePropertyChanged(nameof(SignatureFlowCommand));
            }
        }
        private RelayCommand m_SignatureFlowCommand;

        /// <summary>
        /// 当前节点
        /// </summary>
        public SignatureNode Current
        {
            get => m_Current;
            set
            {
                if (Equals(m_Current, value)) return;
                m_Current = value;
                RaisePropertyChanged(nameof(Current));
            }
        }
        /// <summary>
        /// Holds the last leaf node opened through NavTreeMenuCommandHandler. Folder clicks never
        /// change it.
        /// </summary>
        private SignatureNode m_Current;

        /// <summary>
        /// 右侧文档
        /// </summary>
        public UserControl Document
        {
            get => m_document;
            set
            {
                if (Equals(m_document, value)) return;
                m_document = value;
                RaisePropertyChanged(nameof(Document));
            }
        }
        /// <summary>
        /// The page OpenDocument created for the current leaf, or null when the node has no output
        /// file or CloseDocument ran.
        /// </summary>
        private UserControl m_document;

        /// <summary>
        /// 投标人项目文件的当前文件夹
        /// </summary>
        private string OCSAppProjectDir
        {
            get => m_OCSAppProjectDir;
            set
            {
                if (string.Equals(m_OCSAppProjectDir, value, StringComparison.Ordinal)) return;
                m_OCSAppProjectDir = value;
                RaisePropertyChanged(nameof(OCSAppProjectDir));
            }
        }
        /// <summary>
        /// Path OCSApp/Temp/&lt;solution name without spaces&gt; under the application base folder.
        /// It holds the input and output exchange folders for PreviewSignature.exe and is passed to
        /// that tool as its quoted first argument.
        /// </summary>
        private string m_OCSAppProjectDir;

        /// <summary>
        /// 是否选择签章类型
        /// </summary>
        public bool isSelectSealType
        {
            get => m_isSelectSealType;
            set
            {
                if (m_isSelectSealType == value) return;
                m_isSelectSealType = value;
                RaisePropertyChanged(nameof(isSelectSealType));
            }
        }
        /// <summary>
        /// Set when the seal-type dialog is confirmed. DoActualSignature shows that dialog again
        /// only while this is false, and it clears the flag when every seal on the inserted key has
        /// already been used.
        /// </summary>
        private bool m_isSelectSealType = false;

        /// <summary>
        /// 构造
        /// </summary>
        public PM_文件签章页面()
        {
            // Binds the page to the model's signing file list before any command can run against
            // it.
            NavTree = StructureModel<GModel>.Current.签章文件;
            NavTreeMenuCommand = new RelayCommand(NavTreeMenuCommandHandler);
            SmartSignatureFirstCommand = new RelayCommand(SmartSignatureFirstHandler);
            SmartSignatureSecondCommand = new RelayCommand(SmartSignatureSecondHandler);
            SignPanelExpandCommand = new RelayCommand(SignPanelExpandHandler);
            SignatureFlowCommand = new RelayCommand(SignatureFlowHandler);

            // 创建预览签章项目目录
            string slnName = Path.GetFileNameWithoutExtension(ServiceManager.SlnService.CurrentSln.FullName);
            // Spaces are stripped from the solution file name. CreateNamedPipeServer rebuilds the
            // same space-free name as the pipe name, so folder and pipe share it; for example a
            // solution file named 'My Bid.sln' yields 'MyBid'.
            slnName = slnName.Replace(" ", "");
            OCSAppProjectDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OCSApp", "Temp", slnName);
            var dir = new DirectoryInfo(OCSAppProjectDir);
            // The temp project folder is created if absent; DirectoryInfo.Create also creates any
            // missing parent folders such as OCSApp/Temp.
            if (!dir.Exists)
            {
                dir.Create();
            }

            // Smart signing is offered only when the solution has a rules file.
            // BuildSignatureParams later copies that same file into the input folder.
            IsSmartSignatureEnabled = File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "文件签章", "rules.json"));
            // Both branches reset the sub panel to 0; only the panel width differs, 240 when
            // enabled and 0 when disabled.
            if (IsSmartSignatureEnabled)
            {
                SignaturePanelWidth = 240;
                SignaturePanelSubIdx = 0;
            }
            else
            {
                SignaturePanelWidth = 0;
                SignaturePanelSubIdx = 0;
            }
        }

        /// <summary>
        /// 初始化页面
        /// </summary>
        public void InitPageLoad()
        {
            // First pass collapses the tree down to its top levels: a node stays expanded only if
            // it has children and its Level is 1 or less.
            foreach (var node in NavTree)
            {
                node.Expanded = node.HasChild && node.Level <= 1;
            }
            // Second pass finds the first node in collection order that has an output file,
            // expands every node FindAllParents returns for it so it is reachable, and opens it as
            // if clicked. The break stops after that single node; if none has a file, nothing
            // opens.
            foreach (var node in NavTree)
            {
                if (node.OutFile != null)
                {
                    foreach (var item in G8NavMenuNodeExtension.FindAllParents(NavTree, node))
                    {
                        item.Expanded = true;
                    }

                    NavTreeMenuCommandHandler(node);
                    break;
                }
            }
            // Recomputes the error total and the sign counters after the tree state has changed.
            SumErrorCount();
            // The guide opens only while the stored SignatureGuideCount is below 1 and
            // CheckHasPay(true) reports no payment. The flag is written as 1 before the dialog
            // shows, so cancelling does not bring it back. Confirming the dialog starts smart
            // signing through entry 1.
            if (IsShowSignatureGuide && ((DataModel)DataModel<DModel>.Current).ReadValue("SignatureGuideCount", "0").ToSafeInt(0) < 1 && !BraletorPayHelper.CheckHasPay(true))
            {
                ((DataModel)DataModel<DModel>.Current).WriteValue("SignatureGuideCount", "1");
                if (GApplication.Invoke<bool>(() => GMessageHelper.ShowDialogWithBg(new frmSignatureGuide())))
                    SmartSignatureFirstHandler(null);
            }
        }

        /// <summary>
        /// 导航菜单命令处理
        /// </summary>
        private void NavTreeMenuCommandHandler(object sender)
        {
            try
            {
                // 签章过程中，不允许打开其他文件，否则会出现正在签章而当前为空文件的问题
                if (GSignature.Service<IAutoSignatureExtension>().IsSignatureChanging())
                {
                    return;
                }

                // A parameter that is not a SignatureNode leaves model null, and the first member
                // access throws into the catch below, which logs and shows it.
                SignatureNode model = sender as SignatureNode;
                // Folder nodes only toggle their expansion. Leaf nodes become the single selected
                // node, are stored as Current and are opened in the right-hand pane.
                if (model.HasChild)
                {
                    model.Expanded = !model.Expanded;
                }
                else
                {
                    NavTree.UnSelectedAll();
                    model.IsSelected = true;
                    Current = model;
                    OpenDocument(model);
                }
                // UpdateExpr recomputes BindVisible so a toggled folder shows or hides its
                // children at once; UpdateWorkBench then refreshes the workbench.
                UpdateExpr();
                ServiceManager.UpdateWorkBench();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        /// <summary>
        /// 打开某一个文件进行预览
        /// </summary>
        /// <param name="node">项目树节点</param>
        public void OpenDocument(SignatureNode node)
        {
            try
            {
                if (node.OutFile != null)
                {
                    // Output files whose path has a PDF name open in the signing viewer with the
                    // node title and file object. Any other output file opens in the attachment
                    // download page by its path.
                    Document = GFileHelper.IsPDFName(node.OutFile.OutFilePath()) ? ServiceManager.CreatePage(new PM_文件签章_PDF(node.Title, node.OutFile)) : ServiceManager.CreatePage(new PM_文件下载_附件(node.OutFile.OutFilePath()));
                }
                else
                {
                    // A node without an output file clears the right-hand pane instead of keeping
                    // the previous document.
                    Document = null;
                }                
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("打开失败", ex);
            }
        }

        /// <summary>
        /// 关闭文档
        /// </summary>
        public void CloseDocument()
        {
            try
            {
                Document = null;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("关闭失败", ex);
            }
        }

        /// <summary>
        /// 统计错误个数及签章文件数量
        /// </summary>
        public override int SumErrorCount()
        {
            // Besides returning the error total, this method refreshes TotalCount, SignCount and
            // UnSignCount as side effects.
            int errCount = 0;

            // 所有文件节点都需要设置错误状态，需要通过这种方式由底向上统计错误
            foreach (var node in StructureModel<GModel>.Current.签章文件.SortByCatalog())
            {
                // 不可见节点不参与错误计数
                if (!node.IsVisible)
                    continue;

                // The node's own count replaces its previous value and is then added to every node
                // FindAllParents returns for it. Worked case: a parent whose own count is 0 and
                // two visible leaves with counts 2 and 1 end with the parent at 3, provided the
                // parent is visited before both leaves.
                node.ErrorCount = node.SumErrorCount();

                foreach (var childnode in StructureModel<GModel>.Current.签章文件.FindAllParents(node))
                {
                    childnode.ErrorCount += node.ErrorCount;
                }

                // The running total adds each visible node's ErrorCount as it stands after its own
                // assignment.
                errCount += node.ErrorCount;
            }

            // Each of the two compile lists adds at most 1, not a per-file count. Any visible node
            // with an output file whose document segment has changed marks that whole list as one
            // error.
            errCount += StructureModel<GModel>.Current.编制文件.Contains(p => p.IsVisible && p.OutFile != null && p.IsDocumentSegmentChanged(StructureModel<GModel>.Current.编制文件)) ? 1 : 0;
            errCount += StructureModel<GModel>.Current.编制清单.Contains(p => p.IsVisible && p.OutFile != null && p.IsDocumentSegmentChanged(StructureModel<GModel>.Current.编制清单)) ? 1 : 0;

            // All three counters cover only visible nodes that have an OutFile. Example: 5 such
            // nodes, 3 with an existing output file flagged signed and 1 existing, needing
            // signature and unsigned, give TotalCount 5, SignCount 3 and UnSignCount 1. A node
            // whose HasOutFile is false counts only toward TotalCount.
            TotalCount = StructureModel<GModel>.Current.签章文件.Count(p => p.IsVisible && p.OutFile != null);
            SignCount = StructureModel<GModel>.Current.签章文件.Count(p => p.IsVisible && p.OutFile != null && p.OutFile.HasOutFile && p.OutFile.IsSignature == true);
            UnSignCount = StructureModel<GModel>.Current.签章文件.Count(p => p.IsVisible && p.OutFile != null && p.OutFile.HasOutFile && p.OutFile.IsNeedSignature == true && p.OutFile.IsSignature == false);
            return errCount;
        }

        public override void UpdateExpr()
        {
            // Returns early when the tree has not been set.
            if (NavTree == null) return;
            // 可见性传导
            foreach (var item in NavTree)
            {
                // BindVisible starts as the node's own IsVisible. A node whose catalog contains a
                // dot also needs its parent, looked up by the catalog text before the last dot, to
                // be expanded and bound visible. Example: catalog '2.3.1' looks up '2.3'. The
                // parent's BindVisible is read as already updated in this pass, so that only holds
                // when parents come before children in NavTree.
                item.BindVisible = item.IsVisible;
                if (item.Catalog.Contains("."))
                {
                    var parent = NavTree.Find(item.Catalog.Remove(item.Catalog.LastIndexOf(".")));
                    // When no node carries the prefix catalog, the node keeps its own visibility.
                    if (parent != null)
                        item.BindVisible = parent.Expanded && parent.BindVisible && item.IsVisible;
                }
            }
        }

        /// <summary>
        /// 智能签章功能入口1
        /// </summary>
        private void SmartSignatureFirstHandler(object sender)
        {
            try
            {
                // 如果是开发状态，那么不执行验证
                if (!ServiceManager.IsInDevelop && !BraletorPayHelper.CheckAndPayOrder("autosign"))
                    return;

                // 注意执行签章过程中更改这个状态了
                ServiceManager.HasPay = BraletorPayHelper.CheckHasPay(false);

                // 执行智能签章过程
                if (ExecuteSmartSignature())
                {
                    // A run is logged only when ExecuteSmartSignature actually launched the
                    // preview tool, and it is tagged with entry '1'.
                    ServiceManager.LogAction(FnSort.文件签章_点击智能签章, new Dictionary<string, string>() { { "签章入口", "1" } });
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        /// <summary>
        /// 智能签章功能入口2
        /// </summary>
        private void SmartSignatureSecondHandler(object sender)
        {
            try
            {
                // 如果是开发状态，那么不执行验证
                if (!ServiceManager.IsInDevelop && !BraletorPayHelper.CheckAndPayOrder("autosign"))
                    return;

                // 注意执行签章过程中更改这个状态了
                ServiceManager.HasPay = BraletorPayHelper.CheckHasPay(false);

                // 执行智能签章过程
                if (ExecuteSmartSignature())
                {
                    // Same flow as SmartSignatureFirstHandler; only the logged entry value '2'
                    // differs.
                    ServiceManager.LogAction(FnSort.文件签章_点击智能签章, new Dictionary<string, string>() { { "签章入口", "2" } });
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        /// <summary>
        /// Mask window shown over the main window from just after password entry until the preview
        /// tool exits or the run aborts. CloseBackgroundFrme nulls it, so a second close does
        /// nothing.
        /// </summary>
        private frmBackground bgMask = null;        // 显示自动点击签章背景窗体

        /// <summary>
        /// Cleared at the start of each run and kept after a successful check. DoActualSignature
        /// can reuse it without a new prompt for the first pass after the tool exits, as long as it
        /// still verifies.
        /// </summary>
        private string SignPassword = "";      // 签名时 KEY 的密码

        /// <summary>
        /// 执行智能签章过程
        /// </summary>
        /// <returns>返回是否成功启动签章进程</returns>
        private bool ExecuteSmartSignature()
        {
            // Every early return leaves ss false, so the finally block closes the mask whenever
            // the tool was not launched, including after exceptions.
            SignPassword = "";
            bool ss = false;
            try
            {
                // Seal-sort history from any previous run is dropped, so a new run starts with no
                // sort marked as signed.
                SignDictionary.Clear();
                SignTypeDictionary.Clear();
                // 检查网络连接
                if (!NetworkHelper.IsConnectInternet())
                {
                    GMessageHelper.ShowWarningInfo("当前网络未连接或不可用，请确认网络连接后重试");
                    return ss;
                } 
                // 检查 CA 硬件
                seals = GetAllSealInfo();
                // The seal list is kept in the field because the exit handler compares and reuses
                // it when applying seals.
                if (seals.Count <= 0)
                {
                    GMessageHelper.ShowWarningInfo("当前未检测到CA锁，请确保已经插入CA锁！");
                    return ss;
                }
                // 获取 KEY 的密码
                SignPassword = GetUSBKeyPassword();
                // An empty result means the user cancelled the password prompt, so the run ends
                // before the mask opens.
                if (SignPassword.IsNullOrEmpty())
                    return ss;
                // 打开背景页面
                ShowBackgroundFrme();

                bool isCancel = false;
                // The seal-type dialog runs on the UI thread through DispatcherHelper, and
                // isCancel carries its outcome back out of the lambda. A false dialog result is
                // treated as cancel.
                DispatcherHelper.Invoke(() =>
                {
                    var frm = new frmSignType(seals);
                    if (!GMessageHelper.ShowDialogWithBg(frm))
                    {
                        isCancel = true;
                        return;
                    }
                    else
                        isSelectSealType = true;
                });

                // A cancelled dialog ends the run here; the finally block then closes the mask
                // that was already shown.
                if (isCancel)
                    return ss;

                // 生成签章参数
                if (!BuildSignatureParams())
                    return ss;
                // 创建命名管道服务
                CreateNamedPipeServer();
                // 启动预览签章程序
                if (!StartSignatureApp())
                    return ss;

                // Counters and the start time are reset only after the tool has started.
                // StartSignDT is the base for the wait time logged when signing ends.
                SignFileCount = 0;
                SignSealCount = 0;
                StartSignDT = DateTime.Now;
                // The pipe reader starts after the tool is launched and blocks on
                // WaitForConnection on its own task. If the pipe could not be created,
                // NPServerStream is null and that task's empty catch ends it.
                HandleSignatureDaldarenLogger();
                ss = true;      // 启动签章进程成功
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
            finally
            {
                if (!ss)
                    CloseBackgroundFrme();
            }
            return ss;
        }

        /// <summary>
        /// 智能签章功能面板宽度切换命令
        /// </summary>
        private void SignPanelExpandHandler(object sender)
        {
            // Toggles between 240 and 28. Any width below 240, including 0 when smart signing is
            // disabled, counts as collapsed and expands to 240. Either way the sub panel resets to
            // 0.
            if (SignaturePanelWidth < 240)
            {
                SignaturePanelWidth = 240;
            }
            else
            {
                SignaturePanelWidth = 28;
            }
            SignaturePanelSubIdx = 0;
        }

        /// <summary>
        /// 签章流程
        /// </summary>
        private void SignatureFlowHandler(object sender)
        {
            // The flow dialog is constructed on the calling thread and shown modally through the
            // application dispatcher.
            var frmFlow = new frmSignatureFlow();
            Application.Current.Dispatcher.Invoke(() =>
            {
                GMessageHelper.ShowDialogWithBg(frmFlow);
            });
        }
        
        /// <summary>
        /// 启动预览签章程序
        /// </summary>
        private bool StartSignatureApp()
        {
            bool ss = false;
            try
            {
                // The tool is expected at OCSApp/PreviewSignature.exe under the application base
                // folder.
                string appPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OCSApp", "PreviewSignature.exe");
                Process proccess = new Process();
                proccess.StartInfo.FileName = appPath;
                // The project directory is passed quoted, followed by " 1", as the tool's
                // arguments.
                proccess.StartInfo.Arguments = "\"" + OCSAppProjectDir + "\" 1";
                // EnableRaisingEvents must be true before Start for Exited to fire, and that
                // handler continues the signing chain.
                proccess.EnableRaisingEvents = true;
                proccess.Exited += SignatureApp_Exited;
                proccess.Start();
                // Any failure to start, such as a missing executable, is swallowed and reported as
                // false, and the caller then closes the mask.
                ss = true;
            }
            catch (Exception)
            {

            }

            return ss;
        }

        /// <summary>
        /// 签章进程关闭事件回调
        /// </summary>
        private void SignatureApp_Exited(object sender, EventArgs e)
        {
            // Exited is raised on a thread-pool thread, so the mask is closed through
            // GApplication.Invoke. DoActualSignature then runs on that same non-UI thread.
            GApplication.Invoke(() =>
            {
                CloseBackgroundFrme();
            });
            DoActualSignature();
        }

        /// <summary>
        /// 显示背景窗体
        /// </summary>
        private void ShowBackgroundFrme()
        {
            try
            {
                // Any failure while showing the mask is swallowed, and ExecuteSmartSignature
                // continues without it.
                Window winMain = ServiceManager.MainWindow;
                bgMask = new frmBackground();
                if (bgMask != null)
                {
                    bgMask.Show();
                    // The window rectangle is read after Show, and the mask is then moved over the
                    // main window, taller by the 50 noted below, and owned by it.
                    var rc = winMain.GetWindowRectangle();
                    // 背景窗体覆盖主窗口，并向上多遮挡 50
                    bgMask.Left = rc.Left;
                    bgMask.Top = rc.Top - 50;
                    bgMask.Width = rc.Width;
                    bgMask.Height = rc.Height + 50;
                    bgMask.Owner = winMain;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 隐藏背景窗体
        /// </summary>
        private void CloseBackgroundFrme()
        {
            try
            {
                if (bgMask != null)
                {
                    bgMask.Close();
                    bgMask = null;
                    ServiceManager.MainWindow.Activate();
                    // After the mask closes, a background task forces a garbage collection, waits
                    // for finalizers and then calls EmptyWorkingSet on this process's handle to
                    // trim its working set.
                    Task.Run(() =>
                    {
                        System.GC.Collect();
                        System.GC.WaitForPendingFinalizers();
                        EmptyWorkingSet(Process.GetCurrentProcess().Handle.ToInt32());
                    });
                }
            }
            catch (Exception)
            {

            }
        }
        
        /// <summary>
        /// 构建签章参数
        /// </summary>
        private bool BuildSignatureParams()
        {
            bool ss = false;
            try
            {
                // All inputs for the tool go into the input subfolder of the temp project folder,
                // created here if missing.
                string inputPath = Path.Combine(OCSAppProjectDir, "input");
                var dir = new DirectoryInfo(inputPath);
                if (!dir.Exists)
                {
                    dir.Create();
                }
                // 将签章配置文件拷贝到该目录下
                string rulesFile = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "文件签章", "rules.json");
                string destFile = Path.Combine(inputPath, "rules.json");
                // The rules file overwrites any earlier copy. A missing source throws, and the
                // empty catch turns that into false, which ends the run.
                File.Copy(rulesFile, destFile, true);

                var documents = new List<EPSDocument>();
                // One document entry is written for every node in NavTree, folders included. Nodes
                // without an output file get an empty url and signatured false.
                foreach (var item in NavTree)
                {
                    EPSDocument doc = new EPSDocument();
                    // The title is the node title followed directly by its catalog, with no
                    // separator.
                    doc.title = item.Title + item.Catalog;
                    if (item.OutFile == null)
                    {
                        doc.url = "";
                        doc.signatured = false;
                    }
                    else
                    {
                        // 将已编制的文件拷贝到输入目录
                        string url = Path.Combine(inputPath, Path.GetFileName(item.OutFile.OutFilePath()));
                        // Any copy left from an earlier run is deleted first. A node whose output
                        // is not compiled or is missing still gets a url, but no file exists at
                        // it.
                        if (File.Exists(url))
                            File.Delete(url);
                        if (item.OutFile.IsCompiled && File.Exists(item.OutFile.OutFilePath()))
                        {
                            File.Copy(item.OutFile.OutFilePath(), url, true);
                        }
                        doc.url = url;
                        doc.compiled = item.OutFile.IsCompiled;
                        doc.signatured = item.OutFile.IsSignature;
                        doc.unablesign = item.OutFile.IsUnableSignature;
                        // needsign is set to true for every node with an output file, whatever its
                        // IsNeedSignature value.
                        doc.needsign = true;
                    }
                    doc.catalog = item.Catalog;
                    documents.Add(doc);
                }
                // documents.json is written only when the tree has at least one node; an empty
                // tree returns false and stops the run.
                if (documents.Count() > 0)
                {
                    string docsFile = Path.Combine(inputPath, "documents.json");
                    string docsContent = JsonHelper.SerializeObject(documents);
                    using (var sw = new StreamWriter(docsFile))
                    {
                        sw.Write(docsContent);
                        ss = true;
                    }
                }
            }
            catch(Exception)
            {

            }
            return ss;
        }

        /// <summary>
        /// 创建命名管道服务
        /// </summary>
        private void CreateNamedPipeServer()
        {
            try
            {
                // Any pipe from an earlier run is disposed before a new one is created.
                if (NPServerStream != null)
                    NPServerStream.Dispose();
                NPServerStream = null;
                var slnName = Path.GetFileNameWithoutExtension(ServiceManager.SlnService.CurrentSln.FullName);
                slnName = slnName.Replace(" ", "");
                // The pipe is named with the space-free solution name also used for the temp
                // folder. It allows one instance, two-way traffic and message mode. A creation
                // failure leaves NPServerStream null.
                NPServerStream = new NamedPipeServerStream(slnName, PipeDirection.InOut, 1, PipeTransmissionMode.Message, PipeOptions.None);
            }
            catch(Exception)
            {
                if (NPServerStream != null)
                    NPServerStream.Dispose();
                NPServerStream = null;
            }
        }

        /// <summary>
        /// 获取密码
        /// </summary>
        private string GetUSBKeyPassword()
        {
            bool isFirst = true;
            string password = "";
            // Loops until the user cancels, which yields an empty string, or enters a password
            // IsValidPassword accepts. isFirst is true only for the first prompt and false after
            // each rejection.
            while (true)
            {
                password = GMessageHelper.ShowPasswordInput(isFirst);
                if (password.IsNullOrEmpty())
                {
                    password = "";
                    break;
                }
                else if (IsValidPassword(password))
                {
                    break;
                }
                else
                {
                    GMessageHelper.ShowFailInfo("请检查驱动或密码是否正确！");
                    isFirst = false;
                }
            }
            return password;
        }

        /// <summary>
        /// 验证密码是否正确
        /// </summary>
        /// <param name="password">密码</param>
        private bool IsValidPassword(string password)
        {
            try
            {
                var dt1 = DateTime.Now;
                // A result of 0 counts as success only if the call took no more than 10 whole
                // seconds. The elapsed time is truncated to seconds, so 10.9 seconds still passes
                // and 11.0 fails.
                int ss = GSignature.Service<IAutoSignatureExtension>().VerifyUserPin(password);
                var dt2 = DateTime.Now;
                TimeSpan sp = dt2.Subtract(dt1);
                // 超过10秒认为密码不正确
                if (ss == 0 && !((int)(sp.TotalMilliseconds / 1000) > 10))
                {
                    return true;
                }
            }
            catch (Exception) {
            }
            // Exceptions from the verification are treated the same as a wrong password.
            return false;
        }

        /// <summary>
        /// 获取预签章进程的结果文件
        /// </summary>
        private List<FileInfo> GetPreSignResultFiles()
        {
            List<FileInfo> files = new List<FileInfo>();
            // Returns every file in the tool's output folder, or an empty list when that folder
            // does not exist.
            string targetPath = Path.Combine(OCSAppProjectDir, "output");
            DirectoryInfo dir = new DirectoryInfo(targetPath);
            if (!dir.Exists)
                return files;

            var fi = dir.GetFiles();
            return fi.ToList();
        }

        /// <summary>
        /// 执行签章
        /// </summary>
        private void DoActualSignature()
        {
            // With no output files there is nothing to sign, so the method returns without
            // applying seals or logging.
            var resFiles = GetPreSignResultFiles();
            if (resFiles.Count <= 0)
                return;
            // The loop repeats only when every seal on the key was already used and the user
            // agrees to insert another key. Every other path breaks, or returns after handing off
            // to DoActualSignatureEx.
            while (true)
            {
                try
                {
                    // 获取 USB KEY 包含的章
                    var listncs = GetAllSealInfo();
                    // The seals are read again from the key. The stored list is replaced when the
                    // two serialized forms differ, for example after the user swapped keys.
                    if (JsonHelper.SerializeObject(listncs, "Sort") != JsonHelper.SerializeObject(seals, "Sort"))
                    {
                        seals = listncs;
                    }

                    if (seals.Count <= 0)
                    {
                        GMessageHelper.ShowFailInfo("当前未检测到CA锁，请确保已经插入CA锁！");
                        break;
                    }

                    // The seal-type dialog is shown again only after the flag was cleared, which
                    // happens below when all seals on a key had been signed.
                    if (!isSelectSealType)
                    {
                        bool isCancel = false;
                        DispatcherHelper.Invoke(() =>
                        {
                            var frm = new frmSignType(seals);
                            if (!GMessageHelper.ShowDialogWithBg(frm))
                            {
                                isCancel = true;
                                return;
                            }
                            else
                                isSelectSealType = true;
                        });

                        if (isCancel)
                            break;
                    }

                    // 将已经签过的章去除
                    for (int i = seals.Count - 1; i >= 0; i--)
                    {
                        // Iterating from the end lets Remove drop entries without skipping the
                        // next one. Seals whose Sort is already a key of SignDictionary are
                        // removed.
                        string val = string.Empty;
                        var seal = seals.ElementAt(i);
                        if (SignDictionary.TryGetValue(seal.Sort, out val))
                        {
                            seals.Remove(seal);
                        }
                    }

                    // Example: a key holding only sort 1, after a run that recorded sort 1, leaves
                    // seals empty. The user is then asked to insert another key, and declining
                    // ends the loop.
                    if (seals.Count <= 0)
                    {
                        string msg = "当前插入的锁类型已经签署，请重新插入其他CA锁！";
                        isSelectSealType = false;
                        if (!GMessageHelper.Question(msg))
                        {
                            break;
                        }
                    }
                    else
                    {
                        // The stored password is reused without a prompt only when no sort is
                        // recorded yet and it still verifies. Once any sort is recorded, or the
                        // check fails, the user is prompted again, and cancelling ends the loop.
                        if (!(SignDictionary.Count <= 0 && !SignPassword.IsNullOrEmpty()) || !IsValidPassword(SignPassword))
                        {
                            SignPassword = GetUSBKeyPassword();
                            if (SignPassword.IsNullOrEmpty())
                                break;
                        }
                        // Signing continues on a progress task. Returning here skips the summary
                        // logging below, which ActualSignatureFinished handles instead.
                        DoActualSignatureEx();
                        return;
                    }
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex);
                    break;
                }
            }

            // Reached only after a break. If this run signed any files or seals, the panel
            // switches to sub panel 1 and the elapsed time since StartSignDT is logged.
            if (SignFileCount != 0 || SignSealCount != 0)
            {
                SignaturePanelWidth = 240;
                SignaturePanelSubIdx = 1;
                EndSignDT = DateTime.Now;
                TimeSpan sp = EndSignDT.Subtract(StartSignDT);
                // The cast applies before the division, so the wait is whole seconds: 65,432.7 ms
                // becomes 65432 and then 65.
                var waitSecs = (int)sp.TotalMilliseconds / 1000;
                ServiceManager.LogAction(FnSort.文件签章_签章后等待历史数据, new Dictionary<string, string>() { { "等待时间", waitSecs.ToString() } });
            }
        }

        /// <summary>
        /// 执行签章
        /// </summary>
        private void DoActualSignatureEx()
        {
            // 通过额外线程执行签章过程，设置签章进度
            try
            {
                // The work runs inside G7ProgressBarTasker.Start under the key 'AutoSignature',
                // and the output files are listed again inside the task.
                Task task = G7ProgressBarTasker.Start((G7ProgressBar pbar) =>
                {
                    var resFiles = GetPreSignResultFiles();
                    int totalCount = resFiles.Count();
                    int idx = 0;
                    // A failure on one file is logged and skipped; idx still advances, so the
                    // remaining files are still processed.
                    while (idx < totalCount)
                    {
                        try
                        {
                            var fInfo = resFiles.ElementAt(idx);
                            var signData = File.ReadAllText(fInfo.FullName);
                            var rules = JsonHelper.DeserializeObject<List<signpos>>(signData);
                            // Each output file holds a JSON list of signpos entries, and an empty
                            // list leaves that document untouched.
                            if (rules.Count() > 0)
                            {
                                // 文件名前缀即是文件完整目录
                                string catalog = fInfo.Name;
                                // Everything before the last dot of the file name is the lookup
                                // key, so 'X.json' gives 'X'. A name without a dot makes Remove
                                // throw, and the file is logged and skipped.
                                catalog = catalog.Remove(catalog.LastIndexOf("."));
                                var node = NavTree.FindByCatalogAndTitle(catalog);
                                // 仅签署已编制的文件
                                if (node != null && node.OutFile != null && node.OutFile.IsCompiled)
                                {
                                    // The percent is taken before this file is signed. It runs
                                    // from 0 up to (n-1)*100/n, so with 4 files it shows 0, 25, 50
                                    // and 75.
                                    int percent = idx * 100 / totalCount;
                                    string message = "正在签署" + catalog;
                                    var parent = NavTree.FindParent(node);
                                    if (parent != null)
                                    {
                                        // The progress message includes the parent title when the
                                        // node has one.
                                        message = "正在签署" + parent.Title + "/" + catalog;
                                    }
                                    pbar.SetPercent(percent, message);

                                    SignFileCount++;
                                    // Seals from the current key are applied with the stored
                                    // password, and the call's return value adds to SignSealCount.
                                    SignSealCount += GSignature.Service<IAutoSignatureExtension>().AddSignatureToFile(node.OutFile.OutFilePath(), rules, seals, SignPassword);

                                    // 签章后设置签署状态
                                    if (node.OutFile != null && node.OutFile.IsCompiled && node.OutFile.HasOutFile)
                                        node.OutFile.IsSignature = GSignature.GetSealCount(node.OutFile.OutFilePath()) > 0;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ServiceManager.LogError(ex);
                        }
                        idx++;
                    }
                }, "AutoSignature", false, 0);
                // When the task completes, ActualSignatureFinished runs on the UI thread; a null
                // task means nothing follows.
                task?.ContinueWith(a => GApplication.Invoke(() => ActualSignatureFinished()));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 实际签章完成回调
        /// </summary>
        private void ActualSignatureFinished()
        {
            // The workbench refresh and InitPageLoad reopen the first file and recompute the
            // counters, so the new signed states show.
            ServiceManager.UpdateWorkBench();
            GApplication.Invoke(() => InitPageLoad());
            // On the path through DoActualSignature, seals was already stripped of sorts present
            // in SignDictionary, so each entry set here is for a new key. Only sorts 1, 2 and 3 are
            // recorded.
            foreach (var item in seals)
            {
                if (item.Sort == 1)
                {
                    SignDictionary[item.Sort] = "公章";
                }
                else if (item.Sort == 2)
                {
                    SignDictionary[item.Sort] = "法人章";
                }
                else if (item.Sort == 3)
                {
                    SignDictionary[item.Sort] = "手写签名";
                }
            }
            // Recorded names are joined with '、' in the dictionary's enumeration order, so two
            // names A and B read 'A、B'.
            string message = "";
            foreach (var item in SignDictionary)
            {
                if (message.IsNullOrEmpty())
                    message += item.Value;
                else
                    message += "、" + item.Value;
            }

            bool isEnd = false;
            // Three recorded sorts end the chain with a final notice. Fewer offer to continue with
            // another key, and accepting calls DoActualSignature again, which strips
            // already-signed sorts from the new key's seals.
            if (SignDictionary.Count() >= 3)
            {
                message = "已经完成[" + message + "]签署。";
                GMessageHelper.ShowNextSignConfirm(message, false);
                isEnd = true;
            }
            else
            {
                message = "已经完成[" + message + "]签署，继续签署下一类印章请更换CA锁。";
                
                if (GMessageHelper.ShowNextSignConfirm(message, true))
                {
                    DoActualSignature();
                }
                else
                {
                    isEnd = true;
                }
            }
            // Ending switches the panel to sub panel 1 and logs the whole seconds since
            // StartSignDT, as DoActualSignature does on its break paths.
            if (isEnd)
            {
                SignaturePanelWidth = 240;
                SignaturePanelSubIdx = 1;
                EndSignDT = DateTime.Now;
                TimeSpan sp = EndSignDT.Subtract(StartSignDT);
                var waitSecs = (int)sp.TotalMilliseconds / 1000;
                ServiceManager.LogAction(FnSort.文件签章_签章后等待历史数据, new Dictionary<string, string>() { { "等待时间", waitSecs.ToString() } });
            }
        }

        /// <summary>
        /// 获取单个USB KEY中所有的印章信息
        /// </summary>
        private List<seal> GetAllSealInfo()
        {
            // Returns the list from the signature service as is; the initial empty list is
            // discarded.
            List<seal> listsn = new List<seal>();
            listsn = GSignature.Service<IAutoSignatureExtension>().GetAllSealInfo();
            return listsn;
        }

        /// <summary>
        /// Set in ExecuteSmartSignature once the tool has started; the end time is set whenever a
        /// run finishes, and the gap is logged in whole seconds.
        /// </summary>
        private DateTime StartSignDT;       // 签章之前计时
        private DateTime EndSignDT;         // 签章之后计时

        /// <summary>
        /// 处理签章预览程序的使用统计，收集签章过程时长及签章印章使用情况
        /// </summary>
        private void HandleSignatureDaldarenLogger()
        {
            // The task is created and started explicitly, so the blocking pipe reads stay off the
            // caller's thread. It ends when an end marker arrives, when the tool disconnects, or
            // on any exception, which the empty catch absorbs.
            var autoEvent = new Task(() =>
            {
                try
                {
                    bool isEnd = false;
                    NPServerStream.WaitForConnection();
                    StreamReader reader = new StreamReader(NPServerStream);
                    while (!isEnd && NPServerStream.IsConnected)//循环接收消息
                    {
                        // Each read uses a fresh 512-byte buffer decoded as UTF-8. Bytes the read
                        // did not fill stay zero and are stripped as NUL characters, and an empty
                        // result is skipped.
                        byte[] data = new byte[512];
                        NPServerStream.Read(data, 0, 512);//接受消息 
                        string retInfo = Encoding.UTF8.GetString(data).Replace("\0", "");//输出消息并转换 
                        if (retInfo.IsNullOrEmpty())
                            continue;
                        // Messages are fields separated by '|'. The first field is an FnSort code
                        // and the rest are values; for example, a code for 智能签章_签章印章类型 followed by
                        // a type logs that type under 印章类型.
                        var msgs = retInfo.Trim().Split('|');
                        if (msgs.Length < 1)
                            continue;

                        var log = new Dictionary<string, string>();
                        // A first field that does not parse as a number becomes 0 through
                        // ToSafeInt(0).
                        switch (msgs[0].ToSafeInt(0))
                        {
                            case (int)FnSort.智能签章_完成智能签章后的等待时间:
                                // Each case checks that enough fields arrived before logging, and
                                // short messages are dropped without a log entry.
                                if (msgs.Length < 2)
                                    break;
                                log.Add("等待时间", msgs[1]);
                                ServiceManager.LogAction(FnSort.智能签章_完成智能签章后的等待时间, log);
                                break;
                            case (int)FnSort.智能签章_签章准备时长:
                                if (msgs.Length < 2)
                                    break;
                                log.Add("操作时间", msgs[1]);
                                ServiceManager.LogAction(FnSort.智能签章_签章准备时长, log);
                                break;
                            case (int)FnSort.智能签章_签章印章类型:
                                if (msgs.Length < 2)
                                    break;
                                log.Add("印章类型", msgs[1]);
                                ServiceManager.LogAction(FnSort.智能签章_签章印章类型, log);
                                break;
                            case (int)FnSort.智能签章_签章应用扩展名:
                                if (msgs.Length < 3)
                                    break;
                                log.Add("印章类型", msgs[1]);
                                log.Add("操作方式", msgs[2]);
                                ServiceManager.LogAction(FnSort.智能签章_签章应用扩展名, log);
                                break;
                            case (int)FnSort.智能签章_激活印章搜索功能:
                                if (msgs.Length < 2)
                                    break;
                                log.Add("印章类型", msgs[1]);
                                ServiceManager.LogAction(FnSort.智能签章_激活印章搜索功能, log);
                                break;
                            case (int)FnSort.智能签章_提前结束签章时的标记:
                                // Both end markers stop the loop even when too few fields arrive
                                // to log them.
                                isEnd = true;
                                if (msgs.Length < 3)
                                    break;
                                log.Add("规定盖章", msgs[1]);
                                log.Add("防伪盖章", msgs[2]);
                                ServiceManager.LogAction(FnSort.智能签章_提前结束签章时的标记, log);
                                break;
                            case (int)FnSort.智能签章_结束签章时的标记:
                                isEnd = true;
                                if (msgs.Length < 3)
                                    break;
                                log.Add("规定盖章", msgs[1]);
                                log.Add("防伪盖章", msgs[2]);
                                ServiceManager.LogAction(FnSort.智能签章_结束签章时的标记, log);
                                break;
                            case (int)FnSort.智能签章_遍历印章所有文件属性用时:
                                if (msgs.Length < 2)
                                    break;
                                log.Add("遍历深度数据", msgs[1]);
                                ServiceManager.LogAction(FnSort.智能签章_遍历印章所有文件属性用时, log);
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
            autoEvent.Start();
        }

        /// <summary>
        /// 当前CA锁中的印章
        /// </summary>
        private List<TORVIVO.Framework.seal> seals = new List<TORVIVO.Framework.seal>();

        /// <summary>
        /// 签过的印章集合
        /// </summary>
        private Dictionary<int, string> SignDictionary = new Dictionary<int, string>();

        /// <summary>
        /// 签过的印章类型
        /// </summary>
        private Dictionary<int, string> SignTypeDictionary = new Dictionary<int, string>();

        /// <summary>
        /// 命名管道服务
        /// </summary>
        private NamedPipeServerStream NPServerStream = null;

        /// <summary>
        /// 释放资源
        /// </summary>
        [DllImport("psapi.dll")]
        private static extern int EmptyWorkingSet(int hProcess);
    }
}
