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
        设计图纸 = 6
    }
}
