/*
 * Reports the signing state of each 签章文件 node as JSON and opens the window that signs the files.
 * Nodes without an OutFile are left out of the list. Each item's status is chosen in a fixed
 * order: 1 if the file is not compiled, 3 if it needs a signature and has none, and 4 if it is
 * signed. A compiled file that needs no signature and is not signed keeps the default 0. An
 * uncompiled file gets 1 even when it is already signed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    public class JsSignatureAdapter
    {
        /// <summary>
        /// 获取签章文件列表
        /// </summary>
        /// <returns></returns>
        public string getSignatureList()
        {
            var list = new List<jsSignatureItem>();
            try
            {
                foreach (var menu in StructureModel<GModel>.Current.签章文件)
                {
                    if (menu.OutFile == null) continue;
                    list.Add(new jsSignatureItem { name = menu.Title, isNeedSignature = menu.OutFile.IsNeedSignature });
                    if (!menu.OutFile.IsCompiled)
                    {
                        list.Last().status = 1;
                    }
                    else if (menu.OutFile.IsNeedSignature && !menu.OutFile.IsSignature)
                    {
                        list.Last().status = 3;
                    }
                    else if (menu.OutFile.IsSignature)
                    {
                        list.Last().status = 4;
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
            return JsonHelper.SerializeObject(list);
        }

        public void startSignatureAllFiles()
        {
            // The signing window is shown through GApplication.Invoke as a modal dialog, and any
            // exception raised while creating or showing it is logged and shown.
            GApplication.Invoke(() =>
            {
                try
                {
                    GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new PM_文件签章页面()));
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex);
                }
            });
        }
    }
    public class jsSignatureItem
    {
        public string name { get; set; }
        
        public int status { get; set; }

        public bool isNeedSignature { get; set; }
    }
}
