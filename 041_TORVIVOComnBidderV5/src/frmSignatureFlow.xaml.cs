/*
 * Runs an auto-advancing carousel over a three-step flow, with CurFlowIndex (1 to 3) as the single
 * piece of shared state. UpdateFlow redraws everything from that index: the three step indicators,
 * the two progress connectors, the explanation texts and images, and the visibility of the arrows.
 * A DispatcherTimer created on Loaded moves to the next step every 3 seconds and wraps from 3 back
 * to 1. The arrow buttons and clicks on the step images stop the timer, change the index, redraw,
 * and start the timer again, so the 3-second countdown restarts after each user action.
 */
using TORVIVO.Framework;
using System;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// frmSignatureFlow.xaml 的交互逻辑
    /// </summary>
    public partial class frmSignatureFlow : Window
    {
        /// <summary>
        /// Created in Window_Loaded and null until then; the click handlers call Stop on it, so
        /// they rely on Loaded having run first.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _mainTimer = null;

        /// <summary>
        /// Kept within 1 to 3 by the wrap in Timer_Tick and by hiding the arrows at the ends.
        /// </summary>
        private int CurFlowIndex { get; set; }
        public frmSignatureFlow()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.CurFlowIndex = 1;

            UpdateFlow();

            this._mainTimer = new System.Windows.Threading.DispatcherTimer();
            this._mainTimer.Interval = TimeSpan.FromSeconds(3);
            this._mainTimer.Tick += this.Timer_Tick;

            // Setting IsEnabled to true starts the timer; the first tick comes 3 seconds after
            // load.
            this._mainTimer.IsEnabled = true;
        }
        private void btnColse_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            this.CurFlowIndex++;
            // Wraps around, e.g. step 3 increments to 4 and is reset to 1.
            if (this.CurFlowIndex > 3)
                this.CurFlowIndex = 1;

            this.btnLeft.Visibility = this.CurFlowIndex <= 1 ? Visibility.Hidden : Visibility.Visible;
            this.btnRight.Visibility = this.CurFlowIndex >= 3 ? Visibility.Hidden : Visibility.Visible;

            this.UpdateFlow();
        }

        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            // Stopping and then starting restarts the interval, so the next automatic step comes a
            // full 3 seconds after the click.
            this._mainTimer.Stop();

            // There is no lower bound check here; the index stays at 1 or above only because
            // UpdateFlow hides btnLeft at step 1, and a hidden WPF element receives no input.
            this.CurFlowIndex--;

            this.UpdateFlow();

            this._mainTimer.Start();
        }

        private void btnRight_Click(object sender, RoutedEventArgs e)
        {
            this._mainTimer.Stop();

            // Bounded only by btnRight being hidden at step 3.
            this.CurFlowIndex++;

            this.UpdateFlow();

            this._mainTimer.Start();
        }

        /// <summary>
        /// Each indicator has three states: current (bold with the highlighted image), already
        /// passed (normal weight with the highlighted image and a different color), and not yet
        /// reached (the index0 image and a third color).
        /// </summary>
        private void UpdateFlow01()
        {
            if (this.CurFlowIndex == 1)
            {
                flowIndex01.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_01_index2.png", UriKind.Relative));
                flowIndexText01.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                flowIndexText01.FontWeight = FontWeights.Bold;
            }
            else if (this.CurFlowIndex > 1)
            {
                flowIndex01.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_01_index2.png", UriKind.Relative));
                flowIndexText01.Foreground = new SolidColorBrush(Color.FromArgb(255, 13, 13, 13));
                flowIndexText01.FontWeight = FontWeights.Normal;
            }
            else
            {
                flowIndex01.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_01_index0.png", UriKind.Relative));
                flowIndexText01.Foreground = new SolidColorBrush(Color.FromArgb(255, 48, 58, 70));
                flowIndexText01.FontWeight = FontWeights.Normal;
            }
        }
        /// <summary>
        /// Also drives the connector between steps 1 and 2: it gets flow_progress_2 at step 2 and
        /// flow_progress_1 before it. The branch for index greater than 2 leaves flowProgress01 as
        /// it was, so at step 3 it shows whichever image the last update set.
        /// </summary>
        private void UpdateFlow02()
        {
            if (this.CurFlowIndex == 2)
            {
                flowIndex02.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_02_index2.png", UriKind.Relative));
                flowIndexText02.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                flowIndexText02.FontWeight = FontWeights.Bold;

                flowProgress01.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_progress_2.png", UriKind.Relative));
            }
            else if (this.CurFlowIndex > 2)
            {
                flowIndex02.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_02_index2.png", UriKind.Relative));
                flowIndexText02.Foreground = new SolidColorBrush(Color.FromArgb(255, 13, 13, 13));
                flowIndexText02.FontWeight = FontWeights.Normal;
            }
            else
            {
                flowIndex02.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_02_index0.png", UriKind.Relative));
                flowIndexText02.Foreground = new SolidColorBrush(Color.FromArgb(255, 48, 58, 70));
                flowIndexText02.FontWeight = FontWeights.Normal;

                flowProgress01.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_progress_1.png", UriKind.Relative));
            }
        }
        /// <summary>
        /// Same three-state pattern for step 3, also setting the connector between steps 2 and 3.
        /// </summary>
        private void UpdateFlow03()
        {
            
            if (this.CurFlowIndex == 3)
            {
                flowIndex03.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_03_index2.png", UriKind.Relative));
                flowIndexText03.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                flowIndexText03.FontWeight = FontWeights.Bold;

                flowProgress02.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_progress_2.png", UriKind.Relative));
            }
            else if (this.CurFlowIndex > 3)
            {
                flowIndex03.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_03_index2.png", UriKind.Relative));
                flowIndexText03.Foreground = new SolidColorBrush(Color.FromArgb(255, 13, 13, 13));
                flowIndexText03.FontWeight = FontWeights.Normal;
            }
            else
            {
                flowIndex03.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_03_index0.png", UriKind.Relative));
                flowIndexText03.Foreground = new SolidColorBrush(Color.FromArgb(255, 48, 58, 70));
                flowIndexText03.FontWeight = FontWeights.Normal;

                flowProgress02.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_progress_1.png", UriKind.Relative));
            }
        }
        /// <summary>
        /// The indicator updates run first, then the explanation area; an index outside 1 to 3
        /// would leave the explanation texts and images unchanged.
        /// </summary>
        private void UpdateFlow()
        {
            this.UpdateFlow01();
            this.UpdateFlow02();
            this.UpdateFlow03();
                        
            if (this.CurFlowIndex == 1)
            {
                flowExplainText1.Text = "预签章";
                flowExplainText2.Text = "智能识别签章位置并完成标记";
                flowExplainIndex.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_01.png", UriKind.Relative));
                flowExplainIcon.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_01_icon.png", UriKind.Relative));
            }
            else if (this.CurFlowIndex == 2)
            {
                flowExplainText1.Text = "检查调整";
                flowExplainText2.Text = "可增加或删除签章、以及修改签章位置";
                flowExplainIndex.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_02.png", UriKind.Relative));
                flowExplainIcon.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_02_icon.png", UriKind.Relative));
            }
            else if (this.CurFlowIndex == 3)
            {
                flowExplainText1.Text = "正式签章";
                flowExplainText2.Text = "根据预签章结果，完成相应文件实际签章";
                flowExplainIndex.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_03.png", UriKind.Relative));
                flowExplainIcon.Source = new BitmapImage(new Uri("../../Imgs/Signature/flow_03_icon.png", UriKind.Relative));
            }

            // Hiding the arrows at the two ends is what keeps manual navigation inside the 1 to 3
            // range.
            this.btnLeft.Visibility = this.CurFlowIndex <= 1 ? Visibility.Hidden : Visibility.Visible;
            this.btnRight.Visibility = this.CurFlowIndex >= 3 ? Visibility.Hidden : Visibility.Visible;
        }

        /// <summary>
        /// The three step-image handlers jump straight to a step instead of stepping; the timer
        /// restart works the same as for the arrows.
        /// </summary>
        private void flowIndex01_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this._mainTimer.Stop();

            this.CurFlowIndex = 1;

            this.UpdateFlow();

            this._mainTimer.Start();
        }

        private void flowIndex02_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this._mainTimer.Stop();

            this.CurFlowIndex = 2;

            this.UpdateFlow();

            this._mainTimer.Start();
        }

        private void flowIndex03_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this._mainTimer.Stop();

            this.CurFlowIndex = 3;

            this.UpdateFlow();

            this._mainTimer.Start();
        }
    }
}
