/*
 * Dialog for entering a new chapter name that may not be empty. The OK button is enabled and the
 * message cleared only while the text box holds text. OK stores the text in NewName, sets Result
 * and closes. The Closing handler copies Result into DialogResult, so Cancel or any other close
 * gives false. Dragging inside the title panel moves the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// frmReName.xaml 的交互逻辑
    /// </summary>
    public partial class frmReName : Window
    {
        public string NewName { get; private set; }
        bool Result = false;
        public frmReName(string text)
        {
            InitializeComponent();

            txt_NewName.Text = text;
            txt_NewName.Focus();
            // Places the caret after the existing text, so the user can append or edit without the
            // text being selected.
            txt_NewName.Select(text.Length, 0);

            // Sets the same OK-button and message state that the TextChanged handler keeps, so an
            // empty initial name starts with OK disabled.
            btn_OK.IsEnabled = !string.IsNullOrEmpty(txt_NewName.Text);
            txt_Msg.Text = string.IsNullOrEmpty(txt_NewName.Text) ? "章节名称不可为空，请输入！" : "";
        }

        private void btn_OK_Click(object sender,RoutedEventArgs e)
        {
            try
            {
                // Checked again here even though OK is disabled for empty text.
                if (string.IsNullOrEmpty(txt_NewName.Text))
                {
                    txt_Msg.Text = "章节名称不可为空，请输入！";
                    return;
                }

                NewName = txt_NewName.Text;
                Result = true;
                Close();
            }
            catch (Exception ex)
            {
                txt_Msg.Text = ex.Message;
                ServiceManager.LogError(ex);
            }
        }

        private void btn_Cancel_Click(object sender,RoutedEventArgs e)
        {
            Close();
        }
        private void Window_Closing(object sender,CancelEventArgs e)
        {
            // DialogResult is set on every close path, so it is true only after a successful OK.
            DialogResult = Result;
        }

        private void txt_NewName_TextChanged(object sender,TextChangedEventArgs e)
        {
            try
            {
                btn_OK.IsEnabled = !string.IsNullOrEmpty(txt_NewName.Text);
                txt_Msg.Text = string.IsNullOrEmpty(txt_NewName.Text) ? "章节名称不可为空，请输入！" : "";
            }
            catch (Exception ex)
            {
                txt_Msg.Text = ex.Message;
                ServiceManager.LogError(ex);
            }
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            var relativePosition = e.GetPosition(pnl_Title);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Starts a drag only when the press lies within the title panel bounds; for
                // example, a click at X = -1 or at X = ActualWidth is ignored.
                if (relativePosition.X >= 0 && relativePosition.X < pnl_Title.ActualWidth && relativePosition.Y >= 0 && relativePosition.Y < pnl_Title.ActualHeight)
                {
                    this.DragMove();
                }
            }
        }
    }
}
