/*
 * Holds one string property of QYK企业资质 whose setter stores a new value and raises the change
 * notification only when it differs by ordinal comparison.
 */
using System;
using System.Diagnostics;

namespace TORVIVO.CompanyPkg
{
    public partial class QYK企业资质
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _序号;
        /// <summary>
        /// 序号（平台给资质证书的类别序号，如 "02"）
        /// </summary>
        public string 序号
        {
            get { return _序号; }
            set
            {
                if (string.Equals(_序号, value, StringComparison.Ordinal)) return;
                _序号 = value;
                RaisePropertyChanged("序号");
            }
        }
    }
}
