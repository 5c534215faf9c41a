using System;
using System.Collections.Generic;

namespace TORVIVO.Framework
{
    // Region (trading platform) descriptions.
    //
    // A region add-in is one JSON file (GRegionAddIn) in <install>\modules\<8.x.y>\*.json (or modules\AddIns),
    // for example:
    //   {
    //     "专业标识": "地区.行业.专业",
    //     "地区信息": { "地区": { "名称": "..", "显示名": ".." }, "行业": { .. }, "专业": { .. } },
    //     "地区模块": { "模块": "TORVIVO.Bidder.X.dll", "范本模块": "", "加解密": "TORVIVO.Security.X.dll",
    //                  "签章": "TORVIVO.Signature.X.dll",
    //                  "范本": "地区.行业.专业", "环境检查": "" },
    //     "扩展名": { "招标文件": ".XZB", "投标文件": ".XTB", ... },
    //     "交易平台地址": "http://127.0.0.1/", "企业库地址": "", "电子保函地址": "",
    //     "导入文件大小限制": 20, "复用标识集": [ "..." ]
    //   }
    // ServiceManager.Init turns each add-in into a GRegion (the flattened form the parts read through
    // ServiceManager.Region), with module paths made absolute against the add-in's folder.

    /// <summary>A named item of a region: 地区, 行业 or 专业.</summary>
    [Serializable]
    public class GRegionName
    {
        public string 名称 { get; set; }
        public string 显示名 { get; set; }

        public override string ToString() { return 名称; }
    }

    /// <summary>The file extensions (with the leading dot) a region's files use.</summary>
    [Serializable]
    public class RegionExtensions
    {
        public string 招标文件 { get; set; }
        public string 投标文件 { get; set; }
        public string 答疑文件 { get; set; }
        public string 控制价文件 { get; set; }
        public string 未加密投标文件 { get; set; }
        public string 招标清单文件 { get; set; }
        public string 投标清单文件 { get; set; }
        public string 控制价清单文件 { get; set; }
    }

    /// <summary>地区信息 of an add-in.</summary>
    [Serializable]
    public class GRegionInfo
    {
        public GRegionName 地区 { get; set; }
        public GRegionName 行业 { get; set; }
        public GRegionName 专业 { get; set; }
    }

    /// <summary>地区模块 of an add-in: the DLLs and template a region uses.</summary>
    [Serializable]
    public class GRegionModules
    {
        /// <summary>Region module DLL (holds ModuleBidder : GTBSolutionBase or ModuleViewer : GEBViewerBase).</summary>
        public string 模块 { get; set; }
        /// <summary>Optional second DLL scanned for issuance atoms.</summary>
        public string 范本模块 { get; set; }
        /// <summary>Security (CA) plug-in DLL run by the security service.</summary>
        public string 加解密 { get; set; }
        /// <summary>E-seal plug-in DLL run by the signature service.</summary>
        public string 签章 { get; set; }
        /// <summary>Template name: folder &lt;parent of AppRoot&gt;\template\&lt;范本&gt;.</summary>
        public string 范本 { get; set; }
        /// <summary>Environment-check plug-in DLL.</summary>
        public string 环境检查 { get; set; }
    }

    /// <summary>A region add-in JSON file as stored on disk.</summary>
    [Serializable]
    public class GRegionAddIn
    {
        public string 专业标识 { get; set; }
        public GRegionInfo 地区信息 { get; set; }
        public GRegionModules 地区模块 { get; set; }
        public RegionExtensions 扩展名 { get; set; }
        public string 交易平台地址 { get; set; }
        public string 企业库地址 { get; set; }
        public string 电子保函地址 { get; set; }
        public int 导入文件大小限制 { get; set; }
        public List<string> 复用标识集 { get; set; }
    }

    /// <summary>A loaded region (ServiceManager.Region); JSON-serialisable (the security service receives it).</summary>
    [Serializable]
    public class GRegion
    {
        /// <summary>"地区.行业.专业".</summary>
        public string 专业标识 { get; set; }
        public GRegionName 地区 { get; set; }
        public GRegionName 行业 { get; set; }
        public GRegionName 专业 { get; set; }
        public RegionExtensions 扩展名 { get; set; }
        /// <summary>Full path of the region module DLL.</summary>
        public string 模块 { get; set; }
        /// <summary>Full path of the template module DLL, or empty.</summary>
        public string 范本模块 { get; set; }
        /// <summary>Full path of the security plug-in DLL, or empty.</summary>
        public string 加解密 { get; set; }
        /// <summary>Full path of the e-seal plug-in DLL, or empty.</summary>
        public string 签章 { get; set; }
        public string 范本 { get; set; }
        public string 环境检查 { get; set; }
        public string 交易平台地址 { get; set; }
        public string 企业库地址 { get; set; }
        public string 电子保函地址 { get; set; }
        /// <summary>Largest file (MB) that may be imported.</summary>
        public int 导入文件大小限制 { get; set; }
        /// <summary>Other 专业标识 whose projects this region may reuse.</summary>
        public List<string> 复用标识集 { get; set; } = new List<string>();
        /// <summary>Version of the add-in folder the region came from (e.g. "8.2.1").</summary>
        public string 当前版本 { get; set; }

        public override string ToString() { return 专业标识; }
    }
}
