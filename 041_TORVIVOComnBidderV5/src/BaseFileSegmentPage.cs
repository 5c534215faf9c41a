/*
 * Maps each kind of document node to the page-model type that displays it. A shared static
 * dictionary, keyed by a node's type name or by a page class name, is filled with fixed
 * node-to-page entries and then with every public concrete BaseFileSegmentPage subclass found by
 * scanning two assemblies. FindFileSegmentPage fills the dictionary on first use, then resolves a
 * node's key to a page type. Because that fill runs only while the dictionary is empty, a Rigest
 * call made before the first lookup stops FindFileSegmentPage from ever running Init.
 */
using System;
using System.Collections.Generic;
using TORVIVO.Framework;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Security.Policy;
using System.Security.Cryptography;
using System.Windows.Threading;
using TORVIVO.ComnBQItemToPDF;
using System.Web.UI.WebControls;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting.Activation;
using System.Windows;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// Abstract base for the pages opened per node; Title and Menu raise a change notification only
    /// when the value really changes, Title by ordinal string comparison and Menu by Equals.
    /// </summary>
    public abstract class BaseFileSegmentPage : WpfPageModel
    {
        #region 页面基础对象

        /// <summary>
        /// 页面标题
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public virtual string Title { get => title; set { if (string.Equals(title, value, StringComparison.Ordinal)) return; title = value; RaisePropertyChanged(nameof(Title)); } }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        string title;

        /// <summary>
        /// 章节菜单
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public virtual DocumentNode Menu { get => menu; set { if (Equals(menu, value)) return; menu = value; RaisePropertyChanged(nameof(Menu)); } }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        DocumentNode menu;

        #endregion
    }

    public static class FileSegmentPageHelper
    {
        /// <summary>
        /// Shared by Init, Rigest and FindFileSegmentPage; its keys are either node type names such
        /// as "PDF节点" or page class names found by the assembly scan.
        /// </summary>
        private static Dictionary<string, Type> segmentpages = new Dictionary<string, Type>();
        /// <summary>
        /// Fixed node entries go in first, then the two assembly scans add each page class under
        /// its own name, so a BindForm value naming a page class can be resolved.
        /// </summary>
        public static void Init()
        {
            segmentpages.AddOrUpdate(typeof(PDF节点).Name, typeof(PM_章节文件_PDF));
            segmentpages.AddOrUpdate(typeof(HTML节点).Name, typeof(PM_章节文件_HTML_JALRIREN));
            segmentpages.AddOrUpdate(typeof(清单节点).Name, typeof(PM_章节文件_清单_XML_JALRIREN));
            segmentpages.AddOrUpdate(typeof(技术标节点).Name, typeof(PM_章节文件_PDF));
            segmentpages.AddOrUpdate(typeof(其他材料节点).Name, typeof(PM_章节文件_PDF));
            segmentpages.AddOrUpdate(typeof(其他材料节点).Name, typeof(PM_章节文件_PDF));
            segmentpages.AddOrUpdate(typeof(清单封面节点).Name, typeof(PM_章节文件_清单封面));
            //自动加载本程序集的页面
            LoadFileSegmentPageFromAssembly(System.Reflection.Assembly.GetExecutingAssembly());

            //自动加载自定义模块程序集的页面
            LoadFileSegmentPageFromAssembly(ServiceManager.RModule.GetType().Assembly);
        }

        /// <summary>
        /// 注册文件分段页面
        /// </summary>
        /// <param name="keyname"></param>
        /// <param name="t"></param>
        public static void Rigest(string keyname, Type t)
        {
            // Only BaseFileSegmentPage types may be stored, so every type FindFileSegmentPage
            // returns is a page model.
            if (!typeof(BaseFileSegmentPage).IsAssignableFrom(t)) throw new Exception("需注册BaseFileSegmentPage类型");
            segmentpages.AddOrUpdate(keyname, t);
        }

        /// <summary>
        /// 根据节点类型，查找对应的功能页面
        /// </summary>
        /// <param name="segment">文件节点</param>
        /// <returns></returns>
        public static Type FindFileSegmentPage(G7节点 segment)
        {
            // Lazy fill: the first lookup runs Init when nothing has been registered yet.
            if (!(segmentpages.Count > 0)) Init();
            // A non-empty BindForm overrides the node's type name. For example, an HTML节点 with no
            // BindForm opens PM_章节文件_HTML_JALRIREN, while a node whose BindForm is "PM_章节文件_PDF"
            // matches the key added by the assembly scan.
            string keyname = string.IsNullOrEmpty(segment.BindForm) ? segment.GetType().Name : segment.BindForm;
            // An unknown key, from either a node type with no entry or an unrecognised BindForm,
            // ends the lookup with an exception that names the key.
            if (!segmentpages.ContainsKey(keyname)) throw new Exception(string.Format("未能识别节点的功能页面[{0}]", keyname));
            return segmentpages[keyname];
        }

        /// <summary>
        /// 从程序集加载文件分段页面
        /// </summary>
        /// <param name="asm"></param>
        private static void LoadFileSegmentPageFromAssembly(System.Reflection.Assembly asm)
        {
            // GetExportedTypes returns only the types visible outside the assembly, so internal
            // page classes are never registered.
            foreach (Type t in asm.GetExportedTypes())
            {
                // Abstract and non-public types are skipped because a page must be instantiable
                // from the registered type.
                if (t == null || !t.IsClass || !t.IsPublic || t.IsAbstract) continue;
                if (!typeof(BaseFileSegmentPage).IsAssignableFrom(t)) continue;
                segmentpages.AddOrUpdate(t.Name, t);
            }
        }

    }

}
