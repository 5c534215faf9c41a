/*
 * Backs the quick-edit pages. It lists page groups from JSON files under Resource/EditPages,
 * returns a group's JSON definition, and reads, writes and removes values on the current data
 * model, passing values to and from the page as JSON-encoded strings. Validation calls hand an
 * item name and value to ValidateHelper's "Data" rules and return the rule message. TakeSnapshot,
 * jsSetValue and DropChanges form an undo path: the snapshot holds a deep copy of the model, each
 * set records its property name, and DropChanges copies the snapshot values back for those names.
 * TakeSnapshot therefore has to run before the first DropChanges.
 */
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5
{
    public class JsFastEditAdapter
    {
        /// <summary>
        /// Copy of the model made by TakeSnapshot; it stays null until then.
        /// </summary>
        DModel snapshot = null;
        /// <summary>
        /// Names written through jsSetValue since the last snapshot, each held once.
        /// </summary>
        List<String> listchanges = new List<string>();

        public bool IsChanged
        {
            get { return listchanges.Count > 0; }
        }

        public String jsLoadPageGroups()
        {
            var list = new List<Dictionary<String, String>>();
            var files = Directory.GetFiles(Path.Combine(TORVIVO.Framework.ServiceManager.SlnService.CurrentSln.WorkDir, "Resource", "EditPages"),
                "*.json", SearchOption.TopDirectoryOnly);
            foreach (var file in files)
            {
                var pagename = Path.GetFileNameWithoutExtension(file);
                // Only names that dots split into exactly three parts count as groups; the first
                // part is dropped and the other two become type and name.
                if (pagename.Count(p => p == '.') == 2)
                { //满足形如 123.开标分析.设备开标分析
                    list.Add(new Dictionary<string, string>()
                    {
                        { "type", pagename.Split('.')[1] },
                        { "name", pagename.Split('.')[2]},
                    });
                }
            }
            return list.SerializeObject();
        }

        public String jsLoadGroupStructure(String groupname)
        {
            var files = Directory.GetFiles(Path.Combine(TORVIVO.Framework.ServiceManager.SlnService.CurrentSln.WorkDir, "Resource", "EditPages"),
                "*.json", SearchOption.TopDirectoryOnly);
            // Matching on the ".{groupname}.json" suffix ties the group name to the last part of
            // the file name, and the first file that fits is used.
            var file = files.FirstOrDefault(p =>
                p.EndsWith(String.Format(".{0}.json", groupname)));
            // When no file matches, an empty string comes back rather than an error.
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return "";
            else return File.ReadAllText(file, Encoding.UTF8);
        }

        /// <summary>
        /// 给JS分配一个新的唯一id
        /// </summary>
        /// <returns></returns>
        public String jsNewGUID()
        {
            return GuidHelper.GetGuid();
        }

        public String jsGetValue(String propertyname)
        {
            try
            {
                // The value is serialized again so the page receives JSON text, the mirror of
                // jsSetValue decoding its input.
                return DataModel<DModel>.Current.ReadValue(propertyname, "").SerializeObject();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex);
                return "";
            }
        }

        public void jsSetValue(String propertyname, String value)
        {
            try
            {
                // The empty-name guard applies only in debug runs; otherwise an empty name goes on
                // to the model.
                if (ServiceManager.IsDebug && String.IsNullOrEmpty(propertyname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return;
                }
                // The name is recorded before the write, so DropChanges restores it even if the
                // write then throws.
                if (!listchanges.Contains(propertyname))
                {
                    listchanges.Add(propertyname);
                }
                // The incoming value is a JSON string and is decoded to plain text before it is
                // stored.
                DataModel<DModel>.Current.WriteValue(propertyname, value.DeserializeObject<String>());
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex);
            }
        }

        public void jsRemoveValue(String propertyname)
        {
            try
            {
                if (ServiceManager.IsDebug && String.IsNullOrEmpty(propertyname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return;
                }
                // Removals are not added to listchanges, so DropChanges does not restore them.
                DataModel<DModel>.Current.RemoveValue(propertyname);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex);
            }
        }
        public String jsValidate(String pageid, String itemname)
        {
            try
            {
                if (ServiceManager.IsDebug && String.IsNullOrEmpty(itemname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return "";
                }
                // The stored value is what gets checked, read with null as the default.
                var value = DataModel<DModel>.Current.ReadValue(itemname, null);
                return ValidateHelper.FindExecuteRule("Data", pageid, itemname, value);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex);
                // An exception's message is returned in place of a rule message, so an error reads
                // the same as a failed rule.
                return ex.Message;
            }
        }

        /// <summary>
        /// 根据传入值得到检查规则
        /// </summary>
        /// <param name="pageid"></param>
        /// <param name="itemname"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public String jsValidateValue(String pageid, String itemname, String value)
        {
            try
            {
                if (ServiceManager.IsDebug && String.IsNullOrEmpty(itemname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return "";
                }
                return ValidateHelper.FindExecuteRule("Data", pageid, itemname, value);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex);
                return ex.Message;
            }
        }

        //是否必填项

        public bool jsIsItemRequired(string pageId, string itemname)
        {
            try
            {
                if (ServiceManager.IsDebug && String.IsNullOrEmpty(itemname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return false;
                }
                // Requiredness is inferred by running the item's rule on an empty value: any
                // message back means an empty value is rejected, so the item counts as required.
                return !string.IsNullOrEmpty(ValidateHelper.FindExecuteRule("Data", pageId, itemname, ""));
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex);
                return false;
            }
        }

        #region 内存保护
        public void TakeSnapshot()
        {
            // Clearing first makes IsChanged false until the next set.
            listchanges.Clear();
            //做数据快照
            snapshot = DataModel<DModel>.Current.SerializeObject().DeserializeObject<DModel>();
        }

        public void DropChanges()
        {
            // listchanges is not cleared here, so IsChanged stays true after a rollback until the
            // next TakeSnapshot.
            foreach (var itemname in listchanges)
            {
                // Each recorded name gets the snapshot's value back, read with null as the
                // default.
                DataModel<DModel>.Current.WriteValue(itemname, snapshot.ReadValue(itemname, null));
            }
        }
        #endregion
    }
}
