/*
 * Backs the similar-projects table. 附件描述 takes its text either from the requirement list or from a
 * fallback model member. 企业业绩 reads the selected project records through G7BRIRALIN.企业.ReadSelect.
 * SumErrorCount always reports zero errors. CalcValueMark flattens each project's fields, followed
 * by its selected attachments, into one string.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using TORVIVO.Framework;
using TORVIVO.CompanyPkg;

namespace TORVIVO.ElreTix.FangJianShiZheng.ShiGong.TB
{
    public class PM_南通监理无范本_13_近年完成的类似项目情况表 : HtmlPageModel
    {
        public string 附件描述
        {
            get
            {
                // When the requirement list has any entries, only those whose Name starts with
                // "A5." contribute; for example names "A5.1", "A5.2" and "B1" with texts "x", "y"
                // and "z" give "x,y".
                if (DataModel<ComnBidderV5.DModel>.Current.资料要求列表.Count > 0)
                {
                    return DataModel<ComnBidderV5.DModel>.Current.资料要求列表.Where(p => p.Name.StartsWith("A5.")).Select(p => p.Text).Join(",");
                }
                else
                {
                    // The fallback model member is used only when the requirement list is empty.
                    return DataModel<ComnBidderV5.DModel>.Current.招标文件挑选的近年完成的类似项目情况附件;
                }
            }
        }

        /// <summary>
        /// The getter calls ReadSelect on each access, and the empty setter ignores any assignment.
        /// </summary>
        public ObservableCollection<QYK企业业绩> 企业业绩 { get { return G7BRIRALIN.企业.ReadSelect(p => p.企业业绩); } set { } }

        /// <summary>
        /// This always returns 0, so the page never reports missing project data.
        /// </summary>
        public override int SumErrorCount()
        {
            int error = 0;
            return error;
        }

        public override string CalcValueMark()
        {
            string mark = string.Empty;
            foreach (QYK企业业绩 p in 企业业绩)
            {
                mark += p.唯一标识;
                mark += p.项目名称;
                mark += p.发包人名称;
                mark += p.合同金额;
                mark += p.项目所在地;
                mark += p.发包人地址;
                mark += p.发包人联系人及电话;
                mark += p.开工日期;
                mark += p.竣工日期;
                mark += p.承担工作;
                mark += p.工程质量;
                mark += p.项目负责人;
                mark += p.总监理工程师及电话;
                mark += p.技术负责人;
                mark += p.项目描述;
                mark += p.备注;
                // Only attachments in each project's 附件.Selection are included, and they are
                // appended right after that project's own fields.
                foreach (QYK附件 file in p.附件.Selection)
                {
                    mark += file.唯一标识;
                    mark += file.材料名称;
                    mark += file.PicFileIDs;
                }
            }
            return mark;
        }
    }
}
