/*
 * View model for a work bench page that shows a navigation tree of document nodes from
 * StructureModel<GModel>.Current.编制清单 beside the page for the chosen node. Clicking a node with
 * children expands or collapses it. Clicking a leaf selects it and builds its page through
 * OpenDocument. After each click, UpdateExpr recomputes which nodes are shown and the work bench
 * is refreshed. InitPageLoad sets the starting expansion and opens the first node that has a
 * FileSegment. SumErrorCount adds node error counts up to their ancestors and returns a total.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Controls;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    public class PM_清单编制页面 : WorkBenchBaseModel
    {
        /// <summary>
        /// 导航菜单
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        System.Collections.ObjectModel.ObservableCollection<DocumentNode> _NavTree;
        public System.Collections.ObjectModel.ObservableCollection<DocumentNode> NavTree
        {
            get { return _NavTree; }
            set
            {
                if (Equals(_NavTree, value)) return;
                _NavTree = value;
                RaisePropertyChanged(() => NavTree);
            }
        }

        /// <summary>
        /// 导航菜单事件
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        RelayCommand _NavTreeMenuCommand;
        public RelayCommand NavTreeMenuCommand
        {
            get { return _NavTreeMenuCommand; }
            set
            {
                if (Equals(_NavTreeMenuCommand, value)) return;
                _NavTreeMenuCommand = value;
                RaisePropertyChanged(() => NavTreeMenuCommand);
            }
        }

        /// <summary>
        /// 文档容器
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        UserControl _Document;
        public UserControl Document
        {
            get { return _Document; }
            set
            {
                // Compares by identity, so setting the same control instance again raises no
                // change notification.
                if (ReferenceEquals(_Document, value)) return;
                _Document = value;
                RaisePropertyChanged(() => Document);
            }
        }

        /// <summary>
        /// Cached import page, reused on later clicks until it is null or the forced refresh flag
        /// asks for a rebuild.
        /// </summary>
        PM_章节文件_清单_导入检查报表 清单导入页面 = null;

        public PM_清单编制页面()
        {
            NavTree = StructureModel<GModel>.Current.编制清单;
            NavTreeMenuCommand = new RelayCommand(NavTreeMenuCommandHandler);
        }

        public void InitPageLoad()
        {
            //默认展开一级菜单
            foreach (var document in NavTree)
            {
                // Only nodes with children at level 1 or lower start expanded. A level 2 node with
                // children stays collapsed, and a leaf is always set to false.
                document.Expanded = document.HasChild && document.Level <= 1;
            }

            //打开上一次访问的文档菜单
            foreach (var document in NavTree)
            {
                if (document.FileSegment == null) continue;
                // Expands every ancestor first, so the opened node stays visible when the handler
                // calls UpdateExpr.
                var ps = NavTree.FindAllParents(document);
                foreach (var p in ps)
                {
                    p.Expanded = true;
                }
                // If this node has children, the handler toggles its expansion instead of opening
                // a page.
                NavTreeMenuCommandHandler(document);
                break;
            }
        }

        void NavTreeMenuCommandHandler(object sender)
        {
            try
            {
                // A sender that is not a DocumentNode gives null here, and the exception that
                // follows is logged by the catch below.
                var menu = sender as DocumentNode;

                //目录层级
                if (menu.HasChild)
                {
                    menu.Expanded = !menu.Expanded;
                }
                //文档层级
                else
                {
                    //选中
                    NavTree.UnSelectedAll();
                    menu.IsSelected = true;
                    //切换文档
                    OpenDocument(menu);
                }
                UpdateExpr();
                ServiceManager.UpdateWorkBench();
            }
            catch (System.Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        void OpenDocument(DocumentNode menu)
        {
            try
            {
                if (menu.FileSegment == null)
                {
                    Document = null; return;
                }
                // List nodes with no BindForm get a different page, chosen by whether the
                // BQCheckConfig2.xml file exists under the solution work dir.
                if (menu.FileSegment is 清单节点 && menu.FileSegment.BindForm.IsNullOrEmpty())
                {
                    var outbidlistv5 = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "BQCheckConfig2.xml");
                    if (System.IO.File.Exists(outbidlistv5))
                    {
                        // The flag is reset to "否" after every open, so a forced refresh rebuilds
                        // the page only once.
                        if (清单导入页面 == null || DataModel<DModel>.Current.ReadValue("强制刷新清单页面") == "是")
                            清单导入页面 = new PM_章节文件_清单_导入检查报表(menu.Title, menu.FileSegment as 清单节点);
                        DataModel<DModel>.Current.WriteValue("强制刷新清单页面", "否");
                        this.Document = ServiceManager.CreatePage(清单导入页面);
                    }
                    else
                        Document = ServiceManager.CreatePage(new PM_章节文件_清单_XML_JALRIREN(menu.FileSegment as 清单节点));
                    return;
                }
                // The page type is looked up from the segment and built with the segment as its
                // only argument. A type that is not a BaseFileSegmentPage gives null, so the next
                // line throws and the catch clears the document.
                var page = System.Activator.CreateInstance(FileSegmentPageHelper.FindFileSegmentPage(menu.FileSegment), menu.FileSegment) as BaseFileSegmentPage;
                page.Menu = menu;
                page.Title = menu.Title;
                Document = ServiceManager.CreatePage(page);
            }
            catch (System.Exception ex)
            {
                ServiceManager.LogAndShow("打开失败", ex);
                Document = null;
            }
        }

        public override int SumErrorCount()
        {
            int sum = 0;
            // Opening a node overwrites its ErrorCount, so a parent must come before its children
            // in this order. Example: parent 1 has 2 errors and child 1.1 has 3. The parent is set
            // to 2, then becomes 5 when the child is added, and the sum is 2 + 3 = 5.
            foreach (var child in (StructureModel<GModel>.Current.编制清单).SortByCatalog())
            {
                if (child.IsVisible == false) continue; //某编制清单节点不存在也不参与错误统计
                var selfCount = child.SumErrorCount();
                //child合计
                child.ErrorCount = selfCount;
                //child父合计
                foreach (var p in (StructureModel<GModel>.Current.编制清单).FindAllParents(child))
                {
                    p.ErrorCount += child.ErrorCount;
                }
                //根合计
                sum += child.ErrorCount;
            }
            return sum;
        }
        public override void UpdateExpr()
        {
            foreach (var child in NavTree)
            {
                child.BindVisible = child.IsVisible;
                // A catalog containing "." marks a nested node. It shows only if its own IsVisible
                // is true and its parent is expanded and shown. This relies on the parent being
                // handled before the child, so a child of a collapsed or hidden node is hidden.
                if (child.Catalog.Contains("."))
                {
                    var parent = NavTree.FindParent<DocumentNode>(child);
                    if (parent != null)
                        child.BindVisible = parent.Expanded ? parent.BindVisible && child.IsVisible : false;
                }
            }
        }
    }
}
