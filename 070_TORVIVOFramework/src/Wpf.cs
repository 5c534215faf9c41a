using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TORVIVO.Tests")]

namespace TORVIVO.Framework
{
    /// <summary>
    /// Base of the programs' App (App.xaml root). OnStartup creates the shell window with CreateShell and makes it the
    /// application's MainWindow (it is not shown here: the App shows it when its start work is done).
    /// </summary>
    public class GApplication : Application
    {
        protected virtual Window CreateShell()
        {
            return null;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Views show a page model's Browser through {Binding Browser}: a WinForms control, hosted by BrowserHost.
            Resources.Add(new DataTemplateKey(typeof(Browser)), new DataTemplate(typeof(Browser)) { VisualTree = new FrameworkElementFactory(typeof(BrowserHost)) });
            base.OnStartup(e);
            var shell = CreateShell();
            if (shell == null) return;
            this.MainWindow = shell;
            // The splash window is only hidden, so the program ends with the shell.
            this.ShutdownMode = ShutdownMode.OnMainWindowClose;
        }

        /// <summary>Runs the action on the UI thread (directly when already on it or when no application runs).</summary>
        public static void Invoke(Action action)
        {
            var dispatcher = Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess()) action();
            else OnDispatcher(() => dispatcher.Invoke(action));
        }

