/*
 * Holds the key–value rows shown on a project-information page. The constructor just stores the
 * dictionary, and the error count and expression update do nothing.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;

namespace TORVIVO.ComnViewerForAlvorio
{
    public class PM_项目信息页面 : WorkBenchBaseModel
    {
        public Dictionary<string, string> 项目信息 { get; set; }
        public PM_项目信息页面(Dictionary<string, string> info)
        {
            try
            {
                this.项目信息 = info;
            }
            catch (Exception up)
            {
               ServiceManager.LogAndShow(up, "");
            }
        }
        #region 属性绑定与更新

        /// <summary>
        /// Always returns zero, so this page never reports errors.
        /// </summary>
        public override int SumErrorCount()
        {
            int count = 0;
           
            return count;
        }
        public override void UpdateExpr()
        {
           
        }
        #endregion
    }
}
