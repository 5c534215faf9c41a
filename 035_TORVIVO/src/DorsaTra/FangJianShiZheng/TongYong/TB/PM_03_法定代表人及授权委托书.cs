/*
 * Backs the legal-representative identity and power-of-attorney page. Two read-only properties
 * show the bidder and project. Fifteen required properties each read and write the model member of
 * the same name on DataModel<DModel>.Current, so the page holds no state of its own. SumErrorCount
 * passes all fifteen names to SumValidateErrors and also stores the total in ErrorCount, which the
 * other pages shown here do not do. CalcValueMark concatenates the field values into a single
 * change mark.
 */
using System.Collections.Generic;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;

namespace TORVIVO.DorsaTra.FangJianShiZheng.TongYong.TB
{
    public class PM_03_法定代表人及授权委托书 : HtmlPageModel
    {
        public string 投标人
        {
            get
            {
                return DataModel<DModel>.Current.投标人;
            }
        }
        public string 项目名称
        {
            get
            {
                return DataModel<DModel>.Current.项目名称;
            }
        }

        /// <summary>
        /// This is the same model member as 投标人单位地址 on PM_04_资格审查申请书封面, so an edit on either page
        /// appears on the other while Current is unchanged.
        /// </summary>
        [Required()]
        public string 投标人单位地址
        {
            get
            {
                return DataModel<DModel>.Current.投标人单位地址;
            }
            set
            {
                DataModel<DModel>.Current.投标人单位地址 = value;
            }
        }

        /// <summary>
        /// The properties from 法定代表人姓名 through 法定代表人身份证明日期 describe the legal representative; each
        /// is a Required pass-through with no format rule declared.
        /// </summary>
        [Required()]
        public string 法定代表人姓名
        {
            get
            {
                return DataModel<DModel>.Current.法定代表人姓名;
            }
            set
            {
                DataModel<DModel>.Current.法定代表人姓名 = value;
            }
        }

        [Required()]
        public string 法定代表人性别
        {
            get
            {
                return DataModel<DModel>.Current.法定代表人性别;
            }
            set
            {
                DataModel<DModel>.Current.法定代表人性别 = value;
            }
        }

        /// <summary>
        /// Age is held as a string with only Required declared, so any non-empty text is accepted
        /// as far as this class is concerned.
        /// </summary>
        [Required()]
        public string 法定代表人年龄
        {
            get
            {
                return DataModel<DModel>.Current.法定代表人年龄;
            }
            set
            {
                DataModel<DModel>.Current.法定代表人年龄 = value;
            }
        }

        [Required()]
        public string 法定代表人职务
        {
            get
            {
                return DataModel<DModel>.Current.法定代表人职务;
            }
            set
            {
                DataModel<DModel>.Current.法定代表人职务 = value;
            }
        }

        [Required()]
        public string 法定代表人身份证明日期
        {
            get
            {
                return DataModel<DModel>.Current.法定代表人身份证明日期;
            }
            set
            {
                DataModel<DModel>.Current.法定代表人身份证明日期 = value;
            }
        }

        /// <summary>
        /// The agent properties from 授权委托人姓名 to 授权委托人职务 parallel the representative's and are all
        /// Required.
        /// </summary>
        [Required()]
        public string 授权委托人姓名
        {
            get
            {
                return DataModel<DModel>.Current.授权委托人姓名;
            }
            set
            {
                DataModel<DModel>.Current.授权委托人姓名 = value;
            }
        }
        /// <summary>
        /// Only Required is declared on the ID number; this class applies no length or pattern rule
        /// to it.
        /// </summary>
        [Required()]
        public string 授权委托人身份证号
        {
            get
            {
                return DataModel<DModel>.Current.授权委托人身份证号;
            }
            set
            {
                DataModel<DModel>.Current.授权委托人身份证号 = value;
            }
        }

