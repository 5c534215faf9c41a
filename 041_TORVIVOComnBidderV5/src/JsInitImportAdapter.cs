/*
 * Keeps a list of BiaoDuanItem entries and the one the user selected, and exchanges them with the
 * caller as JSON or plain arguments. The list starts empty and neither method adds to it.
 * saveSelectedBiaoDuan looks the entry up by id only and ignores the code and name it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Security.Cryptography;
using Microsoft.WindowsAPICodePack.Dialogs;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    #region 选择标段信息
    public class JsInitImportAdapter
    {
        internal BiaoDuanItem SelectedBiaoDuan { get; set; }

        internal List<BiaoDuanItem> BiaoDuan { get; set; } = new List<BiaoDuanItem>();

        public string getBiaoDuanList()
        {
            try
            {
                return JsonHelper.SerializeObject(BiaoDuan);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
                // On a serialization failure the error is shown and the caller receives null
                // instead of a JSON list.
                return null;
            }
        }
        public void saveSelectedBiaoDuan(string id, string code, string name)
        {
            try
            {
                // An id that matches no entry leaves SelectedBiaoDuan null, the same result as the
                // failure path below.
                SelectedBiaoDuan = BiaoDuan.FirstOrDefault(p => p.id == id);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
                SelectedBiaoDuan = null;
            }
        }
    }

    public class BiaoDuanItem
    {
        public string id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }
    #endregion
}
