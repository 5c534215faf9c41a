/*
 * Defines change-notifying record models for query results. BRIRALINLinkModel holds six string
 * fields plus a computed 操作 value, and three of the record classes derive from it. The other two
 * derive from QYK附件. Every record class owns a 附件 collection of QYK附件 and overrides
 * OnPropertyChanged. When a change notification named 是否选中 arrives, it pushes the record's
 * selection value onto that collection through BRIRALINModelExtension.SetIsCheckedTo. Each setter
 * compares the new value with the stored one and stays silent when they are equal, so
 * notifications fire only on a real change.
 */
using System;
using System.Diagnostics;
using TORVIVO.Framework;

namespace TORVIVO.CompanyPkg
{
    #region BRIRALINModel

    /// <summary>
    /// Stores enterprise, address, file and raw-data strings. It also derives 操作 from 获取地址 and the
    /// G7BRIRALIN.IsWebAttachment flag. QYK人员社保信息, QYK荣誉表彰 and QYK人员特种作业资格 inherit all of this, so
    /// a change here reaches all three.
    /// </summary>
    public class BRIRALINLinkModel : BRIRALINModel
    {
        #region 属性
        /// <summary>
        /// 企业ID
        /// </summary>
        public string 企业ID
        {
            get { return _企业ID; }
            set
            {
                // Ordinal comparison is exact, case-sensitive and culture-free. Null equals null,
                // so assigning null twice raises nothing. Null and "" differ, so switching between
                // them raises a notification. Example: setting "abc" and then "ABC" raises 企业ID
                // twice.
                if (StringComparer.Ordinal.Equals(_企业ID, value)) return;
                _企业ID = value;
                RaisePropertyChanged("企业ID");
            }
        }

        /// <summary>
        /// 企业名称
        /// </summary>
        public string 企业名称
        {
            get { return _企业名称; }
            set
            {
                // Same guard as 企业ID. A repeated assignment of an identical name is a no-op and
                // raises no event.
                if (StringComparer.Ordinal.Equals(_企业名称, value)) return;
                _企业名称 = value;
                RaisePropertyChanged("企业名称");
            }
        }

        /// <summary>
        /// 获取地址
        /// </summary>
        public string 获取地址
        {
            get { return _获取地址; }
            set
            {
                // The guard compares ordinally, so null to "" counts as a change here. Both of
                // those values still give 未上传 for 操作, so 操作 is re-notified even though its shown
                // text is unchanged.
                if (StringComparer.Ordinal.Equals(_获取地址, value)) return;
                _获取地址 = value;
                // 操作 has no backing field and is computed from 获取地址, so it must be announced
                // whenever the address changes. Without this line a bound view would keep the old
                // action. Example: 获取地址 going from "" to a non-empty string flips 操作 from 未上传 to
                // 查看 (with web attachments on), and only this notification tells the view.
                RaisePropertyChanged("操作");
                RaisePropertyChanged("获取地址");
            }
        }

        /// <summary>
        /// 文件ID
        /// </summary>
        public string 文件ID
        {
            get { return _文件ID; }
            set
            {
                // Same guard pattern. 文件ID does not feed into 操作, so only its own name is raised.
                if (StringComparer.Ordinal.Equals(_文件ID, value)) return;
                _文件ID = value;
                RaisePropertyChanged("文件ID");
            }
        }

        /// <summary>
        /// 原始数据
        /// </summary>
        public string 原始数据
        {
            get { return _原始数据; }
            set
            {
                // Stores the raw text as given, with no parsing or trimming. Only exact ordinal
                // changes raise 原始数据.
                if (StringComparer.Ordinal.Equals(_原始数据, value)) return;
                _原始数据 = value;
                RaisePropertyChanged("原始数据");
            }
        }

        /// <summary>
        /// 图片文件ID
        /// </summary>
        public string PicFileIDs
        {
            get { return _PicFileIDs; }
            set
            {
                // Holds the picture file IDs as one string. Any splitting of that string happens
                // outside this setter.
                if (StringComparer.Ordinal.Equals(_PicFileIDs, value)) return;
                _PicFileIDs = value;
                RaisePropertyChanged("PicFileIDs");
            }
        }
        #endregion

