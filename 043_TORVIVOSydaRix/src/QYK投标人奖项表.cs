/*
 * Stores one row of text fields and an attachment collection, each exposed through a property
 * whose setter saves the value and calls RaisePropertyChanged only when it differs from the stored
 * one. Values that read as numbers or dates, such as 序号, 合同价格, 开工日期 and 获奖时间, are plain strings
 * with no parsing, so "2" and "02" count as different values and switching between them notifies.
 * No property depends on another, so they can be set in any order.
 */
using System;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// QYK投标人奖项表
    /// </summary>
    public class QYK投标人奖项表 : BRIRALINLinkModel
    {
        /// <summary>
        /// Fields default to null, and the first assignment of any non-null string, even "", raises
        /// a notification.
        /// </summary>
        private string _序号;
        private string _项目名称;
        private string _发包人名称;
        private string _合同价格;
        private string _开工日期;
        /// <summary>
        /// 竣工日期 is not checked against 开工日期, and any pair of strings is accepted.
        /// </summary>
        private string _竣工日期;
        private string _奖项名称;
        private string _颁发单位;
        private string _获奖时间;
        private string _备注;
        /// <summary>
        /// Created eagerly, so a fresh row exposes an empty, non-null attachment collection.
        /// </summary>
        private G7BRIRALINCollection<QYK附件> _附件列表 = new G7BRIRALINCollection<QYK附件>();

        /// <summary>
        /// 序号
        /// </summary>
        public string 序号
        {
            get => _序号;
            set
            {
                // Because the match is exact and ordinal, case or whitespace differences such as
                // "A1" versus "A1 " count as a change.
                if (string.Equals(_序号, value, StringComparison.Ordinal)) return;
                _序号 = value;
                RaisePropertyChanged(nameof(序号));
            }
        }
        /// <summary>
        /// 项目名称
        /// </summary>
        public string 项目名称
        {
            get => _项目名称;
            set
            {
                if (string.Equals(_项目名称, value, StringComparison.Ordinal)) return;
                _项目名称 = value;
                RaisePropertyChanged(nameof(项目名称));
            }
        }
        /// <summary>
        /// 发包人名称
        /// </summary>
        public string 发包人名称
        {
            get => _发包人名称;
            set
            {
                if (string.Equals(_发包人名称, value, StringComparison.Ordinal)) return;
                _发包人名称 = value;
                RaisePropertyChanged(nameof(发包人名称));
            }
        }
        /// <summary>
        /// 合同价格
        /// </summary>
        public string 合同价格
        {
            get => _合同价格;
            set
            {
                if (string.Equals(_合同价格, value, StringComparison.Ordinal)) return;
                _合同价格 = value;
                RaisePropertyChanged(nameof(合同价格));
            }
        }
        /// <summary>
        /// 开工日期
        /// </summary>
        public string 开工日期
        {
            get => _开工日期;
            set
            {
                if (string.Equals(_开工日期, value, StringComparison.Ordinal)) return;
                _开工日期 = value;
                RaisePropertyChanged(nameof(开工日期));
            }
        }
        /// <summary>
        /// 竣工日期
        /// </summary>
        public string 竣工日期
        {
            get => _竣工日期;
            set
            {
                if (string.Equals(_竣工日期, value, StringComparison.Ordinal)) return;
                _竣工日期 = value;
                RaisePropertyChanged(nameof(竣工日期));
            }
        }
        /// <summary>
        /// 奖项名称
        /// </summary>
        public string 奖项名称
        {
            get => _奖项名称;
            set
            {
                if (string.Equals(_奖项名称, value, StringComparison.Ordinal)) return;
                _奖项名称 = value;
                RaisePropertyChanged(nameof(奖项名称));
            }
        }
        /// <summary>
        /// 颁发单位
        /// </summary>
        public string 颁发单位
        {
            get => _颁发单位;
            set
            {
                if (string.Equals(_颁发单位, value, StringComparison.Ordinal)) return;
                _颁发单位 = value;
                RaisePropertyChanged(nameof(颁发单位));
            }
        }
        /// <summary>
        /// 获奖时间
        /// </summary>
        public string 获奖时间
        {
            get => _获奖时间;
            set
            {
                if (string.Equals(_获奖时间, value, StringComparison.Ordinal)) return;
                _获奖时间 = value;
                RaisePropertyChanged(nameof(获奖时间));
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注
        {
            get => _备注;
            set
            {
                if (string.Equals(_备注, value, StringComparison.Ordinal)) return;
                _备注 = value;
                RaisePropertyChanged(nameof(备注));
            }
        }
        /// <summary>
        /// 附件列表
        /// </summary>
        public G7BRIRALINCollection<QYK附件> 附件列表
        {
            get => _附件列表;
            set
            {
                // For a different instance the result depends on the collection type's Equals;
                // under reference equality, any new instance notifies even when it holds identical
                // items.
                if (object.Equals(_附件列表, value)) return;
                // A null value is stored as it is, replacing the initial empty collection.
                _附件列表 = value;
                RaisePropertyChanged(nameof(附件列表));
            }
        }
    }
}
