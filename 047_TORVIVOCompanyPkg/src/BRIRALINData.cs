/*
 * Keeps a company's bid-preparation records as many typed collection properties and serves any of
 * them as cached JSON by property name. The constructor uses reflection to fill a name-to-property
 * map, which ReadJsonValue uses to find a collection, serialize it with JsonHelper and cache the
 * text per name. The cache is never refreshed on its own, so callers must call InitJsonValue after
 * changing collections or they will read stale JSON. The extension methods flatten one child
 * collection across several QYK企业 objects, first stamping each child with its parent's 企业名称.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using TORVIVO.Framework;
using System.Xml.Serialization;

namespace TORVIVO.CompanyPkg
{ /*企业存储库*/
    public class BRIRALINData
    {
        public G7BRIRALINCollection<QYK企业信息> 企业 { get; set; } = new G7BRIRALINCollection<QYK企业信息>();
         
        public G7BRIRALINCollection<QYK人员> 负责人列表 { get; set; } = new G7BRIRALINCollection<QYK人员>();

        public G7BRIRALINCollection<QYK人员> 项目管理人员 { get; set; } = new G7BRIRALINCollection<QYK人员>();
        public G7BRIRALINCollection<QYK人员> 项目主要人员 { get; set; } = new G7BRIRALINCollection<QYK人员>();

        public G7BRIRALINCollection<QYK企业资质> 企业资质 { get; set; } = new G7BRIRALINCollection<QYK企业资质>();



        public G7BRIRALINCollection<QYK企业经营资质> 企业经营资质 { get; set; } = new G7BRIRALINCollection<QYK企业经营资质>();

        public G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> 正在施工项目和新承接项目情况 { get; set; } = new G7BRIRALINCollection<QYK正在施工项目和新承接项目情况>();


        public G7BRIRALINCollection<QYK企业信誉> 企业信誉 { get; set; } = new G7BRIRALINCollection<QYK企业信誉>();



        public G7BRIRALINCollection<QYK企业业绩> 企业业绩 { get; set; } = new G7BRIRALINCollection<QYK企业业绩>();

        public G7BRIRALINCollection<QYK企业业绩> 二信封企业业绩 { get; set; } = new G7BRIRALINCollection<QYK企业业绩>();

        public G7BRIRALINCollection<QYK企业财务状况> 财务状况 { get; set; } = new G7BRIRALINCollection<QYK企业财务状况>();

        public G7BRIRALINCollection<QYK企业诉讼仲裁> 诉讼仲裁 { get; set; } = new G7BRIRALINCollection<QYK企业诉讼仲裁>();

        public G7BRIRALINCollection<QYK各类证书> 各类证书列表 { get; set; } = new G7BRIRALINCollection<QYK各类证书>();

        public G7BRIRALINCollection<QYK安全生产考核合格证> 安全生产考核合格证列表 { get; set; } = new G7BRIRALINCollection<QYK安全生产考核合格证>();

        public G7BRIRALINCollection<QYK其他投标用证明材料> 其他投标用证明材料 { get; set; } = new G7BRIRALINCollection<QYK其他投标用证明材料>();

        public G7BRIRALINCollection<QYK其他投标用证明材料> 主要人员其他投标用证明材料 { get; set; } = new G7BRIRALINCollection<QYK其他投标用证明材料>();

        public G7BRIRALINCollection<QYK授权委托人> 授权委托人列表 { get; set; } = new G7BRIRALINCollection<QYK授权委托人>();


        public G7BRIRALINCollection<QYK人员> 施工总承包项目经理列表 { get; set; } = new G7BRIRALINCollection<QYK人员>();


        public G7BRIRALINCollection<QYK人员> 设计负责人列表 { get; set; } = new G7BRIRALINCollection<QYK人员>();
        public G7BRIRALINCollection<QYK人员> 设计成员列表 { get; set; } = new G7BRIRALINCollection<QYK人员>();

        public G7BRIRALINCollection<QYK人员> 施工负责人列表 { get; set; } = new G7BRIRALINCollection<QYK人员>();

        public G7BRIRALINCollection<QYK人员> 施工成员列表 { get; set; } = new G7BRIRALINCollection<QYK人员>();

        public G7BRIRALINCollection<QYK人员> 授权委托人 { get; set; } = new G7BRIRALINCollection<QYK人员>();

        public G7BRIRALINCollection<QYK人员> 项目总工列表 { get; set; } = new G7BRIRALINCollection<QYK人员>();

        public G7BRIRALINCollection<QYK其他投标用证明材料> 法人信息列表 { get; set; } = new G7BRIRALINCollection<QYK其他投标用证明材料>();

        public G7BRIRALINCollection<QYK人员> 监理负责人员列表 { get; set; } = new G7BRIRALINCollection<QYK人员>();

        public G7BRIRALINCollection<QYK人员> 设计负责人员列表 { get; set; } = new G7BRIRALINCollection<QYK人员>();

        public G7BRIRALINCollection<QYK各类证书> 各类证书 { get; set; } = new G7BRIRALINCollection<QYK各类证书>();

        public G7BRIRALINCollection<QYK附件> 智能评材料列表 { get; set; } = new G7BRIRALINCollection<QYK附件>();

        public G7BRIRALINCollection<QYK人员> 智能评人员列表 { get; set; } = new G7BRIRALINCollection<QYK人员>();

        public G7BRIRALINCollection<QYK企业管理体系认证> 管理体系认证 { get; set; } = new G7BRIRALINCollection<QYK企业管理体系认证>();

        public G7BRIRALINCollection<QYK企业工程获奖> 工程获奖 { get; set; } = new G7BRIRALINCollection<QYK企业工程获奖>();

        public G7BRIRALINCollection<QYK荣誉表彰> 工程荣誉表彰 { get; set; } = new G7BRIRALINCollection<QYK荣誉表彰>();

        public G7BRIRALINCollection<QYK附件> 基本证件 { get; set; } = new G7BRIRALINCollection<QYK附件>();

        public G7BRIRALINCollection<QYK企业诉讼> 企业诉讼 { get; set; } = new G7BRIRALINCollection<QYK企业诉讼>();
        public G7BRIRALINCollection<QYK企业仲裁> 企业仲裁 { get; set; } = new G7BRIRALINCollection<QYK企业仲裁>();

        public G7BRIRALINCollection<QYK企业其他材料> 企业其他材料 { get; set; } = new G7BRIRALINCollection<QYK企业其他材料>();

        public G7BRIRALINCollection<QYK人员> 采购负责人列表 { get; set; } = new G7BRIRALINCollection<QYK人员>();

        public G7BRIRALINCollection<QYK附件> 保证金附件 { get; set; } = new G7BRIRALINCollection<QYK附件>();

        /// <summary>
        /// Property name to PropertyInfo, filled once by the constructor; it also holds an entry
        /// for itself, since it is a public property too.
        /// </summary>
        public Dictionary<string, PropertyInfo> ItemPropertys { get; set; } = new Dictionary<string, PropertyInfo>();

        public BRIRALINData()
        {
            foreach(var pi in this.GetType().GetProperties())
            {
                // "Item" is the default name of an indexer, which has no plain value to serialize,
                // so it is left out.
                if (pi.Name == "Item")
                    continue;
                ItemPropertys.Add(pi.Name, pi);
            }
        }

        /// <summary>
        /// Serialized JSON keyed by property name, kept until InitJsonValue clears it.
        /// </summary>
        private ConcurrentDictionary<string, string> jsoncaches = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Drops every cached entry, so the next ReadJsonValue for each name serializes the
        /// collection's current contents.
        /// </summary>
        public void InitJsonValue()
        {
            this.jsoncaches.Clear();
        }

        /// <summary>
        /// Returns "" for a name not in ItemPropertys, rather than throwing.
        /// </summary>
        public string ReadJsonValue(string itemname)
        {
            if (!ItemPropertys.ContainsKey(itemname))
                return "";
            var pi = ItemPropertys[itemname];
            try
            {
                // Two threads can both miss here and both serialize; TryAdd keeps whichever text
                // arrives first, and both then read that stored value.
                if (!this.jsoncaches.ContainsKey(itemname))
                    this.jsoncaches.TryAdd(itemname, JsonHelper.SerializeObject(pi.GetValue(this), "_page_model_id", "GUID"));
                return this.jsoncaches[itemname];
            }
            catch
            {
                // On any exception in the cached path, the value is serialized again outside the
                // cache; an exception thrown here is not caught.
                return JsonHelper.SerializeObject(pi.GetValue(this), "_page_model_id", "GUID");
            }
        }
    }

    public static class QYK企业Extension
    {
        /// <summary>
        /// Each item must be a BRIRALINLinkModel, or the cast gives null and the assignment throws.
        /// The selector runs twice per company, once to stamp names and once in SelectMany, so it
        /// should return the same collection both times. Example: company A with x selected and y
        /// not, and company B with z selected, gives [x, z] with x named A and z named B.
        /// </summary>
        public static ObservableCollection<TResult> ReadSelect<TResult>(this IEnumerable<QYK企业> source, Func<QYK企业, G7BRIRALINCollection<TResult>> selector) where TResult : BRIRALINModel
        {
            foreach(var qyk企业 in source)
            {
                foreach (var item in selector(qyk企业))
                    (item as BRIRALINLinkModel).企业名称 = qyk企业.企业名称;
            }
            // Only items whose 是否选中 is true are kept, in company order and then collection order.
            var re = new ObservableCollection<TResult>(source.SelectMany(selector).Where(p => p.是否选中));
            return re;
        }

        /// <summary>
        /// Same stamping as ReadSelect, but every item is returned whether selected or not; source
        /// is enumerated twice, so it should be a repeatable sequence.
        /// </summary>
        public static ObservableCollection<TResult> Read<TResult>(this IEnumerable<QYK企业> source, Func<QYK企业, G7BRIRALINCollection<TResult>> selector) where TResult : BRIRALINModel
        {
            foreach (var qyk企业 in source)
            {
                foreach (var item in selector(qyk企业))
                    (item as BRIRALINLinkModel).企业名称 = qyk企业.企业名称;
            }
            var re = new ObservableCollection<TResult>(source.SelectMany(selector));
            return re;
        }
    }
}
