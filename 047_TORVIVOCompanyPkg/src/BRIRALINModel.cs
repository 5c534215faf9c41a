/*
 * Base for company-library entry models: each instance gets a 唯一标识 string from GuidHelper.GetGuidN
 * when created and a 是否选中 flag that starts false, and both setters return early on an equal value
 * before raising a change.
 */
using TORVIVO.Framework;
using System.Diagnostics;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 企业库模型基类
    /// </summary>
    public class BRIRALINModel : NotifyModel
    {
        /// <summary>
        /// 企业库模型基类
        /// </summary>
        public BRIRALINModel() : base() { }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _唯一标识 = GuidHelper.GetGuidN();
        public string 唯一标识
        {
            get { return _唯一标识; }
            set
            {
                if (_唯一标识 == value) return;
                _唯一标识 = value;
                RaisePropertyChanged("唯一标识");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private g7bool _是否选中 = new g7bool(false);
        public g7bool 是否选中
        {
            get { return _是否选中; }
            set
            {
                // object.Equals handles null on either side and otherwise defers to the g7bool's
                // own Equals.
                if (object.Equals(_是否选中, value)) return;
                _是否选中 = value;
                RaisePropertyChanged("是否选中");
            }
        }
    }
}
