/*
 * Company record that extends QYK企业信息 with thirty-seven entry lists, each a G7BRIRALINCollection
 * created empty alongside the object. Because that collection type requires BRIRALINModel entries,
 * every list here carries 唯一标识 and 是否选中 and works with the selection and merge helpers in
 * BRIRALINModelExtension. Every property follows one pattern: the getter hands out the stored
 * collection, and the setter returns early when given the instance it already holds, otherwise
 * stores the new one and calls RaisePropertyChanged with the property's own name. Only replacing a
 * whole list goes through these setters; adding or removing entries is reported by the
 * collection's own CollectionChanged.
 */
using TORVIVO.Framework;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 承插型企业信息
    /// </summary>
    public class QYK企业 : QYK企业信息
    {
        /// <summary>
        /// 承插型企业信息
        /// </summary>
        public QYK企业() : base() { }

        /// <summary>
        /// DebuggerBrowsable Never keeps this backing field out of debugger variable windows so
        /// only the property shows; every backing field in this class carries the same attribute.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员> _项目负责人 = new G7BRIRALINCollection<QYK人员>();
        /// <summary>
        /// 项目负责人
        /// </summary>
        public G7BRIRALINCollection<QYK人员> 项目负责人
        {
            // Hands back the stored reference itself, not a copy, so adding or removing entries
            // through it changes this company's list directly.
            get { return _项目负责人; }
            set
            {
                // Reassigning the instance already held stops here without calling
                // RaisePropertyChanged.
                if (_项目负责人 == value) return;
                // Null is stored like any other value, after which the getter returns null instead
                // of the empty list the field started with.
                _项目负责人 = value;
                // The property name is passed as a string literal, so renaming the property means
                // renaming this literal too.
                RaisePropertyChanged("项目负责人");
            }
        }

        /// <summary>
        /// Each QYK企业 constructs its own empty list here, so two companies never share an entry
        /// list unless the same instance is assigned to both.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员> _项目管理人员 = new G7BRIRALINCollection<QYK人员>();
        /// <summary>
        /// 项目管理人员
        /// </summary>
        public G7BRIRALINCollection<QYK人员> 项目管理人员
        {
            get { return _项目管理人员; }
            set
            {
                // Assigning a list that another property of this or another company already holds
                // makes them share one instance, and edits through either show in both.
                if (_项目管理人员 == value) return;
                _项目管理人员 = value;
                RaisePropertyChanged("项目管理人员");
            }
        }

        /// <summary>
        /// QYK人员 is the element type of fourteen properties in this class; since
        /// MergeBRIRALIN_SelectedItem needs the same T on both sides, selections can be copied
        /// between any two of these person lists.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员> _项目主要人员 = new G7BRIRALINCollection<QYK人员>();
        /// <summary>
        /// 项目主要人员
        /// </summary>
        public G7BRIRALINCollection<QYK人员> 项目主要人员
        {
            // Selection on the returned list builds a new ObservableCollection on each read, so
            // entries added to that result never reach this property.
            get { return _项目主要人员; }
            set
            {
                if (_项目主要人员 == value) return;
                _项目主要人员 = value;
                RaisePropertyChanged("项目主要人员");
            }
        }

        /// <summary>
        /// A QYK人员 object can sit in several of these lists at once; it is then one instance, so
        /// setting its 是否选中 in one list shows in all of them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员> _监理负责人 = new G7BRIRALINCollection<QYK人员>();
        /// <summary>
        /// 监理负责人
        /// </summary>
        public G7BRIRALINCollection<QYK人员> 监理负责人
        {
            get { return _监理负责人; }
            set
            {
                if (_监理负责人 == value) return;
                _监理负责人 = value;
                RaisePropertyChanged("监理负责人");
            }
        }

        /// <summary>
        /// 设计负责人 and 设计负责人列表 further down hold the same element type but are separate collections;
        /// filling one leaves the other as it was.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员> _设计负责人 = new G7BRIRALINCollection<QYK人员>();
        /// <summary>
        /// 设计负责人
        /// </summary>
        public G7BRIRALINCollection<QYK人员> 设计负责人
        {
            get { return _设计负责人; }
            set
            {
                if (_设计负责人 == value) return;
                _设计负责人 = value;
                RaisePropertyChanged("设计负责人");
            }
        }

        /// <summary>
        /// 企业资质 and 企业经营资质 use different element types, so the two-collection merge helpers cannot
        /// be applied across them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK企业资质> _企业资质 = new G7BRIRALINCollection<QYK企业资质>();
        public G7BRIRALINCollection<QYK企业资质> 企业资质
        {
            get { return _企业资质; }
            set
            {
                if (_企业资质 == value) return;
                _企业资质 = value;
                RaisePropertyChanged("企业资质");
            }
        }

        /// <summary>
        /// Created by the field initializer, so the list exists as soon as a QYK企业 is constructed,
        /// even before anything is assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK企业经营资质> _企业经营资质 = new G7BRIRALINCollection<QYK企业经营资质>();
        public G7BRIRALINCollection<QYK企业经营资质> 企业经营资质
        {
            get { return _企业经营资质; }
            set
            {
                if (_企业经营资质 == value) return;
                _企业经营资质 = value;
                RaisePropertyChanged("企业经营资质");
            }
        }

        /// <summary>
        /// Entries keep the order they were added in, and GetBRIRALINModelPropertyNameAndValues
        /// reads values only from the entry at index 0; an empty list yields property names alone.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> _正在施工项目和新承接项目情况 = new G7BRIRALINCollection<QYK正在施工项目和新承接项目情况>();
        public G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> 正在施工项目和新承接项目情况
        {
            get { return _正在施工项目和新承接项目情况; }
            set
            {
                if (_正在施工项目和新承接项目情况 == value) return;
                _正在施工项目和新承接项目情况 = value;
                RaisePropertyChanged("正在施工项目和新承接项目情况");
            }
        }

        /// <summary>
        /// Filtering with WhereItems gives a new collection; assigning it back through this setter
        /// counts as a replacement, so the change is raised and the previous instance is no longer
        /// held here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK安全生产考核合格证> _安全生产考核合格证列表 = new G7BRIRALINCollection<QYK安全生产考核合格证>();
        public G7BRIRALINCollection<QYK安全生产考核合格证> 安全生产考核合格证列表
        {
            get { return _安全生产考核合格证列表; }
            set
            {
                if (_安全生产考核合格证列表 == value) return;
                _安全生产考核合格证列表 = value;
                RaisePropertyChanged("安全生产考核合格证列表");
            }
        }

        /// <summary>
        /// Entries created fresh get a new 唯一标识 each, so a merge into this list matches only
        /// entries whose key was copied or set to the same value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK企业信誉> _企业信誉 = new G7BRIRALINCollection<QYK企业信誉>();
        public G7BRIRALINCollection<QYK企业信誉> 企业信誉
        {
            get { return _企业信誉; }
            set
            {
                if (_企业信誉 == value) return;
                _企业信誉 = value;
                RaisePropertyChanged("企业信誉");
            }
        }

        /// <summary>
        /// 企业业绩 and 二信封企业业绩 below are both QYK企业业绩 lists, so MergeBRIRALIN_SelectedItem can carry
        /// selections from one to the other by 唯一标识.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK企业业绩> _企业业绩 = new G7BRIRALINCollection<QYK企业业绩>();
        public G7BRIRALINCollection<QYK企业业绩> 企业业绩
        {
            get { return _企业业绩; }
            set
            {
                if (_企业业绩 == value) return;
                _企业业绩 = value;
                RaisePropertyChanged("企业业绩");
            }
        }

        /// <summary>
        /// Replacing this list leaves the old entries' selection state on those entries; the new
        /// list brings whatever 是否选中 its own entries carry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK荣誉表彰> _荣誉表彰 = new G7BRIRALINCollection<QYK荣誉表彰>();
        public G7BRIRALINCollection<QYK荣誉表彰> 荣誉表彰
        {
            get { return _荣誉表彰; }
            set
            {
                if (_荣誉表彰 == value) return;
                _荣誉表彰 = value;
                RaisePropertyChanged("荣誉表彰");
            }
        }

        /// <summary>
        /// Starts empty and independent of 企业业绩; nothing in this class copies entries or selections
        /// between the two.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK企业业绩> _二信封企业业绩 = new G7BRIRALINCollection<QYK企业业绩>();
        public G7BRIRALINCollection<QYK企业业绩> 二信封企业业绩
        {
            get { return _二信封企业业绩; }
            set
            {
                if (_二信封企业业绩 == value) return;
                _二信封企业业绩 = value;
                RaisePropertyChanged("二信封企业业绩");
            }
        }

        /// <summary>
        /// GetBRIRALINModelPropertyNames on this list reflects over QYK企业财务状况 itself, not over its
        /// entries, so it returns names even while the list is empty.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK企业财务状况> _财务状况 = new G7BRIRALINCollection<QYK企业财务状况>();
        public G7BRIRALINCollection<QYK企业财务状况> 财务状况
        {
            get { return _财务状况; }
            set
            {
                if (_财务状况 == value) return;
                _财务状况 = value;
                RaisePropertyChanged("财务状况");
            }
        }

        /// <summary>
        /// 诉讼仲裁 holds QYK企业诉讼仲裁 entries, a different type from the QYK企业诉讼 and QYK企业仲裁 lists
        /// further down, so merges cannot pair it with either.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK企业诉讼仲裁> _诉讼仲裁 = new G7BRIRALINCollection<QYK企业诉讼仲裁>();
        public G7BRIRALINCollection<QYK企业诉讼仲裁> 诉讼仲裁
        {
            get { return _诉讼仲裁; }
            set
            {
                if (_诉讼仲裁 == value) return;
                _诉讼仲裁 = value;
                RaisePropertyChanged("诉讼仲裁");
            }
        }

        /// <summary>
        /// 各类证书列表 and 各类证书 both hold QYK各类证书 but are two separate collections, each created empty
        /// here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK各类证书> _各类证书列表 = new G7BRIRALINCollection<QYK各类证书>();
        public G7BRIRALINCollection<QYK各类证书> 各类证书列表
        {
            get { return _各类证书列表; }
            set
            {
                if (_各类证书列表 == value) return;
                _各类证书列表 = value;
                RaisePropertyChanged("各类证书列表");
            }
        }

        /// <summary>
        /// QYK其他投标用证明材料 is the element type of three lists: this one, 主要人员其他投标用证明材料 and 法人信息列表.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK其他投标用证明材料> _其他投标用证明材料 = new G7BRIRALINCollection<QYK其他投标用证明材料>();
        public G7BRIRALINCollection<QYK其他投标用证明材料> 其他投标用证明材料
        {
            get { return _其他投标用证明材料; }
            set
            {
                if (_其他投标用证明材料 == value) return;
                _其他投标用证明材料 = value;
                RaisePropertyChanged("其他投标用证明材料");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK其他投标用证明材料> _主要人员其他投标用证明材料 = new G7BRIRALINCollection<QYK其他投标用证明材料>();
        public G7BRIRALINCollection<QYK其他投标用证明材料> 主要人员其他投标用证明材料
        {
            get { return _主要人员其他投标用证明材料; }
            set
            {
                if (_主要人员其他投标用证明材料 == value) return;
                _主要人员其他投标用证明材料 = value;
                RaisePropertyChanged("主要人员其他投标用证明材料");
            }
        }

        /// <summary>
        /// 授权委托人列表 holds QYK授权委托人 while 授权委托人 holds QYK人员, so the two are unrelated for the merge
        /// helpers despite their similar names.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK授权委托人> _授权委托人列表 = new G7BRIRALINCollection<QYK授权委托人>();
        public G7BRIRALINCollection<QYK授权委托人> 授权委托人列表
        {
            get { return _授权委托人列表; }
            set
            {
                if (_授权委托人列表 == value) return;
                _授权委托人列表 = value;
                RaisePropertyChanged("授权委托人列表");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员> _施工总承包项目经理列表 = new G7BRIRALINCollection<QYK人员>();
        public G7BRIRALINCollection<QYK人员> 施工总承包项目经理列表
        {
            get { return _施工总承包项目经理列表; }
            set
            {
                if (_施工总承包项目经理列表 == value) return;
                _施工总承包项目经理列表 = value;
                RaisePropertyChanged("施工总承包项目经理列表");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员> _设计负责人列表 = new G7BRIRALINCollection<QYK人员>();
        public G7BRIRALINCollection<QYK人员> 设计负责人列表
        {
            get { return _设计负责人列表; }
            set
            {
                if (_设计负责人列表 == value) return;
                _设计负责人列表 = value;
                RaisePropertyChanged("设计负责人列表");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员> _设计成员列表 = new G7BRIRALINCollection<QYK人员>();
        public G7BRIRALINCollection<QYK人员> 设计成员列表
        {
            get { return _设计成员列表; }
            set
            {
                if (_设计成员列表 == value) return;
                _设计成员列表 = value;
                RaisePropertyChanged("设计成员列表");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员> _施工负责人列表 = new G7BRIRALINCollection<QYK人员>();
        public G7BRIRALINCollection<QYK人员> 施工负责人列表
        {
            get { return _施工负责人列表; }
            set
            {
                if (_施工负责人列表 == value) return;
                _施工负责人列表 = value;
                RaisePropertyChanged("施工负责人列表");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员> _施工成员列表 = new G7BRIRALINCollection<QYK人员>();
        public G7BRIRALINCollection<QYK人员> 施工成员列表
        {
            get { return _施工成员列表; }
            set
            {
                if (_施工成员列表 == value) return;
                _施工成员列表 = value;
                RaisePropertyChanged("施工成员列表");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员> _授权委托人 = new G7BRIRALINCollection<QYK人员>();
        public G7BRIRALINCollection<QYK人员> 授权委托人
        {
            get { return _授权委托人; }
            set
            {
                if (_授权委托人 == value) return;
                _授权委托人 = value;
                RaisePropertyChanged("授权委托人");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员> _项目总工列表 = new G7BRIRALINCollection<QYK人员>();
        public G7BRIRALINCollection<QYK人员> 项目总工列表
        {
            get { return _项目总工列表; }
            set
            {
                if (_项目总工列表 == value) return;
                _项目总工列表 = value;
                RaisePropertyChanged("项目总工列表");
            }
        }

        /// <summary>
        /// 法人信息列表 uses QYK其他投标用证明材料 rather than QYK人员, so it merges only with the other two lists
        /// of that type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK其他投标用证明材料> _法人信息列表 = new G7BRIRALINCollection<QYK其他投标用证明材料>();
        public G7BRIRALINCollection<QYK其他投标用证明材料> 法人信息列表
        {
            get { return _法人信息列表; }
            set
            {
                if (_法人信息列表 == value) return;
                _法人信息列表 = value;
                RaisePropertyChanged("法人信息列表");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK各类证书> _各类证书 = new G7BRIRALINCollection<QYK各类证书>();
        public G7BRIRALINCollection<QYK各类证书> 各类证书
        {
            get { return _各类证书; }
            set
            {
                if (_各类证书 == value) return;
                _各类证书 = value;
                RaisePropertyChanged("各类证书");
            }
        }

        /// <summary>
        /// QYK附件 is the element type of this list and of 保证金附件 at the end of the class;
        /// MergeBRIRALIN_SelectedItem_FJ applies to them only if that type derives from
        /// BRIRALINLinkModel.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _智能评材料列表 = new G7BRIRALINCollection<QYK附件>();
        public G7BRIRALINCollection<QYK附件> 智能评材料列表
        {
            get { return _智能评材料列表; }
            set
            {
                if (_智能评材料列表 == value) return;
                _智能评材料列表 = value;
                RaisePropertyChanged("智能评材料列表");
            }
        }

        /// <summary>
        /// 智能评人员列表 is kept apart from 智能评材料列表: QYK人员 entries here, QYK附件 entries there, each with
        /// its own selection state.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员> _智能评人员列表 = new G7BRIRALINCollection<QYK人员>();
        public G7BRIRALINCollection<QYK人员> 智能评人员列表
        {
            get { return _智能评人员列表; }
            set
            {
                if (_智能评人员列表 == value) return;
                _智能评人员列表 = value;
                RaisePropertyChanged("智能评人员列表");
            }
        }

        /// <summary>
        /// WhereItems on this list returns a new G7BRIRALINCollection holding the same entry
        /// objects, so selecting one there also selects it here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK企业管理体系认证> _管理体系认证 = new G7BRIRALINCollection<QYK企业管理体系认证>();
        public G7BRIRALINCollection<QYK企业管理体系认证> 管理体系认证
        {
            get { return _管理体系认证; }
            set
            {
                if (_管理体系认证 == value) return;
                _管理体系认证 = value;
                RaisePropertyChanged("管理体系认证");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK企业工程获奖> _工程获奖 = new G7BRIRALINCollection<QYK企业工程获奖>();
        public G7BRIRALINCollection<QYK企业工程获奖> 工程获奖
        {
            get { return _工程获奖; }
            set
            {
                if (_工程获奖 == value) return;
                _工程获奖 = value;
                RaisePropertyChanged("工程获奖");
            }
        }

        /// <summary>
        /// 企业诉讼 and 企业仲裁 have distinct element types, so a selection merge between them does not
        /// compile.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK企业诉讼> _企业诉讼 = new G7BRIRALINCollection<QYK企业诉讼>();
        public G7BRIRALINCollection<QYK企业诉讼> 企业诉讼
        {
            get { return _企业诉讼; }
            set
            {
                if (_企业诉讼 == value) return;
                _企业诉讼 = value;
                RaisePropertyChanged("企业诉讼");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK企业仲裁> _企业仲裁 = new G7BRIRALINCollection<QYK企业仲裁>();
        public G7BRIRALINCollection<QYK企业仲裁> 企业仲裁
        {
            get { return _企业仲裁; }
            set
            {
                if (_企业仲裁 == value) return;
                _企业仲裁 = value;
                RaisePropertyChanged("企业仲裁");
            }
        }

        /// <summary>
        /// 企业其他材料 holds QYK企业其他材料 entries, a type used by no other property in this class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK企业其他材料> _企业其他材料 = new G7BRIRALINCollection<QYK企业其他材料>();
        public G7BRIRALINCollection<QYK企业其他材料> 企业其他材料
        {
            get { return _企业其他材料; }
            set
            {
                if (_企业其他材料 == value) return;
                _企业其他材料 = value;
                RaisePropertyChanged("企业其他材料");
            }
        }

        /// <summary>
        /// 采购负责人列表 is the last of the fourteen QYK人员 lists; like the others it starts empty, and
        /// the class replaces it only through its setter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员> _采购负责人列表 = new G7BRIRALINCollection<QYK人员>();
        public G7BRIRALINCollection<QYK人员> 采购负责人列表
        {
            get { return _采购负责人列表; }
            set
            {
                if (_采购负责人列表 == value) return;
                _采购负责人列表 = value;
                RaisePropertyChanged("采购负责人列表");
            }
        }

        /// <summary>
        /// This is the last list in the class; setting it replaces only this one and leaves the
        /// other thirty-six untouched.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _保证金附件 = new G7BRIRALINCollection<QYK附件>();
        public G7BRIRALINCollection<QYK附件> 保证金附件
        {
            get { return _保证金附件; }
            set
            {
                if (_保证金附件 == value) return;
                _保证金附件 = value;
                RaisePropertyChanged("保证金附件");
            }
        }
    }
}
