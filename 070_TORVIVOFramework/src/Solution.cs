using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace TORVIVO.Framework
{
    // The solution (bid project) file *.GTB8 is the work folder zipped under the one root folder "工程文件"
    // (Data.json, Structure.xml, 用户文件, 输出文件 ... as the modules write them); the archive comment carries the
    // Project header (ZipHelper.WriteComment / ReadCommentBytes). An opened solution is unpacked to
    // <AppRoot>\datas\slns\<Project.GUID>\工程文件, its work folder, and packed back by SaveSln.

    /// <summary>The header of a solution file.</summary>
    public class Project
    {
        public string GUID { get; set; }
        /// <summary>Region (add-in) the project was made for.</summary>
        public string 专业标识 { get; set; }
        /// <summary>Module version that created the project.</summary>
        public string CreateVers { get; set; }
        /// <summary>Module version that last saved the project.</summary>
        public string UpdateVers { get; set; }
    }

    /// <summary>An open solution.</summary>
    public class Solution
    {
        /// <summary>The root folder name inside a solution file.</summary>
        public const string RootFolder = "工程文件";

        /// <summary>Full path of the .GTB8 file.</summary>
        public string FullName { get; internal set; }

        /// <summary>The folder the solution is unpacked to and worked on.</summary>
        public string WorkDir { get; internal set; }

        public Project Project { get; internal set; }

        /// <summary>Writes the data models to the work folder.</summary>
        public void SaveData()
        {
            GCache.Save();
        }
    }

    /// <summary>Creates, opens and saves solutions (ServiceManager.SlnService).</summary>
    public class SolutionService
    {
        readonly object _saveLock = new object();

        /// <summary>The open solution; null when none is open.</summary>
        public Solution CurrentSln { get; private set; }

        /// <summary>
        /// Creates the solution <paramref name="fullName"/> of <paramref name="region"/>: starts the work folder from the
        /// region's template (the folder &lt;ExesRoot&gt;\template\&lt;范本&gt;), loads the region's module, creates its
        /// models, fills them from the tender file (and an earlier project file) and saves the file.
        /// </summary>
        public Solution NewSln(string fullName, GRegion region, string zbfile, string bidder, string hisfile)
        {
            var project = new Project { GUID = Guid.NewGuid().ToString("N"), 专业标识 = region.专业标识 };
            var sln = Begin(fullName, project);
            var template = string.IsNullOrEmpty(region.范本) ? null : Path.Combine(Path.GetDirectoryName(region.范本), Path.GetFileNameWithoutExtension(region.范本));
            if (Directory.Exists(template)) GFileHelper.DirectoryCopy(template, sln.WorkDir);
            var module = Module(region);
            project.CreateVers = project.UpdateVers = module.Version;
            module.CreateModel();
            module.SyncDatasFrom(zbfile, bidder, hisfile);
            SaveSln();
            RecentlyLogHelper.Solution.Add(fullName);
            return sln;
        }

        /// <summary>
        /// Opens the solution file: reads its Project header, takes its region, unpacks it to the work folder, loads the
        /// region's module and lets it create the models (the workbench is filled by the caller).
        /// </summary>
        public Solution OpenSln(string fullName)
        {
            if (!File.Exists(fullName)) throw new FileNotFoundException(string.Format("工程文件[{0}]不存在", fullName), fullName);
            Project project;
            try
            {
                project = ZipHelper.ReadCommentBytes(fullName) as Project;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("无法识别的工程文件[{0}]", Path.GetFileName(fullName)), ex);
            }
            if (project == null || string.IsNullOrEmpty(project.GUID))
                throw new Exception(string.Format("无法识别的工程文件[{0}]", Path.GetFileName(fullName)));
            GRegion region;
            if (string.IsNullOrEmpty(project.专业标识) || !ServiceManager.DicRegions.TryGetValue(project.专业标识, out region))
                throw new Exception(string.Format("缺少工程文件所属地区[{0}]的模块，请安装后再打开", project.专业标识));

            var sln = Begin(fullName, project);
            ZipHelper.UnZipFile(fullName, Path.GetDirectoryName(sln.WorkDir));
            Directory.CreateDirectory(sln.WorkDir);
            var module = Module(region);
            module.CreateModel();
            module.LoadDaldarenData();
            RecentlyLogHelper.Solution.Add(fullName);
            return sln;
        }

        /// <summary>Saves the data models and packs the work folder into the solution file (replaced only when complete).</summary>
        public void SaveSln()
        {
            lock (_saveLock)
            {
                var sln = CurrentSln;
                if (sln == null) throw new InvalidOperationException("没有打开的工程，无法保存");
                sln.SaveData();
                if (ServiceManager.RModule != null) sln.Project.UpdateVers = ServiceManager.RModule.Version;

                var dir = Path.GetDirectoryName(Path.GetFullPath(sln.FullName));
                Directory.CreateDirectory(dir);
                var temp = sln.FullName + ".saving";
                using (var zos = new ZipOutputStream(new FileStream(temp, FileMode.Create, FileAccess.Write)))
                {
                    zos.SetLevel(6);
                    AddFolder(zos, sln.WorkDir, Solution.RootFolder);
                }
                ZipHelper.WriteComment(temp, sln.Project);
                if (File.Exists(sln.FullName)) File.Delete(sln.FullName);
                File.Move(temp, sln.FullName);
            }
        }

        static void AddFolder(ZipOutputStream zos, string dir, string entryDir)
        {
            zos.PutNextEntry(new ZipEntry(entryDir + "/") { IsUnicodeText = true });
            zos.CloseEntry();
            foreach (var file in Directory.GetFiles(dir))
            {
                zos.PutNextEntry(new ZipEntry(entryDir + "/" + Path.GetFileName(file)) { DateTime = File.GetLastWriteTime(file), IsUnicodeText = true });
                using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) fs.CopyTo(zos);
                zos.CloseEntry();
            }
            foreach (var sub in Directory.GetDirectories(dir))
                AddFolder(zos, sub, entryDir + "/" + Path.GetFileName(sub));
        }

        /// <summary>Makes a fresh work folder for <paramref name="project"/> and the current solution of it.</summary>
        Solution Begin(string fullName, Project project)
        {
            var root = Path.Combine(ServiceManager.AppRoot, "datas", "slns", project.GUID);
            if (Directory.Exists(root)) Directory.Delete(root, true);
            var sln = new Solution { FullName = Path.GetFullPath(fullName), Project = project, WorkDir = Path.Combine(root, Solution.RootFolder) };
            Directory.CreateDirectory(sln.WorkDir);
            CurrentSln = sln;
            GCache.WorkDir = sln.WorkDir;
            return sln;
        }

        static GTBSolutionBase Module(GRegion region)
        {
            var module = ServiceManager.LoadModule(region) as GTBSolutionBase;
            if (module == null) throw new Exception(string.Format("地区[{0}]的模块不是投标模块", region.专业标识));
            return module;
        }
    }

    public static partial class ServiceManager
    {
        /// <summary>The solution service.</summary>
        public static SolutionService SlnService { get; } = new SolutionService();
    }
}
