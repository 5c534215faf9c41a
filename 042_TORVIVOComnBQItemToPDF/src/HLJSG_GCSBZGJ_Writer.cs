/*
 * Renders the equipment estimate table (工程设备暂估价表) as a section under globalCache.chap. Execute
 * first fills FList with the RcjId of each resource-summary entry whose Rcjlb is "3". InitData
 * then prints only the ZgCl/ZgClMx rows whose RcjId is in that list, seven cells each, numbered
 * from 1. FList must be built before InitData runs, because InitData filters against it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using iTextSharp.text.pdf;
using static TORVIVO.Framework.ServiceManager;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// 工程设备暂估价表
    /// </summary>
    public class HLJSG_GCSBZGJ_Writer : IReportWriter_HLJGL
    {
        /// <summary>
        /// 执行顺序
        /// </summary>
        int IReportWriter_HLJGL.Execute_Order
        {
            get
            {
                // Reports 9, one below the 10 of the unit-price analysis writer.
                return 9; ;
            }
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="pdfGenerate"></param>
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                //创建章节（工程设备暂估价表）
                iTextSharp.text.Section sec_cfbq = pdfGenerate.CreateSection("工程设备暂估价表", 1, globalCache.chap);
                pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "工程设备暂估价表"), sec_cfbq);
                pdfGenerate.SetFont("宋体", 9);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), sec_cfbq);
                //创建工程名称头信息
                iTextSharp.text.Phrase ph_02 = pdfGenerate.CreatePhrase("工程名称：");
                iTextSharp.text.Chunk ch_01 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(ph_02, ch_01), sec_cfbq);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), sec_cfbq);

                //创建表头
                PdfPTable titletable = InitHeader(pdfGenerate);

                 // A new list is made on each call, so ids from an earlier run do not carry over.
                 FList = new List<string>();
                XmlNodeList zglist = globalCache.doc_temp.SelectNodes("Dwgcxx/Rcjhz/RcjhzMx");
                foreach (XmlNode row in zglist)
                {
                    // Only summary entries with Rcjlb "3" qualify, and their ids decide which
                    // estimate rows appear.
                    if ((row.ReadAttribute("Rcjlb", null)).ToSafeString("") == "3")
                        FList.Add((row.ReadAttribute("RcjId", null)).ToSafeString(""));
                }
                //创建数据
                int index = 0;
                // ZgCl holds the estimate rows; any row whose resource is not in FList is left
                // out.
                XmlNode rootnode = globalCache.doc_temp.SelectSingleNode("Dwgcxx/ZgCl");
                index = InitData(pdfGenerate, rootnode, index);
                InitSummary(pdfGenerate, rootnode, index);
                pdfGenerate.AddInSection(titletable, sec_cfbq);

                //换页
                pdfGenerate.NewSectionPage(sec_cfbq);
            }
            catch (System.Exception ex)
            {
                throw new Exception("工程设备暂估价表 创建失败：" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// 数据初始化
        /// </summary>
        /// <param name="pdfGenerate"></param>
        /// <param name="rootNode"></param>
        /// <param name="index"></param>
        private int InitData(PDFGenerate pdfGenerate, XmlNode rootNode, int index)
        {
            // Returns the last number used. Rows dropped by the filter take no number, so the
            // numbering has no gaps: of three ZgClMx rows where only the first and third match,
            // they print as 1 and 2.
            int result = index;
            XmlNodeList clList = rootNode.SelectNodes("ZgClMx");
            foreach (XmlNode row in clList)
            {
                string rcjid =(row.ReadAttribute("RcjId", null)).ToSafeString("");
                // IndexOf searches FList linearly, so each row costs one scan of the list.
                if (FList.IndexOf(rcjid) >= 0)
                {
                    result++;
                    //序号
                    pdfGenerate.AddToCell2(result.ToString());
                    string mc = row.ReadAttribute("Mc", null);
                    //名称、规格型号
                    pdfGenerate.AddToCell2_Left(mc, 1, 1);
                    //单位
                    pdfGenerate.AddToCell2(row.ReadAttribute("Dw", null));
                    //数量
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Sl", null), 1, 1);
                    //单价
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Dj", null), 1, 1);
                    //合价
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Hj", null), 1, 1);
                    //备注
                    pdfGenerate.AddToCell2_Left(row.ReadAttributeNullIfIsZero("Bz", null), 1, 1);
                }
            }
            return result;
        }

        private void InitSummary(PDFGenerate pdfGenerate, XmlNode rootNode, int index)
        {

        }

        /// <summary>
        /// 初始化表头
        /// </summary>
        /// <param name="pdfgenerate_0">PDF帮助类</param>
        /// <returns></returns>
        private PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {

            // Seven relative widths; the name column is four units wide, twice the others except
            // the index column.
            float[] headwidth = new float[] { 1, 4, 2, 2, 2, 2, 2 };

            //创建PDF表格
            PdfPTable titletable = pdfgenerate_0.CreatePDFTable(7, headwidth);
            // A single header row repeats on every page the table spans.
            titletable.HeaderRows = 1;

            pdfgenerate_0.SetFont("宋体", 9);

            //添加表头
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("名称");
            pdfgenerate_0.AddToCell2("单位");
            pdfgenerate_0.AddToCell2("数量");
            pdfgenerate_0.AddToCell2("单价");
            pdfgenerate_0.AddToCell2("合价");
            pdfgenerate_0.AddToCell2("备注");

            return titletable;
        }
        /// <summary>
        /// 工程设备材料第三层
        /// </summary>
        private List<string> FList = null;
    }
}
