/*
 * Wraps a string-to-string dictionary handed in at construction as the model for a workbench page;
 * it stores the dictionary as given, always reports zero errors and has nothing to recompute.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.ComnViewerV5
{
    /// <summary>
    /// 项目信息页面的模型
    /// </summary>
    public class PM_项目信息页面 : TORVIVO.Framework.WorkBenchBaseModel
    {
        /// <summary>
        /// 项目信息
        /// </summary>
        public Dictionary<string, string> 项目信息 { get; set; } 

        public PM_项目信息页面(Dictionary<string, string> info)
        {
            try
            {
                // The reference is kept as passed, including null, so later changes the caller
                // makes to the dictionary show through here.
                this.项目信息 = info;
             }
            catch (Exception err)
            {
                TORVIVO.Framework.ServiceManager.LogAndShow(err, "");
            }
        }

        public override int SumErrorCount()
        {
            return 0;
        }
        /// <summary>
        /// Deliberately empty: there are no expressions to refresh.
        /// </summary>
        public override void UpdateExpr()
        {
        }
    }
}
