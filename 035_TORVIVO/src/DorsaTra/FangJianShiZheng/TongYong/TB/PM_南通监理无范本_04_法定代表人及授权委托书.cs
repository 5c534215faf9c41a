/*
 * Two page models expose fields of the one shared DataModel<DModel>.Current, so reading or setting
 * a property reads or writes that shared object rather than state held by the page. The Required
 * fields are named again as strings in SumErrorCount, which hands the list to SumValidateErrors
 * for a count. They are also joined in CalcValueMark into one string. Both pages map 投标人单位地址 to
 * the same model member, so an edit made on one page is seen by the other. 投标人 and 项目名称 are
 * read-only and enter neither the count nor the mark.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.DorsaTra.FangJianShiZheng.TongYong.TB
{
    /// <summary>
    /// Page model with fifteen Required properties, all stored on the shared model.
    /// </summary>
    public class PM_南通监理无范本_04_法定代表人及授权委托书 : HtmlPageModel
    {
        /// <summary>
        /// Read-only pass-through with no setter and no Required attribute, so this page can
        /// neither change it nor report it as an error.
        /// </summary>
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
        /// Required properties keep no backing field. The getter and setter go straight to
        /// DataModel&lt;DModel&gt;.Current, so the value read is whatever the current model holds
        /// at that moment.
        /// </summary>
        [Required]
        public string 投标人单位地址
        {
            get { return DataModel<DModel>.Current.投标人单位地址; }
            set { DataModel<DModel>.Current.投标人单位地址 = value; }
        }
        [Required]
        public string 法定代表人姓名
        {
            get { return DataModel<DModel>.Current.法定代表人姓名; }
            set { DataModel<DModel>.Current.法定代表人姓名 = value; }
        }
        [Required]
        public string 法定代表人性别
        {
            get { return DataModel<DModel>.Current.法定代表人性别; }
            set { DataModel<DModel>.Current.法定代表人性别 = value; }
        }
        [Required]
        public string 法定代表人年龄
        {
            get { return DataModel<DModel>.Current.法定代表人年龄; }
            set { DataModel<DModel>.Current.法定代表人年龄 = value; }
        }
        [Required]
        public string 法定代表人职务
        {
            get { return DataModel<DModel>.Current.法定代表人职务; }
            set { DataModel<DModel>.Current.法定代表人职务 = value; }
        }
        [Required]
        public string 法定代表人身份证明日期
        {
            get { return DataModel<DModel>.Current.法定代表人身份证明日期; }
            set { DataModel<DModel>.Current.法定代表人身份证明日期 = value; }
        }
        [Required]
        public string 授权委托人姓名
        {
            get { return DataModel<DModel>.Current.授权委托人姓名; }
            set { DataModel<DModel>.Current.授权委托人姓名 = value; }
        }
        [Required]
        public string 授权委托人身份证号
        {
            get { return DataModel<DModel>.Current.授权委托人身份证号; }
            set { DataModel<DModel>.Current.授权委托人身份证号 = value; }
        }
        [Required]
        public string 委托期限
        {
            get { return DataModel<DModel>.Current.委托期限; }
            set { DataModel<DModel>.Current.委托期限 = value; }
        }

        [Required]
        public string 授权委托人性别
        {
            get { return DataModel<DModel>.Current.授权委托人性别; }
            set { DataModel<DModel>.Current.授权委托人性别 = value; }
        }
        [Required]
        public string 授权委托人年龄
        {
            get { return DataModel<DModel>.Current.授权委托人年龄; }
            set { DataModel<DModel>.Current.授权委托人年龄 = value; }
        }
        [Required]
        public string 授权委托人单位名称
        {
            get { return DataModel<DModel>.Current.授权委托人单位名称; }
            set { DataModel<DModel>.Current.授权委托人单位名称 = value; }
        }
        [Required]
        public string 授权委托人部门
        {
            get { return DataModel<DModel>.Current.授权委托人部门; }
            set { DataModel<DModel>.Current.授权委托人部门 = value; }
        }
        [Required]
        public string 授权委托人职务
        {
            get { return DataModel<DModel>.Current.授权委托人职务; }
            set { DataModel<DModel>.Current.授权委托人职务 = value; }
        }
        [Required]
        public string 授权委托书日期
        {
            get { return DataModel<DModel>.Current.授权委托书日期; }
            set { DataModel<DModel>.Current.授权委托书日期 = value; }
        }



        /// <summary>
        /// The names are plain strings, so the compiler does not check them against the properties.
        /// A renamed property must be renamed here as well.
        /// </summary>
        public override int SumErrorCount()
        {
            List<string> list = new List<string>();
            list.Add("投标人单位地址");
            list.Add("法定代表人姓名");
            list.Add("法定代表人性别");
            list.Add("法定代表人年龄");
            list.Add("法定代表人职务");
            list.Add("法定代表人身份证明日期");
            list.Add("授权委托人姓名");
            list.Add("授权委托人身份证号");
            list.Add("委托期限");
            list.Add("授权委托人姓名");
            list.Add("授权委托人性别");
            list.Add("授权委托人年龄");
            list.Add("授权委托人单位名称");
            list.Add("授权委托人部门");
            list.Add("授权委托人职务");
            list.Add("授权委托书日期");


            
            int count = SumValidateErrors(list);
            // The count is stored in ErrorCount before it is returned, so ErrorCount holds the
            // latest result only after this method has run.
            ErrorCount = count;
            return count;
        }

        /// <summary>
        /// Values are appended in a fixed order with no separator. Appending a null string adds
        /// nothing, so null and "" give the same mark. Values "12" and "3" give "123", just as "1"
        /// and "23" do. Reordering these lines changes every mark.
        /// </summary>
        public override string CalcValueMark()
        {
            string valudmark = string.Empty;
            valudmark += 投标人单位地址;
            valudmark += 法定代表人姓名;
            valudmark += 法定代表人性别;
            valudmark += 法定代表人年龄;
            valudmark += 法定代表人职务;
            valudmark += 法定代表人身份证明日期;
            valudmark += 授权委托人姓名;
            valudmark += 授权委托人身份证号;
            valudmark += 委托期限;
            valudmark += 授权委托人姓名;
            valudmark += 授权委托人性别;
            valudmark += 授权委托人年龄;
            valudmark += 授权委托人单位名称;
            valudmark += 授权委托人部门;
            valudmark += 授权委托人职务;
            valudmark += 授权委托书日期;
            return valudmark;
        }
    }


    /// <summary>
    /// Page model with three Required fields. 投标人单位地址 is shared with the page above through the
    /// same model member.
    /// </summary>
    public class PM_南通监理无范本_08_资格审查申请书封面 : HtmlPageModel
    {
        public string 项目名称
        {
            get
            {
                return DataModel<DModel>.Current.项目名称;
            }
        }

        public string 投标人
        {
            get
            {
                return DataModel<DModel>.Current.投标人;
            }
        }

        [Required]
        public string 法定代表人或其委托代理人 { get { return DataModel<DModel>.Current.法定代表人或其委托代理人; } set { DataModel<DModel>.Current.法定代表人或其委托代理人 = value; } }

       [Required]
        public string 投标人单位地址 { get { return DataModel<DModel>.Current.投标人单位地址; } set { DataModel<DModel>.Current.投标人单位地址 = value; } }

        [Required]
        public string 资格审查申请书日期 { get { return DataModel<DModel>.Current.资格审查申请书日期; } set { DataModel<DModel>.Current.资格审查申请书日期 = value; } }

        /// <summary>
        /// Unlike the page above, this returns the count without assigning ErrorCount.
        /// </summary>
        public override int SumErrorCount()
        {
            List<string> list = new List<string>();
            list.Add("资格审查申请书日期");
            list.Add("投标人单位地址");
            list.Add("法定代表人或其委托代理人");

            
            return SumValidateErrors(list);
        }

        /// <summary>
        /// Joins the three values in the order of the name list, not the order of declaration.
        /// </summary>
        public override string CalcValueMark()
        {
            string valudmark = string.Empty;
            valudmark += 资格审查申请书日期;
            valudmark += 投标人单位地址;
            valudmark += 法定代表人或其委托代理人;
            return valudmark;

        }
    }


}
