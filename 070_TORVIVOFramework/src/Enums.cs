using System;
using System.ComponentModel;
using System.Reflection;

namespace TORVIVO.Framework
{
    /// <summary>
    /// Telemetry action codes (written to the log by ServiceManager.LogAction / DaldarenLogFrameworkAction).
    /// Codes named by number keep that number (Fn80002 = 80002). Several names of one action are aliases of one
    /// value: the same call site in 007/011/066 uses Fn80002 / 打开工程4, Fn8010102 / 启动窗口帮助,
    /// Fn81016 / 磁盘空间是否充足, Fn82003 / 系统可用内存不足 / 写日志_软件OOM异常; the regions' export of
    /// "招文及模板" logs code 81003 (021, 032 pass it literally) under one name per region.
    /// The display name (Name()) of an alias is the first name declared for the value.
    /// </summary>
    public enum FnSort
    {
        打开工程4 = 80002,
        启动窗口帮助 = 8010102,
        磁盘空间是否充足 = 81016,
        系统可用内存不足 = 82003,
        Fn8020401 = 8020401,
        导出招文及模板 = 81003,
        Fn081009 = 81009,
        J81001 = 81001,
        J81002 = 81002,
        Activity_碎片制作 = 1,
        Activity_重载工作簿 = 2,
        A编制打开技术标标段 = 3,
        B编制修正招标数据 = 4,
        B编制打开利旧标书 = 5,
        CheckPay = 6,
        D打开交易平台 = 7,
        FN_BID_SECTION_11_SELF_CHECKING = 8,
        PDF签章_成功 = 9,
        PDF签章_退出 = 10,
        UserActivate_新建工作簿 = 11,
        上传投标文件 = 12,
        交易平台 = 13,
        从历史标书导入 = 14,
        从招标文件导入 = 15,
        企业库同步 = 16,
        企业库同步结果 = 17,
        保存章节PDF = 18,
        创新_广东报价文件符合性指标检查_操作_点击总览图标 = 19,
        创新_广东报价文件符合性指标检查_操作_点击撤回工作量清单修改 = 20,
        剑鱼标书制作客户端_上传文件右键点击 = 21,
        历史投标文件导入并导出 = 22,
        变更专业标段 = 23,
        启动交易网站_成功V5 = 24,
        导入最后一次标书 = 25,
        导入工程量清单_导入清单 = 26,
        导入工程量清单_转化报表_工程量清单 = 27,
        导入并导出 = 28,
        导入往期投标文件 = 29,
        导入招标文件 = 30,
        导入操作 = 31,
        导入文件 = 32,
        导入文件_自动匹配 = 33,
        导入清单Excel = 34,
        导入答疑 = 35,
        导入章节按钮 = 36,
        导出投标处模板文件 = 37,
        导出招标文件 = 38,
        导出清单检查报告 = 39,
        打开交易平台 = 40,
        打开文件_成功V5 = 41,
        打开未投工程_成功V5 = 42,
        打开续投工程_成功V5 = 43,
        投标客户端_注册登录页_两定一附 = 44,
        投标工具业主标方放大镜开始解析 = 45,
        投标工具工作流编制文件进入 = 46,
        投标工具数据合并 = 47,
        投标文件生成 = 48,
        挑选企业库按钮 = 49,
        撤销投标 = 50,
        操作PDF签章标书 = 51,
        文件签章_点击智能签章 = 52,
        文件签章_签章后等待历史数据 = 53,
        施工技术文件操作 = 54,
        智能签章_完成智能签章后的等待时间 = 55,
        智能签章_提前结束签章时的标记 = 56,
        智能签章_激活印章搜索功能 = 57,
        智能签章_签章准备时长 = 58,
        智能签章_签章印章类型 = 59,
        智能签章_签章应用扩展名 = 60,
        智能签章_结束签章时的标记 = 61,
        智能签章_遍历印章所有文件属性用时 = 62,
        未捕获的界面绑定数据 = 63,
        查询回执单 = 64,
        标书制作_章节文件_清单封面_导入按钮Up = 65,
        标书制作_章节文件_清单封面_导出按钮Up = 66,
        标书制作_章节文件_清单封面_打印按钮Up = 67,
        标书生成GUX = 68,
        校审_保存投标文件 = 69,
        正文编辑区_插入文件 = 70,
        清单_导入_页面_删除 = 71,
        清单_导入_页面_导出 = 72,
        清单_导入_页面_检查 = 73,
        清单_导入_页面_进入导入 = 74,
        清单符合性自检停止检查 = 75,
        清单符合性自检开始检查 = 76,
        清单符合性自检重新检查 = 77,
        点击交易平台 = 78,
        点击发布为电子书 = 79,
        编辑章节文件Word成功 = 80,
        自动化历史工程复用 = 81,
        范本内容编辑 = 82,
        获取递交状态 = 83,
        解决方案体工程管理_制作投标文件 = 84,
        读取书签 = 85,
        载入往期投标文件 = 86,
        进入工作平台 = 87,
        选择专业 = 88,
        项目概览 = 89,
        Fn80002 = 打开工程4,
        Fn8010102 = 启动窗口帮助,
        Fn81016 = 磁盘空间是否充足,
        Fn82003 = 系统可用内存不足,
        写日志_软件OOM异常 = 系统可用内存不足,
        Fn081003 = 导出招文及模板,
        J81003 = 导出招文及模板,
        投标客户端_招文及模板_前往目标文件夹 = 导出招文及模板,
        投标工具导出了招文及范本 = 导出招文及模板,
        开始输出文件Copy = 导出招文及模板,
        启动导出 = 导出招文及模板,
        导出文件 = 导出招文及模板,
        打包招标书模板文件 = 导出招文及模板,
        记录生成文件结果集 = 导出招文及模板,
        F_Tender_投标文件输出 = 导出招文及模板,
        导出招标文件及模板 = 导出招文及模板,
    }

