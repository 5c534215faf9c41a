/*
 * Sets up a service of named picker actions over shared company data and keeps that data
 * refreshed. Init builds a G7BRIRALINService, registers every action on it, stores it in
 * GCache.BRIRALIN, loads its data from XML, and subscribes to DataBaseModel.PropertyChanged.
 * RaiseChanged sends the "RaiseBRIRALINChanged" notification, whose handler reruns
 * QYData.InitJsonValue, and then asks the workbench to reload its page. Each registered action
 * opens a dialog around a SelectBRIRALINPageModel that receives a factory; once a QYK企业信息 is
 * chosen, the factory builds a page model from QYData collections filtered to that record's 企业ID.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using TORVIVO.Framework;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// All members are static, so the collections, the QYData instance and the flag are shared by
    /// every caller in the process.
    /// </summary>
    public class G7BRIRALIN
    {
        /// <summary>
        /// As an ObservableCollection, it notifies bound views when items are added or removed, not
        /// only when the property is reassigned.
        /// </summary>
        public static ObservableCollection<QYK企业> 企业 { get; set; } = new ObservableCollection<QYK企业>();
        /// <summary>
        /// The pickers read this property each time a company is chosen, so assigning a new BRIRALINData
        /// here takes effect on the next picker opened.
        /// </summary>
        public static BRIRALINData QYData { get; set; } = new BRIRALINData();
        public static bool IsWebAttachment { get; set; } = true;
        /// <summary>
        /// Call this once before any registered action is used. RegistFuncsToService returns the
        /// instance it was given, so GCache.BRIRALIN holds the fully registered service before
        /// LoadBRIRALINDataFromXml runs on it.
        /// </summary>
        public static void Init()
        {
            GCache.BRIRALIN = RegistFuncsToService(new G7BRIRALINService());
            GCache.BRIRALIN.LoadBRIRALINDataFromXml();

            // Each call to Init adds another anonymous handler, which cannot be removed later.
            // After a second call, every "RaiseBRIRALINChanged" notification would run
            // InitJsonValue twice.
            DataBaseModel.PropertyChanged += (sender, e) =>
            {
                // This literal must match the name sent by RaiseChanged exactly. If either string
                // changes alone, QYData stops refreshing, and no error is raised.
                if (e.PropertyName == "RaiseBRIRALINChanged")
                    QYData.InitJsonValue();
            };
        }

        /// <summary>
        /// Call this after company data changes. The notification that refreshes QYData comes
        /// before the page reload in call order.
        /// </summary>
        public static void RaiseChanged()
        {
            // GCache.Current is passed as the sender. The handler added in Init ignores the sender
            // and checks only the property name.
            DataBaseModel.RaiseDataChanged(GCache.Current, new PropertyChangedEventArgs("RaiseBRIRALINChanged"));
            // The reload is handed to DispatcherHelper.Invoke as a delegate rather than called
            // directly from this method.
            DispatcherHelper.Invoke(() => ServiceManager.WorkBenchService.ReLoadPage());
        }

        /// <summary>
        /// Every Regist call passes a key, a parameterless action and a third string. In most
        /// entries that string names the QYData collection the picker reads. Several differ:
        /// "企业基本证件" passes "企业" while reading 企业资质, and the 辽宁 entries pass "企业资质". Registering the
        /// same key twice here would rely on Regist's own handling of duplicates.
        /// </summary>
        private static IQYKService RegistFuncsToService(IQYKService service)
        {
            // Nothing is read at registration. When the action runs, it creates the window and
            // shows it as a dialog, and the factory reads QYData only after a company is picked.
            // For example, if 企业资质 holds rows with 企业ID A, A and B and the user picks A, the page
            // model receives the two A rows.
            service.Regist("企业基本证件", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 企业资质PageModel(QYData.企业资质.WhereItems(p => p.企业ID == source.企业ID))))), "企业");
            service.Regist("企业经营资质", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 企业经营资质PageModel(QYData.企业经营资质.WhereItems(p => p.企业ID == source.企业ID))))), "企业经营资质");
            service.Regist("二信封企业业绩", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 企业业绩PageModel(QYData.二信封企业业绩.WhereItems(p => p.企业ID == source.企业ID))))), "二信封企业业绩");
            service.Regist("近年完成的类似项目情况", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 企业业绩PageModel(QYData.企业业绩.WhereItems(p => p.企业ID == source.企业ID))))), "企业业绩");
            // Unlike the other 施工总承包项目经理列表 pickers, this one also requires 是否选中 to be true. A
            // selected company with rows that are all unselected yields an empty page model.
            service.Regist("项目总经理企业业绩", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 项目总负责人业绩PageModel(QYData.施工总承包项目经理列表.WhereItems(p => p.企业ID == source.企业ID && (bool)p.是否选中))))), "企业业绩");
            service.Regist("近年财务状况", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 财务状况PageModel(QYData.财务状况.WhereItems(p => p.企业ID == source.企业ID))))), "财务状况");
            service.Regist("企业信誉", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 企业信誉PageModel(QYData.企业信誉.WhereItems(p => p.企业ID == source.企业ID))))), "企业信誉");
            service.Regist("诉讼及仲裁情况", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 诉讼仲裁PageModel(QYData.诉讼仲裁.WhereItems(p => p.企业ID == source.企业ID))))), "诉讼仲裁");
            service.Regist("正在施工的和新承接的项目情况", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 正在施工项目和新承接项目情况PageModel(QYData.正在施工项目和新承接项目情况.WhereItems(p => p.企业ID == source.企业ID))))), "正在施工项目和新承接项目情况");
            service.Regist("项目经理信息", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 项目负责人PageModel(QYData.负责人列表.WhereItems(p => p.企业ID == source.企业ID))))), "负责人列表");
            // This entry and "项目经理信息单选" both read 负责人列表 but hand it to different page models,
            // 单选项目负责人PageModel and 项目负责人单选PageModel.
            service.Regist("单选项目经理信息", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 单选项目负责人PageModel(QYData.负责人列表.WhereItems(p => p.企业ID == source.企业ID))))), "负责人列表");
            // This entry reads 项目主要人员, not 负责人列表, although it passes "负责人列表" as its third
            // argument. "项目主要人员" reads the same collection through 项目管理人员PageModel.
            service.Regist("其他项目经理信息", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 项目负责人PageModel(QYData.项目主要人员.WhereItems(p => p.企业ID == source.企业ID))))), "负责人列表");
            service.Regist("项目管理机构组成", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 项目管理人员PageModel(QYData.项目管理人员.WhereItems(p => p.企业ID == source.企业ID))))), "项目管理人员");
            service.Regist("项目主要人员", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 项目管理人员PageModel(QYData.项目主要人员.WhereItems(p => p.企业ID == source.企业ID))))), "项目主要人员");
            service.Regist("企业其他各类证书信息", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 企业其他各类证书信息PageModel(QYData.各类证书列表.WhereItems(p => p.企业ID == source.企业ID))))), "各类证书列表");
            service.Regist("安全生产考核合格证信息列表", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 安全生产考核合格证信息PageModel(QYData.安全生产考核合格证列表.WhereItems(p => p.企业ID == source.企业ID))))), "安全生产考核合格证列表");
            service.Regist("其他投标用证明材料", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 其他投标用证明材料PageModel(QYData.其他投标用证明材料.WhereItems(p => p.企业ID == source.企业ID))))), "其他投标用证明材料");
            service.Regist("主要人员其他投标用证明材料", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 其他投标用证明材料PageModel(QYData.主要人员其他投标用证明材料.WhereItems(p => p.企业ID == source.企业ID))))), "主要人员其他投标用证明材料");
            service.Regist("授权委托人信息", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 授权委托人信息PageModel(QYData.授权委托人列表.WhereItems(p => p.企业ID == source.企业ID))))), "授权委托人列表");
            // This entry reads 授权委托人, while "授权委托人信息" reads the separate 授权委托人列表 collection with a
            // different page model.
            service.Regist("授权委托人信息_盐城", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 授权委托人PageModel(QYData.授权委托人.WhereItems(p => p.企业ID == source.企业ID))))), "授权委托人");
            // The two collections are filtered separately with the same 企业ID and passed
            // positionally. Swapping the arguments would give the page model each list in the
            // other's place.
            service.Regist("项目负责人及其他管理人员", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 项目负责人及其他管理人员PageModel(QYData.负责人列表.WhereItems(p => p.企业ID == source.企业ID), QYData.项目管理人员.WhereItems(p => p.企业ID == source.企业ID))))), "负责人列表");
            service.Regist("项目负责人及其他管理人员含业绩", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 项目负责人及其他管理人员含业绩PageModel(QYData.负责人列表.WhereItems(p => p.企业ID == source.企业ID), QYData.项目管理人员.WhereItems(p => p.企业ID == source.企业ID))))), "负责人列表");
            // All five lists are filtered by the same chosen 企业ID. The constructor relies on their
            // order: the general-contract manager list first, then the design leaders, design
            // members, construction leaders and construction members.
            service.Regist("施工总承包相关人员信息", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 施工总承包相关人员PageModel(QYData.施工总承包项目经理列表.WhereItems(p => p.企业ID == source.企业ID), QYData.设计负责人列表.WhereItems(p => p.企业ID == source.企业ID), QYData.设计成员列表.WhereItems(p => p.企业ID == source.企业ID), QYData.施工负责人列表.WhereItems(p => p.企业ID == source.企业ID), QYData.施工成员列表.WhereItems(p => p.企业ID == source.企业ID))))), "施工成员列表");
            service.Regist("项目负责人项目总工信息", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 项目负责人项目总工PageModel(QYData.负责人列表.WhereItems(p => p.企业ID == source.企业ID), QYData.项目总工列表.WhereItems(p => p.企业ID == source.企业ID))))), "项目总工列表");
            service.Regist("监理负责人员信息", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 项目负责人PageModel(QYData.监理负责人员列表.WhereItems(p => p.企业ID == source.企业ID))))), "监理负责人员列表");
            service.Regist("设计负责人员信息", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 项目负责人PageModel(QYData.设计负责人员列表.WhereItems(p => p.企业ID == source.企业ID))))), "设计负责人员列表");
            service.Regist("各类证书", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 企业其他各类证书信息PageModel(QYData.各类证书.WhereItems(p => p.企业ID == source.企业ID))))), "各类证书");
            service.Regist("项目经理信息单选", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 项目负责人单选PageModel(QYData.负责人列表.WhereItems(p => p.企业ID == source.企业ID))))), "负责人列表");
            service.Regist("总包项目经理信息单选", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 项目总负责人单选PageModel(QYData.施工总承包项目经理列表.WhereItems(p => p.企业ID == source.企业ID))))), "施工总承包项目经理列表");
            // Legal-representative rows and 授权委托人 rows are filtered by the same company and passed
            // together, so the page can offer both for one selection.
            service.Regist("选择法定代表人及授权委托人单选", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 法定代表人及授权委托人PageModel(QYData.法人信息列表.WhereItems(p => p.企业ID == source.企业ID), QYData.授权委托人.WhereItems(p => p.企业ID == source.企业ID))))), "法人信息列表");
            service.Regist("选择法定代表人附件", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 法定代表人附件PageModel(QYData.法人信息列表.WhereItems(p => p.企业ID == source.企业ID))))), "法人信息列表");
            service.Regist("选择盐城信誉情况", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 盐城企业信誉PageModel(QYData.企业信誉.WhereItems(p => p.企业ID == source.企业ID))))), "企业信誉");
            // Qualifications and 财务状况 for one company go into a single page model. The third
            // argument names only 企业资质.
            service.Regist("选择盐城企业资质及财务状况", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 企业资质及财务状况PageModel(QYData.企业资质.WhereItems(p => p.企业ID == source.企业ID), QYData.财务状况.WhereItems(p => p.企业ID == source.企业ID))))), "企业资质");
            // Ten collections, each filtered to the chosen company, are passed positionally.
            // Adding or reordering one requires the same change to the 辽宁投标人基本信息PageModel
            // constructor.
            service.Regist("辽宁企业基本信息", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 辽宁投标人基本信息PageModel(QYData.基本证件.WhereItems(p => p.企业ID == source.企业ID), QYData.企业资质.WhereItems(p => p.企业ID == source.企业ID), QYData.企业经营资质.WhereItems(p => p.企业ID == source.企业ID), QYData.安全生产考核合格证列表.WhereItems(p => p.企业ID == source.企业ID), QYData.管理体系认证.WhereItems(p => p.企业ID == source.企业ID), QYData.工程获奖.WhereItems(p => p.企业ID == source.企业ID), QYData.工程荣誉表彰.WhereItems(p => p.企业ID == source.企业ID), QYData.企业诉讼.WhereItems(p => p.企业ID == source.企业ID), QYData.企业仲裁.WhereItems(p => p.企业ID == source.企业ID), QYData.企业其他材料.WhereItems(p => p.企业ID == source.企业ID))))), "企业资质");
            service.Regist("辽宁项目管理机构", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 辽宁项目管理机构人员PageModel(QYData.负责人列表.WhereItems(p => p.企业ID == source.企业ID), QYData.项目管理人员.WhereItems(p => p.企业ID == source.企业ID))))), "企业资质");
            service.Regist("辽宁工程获奖", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 工程获奖PageModel(QYData.工程获奖.WhereItems(p => p.企业ID == source.企业ID))))), "工程获奖");
            service.Regist("辽宁荣誉表彰", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 荣誉表彰PageModel(QYData.工程荣誉表彰.WhereItems(p => p.企业ID == source.企业ID))))), "工程荣誉表彰");
            // The five lists match 辽宁总承包项目管理机构人员PageModel's parameter order. 采购负责人列表 is read here
            // and by no other entry.
            service.Regist("辽宁总承包项目管理机构", () => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel((QYK企业信息 source) => new 辽宁总承包项目管理机构人员PageModel(QYData.负责人列表.WhereItems(p => p.企业ID == source.企业ID), QYData.设计负责人列表.WhereItems(p => p.企业ID == source.企业ID), QYData.施工负责人列表.WhereItems(p => p.企业ID == source.企业ID), QYData.采购负责人列表.WhereItems(p => p.企业ID == source.企业ID), QYData.项目管理人员.WhereItems(p => p.企业ID == source.企业ID))))), "企业资质");

            // Returning the same instance lets Init assign and use the registered service in one
            // expression.
            return service; 
        }
    }
}
