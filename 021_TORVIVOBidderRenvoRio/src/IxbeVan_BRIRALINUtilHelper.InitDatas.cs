/*
 * Builds the lookup tables of code lists that the rest of the class reads, entirely from literals
 * and without using any field or outside input. Each call creates a new dictionary keyed by a
 * Chinese category title. Each value is a List of IxbeVanDataTypes entries that pair a string 代码
 * with a display 名称, kept in the order they were added. The 24 categories are filled one after
 * another and do not depend on each other, so the only ordering that matters is the order of
 * entries within a list. The caller owns what is returned, and later calls build fresh copies that
 * changes made by the caller do not touch.
 */
using System.Collections.Generic;
using System.Windows;

namespace TORVIVO.Bidder.RenvoRio
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        /// <summary>
        /// Takes no parameters and always returns a new, fully populated dictionary, or throws if a
        /// category title is added twice. Calling it twice gives two independent dictionaries with
        /// equal content, so a caller that wants one shared table must hold on to the result
        /// itself. Each call allocates several hundred entry objects.
        /// </summary>
        public Dictionary <string,List<IxbeVanDataTypes>> InitDatas()
        {
            // Keys use the default string comparer, so lookups are exact and ordinal on the
            // Chinese title text. A title with an extra space or a different character form
            // misses. Indexing with an absent key throws KeyNotFoundException, while TryGetValue
            // returns false and leaves the list null.
            Dictionary <string,List<IxbeVanDataTypes>> ret = new  Dictionary <string,List<IxbeVanDataTypes>>();

            // 登记状态
            List<IxbeVanDataTypes> dengjizhuangtai = new  List<IxbeVanDataTypes>();
            // Codes are single digits stored as strings, so "1" matches but "01" does not. Compare
            // them as text, not as numbers that might be formatted with padding. Entries stay in
            // the order added, so list index 0 holds code "1" here, but that index-to-code match
            // does not hold in every table below.
            dengjizhuangtai.Add(new IxbeVanDataTypes(){  代码 = "1" , 名称 = "正常" });
            dengjizhuangtai.Add(new IxbeVanDataTypes(){  代码 = "2" , 名称 = "注销" });
            dengjizhuangtai.Add(new IxbeVanDataTypes(){  代码 = "3" , 名称 = "暂停进场资格" });
            dengjizhuangtai.Add(new IxbeVanDataTypes(){  代码 = "4" , 名称 = "取消进场资格" });
            // Dictionary.Add throws ArgumentException when the key is already present. Every
            // category title in this method must therefore stay unique, because reusing one aborts
            // the whole call and returns no table at all.
            ret.Add("登记状态" ,  dengjizhuangtai);
            // 主体类别
            List<IxbeVanDataTypes> zhutileibie = new  List<IxbeVanDataTypes>();
            // Codes run "1" through "7" and then jump to "9", giving eight entries. The last entry
            // sits at list index 7 while carrying code "9", so look entries up by 代码 rather than
            // by position.
            zhutileibie.Add(new IxbeVanDataTypes(){  代码 = "1" , 名称 = "自然人" });
            zhutileibie.Add(new IxbeVanDataTypes(){  代码 = "2" , 名称 = "法人" });
            zhutileibie.Add(new IxbeVanDataTypes(){  代码 = "3" , 名称 = "联合体" });
            zhutileibie.Add(new IxbeVanDataTypes(){  代码 = "4" , 名称 = "部队" });
            zhutileibie.Add(new IxbeVanDataTypes(){  代码 = "5" , 名称 = "港澳企业" });
            zhutileibie.Add(new IxbeVanDataTypes(){  代码 = "6" , 名称 = "境外企业" });
            zhutileibie.Add(new IxbeVanDataTypes(){  代码 = "7" , 名称 = "二级单位（非法人）" });
            zhutileibie.Add(new IxbeVanDataTypes(){  代码 = "9" , 名称 = "其他" });
            // The dictionary stores a reference to this same List object rather than a copy.
            // Adding to or removing from zhutileibie after this line would change what callers see
            // under 主体类别.
            ret.Add("主体类别" ,  zhutileibie);
            // 学历
            List<IxbeVanDataTypes> xueli = new  List<IxbeVanDataTypes>();
            // Seven codes with no gaps, from 初中 at "1" to 博士研究生 at "7". Here list index plus one
            // equals the numeric code, so index 4 holds code "5" (本科).
            xueli.Add(new IxbeVanDataTypes(){  代码 = "1" , 名称 = "初中" });
            xueli.Add(new IxbeVanDataTypes(){  代码 = "2" , 名称 = "高中" });
            xueli.Add(new IxbeVanDataTypes(){  代码 = "3" , 名称 = "中专" });
            xueli.Add(new IxbeVanDataTypes(){  代码 = "4" , 名称 = "专科" });
            xueli.Add(new IxbeVanDataTypes(){  代码 = "5" , 名称 = "本科" });
            xueli.Add(new IxbeVanDataTypes(){  代码 = "6" , 名称 = "硕士研究生" });
            xueli.Add(new IxbeVanDataTypes(){  代码 = "7" , 名称 = "博士研究生" });
            // Callers reach the list only through the literal title given here. The pinyin
            // variable name is local to this method and plays no part in lookup, so renaming the
            // variable is harmless but changing the title text is not.
            ret.Add("学历" ,  xueli);
            // 注册资本类型
            List<IxbeVanDataTypes> zhucezibenleixing = new  List<IxbeVanDataTypes>();
            // Four single-digit codes with no gap. Because every code has the same length, ordinal
            // string order and numeric order agree in this table.
            zhucezibenleixing.Add(new IxbeVanDataTypes(){  代码 = "1" , 名称 = "注册资本" });
            zhucezibenleixing.Add(new IxbeVanDataTypes(){  代码 = "2" , 名称 = "发行资本" });
            zhucezibenleixing.Add(new IxbeVanDataTypes(){  代码 = "3" , 名称 = "认购资本" });
            zhucezibenleixing.Add(new IxbeVanDataTypes(){  代码 = "4" , 名称 = "实缴资本" });
            ret.Add("注册资本类型" ,  zhucezibenleixing);
            // 项目分类
            List<IxbeVanDataTypes> xiangmufenlei = new  List<IxbeVanDataTypes>();
            // One parent code "A" is followed by children formed by appending two digits: "A01"
            // through "A14", plus "A99", making sixteen entries. All of them share the prefix "A",
            // so StartsWith("A") selects the whole table, while Length == 3 picks only the
            // children. Ordinal sorting keeps "A" first and "A99" last.
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A" , 名称 = "工程建设项目招标投标" });
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A01" , 名称 = "房屋建筑" });
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A02" , 名称 = "市政" });
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A03" , 名称 = "公路" });
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A04" , 名称 = "铁路" });
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A05" , 名称 = "民航" });
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A06" , 名称 = "水运" });
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A07" , 名称 = "水利" });
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A08" , 名称 = "能源" });
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A09" , 名称 = "邮电通信" });
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A10" , 名称 = "桥梁" });
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A11" , 名称 = "城市轨道" });
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A12" , 名称 = "矿产冶金" });
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A13" , 名称 = "信息网络" });
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A14" , 名称 = "工业制造" });
            xiangmufenlei.Add(new IxbeVanDataTypes(){  代码 = "A99" , 名称 = "其他" });
            // Parent and children live in one flat list. Nothing in the data links a child to its
            // parent other than the shared leading letter.
            ret.Add("项目分类" ,  xiangmufenlei);
            // 资质等级
            List<IxbeVanDataTypes> zizhidengji = new  List<IxbeVanDataTypes>();
            // Codes are two-digit and zero-padded, "01" to "15", so a stored value of "1" will not
            // match. Code order is not rank order: 五级 was given "15", after 不分等级 at "14", so
            // sorting by 代码 does not rank these grades.
            zizhidengji.Add(new IxbeVanDataTypes(){  代码 = "01" , 名称 = "特级" });
            zizhidengji.Add(new IxbeVanDataTypes(){  代码 = "02" , 名称 = "一级" });
            zizhidengji.Add(new IxbeVanDataTypes(){  代码 = "03" , 名称 = "二级" });
            zizhidengji.Add(new IxbeVanDataTypes(){  代码 = "04" , 名称 = "三级" });
            zizhidengji.Add(new IxbeVanDataTypes(){  代码 = "05" , 名称 = "四级" });
            zizhidengji.Add(new IxbeVanDataTypes(){  代码 = "06" , 名称 = "甲级" });
            zizhidengji.Add(new IxbeVanDataTypes(){  代码 = "07" , 名称 = "乙级" });
            zizhidengji.Add(new IxbeVanDataTypes(){  代码 = "08" , 名称 = "丙级" });
            zizhidengji.Add(new IxbeVanDataTypes(){  代码 = "09" , 名称 = "丁级" });
            zizhidengji.Add(new IxbeVanDataTypes(){  代码 = "10" , 名称 = "暂定级（预乙级）" });
            zizhidengji.Add(new IxbeVanDataTypes(){  代码 = "11" , 名称 = "初级" });
            zizhidengji.Add(new IxbeVanDataTypes(){  代码 = "12" , 名称 = "中级" });
            zizhidengji.Add(new IxbeVanDataTypes(){  代码 = "13" , 名称 = "高级" });
            zizhidengji.Add(new IxbeVanDataTypes(){  代码 = "14" , 名称 = "不分等级" });
            zizhidengji.Add(new IxbeVanDataTypes(){  代码 = "15" , 名称 = "五级" });
            // This table and 交通施工资质等级 reuse grade names at different codes. For example, 特级 is
            // "01" here but "06" there, so a code means something only together with its category
            // key.
            ret.Add("资质等级" ,  zizhidengji);
            // 法人机构类别
            List<IxbeVanDataTypes> farenjigoleibie = new  List<IxbeVanDataTypes>();
            // Thirteen consecutive codes "01" to "13" are followed by "99", fourteen entries in
            // all. The catch-all "99" stays last under ordinal sorting, because '9' sorts after
            // '1'.
            farenjigoleibie.Add(new IxbeVanDataTypes(){  代码 = "01" , 名称 = "机关法人" });
            farenjigoleibie.Add(new IxbeVanDataTypes(){  代码 = "02" , 名称 = "事业单位" });
            farenjigoleibie.Add(new IxbeVanDataTypes(){  代码 = "03" , 名称 = "社会组织" });
            farenjigoleibie.Add(new IxbeVanDataTypes(){  代码 = "04" , 名称 = "国有企业" });
            farenjigoleibie.Add(new IxbeVanDataTypes(){  代码 = "05" , 名称 = "集体所有制" });
            farenjigoleibie.Add(new IxbeVanDataTypes(){  代码 = "06" , 名称 = "私营企业" });
            farenjigoleibie.Add(new IxbeVanDataTypes(){  代码 = "07" , 名称 = "股份制企业" });
            farenjigoleibie.Add(new IxbeVanDataTypes(){  代码 = "08" , 名称 = "有限合伙企业" });
            farenjigoleibie.Add(new IxbeVanDataTypes(){  代码 = "09" , 名称 = "联营企业" });
            farenjigoleibie.Add(new IxbeVanDataTypes(){  代码 = "10" , 名称 = "外商投资企业" });
            farenjigoleibie.Add(new IxbeVanDataTypes(){  代码 = "11" , 名称 = "个人独资企业" });
            farenjigoleibie.Add(new IxbeVanDataTypes(){  代码 = "12" , 名称 = "港澳台企业" });
            farenjigoleibie.Add(new IxbeVanDataTypes(){  代码 = "13" , 名称 = "股份合作企业" });
            farenjigoleibie.Add(new IxbeVanDataTypes(){  代码 = "99" , 名称 = "其他" });
            ret.Add("法人机构类别" ,  farenjigoleibie);
            // 招标方式
            List<IxbeVanDataTypes> zhaobiaofangshi = new  List<IxbeVanDataTypes>();
            // Three unpadded codes "1" to "3". Like the other single-digit tables, they must not
            // be compared with the padded two-digit codes used by other tables.
            zhaobiaofangshi.Add(new IxbeVanDataTypes(){  代码 = "1" , 名称 = "公开招标" });
            zhaobiaofangshi.Add(new IxbeVanDataTypes(){  代码 = "2" , 名称 = "邀请招标" });
            zhaobiaofangshi.Add(new IxbeVanDataTypes(){  代码 = "3" , 名称 = "直接发包" });
            ret.Add("招标方式" ,  zhaobiaofangshi);
            // 证书状态
            List<IxbeVanDataTypes> zhengshuzhuangtai = new  List<IxbeVanDataTypes>();
            zhengshuzhuangtai.Add(new IxbeVanDataTypes(){  代码 = "1" , 名称 = "公开招标" });
            zhengshuzhuangtai.Add(new IxbeVanDataTypes(){  代码 = "2" , 名称 = "邀请招标" });
            zhengshuzhuangtai.Add(new IxbeVanDataTypes(){  代码 = "3" , 名称 = "公开招标" });
            zhengshuzhuangtai.Add(new IxbeVanDataTypes(){  代码 = "4" , 名称 = "邀请招标" });
            ret.Add("证书状态" ,  zhengshuzhuangtai);
            // 达标状况
            List<IxbeVanDataTypes> dabiaozhuangkuang = new  List<IxbeVanDataTypes>();
            // Codes are "1", "2" and "9". The catch-all uses "9" rather than "3", so the three
            // entries occupy indexes 0 to 2 while the last code is "9".
            dabiaozhuangkuang.Add(new IxbeVanDataTypes(){  代码 = "1" , 名称 = "合格" });
            dabiaozhuangkuang.Add(new IxbeVanDataTypes(){  代码 = "2" , 名称 = "不合格" });
            dabiaozhuangkuang.Add(new IxbeVanDataTypes(){  代码 = "9" , 名称 = "其他" });
            ret.Add("达标状况" ,  dabiaozhuangkuang);
            // 性别
            List<IxbeVanDataTypes> xingbie = new  List<IxbeVanDataTypes>();
            // Unlike most tables here, codes start at "0": "0" is 男 and "1" is 女. Arithmetic that
            // assumes a table starts at 1 would be off by one for this list.
            xingbie.Add(new IxbeVanDataTypes(){  代码 = "0" , 名称 = "男" });
            xingbie.Add(new IxbeVanDataTypes(){  代码 = "1" , 名称 = "女" });
            // Codes from different tables are not interchangeable even when the strings are equal.
            // "1" is 女 here but 正常 under 登记状态, so a code must always travel with its category key.
            ret.Add("性别" ,  xingbie);
            // 身份证件类型
            List<IxbeVanDataTypes> shenfenzhengjianleixing = new  List<IxbeVanDataTypes>();
            // Twenty-six consecutive codes "01" to "26", plus "99", 27 entries in all. Up to "26",
            // a code's numeric value minus one equals its list index. After that, "99" sits at
            // index 26.
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "01" , 名称 = "居民身份证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "02" , 名称 = "军官证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "03" , 名称 = "武警警官证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "04" , 名称 = "士兵证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "05" , 名称 = "军队离退休干部证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "06" , 名称 = "残疾人证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "07" , 名称 = "残疾军人证（1 - 8级）" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "08" , 名称 = "护照" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "09" , 名称 = "港澳同胞回乡证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "10" , 名称 = "港澳居民来往内地通行证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "11" , 名称 = "中华人民共和国往来港澳通行证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "12" , 名称 = "台湾居民来往大陆通行证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "13" , 名称 = "大陆居民往来台湾通行证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "14" , 名称 = "外国人居留证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "15" , 名称 = "外交官证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "16" , 名称 = "领事馆证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "17" , 名称 = "海员证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "18" , 名称 = "香港身份证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "19" , 名称 = "台湾身份证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "20" , 名称 = "澳门身份证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "21" , 名称 = "外国人身份证件" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "22" , 名称 = "高校毕业生自主创业证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "23" , 名称 = "就业失业登记证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "24" , 名称 = "台胞证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "25" , 名称 = "退休证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "26" , 名称 = "离休证" });
            shenfenzhengjianleixing.Add(new IxbeVanDataTypes(){  代码 = "99" , 名称 = "其他证件" });
            ret.Add("身份证件类型" ,  shenfenzhengjianleixing);
            // 资质序列
            List<IxbeVanDataTypes> zizhixulie = new  List<IxbeVanDataTypes>();
            // Sixteen consecutive codes "01" to "16", plus "99" for anything else, giving 17
            // entries. Ordinal and numeric order agree because every code has two digits.
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "01" , 名称 = "工程咨询" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "02" , 名称 = "工程规划" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "03" , 名称 = "工程勘察" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "04" , 名称 = "工程设计" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "05" , 名称 = "施工总承包" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "06" , 名称 = "专业承包" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "07" , 名称 = "施工劳务分包" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "08" , 名称 = "工程监理" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "09" , 名称 = "招标代理" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "10" , 名称 = "工程造价" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "11" , 名称 = "工程检测" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "12" , 名称 = "房地产开发" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "13" , 名称 = "房地产评估" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "14" , 名称 = "拆迁" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "15" , 名称 = "园林" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "16" , 名称 = "设计施工一体化" });
            zizhixulie.Add(new IxbeVanDataTypes(){  代码 = "99" , 名称 = "其他" });
            ret.Add("资质序列" ,  zizhixulie);
            // 资质行业
            List<IxbeVanDataTypes> zizhihangye = new  List<IxbeVanDataTypes>();
            // Begins with "00" for 不分行业, followed by "01" to "12" and "99", 14 entries in all.
            // "00" is a real entry here, so a code of "00" is a valid match and not an unset
            // value.
            zizhihangye.Add(new IxbeVanDataTypes(){  代码 = "00" , 名称 = "不分行业" });
            zizhihangye.Add(new IxbeVanDataTypes(){  代码 = "01" , 名称 = "房屋建筑" });
            zizhihangye.Add(new IxbeVanDataTypes(){  代码 = "02" , 名称 = "公路" });
            zizhihangye.Add(new IxbeVanDataTypes(){  代码 = "03" , 名称 = "铁路" });
            zizhihangye.Add(new IxbeVanDataTypes(){  代码 = "04" , 名称 = "港口与航道" });
            zizhihangye.Add(new IxbeVanDataTypes(){  代码 = "05" , 名称 = "水利水电" });
            zizhihangye.Add(new IxbeVanDataTypes(){  代码 = "06" , 名称 = "电力" });
            zizhihangye.Add(new IxbeVanDataTypes(){  代码 = "07" , 名称 = "矿山" });
            zizhihangye.Add(new IxbeVanDataTypes(){  代码 = "08" , 名称 = "冶炼" });
            zizhihangye.Add(new IxbeVanDataTypes(){  代码 = "09" , 名称 = "化工石油" });
            zizhihangye.Add(new IxbeVanDataTypes(){  代码 = "10" , 名称 = "市政公用" });
            zizhihangye.Add(new IxbeVanDataTypes(){  代码 = "11" , 名称 = "通信" });
            zizhihangye.Add(new IxbeVanDataTypes(){  代码 = "12" , 名称 = "机电安装" });
            zizhihangye.Add(new IxbeVanDataTypes(){  代码 = "99" , 名称 = "其他" });
            ret.Add("资质行业" ,  zizhihangye);
            // 资质专业
            List<IxbeVanDataTypes> zizhizhuanye = new  List<IxbeVanDataTypes>();
            // The longest list of qualification specialties: "00" for 不分行业, then "01" to "72"
            // without gaps, then "99", which gives 74 entries. For codes "00" to "72" the list
            // index equals the numeric value; for example "24" (桥梁工程) is at index 24, and "99" is
            // at index 73.
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "00" , 名称 = "不分行业" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "01" , 名称 = "地基与基础工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "02" , 名称 = "土石方工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "03" , 名称 = "建筑装修装饰" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "04" , 名称 = "建筑幕墙工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "05" , 名称 = "预拌商品混凝土" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "06" , 名称 = "混凝土预制构件" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "07" , 名称 = "园林古建筑工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "08" , 名称 = "钢结构工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "09" , 名称 = "高耸构筑物工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "10" , 名称 = "电梯安装工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "11" , 名称 = "消防设施工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "12" , 名称 = "建筑防水工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "13" , 名称 = "防腐保温工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "14" , 名称 = "附着升降脚手架" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "15" , 名称 = "金属门窗工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "16" , 名称 = "预应力工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "17" , 名称 = "起重设备安装工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "18" , 名称 = "机电设备安装工" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "19" , 名称 = "爆破与拆除工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "20" , 名称 = "建筑智能化工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "21" , 名称 = "环保工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "22" , 名称 = "电信工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "23" , 名称 = "电子工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "24" , 名称 = "桥梁工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "25" , 名称 = "隧道工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "26" , 名称 = "公路路面工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "27" , 名称 = "公路路基工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "28" , 名称 = "公路交通工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "29" , 名称 = "铁路电务工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "30" , 名称 = "铁路铺轨架梁工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "31" , 名称 = "铁路电气化工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "32" , 名称 = "机场场道工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "33" , 名称 = "机场空管工程及航站楼弱电系统工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "34" , 名称 = "机场目视助航工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "35" , 名称 = "港口与海岸工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "36" , 名称 = "港口装卸设备安装工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "37" , 名称 = "航道工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "38" , 名称 = "通航建筑工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "39" , 名称 = "通航设备安装工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "40" , 名称 = "水上交通管制工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "41" , 名称 = "水工建筑物基础处理工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "42" , 名称 = "水工金属结构制作与安装工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "43" , 名称 = "水利水电机电设备安装工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "44" , 名称 = "河湖整治工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "45" , 名称 = "堤防工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "46" , 名称 = "水工大坝工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "47" , 名称 = "水工隧洞工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "48" , 名称 = "火电设备安装工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "49" , 名称 = "送变电工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "50" , 名称 = "核工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "51" , 名称 = "炉窑工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "52" , 名称 = "冶炼机电设备安装工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "53" , 名称 = "化工石油设备管道安装工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "54" , 名称 = "管道工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "55" , 名称 = "无损检测" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "56" , 名称 = "海洋石油工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "57" , 名称 = "城市轨道交通工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "58" , 名称 = "城市及道路照明工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "59" , 名称 = "体育场地设施工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "60" , 名称 = "特种专业工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "61" , 名称 = "工程建设项目招标代理" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "62" , 名称 = "中央投资项目招标代理" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "63" , 名称 = "政府采购招标代理" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "64" , 名称 = "机电产品国际招标代理" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "65" , 名称 = "通讯建设项目招标代理" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "66" , 名称 = "输变电工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "67" , 名称 = "电力工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "68" , 名称 = "建筑工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "69" , 名称 = "市政公用工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "70" , 名称 = "建筑机电安装工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "71" , 名称 = "承装（修、试）电力设施许可证" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "72" , 名称 = "电子与智能化工程" });
            zizhizhuanye.Add(new IxbeVanDataTypes(){  代码 = "99" , 名称 = "其他" });
            // Within each List, entries enumerate in the order written. The order in which a
            // Dictionary enumerates its keys is not part of its contract, so code that needs the
            // categories in this source order should not rely on iterating the result.
            ret.Add("资质专业" ,  zizhizhuanye);
            // 附件类型
            List<IxbeVanDataTypes> fujianleixing = new  List<IxbeVanDataTypes>();
            // Codes run "01" through "76" without gaps, 76 entries. Unlike most tables, 名称 values
            // repeat under different codes: 其他附件 appears at "03", "28", "33", "68" and "72", and
            // 中标通知书 at "45", "50" and "66". Only 代码 identifies an entry, so going from 名称 back to
            // 代码 is ambiguous, and building a dictionary keyed by 名称 from this list with
            // ToDictionary would throw on the repeats.
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "01" , 名称 = "营业执照副本扫描件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "02" , 名称 = "法定代表人身份证扫描件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "03" , 名称 = "其他附件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "04" , 名称 = "基本户开户许可证扫描件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "05" , 名称 = "建筑业企业资质" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "06" , 名称 = "勘察企业资质" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "07" , 名称 = "设计企业资质" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "08" , 名称 = "工程监理企业资质" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "09" , 名称 = "其他资质证书" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "10" , 名称 = "项目负责人变更材料" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "11" , 名称 = "安全生产许可证" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "12" , 名称 = "质量管理体系认证证书" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "13" , 名称 = "环境管理体系认证证书" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "14" , 名称 = "高新技术企业认证" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "15" , 名称 = "其他证书" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "16" , 名称 = "工程获奖证书" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "17" , 名称 = "文明单位" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "18" , 名称 = "科技创新" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "19" , 名称 = "重合同守信用企业" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "20" , 名称 = "银行资信等级等信誉" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "21" , 名称 = "其他获奖信息" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "22" , 名称 = "施工许可证" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "23" , 名称 = "业绩中标通知书" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "24" , 名称 = "业绩合同协议书" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "25" , 名称 = "工程竣工验收证明" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "26" , 名称 = "其他业绩附件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "27" , 名称 = "身份证扫描件（正反面）" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "28" , 名称 = "其他附件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "29" , 名称 = "身份证扫描件（正反面）" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "30" , 名称 = "执业人员劳动合同" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "31" , 名称 = "职称证" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "32" , 名称 = "安全生产考核证" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "33" , 名称 = "其他附件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "34" , 名称 = "执业人员学历证书" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "35" , 名称 = "执业资格证书" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "36" , 名称 = "其他各类证书" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "37" , 名称 = "财务信息证明" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "38" , 名称 = "社保证明" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "39" , 名称 = "中小微企业证明材料" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "40" , 名称 = "企业奖励证明材料" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "41" , 名称 = "社会信用信息证明材料" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "42" , 名称 = "劳动合同" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "43" , 名称 = "其他证明材料" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "44" , 名称 = "合同" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "45" , 名称 = "中标通知书" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "46" , 名称 = "人员构成情况" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "47" , 名称 = "项目经理变更材料" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "48" , 名称 = "项目副经理变更材料" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "49" , 名称 = "合同" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "50" , 名称 = "中标通知书" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "51" , 名称 = "交/竣工文件或终期计量支付证书" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "52" , 名称 = "人员构成情况" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "53" , 名称 = "附件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "54" , 名称 = "项目经理变更材料" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "55" , 名称 = "项目副经理变更材料" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "56" , 名称 = "施工许可证" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "57" , 名称 = "工程竣工验收证明" });
            // The eight consecutive codes "58" to "65" all carry the single name 资质证书附件. Anything
            // that shows only 名称 cannot tell them apart; they differ solely by 代码.
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "58" , 名称 = "资质证书附件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "59" , 名称 = "资质证书附件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "60" , 名称 = "资质证书附件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "61" , 名称 = "资质证书附件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "62" , 名称 = "资质证书附件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "63" , 名称 = "资质证书附件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "64" , 名称 = "资质证书附件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "65" , 名称 = "资质证书附件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "66" , 名称 = "中标通知书" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "67" , 名称 = "合同协议书" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "68" , 名称 = "其他附件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "69" , 名称 = "项目负责人变更材料" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "70" , 名称 = "项目负责人变更材料" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "71" , 名称 = "信用证明材料" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "72" , 名称 = "其他附件" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "73" , 名称 = "附件" });
            // The final three codes "74" to "76" also share one name, in the same way as the run
            // from "58" to "65".
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "74" , 名称 = "中标公告发布证明资料" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "75" , 名称 = "中标公告发布证明资料" });
            fujianleixing.Add(new IxbeVanDataTypes(){  代码 = "76" , 名称 = "中标公告发布证明资料" });
            // The List accepts repeated 名称 or 代码 values without complaint, while the outer
            // dictionary rejects a repeated key. Uniqueness is enforced only on category titles,
            // never on entries inside a list.
            ret.Add("附件类型" ,  fujianleixing);
            // 职称类型
            List<IxbeVanDataTypes> zhichengleixing = new  List<IxbeVanDataTypes>();
            // Codes have four digits: the first two name a group and the last two an item within
            // it, so "1203" is group "12", item "03". Where a group has an "xx00" entry (1200
            // through 1800), that entry carries the group name alone, and its members repeat that
            // name before " - ". For example, 1203 reads 工程技术人员 - 工程师 under the 1200 header
            // 工程技术人员.
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1101" , 名称 = "高等学校教师 - 教授" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1102" , 名称 = "高等学校教师 - 副教授" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1103" , 名称 = "高等学校教师 - 讲师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1104" , 名称 = "高等学校教师 - 助教" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1200" , 名称 = "工程技术人员" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1201" , 名称 = "工程技术人员 - 正高级工程师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1202" , 名称 = "工程技术人员 - 高级工程师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1203" , 名称 = "工程技术人员 - 工程师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1204" , 名称 = "工程技术人员 - 助理工程师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1205" , 名称 = "工程技术人员 - 技术员 " });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1300" , 名称 = "农业技术人员" });
            // Group 13 has no fixed tier width. It starts with four top-level entries, 1301 to
            // 1304, then three per tier, then a single 1314, so no arithmetic on the item number
            // maps to a rank in this group.
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1301" , 名称 = "农业技术人员 - 正高级农艺师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1302" , 名称 = "农业技术人员 - 正高级畜牧师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1303" , 名称 = "农业技术人员 - 正高级兽医师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1304" , 名称 = "农业技术人员 - 农业技术推广研究员" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1305" , 名称 = "农业技术人员 - 高级农艺师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1306" , 名称 = "农业技术人员 - 高级畜牧师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1307" , 名称 = "农业技术人员 - 高级兽医师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1308" , 名称 = "农业技术人员 - 农艺师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1309" , 名称 = "农业技术人员 - 畜牧师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1310" , 名称 = "农业技术人员 - 兽医师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1311" , 名称 = "农业技术人员 - 助理农艺师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1312" , 名称 = "农业技术人员 - 助理畜牧师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1313" , 名称 = "农业技术人员 - 助理兽医师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1314" , 名称 = "农业技术人员 - 农业技术员" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1400" , 名称 = "会计人员" });
            // Groups 14, 15 and 18 each list four ranks from 正高级 down to 助理. The item number 01 to
            // 04 therefore runs from highest to lowest; for example, 1802 is 高级审计师.
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1401" , 名称 = "会计人员 - 正高级会计师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1402" , 名称 = "会计人员 - 高级会计师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1403" , 名称 = "会计人员 - 会计师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1404" , 名称 = "会计人员 - 助理会计师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1500" , 名称 = "统计专业人员" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1501" , 名称 = "统计专业人员 - 正高级统计师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1502" , 名称 = "统计专业人员 - 高级统计师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1503" , 名称 = "统计专业人员 - 统计师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1504" , 名称 = "统计专业人员 - 助理统计师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1600" , 名称 = "经济专业人员" });
            // Group 16 arranges its twelve items in tiers of three: 正高级, 高级, plain, and 助理. Each
            // tier lists 经济师, 人力资源管理师 and 知识产权师 in that order. For example, 1605 is item 05: tier
            // ceil(5/3) = 2, second title, which is 高级人力资源管理师.
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1601" , 名称 = "经济专业人员 - 正高级经济师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1602" , 名称 = "经济专业人员 - 正高级人力资源管理师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1603" , 名称 = "经济专业人员 - 正高级知识产权师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1604" , 名称 = "经济专业人员 - 高级经济师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1605" , 名称 = "经济专业人员 - 高级人力资源管理师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1606" , 名称 = "经济专业人员 - 高级知识产权师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1607" , 名称 = "经济专业人员 - 经济师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1608" , 名称 = "经济专业人员 - 人力资源管理师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1609" , 名称 = "经济专业人员 - 知识产权师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1610" , 名称 = "经济专业人员 - 助理经济师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1611" , 名称 = "经济专业人员 - 助理人力资源管理师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1612" , 名称 = "经济专业人员 - 助理知识产权师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1700" , 名称 = "公共法律服务专业人员" });
            // Group 17 follows the same tiers-of-three layout: 1701 to 1703 are the top tier, 1704
            // to 1706 the second, down to 1710 to 1712. Item 08 gives ceil(8/3) = 3, the third
            // tier, which is 中级司法鉴定人.
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1701" , 名称 = "公共法律服务专业人员 - 一级公证员" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1702" , 名称 = "公共法律服务专业人员 - 正高级司法鉴定人" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1703" , 名称 = "公共法律服务专业人员 - 主任法医师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1704" , 名称 = "公共法律服务专业人员 - 二级公证员" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1705" , 名称 = "公共法律服务专业人员 - 副高级司法鉴定人" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1706" , 名称 = "公共法律服务专业人员 - 副主任法医师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1707" , 名称 = "公共法律服务专业人员 - 三级公证员" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1708" , 名称 = "公共法律服务专业人员 - 中级司法鉴定人" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1709" , 名称 = "公共法律服务专业人员 - 主检法医师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1710" , 名称 = "公共法律服务专业人员 - 四级公证员" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1711" , 名称 = "公共法律服务专业人员 - 初级司法鉴定人" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1712" , 名称 = "公共法律服务专业人员 - 法医师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1800" , 名称 = "审计专业人员" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1801" , 名称 = "审计专业人员 - 正高级审计师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1802" , 名称 = "审计专业人员 - 高级审计师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1803" , 名称 = "审计专业人员 - 审计师" });
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "1804" , 名称 = "审计专业人员 - 助理审计师" });
            // "9999" is the catch-all and has no group header. Its first two digits, "99", match
            // no other group in this table, so grouping by prefix puts it alone.
            zhichengleixing.Add(new IxbeVanDataTypes(){  代码 = "9999" , 名称 = "其他" });
            ret.Add("职称类型" ,  zhichengleixing);
            // 交通施工资质等级
            List<IxbeVanDataTypes> jiaotongshigongzizhidengji = new  List<IxbeVanDataTypes>();
            // One code run holds two kinds of value. "01" to "05" name engineering systems, "06"
            // to "13" are grade names, and "99" is 不分等级. Only the code ranges tell the kinds
            // apart, so a grades-only filter must select "06" to "13" plus "99".
            jiaotongshigongzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "01" , 名称 = "通信系统工程" });
            jiaotongshigongzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "02" , 名称 = "交通安全设施" });
            jiaotongshigongzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "03" , 名称 = "综合系统工程" });
            jiaotongshigongzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "04" , 名称 = "收费系统工程" });
            jiaotongshigongzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "05" , 名称 = "监控系统工程" });
            jiaotongshigongzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "06" , 名称 = "特级" });
            jiaotongshigongzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "07" ,名称 = "一级" });
            jiaotongshigongzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "08" , 名称 = "二级" });
            jiaotongshigongzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "09" , 名称 = "三级" });
            jiaotongshigongzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "10" , 名称 = "甲级" });
            jiaotongshigongzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "11" , 名称 = "乙级" });
            jiaotongshigongzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "12" , 名称 = "暂定乙级" });
            jiaotongshigongzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "13" , 名称 = "丙级" });
            jiaotongshigongzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "99" , 名称 = "不分等级" });
            ret.Add("交通施工资质等级" ,  jiaotongshigongzizhidengji);
            // 交通施工资质名称
            List<IxbeVanDataTypes> jiaotongshigongzizhimingcheng = new  List<IxbeVanDataTypes>();
            // Twenty-four codes "01" to "24". Several entries name the same field in two forms,
            // with and without 施工总承包. For example, "03" is 水利水电工程施工总承包 and "15" is 水利水电工程; these
            // are distinct codes and compare unequal by 名称.
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "01" , 名称 = "矿山工程施工总承包" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "02" , 名称 = "电力工程施工总承包" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "03" , 名称 = "水利水电工程施工总承包" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "04" , 名称 = "港口与航道工程施工总承包" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "05" , 名称 = "铁路工程施工总承包" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "06" , 名称 = "公路工程施工总承包" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "07" , 名称 = "建筑工程施工总承包" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "08" , 名称 = "机电安装工程" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "09" , 名称 = "通信工程" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "10" , 名称 = "市政公用工程" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "11" , 名称 = "化工石油工程" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "12" , 名称 = "冶铁工程" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "13" , 名称 = "矿山工程" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "14" , 名称 = "电力工程" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "15" , 名称 = "水利水电工程" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "16" , 名称 = "港口与航道工程" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "17" , 名称 = "机电工程施工总承包" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "18" , 名称 = "公路工程" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "19" , 名称 = "通信工程施工总承包" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "20" , 名称 = "房屋建筑工程" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "21" , 名称 = "市政公用工程施工总承包" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "22" , 名称 = "铁路" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "23" , 名称 = "石油化工工程施工总承包" });
            jiaotongshigongzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "24" , 名称 = "冶金工程施工总承包" });
            // This list and the one stored under 交通公路养护资质名称 hold identical literals but are
            // separate objects. Changing one at runtime leaves the other as it was.
            ret.Add("交通施工资质名称" ,  jiaotongshigongzizhimingcheng);
            // 交通监理资质等级
            List<IxbeVanDataTypes> jiaotongjianlizizhidengji = new  List<IxbeVanDataTypes>();
            // Seven codes: "01" to "04" are specialty items, and "05" to "07" are the grades 甲级,
            // 乙级 and 丙级, in that order.
            jiaotongjianlizizhidengji.Add(new IxbeVanDataTypes(){  代码 = "01" , 名称 = "公路机电工程专项" });
            jiaotongjianlizizhidengji.Add(new IxbeVanDataTypes(){  代码 = "02" , 名称 = "特殊独立大桥专项" });
            jiaotongjianlizizhidengji.Add(new IxbeVanDataTypes(){  代码 = "03" , 名称 = "特殊独立隧道专项" });
            jiaotongjianlizizhidengji.Add(new IxbeVanDataTypes(){  代码 = "04" , 名称 = "水运机电工程专项" });
            jiaotongjianlizizhidengji.Add(new IxbeVanDataTypes(){  代码 = "05" , 名称 = "甲级" });
            jiaotongjianlizizhidengji.Add(new IxbeVanDataTypes(){  代码 = "06" , 名称 = "乙级" });
            jiaotongjianlizizhidengji.Add(new IxbeVanDataTypes(){  代码 = "07" , 名称 = "丙级" });
            ret.Add("交通监理资质等级" ,  jiaotongjianlizizhidengji);
            // 交通试验检测资质等级
            List<IxbeVanDataTypes> jiaotongshiyanjiancezizhidengji = new  List<IxbeVanDataTypes>();
            // Fourteen codes "01" to "14". Code order does not follow grade order within a class:
            // 材料类乙级 is "01", before 材料类甲级 at "02". Sorting by 代码 therefore does not rank the
            // grades.
            jiaotongshiyanjiancezizhidengji.Add(new IxbeVanDataTypes(){  代码 = "01" , 名称 = "材料类乙级" });
            jiaotongshiyanjiancezizhidengji.Add(new IxbeVanDataTypes(){  代码 = "02" , 名称 = "材料类甲级" });
            jiaotongshiyanjiancezizhidengji.Add(new IxbeVanDataTypes(){  代码 = "03" , 名称 = "材料类丙级" });
            jiaotongshiyanjiancezizhidengji.Add(new IxbeVanDataTypes(){  代码 = "04" , 名称 = "专项类桥梁隧道" });
            jiaotongshiyanjiancezizhidengji.Add(new IxbeVanDataTypes(){  代码 = "05" , 名称 = "专项类交通工程" });
            jiaotongshiyanjiancezizhidengji.Add(new IxbeVanDataTypes(){  代码 = "06" , 名称 = "无损检测工程专业承包二级" });
            jiaotongshiyanjiancezizhidengji.Add(new IxbeVanDataTypes(){  代码 = "07" , 名称 = "综合类甲级" });
            jiaotongshiyanjiancezizhidengji.Add(new IxbeVanDataTypes(){  代码 = "08" , 名称 = "综合类乙级" });
            jiaotongshiyanjiancezizhidengji.Add(new IxbeVanDataTypes(){  代码 = "09" , 名称 = "综合类丙级" });
            jiaotongshiyanjiancezizhidengji.Add(new IxbeVanDataTypes(){  代码 = "10" , 名称 = "结构类甲级" });
            jiaotongshiyanjiancezizhidengji.Add(new IxbeVanDataTypes(){  代码 = "11" , 名称 = "结构类乙级" });
            // After the class-specific grades, "12" to "14" carry bare grade names without a class
            // prefix. As a result, 甲级 at "12" is a separate entry from 综合类甲级 at "07".
            jiaotongshiyanjiancezizhidengji.Add(new IxbeVanDataTypes(){  代码 = "12" , 名称 = "甲级" });
            jiaotongshiyanjiancezizhidengji.Add(new IxbeVanDataTypes(){  代码 = "13" , 名称 = "乙级" });
            jiaotongshiyanjiancezizhidengji.Add(new IxbeVanDataTypes(){  代码 = "14" , 名称 = "不分等级" });
            ret.Add("交通试验检测资质等级" ,  jiaotongshiyanjiancezizhidengji);
            // 交通公路养护资质名称
            List<IxbeVanDataTypes> jiaotonggonglvyanghuzizhimingcheng = new  List<IxbeVanDataTypes>();
            // Same twenty-four codes and names as 交通施工资质名称, built as new objects. Nothing links
            // the two lists, so if they are to stay identical, an edit to one set of literals has
            // to be repeated in the other.
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "01" , 名称 = "矿山工程施工总承包" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "02" , 名称 = "电力工程施工总承包" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "03" , 名称 = "水利水电工程施工总承包" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "04" , 名称 = "港口与航道工程施工总承包" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "05" , 名称 = "铁路工程施工总承包" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "06" , 名称 = "公路工程施工总承包" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "07" , 名称 = "建筑工程施工总承包" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "08" , 名称 = "机电安装工程" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "09" , 名称 = "通信工程" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "10" , 名称 = "市政公用工程" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "11" , 名称 = "化工石油工程" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "12" , 名称 = "冶铁工程" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "13" , 名称 = "矿山工程" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "14" , 名称 = "电力工程" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "15" , 名称 = "水利水电工程" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "16" , 名称 = "港口与航道工程" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "17" , 名称 = "机电工程施工总承包" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "18" , 名称 = "公路工程" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "19" , 名称 = "通信工程施工总承包" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "20" , 名称 = "房屋建筑工程" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "21" , 名称 = "市政公用工程施工总承包" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "22" , 名称 = "铁路" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "23" , 名称 = "石油化工工程施工总承包" });
            jiaotonggonglvyanghuzizhimingcheng.Add(new IxbeVanDataTypes(){  代码 = "24" , 名称 = "冶金工程施工总承包" });
            ret.Add("交通公路养护资质名称" ,  jiaotonggonglvyanghuzizhimingcheng);
            // 交通公路养护资质等级
            List<IxbeVanDataTypes> jiaotonggonglvyanghuzizhidengji = new  List<IxbeVanDataTypes>();
            // Only two grades, "01" 甲级 and "02" 乙级. The codes are padded to two digits, matching
            // the other "01"-style tables rather than the single-digit ones.
            jiaotonggonglvyanghuzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "01" , 名称 = "甲级" });
            jiaotonggonglvyanghuzizhidengji.Add(new IxbeVanDataTypes(){  代码 = "02" , 名称 = "乙级" });
            ret.Add("交通公路养护资质等级" ,  jiaotonggonglvyanghuzizhidengji);
            // 勘察设计资质类别
            List<IxbeVanDataTypes> kanchashejizizhileibie = new  List<IxbeVanDataTypes>();
            // Three codes "01" to "03", where "03" is the catch-all. Other tables use "9", "99" or
            // "9999" for that role, so any check for a catch-all by code value has to be written
            // per table.
            kanchashejizizhileibie.Add(new IxbeVanDataTypes(){  代码 = "01" , 名称 = "勘察" });
            kanchashejizizhileibie.Add(new IxbeVanDataTypes(){  代码 = "02" , 名称 = "设计" });
            kanchashejizizhileibie.Add(new IxbeVanDataTypes(){  代码 = "03" , 名称 = "其他" });
            // Last insertion. After it the dictionary holds 24 categories, and a new category
            // added before the return works the same way, as long as its title is not already a
            // key.
            ret.Add("勘察设计资质类别" ,  kanchashejizizhileibie);
            // The dictionary goes back by reference and the method keeps no copy. Later changes by
            // the caller are invisible to this method, and the next call builds everything again.
            return ret;
        }

    }


}