    /// <summary>How the host program runs: inside the GBA host, as the viewer (GDP), or as the stand-alone bidder.</summary>
    public enum ESolutionSort
    {
        Solution = 0,
        GBA = 1,
        GDP = 2,
    }

    /// <summary>
    /// Kind of file the viewer opens. The framework picks the kind from the region's extensions; each region's
    /// reader and export switch spells the same kind its own way, so those spellings are aliases of one value
    /// (e.g. 招标文件 = 招标 = Zhaobiao = 呼叫文件 = 招标文件_施工; the Alvorio Q&amp;A file is 答疑文件 in 044 and
    /// 澄清文件 in 046/067; the unencrypted bid file, read from TB.xml, is 未加密投标文件 in 044, 投标网上直接加密文件 in
    /// 046 Alvorio, 网联老模板 in 046 FenroNia). Names that share one switch stay distinct (046 GalnoVan: 招标答疑文件 / 澄清文件 /
    /// 投标文件; FenroNia: 招标文件 / 资审文件; Alvorio: 投标文件 / 投标网上直接加密文件; 067: 招标 / 清标, 投标 / 电子评审).
    /// </summary>
    public enum FileSort
    {
        无法识别 = 0,
        招标文件 = 1,
        投标文件 = 2,
        控制价文件 = 3,
        答疑文件 = 4,
        招标答疑文件 = 5,
        资审文件 = 6,
        未加密投标文件 = 7,
        投标异或文件 = 8,

        招标 = 招标文件,
        Zhaobiao = 招标文件,
        呼叫文件 = 招标文件,
        招标文件_施工 = 招标文件,
        招标文件_工程设计 = 招标文件,
        投标 = 投标文件,
        Toubiao = 投标文件,
        解密文件 = 投标文件,
        投标文件_施工 = 投标文件,
        投标文件_工程设计 = 投标文件,
        控制价 = 控制价文件,
        ViewOnly = 控制价文件,
        限制价格文件 = 控制价文件,
        澄清文件 = 答疑文件,
        清标 = 答疑文件,
        ZhaobiaoTiaokuan = 资审文件,
        未加密文件 = 未加密投标文件,
        投标网上直接加密文件 = 未加密投标文件,
        电子评审 = 未加密投标文件,
        网联老模板 = 未加密投标文件,
        ToubiaoTiaokuan = 未加密投标文件,
    }

    /// <summary>Layout of the bid file that GIssuance.Zip.BuildBidFile writes.</summary>
    public enum BidSort
    {
        Bid8 = 0,
        OneEnvelope = 1,
        壳文件 = 2,
    }

    /// <summary>The operation a CA/e-seal module is prepared for (ISecurity*.Init / InitService).</summary>
    public enum OpSort
    {
        Login = 0,
        Encrypt = 1,
        Sign = 2,
        招投标 = 3,
        Issuance = 4,
        上传 = 5,
    }

    /// <summary>Framework-level telemetry actions (032).</summary>
    public enum ActionDefFramework
    {
        导入I = 1,
        检查I = 2,
        删除I = 3,
        报告I = 4,
    }

    /// <summary>How GFileHelper treats a path argument.</summary>
    public enum EPathType
    {
        Normal = 0,
    }

    /// <summary>Display names of enum values.</summary>
    public static partial class EnumExtension
    {
        /// <summary>
        /// The member's name, or its [Description] when it has one. For a value with several names (aliases) the
        /// first declared name is taken; a value with no name gives its number.
        /// </summary>
        public static string Name(this Enum value)
        {
            if (value == null) return string.Empty;
            Type type = value.GetType();
            object raw = Convert.ChangeType(value, Enum.GetUnderlyingType(type));
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                object fieldRaw = Convert.ChangeType(field.GetValue(null), Enum.GetUnderlyingType(type));
                if (!Equals(fieldRaw, raw)) continue;
                var desc = field.GetCustomAttribute<DescriptionAttribute>();
                return desc != null && !string.IsNullOrEmpty(desc.Description) ? desc.Description : field.Name;
            }
            return value.ToString();
        }
    }
}
