/*
 * Builds the title and the 项目信息 table for the tender's basic information page. The constructor
 * walks every 招标信息 field, keying each entry by the field's Text, with the value read from
 * DataModel by its Name. A failure is logged and shown, and any entries added before it stay in
 * the dictionary.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;

namespace TORVIVO.ComnBidderV5
{
    public class PM_招标项目信息页面 : WorkBenchBaseModel
    {
        string _Title;
        public string Title
        {
            get { return _Title; }
            set
            {
                if (string.Equals(_Title, value))
                    return;
                _Title = value;
                this.RaisePropertyChanged(nameof(Title));
            }
        }

        Dictionary<string, string> _项目信息;
        public Dictionary<string, string> 项目信息
        {
            get
            {
                return _项目信息;
            }
            set
            {
                if (object.Equals(_项目信息, value))
                    return;
                _项目信息 = value;
                this.RaisePropertyChanged(nameof(项目信息));
            }
        }

        public PM_招标项目信息页面(string title)
        {
            try
            {
                this.Title = title;
                项目信息 = new Dictionary<string, string>();
                foreach (var item in StructureModel<GModel>.Current.招标信息)
                {
                    项目信息.AddOrUpdate(item.Text, DataModel<DModel>.Current[item.Name]);
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
        /// <summary>
        /// Always reports zero errors for this page.
        /// </summary>
        public override int SumErrorCount()
        {
            int nRet = 0;
            return nRet;
        }
        public override void UpdateExpr()
        {
        }
    }
}
