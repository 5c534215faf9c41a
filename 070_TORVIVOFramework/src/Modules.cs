using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace TORVIVO.Framework
{
    /// <summary>
    /// Base of the region modules (one DLL per trading platform): the framework loads the DLL named by the region's
    /// 模块 and creates its one exported concrete subclass (ServiceManager.RModule).
    /// </summary>
    public abstract class GRegionModuleBase
    {
        /// <summary>The region this module was loaded for.</summary>
        public GRegion Region { get; internal set; }

        /// <summary>Version of the module (its assembly version).</summary>
        public abstract string Version { get; }
    }

    /// <summary>Bidder region module (class ModuleBidder): builds the bid project of its region.</summary>
    public abstract class GTBSolutionBase : GRegionModuleBase
    {
        /// <summary>Creates the solution's data models (GCache.Init...) from the work folder.</summary>
        public abstract void CreateModel();

        /// <summary>Fills a new solution from the tender file, the bidder and an optional earlier project file.</summary>
        public abstract void SyncDatasFrom(string zbfile, string bidder, string hisfile);

        /// <summary>Reports the opened project's information (telemetry).</summary>
        public abstract void LoadDaldarenData();

        /// <summary>Imports a clarification (答疑) file into the open solution.</summary>
        public abstract void ImportAndUpdateDY(string file);

        /// <summary>Fills the workbench with the module's flows and tools.</summary>
        public abstract void InitWorkBench();
    }

    /// <summary>Viewer region module (class ModuleViewer): shows one file of its region.</summary>
    public abstract class GEBViewerBase : GRegionModuleBase
    {
        /// <summary>Fills the workbench to show <paramref name="filepath"/> of kind <paramref name="sort"/>.</summary>
        public abstract void InitWorkBench(string filepath, FileSort sort);
    }

    public static partial class ServiceManager
    {
        /// <summary>The kind of program that called Init (stand-alone bidder, bidder inside GBA, viewer).</summary>
        internal static ESolutionSort SolutionSort { get; private set; }

        /// <summary>Every region found in the add-in files, by 专业标识.</summary>
        public static Dictionary<string, GRegion> DicRegions { get; } = new Dictionary<string, GRegion>();

        /// <summary>The current region.</summary>
        public static GRegion Region { get; set; }

        /// <summary>The current region module (a GTBSolutionBase in the bidder, a GEBViewerBase in the viewer).</summary>
        public static GRegionModuleBase RModule { get; private set; }

        /// <summary>
        /// Reads the region add-ins: ModulesRoot (&lt;ExesRoot&gt;\modules)\&lt;version&gt;\*.json in ascending version order (folders whose
        /// name is not a version are skipped), then modules\AddIns\*.json; a later file of the same 专业标识 replaces an
        /// earlier one, so the newest version wins. A file that cannot be read is logged and skipped.
        /// </summary>
        public static void Init(ESolutionSort sort)
        {
            SolutionSort = sort;
            DicRegions.Clear();
            var modules = ModulesRoot;
            if (!Directory.Exists(modules)) return;

            var dirs = new SortedDictionary<Version, string>();
            foreach (var dir in Directory.GetDirectories(modules, "8.*", SearchOption.TopDirectoryOnly))
            {
                Version v;
                if (Version.TryParse(Path.GetFileName(dir), out v) && !dirs.ContainsKey(v)) dirs.Add(v, dir);
            }
            var folders = dirs.Select(p => new KeyValuePair<string, string>(p.Key.ToString(), p.Value)).ToList();
            var addins = Path.Combine(modules, "AddIns");
            if (Directory.Exists(addins)) folders.Add(new KeyValuePair<string, string>(null, addins));

            foreach (var folder in folders)
            {
                foreach (var file in Directory.GetFiles(folder.Value, "*.json", SearchOption.TopDirectoryOnly).OrderBy(p => p, StringComparer.OrdinalIgnoreCase))
                {
                    try
                    {
                        var addin = JsonHelper.DeserializeObject<GRegionAddIn>(File.ReadAllText(file, Encoding.UTF8));
                        if (addin == null || string.IsNullOrEmpty(addin.专业标识))
                            throw new Exception(string.Format("加载插件异常.专业标识错[{0}]", Path.GetFileName(file)));
                        var region = ToRegion(addin, folder.Value, folder.Key ?? (DicRegions.ContainsKey(addin.专业标识) ? DicRegions[addin.专业标识].当前版本 : null));
                        // Each program keeps to the regions of its kind: the viewer's modules open files, the bidder's make projects.
                        if (ModuleType(region.模块, sort == ESolutionSort.GDP ? typeof(GEBViewerBase) : typeof(GTBSolutionBase)) == null) continue;
                        DicRegions[addin.专业标识] = region;
                    }
                    catch (Exception ex)
                    {
                        LogError(string.Format("加载地区插件[{0}]失败", file), ex);
                    }
                }
            }
        }

        /// <summary>The loaded form of an add-in: module paths made absolute (the add-in's folder, else the program folder).</summary>
        static GRegion ToRegion(GRegionAddIn addin, string folder, string version)
        {
            var info = addin.地区信息 ?? new GRegionInfo();
            var mods = addin.地区模块 ?? new GRegionModules();
            return new GRegion
            {
                专业标识 = addin.专业标识,
                地区 = info.地区 ?? new GRegionName(),
                行业 = info.行业 ?? new GRegionName(),
                专业 = info.专业 ?? new GRegionName(),
                扩展名 = addin.扩展名 ?? new RegionExtensions(),
                模块 = ModulePath(mods.模块, folder),
                范本模块 = ModulePath(mods.范本模块, folder),
                加解密 = ModulePath(mods.加解密, folder),
                签章 = ModulePath(mods.签章, folder),
                // The template folder is <ExesRoot>\template\<范本>; the parts take the folder name with
                // Path.GetFileNameWithoutExtension, so the name carries the package extension.
                范本 = string.IsNullOrEmpty(mods.范本) ? mods.范本 : Path.Combine(ExesRoot, "template", mods.范本 + ".zip"),
                交易平台地址 = addin.交易平台地址,
                企业库地址 = addin.企业库地址,
                电子保函地址 = addin.电子保函地址,
                导入文件大小限制 = addin.导入文件大小限制,
                复用标识集 = addin.复用标识集 ?? new List<string>(),
                当前版本 = version,
            };
        }

        static string ModulePath(string name, string folder)
        {
            if (string.IsNullOrEmpty(name) || Path.IsPathRooted(name)) return name;
            var path = Path.Combine(folder, name);
            return File.Exists(path) ? path : Path.Combine(ExesRoot, name);
        }

        /// <summary>
        /// Makes <paramref name="region"/> the current region and creates its module: the one exported concrete
        /// GEBViewerBase (viewer) or GTBSolutionBase (bidder) of the DLL named by 模块.
        /// </summary>
        public static GRegionModuleBase LoadModule(GRegion region)
        {
            if (region == null) throw new ArgumentNullException(nameof(region));
            if (string.IsNullOrEmpty(region.模块) || !File.Exists(region.模块))
                throw new FileNotFoundException(string.Format("地区[{0}]的模块文件[{1}]不存在", region.专业标识, region.模块));
            var baseType = SolutionSort == ESolutionSort.GDP ? typeof(GEBViewerBase) : typeof(GTBSolutionBase);
            var type = ModuleType(region.模块, baseType);
            if (type == null)
                throw new Exception(string.Format("模块[{0}]中没有{1}", Path.GetFileName(region.模块), baseType.Name));
            var module = (GRegionModuleBase)Activator.CreateInstance(type);
            module.Region = region;
            Region = region;
            RModule = module;
            return module;
        }

        /// <summary>The exported concrete <paramref name="baseType"/> of the module DLL, or null (also when the file is missing).</summary>
        static Type ModuleType(string module, Type baseType)
        {
            if (string.IsNullOrEmpty(module) || !File.Exists(module)) return null;
            Type[] types;
            try { types = Assembly.LoadFrom(module).GetExportedTypes(); }
            // Mono has no WPF: a module that also holds a WPF view lists only the types it can load.
            catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null && t.IsPublic).ToArray(); }
            return types.FirstOrDefault(t => t.IsClass && !t.IsAbstract && baseType.IsAssignableFrom(t));
        }

        /// <summary>
        /// Viewer: finds the region whose 扩展名 names the file's extension (case-insensitive), tells its kind in
        /// <paramref name="sort"/>, loads that region's module and lists the file among the recent ones; the caller
        /// clears the workbench and calls InitWorkBench(file, sort).
        /// </summary>
        public static GEBViewerBase LoadViewerModule(string file, out FileSort sort)
        {
            if (!File.Exists(file)) throw new FileNotFoundException("很抱歉，找不到您的文件。该项目可能已移动、重命名或删除。", file);
            var ext = Path.GetExtension(file);
            foreach (var region in DicRegions.Values)
            {
                var exts = region.扩展名;
                if (exts == null) continue;
                if (SameExt(ext, exts.招标文件)) sort = FileSort.招标文件;
                else if (SameExt(ext, exts.投标文件)) sort = FileSort.投标文件;
                else if (SameExt(ext, exts.答疑文件)) sort = FileSort.答疑文件;
                else if (SameExt(ext, exts.控制价文件)) sort = FileSort.控制价文件;
                else if (SameExt(ext, exts.未加密投标文件)) sort = FileSort.未加密投标文件;
                else continue;
                var module = LoadModule(region) as GEBViewerBase;
                if (module == null) throw new Exception(string.Format("地区[{0}]的模块不是查看模块", region.专业标识));
                RecentlyLogHelper.Viewer.Add(file);
                return module;
            }
            throw new Exception(string.Format("无法识别的文件类型[{0}]，没有地区模块能打开它", ext));
        }

        static bool SameExt(string ext, string regionExt)
        {
            return !string.IsNullOrEmpty(regionExt) && string.Equals(ext, regionExt.StartsWith(".") ? regionExt : "." + regionExt, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Adds "*&lt;ext&gt;" to a file-dialog pattern ("*.A;*.B"), skipping empty and repeated extensions.</summary>
        public static void JoinExts(ref string filter, string ext)
        {
            if (string.IsNullOrWhiteSpace(ext)) return;
            var item = "*" + (ext.StartsWith(".") ? ext : "." + ext);
            var items = (filter ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (items.Contains(item, StringComparer.OrdinalIgnoreCase)) return;
            filter = items.Length == 0 ? item : filter + ";" + item;
        }
    }
}
