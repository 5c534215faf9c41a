using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace TORVIVO.Bidder.VeltaBex
{
    /// <summary>
    /// The company-library service of the water-conservancy credit system: downloads the CA holder's company
    /// (TorleTo_BRIRALINInfo, each section a JSON text that TorleTo_BRIRALINUtilHelper parses), the selected persons'
    /// achievements and certificates (IGebCache) and the certificate attachments, and keeps the company in
    /// G7BRIRALIN.企业 and in the local cache localdb\md5(CA name).db.
    /// The service is reached at the region's 企业库地址 (add-in setting):
    ///   GET {企业库地址}/GetAllQyInfo?orgcode=&amp;caname=                      → TorleTo_BRIRALINInfo (JSON)
    ///   GET {企业库地址}/GetUserPersonExperCacheForBS?orgcode=&amp;param=         → person achievements (JSON list)
    ///   GET {企业库地址}/GetUserPersonQuaInfoCacheForBS?orgcode=&amp;pname=&amp;param= → person certificates (JSON list)
    ///   GET {企业库地址}/DownloadAttachment?guid=                                → the attachment file
    /// </summary>
    public class TorleTo_BRIRALINWebServiceHelper : IQYKDownload, IGebCache
    {
        string ServerURL { get; set; }
        string CAName { get; set; }
        string OrganizationCode { get; set; }

        public TorleTo_BRIRALINWebServiceHelper()
        {
            ServerURL = (ServiceManager.Region?.企业库地址 ?? "").TrimEnd('/');
        }

        /// <summary>Downloads the CA holder's company, caches it and puts it into G7BRIRALIN.企业.</summary>
        public void DownloadData()
        {
            CAName = GIssuance.Security.Service.GetCAName();
            if (string.IsNullOrEmpty(CAName)) throw new Exception("未能读取CA锁，请先插入锁并安装正确驱动程序后，再获取企业信息！");
            OrganizationCode = GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetOrganizationCode();

            string json = Fetch(ServerURL, "GetAllQyInfo", "orgcode", OrganizationCode, "caname", CAName);
            if (string.IsNullOrWhiteSpace(json)) throw new Exception("企业信息同步失败，企业库未返回数据！");
            string writePath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", $"{OrganizationCode}.json");
            GFileHelper.DirectoryCreate(Path.GetDirectoryName(writePath));
            File.WriteAllText(writePath, json, Encoding.UTF8);
            GFileHelper.FileCopy(writePath, Path.Combine(ServiceManager.AppRoot, "localdb", $"{SecurityHelper.MD5StringHash(CAName)}.db"));
            LoadData(json, CAName, Path.GetFileName(writePath));
        }

        /// <summary>Puts the company cached in <paramref name="dbPath"/> into G7BRIRALIN.企业.</summary>
        public void LoadLocalData(string dbPath, string caName)
        {
            CAName = caName;
            LoadData(File.ReadAllText(dbPath, Encoding.UTF8), caName, Path.GetFileName(dbPath));
        }

        /// <summary>
        /// Parses the company; an entry of the same company name takes over its selections and is replaced in place.
        /// The persons' selection changes load their details (RY_PropertyChangedEventHandler).
        /// </summary>
        private void LoadData(string json, string caName, string file)
        {
            var util = new TorleTo_BRIRALINUtilHelper(new BRIRALINConfig { DownData_ServerURL = ServerURL });
            QYK企业 企业信息 = util.InitQYKQYInfo(json);
            企业信息.QY_XML = file;
            企业信息.项目负责人.RegistPropertyChanged(RY_PropertyChangedEventHandler);
            企业信息.项目主要人员.RegistPropertyChanged(RY_PropertyChangedEventHandler);
            Action update = () =>
            {
                var old = G7BRIRALIN.企业.FirstOrDefault(p => p.企业名称 == 企业信息.企业名称);
                if (old == null)
                {
                    G7BRIRALIN.企业.Add(企业信息);
                    return;
                }
                G7BRIRALIN.企业.Insert(G7BRIRALIN.企业.IndexOf(old), util.MergeBRIRALINItem(old, 企业信息));
                G7BRIRALIN.企业.Remove(old);
            };
            // The list is bound to the pickers: changed on the UI thread where WPF runs.
            if (AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "PresentationFramework")) OnUiThread(update);
            else update();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void OnUiThread(Action action)
        {
            DispatcherHelper.Invoke(action);
        }

        /// <summary>A person ticked in 项目负责人/项目主要人员 gets his achievements and certificates loaded.</summary>
        public void RY_PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            var ry = sender as QYK人员;
            if (ry == null || e.PropertyName != "是否选中" || ry.是否选中 != true) return;
            try
            {
                var 企业 = G7BRIRALIN.企业.FirstOrDefault(p => p.项目负责人.Contains(ry) || p.项目主要人员.Contains(ry));
                Load_RY_Datas(ry, 企业);
            }
            catch (Exception ex)
            {
                ServiceManager.LogError("下载人员数据失败：" + ry.姓名, ex);
            }
        }

        /// <summary>Loads the achievements and certificates of every ticked person of every company.</summary>
        public void Load_RY_DatasFromBRIRALIN()
        {
            foreach (var 企业 in G7BRIRALIN.企业.ToArray())
            {
                foreach (var ry in 企业.项目负责人.Concat(企业.项目主要人员).Where(p => p.是否选中 == true).ToArray())
                    Load_RY_Datas(ry, 企业);
            }
        }

        private void Load_RY_Datas(QYK人员 ry, QYK企业 企业)
        {
            string orgcode = 企业?.统一社会信用代码 ?? OrganizationCode;
            var util = new TorleTo_BRIRALINUtilHelper(new BRIRALINConfig { DownData_ServerURL = ServerURL });
            string yj = GetUserPersonExperCacheForBS(ServerURL, orgcode, ry.唯一标识);
            if (!string.IsNullOrWhiteSpace(yj)) util.InitBRIRALIN_RYYJ(ry, yj);
            string zz = GetUserPersonQuaInfoCacheForBS(ServerURL, orgcode, ry.姓名, ry.唯一标识);
            if (!string.IsNullOrWhiteSpace(zz)) util.InitBRIRALIN_RYZZ_BS(ry, zz);
        }

        /// <summary>个人业绩</summary>
        public string GetUserPersonExperCacheForBS(string url, string orgcode, string param)
        {
            return Fetch(url, "GetUserPersonExperCacheForBS", "orgcode", orgcode, "param", param);
        }

        /// <summary>个人资质证书信息</summary>
        public string GetUserPersonQuaInfoCacheForBS(string url, string orgcode, string pname, string param)
        {
            return Fetch(url, "GetUserPersonQuaInfoCacheForBS", "orgcode", orgcode, "pname", pname, "param", param);
        }

        /// <summary>Downloads the attachment <paramref name="guid"/> to <paramref name="path"/>, trying up to <paramref name="tryCount"/> times.</summary>
        public bool DownloadAttachment(string guid, string path, int tryCount = 1)
        {
            string url = $"{ServerURL}/DownloadAttachment?guid={Uri.EscapeDataString(guid ?? "")}";
            for (int i = 0; i < Math.Max(1, tryCount); i++)
            {
                if (NetworkHelper.HttpDownloadFile(url, path) && File.Exists(path)) return true;
            }
            return false;
        }

        private static string Fetch(string url, string method, params string[] query)
        {
            var q = new StringBuilder();
            for (int i = 0; i + 1 < query.Length; i += 2)
                q.Append(q.Length == 0 ? "?" : "&").Append(query[i]).Append('=').Append(Uri.EscapeDataString(query[i + 1] ?? ""));
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
                return client.DownloadString($"{url.TrimEnd('/')}/{method}{q}");
        }
    }
}
