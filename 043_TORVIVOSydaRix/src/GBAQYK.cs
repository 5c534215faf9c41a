using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using TORVIVO.Framework;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// The GBA host's company library as the bidder sees it (the bidder runs inside the GBA host, 011/037).
    /// Stand-in for the host's side: the host hands over the user's company library and the pick rules
    /// (FuncItems) in one JSON file, named by the setting GBAQYK of setting.ini (default datas\gbaqyk.json
    /// under the program folder): {"QYData": {"企业": [...], "企业基本证件": [...], ...}, "FuncItems": {"key": [FuncItem, ...]}}.
    /// The picks themselves are made here: QYData's records are ticked in the pick dialogs and the module copies
    /// the ticked ones into the bid by the rules.
    /// </summary>
    public static class GBAQYK
    {
        /// <summary>The company library (empty until Init finds the host's file).</summary>
        public static GBAQYKData QYData { get; set; } = new GBAQYKData();

        /// <summary>Pick rules by key (the key of the pick function, e.g. "企业基本证件", "项目经理").</summary>
        public static Dictionary<string, List<FuncItem>> FuncItems { get; set; } = new Dictionary<string, List<FuncItem>>();

        /// <summary>The host's company-library file.</summary>
        public static string DataFile
        {
            get { return IniHelper.Get(ServiceManager.SYSTEM_INI, "GBAQYK", Path.Combine(ServiceManager.AppRoot, "datas", "gbaqyk.json")); }
        }

        /// <summary>Makes the GBA company library the solution's company service (GCache.BRIRALIN) and reads it.</summary>
        public static void Init()
        {
            GCache.BRIRALIN = new GBAQYKService();
            GCache.BRIRALIN.LoadBRIRALINDataFromXml();
        }

        /// <summary>The file as a PDF: a PDF is returned as it is, an image becomes a one-page PDF in the temp folder.</summary>
        public static string ConvertToPdf(string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException(string.Format("文件[{0}]不存在", path), path);
            var ext = Path.GetExtension(path).ToLowerInvariant();
            if (ext == ".pdf") return path;
            if (!new[] { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff" }.Contains(ext))
                throw new G7Exception(string.Format("文件[{0}]不能转换为PDF", Path.GetFileName(path)));
            var dest = TempPdf();
            using (var fs = new FileStream(dest, FileMode.Create, FileAccess.Write))
            {
                var doc = new Document(PageSize.A4, 20, 20, 20, 20);
                PdfWriter.GetInstance(doc, fs);
                doc.Open();
                var img = Image.GetInstance(path);
                img.ScaleToFit(PageSize.A4.Width - 40, PageSize.A4.Height - 40);
                img.Alignment = Element.ALIGN_CENTER;
                doc.Add(img);
                doc.Close();
            }
            return dest;
        }

        /// <summary>The files (PDFs or images) as one PDF in the temp folder, in list order.</summary>
        public static string ConvertAndCombineToPdf(List<string> files)
        {
            if (files == null || files.Count == 0) throw new G7Exception("没有要合并的文件");
            var pdfs = files.Select(ConvertToPdf).ToList();
            var dest = TempPdf();
            using (var fs = new FileStream(dest, FileMode.Create, FileAccess.Write))
            {
                var doc = new Document();
                var copy = new PdfCopy(doc, fs);
                doc.Open();
                foreach (var pdf in pdfs)
                {
                    var reader = new PdfReader(pdf);
                    for (int i = 1; i <= reader.NumberOfPages; i++)
                        copy.AddPage(copy.GetImportedPage(reader, i));
                    reader.Close();
                }
                doc.Close();
            }
            return dest;
        }

        static string TempPdf()
        {
            var dir = Path.Combine(ServiceManager.TempDatas, "GBAQYK");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, GuidHelper.GetGuidN() + ".pdf");
        }
    }

    /// <summary>One pick rule: Sort is DataClear / DataCopy / FileCopy / FilesMergeCopy; Source is the record's field
    /// (or the names of the files to merge), Dest the bid's data key or chapter title; IsEnabled an expression over the
    /// record's fields (empty: always).</summary>
    public class FuncItem
    {
        public string Sort { get; set; }
        public string Source { get; set; }
        public string Dest { get; set; }
        public string IsEnabled { get; set; }
    }

    /// <summary>The GBA company library: the companies and their records (each record's 企业ID names its company).</summary>
    public class GBAQYKData
    {
        public G7BRIRALINCollection<QYK投标人基本情况表> 企业 { get; set; } = new G7BRIRALINCollection<QYK投标人基本情况表>();
        public G7BRIRALINCollection<QYK附件> 企业基本证件 { get; set; } = new G7BRIRALINCollection<QYK附件>();
        public G7BRIRALINCollection<QYK企业资质等级> 企业经营资质 { get; set; } = new G7BRIRALINCollection<QYK企业资质等级>();
        public G7BRIRALINCollection<QYK从业人员信息表> 负责人列表 { get; set; } = new G7BRIRALINCollection<QYK从业人员信息表>();
        public G7BRIRALINCollection<QYK投标人业绩表> 企业业绩 { get; set; } = new G7BRIRALINCollection<QYK投标人业绩表>();
        public G7BRIRALINCollection<QYK投标人奖项表> 投标人奖项 { get; set; } = new G7BRIRALINCollection<QYK投标人奖项表>();

        /// <summary>The ticked records of one list.</summary>
        public IEnumerable<T> ReadSelect<T>(Func<GBAQYKData, G7BRIRALINCollection<T>> selector) where T : BRIRALINModel
        {
            return selector(this).ReadSelect();
        }

        /// <summary>The first ticked record of one list, or null.</summary>
        public T ReadFirstSelect<T>(Func<GBAQYKData, G7BRIRALINCollection<T>> selector) where T : BRIRALINModel
        {
            return ReadSelect(selector).FirstOrDefault();
        }
    }

    /// <summary>The company service (GCache.BRIRALIN) of the bidder inside the GBA host.</summary>
    public class GBAQYKService : IQYKService
    {
        public Dictionary<string, string> Funcs { get; private set; } = new Dictionary<string, string>();
        Dictionary<string, Func<object>> _funcs = new Dictionary<string, Func<object>>();

        public void Regist(string key, Func<object> func, string dname)
        {
            Funcs[key] = dname;
            _funcs[key] = func;
        }

        public object Execute(string key)
        {
            if (!_funcs.ContainsKey(key))
                throw new G7Exception(string.Format("方法：{0} 未找到", key));
            if (GBAQYK.QYData.企业.Count == 0)
                throw new G7Exception("企业资料不存在，请先在GBA中维护企业库资料！");
            return _funcs[key]();
        }

        /// <summary>Reads the host's file (a missing file leaves the library empty).</summary>
        public void LoadBRIRALINDataFromXml()
        {
            var file = GBAQYK.DataFile;
            if (!File.Exists(file))
            {
                GBAQYK.QYData = new GBAQYKData();
                GBAQYK.FuncItems = new Dictionary<string, List<FuncItem>>();
                return;
            }
            var host = JsonHelper.DeserializeObject<HostFile>(File.ReadAllText(file, System.Text.Encoding.UTF8)) ?? new HostFile();
            GBAQYK.QYData = host.QYData ?? new GBAQYKData();
            GBAQYK.FuncItems = host.FuncItems ?? new Dictionary<string, List<FuncItem>>();
            UpdateForQYData();
        }

        /// <summary>The library is the host's: the solution keeps only what the picks copied into the bid.</summary>
        public void SaveBRIRALINDataToXml()
        {
        }

        /// <summary>Stamps every record with its company's name.</summary>
        public void UpdateForQYData()
        {
            var data = GBAQYK.QYData;
            foreach (var qy in data.企业)
            {
                qy.企业名称 = qy.投标人名称;
                foreach (var item in data.企业基本证件.Where(p => p.企业ID == qy.企业ID)) item.企业名称 = qy.投标人名称;
                foreach (var item in data.企业经营资质.Where(p => p.企业ID == qy.企业ID)) item.企业名称 = qy.投标人名称;
                foreach (var item in data.负责人列表.Where(p => p.企业ID == qy.企业ID)) item.企业名称 = qy.投标人名称;
                foreach (var item in data.企业业绩.Where(p => p.企业ID == qy.企业ID)) item.企业名称 = qy.投标人名称;
                foreach (var item in data.投标人奖项.Where(p => p.企业ID == qy.企业ID)) item.企业名称 = qy.投标人名称;
            }
        }

        class HostFile
        {
            public GBAQYKData QYData { get; set; }
            public Dictionary<string, List<FuncItem>> FuncItems { get; set; }
        }
    }

    public static class GBAQYKExtension
    {
        /// <summary>The ticked records.</summary>
        public static IEnumerable<T> ReadSelect<T>(this G7BRIRALINCollection<T> source) where T : BRIRALINModel
        {
            return source == null ? Enumerable.Empty<T>() : source.Where(p => (bool)p.是否选中).ToList();
        }

        /// <summary>The record's field by name, as text ("" when the record has no such field).</summary>
        public static string ReadValue(this BRIRALINModel item, string name)
        {
            if (item == null || string.IsNullOrEmpty(name)) return "";
            var property = item.GetType().GetProperty(name);
            return property == null ? "" : property.GetValue(item, null).ToSafeString();
        }

        /// <summary>The company the record belongs to (by 企业ID), or null.</summary>
        public static QYK投标人基本情况表 ParentQY(this BRIRALINModel item)
        {
            var id = item.ReadValue("企业ID");
            return GBAQYK.QYData.企业.FirstOrDefault(p => p.企业ID == id);
        }
    }
}
