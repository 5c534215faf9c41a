/*
 * Backs the HTML page's script calls with data. It turns an XML list of quote items into JSON for
 * the page, and it reads, writes and removes values in the current DModel data model by property
 * path. Writes are recorded, so IsChanged tells whether the page has set any value since this
 * adapter was created. Exceptions in the value calls are logged and swallowed, so the script side
 * gets an empty result instead of an error.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;


namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 为html页xmlhttp提供后台数据服务
    /// 使用 HtmlLoader 在业务文件中向页面注入Js对象
    /// </summary>
    /// <example>
    /// 前端：<script> yxg.getValue('保证金.交保证金').then(d=>{this.bzj1=d;});</script>
    /// 后台：value = new JsBQListAdapter().jsGetValue("保证金.交保证金");
    /// </example>
    public class JsBQListAdapter
    {
        /// <summary>
        ///（显性报价模式）是否变化
        /// </summary>
        public bool IsChanged { get { return listchanges.Count > 0; } }

        /// <summary>
        /// 页面加载时，加载页面报价项操作界面
        /// 因为是二维数组，不是标准的js对像，这个暂时还这样处理吧
        /// </summary>
        public String jsLoadBQList()
        {
            var k = new List<Dictionary<string, object>>();
            var xmlfile = Path.Combine(SlnService.CurrentSln.WorkDir, "Resource", "BQItems.xml");
            // A missing BQItems.xml yields the serialized empty list instead of an error.
            if (!File.Exists(xmlfile)) return JsonHelper.SerializeObject(k);


            var xd = new XmlDocument();
            // With no resolver set, external references in the file are not fetched while it
            // loads.
            xd.XmlResolver = null;
            xd.Load(xmlfile);

            var items = xd.SelectSingleNode("Items");
            // A file without an Items root element is treated as damaged, and loading stops with
            // an exception.
            if (items == null) throw new Exception("报价项清单文件损坏,无法解析！");
            foreach (XmlElement item in items.SelectNodes("Item"))
            {
                k.Add(ReadItemFromXml(item));
            }

            return JsonHelper.SerializeObject(k);

        }

        /// <summary>
        /// 遍历读取每一项元素
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        Dictionary<string, object> ReadItemFromXml(XmlElement ele)
        {
            Dictionary<string, object> k = new Dictionary<string, object>();
            foreach (XmlAttribute attr in ele.Attributes)
            {
                // Each attribute name becomes a key, with the attribute's value read by that name.
                k.Add(attr.Name, ele.ReadAttribute(attr.Name, null));
            }

            //xml，子节点的JSON转换方法
            if (ele.ChildNodes != null && ele.ChildNodes.Count > 0)
            {
                List<Dictionary<string, object>> ck = new List<Dictionary<string, object>>();
                // Child elements are converted recursively and placed under a "children" key, so
                // the XML nesting depth is kept in the JSON.
                foreach (XmlElement child in ele.ChildNodes)
                {
                    ck.Add(ReadItemFromXml(child));
                }
                k.Add("children", ck);
            }
            return k;
        }



        /// <summary>
        /// 获取一个新GUID用以新建一个节点
        /// </summary>
        /// <returns></returns>
        public String jsNewGUID()
        {
            return GuidHelper.GetGuid();
        }

        #region 与yxg交互

        /// <summary>
        /// 读取字段值，以JSON返回，出错时返回空串
        /// </summary>
        /// <param name="propertyname"></param>
        public String jsGetValue(string propertyname)
        {
            try
            {
                // The value is read with an empty-string default and returned as JSON text.
                return JsonHelper.SerializeObject(DataModel<DModel>.Current.ReadValue(propertyname, ""));
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex);
                return "";
            }
        }

        List<string> listchanges = new List<string>();

        /// <summary>
        /// 显性报价 js事件不在yxg.json文件中,因此不能被误判为字段.页面js中的变量名统一x_开头
        /// </summary>
        /// <param name="propertyname"></param>
        /// <param name="value"></param>
        public void jsSetValue(string propertyname, string value)
        {
            try
            {
                // The empty-name check runs only in debug mode. Otherwise the name is passed on
                // unchanged.
                if (ServiceManager.IsDebug && String.IsNullOrEmpty(propertyname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return;
                }

                // Each property name is recorded once, and entries are only ever added, so
                // IsChanged stays true after the first write.
                if (!listchanges.Contains(propertyname))
                {
                    listchanges.Add(propertyname);
                }
                // The incoming value is JSON text and must decode to a string. For example,
                // "\"12\"" is stored as 12.
                DataModel<DModel>.Current.WriteValue(propertyname, JsonHelper.DeserializeObject<String>(value));
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex);
            }

        }


        public void jsRemoveValue(string propertyname)
        {
            try
            {
                if (ServiceManager.IsDebug && String.IsNullOrEmpty(propertyname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return;
                }

                // Removals are not recorded in the change list, so they do not affect IsChanged.
                DataModel<DModel>.Current.RemoveValue(propertyname);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex);
            }
        }

        #endregion
    }
}
