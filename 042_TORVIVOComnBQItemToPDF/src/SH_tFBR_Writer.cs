/*
 * Renders the list of client-supplied materials and equipment as a ten-column PDF table in a new
 * section under the shared chapter. After the title and project-name lines, each
 * Dwgcxx/Fbrgycl/FbrgyclMx element becomes one row of ten cells, added through pdfGenerate in call
 * order. No totals are computed.
 */
using System;

using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// 发包人提供材料和工程设备一览表
    /// </summary>
    public class SH_tFBR_Writer : IReportWriter_SH
    {
        #region IReportWriter 成员

        /// <summary>
        /// Reported through IReportWriter_SH.Execute_Order as 12, against 1 for the sub-item table.
        /// </summary>
        int IReportWriter_SH.Execute_Order { get { return 12; } }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section sec = pdfGenerate.CreateSection("发包人提供材料和工程设备一览表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "发包人提供材料和工程设备一览表"), sec);     //length==1，人为规定，会在第1级目录上显示
            pdfGenerate.SetFont("宋体", 9);
            Phrase pr = pdfGenerate.CreatePhrase("工程名称：");
            Chunk um = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");        //单项工程名称及编号
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(pr, um), sec);

            // The header must be built before the row cells, because cells are placed by call
            // order.
            PdfPTable table = InitHeader(pdfGenerate);
            // SelectNodes returns an empty list when no element matches, so the table then has
            // only its header row.
            XmlNodeList fbfxNodeL = globalCache.doc_temp.SelectNodes("Dwgcxx/Fbrgycl/FbrgyclMx");
            decimal sumTemp = 1;
            for (int i = 0; i < fbfxNodeL.Count; i++)
            {
                XmlNode node = fbfxNodeL[i];
                XmlElement el = (XmlElement)node;
                pdfGenerate.AddToCell2(el.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(el.GetAttribute("Clbh"));
                // Name and specification share one cell joined by a space, so a missing Ggxh
                // leaves a trailing space.
                pdfGenerate.AddToCell2_Left(el.GetAttribute("Mc")+ " " + el.GetAttribute("Ggxh"), 1, 1);
                pdfGenerate.AddToCell2(el.GetAttribute("Dw"));
                // Math.Round without a MidpointRounding argument rounds halves to even, so 2.0005
                // becomes 2.000 here, while the sub-item table would show 2.001.
                decimal decTemp = Convert.ToDecimal(el.GetAttribute("Sl") == "" ? "0" : el.GetAttribute("Sl"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(decTemp, 3).ToString()), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(el.GetAttribute("Dj")), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(el.GetAttribute("Hj")), 1, 1);
                pdfGenerate.AddToCell2_Left(el.GetAttribute("Jhfs"), 1, 1);
                pdfGenerate.AddToCell2_Left(el.GetAttribute("Sddd"), 1, 1);
                pdfGenerate.AddToCell2_Left(el.GetAttribute("Bz"), 1, 1);
            }
            
            // The table is added to the section only after every row has been written.
            pdfGenerate.AddInSection(table, sec);

            pdfGenerate.NewSectionPage(sec);
        }

        /// <summary>
        ///创建表头
        /// </summary>
        /// <param name="pdfgenerate_0"></param>
        /// <returns></returns>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            // The ten relative widths match the ten columns created below and the ten header
            // cells.
            float[] columnw9 = new float[] { 1f,3.0f, 4f, 2.0f, 2f, 2.0f, 2.0f, 2f, 2.0f,2f };
            PdfPTable headertable9 = pdfgenerate_0.CreatePDFTable(10, columnw9);
            headertable9.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("材料编码");
            pdfgenerate_0.AddToCell2("材料（工程设备）名称、规格、型号");
            pdfgenerate_0.AddToCell2("单位");
            pdfgenerate_0.AddToCell2("数量");
            pdfgenerate_0.AddToCell2("单价(元)");
            pdfgenerate_0.AddToCell2("合价(元)");
            pdfgenerate_0.AddToCell2("交货方式");
            pdfgenerate_0.AddToCell2("送达地点");
            pdfgenerate_0.AddToCell2("备注");
            return headertable9;
        }
        #endregion

    }


}
