/*
 * Backs a page of projects under construction or newly won, gathered by ReadSelect from
 * G7BRIRALIN.企业 with the 正在施工项目和新承接项目情况 selector. 附件描述 picks requirement texts whose names start
 * with "A9.", falling back to a fixed DModel field when there are no requirements. No error is
 * ever counted. CalcValueMark strings each record's fields and selected attachments into one mark.
 */
namespace TORVIVO.ElreTix.FangJianShiZheng.ShiGong.TB
{
    using TORVIVO.CompanyPkg;
    using TORVIVO.ComnBidderV5;
    using TORVIVO.Framework;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// 以企业信息为单位的列表式内容
    /// </summary>
    public class PM_13_正在施工的和新承接的项目情况表 : HtmlPageModel
    {
        public string 附件描述
        {
            get
            {
                // A non-empty requirement list with no "A9." entry still takes this branch, so the
                // fallback is reached only when the list is empty.
                if (DataModel<DModel>.Current.资料要求列表.Count > 0)
                {
                    return DataModel<DModel>.Current.资料要求列表.Where(p => p.Name.StartsWith("A9."))?.Select(p => p.Text)?.Join(",");
                }
                else
                {
                    return DataModel<DModel>.Current.招标文件挑选的正在施工的和新承接的项目情况附件;
                }
            }
        }
        public ObservableCollection<QYK正在施工项目和新承接项目情况> 正在施工项目和新承接项目情况
        {
            get { return G7BRIRALIN.企业.ReadSelect(p => p.正在施工项目和新承接项目情况); }
            // The list is read from the company data; assignments are ignored.
            set { }
        }

        public override int SumErrorCount() => 0;


        public override string CalcValueMark()
        {
            string mark = string.Empty;
            foreach (var item in 正在施工项目和新承接项目情况)
            {
                mark += item.唯一标识;
                mark += item.项目名称;
                mark += item.建设单位;
                mark += item.中标价;
                mark += item.项目所在地;
                mark += item.发包人地址;
                mark += item.发包人联系人及电话;
                mark += item.开工日期;
                mark += item.计划竣工日期;
                mark += item.承担的工作;
                mark += item.工程质量;
                mark += item.项目负责人;
                mark += item.技术负责人;
                mark += item.总监理工程师及电话;
                mark += item.项目描述;
                mark += item.备注;
                // Attachments add only their id and picture ids here, so changing an attachment's
                // 材料名称 leaves this mark unchanged.
                foreach (var item2 in item.附件.Selection)
                {
                    mark += item2.唯一标识;
                    mark += item2.PicFileIDs;
                }
            }
            return mark;
        }
    }
}
