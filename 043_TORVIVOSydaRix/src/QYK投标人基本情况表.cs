/*
 * Stores a flat record of text fields and an attachment list, each exposed through a property
 * whose setter saves the value and calls RaisePropertyChanged only when the value really changes.
 * Every scalar field is a string, so dates, amounts and codes are kept exactly as entered, with no
 * parsing or validation. Listeners reached through BRIRALINLinkModel get one notification per
 * actual edit and none when the same text is assigned again.
 */
using System;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// QYK投标人基本情况表
    /// </summary>
    public class QYK投标人基本情况表 : BRIRALINLinkModel
    {
        /// <summary>
        /// Every string field starts as null, and a setter given "" counts as a change from null
        /// and notifies.
        /// </summary>
        private string _ID;
        private string _投标人名称;
        private string _注册地址;
        private string _邮政编码;
        private string _法定代表人姓名;
        /// <summary>
        /// Kept as raw text with no date format checked, so "2020-01-01" and "2020/1/1" are both
        /// stored unchanged and compare as different.
        /// </summary>
        private string _成立时间;
        private string _统一社会信用代码;
        private string _注册资本;
        private string _基本账户开户银行;
        private string _基本账户银行账号;
        private string _经营范围;
        /// <summary>
        /// Starts as an empty collection, so reading 附件列表 on a new instance yields an empty list
        /// rather than null until the setter replaces it.
        /// </summary>
        private G7BRIRALINCollection<QYK附件> _附件列表 = new G7BRIRALINCollection<QYK附件>();

        /// <summary>
        /// ID
        /// </summary>
        public string ID
        {
            get => _ID;
            set
            {
                // The ordinal comparison is exact and case-sensitive: going from "abc" to "ABC"
                // notifies, and going from null to null does not.
                if (string.Equals(_ID, value, StringComparison.Ordinal)) return;
                _ID = value;
                // Raised after the field is assigned, so a handler reading ID already sees the new
                // value.
                RaisePropertyChanged(nameof(ID));
            }
        }
        /// <summary>
        /// 投标人名称
        /// </summary>
        public string 投标人名称
        {
            get => _投标人名称;
            set
            {
                if (string.Equals(_投标人名称, value, StringComparison.Ordinal)) return;
                _投标人名称 = value;
                RaisePropertyChanged(nameof(投标人名称));
            }
        }
        /// <summary>
        /// 注册地址
        /// </summary>
        public string 注册地址
        {
            get => _注册地址;
            set
            {
                if (string.Equals(_注册地址, value, StringComparison.Ordinal)) return;
                _注册地址 = value;
                RaisePropertyChanged(nameof(注册地址));
            }
        }
        /// <summary>
        /// 邮政编码
        /// </summary>
        public string 邮政编码
        {
            get => _邮政编码;
            set
            {
                if (string.Equals(_邮政编码, value, StringComparison.Ordinal)) return;
                _邮政编码 = value;
                RaisePropertyChanged(nameof(邮政编码));
            }
        }
        /// <summary>
        /// 法定代表人姓名
        /// </summary>
        public string 法定代表人姓名
        {
            get => _法定代表人姓名;
            set
            {
                if (string.Equals(_法定代表人姓名, value, StringComparison.Ordinal)) return;
                _法定代表人姓名 = value;
                RaisePropertyChanged(nameof(法定代表人姓名));
            }
        }
        /// <summary>
        /// 成立时间
        /// </summary>
        public string 成立时间
        {
            get => _成立时间;
            set
            {
                if (string.Equals(_成立时间, value, StringComparison.Ordinal)) return;
                _成立时间 = value;
                RaisePropertyChanged(nameof(成立时间));
            }
        }
        /// <summary>
        /// 统一社会信用代码
        /// </summary>
        public string 统一社会信用代码
        {
            get => _统一社会信用代码;
            set
            {
                if (string.Equals(_统一社会信用代码, value, StringComparison.Ordinal)) return;
                _统一社会信用代码 = value;
                RaisePropertyChanged(nameof(统一社会信用代码));
            }
        }
        /// <summary>
        /// 注册资本
        /// </summary>
        public string 注册资本
        {
            get => _注册资本;
            set
            {
                if (string.Equals(_注册资本, value, StringComparison.Ordinal)) return;
                _注册资本 = value;
                RaisePropertyChanged(nameof(注册资本));
            }
        }
        /// <summary>
        /// 基本账户开户银行
        /// </summary>
        public string 基本账户开户银行
        {
            get => _基本账户开户银行;
            set
            {
                if (string.Equals(_基本账户开户银行, value, StringComparison.Ordinal)) return;
                _基本账户开户银行 = value;
                RaisePropertyChanged(nameof(基本账户开户银行));
            }
        }
        /// <summary>
        /// 基本账户银行账号
        /// </summary>
        public string 基本账户银行账号
        {
            get => _基本账户银行账号;
            set
            {
                if (string.Equals(_基本账户银行账号, value, StringComparison.Ordinal)) return;
                _基本账户银行账号 = value;
                RaisePropertyChanged(nameof(基本账户银行账号));
            }
        }
        /// <summary>
        /// 经营范围
        /// </summary>
        public string 经营范围
        {
            get => _经营范围;
            set
            {
                if (string.Equals(_经营范围, value, StringComparison.Ordinal)) return;
                _经营范围 = value;
                RaisePropertyChanged(nameof(经营范围));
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
                // object.Equals returns true for the same instance or for two nulls, and otherwise
                // defers to the collection's own Equals, so assigning the instance already held
                // does nothing.
                if (object.Equals(_附件列表, value)) return;
                // Null is accepted here and replaces the default empty collection, so readers must
                // not assume 附件列表 is non-null after a set.
                _附件列表 = value;
                RaisePropertyChanged(nameof(附件列表));
            }
        }
    }
}
