/*
 * Builds a fixed set of lookup tables, each a list of code and name pairs, and returns them in a
 * dictionary keyed by a category name. Callers look a category up by its exact key and then find
 * an entry by its 代码 string. Each call builds every list and the dictionary from scratch and reads
 * no instance state, so the result is never shared between calls. The last two tables are linked:
 * each code in 注册执业专业 starts with a five-character code from 注册执业, which lets a caller narrow the
 * specialities to one chosen registration.
 */
using System.Collections.Generic;
using TORVIVO.Bidder.AlroRex;

namespace TORVIVO.Bidder.AlroRex
{
public partial class BRIRALINUtilHelper {
        /// <summary>
        /// Returns 14 categories, added in a fixed order, with every list in the order its entries
        /// were added rather than sorted by code. Dictionary keys use the default ordinal,
        /// case-sensitive string comparer, so a caller must pass the same Chinese text; indexing
        /// with an unknown key throws KeyNotFoundException, while TryGetValue returns false. The
        /// lists are ordinary mutable List instances, so a caller that edits one changes only its
        /// own copy from this call.
        /// </summary>
        public Dictionary<string, List<IxbeVandataTypes>> Initdatas()
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so every category added
            // below must use a key not yet present; today all 14 keys differ and the method always
            // reaches its return.
            Dictionary<string, List<IxbeVandataTypes>> dic = new Dictionary<string, List<IxbeVandataTypes>>();
            // One variable is reused for several categories; it must be given a new list before
            // each reuse, or the entries meant for the next key would be appended to the list
            // already stored under the previous key.
            List<IxbeVandataTypes> tmpQYKdataTypeses;


            // Nine entries. Codes are strings, not numbers, so leading zeros count: "01" here and
            // "1" in other tables are different values, and "099" does not equal "99". In ordinal
            // order "08" sorts before "099" because '8' is less than '9' in the second character.
            List<IxbeVandataTypes> list_单位 = new List<IxbeVandataTypes>();
            list_单位.Add(new IxbeVandataTypes { 代码 = "01", 名称 = "政府机关" });
            list_单位.Add(new IxbeVandataTypes { 代码 = "02", 名称 = "社会团体" });
            list_单位.Add(new IxbeVandataTypes { 代码 = "03", 名称 = "事业单位法人" });
            list_单位.Add(new IxbeVandataTypes { 代码 = "04", 名称 = "企业单位法人" });
            list_单位.Add(new IxbeVandataTypes { 代码 = "05", 名称 = "企业单位法人-民营企业" });
            list_单位.Add(new IxbeVandataTypes { 代码 = "06", 名称 = "企业单位法人-国有企业" });
            list_单位.Add(new IxbeVandataTypes { 代码 = "07", 名称 = "企业单位法人-国有企业-中央国有企业" });
            list_单位.Add(new IxbeVandataTypes { 代码 = "08", 名称 = "企业单位法人-国有企业-地方国有企业" });
            list_单位.Add(new IxbeVandataTypes { 代码 = "099", 名称 = "其他" });
            // Each table is added to the dictionary right after its last entry, so the dictionary
            // holds the finished list and no later step changes it.
            dic.Add("主体类别", list_单位);