        #region 操作
        /// <summary>
        /// 操作
        /// </summary>
        public g7string 操作
        {
            // 操作 is computed, never stored. When G7BRIRALIN.IsWebAttachment is true, a null or empty
            // 获取地址 gives 未上传 (not editable) and any other address gives 查看 (editable). When it is
            // false, every read returns a new empty g7string with Edit false, so the view gets no
            // action on that row.
            get { return G7BRIRALIN.IsWebAttachment ? (string.IsNullOrEmpty(获取地址) ? 未上传 : 查看) : new g7string("") { Edit = false }; }
        }

        #region 操作对象
        /// <summary>
        /// These two instances are static, so every row that shows 查看 returns the very same object,
        /// and likewise for 未上传. Changing Edit or the text on one of them would change it for all
        /// rows at once. The not-web-attachment branch of 操作 instead builds a new object on each
        /// read.
        /// </summary>
        private static readonly g7string 查看 = new g7string("查看") { Edit = true };
        private static readonly g7string 未上传 = new g7string("未上传") { Edit = false };
        #endregion
        #endregion

        /// <summary>
        /// Hides the backing fields from debugger variable windows so only the properties show.
        /// Writing a field directly, instead of through its property, skips both the equality guard
        /// and the change notification.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _企业ID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _企业名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _获取地址;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _文件ID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _原始数据;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _PicFileIDs;
    }

    /// <summary>
    /// 查询-人员其他职业岗位资格(行业管理专业管理人员) 响应报文子节点实体
    /// </summary>
    public class QYK人员职业岗位资格 : QYK附件
    {
        #region 本类属性
        /// <summary>
        /// 姓名
        /// </summary>
        public string 姓名
        {
            // Same getter/setter shape as the link model. Values are plain strings, so dates such
            // as 发证日期 and 证书失效日期 are kept unparsed and compared ordinally.
            get { return _姓名; }
            set
            {
                if (StringComparer.Ordinal.Equals(_姓名, value)) return;
                _姓名 = value;
                RaisePropertyChanged("姓名");
            }
        }

        /// <summary>
        /// 证书名称
        /// </summary>
        public string 证书名称
        {
            get { return _证书名称; }
            set
            {
                if (StringComparer.Ordinal.Equals(_证书名称, value)) return;
                _证书名称 = value;
                RaisePropertyChanged("证书名称");
            }
        }

        /// <summary>
        /// 证书编号
        /// </summary>
        public string 证书编号
        {
            get { return _证书编号; }
            set
            {
                if (StringComparer.Ordinal.Equals(_证书编号, value)) return;
                _证书编号 = value;
                RaisePropertyChanged("证书编号");
            }
        }

        /// <summary>
        /// 发证机关
        /// </summary>
        public string 发证机关
        {
            get { return _发证机关; }
            set
            {
                if (StringComparer.Ordinal.Equals(_发证机关, value)) return;
                _发证机关 = value;
                RaisePropertyChanged("发证机关");
            }
        }

        /// <summary>
        /// 发证日期
        /// </summary>
        public string 发证日期
        {
            get { return _发证日期; }
            set
            {
                // Dates are strings here. "2020-01-01" and "2020-1-1" count as different values
                // and raise a notification even if they denote the same day.
                if (StringComparer.Ordinal.Equals(_发证日期, value)) return;
                _发证日期 = value;
                RaisePropertyChanged("发证日期");
            }
        }

        /// <summary>
        /// 证书失效日期
        /// </summary>
        public string 证书失效日期
        {
            get { return _证书失效日期; }
            set
            {
                if (StringComparer.Ordinal.Equals(_证书失效日期, value)) return;
                _证书失效日期 = value;
                RaisePropertyChanged("证书失效日期");
            }
        }

        /// <summary>
        /// 资格大类
        /// </summary>
        public string 资格大类
        {
            get { return _资格大类; }
            set
            {
                if (StringComparer.Ordinal.Equals(_资格大类, value)) return;
                _资格大类 = value;
                RaisePropertyChanged("资格大类");
            }
        }

