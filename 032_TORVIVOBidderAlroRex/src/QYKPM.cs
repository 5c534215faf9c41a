/*
 * Page model over attachment records passed to the base class. A search command filters AllDatas
 * into ResultDatas by 材料名称, and a view command opens a record's 获取地址 through Process.Start. Its
 * error count is always zero.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Linq;
using System.Windows.Input;

namespace TORVIVO.Bidder.AlroRex
{
    /// <summary>
    /// 企业解析_原件复印件
    /// </summary>
    public class PM_原件复印件 : WpfBRIRALINCheckedAndLinkPageModel<QYK附件>
    {
        #region 构造和属性
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="list">数据集</param>
        public PM_原件复印件(G7BRIRALINCollection<QYK附件> list) : base(list) { }
        /// <summary>
        /// 搜索命令
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                // Each read of the property builds a new command, which can always execute.
                return new RelayCommand(Search, delegate () { return true; });
            }
        }
        /// <summary>
        /// 查看命令
        /// </summary>
        public override ICommand ViewCommand
        {
            get
            {
                return new RelayCommand(delegate (object sender)
                {
                    try
                    {
                        var briraLinLinkModel = sender as QYK附件;
                        // Process.Start opens the address with the program associated with it. A
                        // start failure, or a sender that is not a QYK附件, ends in the catch, which
                        // logs and shows the error.
                        System.Diagnostics.Process.Start(briraLinLinkModel.获取地址);
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow(ex);
                    }
                }, delegate () { return true; });
            }
        }
        #endregion 构造和属性
        #region 功能函数
        /// <summary>
        /// 检查出错数量
        /// </summary>
        /// <returns></returns>
        public override int SumErrorCount()
        {
            // This page never contributes errors to the workbench total.
            return 0;
        }
        private void Search(object sender)
        {
            try
            {
                // The term is trimmed first. A non-string sender gives null, which is treated like
                // an empty term, so every record is listed.
                var t = (sender as string)?.Trim();
                // Clearing first makes each search replace the previous results rather than add to
                // them.
                ResultDatas.Clear();
                foreach (var item in AllDatas)
                {
                    //不空，包含匹配，匹配规则
                    if (!String.IsNullOrEmpty(t) && item.材料名称?.Contains(t) == true)
                    {
                        ResultDatas.Add(item);
                    }
                    //空，包含匹配，匹配规则
                    else if (String.IsNullOrEmpty(t))
                    {
                        ResultDatas.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
        #endregion 功能函数
    }
}