            // The reused variable gets a fresh list here; the 经营类型 codes "1" to "8" are single
            // digits with no padding.
            tmpQYKdataTypeses = new List<IxbeVandataTypes>();
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "1", 名称 = "勘察单位" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "2", 名称 = "设计单位" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "3", 名称 = "施工单位" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "4", 名称 = "监理单位" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "5", 名称 = "工程咨询单位" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "6", 名称 = "造价咨询单位" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "7", 名称 = "项目管理单位" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "8", 名称 = "材料设备商" });

            // Stores the eight-entry list under 经营类型; the variable is reassigned on the next step,
            // so this key keeps its own list.
            dic.Add("经营类型", tmpQYKdataTypeses);

            // Seventeen entries, grouped by the letter that starts each code: six "A" codes, six
            // "B" codes, four "D" codes and one "N0". The letter and digit form one string code,
            // so "A1" and "B1" are separate entries even though both end in 1.
            tmpQYKdataTypeses = new List<IxbeVandataTypes>();
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "A1", 名称 = "甲级" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "A2", 名称 = "乙级" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "A3", 名称 = "丙级" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "A4", 名称 = "丁级" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "A5", 名称 = "甲(Ι)级" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "A6", 名称 = "甲(Ⅱ)级" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "B1", 名称 = "一级" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "B2", 名称 = "二级" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "B3", 名称 = "三级" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "B4", 名称 = "四级" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "B5", 名称 = "五级" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "B6", 名称 = "特级" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "D1", 名称 = "初级" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "D2", 名称 = "中级" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "D3", 名称 = "高级" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "D4", 名称 = "暂定级（预乙级）" });
            // "N0" uses the letter N and the digit zero; a comparison with the letter O would not
            // match.
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "N0", 名称 = "不分等级" });

            // Registers the 17 grade entries; the variable is reassigned again before 业绩类型 is
            // built.
            dic.Add("资质等级", tmpQYKdataTypeses);

            // Seven entries whose eight-character codes all begin with "E0102"; the last three
            // digits tell them apart, with "E0102099" as the catch-all 其他.
            List<IxbeVandataTypes> list_管理体系认证类别 = new List<IxbeVandataTypes>();
            list_管理体系认证类别.Add(new IxbeVandataTypes { 代码 = "E0102001", 名称 = "CMMI体系认证证书" });
            list_管理体系认证类别.Add(new IxbeVandataTypes { 代码 = "E0102002", 名称 = "环境管理体系认证证书" });
            list_管理体系认证类别.Add(new IxbeVandataTypes { 代码 = "E0102003", 名称 = "质量管理体系认证证书" });
            list_管理体系认证类别.Add(new IxbeVandataTypes { 代码 = "E0102004", 名称 = "职业健康安全管理体系认证证书" });
            list_管理体系认证类别.Add(new IxbeVandataTypes { 代码 = "E0102005", 名称 = "信息安全管理体系认证证书" });
            list_管理体系认证类别.Add(new IxbeVandataTypes { 代码 = "E0102006", 名称 = "信息技术服务管理体系认证证书" });
            list_管理体系认证类别.Add(new IxbeVandataTypes { 代码 = "E0102099", 名称 = "其他" });

            dic.Add("管理体系认证类别", list_管理体系认证类别);

            // Five entries sharing the "E0101" prefix, where the sixth character steps 1, 2, 3, 4
            // and then 9, and the last two are "00"; for example "E0101300" is 省级 and "E0101900"
            // is 其他.
            List<IxbeVandataTypes> list_奖项级别 = new List<IxbeVandataTypes>();
            list_奖项级别.Add(new IxbeVandataTypes { 代码 = "E0101100", 名称 = "国家级" });
            list_奖项级别.Add(new IxbeVandataTypes { 代码 = "E0101200", 名称 = "地区级" });
            list_奖项级别.Add(new IxbeVandataTypes { 代码 = "E0101300", 名称 = "省级" });
            list_奖项级别.Add(new IxbeVandataTypes { 代码 = "E0101400", 名称 = "市级" });
            list_奖项级别.Add(new IxbeVandataTypes { 代码 = "E0101900", 名称 = "其他" });

            dic.Add("奖项级别", list_奖项级别);

            // Nine entries with two-digit codes "01" to "09"; here 其他 is "09", while 主体类别 uses
            // "099", so the catch-all code differs per table and cannot be taken as one shared
            // value.
            List<IxbeVandataTypes> list_业绩类别 = new List<IxbeVandataTypes>();
            list_业绩类别.Add(new IxbeVandataTypes { 代码 = "01", 名称 = "施工类" });
            list_业绩类别.Add(new IxbeVandataTypes { 代码 = "02", 名称 = "监理类" });
            list_业绩类别.Add(new IxbeVandataTypes { 代码 = "03", 名称 = "项目管理(含监理)" });
            list_业绩类别.Add(new IxbeVandataTypes { 代码 = "04", 名称 = "设计类" });
            list_业绩类别.Add(new IxbeVandataTypes { 代码 = "05", 名称 = "材料设备类" });
            list_业绩类别.Add(new IxbeVandataTypes { 代码 = "06", 名称 = "其他服务类" });
            list_业绩类别.Add(new IxbeVandataTypes { 代码 = "07", 名称 = "工程总承包(EPC)" });
            list_业绩类别.Add(new IxbeVandataTypes { 代码 = "08", 名称 = "政府和社会资本合作项目(PPP)" });
            list_业绩类别.Add(new IxbeVandataTypes { 代码 = "09", 名称 = "其他" });
            // The list keeps insertion order, so "07" and "08" come after "06" and before "09"
            // just as written.
            dic.Add("业绩类别", list_业绩类别);

            // The variable is reused a final time for a three-entry list with single-letter codes
            // "A", "B" and "C".
            tmpQYKdataTypeses = new List<IxbeVandataTypes>();
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "A", 名称 = "A类业绩" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "B", 名称 = "B类业绩" });
            tmpQYKdataTypeses.Add(new IxbeVandataTypes { 代码 = "C", 名称 = "不分类型" });
            // After this point the variable is not used again; each later table has its own named
            // list.
            dic.Add("业绩类型", tmpQYKdataTypeses);


            // Seven entries with codes "01" to "06" and then "099" for other funds, the same
            // three-character catch-all form as 主体类别.
            List<IxbeVandataTypes> list_资金来源 = new List<IxbeVandataTypes>();
            list_资金来源.Add(new IxbeVandataTypes { 代码 = "01", 名称 = "中央预算内资金" });
            list_资金来源.Add(new IxbeVandataTypes { 代码 = "02", 名称 = "省本级预算资金" });
            list_资金来源.Add(new IxbeVandataTypes { 代码 = "03", 名称 = "市本级预算资金" });
            list_资金来源.Add(new IxbeVandataTypes { 代码 = "04", 名称 = "区(县)预算资金" });
            list_资金来源.Add(new IxbeVandataTypes { 代码 = "05", 名称 = "自筹资金" });
            list_资金来源.Add(new IxbeVandataTypes { 代码 = "06", 名称 = "世界银行、亚洲开发银行等国际组织贷款、援助资金" });
            // Between "06" and "099" no codes are defined, so a code such as "07" will not match
            // any entry in this list.
            list_资金来源.Add(new IxbeVandataTypes { 代码 = "099", 名称 = "其他资金" });

            // Registers the funding-source table under 资金来源.
            dic.Add("资金来源", list_资金来源);

            // Thirty-four entries with three-digit, zero-padded codes "001" to "034"; a numeric
            // value such as 1 must be padded to "001" before it can be matched.
            List<IxbeVandataTypes> list_项目类别 = new List<IxbeVandataTypes>();
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "001", 名称 = "建筑工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "002", 名称 = "市政工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "003", 名称 = "公路工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "004", 名称 = "水利工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "005", 名称 = "农业工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "006", 名称 = "水运工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "007", 名称 = "铁路工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "008", 名称 = "海洋工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "009", 名称 = "民航工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "010", 名称 = "林业工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "011", 名称 = "煤炭矿山工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "012", 名称 = "石油天然气工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "013", 名称 = "海洋石油工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "014", 名称 = "火电工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "015", 名称 = "水电工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "016", 名称 = "核工业（含核电）工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "017", 名称 = "建材工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "018", 名称 = "冶金工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "019", 名称 = "有色金属（含黄金）工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "020", 名称 = "石化工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "021", 名称 = "化工工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "022", 名称 = "医药工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "023", 名称 = "机械工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "024", 名称 = "航天与航空工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "025", 名称 = "兵器与船舶工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "026", 名称 = "轻工工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "027", 名称 = "纺织工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "028", 名称 = "电子与通信工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "029", 名称 = "广播电影电视" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "030", 名称 = "粮食工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "031", 名称 = "商业与物资工程" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "032", 名称 = "工程服务" });
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "033", 名称 = "其他服务" });
            // Added last, so "034" appears after "033" 其他服务 in the list; the list order and the
            // numeric order of the codes agree here.
            list_项目类别.Add(new IxbeVandataTypes { 代码 = "034", 名称 = "电力工程" });

            // Registers the 34 project categories under 项目类别.
            dic.Add("项目类别", list_项目类别);

            // Two entries, "1" and "2", using unpadded single-digit codes like 经营类型.
            List<IxbeVandataTypes> list_建设性质 = new List<IxbeVandataTypes>();
            list_建设性质.Add(new IxbeVandataTypes { 代码 = "1", 名称 = "新建" });
            list_建设性质.Add(new IxbeVandataTypes { 代码 = "2", 名称 = "改造" });
            // Registers the build-nature table under 建设性质.
            dic.Add("建设性质", list_建设性质);

            // Sixty-two entries. Each code is a letter for the title series and two digits for the
            // rank within it; for example "C07" is the seventh entry in the C series. List.Add
            // does not check for repeated codes, so keeping each code unique depends only on the
            // entries written here.
            List<IxbeVandataTypes> list_职称级别 = new List<IxbeVandataTypes>();
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "A01", 名称 = "教授级高级工程师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "A02", 名称 = "正高级工程师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "A03", 名称 = "高级工程师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "A04", 名称 = "工程师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "A05", 名称 = "助理工程师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "A06", 名称 = "技术员" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "B01", 名称 = "正高级会计师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "B02", 名称 = "高级会计师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "B03", 名称 = "会计师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "B04", 名称 = "助理会计师" });
            // The C series runs to twelve entries, "C01" to "C12", covering four groups of four
            // ranks each.
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "C01", 名称 = "正高级经济师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "C02", 名称 = "高级经济师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "C03", 名称 = "经济师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "C04", 名称 = "助理经济师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "C05", 名称 = "正高级人力资源管理师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "C06", 名称 = "高级人力资源管理师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "C07", 名称 = "人力资源管理师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "C08", 名称 = "助理人力资源管理师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "C09", 名称 = "正高级知识产权师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "C10", 名称 = "高级知识产权师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "C11", 名称 = "知识产权师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "C12", 名称 = "助理知识产权师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "D01", 名称 = "研究员" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "D02", 名称 = "副研究员" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "D03", 名称 = "助理研究员" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "D04", 名称 = "研究实习员" });
            // The E series and the F series below share the same four names, so a name alone does
            // not identify an entry; looking up by name and taking the first match would return
            // the E entry, and only the code separates them.
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "E01", 名称 = "研究馆员" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "E02", 名称 = "副研究馆员" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "E03", 名称 = "馆员" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "E04", 名称 = "助理馆员" });
            // The F series has five entries, one more than E, ending with "F05".
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "F01", 名称 = "研究馆员" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "F02", 名称 = "副研究馆员" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "F03", 名称 = "馆员" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "F04", 名称 = "助理馆员" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "F05", 名称 = "管理员" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "G01", 名称 = "正高级统计师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "G02", 名称 = "高级统计师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "G03", 名称 = "统计师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "G04", 名称 = "助理统计师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "H01", 名称 = "正高级审计师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "H02", 名称 = "高级审计师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "H03", 名称 = "审计师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "H04", 名称 = "助理审计师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "J01", 名称 = "正高级实验师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "J02", 名称 = "高级实验师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "J03", 名称 = "实验师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "J04", 名称 = "助理实验师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "J05", 名称 = "实验员" });
            // Thirteen I-series entries, "I01" to "I13", run as one sequence although the names
            // cover several different professions.
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "I01", 名称 = "主任法医师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "I02", 名称 = "副主任法医师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "I03", 名称 = "主检法医师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "I04", 名称 = "法医师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "I05", 名称 = "正高级司法鉴定人" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "I06", 名称 = "副高级司法鉴定人" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "I07", 名称 = "中级司法鉴定人" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "I08", 名称 = "初级司法鉴定人" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "I09", 名称 = "律师" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "I10", 名称 = "一级公证员" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "I11", 名称 = "二级公证员" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "I12", 名称 = "三级公证员" });
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "I13", 名称 = "四级公证员" });
            // The catch-all code "099" has no letter prefix, unlike every other code in this
            // table.
            list_职称级别.Add(new IxbeVandataTypes { 代码 = "099", 名称 = "其他" });
            // Registers the 62 title entries under 职称级别.
            dic.Add("职称级别", list_职称级别);

            // Three entries whose eight-character codes share the "C0902" prefix and end in "001"
            // to "003".
            List<IxbeVandataTypes> list_证书名称 = new List<IxbeVandataTypes>();
            list_证书名称.Add(new IxbeVandataTypes { 代码 = "C0902001", 名称 = "企业高层管理人员安全生产考核合格证 (A证)" });
            list_证书名称.Add(new IxbeVandataTypes { 代码 = "C0902002", 名称 = "注册执业人员安全生产考核合格证 (B证)" });
            list_证书名称.Add(new IxbeVandataTypes { 代码 = "C0902003", 名称 = "专职安全生产管理人员安全生产考核合格证 (C证)" });
            // Registers the certificate table; the next table follows with no blank line, but it
            // is a separate list under its own key.
            dic.Add("证书名称", list_证书名称);
            // Thirty-two entries with five-character codes covering "C0801" to "C0832" with no
            // gaps or repeats. The codes are not in numeric order: each second-level variant is
            // placed after its first-level counterpart.
            List<IxbeVandataTypes> list_注册执业 = new List<IxbeVandataTypes>();
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0801", 名称 = "注册建造师一级" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0802", 名称 = "注册建造师二级" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0803", 名称 = "注册建筑师一级" });
            // "C0818" sits directly after "C0803", and "C0824" after "C0806" below, so position in
            // this list says nothing about numeric order.
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0818", 名称 = "注册建筑师二级" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0804", 名称 = "注册造价工程师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0805", 名称 = "注册监理工程师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0806", 名称 = "注册结构工程师一级" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0824", 名称 = "注册结构工程师二级" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0807", 名称 = "注册土木工程师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0808", 名称 = "注册化工工程师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0809", 名称 = "注册电气工程师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0810", 名称 = "注册公用设备工程师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0811", 名称 = "注册环保工程师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0812", 名称 = "注册石油天然气工程师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0813", 名称 = "注册冶金工程师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0814", 名称 = "注册采矿/矿物工程师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0815", 名称 = "注册机械工程师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0816", 名称 = "注册城乡规划师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0817", 名称 = "注册房地产估价师" });
            // The three safety-engineer levels "C0825" to "C0827" come before "C0819", continuing
            // the grouping by profession rather than by code.
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0825", 名称 = "注册安全工程师初级" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0826", 名称 = "注册安全工程师中级" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0827", 名称 = "注册安全工程师高级" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0819", 名称 = "注册咨询工程师（投资）" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0820", 名称 = "注册会计师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0821", 名称 = "注册环评工程师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0822", 名称 = "注册税务师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0823", 名称 = "注册设备监理师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0828", 名称 = "交通运输工程监理工程师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0829", 名称 = "信息系统工程监理工程师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0830", 名称 = "水利监理工程师" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0831", 名称 = "水工建筑" });
            list_注册执业.Add(new IxbeVandataTypes { 代码 = "C0832", 名称 = "园林项目负责人" });
            // Registers the 32 registration types; their five-character codes are the prefixes
            // used by every entry of the next table.
            dic.Add("注册执业", list_注册执业);

            // One hundred fifteen entries. Each code is a 注册执业 code followed by a three-digit
            // suffix; for example "C0805012" splits into "C0805" (注册监理工程师) and "012" (城市道路工程).
            // Matching on the first five characters therefore returns the specialities for one
            // registration.
            List<IxbeVandataTypes> list_注册执业专业 = new List<IxbeVandataTypes>();
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0801001", 名称 = "房屋建筑工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0801002", 名称 = "公路工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0801003", 名称 = "铁路工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0801004", 名称 = "民航机场工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0801005", 名称 = "港口与航道工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0801006", 名称 = "水利水电工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0801007", 名称 = "电力工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0801008", 名称 = "矿山工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0801009", 名称 = "冶炼工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0801010", 名称 = "石油化工工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0801011", 名称 = "市政公用与城市轨道工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0801012", 名称 = "通信与广电工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0801013", 名称 = "机电安装工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0801014", 名称 = "装饰装修工程" });
            // The "C0802" group repeats the fourteen names of the "C0801" group with suffixes
            // "001" to "014", so the same name appears under two prefixes and only the code tells
            // them apart.
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0802001", 名称 = "房屋建筑工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0802002", 名称 = "公路工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0802003", 名称 = "铁路工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0802004", 名称 = "民航机场工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0802005", 名称 = "港口与航道工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0802006", 名称 = "水利水电工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0802007", 名称 = "电力工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0802008", 名称 = "矿山工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0802009", 名称 = "冶炼工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0802010", 名称 = "石油化工工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0802011", 名称 = "市政公用与城市轨道工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0802012", 名称 = "通信与广电工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0802013", 名称 = "机电安装工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0802014", 名称 = "装饰装修工程" });
            // "C0803" and "C0818" each have one entry named 建筑学; the shared name maps to two
            // different parent registrations.
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0803001", 名称 = "建筑学" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0818001", 名称 = "建筑学" });
            // The "C0805" group added below is the largest here, with twenty-nine entries from
            // "C0805001" to "C0805029".
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0804001", 名称 = "土木建筑工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0804002", 名称 = "安装工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0804003", 名称 = "交通运输工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0804004", 名称 = "水利工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805001", 名称 = "房屋建筑工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805002", 名称 = "装饰工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805003", 名称 = "暖通工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805004", 名称 = "弱电工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805005", 名称 = "道桥工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805006", 名称 = "水利工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805007", 名称 = "园林绿化工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805008", 名称 = "机电安装工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805009", 名称 = "工业自动化" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805010", 名称 = "制冷与空调" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805011", 名称 = "机械工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805012", 名称 = "城市道路工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805013", 名称 = "给排水工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805014", 名称 = "林业及生态工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805015", 名称 = "水利水电工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805016", 名称 = "公路工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805017", 名称 = "化工" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805018", 名称 = "石油工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805019", 名称 = "通信工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805020", 名称 = "港口与航道" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805021", 名称 = "冶炼工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805022", 名称 = "电力工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805023", 名称 = "农林工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805024", 名称 = "电气工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805025", 名称 = "市政公用工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805026", 名称 = "化工石油工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805027", 名称 = "矿山工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805028", 名称 = "铁路工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0805029", 名称 = "航天航空工程" });
            // The "C0806", "C0824" and "C0807" groups each hold the same four names with suffixes
            // "001" to "004", so filtering by prefix is needed to keep them apart.
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0806001", 名称 = "岩土" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0806002", 名称 = "港口与航道工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0806003", 名称 = "水利水电工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0806004", 名称 = "道路工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0824001", 名称 = "岩土" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0824002", 名称 = "港口与航道工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0824003", 名称 = "水利水电工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0824004", 名称 = "道路工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0807001", 名称 = "岩土" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0807002", 名称 = "港口与航道工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0807003", 名称 = "水利水电工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0807004", 名称 = "道路工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0808001", 名称 = "化学工程与工艺" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0808002", 名称 = "高分子材料与工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0808003", 名称 = "无机非金属材料工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0808004", 名称 = "制药工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0808005", 名称 = "轻化工程" });
            // "C0808005" and "C0808006" carry the same name; both are kept as separate entries
            // because the list does not reject repeated names.
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0808006", 名称 = "轻化工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0808007", 名称 = "生物工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0808008", 名称 = "其他" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0809001", 名称 = "发输电" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0809002", 名称 = "供配电" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0810001", 名称 = "暖通空调" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0810002", 名称 = "给水排水" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0810003", 名称 = "动力" });
            // From here most groups hold a single "001" entry whose name repeats or closely
            // matches the parent registration name, so choosing the parent leaves exactly one
            // speciality.
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0811001", 名称 = "注册环保工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0812001", 名称 = "注册石油天然气工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0813001", 名称 = "注册冶金工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0814001", 名称 = "注册采矿/矿物工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0815001", 名称 = "注册机械工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0816001", 名称 = "注册城乡规划师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0817001", 名称 = "注册房地产估价师" });
            // "C0825001", "C0826001" and "C0827001" all carry the name 注册安全工程师; the level is
            // carried only by the five-character prefix.
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0825001", 名称 = "注册安全工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0826001", 名称 = "注册安全工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0827001", 名称 = "注册安全工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0819001", 名称 = "注册咨询工程师（投资）" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0820001", 名称 = "注册会计师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0821001", 名称 = "注册环评工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0822001", 名称 = "注册税务师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0823001", 名称 = "注册设备监理师" });
            // The "C0828" group has eight entries, "C0828001" to "C0828008", the only group in the
            // later part of the list with more than one speciality.
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0828001", 名称 = "公路工程（道路与桥梁）监理工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0828002", 名称 = "公路工程（隧道工程）监理工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0828003", 名称 = "公路工程（公路机电工程）监理工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0828004", 名称 = "水运工程（港口工程）监理工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0828005", 名称 = "水运工程（航道工程）监理工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0828006", 名称 = "水运工程（水运机电）监理工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0828007", 名称 = "港口工程" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0828008", 名称 = "水运工程" });
            // "C0829001", "C0831001" and "C0832001" are all named 不分专业, so a caller showing names
            // alone would see three identical labels that differ only in their codes.
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0829001", 名称 = "不分专业" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0830001", 名称 = "水利监理工程师" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0831001", 名称 = "不分专业" });
            list_注册执业专业.Add(new IxbeVandataTypes { 代码 = "C0832001", 名称 = "不分专业" });
            // Registers the speciality table last; no later step in the method depends on it.
            dic.Add("注册执业专业", list_注册执业专业);
            // Returns the dictionary with all 14 categories; because it is built fresh on each
            // call, callers that need it repeatedly build it each time unless they keep the result
            // themselves.
            return dic;
        }
    }
}
