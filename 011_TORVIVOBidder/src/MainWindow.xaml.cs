using System;
using System.Windows;
using MahApps.Metro.Controls;
using TORVIVO.Framework;

namespace TORVIVO.Bidder
{
    /// <summary>
    /// The bidder's shell: the workbench's tool pads on top, its flow pads on the left and the current page
    /// (ServiceManager.MainWindowModel.MainPad) in the centre.
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            ServiceManager.MainWindow = this;
            ServiceManager.MainWindowModel = new MainWindowPageModel();
            this.DataContext = ServiceManager.MainWindowModel;
        }

        private void MainFrom_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                ServiceManager.QuitWithoutDelay();
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
            }
        }
    }
}
