/*
 * Drives the bill-list editing page: a navigation tree taken from 编制清单, a command for node clicks,
 * and a Document property holding the page shown for the selected node. InitPageLoad sets the
 * initial expansion and opens one starting node by calling the same handler a click uses. The
 * handler either toggles a branch, or selects a leaf and opens it. It then recomputes visibility
 * through UpdateExpr and refreshes the workbench. OpenDocument chooses between a cached
 * import-check page, an XML list page, or a page type looked up for the node's segment.
 * SumErrorCount adds each visible node's errors into its ancestors.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Linq;
using System.IO;

namespace TORVIVO.Bidder.AlroRex
{
    /// <summary>
    /// 清单编制页面
    /// </summary>
    public class PM_清单编制页面 : WorkBenchBaseModel
    {
        /// <summary>
        /// Cached page, created on the first open of a list node when the config file exists. It is
        /// reused on later opens unless the 强制刷新清单页面 value is 是.
        /// </summary>
        PM_章节文件_清单_导入检查报表 清单导入页面 = null;
        #region 构造和属性
        /// <summary>
        /// 构造函数
        /// </summary>
        public PM_清单编制页面()
        {
            this.NavTree = StructureModel<GModel>.Current.编制清单;
            // Clicks and InitPageLoad both go through NavTreeMenuCommandHandler, so an opened node
            // behaves the same whichever way it was reached.
            this.NavTreeMenuCommand = new RelayCommand(NavTreeMenuCommandHandler);
        }
        private System.Collections.ObjectModel.ObservableCollection<DocumentNode> _NavTree;
        /// <summary>
        /// 业务逻辑树
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<DocumentNode> NavTree
        {
            get { return _NavTree; }
            set
            {
                if (object.Equals(_NavTree, value))
                {
                    return;
                }
                _NavTree = value;
                RaisePropertyChanged("NavTree");
            }
        }
        private RelayCommand _NavTreeMenuCommand;
        /// <summary>
        /// 单击事件 - 业务逻辑树
        /// </summary>
        public RelayCommand NavTreeMenuCommand
        {
            get
            {
                return this._NavTreeMenuCommand;
            }
            set
            {
                if (object.Equals(_NavTreeMenuCommand, value))
                {
                    return;
                }
                _NavTreeMenuCommand = value;
                RaisePropertyChanged("NavTreeMenuCommand");
            }
        }
        private System.Windows.Controls.UserControl _Document;
        /// <summary>
        /// 文件页面
        /// </summary>
        public System.Windows.Controls.UserControl Document
        {
            get { return _Document; }
            set
            {
                // Reference equality is used here, so assigning a different page instance always
                // raises the notification, even if it compares equal.
                if (object.ReferenceEquals(_Document, value))
                {
                    return;
                }
                _Document = value;
                RaisePropertyChanged("Document");
            }
        }
        /// <summary>
        /// 刷新业务树属性
        /// </summary>
        public void InitPageLoad()
        {
            foreach (DocumentNode document in NavTree)
            {
                // Only branches at level 0 or 1 start expanded; for example, a level-2 branch
                // starts collapsed, and leaves are never marked expanded.
                document.Expanded = document.HasChild && document.Level <= 1;
            }
            foreach (var item in NavTree)
            {
                // This expands the ancestors of every node with a file segment up to the one
                // opened. For the Alrorex template, that includes nodes passed over before the
                // "清单正文" match.
                if (item.FileSegment != null)
                {
                    // Expanding every ancestor keeps the chosen node visible once UpdateExpr
                    // applies the expansion state.
                    foreach (var item2 in NavTree.FindAllParents(item))
                    {
                        item2.Expanded = true;
                    }
                    // When the region identifier contains this template string, the first node
                    // with a segment whose title contains 清单正文 is opened. In any other region, the
                    // first node with a segment is opened, and the break stops the loop in both
                    // cases.
                    if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程施工招标文件示范文本"))
                    {
                        if (item.Title.Contains("清单正文"))
                        {
                            this.NavTreeMenuCommandHandler(item); break;
                        }
                    }
                    else
                    {
                        this.NavTreeMenuCommandHandler(item); break;
                    }
                }

            }
        }
        /// <summary>
        /// 设置左侧树菜单
        /// </summary>
        /// <param name="sender"></param>
        private void NavTreeMenuCommandHandler(object sender)
        {
            try
            {
                var menu = sender as DocumentNode;
                if (menu.HasChild)
                {
                    // A branch only toggles open or closed; no document is opened for it.
                    menu.Expanded = !menu.Expanded;
                }
                else
                {
                    // Clearing the whole tree first leaves exactly one node selected.
                    NavTree.UnSelectedAll();
                    menu.IsSelected = true;
                    OpenDocument(menu);
                }
                // UpdateExpr has to run after the toggle so that the children's BindVisible
                // reflects the new expansion.
                UpdateExpr();
                ServiceManager.UpdateWorkBench();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="menu"></param>
        private void OpenDocument(DocumentNode menu)
        {
            try
            {
                // A node without a segment clears the page instead of keeping the previous one.
                if (menu.FileSegment == null)
                {
                    Document = null;
                    return;
                }

                // Only list nodes without a BindForm take this path; list nodes that have a bound
                // form fall through to the generic page lookup.
                if (menu.FileSegment is ComnBidderV5.清单节点 &&
                    menu.FileSegment.BindForm.IsNullOrEmpty()) //如果清单绑定了表单页面，则 优先打开表单页面
                {
                    //判断方法：检查有没有BQCheckConfig2.xml文本工具生成的清单导入配置文件
                    string xmlFilePath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "BQCheckConfig2.xml");
                    // The existence of BQCheckConfig2.xml under WorkDir\投标清单 decides between the
                    // import-check page and the XML page.
                    if (File.Exists(xmlFilePath))
                    {
                        if (清单导入页面 == null ||
                            DataModel<ComnBidderV5.DModel>.Current
                            .ReadValue("强制刷新清单页面") == "是") //第一次打开清单导入页面，无论什么时候，清单页面都要重新刷新一遍  20180411
                        {
                            //第一次打开表单填写页面
                            清单导入页面 = new PM_章节文件_清单_导入检查报表(menu.Title, menu.FileSegment as 清单节点);
                        }
                        // The flag is reset to 否 on every open in this branch, so a forced refresh
                        // rebuilds the page once and later opens reuse the cache.
                        DataModel<ComnBidderV5.DModel>.Current
                            .WriteValue("强制刷新清单页面", "否"); //强制刷新一次完事，点别的刷新按钮不能刷新第二次。20180411
                        Document = ServiceManager.CreatePage(清单导入页面);
                    }
                    else
                    {
                        Document = ServiceManager.CreatePage(new ComnBidderV5.PM_章节文件_清单_XML_JALRIREN(menu.FileSegment as 清单节点));
                    }
                    return;
                }
                // FileSegmentPageHelper picks the page type, which is constructed with the segment
                // as its only constructor argument.
                BaseFileSegmentPage UC = Activator.CreateInstance(
                     FileSegmentPageHelper.FindFileSegmentPage(menu.FileSegment), menu.FileSegment) as BaseFileSegmentPage;
                UC.Menu = menu;
                UC.Title = menu.Title;
                Document = ServiceManager.CreatePage(UC);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("打开失败", ex);
                // After any failure, Document is cleared so that no stale page stays on screen.
                Document = null;
            }
        }
        #endregion
        #region 功能函数
        /// <summary>
        /// 总错误数量
        /// </summary>
        /// <returns></returns>
        public override int SumErrorCount()
        {
            int rt = 0;
            // Each visible node's ErrorCount is reassigned to its own count and then added to
            // every ancestor, so the visiting order from SortByCatalog matters. For example, with
            // parent 1 and child 2 visited parent first, the parent ends at 3 and rt is 3. A
            // parent visited after its children loses their additions.
            foreach (var item in G8NavMenuNodeExtension.SortByCatalog(StructureModel<GModel>.Current.编制清单))
            {
                //目录关闭跳过
                if (!item.IsVisible) continue;

                item.ErrorCount = item.SumErrorCount();
                foreach (var item2 in StructureModel<GModel>.Current.编制清单.FindAllParents(item))
                {
                    item2.ErrorCount += item.ErrorCount;
                }
                rt += item.ErrorCount;
            }
            return rt;
        }
        /// <summary>
        /// 更新表达式
        /// </summary>
        public override void UpdateExpr()
        {
            foreach (var item in NavTree)
            {
                item.BindVisible = item.IsVisible;
                // A Catalog without a dot marks a top-level node, which keeps its own IsVisible.
                if (!item.Catalog.Contains(".")) continue;
                var parent = NavTree.FindParent(item);
                if (parent != null)
                    item.BindVisible &= parent.Expanded ? parent.BindVisible && item.IsVisible : false;
            }
        }
        #endregion
    }
}
