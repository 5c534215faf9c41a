/*
 * Keeps the company library in the static G7BRIRALIN state for the current solution.
 * LoadBRIRALINDataFromXml reads a QYK企业 collection from BRIRALIN.xml in the solution's work
 * directory into G7BRIRALIN.企业, then UpdateForQYData flattens it. Each company's child records are
 * stamped with its 企业ID and 企业名称 and appended to shared lists in a fresh G7BRIRALIN.QYData.
 * SaveBRIRALINDataToXml writes the collection back. Regist and Execute keep a keyed table of
 * delegates that Execute runs only when G7BRIRALIN.企业 holds at least one company.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TORVIVO.Framework;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// Keeps the company library for the current solution. It loads and saves it as BRIRALIN.xml,
    /// flattens it into shared lists in G7BRIRALIN.QYData, and runs registered actions once company data
    /// is present.
    /// </summary>
    public class G7BRIRALINService : IQYKService
    {
        /// <summary>
        /// Maps each registered key to its display name, and always holds the same keys as _funcs
        /// because Regist updates both together.
        /// </summary>
        public Dictionary<string, string> Funcs { get; private set; } = new Dictionary<string, string>();
        Dictionary<string, Func<object>> _funcs = new Dictionary<string, Func<object>>();

        /// <summary>
        /// A new key is added to both dictionaries, and an existing key has both its delegate and
        /// its display name replaced, so the last registration wins. Registering "A" twice leaves
        /// one entry holding the second delegate and name.
        /// </summary>
        public void Regist(string key, Func<object> func, string dname)
        {
            if (!_funcs.ContainsKey(key))
            {
                Funcs.Add(key, dname);
                _funcs.Add(key, func);
            }
            else
            {
                Funcs[key] = dname;
                _funcs[key] = func;
            }
        }

        /// <summary>
        /// Returns whatever the registered delegate returns, unchanged. Two checks come first and
        /// each throws G7Exception instead of calling the delegate.
        /// </summary>
        public object Execute(string key)
        {
            // The key is checked before the company data, so an unknown key is reported even when
            // no company library is loaded.
            if (!_funcs.ContainsKey(key))
                throw new G7Exception(string.Format("方法：{0} 未找到", key));
            // Requires G7BRIRALIN.企业 to be set and non-empty, which in this class happens through
            // LoadBRIRALINDataFromXml.
            if (!(G7BRIRALIN.企业.Count > 0))
                throw new G7Exception("企业资料不存在，请先下载企业库资料！");
            return _funcs[key]();
        }

        public void LoadBRIRALINDataFromXml()
        {
            // The path is built from the solution that is current at call time, so loading after a
            // solution switch reads that solution's file.
            string strfile = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml");
            // When the file is missing, G7BRIRALIN.企业 and G7BRIRALIN.QYData keep whatever they
            // held before.
            if (File.Exists(strfile))
            {
                // Replaces the whole collection, so QYData is rebuilt right after to keep the flat
                // lists in step with it.
                G7BRIRALIN.企业 = XmlHelper.LoadFromXml<System.Collections.ObjectModel.ObservableCollection<QYK企业>>(strfile);
                UpdateForQYData();
            }

        }

        public void SaveBRIRALINDataToXml()
        {
            // Records stamped by UpdateForQYData are the same objects held in G7BRIRALIN.企业, so a
            // save after a flatten writes their filled 企业ID, 企业名称 and 人员ID values.
            string strfile = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml");
            // When there is no company collection, nothing is written, and an existing BRIRALIN.xml
            // stays on disk.
            if (G7BRIRALIN.企业 != null)
                XmlHelper.SaveToXml(G7BRIRALIN.企业, strfile);
        }

        /// <summary>
        /// Rebuilds G7BRIRALIN.QYData from G7BRIRALIN.企业. Each child collection of every company is added to
        /// the matching shared list in company order.
        /// </summary>
        public void UpdateForQYData()
        {
            // A new BRIRALINData on each call keeps repeated calls from appending duplicates. Code
            // still holding the previous QYData object keeps its old lists.
            G7BRIRALIN.QYData = new BRIRALINData();
            // Records are appended company by company in collection order. With company A having
            // two 项目负责人 entries and company B one, 负责人列表 ends up as A's two followed by B's one.
            foreach (var v in G7BRIRALIN.企业)
            {
                // Must run before the child loops, because each child copies v.企业ID rather than
                // 唯一标识.
                v.企业ID = v.唯一标识;
                // Every company is marked selected on each rebuild, overwriting any 是否选中 value
                // that was loaded.
                v.是否选中 = new g7bool(true);
                G7BRIRALIN.QYData.企业.Add((QYK企业信息)v);
                // Child records are changed in place, since the loop assigns to their properties.
                // The person lists also copy their own 唯一标识 into 人员ID.
                foreach (var item in v.项目负责人)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    item.人员ID = item.唯一标识;
                    G7BRIRALIN.QYData.负责人列表.Add(item);
                }
                foreach (var item in v.项目管理人员)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    item.人员ID = item.唯一标识;
                    G7BRIRALIN.QYData.项目管理人员.Add(item);
                }
                foreach (var item in v.项目主要人员)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    item.人员ID = item.唯一标识;
                    G7BRIRALIN.QYData.项目主要人员.Add(item);
                }
                foreach (var item in v.设计负责人)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    item.人员ID = item.唯一标识;
                    G7BRIRALIN.QYData.设计负责人员列表.Add(item);
                }
                foreach (var item in v.监理负责人)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    item.人员ID = item.唯一标识;
                    G7BRIRALIN.QYData.监理负责人员列表.Add(item);
                }
                // Non-person collections such as this one receive only 企业ID and 企业名称, with no
                // 人员ID.
                foreach (var item in v.企业资质)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.企业资质.Add(item);
                }
                foreach (var item in v.企业经营资质)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.企业经营资质.Add(item);
                }
                foreach (var item in v.正在施工项目和新承接项目情况)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.正在施工项目和新承接项目情况.Add(item);
                }
                foreach (var item in v.企业信誉)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.企业信誉.Add(item);
                }
                foreach (var item in v.企业业绩)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.企业业绩.Add(item);
                }
                foreach (var item in v.二信封企业业绩)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.二信封企业业绩.Add(item);
                }
                foreach (var item in v.财务状况)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.财务状况.Add(item);
                }
                foreach (var item in v.诉讼仲裁)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.诉讼仲裁.Add(item);
                }
                foreach (var item in v.各类证书列表)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.各类证书列表.Add(item);
                }
                foreach (var item in v.安全生产考核合格证列表)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.安全生产考核合格证列表.Add(item);
                }
                foreach (var item in v.其他投标用证明材料)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.其他投标用证明材料.Add(item);
                }
                foreach (var item in v.主要人员其他投标用证明材料)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.主要人员其他投标用证明材料.Add(item);
                }
                foreach (var item in v.授权委托人列表)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.授权委托人列表.Add(item);
                }
                // This loop reads v.授权委托人 and fills QYData.授权委托人, which is separate from the
                // 授权委托人列表 filled just above.
                foreach (var item in v.授权委托人)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    item.人员ID = item.唯一标识;
                    G7BRIRALIN.QYData.授权委托人.Add(item);
                }
                foreach (var item in v.施工总承包项目经理列表)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    item.人员ID = item.唯一标识;
                    G7BRIRALIN.QYData.施工总承包项目经理列表.Add(item);
                }
                // Kept apart from the 设计负责人 loop above, which fills QYData.设计负责人员列表 instead of
                // this list.
                foreach (var item in v.设计负责人列表)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    item.人员ID = item.唯一标识;
                    G7BRIRALIN.QYData.设计负责人列表.Add(item);
                }
                foreach (var item in v.设计成员列表)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    item.人员ID = item.唯一标识;
                    G7BRIRALIN.QYData.设计成员列表.Add(item);
                }
                foreach (var item in v.施工负责人列表)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    item.人员ID = item.唯一标识;
                    G7BRIRALIN.QYData.施工负责人列表.Add(item);
                }
                foreach (var item in v.施工成员列表)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    item.人员ID = item.唯一标识;
                    G7BRIRALIN.QYData.施工成员列表.Add(item);
                }
                foreach (var item in v.项目总工列表)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    item.人员ID = item.唯一标识;
                    G7BRIRALIN.QYData.项目总工列表.Add(item);
                }
                foreach (var item in v.法人信息列表)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.法人信息列表.Add(item);
                }
                foreach (var item in v.各类证书)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.各类证书.Add(item);
                }
                foreach (var item in v.智能评材料列表)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.智能评材料列表.Add(item);
                }
                // These entries are appended as they are, with no 企业ID, 企业名称 or 人员ID stamped.
                G7BRIRALIN.QYData.智能评人员列表.AddRange(v.智能评人员列表);
                foreach (var item in v.管理体系认证)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.管理体系认证.Add(item);
                }
                foreach (var item in v.工程获奖)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.工程获奖.Add(item);
                }
                // The source collection 荣誉表彰 feeds the QYData list named 工程荣誉表彰, so a search by
                // the target name will not find this source.
                foreach (var item in v.荣誉表彰)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.工程荣誉表彰.Add(item);
                }
                foreach (var item in v.基本证件)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.基本证件.Add(item);
                }
                foreach (var item in v.企业诉讼)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.企业诉讼.Add(item);
                }
                foreach (var item in v.企业仲裁)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.企业仲裁.Add(item);
                }
                foreach (var item in v.企业其他材料)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.企业其他材料.Add(item);
                }
                foreach (var item in v.采购负责人列表)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    item.人员ID = item.唯一标识;
                    G7BRIRALIN.QYData.采购负责人列表.Add(item);
                }
                // This is the last list filled for each company before the loop moves to the next
                // one.
                foreach (var item in v.保证金附件)
                {
                    item.企业ID = v.企业ID;
                    item.企业名称 = v.企业名称;
                    G7BRIRALIN.QYData.保证金附件.Add(item);
                }
            }
        }
    }
}
