namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// Values start at 1, so default(EFileSort) is 0, which is not a member.
    /// </summary>
    public enum EFileSort
    {
        招标正文 = 1,//招标文件（表格型、文本型、图纸型、电子招标文件）   
        答疑正文 = 2,//补充招标文件(增减)
        清单正文 = 3,//工程工程量清单
        清单附件 = 4,//标段附员
        招标附件 = 5,//附件
        设计图纸 = 6,
        // The names the readers and the regions' export switches use for the same kinds: each is an alias of the
        // kind the region's reader writes, and no two names one switch lists share a value.
        招标文件 = 招标正文, ZBWJ = 招标正文, 文件 = 招标正文, 工程文件 = 招标正文, 系统文件 = 招标正文,
        答疑文件 = 答疑正文, QAFile = 答疑正文, 答疑澄清文件 = 答疑正文, 投标须知 = 答疑正文, 招标函 = 答疑正文,
        清单正本 = 清单正文, 清单文件 = 清单正文, XXBG = 清单正文, 控制价 = 清单正文, 控制价预览 = 清单正文, 工程量清单压缩包 = 清单正文,
        补充清单 = 清单正文, 投标清单报价 = 清单正文, 工程量清单文件 = 清单正文,
        工程量清单 = 清单附件, 清单附表 = 清单附件, WJBYS = 清单附件, 投标清单未报价 = 清单附件, 已标价工程量清单 = 清单附件,
        附件 = 招标附件, 工程附件 = 招标附件, AppendixFile = 招标附件, 其它 = 招标附件, 其他 = 招标附件, 补遗文件 = 招标附件,
        证书图片 = 招标附件, 强交文件 = 招标附件, 投标须知前附表文件 = 招标附件,
        图纸 = 设计图纸
    }
}
