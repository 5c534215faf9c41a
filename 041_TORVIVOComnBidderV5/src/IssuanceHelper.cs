using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    public static class IssuanceHelper
    {
        public static void BuildFile(string path, string name)
        {
            // The body runs as a progress-bar task. Any exception inside the try is logged and
            // shown, not rethrown to the caller.
            G7ProgressBarTasker.Start(pbar =>
            {
                try
                {
                    pbar.SetPercent(5, "正在准备生成");
                    // 如果工具版本太低，提示需要升级 
                    if (!PlatformHelper.CheckObsoleteVers(3))
                    {
                        GMessageHelper.ShowWarningInfo("温馨提示：您当前使用的工具版本已失效，可能影响投标，请下载安装最新版本。");
                        System.Diagnostics.Process.Start("https://tools.example/website/#/details?id=DOWNLOAD_PAGE_ID");
                        return;
                    }
                    // Runs on every build. The type table is static, so entries from earlier runs
                    // stay and are overwritten by name.
                    LoadAtoms();
                    // Stored on the shared data model before the loop, so the values are in place
                    // while the atoms execute.
                    DataModel<DModel>.Current.BuildFilePath = path;
                    DataModel<DModel>.Current.BuildFileName = name;
                    // Nodes run in document order, each as a fresh atom. The loop is 1-based and
                    // indexes with i - 1. The first exception skips the remaining nodes and the
                    // page reopen.
                    for (int i = 1; i <= StructureModel<GModel>.Current.标书生成.Count; i++)
                    {
                        var atom = CreateAtom(StructureModel<GModel>.Current.标书生成[i - 1]);
                        atom.pbar = pbar;
                        atom.Execute(StructureModel<GModel>.Current.标书生成[i - 1]);
                    }
                    // Marshalled to the UI thread to reopen the currently selected flow pad.
                    // FirstOrDefault passes null when no pad is selected.
                    GApplication.Invoke(() => ServiceManager.WorkBenchService.OpenPage(ServiceManager.WorkBenchService.FlowPads.FirstOrDefault(p => p.IsSelected)));
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow("生成失败", ex);
                }
            }, "Issuance", false);
        }

        public static void BuildFile_Without_PDFFile(string path, string name)
        {
            G7ProgressBarTasker.Start(pbar =>
            {
                try
                {
                    pbar.SetPercent(5, "正在准备生成");
                    // 如果工具版本太低，提示需要升级 
                    if (!PlatformHelper.CheckObsoleteVers(3))
                    {
                        GMessageHelper.ShowWarningInfo("温馨提示：您当前使用的工具版本已失效，可能影响投标，请下载安装最新版本。");
                        System.Diagnostics.Process.Start("https://tools.example/website/#/details?id=DOWNLOAD_PAGE_ID");
                        return;
                    }
                    LoadAtoms();
                    DataModel<DModel>.Current.BuildFilePath = path;
                    DataModel<DModel>.Current.BuildFileName = name;
                    for (int i = 1; i <= StructureModel<GModel>.Current.标书生成.Count; i++)
                    {
                        var atom = CreateAtom(StructureModel<GModel>.Current.标书生成[i - 1]);
                        atom.pbar = pbar;
                        atom.Execute(StructureModel<GModel>.Current.标书生成[i - 1]);
                    }
                    GApplication.Invoke(() => ServiceManager.WorkBenchService.OpenPage(ServiceManager.WorkBenchService.FlowPads.FirstOrDefault(p => p.IsSelected)));
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow("生成失败", ex);
                }
            }, "Issuance", false);
        }

        public static void Export_PDFFiles(string path, string name)
        {
            G7ProgressBarTasker.Start(pbar =>
            {
                try
                {
                    pbar.SetPercent(5, "正在准备导出PDF文件");

                    // Export skips the version check and does not set BuildFilePath or
                    // BuildFileName. Each atom receives path and name as arguments instead.
                    LoadAtoms();
                    for (int i = 1; i <= StructureModel<GModel>.Current.标书生成.Count; i++)
                    {
                        var atom = CreateAtom(StructureModel<GModel>.Current.标书生成[i - 1]);
                        atom.pbar = pbar;
                        atom.ExportPDFFiles(path, name);
                    }
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow("导出失败", ex);
                }
            }, "Issuance", false);
        }
        /// <summary>
        /// Maps a class's short Name to its Type, which is matched against XML element names. It is
        /// shared by all calls and never cleared.
        /// </summary>
        private static Dictionary<string, Type> dicAtoms= new Dictionary<string, Type>();
        private static IssuanceAtom CreateAtom(XmlNode node)
        {
            // An element name with no registered atom throws. The caller's catch stops the whole
            // run.
            if (!dicAtoms.ContainsKey(node.Name))
                throw new Exception(string.Format("不支持的生成事务[{0}]", node.Name));
            var atom = Activator.CreateInstance(dicAtoms[node.Name]) as IssuanceAtom;
            if (atom == null)
                throw new Exception(string.Format("未能创建生成事务[{0}]", node.Name));
            return atom;
        }



        /// <summary>
        /// The region module assembly loads first. A template module's same-named classes then
        /// replace those entries.
        /// </summary>
        private static void LoadAtoms()
        {
            LoadAtomsFromAssembly(ServiceManager.RModule.GetType().Assembly);
            // The template assembly is skipped when its path is empty, equals the Region.模块 path,
            // or does not exist on disk.
            if (string.IsNullOrEmpty(ServiceManager.Region.范本模块)) return;
            if (ServiceManager.Region.模块 == ServiceManager.Region.范本模块) return;
            if (!System.IO.File.Exists(ServiceManager.Region.范本模块)) return;
            LoadAtomsFromAssembly(Assembly.LoadFile(ServiceManager.Region.范本模块));
        }

        private static void LoadAtomsFromAssembly(Assembly asm)
        {
            var list = asm.GetExportedTypes();
            foreach (var item in list)
            {
                if (item == null
                    || !item.IsClass
                    || !item.IsPublic
                    || item.IsAbstract) continue;
                // Keyed by Name, not FullName, so two atom classes with the same name in different
                // namespaces collide and the last one loaded wins.
                if (typeof(IssuanceAtom).IsAssignableFrom(item))
                    dicAtoms.AddOrUpdate(item.Name, item);
            }
        }

    }
}
