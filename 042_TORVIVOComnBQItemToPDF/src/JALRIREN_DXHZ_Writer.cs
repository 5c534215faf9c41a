/*
 * Writes a standalone PDF of the bid total summary (建设项目投标报价汇总表) to the given path. It opens an A4
 * document with 36-point margins and adds one chapter holding the title, the project name and a
 * six-column table. The table has one row per single-project node, a row for each tendering agency
 * fee entry, and a total row read from TouBiaoXx. The table is filled before it goes into the
 * chapter, and the chapter is added before Close writes the document out.
 */
using System;
using System.Xml;
using static TORVIVO.Framework.ServiceManager;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
namespace TORVIVO.ComnBQItemToPDF
{
    public class JALRIREN_DXHZ_Writer
    {
        public static void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache, string strOutFileName)
        {
            try
            {

                // FileMode.Create overwrites any existing file; if the file is locked by another
                // program this throws, and the catch below reports it.
                using (var fs = new FileStream(strOutFileName, FileMode.Create))
                {
                    using (Document doc = new Document(PageSize.A4, 36, 36, 36, 36))
                    {
                        PdfWriter writer = PdfWriter.GetInstance(doc, fs);

                        if (writer == null)
                            throw new Exception("创建PDF出错");

                        // The document must be open before content can be added.
                        doc.Open();

                        Chapter chap = pdfGenerate.CreateChapter("建设项目投标报价汇总表");
                        pdfGenerate.SetFont("宋体", 18, Font.BOLD);
                        pdfGenerate.AddInChapter(pdfGenerate.CreateParagraph(1, "建设项目投标报价汇总表"), chap);


                        pdfGenerate.SetFont("宋体", 9);
                        Phrase p1 = pdfGenerate.CreatePhrase("工程名称：");
                        // The project name comes from globalCache.QD_XMMC rather than the
                        // single-project fields the section writers use.
                        Chunk ch1 = pdfGenerate.CreateChunk((globalCache.QD_XMMC));
                        pdfGenerate.AddInChapter(pdfGenerate.AddChunk(p1, ch1), chap);

                        //创建表头
                        PdfPTable titletable = InitHeader(pdfGenerate);
                        //创建数据
                        int index = 1;
                        // Numbering continues from the single-project rows through the agency-fee
                        // rows: two single projects print as 1 and 2, and a fee row as 3.
                        foreach (XmlNode item in globalCache.ReadNodes("/JingJiBiao/Dxgcxx"))
                        {
                            XmlElement tmpSec = (XmlElement)item;
                            pdfGenerate.AddToCell2((index++).ToString());
                            // GetAttribute returns an empty string for an absent attribute, so
                            // missing values reach ConvertJE_ContainsResult_0 as "".
                            pdfGenerate.AddToCell2_Left(tmpSec.GetAttribute("Dxgcmc").ToString(), 1, 1);
                            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(tmpSec.GetAttribute("Je").ToString()), 1, 1);
                            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(tmpSec.GetAttribute("Zgj").ToString()), 1, 1);
                            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(tmpSec.GetAttribute("Aqwmf").ToString()), 1, 1);
                            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(tmpSec.GetAttribute("Gf").ToString()), 1, 1);
                        }
                        //招标代理费等
                        XmlNodeList qtxxList = globalCache.ReadNodes("/JingJiBiao/QtXinXi/QtXinXiMx");
                        if (qtxxList.Count > 0)
                        {
                            foreach (XmlNode item1 in qtxxList)
                            {
                                XmlElement tmpSec1 = (XmlElement)item1;
                                // Only entries whose Mc is exactly 招标代理费 become rows; the amount
                                // comes from Zhi, and the three breakdown columns are written as
                                // "0".
                                if (tmpSec1.GetAttribute("Mc") == "招标代理费")
                                {
                                    pdfGenerate.AddToCell2((index++).ToString());
                                    pdfGenerate.AddToCell2_Left(tmpSec1.GetAttribute("Mc").ToString(), 1, 1);
                                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(tmpSec1.GetAttribute("Zhi").ToString()), 1, 1);
                                    pdfGenerate.AddToCell2_Right("0", 1, 1);
                                    pdfGenerate.AddToCell2_Right("0", 1, 1);
                                    pdfGenerate.AddToCell2_Right("0", 1, 1);
                                }
                            }
                        }

                        //合计
                        XmlElement tmpjjbNode = (XmlElement)globalCache.ReadNode("/JingJiBiao/TouBiaoXx");
                        // The label spans the index and name columns (one row, two columns), so
                        // the four amounts line up under 金额(元) and the three breakdown columns.
                        pdfGenerate.AddToCell2("合计", 1, 2);
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(tmpjjbNode.GetAttribute("Tbzj").ToString()), 1, 1);
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(tmpjjbNode.GetAttribute("Zgj").ToString()), 1, 1);
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(tmpjjbNode.GetAttribute("Aqwmf").ToString()), 1, 1);
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(tmpjjbNode.GetAttribute("Gf").ToString()), 1, 1);

                        pdfGenerate.AddInSection(titletable, chap);
                        // BookmarkOpen shows the chapter's bookmark expanded in PDF viewers.
                        chap.BookmarkOpen = true;
                        doc.Add(chap);
                        doc.Close();
                    }

                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                // Any error is rethrown with a hint that the output file may be open elsewhere,
                // followed by the original message.
                throw new Exception("创建PDF文件失败\n检查文件是否处于打开状态，请关闭后重试！" + ex.Message.ToString());
            }
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);

            // Six relative widths; the single-project name column is widest at five units.
            float[] headwidth = new float[] { 1, 5, 3, 3, 3, 3 };
            //创建PDF表格
            PdfPTable titletable = pdfgenerate_0.CreatePDFTable(6, headwidth);
            titletable.HeaderRows = 1;

            //添加表头
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("单项工程名称");
            pdfgenerate_0.AddToCell2("金额(元)");
            // The breakdown header is a nested three-column table: 其中：(元) spans its first row,
            // with 暂估价, 安全文明施工费 and 规费 beneath it.
            headwidth = new float[] { 2, 2, 2 };
            PdfPTable tmpTable = pdfgenerate_0.CreatePDFTable(headwidth);
            tmpTable.AddCell(pdfgenerate_0.CreateCell2("其中：(元)", 1, 3));
            tmpTable.AddCell(pdfgenerate_0.CreateCell2("暂估价"));
            tmpTable.AddCell(pdfgenerate_0.CreateCell2("安全文明施工费"));
            tmpTable.AddCell(pdfgenerate_0.CreateCell2("规费"));
            // The nested table goes in as one cell spanning three columns, so together with 序号,
            // 单项工程名称 and 金额(元) it fills all six columns; with HeaderRows = 1 this whole row
            // repeats on each page.
            pdfgenerate_0.AddToCell2(tmpTable, 1, 3);


            return titletable;
        }
      
    }
}