        /// <summary>
        /// Starts as an empty collection, so a new record already has a target for the selection
        /// cascade. This class derives from QYK附件 and also holds items of QYK附件, so a record and
        /// its attachments share a base type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();
        /// <summary>
        /// 人员(项目)资格证附件
        /// </summary>
        public G7BRIRALINCollection<QYK附件> 附件
        {
            get { return _附件; }
            set
            {
                // Object.Equals returns true for two nulls or the same instance. Otherwise it
                // defers to the collection's Equals. Swapping in a different collection raises 附件
                // but does not copy the record's current 是否选中 onto the new items; they only follow
                // on the next 是否选中 change.
                if (Object.Equals(_附件, value)) return;
                _附件 = value;
                RaisePropertyChanged("附件");
            }
        }
        /// <summary>
        /// 全选
        /// </summary>
        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any exception from reading 是否选中 or from the cascade, such as a failed cast, is
            // caught below, so the notification does not propagate an error to whoever raised it.
            try
            {
                // Only the name 是否选中 triggers work, compared with ordinal string equality. Changes
                // to 附件 or any other property pass through with no action.
                if (e.PropertyName == "是否选中")
                {
                    // Casts 是否选中 to Boolean and hands it with the current 附件 collection to
                    // BRIRALINModelExtension.SetIsCheckedTo. If 附件 has been replaced, the cascade
                    // reaches whichever collection is assigned at this moment.
                    BRIRALINModelExtension.SetIsCheckedTo(附件, (Boolean)是否选中);
                }
            }
            catch (Exception ex)
            {
                // The error is logged through ServiceManager.LogError and then swallowed. If the
                // cascade stops part-way, the attachments keep whatever state they reached.
                ServiceManager.LogError(ex);
            }
        }
        #endregion

