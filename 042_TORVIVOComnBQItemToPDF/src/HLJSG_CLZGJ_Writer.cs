/*
 * Builds the material provisional-price table section of the PDF. Execute writes the title and
 * project-name lines, has InitHeader start a seven-column table, then collects into FList the
 * RcjId of every Dwgcxx/Rcjhz/RcjhzMx entry whose Rcjlb is "2". InitData then writes one row for
 * each Dwgcxx/ZgCl/ZgClMx entry whose RcjId is in that list. The finished table is added to the
 * section and a new page is started. FList is instance state rebuilt on every Execute call, so it
 * must be filled before InitData runs.
 */
using TORVIVO.ComnBQItemToPDF;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    //材料暂估价表
    public class HLJSG_CLZGJ_Writer : IReportWriter_HLJGL
    {

        /// <summary>
        /// Explicit interface implementation, so this value is only reachable through an
        /// IReportWriter_HLJGL reference; the other two writers return 2 and 7.
        /// </summary>
        int IReportWriter_HLJGL.Execute_Order
        {
            get
            {
                return 8;
            }
        }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                Section chap = pdfGenerate.CreateSection("材料暂估价表", 1, globalCache.chap);

                pdfGenerate.SetFont("宋体", 18f, 1);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "材料暂估价表"), chap);

                pdfGenerate.SetFont("宋体", 9f);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), chap);

                var phrase = pdfGenerate.CreatePhrase("工程名称：");
                var chunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase, chunk), chap);

                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), chap);

                //表头
                PdfPTable table_tzghfmx = InitHeader(pdfGenerate);

                FList = new List<String>();

                XmlNodeList rcjlist = globalCache.doc_temp.SelectNodes("Dwgcxx/Rcjhz/RcjhzMx");
                foreach (XmlNode item in rcjlist)
                {
                    // The comparison is against the string "2", so entries with another category
                    // or no Rcjlb stay out of FList, which keeps their ZgClMx rows out of the
                    // table.
                    if (item.ReadAttribute("Rcjlb").ToSafeString() == "2")
                        FList.Add(item.ReadAttribute("RcjId").ToSafeString());
                }

                int index = 0;
                XmlNode root = globalCache.doc_temp.SelectSingleNode("Dwgcxx/ZgCl");
                // InitData must follow the FList build above because it filters against that list.
                // A missing ZgCl node makes SelectSingleNode return null, and the resulting
                // exception comes out of the catch below with the table title prefixed.
                index = InitData(pdfGenerate, root, index);
                InitSummary(pdfGenerate, root, index);

                pdfGenerate.AddInSection(table_tzghfmx, chap);
                pdfGenerate.NewSectionPage(chap);
            }
            catch (Exception ex)
            {
                throw new Exception("材料暂估价表 创建失败：" + ex.Message.ToString());
            }
        }

        private int InitData(PDFGenerate pdfGenerate, XmlNode rootNode, int index)
        {
            int index_temp = index;
            XmlNodeList nodelist = rootNode.SelectNodes("ZgClMx");
            foreach (XmlNode item in nodelist)
            {
                string bh = item.ReadAttribute("RcjId").ToSafeString();

                // This is a linear search of FList for each entry. A duplicate id in FList changes
                // nothing, and an entry not in the list gets neither a row nor a number.
                if (FList.IndexOf(bh) < 0)
                {
                    continue;
                }

                // The counter rises only for kept rows, so numbering stays consecutive: with
                // entries A, B and C where only A and C are in FList, they print as 1 and 2.
                index_temp++;

                pdfGenerate.AddToCell2(index_temp.ToString());
                pdfGenerate.AddToCell2_Left(item.ReadAttribute("Mc"), 1, 1);
                pdfGenerate.AddToCell2(item.ReadAttribute("Dw"));
                pdfGenerate.AddToCell2_Right(item.ReadAttributeNullIfIsZero("Sl"), 1, 1);
                pdfGenerate.AddToCell2_Right(item.ReadAttributeNullIfIsZero("Dj"), 1, 1);
                pdfGenerate.AddToCell2_Right(item.ReadAttributeNullIfIsZero("Hj"), 1, 1);
                pdfGenerate.AddToCell2_Left(item.ReadAttribute("Bz"), 1, 1);

            }


            return index_temp;
        }


        private void InitSummary(PDFGenerate pdfGenerate, XmlNode rootNode, int index)
        {
        }

        private PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            // Seven widths for the seven header cells below; the name column gets 4 of the 15
            // units and the serial column 1.
            var widths_temp = new float[] { 1, 4, 2, 2, 2, 2, 2 };
            PdfPTable tablekf = pdfgenerate_0.CreatePDFTable(7, widths_temp); // header
            tablekf.HeaderRows = 1; // set header
            pdfgenerate_0.SetFont("宋体", 9f);
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("名称");
            pdfgenerate_0.AddToCell2("单位");
            pdfgenerate_0.AddToCell2("数量");
            pdfgenerate_0.AddToCell2("单价");
            pdfgenerate_0.AddToCell2("合价");
            pdfgenerate_0.AddToCell2("备注");

            return tablekf;
        }

        private List<string> FList = null;
    }
}