        public static void Invoke(Action action, DispatcherPriority priority)
        {
            var dispatcher = Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess()) action();
            else OnDispatcher(() => dispatcher.Invoke(action, priority));
        }

        public static T Invoke<T>(Func<T> func)
        {
            var dispatcher = Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess()) return func();
            T result = default(T);
            OnDispatcher(() => result = dispatcher.Invoke(func));
            return result;
        }

        public static T Invoke<T>(Func<T> func, DispatcherPriority priority)
        {
            var dispatcher = Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess()) return func();
            T result = default(T);
            OnDispatcher(() => result = dispatcher.Invoke(func, priority));
            return result;
        }

        // Mono's WindowsBase lacks the Dispatcher.Invoke overloads of .NET 4.5: the calls sit in lambdas so that a
        // method which only tests Current is compiled without them.
        private static void OnDispatcher(Action call) { call(); }

        /// <summary>Routes the page model type to the view type, before the naming rules (views may live elsewhere).</summary>
        public static void RegistPageRoutingRule(Type pageModel, Type view)
        {
            PageRouter.Regist(pageModel, view);
        }
    }

    /// <summary>
    /// Finds the view of a page model type: a registered rule first, then by name — `PM_X` → `X`, `XPageModel` →
    /// `XPage` or `X`, `XModel` → `X` — looked up in the model's namespace in its own assembly, then by name in every
    /// loaded assembly; a base type's view serves a derived model that has none of its own. A rule registered for the
    /// view found routes it on to another view.
    /// </summary>
    internal static class PageRouter
    {
        private static readonly Dictionary<Type, Type> rules = new Dictionary<Type, Type>();
        private static readonly Dictionary<Type, Type> cache = new Dictionary<Type, Type>();

        internal static void Regist(Type pageModel, Type view)
        {
            lock (rules)
            {
                rules[pageModel] = view;
                cache.Clear();
            }
        }

        internal static IEnumerable<string> ViewNames(string modelName)
        {
            if (modelName.StartsWith("PM_") && modelName.Length > 3) yield return modelName.Substring(3);
            if (modelName.EndsWith("PageModel") && modelName.Length > 9)
            {
                yield return modelName.Substring(0, modelName.Length - 5);
                yield return modelName.Substring(0, modelName.Length - 9);
            }
            else if (modelName.EndsWith("Model") && modelName.Length > 5) yield return modelName.Substring(0, modelName.Length - 5);
        }

        internal static Type FindView(Type modelType)
        {
            var view = FindViewByModel(modelType);
            // A rule may also route the view found to another view (one module replacing another's view).
            for (int i = 0; view != null && i < 8; i++)
            {
                Type next;
                lock (rules)
                {
                    if (!rules.TryGetValue(view, out next) || next == view) break;
                }
                view = next;
            }
            return view;
        }

        private static Type FindViewByModel(Type modelType)
        {
            lock (rules)
            {
                Type found;
                if (cache.TryGetValue(modelType, out found)) return found;
            }
            Type view = null;
            // Abstract bases (WpfPageModel, PageModelBase, NotifyModel ...) have no views of their own.
            for (var t = modelType; view == null && t != null && t != typeof(object); t = t.BaseType)
            {
                lock (rules)
                {
                    if (rules.TryGetValue(t, out view)) break;
                }
                if (t.IsAbstract) continue;
                var names = ViewNames(t.Name).ToList();
                view = names.Select(n => t.Assembly.GetType(Qualified(t, n))).FirstOrDefault(p => p != null)
                    ?? names.Select(n => FindInLoaded(p => p.FullName == Qualified(t, n))).FirstOrDefault(p => p != null)
                    ?? names.Select(n => FindInLoaded(p => p.Name == n)).FirstOrDefault(p => p != null);
            }
            if (view != null) lock (rules) cache[modelType] = view;
            return view;
        }

        private static string Qualified(Type model, string name)
        {
            return string.IsNullOrEmpty(model.Namespace) ? name : model.Namespace + "." + name;
        }

        private static Type FindInLoaded(Func<Type, bool> match)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException ex) { types = ex.Types.Where(p => p != null).ToArray(); }
                var view = types.FirstOrDefault(p => !p.IsAbstract && match(p) && p.GetConstructor(Type.EmptyTypes) != null);
                if (view != null) return view;
            }
            return null;
        }

        internal static object CreateView(object pageModel)
        {
            if (pageModel == null) throw new ArgumentNullException(nameof(pageModel));
            var viewType = FindView(pageModel.GetType());
            if (viewType == null) throw new InvalidOperationException(string.Format("没有找到页面模型 {0} 对应的视图", pageModel.GetType().FullName));
            var view = Activator.CreateInstance(viewType);
            var element = view as FrameworkElement;
            if (element != null) element.DataContext = pageModel;
            return view;
        }
    }

    public static partial class ServiceManager
    {
        /// <summary>The shell window (kept outside ServiceManager's own fields: its type is WPF, which Mono lacks).</summary>
        public static Window MainWindow { get { return (Window)WpfState.MainWindow; } set { WpfState.MainWindow = value; } }

        public static MainWindowPageModel MainWindowModel { get; set; }

        public static WorkBenchService WorkBenchService { get; } = new WorkBenchService();

        /// <summary>Validation errors of all the workbench's pages (a file is generated only at 0).</summary>
        public static int ErrorCount { get { return WorkBenchService.ErrorCount; } }

        /// <summary>Re-evaluates the workbench's flows, tools and page expressions after data changed.</summary>
        public static void UpdateWorkBench()
        {
            WorkBenchService.UpdateWorkBench();
        }

        /// <summary>The page model's view (a UserControl), its DataContext set to the model.</summary>
        public static UserControl CreatePage(object pageModel)
        {
            var view = PageRouter.CreateView(pageModel);
            var page = view as UserControl;
            if (page == null) throw new InvalidOperationException(string.Format("{0} 不是页面", view.GetType().FullName));
            return page;
        }

        /// <summary>The page model's window; a page view is put into a new window sized to fit.</summary>
        public static Window CreateWindow(object pageModel)
        {
            var view = PageRouter.CreateView(pageModel);
            var window = view as Window;
            if (window != null) return window;
            return new Window
            {
                Content = view,
                DataContext = pageModel,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Title = (view as FrameworkElement)?.Name ?? ""
            };
        }
    }

    internal static class WpfState
    {
        internal static object MainWindow;
    }

    /// <summary>The dimmed layer shown behind a modal dialog over the main window.</summary>
    public class frmBackground : Window
    {
        public frmBackground()
        {
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Background = new SolidColorBrush(Color.FromArgb(0x66, 0, 0, 0));
            ShowInTaskbar = false;
            ResizeMode = ResizeMode.NoResize;
        }
    }

    public static class WindowExtension
    {
        /// <summary>The window's bounds on the screen (the work area when maximized).</summary>
        public static Rect GetWindowRectangle(this Window window)
        {
            if (window.WindowState == WindowState.Maximized) return SystemParameters.WorkArea;
            return new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight);
        }

        /// <summary>Shows the window modally over a dimmed layer covering the main window (GMessageHelper.ShowDialogWithBg).</summary>
        public static bool ShowDialogWithBg(this Window window)
        {
            return GMessageHelper.ShowDialogWithBg(window);
        }
    }

    /// <summary>The main window's model: the centre pad and the workbench (flow pads, tool pads, debug tools).</summary>
    public class MainWindowPageModel : NotifyModel
    {
        public MainWindowPageModel()
        {
        }

        /// <summary>What the centre of the main window shows (a page view or any element).</summary>
        public object MainPad { get { return mainPad; } set { if (object.Equals(mainPad, value)) return; mainPad = value; RaisePropertyChanged("MainPad"); } }
        object mainPad;

        public WorkBenchService WorkBench { get { return ServiceManager.WorkBenchService; } }

        /// <summary>Opens the flow the user picked: its own command when it has one, else its page.</summary>
        public RelayCommand FlowCommand { get { return flowCommand ?? (flowCommand = new RelayCommand(p => WorkBench.Click(p as NavFlow), p => p is NavFlow)); } }
        RelayCommand flowCommand;
    }

    public delegate void ToolCommand(NavTool sender);

    public delegate void FlowCommand(NavFlow sender);

    /// <summary>A step of the workbench (left pad): a title and the page model it opens.</summary>
    public class NavFlow : NotifyModel
    {
        public NavFlow(string title, object pageModel)
        {
            Title = title;
            PageModel = pageModel;
        }

        public string Title { get { return title; } set { if (string.Equals(title, value, StringComparison.Ordinal)) return; title = value; RaisePropertyChanged("Title"); } }
        string title;
        public string IcoImage { get { return icoImage; } set { if (string.Equals(icoImage, value, StringComparison.Ordinal)) return; icoImage = value; RaisePropertyChanged("IcoImage"); } }
        string icoImage;
        /// <summary>State mark of the step as the module sets it (e.g. -1).</summary>
        public int Status { get { return status; } set { if (status == value) return; status = value; RaisePropertyChanged("Status"); } }
        int status;
        public object PageModel { get; private set; }
        /// <summary>Run instead of opening the page when the flow is picked (it usually opens the page itself).</summary>
        public FlowCommand Command { get; set; }
        public Func<bool> Visible { get; set; }
        public Func<bool> Enabled { get; set; }
        public bool IsVisible { get { return Visible == null || Visible(); } }
        public bool IsEnabled { get { return Enabled == null || Enabled(); } }
        public bool IsSelected { get { return isSelected; } set { if (isSelected == value) return; isSelected = value; RaisePropertyChanged("IsSelected"); } }
        bool isSelected;

        internal void Update()
        {
            RaisePropertyChanged("IsVisible");
            RaisePropertyChanged("IsEnabled");
        }
    }

    /// <summary>A tool button of the workbench (tool pads and debug tools).</summary>
    public class NavTool : NotifyModel
    {
        public NavTool(string title)
        {
            Title = title;
        }

        public string Title { get { return title; } set { if (string.Equals(title, value, StringComparison.Ordinal)) return; title = value; RaisePropertyChanged("Title"); } }
        string title;
        public string IcoImage { get { return icoImage; } set { if (string.Equals(icoImage, value, StringComparison.Ordinal)) return; icoImage = value; RaisePropertyChanged("IcoImage"); } }
        string icoImage;
        public ToolCommand Command { get; set; }
        public Func<bool> Visible { get; set; }
        public Func<bool> Enabled { get; set; }
        public bool IsVisible { get { return Visible == null || Visible(); } }
        public bool IsEnabled { get { return Enabled == null || Enabled(); } }

        /// <summary>The button's command: runs Command with this tool.</summary>
        public RelayCommand RunCommand { get { return runCommand ?? (runCommand = new RelayCommand(p => Run(), p => IsEnabled)); } }
        RelayCommand runCommand;

        private void Run()
        {
            Command?.Invoke(this);
        }

        internal void Update()
        {
            RaisePropertyChanged("IsVisible");
            RaisePropertyChanged("IsEnabled");
        }
    }

    /// <summary>A node of a navigation tree; a header "a/b" puts the node under "a".</summary>
    public class NavMenu : NotifyModel
    {
        public NavMenu(string header, object pageModel, string icon = "")
        {
            Header = header;
            PageModel = pageModel;
            Icon = icon;
        }

        public string Header { get; private set; }
        public object PageModel { get; private set; }
        public string Icon { get; private set; }
        /// <summary>The last part of the header ("b" of "a/b"), shown in the tree.</summary>
        public string Path { get { return Header == null ? "" : Header.Substring(Header.LastIndexOf('/') + 1); } }
        public ObservableCollection<NavMenu> Children { get; } = new ObservableCollection<NavMenu>();
    }

    public class NavFlowCollection : ObservableCollection<NavFlow>
    {
        /// <summary>The flow with this title, or null.</summary>
        public NavFlow Find(string title)
        {
            return this.FirstOrDefault(p => p.Title == title);
        }
    }

    /// <summary>The state of the workbench shown to the user (pay/VIP state gates some pages).</summary>
    public class WorkBenchViewModel : NotifyModel
    {
        public bool CanUseStatus { get { return canUseStatus; } set { if (canUseStatus == value) return; canUseStatus = value; RaisePropertyChanged("CanUseStatus"); } }
        bool canUseStatus;
    }

    /// <summary>
    /// The workbench: the flow pads (steps, each a page), the tool pads and the debug tools a module fills in (kept only
    /// in a developer run, ServiceManager.IsInDevelop: any other run is handed an empty list to add to, so none is shown),
    /// and the page currently shown in the main window's centre pad.
    /// </summary>
    public class WorkBenchService : NotifyModel
    {
        public NavFlowCollection FlowPads { get; } = new NavFlowCollection();
        public ObservableCollection<NavTool> ToolPads { get; } = new ObservableCollection<NavTool>();
        public ObservableCollection<NavTool> DebugTools { get { return ServiceManager.IsInDevelop ? debugTools : new ObservableCollection<NavTool>(); } }
        readonly ObservableCollection<NavTool> debugTools = new ObservableCollection<NavTool>();
        public WorkBenchViewModel ViewModel { get; } = new WorkBenchViewModel();

        /// <summary>True once a module has filled the workbench and its first page is shown.</summary>
        public bool IsInit { get { return isInit; } set { if (isInit == value) return; isInit = value; RaisePropertyChanged("IsInit"); } }
        bool isInit;

        public NavFlow CurrentFlow { get { return currentFlow; } private set { if (object.Equals(currentFlow, value)) return; currentFlow = value; RaisePropertyChanged("CurrentFlow"); } }
        NavFlow currentFlow;

        /// <summary>The flow picked by the user: its command when it has one, else its page.</summary>
        internal void Click(NavFlow flow)
        {
            if (flow == null || !flow.IsEnabled) return;
            if (flow.Command != null) flow.Command(flow);
            else OpenPage(flow);
        }

        /// <summary>Shows the flow's page in the centre pad and marks the flow current.</summary>
        public void OpenPage(NavFlow flow)
        {
            if (flow == null) return;
            foreach (var p in FlowPads) p.IsSelected = p == flow;
            CurrentFlow = flow;
            ShowPage(flow.PageModel);
            UpdateWorkBench();
        }

        /// <summary>Shows the page of this page model: through its flow when it has one.</summary>
        public void OpenPage(object pageModel)
        {
            var flow = pageModel as NavFlow ?? FlowPads.FirstOrDefault(p => object.Equals(p.PageModel, pageModel));
            if (flow != null)
            {
                OpenPage(flow);
                return;
            }
            foreach (var p in FlowPads) p.IsSelected = false;
            CurrentFlow = null;
            ShowPage(pageModel);
        }

        /// <summary>Builds the current flow's page again (after its data changed).</summary>
        public void ReLoadPage()
        {
            if (CurrentFlow != null) ShowPage(CurrentFlow.PageModel);
        }

        /// <summary>Re-evaluates the flows' and tools' Visible/Enabled and the pages' expressions.</summary>
        public void UpdateWorkBench()
        {
            foreach (var flow in FlowPads)
            {
                flow.Update();
                (flow.PageModel as WorkBenchBaseModel)?.UpdateExpr();
            }
            foreach (var tool in ToolPads) tool.Update();
            foreach (var tool in DebugTools) tool.Update();
        }

        /// <summary>Total of the validation errors of the flows' pages.</summary>
        public int ErrorCount
        {
            get
            {
                int count = 0;
                foreach (var flow in FlowPads)
                {
                    var model = flow.PageModel;
                    if (model is WorkBenchBaseModel) count += ((WorkBenchBaseModel)model).SumErrorCount();
                    else if (model is PageModelBase) count += ((PageModelBase)model).SumErrorCount();
                }
                return count;
            }
        }

        /// <summary>
        /// Bidder: opens the solution file (unpacked to its work folder, its region's module loaded, the models created)
        /// and lets the module fill the workbench; the first flow's page is shown.
        /// </summary>
        public void OpenSlnOnStartup(string file)
        {
            OnUi(Clear);
            ServiceManager.SlnService.OpenSln(file);
            ShowSln();
        }

        /// <summary>
        /// Bidder: makes the solution file of the region from the tender file and an earlier project, if any
        /// (SlnService.NewSln), and lets the module fill the workbench, as OpenSlnOnStartup does with a file that exists
        /// (the home page's new project).
        /// </summary>
        internal void NewSlnOnStartup(string file, GRegion region, string zbfile, string bidder, string hisfile)
        {
            OnUi(Clear);
            ServiceManager.SlnService.NewSln(file, region, zbfile, bidder, hisfile);
            ShowSln();
        }

        private void ShowSln()
        {
            var module = (GTBSolutionBase)ServiceManager.RModule;
            OnUi(() =>
            {
                module.InitWorkBench();
                ShowWorkBench();
            });
        }

        /// <summary>
        /// Viewer: loads the module of the region whose extensions name the file and lets it fill the workbench to show
        /// the file; the first flow's page is shown.
        /// </summary>
        public void OpenFileOnStartup(string file)
        {
            FileSort sort;
            var module = ServiceManager.LoadViewerModule(file, out sort);
            OnUi(() =>
            {
                Clear();
                module.InitWorkBench(file, sort);
                ShowWorkBench();
            });
        }

        /// <summary>
        /// Viewer start page: opens the file here, or in another viewer when asked to or when this one already shows a
        /// file.
        /// </summary>
        public void TryOpenFile(string file, bool inNewProcess)
        {
            if (inNewProcess || IsInit)
            {
                System.Diagnostics.Process.Start(System.IO.Path.Combine(ServiceManager.ExesRoot, "TORVIVO.Viewer.exe"), "\"" + file + "\"");
                return;
            }
            G7ProgressBarTasker.Start(pbar =>
            {
                pbar.SetPercent(5, "正在载入文件");
                OpenFileOnStartup(file);
            }, "Solution", false, 0);
        }

        private void ShowWorkBench()
        {
            IsInit = true;
            var first = FlowPads.FirstOrDefault(p => p.IsVisible && p.IsEnabled);
            if (first != null) OpenPage(first);
            else UpdateWorkBench();
        }

        /// <summary>Empties the workbench (before another module fills it); the next project is not paid for until its pay checks say so.</summary>
        internal void Clear()
        {
            FlowPads.Clear();
            ToolPads.Clear();
            DebugTools.Clear();
            CurrentFlow = null;
            IsInit = false;
            ServiceManager.HasPay = false;
        }

        private void ShowPage(object pageModel)
        {
            // No main window model without a WPF shell (Mono runs the workbench without views).
            if (ServiceManager.MainWindowModel != null) ShowOnMainPad(pageModel);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ShowOnMainPad(object pageModel)
        {
            ServiceManager.MainWindowModel.MainPad = pageModel == null ? null
                : pageModel is UIElement ? pageModel : ServiceManager.CreatePage(pageModel);
        }

        /// <summary>
        /// Runs the action on the UI thread of a WPF program; where WPF is not loaded (Mono) it runs here. The WPF call
        /// sits in its own method so that this one compiles without WPF.
        /// </summary>
        private static void OnUi(Action action)
        {
            if (AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "PresentationFramework")) InvokeWpf(action);
            else action();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void InvokeWpf(Action action)
        {
            GApplication.Invoke(action);
        }
    }

    /// <summary>ICommand over delegates (CanExecute re-queried by WPF's CommandManager).</summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public RelayCommand(Action<object> execute, Func<bool> canExecute)
            : this(execute, canExecute == null ? (Func<object, bool>)null : p => canExecute())
        {
        }

        /// <summary>A command that ignores a repeat within <paramref name="interval"/> ms of the last run (0: none).</summary>
        public RelayCommand(Action<object> execute, int interval)
            : this(execute)
        {
            this.interval = interval;
        }
        private readonly int interval;
        private DateTime lastRun = DateTime.MinValue;

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            if (interval > 0 && (DateTime.Now - lastRun).TotalMilliseconds < interval) return;
            lastRun = DateTime.Now;
            execute(parameter);
        }
    }

    /// <summary>Base of the page models that are cast to a common type (viewer pages, dialog pages).</summary>
    public abstract partial class PageModelBase : NotifyModel
    {
        /// <summary>Validation errors on the page (none by default).</summary>
        public virtual int SumErrorCount()
        {
            return 0;
        }
    }

    /// <summary>Base of the page models shown as WPF views (dialogs, browser pages).</summary>
    public abstract class WpfPageModel : PageModelBase
    {
    }

    /// <summary>Base of the workbench's flow pages: they count their errors and re-evaluate their expressions.</summary>
    public abstract class WorkBenchBaseModel : PageModelBase
    {
        public virtual void UpdateExpr()
        {
        }
    }

    /// <summary>
    /// Base of the page models behind the local HTML pages. CalcValueMark gives the mark of the values the page
    /// shows, so a changed value can be told from an unchanged page.
    /// </summary>
    public abstract partial class HtmlPageModel : PageModelBase
    {
        /// <summary>When false the page is not told of changed values (pages that read their values at render).</summary>
        public bool IsDoNotifyEnabled { get; set; } = true;

        public abstract string CalcValueMark();

        /// <summary>
        /// Number of the named properties whose value fails one of its validator attributes (each property counts
        /// once, its rules run in their Order).
        /// </summary>
        public int SumValidateErrors(List<string> propertyNames)
        {
            int count = 0;
            foreach (var name in propertyNames)
            {
                var property = GetType().GetProperty(name);
                if (property == null) continue;
                var value = property.GetValue(this, null);
                var rules = property.GetCustomAttributes(typeof(ValidatorAttribute), true).Cast<ValidatorAttribute>().OrderBy(p => p.Order);
                if (rules.Any(p => !string.IsNullOrEmpty(p.Validate(value)))) count++;
            }
            return count;
        }
    }

    /// <summary>A page listing the menus as a tree; the selected menu's page is shown beside it.</summary>
    public class NavTreeMainPageModel : PageModelBase
    {
        public NavTreeMainPageModel(ObservableCollection<NavMenu> menus, bool expand)
        {
            this.menus = menus ?? new ObservableCollection<NavMenu>();
            IsExpand = expand;
        }

        private readonly ObservableCollection<NavMenu> menus;

        /// <summary>The menus as given (flat; headers "a/b" nest).</summary>
        public IEnumerable<NavMenu> NavTree { get { return menus; } }

        public bool IsExpand { get; private set; }

        public NavMenu SelectMenu
        {
            get { return selectMenu; }
            set
            {
                if (object.Equals(selectMenu, value)) return;
                selectMenu = value;
                RaisePropertyChanged("SelectMenu");
                var model = value?.PageModel;
                if (model is Array) model = ((Array)model).Length > 0 ? ((Array)model).GetValue(0) : null;
                SelectPage = model == null ? null : model is UIElement ? model : ServiceManager.CreatePage(model);
            }
        }
        NavMenu selectMenu;

        public object SelectPage { get { return selectPage; } private set { if (object.Equals(selectPage, value)) return; selectPage = value; RaisePropertyChanged("SelectPage"); } }
        object selectPage;

        /// <summary>The menus nested by their headers ("a/b" under "a"; a missing "a" is made as a header without page).</summary>
        public IEnumerable<NavMenu> Roots
        {
            get
            {
                var roots = new ObservableCollection<NavMenu>();
                var byPath = new Dictionary<string, NavMenu>();
                foreach (var menu in menus)
                {
                    menu.Children.Clear();
                }
                foreach (var menu in menus)
                {
                    var header = menu.Header ?? "";
                    var cut = header.LastIndexOf('/');
                    var parent = cut < 0 ? null : EnsurePath(header.Substring(0, cut), roots, byPath);
                    if (parent == null) roots.Add(menu);
                    else parent.Children.Add(menu);
                    if (!byPath.ContainsKey(header)) byPath[header] = menu;
                }
                return roots;
            }
        }

        private static NavMenu EnsurePath(string path, ObservableCollection<NavMenu> roots, Dictionary<string, NavMenu> byPath)
        {
            NavMenu node;
            if (byPath.TryGetValue(path, out node)) return node;
            node = new NavMenu(path, null);
            var cut = path.LastIndexOf('/');
            var parent = cut < 0 ? null : EnsurePath(path.Substring(0, cut), roots, byPath);
            if (parent == null) roots.Add(node);
            else parent.Children.Add(node);
            byPath[path] = node;
            return node;
        }
    }

    /// <summary>A PDF page that can be checked for its signatures.</summary>
    public class SignaturePageModel : PageModelBase
    {
        public SignaturePageModel(string file, bool canSign = false, bool showSignatures = false)
        {
            File = file;
            CanSign = canSign;
            ShowSignatures = showSignatures;
        }

        public string File { get; private set; }
        public bool CanSign { get; private set; }
        public bool ShowSignatures { get; private set; }
    }

    /// <summary>A document shown read-only.</summary>
    public class LookDocumentPageModel : PageModelBase
    {
        public LookDocumentPageModel(string file, bool showToolbar = false)
        {
            File = file;
            ShowToolbar = showToolbar;
        }

        public string File { get; private set; }
        public bool ShowToolbar { get; private set; }
    }

    /// <summary>View of NavTreeMainPageModel: the menu tree on the left, the selected menu's page on the right.</summary>
    public class NavTreeMainPage : UserControl
    {
        public NavTreeMainPage()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(280) });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("Path"));
            var tree = new TreeView { ItemTemplate = new HierarchicalDataTemplate(typeof(NavMenu)) { ItemsSource = new Binding("Children"), VisualTree = text } };
            tree.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Roots"));
            tree.SelectedItemChanged += (s, e) =>
            {
                var model = DataContext as NavTreeMainPageModel;
                if (model != null) model.SelectMenu = e.NewValue as NavMenu;
            };
            DataContextChanged += (s, e) =>
            {
                var model = e.NewValue as NavTreeMainPageModel;
                var style = new Style(typeof(TreeViewItem));
                style.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, model != null && model.IsExpand));
                tree.ItemContainerStyle = style;
            };
            var page = new ContentControl();
            page.SetBinding(ContentControl.ContentProperty, new Binding("SelectPage"));
            Grid.SetColumn(page, 1);
            grid.Children.Add(tree);
            grid.Children.Add(page);
            Content = grid;
        }
    }

    /// <summary>View of a document page model (File): the file and a button that opens it in the system's viewer.</summary>
    public class DocumentPage : UserControl
    {
        public DocumentPage()
        {
            var panel = new DockPanel { LastChildFill = true };
            var open = new Button { Content = "打开", Margin = new Thickness(4) };
            open.Click += (s, e) =>
            {
                var file = DataContext?.GetType().GetProperty("File")?.GetValue(DataContext) as string;
                if (!string.IsNullOrEmpty(file) && System.IO.File.Exists(file)) System.Diagnostics.Process.Start(file);
            };
            DockPanel.SetDock(open, Dock.Top);
            var name = new TextBlock { Margin = new Thickness(4) };
            name.SetBinding(TextBlock.TextProperty, new Binding("File"));
            DockPanel.SetDock(name, Dock.Top);
            panel.Children.Add(open);
            panel.Children.Add(name);
            panel.Children.Add(new Border());
            Content = panel;
        }
    }

    /// <summary>View of SignaturePageModel.</summary>
    public class SignaturePage : DocumentPage
    {
    }

    /// <summary>View of LookDocumentPageModel.</summary>
    public class LookDocumentPage : DocumentPage
    {
    }

    /// <summary>
    /// DataGrid of the parts' list views: unless the view sets ItemsSource it shows its page model's ResultDatas (the
    /// list after the page's search), one generated column per property, read-only.
    /// </summary>
    public class GDataGrid : DataGrid
    {
        public GDataGrid()
        {
            AutoGenerateColumns = true;
            IsReadOnly = true;
            CanUserAddRows = false;
            Loaded += (s, e) =>
            {
                if (ReadLocalValue(ItemsSourceProperty) == DependencyProperty.UnsetValue)
                    SetBinding(ItemsSourceProperty, new Binding("ResultDatas"));
            };
        }
    }

    /// <summary>TextBlock whose tooltip is its text (for trimmed long texts).</summary>
    public class AutoTipTextBlock : TextBlock
    {
        public AutoTipTextBlock()
        {
            TextTrimming = TextTrimming.CharacterEllipsis;
            SetBinding(ToolTipProperty, new Binding("Text") { RelativeSource = RelativeSource.Self });
        }
    }
}
