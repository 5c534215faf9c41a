using System;
using System.IO;
using System.Windows;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.JaldeRa
{
    /// <summary>
    /// The drafting guide shown the first time 编制文件 opens in the GBA client without membership (ModuleBidder).
    /// Closing it counts one showing in the project's Config.ini (NavigationTimes), after which the page shows its
    /// VIP message instead.
    /// </summary>
    public partial class frmNavigationGBA : Window
    {
        public frmNavigationGBA()
        {
            InitializeComponent();
            Closed += (s, e) =>
            {
                try
                {
                    var workDir = ServiceManager.SlnService.CurrentSln.WorkDir;
                    IniHelper.Set(Path.Combine(workDir, "Config.ini"), "NavigationTimes", IniHelper.Get(workDir, "Config.ini", "NavigationTimes", 0) + 1);
                }
                catch (Exception ex)
                {
                    ServiceManager.LogError("记录编制导航次数失败", ex);
                }
            };
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
