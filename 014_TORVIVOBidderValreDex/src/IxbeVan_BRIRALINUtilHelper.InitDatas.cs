/*
 * Builds, on every call, a fresh in-memory table of fixed code lists. Each of 24 category keys,
 * written in Chinese, maps to an ordered list of entries. In each entry, 代码 holds a code string
 * and 名称 holds its display text. InitDatas takes no arguments, reads no fields and keeps nothing
 * between calls. It reuses one local list variable, pointing it at a new list before each
 * category, filling that list and then storing it under the category key. To find an entry, a
 * caller first looks up the category key and then matches a code string within that key's list.
 */
using System.Collections.Generic;

namespace TORVIVO.Bidder.ValreDex
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {

        #region 初始化数据字典
        /// <summary>
        /// Returns a newly built Dictionary and caches nothing, so two calls give two independent
        /// dictionaries and two sets of lists. A caller that edits one result leaves later results
        /// unchanged. The body is straight-line code with no branches, so the content is the same
        /// on every call. Dictionary.Add throws ArgumentException if a key repeats. The 24 keys
        /// below are all distinct, so any new category must use a key not yet added.
        /// </summary>
        public Dictionary<string, List<IxbeVanDataTypes>> InitDatas()
        {
            // Created with the default string comparer, which is ordinal and case-sensitive, so a
            // lookup must use the exact key text, e.g. "资质等级". A key with an extra space or a
            // different character finds nothing. In that case the indexer throws
            // KeyNotFoundException while TryGetValue returns false, so a caller that may pass an
            // unknown category should use TryGetValue.
            Dictionary<string, List<IxbeVanDataTypes>> dictionary = new Dictionary<string, List<IxbeVanDataTypes>>();
            // One variable serves every category. It holds the list for 登记状态 first, and each later
            // region points it at a new list before adding anything. This is needed because the
            // dictionary keeps a reference to whatever list was stored, not a copy.
            List<IxbeVanDataTypes> codeDatas = new List<IxbeVanDataTypes>();


            #region 登记状态
            // Codes are strings, not numbers, so matching is by exact text. "1" here and "01" in
            // the two-digit categories below are different codes. A caller holding an int must
            // format it the way each category writes its codes.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1", 名称 = "正常" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "2", 名称 = "注销" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "3", 名称 = "暂停进场资格" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "4", 名称 = "取消进场资格" });

            // After this Add, the dictionary and codeDatas refer to the same List object. Anything
            // appended through codeDatas before the next reassignment would show up under 登记状态.
            dictionary.Add("登记状态", codeDatas);
            #endregion

            #region 主体类别
            // This reassignment keeps the categories apart. Without it, the eight entries below
            // would be appended to the list already stored under 登记状态, growing it from 4 to 12
            // entries. 主体类别 would then map to that same 12-entry list.
            codeDatas = new List<IxbeVanDataTypes>();
           
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1", 名称 = "自然人" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "2", 名称 = "法人" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "3", 名称 = "联合体" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "4", 名称 = "部队" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "5", 名称 = "港澳企业" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "6", 名称 = "境外企业" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "7", 名称 = "二级单位（非法人）" });

            // Codes jump from "7" to "9", so no entry uses "8" and searching this list for "8"
            // finds nothing. "9" is the catch-all 其他, and by position it is the eighth entry, not
            // the ninth.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "9", 名称 = "其他" });

            // A List keeps insertion order, so a caller showing these as options gets codes 1
            // through 7 and then 9, in the order added above.
            dictionary.Add("主体类别", codeDatas);
            #endregion

            #region 学历
            codeDatas = new List<IxbeVanDataTypes>();

            // 学历 holds seven entries with codes "1" to "7" and no catch-all code, so a value
            // outside that range has no name in this list.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1", 名称 = "初中" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "2", 名称 = "高中" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "3", 名称 = "中专" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "4", 名称 = "专科" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "5", 名称 = "本科" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "6", 名称 = "硕士研究生" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "7", 名称 = "博士研究生" });

            dictionary.Add("学历", codeDatas);
            #endregion

            #region 注册资本类型
            codeDatas = new List<IxbeVanDataTypes>();

            // Four entries, "1" to "4". The key 注册资本类型 names the whole list, while the entry 注册资本
            // under "1" names only one of its members.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1", 名称 = "注册资本" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "2", 名称 = "发行资本" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "3", 名称 = "认购资本" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "4", 名称 = "实缴资本" });

            dictionary.Add("注册资本类型", codeDatas);
            #endregion

            #region 项目分类
            codeDatas = new List<IxbeVanDataTypes>();

            // 项目分类 mixes one single-letter parent code with three-character child codes that
            // extend it: "A" is the parent, and "A01" to "A14" plus "A99" all begin with "A". A
            // prefix test such as StartsWith("A") therefore matches all 16 entries, while an exact
            // comparison matches one. "A1" or "a01" match nothing, because comparison is ordinal
            // and case-sensitive.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A", 名称 = "工程建设项目招标投标" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A01", 名称 = "房屋建筑" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A02", 名称 = "市政" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A03", 名称 = "公路" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A04", 名称 = "铁路" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A05", 名称 = "民航" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A06", 名称 = "水运" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A07", 名称 = "水利" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A08", 名称 = "能源" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A09", 名称 = "邮电通信" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A10", 名称 = "桥梁" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A11", 名称 = "城市轨道" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A12", 名称 = "矿产冶金" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A13", 名称 = "信息网络" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A14", 名称 = "工业制造" });

            // "A99" follows "A14" directly, so codes "A15" to "A98" have no entry in this list.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "A99", 名称 = "其他" });

            // Stored as one flat list. The parent and child levels exist only in the code text,
            // not in any nesting of lists.
            dictionary.Add("项目分类", codeDatas);
            #endregion

            #region 资质等级
            codeDatas = new List<IxbeVanDataTypes>();

            // From here on most categories use two-digit, zero-padded codes, so "01" matches and
            // "1" does not. The numbering is not a rank scale: "14" is 不分等级 and "15" is 五级, added
            // after it. Sorting these entries by code therefore does not order them by grade.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "01", 名称 = "特级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "02", 名称 = "一级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "03", 名称 = "二级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "04", 名称 = "三级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "05", 名称 = "四级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "06", 名称 = "甲级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "07", 名称 = "乙级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "08", 名称 = "丙级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "09", 名称 = "丁级" });

            // "10" sits among the grade names by insertion position alone. Where an entry is added
            // decides where it appears in the list; its name plays no part.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "10", 名称 = "暂定级（预乙级）" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "11", 名称 = "初级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "12", 名称 = "中级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "13", 名称 = "高级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "14", 名称 = "不分等级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "15", 名称 = "五级" });

            // Holds 15 entries, "01" to "15", with no gaps.
            dictionary.Add("资质等级", codeDatas);
            #endregion

            #region 法人机构类别
            codeDatas = new List<IxbeVanDataTypes>();

            // 法人机构类别 runs "01" to "13" and then jumps to "99" for 其他, giving 14 entries. Codes
            // "14" to "98" have no name here.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "01", 名称 = "机关法人" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "02", 名称 = "事业单位" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "03", 名称 = "社会组织" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "04", 名称 = "国有企业" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "05", 名称 = "集体所有制" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "06", 名称 = "私营企业" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "07", 名称 = "股份制企业" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "08", 名称 = "有限合伙企业" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "09", 名称 = "联营企业" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "10", 名称 = "外商投资企业" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "11", 名称 = "个人独资企业" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "12", 名称 = "港澳台企业" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "13", 名称 = "股份合作企业" });

            // "99" is added last, so it comes out last, after "13", when the list is enumerated.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "99", 名称 = "其他" });

            dictionary.Add("法人机构类别", codeDatas);
            #endregion

            #region 招标方式
            codeDatas = new List<IxbeVanDataTypes>();

            // 招标方式 has three entries, "1" to "3". Like the first four categories it uses
            // single-digit codes, so the zero-padding described above does not apply here.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1", 名称 = "公开招标" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "2", 名称 = "邀请招标" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "3", 名称 = "直接发包" });

            // The codes "1", "2" and "3" also appear in other categories under other names. For
            // example, "1" is 正常 under 登记状态. A code means nothing without its category key.
            dictionary.Add("招标方式", codeDatas);
            #endregion

            #region 证书状态
            codeDatas = new List<IxbeVanDataTypes>();

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1", 名称 = "公开招标" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "2", 名称 = "邀请招标" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "3", 名称 = "公开招标" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "4", 名称 = "邀请招标" });

            dictionary.Add("证书状态", codeDatas);
            #endregion

            #region 达标状况
            codeDatas = new List<IxbeVanDataTypes>();

            // Codes are "1", "2" and "9", so "3" to "8" are unused. "9" is the catch-all 其他.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1", 名称 = "合格" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "2", 名称 = "不合格" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "9", 名称 = "其他" });

            dictionary.Add("达标状况", codeDatas);
            #endregion

            #region 性别
            codeDatas = new List<IxbeVanDataTypes>();

            // 性别 starts at "0" rather than "1", so "0" is a real code here (男) and must not be
            // read as an unset value. "1" here is 女, while in the other single-digit categories
            // "1" has other names.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "0", 名称 = "男" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1", 名称 = "女" });

            // Only two entries, "0" and "1".
            dictionary.Add("性别", codeDatas);
            #endregion

            #region 身份证件类型
            codeDatas = new List<IxbeVanDataTypes>();

            // 身份证件类型 has 27 entries: "01" to "26" in sequence, then "99" for 其他证件.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "01", 名称 = "居民身份证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "02", 名称 = "军官证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "03", 名称 = "武警警官证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "04", 名称 = "士兵证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "05", 名称 = "军队离退休干部证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "06", 名称 = "残疾人证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "07", 名称 = "残疾军人证（1 - 8级）" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "08", 名称 = "护照" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "09", 名称 = "港澳同胞回乡证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "10", 名称 = "港澳居民来往内地通行证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "11", 名称 = "中华人民共和国往来港澳通行证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "12", 名称 = "台湾居民来往大陆通行证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "13", 名称 = "大陆居民往来台湾通行证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "14", 名称 = "外国人居留证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "15", 名称 = "外交官证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "16", 名称 = "领事馆证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "17", 名称 = "海员证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "18", 名称 = "香港身份证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "19", 名称 = "台湾身份证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "20", 名称 = "澳门身份证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "21", 名称 = "外国人身份证件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "22", 名称 = "高校毕业生自主创业证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "23", 名称 = "就业失业登记证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "24", 名称 = "台胞证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "25", 名称 = "退休证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "26", 名称 = "离休证" });

            // "99" follows "26" directly, so "27" to "98" name nothing in this list.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "99", 名称 = "其他证件" });

            dictionary.Add("身份证件类型", codeDatas);
            #endregion

            #region 资质序列
            codeDatas = new List<IxbeVanDataTypes>();

            // 资质序列 runs "01" to "16" and then "99", giving 17 entries.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "01", 名称 = "工程咨询" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "02", 名称 = "工程规划" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "03", 名称 = "工程勘察" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "04", 名称 = "工程设计" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "05", 名称 = "施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "06", 名称 = "专业承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "07", 名称 = "施工劳务分包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "08", 名称 = "工程监理" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "09", 名称 = "招标代理" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "10", 名称 = "工程造价" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "11", 名称 = "工程检测" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "12", 名称 = "房地产开发" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "13", 名称 = "房地产评估" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "14", 名称 = "拆迁" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "15", 名称 = "园林" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "16", 名称 = "设计施工一体化" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "99", 名称 = "其他" });

            dictionary.Add("资质序列", codeDatas);
            #endregion

            #region 资质行业
            codeDatas = new List<IxbeVanDataTypes>();

            // 资质行业 begins at "00" (不分行业), so "00" is a real code here. After "12" it ends with
            // "99", giving 14 entries in total.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "00", 名称 = "不分行业" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "01", 名称 = "房屋建筑" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "02", 名称 = "公路" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "03", 名称 = "铁路" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "04", 名称 = "港口与航道" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "05", 名称 = "水利水电" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "06", 名称 = "电力" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "07", 名称 = "矿山" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "08", 名称 = "冶炼" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "09", 名称 = "化工石油" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "10", 名称 = "市政公用" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "11", 名称 = "通信" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "12", 名称 = "机电安装" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "99", 名称 = "其他" });

            dictionary.Add("资质行业", codeDatas);
            #endregion

            #region 资质专业
            codeDatas = new List<IxbeVanDataTypes>();

            // 资质专业 uses the same two-digit scheme as 资质行业 and also starts with "00" 不分行业, but the
            // same code names different things in the two lists. For example, "01" is 房屋建筑 under
            // 资质行业 and 地基与基础工程 here. This list runs "00" to "72" without gaps, plus "99", for 74
            // entries.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "00", 名称 = "不分行业" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "01", 名称 = "地基与基础工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "02", 名称 = "土石方工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "03", 名称 = "建筑装修装饰" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "04", 名称 = "建筑幕墙工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "05", 名称 = "预拌商品混凝土" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "06", 名称 = "混凝土预制构件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "07", 名称 = "园林古建筑工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "08", 名称 = "钢结构工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "09", 名称 = "高耸构筑物工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "10", 名称 = "电梯安装工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "11", 名称 = "消防设施工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "12", 名称 = "建筑防水工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "13", 名称 = "防腐保温工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "14", 名称 = "附着升降脚手架" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "15", 名称 = "金属门窗工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "16", 名称 = "预应力工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "17", 名称 = "起重设备安装工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "18", 名称 = "机电设备安装工" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "19", 名称 = "爆破与拆除工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "20", 名称 = "建筑智能化工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "21", 名称 = "环保工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "22", 名称 = "电信工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "23", 名称 = "电子工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "24", 名称 = "桥梁工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "25", 名称 = "隧道工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "26", 名称 = "公路路面工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "27", 名称 = "公路路基工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "28", 名称 = "公路交通工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "29", 名称 = "铁路电务工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "30", 名称 = "铁路铺轨架梁工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "31", 名称 = "铁路电气化工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "32", 名称 = "机场场道工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "33", 名称 = "机场空管工程及航站楼弱电系统工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "34", 名称 = "机场目视助航工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "35", 名称 = "港口与海岸工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "36", 名称 = "港口装卸设备安装工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "37", 名称 = "航道工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "38", 名称 = "通航建筑工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "39", 名称 = "通航设备安装工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "40", 名称 = "水上交通管制工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "41", 名称 = "水工建筑物基础处理工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "42", 名称 = "水工金属结构制作与安装工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "43", 名称 = "水利水电机电设备安装工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "44", 名称 = "河湖整治工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "45", 名称 = "堤防工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "46", 名称 = "水工大坝工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "47", 名称 = "水工隧洞工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "48", 名称 = "火电设备安装工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "49", 名称 = "送变电工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "50", 名称 = "核工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "51", 名称 = "炉窑工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "52", 名称 = "冶炼机电设备安装工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "53", 名称 = "化工石油设备管道安装工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "54", 名称 = "管道工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "55", 名称 = "无损检测" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "56", 名称 = "海洋石油工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "57", 名称 = "城市轨道交通工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "58", 名称 = "城市及道路照明工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "59", 名称 = "体育场地设施工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "60", 名称 = "特种专业工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "61", 名称 = "工程建设项目招标代理" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "62", 名称 = "中央投资项目招标代理" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "63", 名称 = "政府采购招标代理" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "64", 名称 = "机电产品国际招标代理" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "65", 名称 = "通讯建设项目招标代理" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "66", 名称 = "输变电工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "67", 名称 = "电力工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "68", 名称 = "建筑工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "69", 名称 = "市政公用工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "70", 名称 = "建筑机电安装工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "71", 名称 = "承装（修、试）电力设施许可证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "72", 名称 = "电子与智能化工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "99", 名称 = "其他" });

            // The largest list so far. A lookup by code with List.Find or a loop scans it
            // linearly, entry by entry, in the order added above.
            dictionary.Add("资质专业", codeDatas);
            #endregion

            #region 附件类型
            codeDatas = new List<IxbeVanDataTypes>();

            // 附件类型 runs "01" to "76" with no gaps. Names repeat under different codes; 其他附件
            // appears at "03", "28", "33", "68" and "72". Only the code identifies an entry. A
            // search by name such as List.Find returns the first match in insertion order, which
            // here is the lowest code.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "01", 名称 = "营业执照副本扫描件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "02", 名称 = "法定代表人身份证扫描件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "03", 名称 = "其他附件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "04", 名称 = "基本户开户许可证扫描件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "05", 名称 = "建筑业企业资质" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "06", 名称 = "勘察企业资质" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "07", 名称 = "设计企业资质" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "08", 名称 = "工程监理企业资质" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "09", 名称 = "其他资质证书" });

            // The name under "10" appears again under "69" and "70", so a name search for it
            // yields "10".
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "10", 名称 = "项目负责人变更材料" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "11", 名称 = "安全生产许可证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "12", 名称 = "质量管理体系认证证书" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "13", 名称 = "环境管理体系认证证书" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "14", 名称 = "高新技术企业认证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "15", 名称 = "其他证书" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "16", 名称 = "工程获奖证书" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "17", 名称 = "文明单位" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "18", 名称 = "科技创新" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "19", 名称 = "重合同守信用企业" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "20", 名称 = "银行资信等级等信誉" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "21", 名称 = "其他获奖信息" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "22", 名称 = "施工许可证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "23", 名称 = "业绩中标通知书" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "24", 名称 = "业绩合同协议书" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "25", 名称 = "工程竣工验收证明" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "26", 名称 = "其他业绩附件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "27", 名称 = "身份证扫描件（正反面）" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "28", 名称 = "其他附件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "29", 名称 = "身份证扫描件（正反面）" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "30", 名称 = "执业人员劳动合同" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "31", 名称 = "职称证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "32", 名称 = "安全生产考核证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "33", 名称 = "其他附件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "34", 名称 = "执业人员学历证书" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "35", 名称 = "执业资格证书" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "36", 名称 = "其他各类证书" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "37", 名称 = "财务信息证明" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "38", 名称 = "社保证明" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "39", 名称 = "中小微企业证明材料" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "40", 名称 = "企业奖励证明材料" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "41", 名称 = "社会信用信息证明材料" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "42", 名称 = "劳动合同" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "43", 名称 = "其他证明材料" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "44", 名称 = "合同" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "45", 名称 = "中标通知书" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "46", 名称 = "人员构成情况" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "47", 名称 = "项目经理变更材料" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "48", 名称 = "项目副经理变更材料" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "49", 名称 = "合同" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "50", 名称 = "中标通知书" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "51", 名称 = "交/竣工文件或终期计量支付证书" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "52", 名称 = "人员构成情况" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "53", 名称 = "附件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "54", 名称 = "项目经理变更材料" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "55", 名称 = "项目副经理变更材料" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "56", 名称 = "施工许可证" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "57", 名称 = "工程竣工验收证明" });

            // Eight consecutive codes, "58" to "65", carry the same name. A lookup by that name
            // cannot tell them apart and yields "58" if it takes the first match.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "58", 名称 = "资质证书附件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "59", 名称 = "资质证书附件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "60", 名称 = "资质证书附件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "61", 名称 = "资质证书附件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "62", 名称 = "资质证书附件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "63", 名称 = "资质证书附件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "64", 名称 = "资质证书附件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "65", 名称 = "资质证书附件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "66", 名称 = "中标通知书" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "67", 名称 = "合同协议书" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "68", 名称 = "其他附件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "69", 名称 = "项目负责人变更材料" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "70", 名称 = "项目负责人变更材料" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "71", 名称 = "信用证明材料" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "72", 名称 = "其他附件" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "73", 名称 = "附件" });

            // The last three codes, "74" to "76", share one name. Only the code distinguishes
            // them.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "74", 名称 = "中标公告发布证明资料" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "75", 名称 = "中标公告发布证明资料" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "76", 名称 = "中标公告发布证明资料" });

            // Stores 76 entries under 附件类型.
            dictionary.Add("附件类型", codeDatas);
            #endregion

            #region 职称类型
            codeDatas = new List<IxbeVanDataTypes>();

            // 职称类型 uses four-digit codes in which the first two digits name a group. An entry
            // ending in "00", such as "1200" 工程技术人员, is the group entry. The codes after it in
            // that group carry names starting with the group name, e.g. "1203" is 工程技术人员 - 工程师.
            // Group "11" has no "1100" entry and starts at "1101".
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1101", 名称 = "高等学校教师 - 教授" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1102", 名称 = "高等学校教师 - 副教授" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1103", 名称 = "高等学校教师 - 讲师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1104", 名称 = "高等学校教师 - 助教" });

            // "1200" begins the second group. Its children "1201" to "1205" follow it directly in
            // the list.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1200", 名称 = "工程技术人员" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1201", 名称 = "工程技术人员 - 正高级工程师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1202", 名称 = "工程技术人员 - 高级工程师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1203", 名称 = "工程技术人员 - 工程师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1204", 名称 = "工程技术人员 - 助理工程师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1205", 名称 = "工程技术人员 - 技术员 " });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1300", 名称 = "农业技术人员" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1301", 名称 = "农业技术人员 - 正高级农艺师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1302", 名称 = "农业技术人员 - 正高级畜牧师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1303", 名称 = "农业技术人员 - 正高级兽医师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1304", 名称 = "农业技术人员 - 农业技术推广研究员" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1305", 名称 = "农业技术人员 - 高级农艺师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1306", 名称 = "农业技术人员 - 高级畜牧师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1307", 名称 = "农业技术人员 - 高级兽医师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1308", 名称 = "农业技术人员 - 农艺师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1309", 名称 = "农业技术人员 - 畜牧师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1310", 名称 = "农业技术人员 - 兽医师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1311", 名称 = "农业技术人员 - 助理农艺师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1312", 名称 = "农业技术人员 - 助理畜牧师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1313", 名称 = "农业技术人员 - 助理兽医师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1314", 名称 = "农业技术人员 - 农业技术员" });

            // Worked example: for code "1403", the first two digits are "14", and "1400" in this
            // list is 会计人员, which matches the start of 1403's own name, 会计人员 - 会计师. Nothing in
            // this method derives that link; it exists only in the code text.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1400", 名称 = "会计人员" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1401", 名称 = "会计人员 - 正高级会计师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1402", 名称 = "会计人员 - 高级会计师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1403", 名称 = "会计人员 - 会计师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1404", 名称 = "会计人员 - 助理会计师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1500", 名称 = "统计专业人员" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1501", 名称 = "统计专业人员 - 正高级统计师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1502", 名称 = "统计专业人员 - 高级统计师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1503", 名称 = "统计专业人员 - 统计师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1504", 名称 = "统计专业人员 - 助理统计师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1600", 名称 = "经济专业人员" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1601", 名称 = "经济专业人员 - 正高级经济师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1602", 名称 = "经济专业人员 - 正高级人力资源管理师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1603", 名称 = "经济专业人员 - 正高级知识产权师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1604", 名称 = "经济专业人员 - 高级经济师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1605", 名称 = "经济专业人员 - 高级人力资源管理师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1606", 名称 = "经济专业人员 - 高级知识产权师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1607", 名称 = "经济专业人员 - 经济师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1608", 名称 = "经济专业人员 - 人力资源管理师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1609", 名称 = "经济专业人员 - 知识产权师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1610", 名称 = "经济专业人员 - 助理经济师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1611", 名称 = "经济专业人员 - 助理人力资源管理师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1612", 名称 = "经济专业人员 - 助理知识产权师" });

            // Group "17" runs from its group entry "1700" to "1712", giving thirteen entries for
            // this group.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1700", 名称 = "公共法律服务专业人员" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1701", 名称 = "公共法律服务专业人员 - 一级公证员" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1702", 名称 = "公共法律服务专业人员 - 正高级司法鉴定人" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1703", 名称 = "公共法律服务专业人员 - 主任法医师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1704", 名称 = "公共法律服务专业人员 - 二级公证员" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1705", 名称 = "公共法律服务专业人员 - 副高级司法鉴定人" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1706", 名称 = "公共法律服务专业人员 - 副主任法医师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1707", 名称 = "公共法律服务专业人员 - 三级公证员" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1708", 名称 = "公共法律服务专业人员 - 中级司法鉴定人" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1709", 名称 = "公共法律服务专业人员 - 主检法医师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1710", 名称 = "公共法律服务专业人员 - 四级公证员" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1711", 名称 = "公共法律服务专业人员 - 初级司法鉴定人" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1712", 名称 = "公共法律服务专业人员 - 法医师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1800", 名称 = "审计专业人员" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1801", 名称 = "审计专业人员 - 正高级审计师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1802", 名称 = "审计专业人员 - 高级审计师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1803", 名称 = "审计专业人员 - 审计师" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "1804", 名称 = "审计专业人员 - 助理审计师" });

            // "9999" is the catch-all. Its first two digits "99" match no group entry, so grouping
            // by prefix leaves it on its own.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "9999", 名称 = "其他" });

            // All entries, group entries included, sit in one flat list in the order added.
            dictionary.Add("职称类型", codeDatas);
            #endregion

            #region 交通施工资质等级
            codeDatas = new List<IxbeVanDataTypes>();

            // 交通施工资质等级 mixes two kinds of entry under one key: "01" to "05" name system types,
            // "06" to "13" name grades, and "99" is 不分等级. The grades use different codes from
            // 资质等级; 特级 is "06" here but "01" there, so codes cannot be carried across categories.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "01", 名称 = "通信系统工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "02", 名称 = "交通安全设施" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "03", 名称 = "综合系统工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "04", 名称 = "收费系统工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "05", 名称 = "监控系统工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "06", 名称 = "特级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "07", 名称 = "一级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "08", 名称 = "二级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "09", 名称 = "三级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "10", 名称 = "甲级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "11", 名称 = "乙级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "12", 名称 = "暂定乙级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "13", 名称 = "丙级" });

            // "99" closes the list after "13", so codes "14" to "98" are unused.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "99", 名称 = "不分等级" });

            dictionary.Add("交通施工资质等级", codeDatas);
            #endregion

            #region 交通施工资质名称
            codeDatas = new List<IxbeVanDataTypes>();

            // 交通施工资质名称 has 24 entries, "01" to "24", without gaps.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "01", 名称 = "矿山工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "02", 名称 = "电力工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "03", 名称 = "水利水电工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "04", 名称 = "港口与航道工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "05", 名称 = "铁路工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "06", 名称 = "公路工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "07", 名称 = "建筑工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "08", 名称 = "机电安装工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "09", 名称 = "通信工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "10", 名称 = "市政公用工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "11", 名称 = "化工石油工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "12", 名称 = "冶铁工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "13", 名称 = "矿山工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "14", 名称 = "电力工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "15", 名称 = "水利水电工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "16", 名称 = "港口与航道工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "17", 名称 = "机电工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "18", 名称 = "公路工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "19", 名称 = "通信工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "20", 名称 = "房屋建筑工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "21", 名称 = "市政公用工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "22", 名称 = "铁路" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "23", 名称 = "石油化工工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "24", 名称 = "冶金工程施工总承包" });

            dictionary.Add("交通施工资质名称", codeDatas);
            #endregion

            #region 交通监理资质等级
            codeDatas = new List<IxbeVanDataTypes>();

            // 交通监理资质等级 has seven entries. "01" to "04" are specialty entries, and "05" to "07" are
            // the grades 甲级, 乙级 and 丙级.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "01", 名称 = "公路机电工程专项" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "02", 名称 = "特殊独立大桥专项" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "03", 名称 = "特殊独立隧道专项" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "04", 名称 = "水运机电工程专项" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "05", 名称 = "甲级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "06", 名称 = "乙级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "07", 名称 = "丙级" });

            dictionary.Add("交通监理资质等级", codeDatas);
            #endregion

            #region 交通试验检测资质等级
            codeDatas = new List<IxbeVanDataTypes>();

            // 14 entries, "01" to "14". Code order is not grade order: "01" is 材料类乙级 and "02" is
            // 材料类甲级, so sorting by code puts 乙级 before 甲级 within 材料类.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "01", 名称 = "材料类乙级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "02", 名称 = "材料类甲级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "03", 名称 = "材料类丙级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "04", 名称 = "专项类桥梁隧道" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "05", 名称 = "专项类交通工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "06", 名称 = "无损检测工程专业承包二级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "07", 名称 = "综合类甲级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "08", 名称 = "综合类乙级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "09", 名称 = "综合类丙级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "10", 名称 = "结构类甲级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "11", 名称 = "结构类乙级" });

            // "12" and "13" carry bare grade names with no class prefix. An exact name match on 甲级
            // finds only "12", not "02", "07" or "10", whose names include a prefix.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "12", 名称 = "甲级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "13", 名称 = "乙级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "14", 名称 = "不分等级" });

            dictionary.Add("交通试验检测资质等级", codeDatas);
            #endregion

            #region 交通公路养护资质名称
            codeDatas = new List<IxbeVanDataTypes>();

            // Holds the same 24 code/name pairs, in the same order, as 交通施工资质名称 above. It is built
            // as a separate list with its own new entries, so editing either list or one of its
            // entries at runtime leaves the other category unchanged.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "01", 名称 = "矿山工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "02", 名称 = "电力工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "03", 名称 = "水利水电工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "04", 名称 = "港口与航道工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "05", 名称 = "铁路工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "06", 名称 = "公路工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "07", 名称 = "建筑工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "08", 名称 = "机电安装工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "09", 名称 = "通信工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "10", 名称 = "市政公用工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "11", 名称 = "化工石油工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "12", 名称 = "冶铁工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "13", 名称 = "矿山工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "14", 名称 = "电力工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "15", 名称 = "水利水电工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "16", 名称 = "港口与航道工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "17", 名称 = "机电工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "18", 名称 = "公路工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "19", 名称 = "通信工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "20", 名称 = "房屋建筑工程" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "21", 名称 = "市政公用工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "22", 名称 = "铁路" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "23", 名称 = "石油化工工程施工总承包" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "24", 名称 = "冶金工程施工总承包" });

            // Stored under its own key, so looking up this key and 交通施工资质名称 returns two different
            // List instances.
            dictionary.Add("交通公路养护资质名称", codeDatas);
            #endregion

            #region 交通公路养护资质等级
            codeDatas = new List<IxbeVanDataTypes>();

            // Two entries, "01" 甲级 and "02" 乙级. Under 交通施工资质等级, "01" is 通信系统工程, another case where
            // a code's meaning depends on its key.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "01", 名称 = "甲级" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "02", 名称 = "乙级" });

            dictionary.Add("交通公路养护资质等级", codeDatas);
            #endregion

            #region 勘察设计资质类别
            codeDatas = new List<IxbeVanDataTypes>();

            // Three entries, "01" to "03", the last being 其他.
            codeDatas.Add(new IxbeVanDataTypes { 代码 = "01", 名称 = "勘察" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "02", 名称 = "设计" });

            codeDatas.Add(new IxbeVanDataTypes { 代码 = "03", 名称 = "其他" });

            // Last category added. Any new one must come after a fresh list assignment and use a
            // key not already present. Otherwise Add throws ArgumentException at run time on every
            // call.
            dictionary.Add("勘察设计资质类别", codeDatas);
            #endregion

            // Returns the filled dictionary. This method keeps no reference to it, so the caller
            // owns it and may cache it, since each call rebuilds all 24 lists from scratch.
            return dictionary;
        }
        #endregion
    }
}
