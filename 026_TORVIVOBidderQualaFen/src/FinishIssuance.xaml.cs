/*
 * Lets the bidder finish an issuance by uploading the bid file, or by withdrawing an earlier
 * upload and uploading again. The constructor asks the bidder adapter whether a file is already
 * uploaded and shows the button for that case. Each upload runs inside a progress-bar task, and on
 * success the window closes, a success message is shown and the workbench page reloads. The
 * withdraw path first checks payment, then withdraws through the adapter, and uploads only after
 * the withdrawal succeeds.
 */
using System;
using System.Windows;

using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TORVIVO.Bidder.QualaFen
{
    public partial class FinishIssuance : Window
    {
        private JsYCBidderInfoAdapter jbiderinfo { get; set; }
        public FinishIssuance()
        {
            InitializeComponent();
            
            // The adapter comes from the shared ServiceManager, and the other button handlers
            // reuse it; both casts use as, so an adapter of another type leaves this null.
            jbiderinfo = ((ServiceManager.g7JsAdapter.business as JsBusinessAdapter).bidder as JsYCBidderInfoAdapter);
            // Exactly one of the two buttons is visible: withdraw-and-reupload when a file is
            // already uploaded, plain upload otherwise.
            if (jbiderinfo.CheckIsFileUpload() == true)
            {
                btnUndoAndUPLoadFile.Visibility = Visibility.Visible;
                UPLoadFile.Visibility = Visibility.Hidden;
            }
            else
            {
                btnUndoAndUPLoadFile.Visibility = Visibility.Hidden;
                UPLoadFile.Visibility = Visibility.Visible;
            }
        }

        #region 流程按钮响应事件
         /// <summary>
        /// btn_UpLoadFile_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_UpLoadFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The inner catch logs failures from the upload itself; the outer catch only sees
                // failures in starting the task.
                G7ProgressBarTasker.Start(delegate(G7ProgressBar pbar)
                {
                    try
                    {                
                        if (jbiderinfo.uploadBidderFile())
                        {

                            // Closing, messaging and reloading go through the application
                            // dispatcher, so they run on the UI thread whichever thread runs the
                            // task.
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                Close();
                                GMessageHelper.ShowSuccessInfo("投标文件上传成功！");
                                ServiceManager.WorkBenchService.ReLoadPage();
                            }));
                           
                       
                        }                   
                    }
                    catch (Exception ex)
                    {                      
                        ServiceManager.LogAndShow("", ex);                    
                    }  
                }, "Download", false, 0);
               
            }
            catch (Exception ex)
            {              

                ServiceManager.LogAndShow(ex, "");              
            }
        }

        private void btn_CallBackUploadAndUpLoadFile_Click(object sender, RoutedEventArgs e)
        {
            #region

            try
            {
                // The payment check runs through GApplication.Invoke; a false result ends the
                // handler before anything is withdrawn.
                bool isSuccess = GApplication.Invoke<bool>(() => BraletorPayHelper.CheckAndPayOrder("upload"));
                if (!isSuccess) return;

                // The shared HasPay flag is refreshed only after the check passes.
                ServiceManager.HasPay = BraletorPayHelper.CheckHasPay(false);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
                // A payment failure is logged and the handler stops, so no withdrawal starts.
                return;
            }

            #endregion

            try
            {
                //撤销投标
                G7ProgressBarTasker.Start(delegate(G7ProgressBar pbar)
                {
                    try
                    {
                        string StrResult = jbiderinfo.callBackUpload();

                        // The withdrawal reply must be a JSON object; its success and message
                        // fields are read dynamically below.
                        dynamic Result = JsonConvert.DeserializeObject<JObject>(StrResult);

                      
                        // The new upload is attempted only after the withdrawal reports success;
                        // a false upload result shows nothing, as with the plain upload button.
                        if (Result.success == "true")
                        {
                            if (jbiderinfo.uploadBidderFile())
                            {
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    Close();
                                    GMessageHelper.ShowSuccessInfo("投标文件上传成功！");
                                    ServiceManager.WorkBenchService.ReLoadPage();
                                }));
                            }
                        }
                        else
                        {
                            // This is thrown into the catch below, which logs it and shows it with
                            // the server's message appended.
                            throw new Exception("撤销失败：" + Result.message);

                        }
                      
                      
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow("", ex);
                    }
                }, "Issuance", false, 0);
            }
            catch (Exception e1)
            {
                ServiceManager.LogAndShow(e1, "");
            }
        }
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        #endregion
    }
}