        /// <summary>
        /// The term of authorisation is free text in the model, like the dates on this page.
        /// </summary>
        [Required()]
        public string 委托期限
        {
            get
            {
                return DataModel<DModel>.Current.委托期限;
            }
            set
            {
                DataModel<DModel>.Current.委托期限 = value;
            }
        }

        [Required()]
        public string 授权委托人性别
        {
            get
            {
                return DataModel<DModel>.Current.授权委托人性别;
            }
            set
            {
                DataModel<DModel>.Current.授权委托人性别 = value;
            }
        }
        [Required()]
        public string 授权委托人年龄
        {
            get
            {
                return DataModel<DModel>.Current.授权委托人年龄;
            }
            set
            {
                DataModel<DModel>.Current.授权委托人年龄 = value;
            }
        }
        [Required()]
        public string 授权委托人单位名称
        {
            get
            {
                return DataModel<DModel>.Current.授权委托人单位名称;
            }
            set
            {
                DataModel<DModel>.Current.授权委托人单位名称 = value;
            }
        }
        [Required()]
        public string 授权委托人部门
        {
            get
            {
                return DataModel<DModel>.Current.授权委托人部门;
            }
            set
            {
                DataModel<DModel>.Current.授权委托人部门 = value;
            }
        }
        [Required()]
        public string 授权委托人职务
        {
            get
            {
                return DataModel<DModel>.Current.授权委托人职务;
            }
            set
            {
                DataModel<DModel>.Current.授权委托人职务 = value;
            }
        }

        /// <summary>
        /// 授权委托书日期 is the only date on the agent side; the representative's date is 法定代表人身份证明日期.
        /// </summary>
        [Required()]
        public string 授权委托书日期
        {
            get
            {
                return DataModel<DModel>.Current.授权委托书日期;
            }
            set
            {
                DataModel<DModel>.Current.授权委托书日期 = value;
            }
        }

        /// <summary>
        /// The names are grouped as representative fields, then agent fields, then the
        /// authorisation date. There are fifteen in all, one per Required property.
        /// </summary>
        public override int SumErrorCount()
        {
            List<string> errorNames = new List<string>();
            errorNames.Add("投标人单位地址");
            errorNames.Add("法定代表人姓名");
            errorNames.Add("法定代表人性别");
            errorNames.Add("法定代表人年龄");

            errorNames.Add("法定代表人职务");
            errorNames.Add("法定代表人身份证明日期");
            errorNames.Add("授权委托人姓名");
            errorNames.Add("授权委托人身份证号");
            errorNames.Add("委托期限");

            errorNames.Add("授权委托人性别");
            errorNames.Add("授权委托人年龄");
            errorNames.Add("授权委托人单位名称");
            errorNames.Add("授权委托人部门");
            errorNames.Add("授权委托人职务");
            errorNames.Add("授权委托书日期");

            int error = base.SumValidateErrors(errorNames);
            // Keeping the result on the instance means anything that later reads ErrorCount sees
            // the number from the latest call without recomputing it.
            this.ErrorCount = error;
            return error;
        }

        /// <summary>
        /// Values are appended with no separator and null values add nothing, so moving text
        /// between adjacent fields can leave the mark unchanged; for example "A" + "BC" and "AB" +
        /// "C" both give "ABC".
        /// </summary>
        public override string CalcValueMark()
        {
            string mark = string.Empty;
            mark += this.投标人单位地址;
            mark += this.法定代表人姓名;
            mark += this.法定代表人性别;
            mark += this.法定代表人年龄;

            mark += this.法定代表人职务;
            mark += this.法定代表人身份证明日期;
            mark += this.授权委托人姓名;
            mark += this.授权委托人身份证号;
            mark += this.委托期限;
            mark += this.授权委托人姓名;

            mark += this.授权委托人性别;
            mark += this.授权委托人年龄;
            mark += this.授权委托人单位名称;
            mark += this.授权委托人部门;
            mark += this.授权委托人职务;
            mark += this.授权委托书日期;
            return mark;
        }
    }
}
