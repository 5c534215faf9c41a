/*
 * Modal dialog that asks the user to pick a payment method for quote data and hands the choice
 * back to the caller. Either choice button sets DialogResult to true and stores a fixed label in
 * PaySort before closing. The close button sets DialogResult to false and leaves PaySort unset.
 * Setting DialogResult only works when the window was opened with ShowDialog; otherwise it throws,
 * and the catch block logs the error. The title panel drags the window, and a double-click on it
 * maximizes or restores the window, just like the max button.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// frmPaySort.xaml 的交互逻辑
    /// 报价数据支付方式
    /// </summary>
    public partial class frmPaySort : Window
    {
        /// <summary>
        /// Stays null unless a choice button was clicked, so read it only after ShowDialog returns
        /// true.
        /// </summary>
        public string PaySort { get; private set; }
        public frmPaySort()
        {
            InitializeComponent();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // Position is relative to the title panel, so the bounds check below tests whether the
            // press landed inside it; a negative Y, for example, means the press was above it and
            // no drag starts.
            Point point = e.GetPosition(pnl_Title);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                //界面移动
                if (point.X >= 0.0 && point.X < pnl_Title.ActualWidth && point.Y >= 0.0 && point.Y < pnl_Title.ActualHeight)
                {
                    // DragMove needs the left button held down, which is why Pressed is checked
                    // first.
                    this.DragMove();
                }
            }
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.DialogResult = false;
                this.Close();

            }
            catch (Exception ex)
            {
                Framework.ServiceManager.LogAndShow(ex, "");
            }
        }

        private void btn_Max_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (this.WindowState != WindowState.Maximized)
                {
                    this.WindowState = WindowState.Maximized;
                }
                else
                {
                    this.WindowState = WindowState.Normal;
                }
            }
            catch (Exception ex)
            {
                Framework.ServiceManager.LogAndShow(ex, "");
            }
        }

        private void pnl_Title_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A single press (ClickCount 1) does nothing here.
                if (e.ClickCount >= 2)//大于等于两下为双击
                {
                    if (this.WindowState != WindowState.Maximized)
                    {
                        this.WindowState = WindowState.Maximized;
                    }
                    else
                    {
                        this.WindowState = WindowState.Normal;
                    }
                }
            }
            catch (Exception ex)
            {
                Framework.ServiceManager.LogAndShow(ex, "");
            }
        }

        private void btn_Single_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.DialogResult = true;
                // The handler keeps running after DialogResult ends the modal loop, so this label
                // is set before the caller resumes.
                this.PaySort = "直接支付";
                this.Close();
            }
            catch (Exception ex)
            {
                Framework.ServiceManager.LogAndShow(ex, "");
            }
        }

        private void btn_Account_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.DialogResult = true;
                // The two choice buttons differ only in this label.
                this.PaySort = "登录会员";
                this.Close();
            }
            catch (Exception ex)
            {
                Framework.ServiceManager.LogAndShow(ex, "");
            }
        }

    }
}