        /// <summary>
        /// Backing fields for the properties above, hidden from the debugger like those in the link
        /// model. All are written only by their own setters.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _姓名;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _证书名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _证书编号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _发证机关;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _发证日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _证书失效日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资格大类;
    }

    /// <summary>
    /// 查询-人员注册执业资格信息 响应报文子节点实体
    /// </summary>
    public class QYK人员注册执业资格 : QYK附件
    {
        #region 本类属性
        /// <summary>
        /// 姓名
        /// </summary>
        public string 姓名
        {
            // Same guarded setter pattern. The code pairs in this class (注册执业名称代码, 专业代码) are
            // stored independently of their display names, so setting one does not update the
            // other.
            get { return _姓名; }
            set
            {
                if (StringComparer.Ordinal.Equals(_姓名, value)) return;
                _姓名 = value;
                RaisePropertyChanged("姓名");
            }
        }

        /// <summary>
        /// 注册执业名称
        /// </summary>
        public string 注册执业名称
        {
            get { return _注册执业名称; }
            set
            {
                if (StringComparer.Ordinal.Equals(_注册执业名称, value)) return;
                _注册执业名称 = value;
                RaisePropertyChanged("注册执业名称");
            }
        }

        /// <summary>
        /// 专业
        /// </summary>
        public string 专业
        {
            get { return _专业; }
            set
            {
                if (StringComparer.Ordinal.Equals(_专业, value)) return;
                _专业 = value;
                RaisePropertyChanged("专业");
            }
        }

        /// <summary>
        /// 编号
        /// </summary>
        public string 编号
        {
            get { return _编号; }
            set
            {
                if (StringComparer.Ordinal.Equals(_编号, value)) return;
                _编号 = value;
                RaisePropertyChanged("编号");
            }
        }

        /// <summary>
        /// 聘用企业
        /// </summary>
        public string 聘用企业
        {
            get { return _聘用企业; }
            set
            {
                if (StringComparer.Ordinal.Equals(_聘用企业, value)) return;
                _聘用企业 = value;
                RaisePropertyChanged("聘用企业");
            }
        }

        /// <summary>
        /// 注册日期
        /// </summary>
        public string 注册日期
        {
            get { return _注册日期; }
            set
            {
                if (StringComparer.Ordinal.Equals(_注册日期, value)) return;
                _注册日期 = value;
                RaisePropertyChanged("注册日期");
            }
        }

        /// <summary>
        /// 有效期至
        /// </summary>
        public string 有效期至
        {
            get { return _有效期至; }
            set
            {
                if (StringComparer.Ordinal.Equals(_有效期至, value)) return;
                _有效期至 = value;
                RaisePropertyChanged("有效期至");
            }
        }

        /// <summary>
        /// 注册执业名称代码
        /// </summary>
        public string 注册执业名称代码
        {
            get { return _注册执业名称代码; }
            set
            {
                // Independent of 注册执业名称; keeping the name and its code consistent is left to
                // whoever assigns them.
                if (StringComparer.Ordinal.Equals(_注册执业名称代码, value)) return;
                _注册执业名称代码 = value;
                RaisePropertyChanged("注册执业名称代码");
            }
        }

        /// <summary>
        /// 专业代码
        /// </summary>
        public string 专业代码
        {
            get { return _专业代码; }
            set
            {
                if (StringComparer.Ordinal.Equals(_专业代码, value)) return;
                _专业代码 = value;
                RaisePropertyChanged("专业代码");
            }
        }

        /// <summary>
        /// 注册执业级别
        /// </summary>
        public string 注册执业级别
        {
            get { return _注册执业级别; }
            set
            {
                if (StringComparer.Ordinal.Equals(_注册执业级别, value)) return;
                _注册执业级别 = value;
                RaisePropertyChanged("注册执业级别");
            }
        }

        /// <summary>
        /// Starts empty so the selection cascade has a target on a new record. Like the previous
        /// class, it derives from QYK附件 and holds a collection of the same base type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();
        /// <summary>
        /// 取证附件
        /// </summary>
        public G7BRIRALINCollection<QYK附件> 附件
        {
            get { return _附件; }
            set
            {
                // Same Object.Equals guard as the other 附件 setters. A replaced collection does not
                // pick up the current selection until 是否选中 changes again.
                if (Object.Equals(_附件, value)) return;
                _附件 = value;
                RaisePropertyChanged("附件");
            }
        }
        /// <summary>
        /// 全选
        /// </summary>
        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Same cascade as the previous class: only a 是否选中 notification pushes the record's
            // selection into 附件, and any error is caught.
            try
            {
                if (e.PropertyName == "是否选中")
                {
                    // Reads the selection at the time of the notification and passes the currently
                    // assigned collection, not the one created at construction if it was replaced.
                    BRIRALINModelExtension.SetIsCheckedTo(附件, (Boolean)是否选中);
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed. A failure leaves the attachments partly updated rather
                // than reverting them.
                ServiceManager.LogError(ex);
            }
        }
        #endregion

        /// <summary>
        /// Backing fields written only through the guarded setters above.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _姓名;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册执业名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _专业;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _编号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _聘用企业;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _有效期至;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册执业名称代码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _专业代码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册执业级别;
    }

    /// <summary>
    /// This is a social insurance record. It inherits the company, address and 操作 state from
    /// BRIRALINLinkModel and keeps its own attachment list whose selection follows the record.
    /// </summary>
    public class QYK人员社保信息 : BRIRALINLinkModel
    {
        #region 本类属性
        /// <summary>
        /// 人员ID
        /// </summary>
        public string 人员ID
        {
            // This class adds its own fields on top of the inherited link fields. Its 操作 still
            // comes from the inherited 获取地址, so setting these fields never changes 操作.
            get { return _人员ID; }
            set
            {
                if (StringComparer.Ordinal.Equals(_人员ID, value)) return;
                _人员ID = value;
                RaisePropertyChanged("人员ID");
            }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        public string 姓名
        {
            get { return _姓名; }
            set
            {
                if (StringComparer.Ordinal.Equals(_姓名, value)) return;
                _姓名 = value;
                RaisePropertyChanged("姓名");
            }
        }

        /// <summary>
        /// 证件号码
        /// </summary>
        public string 证件号码
        {
            get { return _证件号码; }
            set
            {
                if (StringComparer.Ordinal.Equals(_证件号码, value)) return;
                _证件号码 = value;
                RaisePropertyChanged("证件号码");
            }
        }

        /// <summary>
        /// 参保单位名称
        /// </summary>
        public string 参保单位名称
        {
            get { return _参保单位名称; }
            set
            {
                if (StringComparer.Ordinal.Equals(_参保单位名称, value)) return;
                _参保单位名称 = value;
                RaisePropertyChanged("参保单位名称");
            }
        }

        /// <summary>
        /// 参保年月至
        /// </summary>
        public string 参保年月至
        {
            get { return _参保年月至; }
            set
            {
                // A string end-of-coverage month. Ordinal comparison means formatting differences
                // count as a change.
                if (StringComparer.Ordinal.Equals(_参保年月至, value)) return;
                _参保年月至 = value;
                RaisePropertyChanged("参保年月至");
            }
        }
        #endregion
        #region 附件
        /// <summary>
        /// A separate attachment list from anything in the base link model. It starts empty, so the
        /// override below always has a collection to pass unless 附件 is set to null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();
        /// <summary>
        /// 社保附件
        /// </summary>
        public G7BRIRALINCollection<QYK附件> 附件
        {
            get { return _附件; }
            set
            {
                // Same guard as the other 附件 setters: it is skipped for the same instance or two
                // nulls, and a new collection is not synced with the current selection.
                if (Object.Equals(_附件, value)) return;
                _附件 = value;
                RaisePropertyChanged("附件");
            }
        }
        #endregion
        /// <summary>
        /// 全选
        /// </summary>
        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Overrides the handler that BRIRALINLinkModel inherits without overriding. Only 是否选中
            // is acted on, and failures are logged instead of thrown.
            try
            {
                if (e.PropertyName == "是否选中")
                {
                    // Passes the current 附件 and the selection value cast to Boolean.
                    BRIRALINModelExtension.SetIsCheckedTo(附件, (Boolean)是否选中);
                }
            }
            catch (Exception ex)
            {
                // Swallowed after logging. The record's own 是否选中 stays changed even if its
                // attachments did not follow.
                ServiceManager.LogError(ex);
            }
        }
        /// <summary>
        /// Backing fields for the person and insurance properties. The inherited fields live in
        /// BRIRALINLinkModel.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _人员ID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _姓名;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _证件号码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _参保单位名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _参保年月至;
    }

    /// <summary>
    /// This is an award record built on BRIRALINLinkModel. Its attachments follow the record's
    /// selection.
    /// </summary>
    public class QYK荣誉表彰 : BRIRALINLinkModel
    {
        #region 本类属性
        /// <summary>
        /// 获奖主体名称
        /// </summary>
        public string 获奖主体名称
        {
            // Award fields use the same guarded pattern. 获奖时间 is a string, so no date validation
            // happens on assignment.
            get { return _获奖主体名称; }
            set
            {
                if (StringComparer.Ordinal.Equals(_获奖主体名称, value)) return;
                _获奖主体名称 = value;
                RaisePropertyChanged("获奖主体名称");
            }
        }

        /// <summary>
        /// 奖项名称
        /// </summary>
        public string 奖项名称
        {
            get { return _奖项名称; }
            set
            {
                if (StringComparer.Ordinal.Equals(_奖项名称, value)) return;
                _奖项名称 = value;
                RaisePropertyChanged("奖项名称");
            }
        }

        /// <summary>
        /// 颁奖单位
        /// </summary>
        public string 颁奖单位
        {
            get { return _颁奖单位; }
            set
            {
                if (StringComparer.Ordinal.Equals(_颁奖单位, value)) return;
                _颁奖单位 = value;
                RaisePropertyChanged("颁奖单位");
            }
        }

        /// <summary>
        /// 获奖时间
        /// </summary>
        public string 获奖时间
        {
            get { return _获奖时间; }
            set
            {
                if (StringComparer.Ordinal.Equals(_获奖时间, value)) return;
                _获奖时间 = value;
                RaisePropertyChanged("获奖时间");
            }
        }
        #endregion
        #region 附件
        /// <summary>
        /// Starts empty so the selection cascade below always has a collection on a new record.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();
        /// <summary>
        /// 奖项附件
        /// </summary>
        public G7BRIRALINCollection<QYK附件> 附件
        {
            get { return _附件; }
            set
            {
                // Reference-or-Equals guard. Replacing the list raises 附件 without pushing the
                // record's current selection into it.
                if (Object.Equals(_附件, value)) return;
                _附件 = value;
                RaisePropertyChanged("附件");
            }
        }
        #endregion
        /// <summary>
        /// 全选
        /// </summary>
        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Identical selection cascade to the other record types: only 是否选中 triggers it, and
            // exceptions are caught.
            try
            {
                if (e.PropertyName == "是否选中")
                {
                    // Reads 是否选中 at this moment and applies it to whatever collection 附件 currently
                    // holds.
                    BRIRALINModelExtension.SetIsCheckedTo(附件, (Boolean)是否选中);
                }
            }
            catch (Exception ex)
            {
                // Logged through ServiceManager.LogError and not rethrown.
                ServiceManager.LogError(ex);
            }
        }

        /// <summary>
        /// Backing fields for the award properties, written only by their setters.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _获奖主体名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _奖项名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _颁奖单位;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _获奖时间;
    }

    /// <summary>
    /// This is a special operation qualification record built on BRIRALINLinkModel. It has the same
    /// select-all cascade onto 附件.
    /// </summary>
    public class QYK人员特种作业资格 : BRIRALINLinkModel
    {
        #region 本类属性
        /// <summary>
        /// 人员ID
        /// </summary>
        public string 人员ID
        {
            // Same guarded setter. Each value-and-code pair (资格证书代码, 专业 and 专业代码) is stored
            // separately, with no link kept between name and code.
            get { return _人员ID; }
            set
            {
                if (StringComparer.Ordinal.Equals(_人员ID, value)) return;
                _人员ID = value;
                RaisePropertyChanged("人员ID");
            }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        public string 姓名
        {
            get { return _姓名; }
            set
            {
                if (StringComparer.Ordinal.Equals(_姓名, value)) return;
                _姓名 = value;
                RaisePropertyChanged("姓名");
            }
        }

        /// <summary>
        /// 证件号码
        /// </summary>
        public string 证件号码
        {
            get { return _证件号码; }
            set
            {
                if (StringComparer.Ordinal.Equals(_证件号码, value)) return;
                _证件号码 = value;
                RaisePropertyChanged("证件号码");
            }
        }

        /// <summary>
        /// 证书名称
        /// </summary>
        public string 证书名称
        {
            get { return _证书名称; }
            set
            {
                if (StringComparer.Ordinal.Equals(_证书名称, value)) return;
                _证书名称 = value;
                RaisePropertyChanged("证书名称");
            }
        }

        /// <summary>
        /// 证书编号
        /// </summary>
        public string 证书编号
        {
            get { return _证书编号; }
            set
            {
                if (StringComparer.Ordinal.Equals(_证书编号, value)) return;
                _证书编号 = value;
                RaisePropertyChanged("证书编号");
            }
        }

        /// <summary>
        /// 资格证书代码
        /// </summary>
        public string 资格证书代码
        {
            get { return _资格证书代码; }
            set
            {
                if (StringComparer.Ordinal.Equals(_资格证书代码, value)) return;
                _资格证书代码 = value;
                RaisePropertyChanged("资格证书代码");
            }
        }

        /// <summary>
        /// 专业
        /// </summary>
        public string 专业
        {
            get { return _专业; }
            set
            {
                if (StringComparer.Ordinal.Equals(_专业, value)) return;
                _专业 = value;
                RaisePropertyChanged("专业");
            }
        }

        /// <summary>
        /// 专业代码
        /// </summary>
        public string 专业代码
        {
            get { return _专业代码; }
            set
            {
                if (StringComparer.Ordinal.Equals(_专业代码, value)) return;
                _专业代码 = value;
                RaisePropertyChanged("专业代码");
            }
        }

        /// <summary>
        /// 有效期
        /// </summary>
        public string 有效期
        {
            get { return _有效期; }
            set
            {
                // A string validity period stored as given. No expiry check is made here.
                if (StringComparer.Ordinal.Equals(_有效期, value)) return;
                _有效期 = value;
                RaisePropertyChanged("有效期");
            }
        }
        #endregion
        #region 附件
        /// <summary>
        /// Starts empty so a new record has a target for the cascade.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();
        /// <summary>
        /// 特种作业资格附件
        /// </summary>
        public G7BRIRALINCollection<QYK附件> 附件
        {
            get { return _附件; }
            set
            {
                // Same guard as the other 附件 setters. A replaced list only follows the selection
                // after the next 是否选中 change.
                if (Object.Equals(_附件, value)) return;
                _附件 = value;
                RaisePropertyChanged("附件");
            }
        }
        #endregion
        /// <summary>
        /// 全选
        /// </summary>
        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Same cascade as the other record types: a 是否选中 notification drives
            // BRIRALINModelExtension.SetIsCheckedTo on 附件, and errors are logged.
            try
            {
                if (e.PropertyName == "是否选中")
                {
                    // The cast to Boolean happens at this point, so a failed cast is caught by the
                    // handler below.
                    BRIRALINModelExtension.SetIsCheckedTo(附件, (Boolean)是否选中);
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed. Attachments may be left partly updated.
                ServiceManager.LogError(ex);
            }
        }

        /// <summary>
        /// Backing fields for the special operation qualification properties, written only by their
        /// setters.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _人员ID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _姓名;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _证件号码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _证书名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _证书编号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资格证书代码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _专业;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _专业代码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _有效期;
    }
    #endregion
}
