/*
 * Page model for the info pages: ModuleViewer hands it a label-to-value dictionary, which it
 * stores as given; it reports no errors and does nothing on expression update.
 */
using TORVIVO.Framework;
using System.Collections.Generic;

namespace TORVIVO.ComnViewerForBraletorJava
{
    public class PM_项目信息页面 : WorkBenchBaseModel
    {
        public Dictionary<string, string> 项目信息 { get; set; }


        /// <summary>
        /// 初始化相应的变量
        /// </summary>
        public PM_项目信息页面(Dictionary<string, string> info)
        {
            try
            {
                项目信息 = info;
            }
            catch (System.Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        //编辑中，单元类型有问题的统计
        public override int SumErrorCount()
        {
            return 0;
        }

        public override void UpdateExpr()
        {

        }
    }
}
