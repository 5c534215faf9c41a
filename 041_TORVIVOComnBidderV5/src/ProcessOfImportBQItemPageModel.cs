/*
 * Runs one import, report or export job in the background while showing simulated progress. The
 * constructor starts the job on GTasker and a second task that moves Percent toward 95. When the
 * job ends, successfully or with a logged error, Percent jumps to 100, the owner window is closed
 * on the UI thread, and the file-changed notification is raised for import and report jobs.
 */
using System;
using System.Windows;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    public class ProcessOfImportBQItemPageModel : NotifyModel
    {
        #region 通知类属性

        /// <summary>
        /// Window closed when the job finishes. ProcessOfImportBQItem sets it after this
        /// constructor returns.
        /// </summary>
        Window _owner;
        public Window _Owner
        {
            get { return _owner; }
            set
            {
                if (Equals(_owner, value))
                    return;
                _owner = value;
                RaisePropertyChanged("_Owner");
            }
        }


        double percent;
        /// <summary>
        /// 百分比进度
        /// </summary>
        public double Percent
        {
            get { return percent; }
            set
            {
                if (percent == value)
                    return;
                percent = value;
                RaisePropertyChanged("Percent");
            }
        }


        string msgbody;
        /// <summary>
        /// 显示文字
        /// </summary>
        public string MsgBody
        {
            get { return msgbody; }
            set
            {
                if (string.Equals(msgbody, value, StringComparison.Ordinal))
                    return;
                msgbody = value;
                RaisePropertyChanged("MsgBody");
            }
        }

        int type;
        /// <summary>
        /// 操作类型 1为导入，2为生成报表，3为导出
        /// </summary>
        public int _type
        {
            get { return type; }
            set
            {
                if (type == value)
                    return;
                type = value;
                RaisePropertyChanged("_type");
            }
        }

        string file;
        /// <summary>
        /// 操作文件
        /// </summary>
        public String _file
        {
            get { return file; }
            set
            {
                if (string.Equals(file, value, StringComparison.Ordinal))
                    return;
                file = value;
                RaisePropertyChanged("_file");
            }
        }
        #endregion

        public ProcessOfImportBQItemPageModel(int type, string file)
        {
            _type = type;
            _file = file;
            // The job is chosen by _type. A value other than 1, 2 or 3 runs nothing and goes
            // straight to completion.
            GTasker.Run(() =>
            {
                try
                {
                    if (_type == 1)
                        BQItemHelper.ImportBQItemFile(_file);
                    else if (_type == 2)
                        BQItemHelper.CreateReportFile();
                    else if (_type == 3)
                        BQItemHelper.ExportReportFile(_file);
                }
                catch (Exception ex)
                {
                    // Errors are logged and shown, and the completion steps below still run.
                    ServiceManager.LogAndShow(ex);
                }
                ////导入完成设置进度为
                Percent = 100;
                // The pause lets the user see 100% before the window closes.
                System.Threading.Thread.Sleep(300);

                //导入完成关闭进度条
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _Owner.Close();   //关闭窗口
                    System.Threading.Thread.Sleep(300);
                    // Only import and report jobs signal that the bill file changed. Export does
                    // not.
                    if (_type == 1 || _type == 2)
                        GCache.RaiseBQFileChanged();
                });
            }, true);

            System.Threading.Tasks.Task.Run(() =>
            {
                while (Percent < 95) //进度逐步推进，最多到95
                {
                    // Each step adds a tenth of the remaining gap: 0, then 9.5, then 18.05, and so
                    // on. It approaches 95, and the loop ends once the job sets Percent to 100.
                    Percent += (95 - Percent) / 10;
                    System.Threading.Thread.Sleep(500);
                }
            });

            // This throws from the constructor when no region modules are configured. Both tasks
            // above have already started by then.
            if (ServiceManager.DicRegions.Count <= 0)
            {
                throw new ApplicationException("地区模块配置缺失，请重新安装！");
            }
        }
    }
}
