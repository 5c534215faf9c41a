/*
 * Registers Windows file associations under HKEY_LOCAL_MACHINE\SOFTWARE\Classes once, when the
 * service starts. It picks the module folders named "8.*" under "modules" and reads each folder's
 * add-in JSON descriptors, in ascending version order. It then writes a ProgID, icon and open
 * command for the fixed ".GTB8" extension and for every extension an add-in declares. Failures are
 * appended to GSafeService.log in the application directory instead of stopping the service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Web.Script.Serialization;
using System.Text;
using System.Configuration.Install;
using TORVIVO.Framework;

namespace TORVIVO.WSafeService
{
    public class GSafeService : ServiceBase
    {
        /// <summary>
        /// 必须的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public GSafeService()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 启动时触发的事件
        /// </summary>
        protected override void OnStart(string[] args)
        {
            // Runs synchronously inside OnStart, so the service reports as started only after the
            // whole scan and all registry writes finish.
            DoWriteRegistry();
        }

        /// <summary>
        /// 检查指定的文件打开方式
        /// </summary>
        private void CheckAndWriteRegistryKey(string name, string icopath, string command)
        {
            // TrimStart strips every leading dot, so ".GTB8" gives the ProgID "GTB8Files".
            string fileRegistryName = string.Format("{0}Files", name.TrimStart(new char[] { '.' }));
            string path = string.Format(@"SOFTWARE\Classes\{0}", name);
            RegistryKey subKey = Registry.LocalMachine.OpenSubKey(path, true);//该项必须已存在，方可返回可写入的注册表项，否则返回空
            if (subKey == null) subKey = Registry.LocalMachine.CreateSubKey(path);
            // The extension key's default value points at the ProgID, and the keys written below
            // hang under that ProgID.
            subKey.SetValue("", fileRegistryName);//默认项

            // Each of the four ProgID subkeys repeats the open-or-create step, so running again
            // overwrites the existing values.
            path = string.Format(@"SOFTWARE\Classes\{0}\DefaultIcon", fileRegistryName);
            subKey = Registry.LocalMachine.OpenSubKey(path, true);//该项必须已存在，方可返回可写入的注册表项，否则返回空
            if (subKey == null) subKey = Registry.LocalMachine.CreateSubKey(path);
            subKey.SetValue("", icopath);//默认项

            path = string.Format(@"SOFTWARE\Classes\{0}\shell", fileRegistryName);
            subKey = Registry.LocalMachine.OpenSubKey(path, true);//该项必须已存在，方可返回可写入的注册表项，否则返回空
            if (subKey == null) subKey = Registry.LocalMachine.CreateSubKey(path);
            // Setting shell's default value to "Open" makes the Open verb the one used on
            // double-click.
            subKey.SetValue("", "Open");//默认项

            path = string.Format(@"SOFTWARE\Classes\{0}\shell\Open", fileRegistryName);
            subKey = Registry.LocalMachine.OpenSubKey(path, true);//该项必须已存在，方可返回可写入的注册表项，否则返回空
            if (subKey == null) subKey = Registry.LocalMachine.CreateSubKey(path);
            subKey.SetValue("", "使用广联达投标GEB8打开");//默认项

            path = string.Format(@"SOFTWARE\Classes\{0}\shell\Open\Command", fileRegistryName);
            subKey = Registry.LocalMachine.OpenSubKey(path, true);//该项必须已存在，方可返回可写入的注册表项，否则返回空
            if (subKey == null) subKey = Registry.LocalMachine.CreateSubKey(path);
            // command holds "%1", which the shell replaces with the path of the opened file.
            subKey.SetValue("", command);//默认项
        }

        /// <summary>
        /// Needs write access to HKEY_LOCAL_MACHINE, which the service account must have; a denied
        /// write lands in the outer catch and ends the remaining registrations.
        /// </summary>
        private void DoWriteRegistry()
        {
            try
            {
                var appdir = AppDomain.CurrentDomain.BaseDirectory;
                //先找到最新的获取版本号最新的目录，并读取全部的文件
                SortedDictionary<Version, string> dirs = new SortedDictionary<Version, string>();
                // If the modules folder is missing, GetDirectories throws into the outer catch,
                // and nothing is registered, not even ".GTB8".
                foreach (var item in System.IO.Directory.GetDirectories(Path.Combine(appdir, "modules"), "8.*", System.IO.SearchOption.TopDirectoryOnly))
                {
                    try
                    {
                        // A folder whose name does not parse as a Version, such as "8.x", is
                        // logged and skipped. "8.1" and "8.01" both parse to 8.1, so the second
                        // one hits a duplicate key, is logged and is ignored.
                        dirs.Add(new Version(new DirectoryInfo(item).Name), item);
                    }
                    catch (Exception e)
                    {
                        System.IO.File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GSafeService.log"), String.Format("{0}：{1}{2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), e.ToString(), Environment.NewLine));
                    }
                }

                JavaScriptSerializer jss = new JavaScriptSerializer();
                var addins = new Dictionary<string, GRegionAddIn>();
                // SortedDictionary enumerates versions in ascending order, so a descriptor in a
                // higher version folder overwrites a lower one with the same 专业标识.
                foreach (var v in dirs.Keys)
                {
                    foreach (var item in System.IO.Directory.GetFiles(dirs[v], "*.json", System.IO.SearchOption.TopDirectoryOnly))
                    {
                        try
                        {
                            GRegionAddIn temp = jss.Deserialize<GRegionAddIn>(System.IO.File.ReadAllText(item, Encoding.UTF8));
                            // A file that deserializes to null or lacks 专业标识 is logged and
                            // skipped, and the rest of the files still load.
                            if (temp == null) throw new Exception(String.Format("加载插件异常.异常的JSON文件[{0}]", Path.GetFileName(item)));
                            if (String.IsNullOrEmpty(temp.专业标识)) throw new Exception(String.Format("加载插件异常.专业标识错[{0}]", Path.GetFileName(item)));
                            // Within one folder, the last file GetFiles returns wins on a
                            // duplicate 专业标识.
                            if (!addins.ContainsKey(temp.专业标识)) addins.Add(temp.专业标识, temp);
                            else addins[temp.专业标识] = temp;
                        }
                        catch (Exception e)
                        {
                            System.IO.File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GSafeService.log"), String.Format("{0}：{1}{2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), e.ToString(), Environment.NewLine));
                        }
                    }
                }

                #region 写注册表
                // The ".GTB8" association opens files with the "bidder" argument, while every
                // add-in extension below uses "viewer".
                CheckAndWriteRegistryKey(".GTB8", Path.Combine(appdir, "Resource", "工程文件.ico"), String.Format("\"{0}\" \"bidder\" \"%1\"", Path.Combine(appdir, "广联达投标.exe")));
                // Nothing is added to writed in this loop, so two add-ins that declare the same
                // extension both write it, and the last one written sets its icon.
                List<String> writed = new List<string>();
                //打开文件的注册表信息
                foreach (var item in addins)
                {
                    // Add-ins without an 扩展名 block register nothing, and any single extension left
                    // empty is skipped on its own.
                    if (item.Value.扩展名 == null)
                        continue;

                    //答疑文件
                    if (!String.IsNullOrEmpty(item.Value.扩展名.答疑文件) && !writed.Contains(item.Value.扩展名.答疑文件))
                        CheckAndWriteRegistryKey(item.Value.扩展名.答疑文件, Path.Combine(appdir, "Resource", "答疑.ico"), String.Format("\"{0}\" \"viewer\" \"%1\"", Path.Combine(appdir, "广联达投标.exe")));

                    //招标书文件
                    if (!String.IsNullOrEmpty(item.Value.扩展名.招标文件) && !writed.Contains(item.Value.扩展名.招标文件))
                        CheckAndWriteRegistryKey(item.Value.扩展名.招标文件, Path.Combine(appdir, "Resource", "招标书.ico"), String.Format("\"{0}\" \"viewer\" \"%1\"", Path.Combine(appdir, "广联达投标.exe")));

                    //控制价文件
                    if (!String.IsNullOrEmpty(item.Value.扩展名.控制价文件) && !writed.Contains(item.Value.扩展名.控制价文件))
                        CheckAndWriteRegistryKey(item.Value.扩展名.控制价文件, Path.Combine(appdir, "Resource", "控制价.ico"), String.Format("\"{0}\" \"viewer\" \"%1\"", Path.Combine(appdir, "广联达投标.exe")));

                    //投标书文件
                    if (!String.IsNullOrEmpty(item.Value.扩展名.投标文件) && !writed.Contains(item.Value.扩展名.投标文件))
                        CheckAndWriteRegistryKey(item.Value.扩展名.投标文件, Path.Combine(appdir, "Resource", "投标书加密.ico"), String.Format("\"{0}\" \"viewer\" \"%1\"", Path.Combine(appdir, "广联达投标.exe")));

                    //未加密投标书文件
                    if (!String.IsNullOrEmpty(item.Value.扩展名.未加密投标文件) && !writed.Contains(item.Value.扩展名.未加密投标文件))
                        CheckAndWriteRegistryKey(item.Value.扩展名.未加密投标文件, Path.Combine(appdir, "Resource", "投标书.ico"), String.Format("\"{0}\" \"viewer\" \"%1\"", Path.Combine(appdir, "广联达投标.exe")));
                }
                #endregion
            }
            catch (Exception e)
            {
                // Catches failures outside the per-item handlers, such as registry or directory
                // errors, and ends the run after whatever was already written.
                System.IO.File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GSafeService.log"), String.Format("{0}：{1}{2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), e.ToString(), Environment.NewLine));
            }
        }

        /// <summary>
        /// 停止时触发的事件
        /// </summary>
        protected override void OnStop()
        {
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on explicit disposal, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// The service name set here applies only when nothing else assigns ServiceName.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }
        #endregion
    }
}
