/*
 * Renders the unit-price calculation section. It handles every item under the Qdxm tree first and
 * then every item under the Csxm tree. For each item it prints a name heading, a code-and-unit
 * line and a six-column table, then starts a new page. Grouping nodes (QdBt, CsxmBt) are walked
 * recursively, so items at any depth are reached in document order. Each table lists the item's
 * cost lines from ZhdjZc; under cost lines of kind 2.1, 2.2 or 2.3 it lists the item's resource
 * usage, priced by lookup in the shared Rcjhz summary held in Rcjhz_Node. The Qd and Csxm chains
 * are parallel and differ only in the child element names they read.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Linq;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class HLJSL_GCDJZB_Writer : IReportWriter_HLJSL
    {
        /// <summary>
        /// Order value exposed through the interface: 15 here, against 4, 5, 7 and 14 for the other
        /// writers in this set.
        /// </summary>
        int IReportWriter_HLJSL.Execute_Order => 15;
        /// <summary>
        /// Resource summary node, set once per Execute. Both resource-row methods query it, so it
        /// must be assigned before InitQdTitleData and InitCsxmTitleData run.
        /// </summary>
        XmlNode Rcjhz_Node { get; set; }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                Section section = pdfGenerate.CreateSection("工程单价计算表", 1, globalCache.chap);
                pdfGenerate.SetFont("宋体", 18, 1);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "工程单价计算表"), section);      
                // Loaded before either tree is walked because the detail-row methods look
                // resources up in it.
                Rcjhz_Node = globalCache.ReadNode_Temp($"Dwgcxx/Rcjhz");
                //清单项目
                XmlNode nodeQdxm = globalCache.ReadNode_Temp($"Dwgcxx/Qdxm");
                // Bill items come first and measure items after them, each item on its own page.
                InitQdTitleData(pdfGenerate, nodeQdxm, section);
                //措施项目
                XmlNode nodeCsxm = globalCache.ReadNode_Temp($"Dwgcxx/Csxm");
                InitCsxmTitleData(pdfGenerate, nodeCsxm, section);
            }
            catch (Exception ex)
            {
                // Any failure in the helpers, such as a bad cast or an XPath error, is rethrown
                // with the section name prefixed. Only the message text is kept, not the original
                // exception object.
                throw new Exception("工程单价计算表 创建失败：" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// 每一个措施项目对应的工程单价计算表
        /// </summary>
        /// <param name="pdfGenerate"></param>
        /// <param name="CsxmNode"></param>
        /// <param name="section"></param>
        private void InitCsxmTitleData(PDFGenerate pdfGenerate, XmlNode CsxmNode, iTextSharp.text.Section section)
        {
            // Children named CsxmBt are groups and are recursed into; every other child is treated
            // as one measure item. Each child is cast to XmlElement, so a non-element child such
            // as a comment would throw.
            foreach (XmlNode node in CsxmNode.ChildNodes)
            {
                XmlElement element = (XmlElement)node;
                if (node.LocalName == "CsxmBt") {
                    InitCsxmTitleData(pdfGenerate, node, section);
                } else {
                    pdfGenerate.SetFont("宋体", 10);
                    // Full-width spaces produce a visually blank line above and below the item
                    // name.
                    pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                    pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, element.GetAttribute("Mc")), section);
                    pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                    Phrase title1 = pdfGenerate.CreatePhrase("单价编号：");
                    // The run of full-width spaces pads the gap between the item code and the
                    // quota unit on the same line.
                    Chunk title2 = pdfGenerate.CreateChunk($"{element.GetAttribute("Xmbm")}　　　　　　　　　　　　　　　　　　　　　　　　定额单位：{element.GetAttribute("Dw")}");
                    pdfGenerate.AddInSection(pdfGenerate.AddChunk(title1, title2), section);
                    PdfPTable table = InitCsxmHeader(pdfGenerate, node);
                    pdfGenerate.AddInSection(table, section);
                    // Each item's table ends its page so the next item starts on a fresh one.
                    pdfGenerate.NewSectionPage(section);
                }
            }
        }
        /// <summary>
        /// 每一个措施项目对应的工程单价计算表-表头
        /// </summary>
        /// <param name="pdfgenerate"></param>
        /// <param name="CsxmNode"></param>
        private PdfPTable InitCsxmHeader(PDFGenerate pdfgenerate, XmlNode CsxmNode)
        {
            pdfgenerate.SetFont("宋体", 9);
            // Relative widths for six columns: code, name and spec (widest), unit, quantity, unit
            // price, total.
            float[] widths = new float[] { 2f, 3, 2, 2, 2, 2};
            PdfPTable table = pdfgenerate.CreatePDFTable(6, widths);
            //施工方法
            XmlNodeList csxdList = CsxmNode.SelectNodes("Csxdezj/CsxdezjMx");
            // Header rows are one row per construction method plus the column-title row. For
            // example, two CsxdezjMx entries give HeaderRows 3, so those three rows reappear on
            // each page the table spills onto.
            table.HeaderRows = 1 + csxdList.Count;
            if (csxdList.Count > 0)
                pdfgenerate.AddToCell2($"施工方法：", csxdList.Count, 1);
            foreach (var item in csxdList)
            {
                XmlElement element = (XmlElement)item;
                pdfgenerate.AddToCell2_Left($"[{element.GetAttribute("Debm")}]{element.GetAttribute("Mc")}", 1, 5);
            }
            //表头
            pdfgenerate.AddToCell2($"编号");
            pdfgenerate.AddToCell2($"名称及规格");
            pdfgenerate.AddToCell2($"单位");
            pdfgenerate.AddToCell2($"数量");
            pdfgenerate.AddToCell2($"单价");
            pdfgenerate.AddToCell2($"合计");
            //费用
            InitCsxmZhdjZcMx(pdfgenerate, CsxmNode);
            return table;
        }
        /// <summary>
        /// 每一个措施项目对应的工程单价计算表-内容
        /// </summary>
        /// <param name="pdfGenerate"></param>
        /// <param name="CsxmNode"></param>
        private void InitCsxmZhdjZcMx(PDFGenerate pdfGenerate, XmlNode CsxmNode)
        {
            // Each cost line has its unit fixed to 元, blank quantity and unit price, and its
            // amount Je in the last column.
            foreach (XmlNode node in CsxmNode.SelectNodes("ZhdjZc/ZhdjZcMx"))
            {
                XmlElement element = (XmlElement)node;
                pdfGenerate.AddToCell2($"{element.GetAttribute("Bm")}");
                pdfGenerate.AddToCell2_Left($"{element.GetAttribute("Mc")}", 1, 1);
                pdfGenerate.AddToCell2("元");
                pdfGenerate.AddToCell2($"");
                pdfGenerate.AddToCell2($"");
                pdfGenerate.AddToCell2_Right($"{PDFGenerate.ConvertJE_ContainsResult_0(element.GetAttribute("Je"))}", 1, 1);
                // Cost kind selects a resource category: 2.1 lists resources whose summary record
                // has Rcjlb 1, 2.2 uses 2, and 2.3 uses 3. For example, Lb "2.2" prints the Rcjlb
                // '2' resources right under that cost line. Any other Lb, including a near match
                // such as "2.10", adds no detail rows.
                if (element.GetAttribute("Lb") == "2.1")
                {
                    InitCsxmRcjhzMx(pdfGenerate, CsxmNode,"1");
                }
                if (element.GetAttribute("Lb") == "2.2")
                {
                    InitCsxmRcjhzMx(pdfGenerate, CsxmNode, "2");
                }
                if (element.GetAttribute("Lb") == "2.3")
                {
                    InitCsxmRcjhzMx(pdfGenerate, CsxmNode, "3");
                }
            }
        }
        /// <summary>
        /// 每一个措施项目对应的工程单价计算表-项目人材机名称
        /// </summary>
        /// <param name="pdfGenerate"></param>
        /// <param name="QdmxNode"></param>
        /// <param name="nodeType"></param>
        private void InitCsxmRcjhzMx(PDFGenerate pdfGenerate, XmlNode QdmxNode, string nodeType)
        {
            // Walks every usage entry of the item; filtering by category happens in the lookup
            // below, not here.
            XmlNodeList CsglList = QdmxNode.SelectNodes("Csxrcjhl/CsxrcjhlMx");
            foreach (XmlNode node1 in CsglList)
            {
                XmlElement element1 = (XmlElement)node1;
                //查询材料机资源
                XmlNode node = Rcjhz_Node.SelectSingleNode($"RcjhzMx[@RcjId='{element1.GetAttribute("RcjId")}'" +
                    $" and @Rcjlb='{nodeType}']");
                if (node == null) continue;
                XmlElement element = (XmlElement)node;
                // The code column stays blank so resource rows read as children of the cost line
                // above.
                pdfGenerate.AddToCell2($"");
                // The spec is appended in full-width parentheses only when present. For example,
                // Mc 水泥 with Ggxh P.O42.5 gives 水泥（P.O42.5）, and an empty Ggxh leaves the name
                // alone.
                string Ggxh = string.IsNullOrEmpty(element.GetAttribute("Ggxh")) ? "" : $"（{element.GetAttribute("Ggxh")}）";
                pdfGenerate.AddToCell2_Left($"{element.GetAttribute("Mc") + Ggxh}", 1, 1);
                pdfGenerate.AddToCell2($"{element.GetAttribute("Dw")}");
                // Quantity and total come from the item's own usage entry, while unit and unit
                // price come from the shared summary record.
                pdfGenerate.AddToCell2($"{element1.GetAttribute("Rcjhl")}");
                pdfGenerate.AddToCell2($"{element.GetAttribute("Dj")}");
                pdfGenerate.AddToCell2_Right($"{PDFGenerate.ConvertJE_ContainsResult_0(element1.GetAttribute("Rcjhj"))}", 1, 1);
            }
        }

        /// <summary>
        /// 每一个清单对应的工程单价计算表
        /// </summary>
        /// <param name="pdfGenerate"></param>
        /// <param name="QdxmNode"></param>
        /// <param name="section"></param>
        private void InitQdTitleData(PDFGenerate pdfGenerate, XmlNode QdxmNode, iTextSharp.text.Section section)
        {
            // Same walk as InitCsxmTitleData over the bill tree. QdBt children are groups recursed
            // into, and anything else is one bill item with its own heading, table and page.
            foreach (XmlNode node in QdxmNode.ChildNodes)
            {
                XmlElement element = (XmlElement)node;
                if (node.LocalName == "QdBt") {
                    InitQdTitleData(pdfGenerate, node, section);
                }
                else {
                    pdfGenerate.SetFont("宋体", 10);
                    pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                    pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, element.GetAttribute("Mc")), section);
                    pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                    Phrase title1 = pdfGenerate.CreatePhrase("单价编号：");
                    Chunk title2 = pdfGenerate.CreateChunk($"{element.GetAttribute("Xmbm")}　　　　　　　　　　　　　　　　　　　　　　　　定额单位：{element.GetAttribute("Dw")}");
                    pdfGenerate.AddInSection(pdfGenerate.AddChunk(title1, title2), section);
                    PdfPTable table = InitHeader(pdfGenerate, node);
                    pdfGenerate.AddInSection(table, section);
                    pdfGenerate.NewSectionPage(section);
                }
            }
        }
        /// <summary>
        /// 每一个清单对应的工程单价计算表-表头
        /// </summary>
        /// <param name="pdfgenerate"></param>
        /// <param name="QdmxNode"></param>
        private PdfPTable InitHeader(PDFGenerate pdfgenerate, XmlNode QdmxNode)
        {
            pdfgenerate.SetFont("宋体", 9);
            float[] widths = new float[] { 2f, 3, 2, 2, 2, 2};
            PdfPTable table = pdfgenerate.CreatePDFTable(6, widths);
            //施工方法
            XmlNodeList QdxdezjList = QdmxNode.SelectNodes("Qdxdezj/QdxdezjMx");
            table.HeaderRows = 1 + QdxdezjList.Count;
            if (QdxdezjList.Count > 0)
                pdfgenerate.AddToCell2($"施工方法：", QdxdezjList.Count, 1);
            foreach (var item in QdxdezjList)
            {
                XmlElement element = (XmlElement)item;
                pdfgenerate.AddToCell2_Left($"[{element.GetAttribute("Debm")}]{element.GetAttribute("Mc")}", 1, 5);
            }
            //表头
            pdfgenerate.AddToCell2($"编号");
            pdfgenerate.AddToCell2($"名称及规格");
            pdfgenerate.AddToCell2($"单位");
            pdfgenerate.AddToCell2($"数量");
            pdfgenerate.AddToCell2($"单价");
            pdfgenerate.AddToCell2($"合计");
            //费用
            InitZhdjZcMx(pdfgenerate, QdmxNode);
            return table;
        }
        /// <summary>
        /// 每一个清单对应的工程单价计算表-内容
        /// </summary>
        /// <param name="pdfGenerate"></param>
        /// <param name="QdmxNode"></param>
        private void InitZhdjZcMx(PDFGenerate pdfGenerate, XmlNode QdmxNode)
        {
            // Same cost-line rows and Lb 2.1/2.2/2.3 to category 1/2/3 mapping as
            // InitCsxmZhdjZcMx.
            foreach (XmlNode node in QdmxNode.SelectNodes("ZhdjZc/ZhdjZcMx"))
            {
                XmlElement element = (XmlElement)node;
                pdfGenerate.AddToCell2($"{element.GetAttribute("Bm")}");
                pdfGenerate.AddToCell2_Left($"{element.GetAttribute("Mc")}", 1, 1);
                pdfGenerate.AddToCell2("元");
                pdfGenerate.AddToCell2($"");
                pdfGenerate.AddToCell2($"");
                pdfGenerate.AddToCell2_Right($"{PDFGenerate.ConvertJE_ContainsResult_0(element.GetAttribute("Je"))}", 1, 1);
                if (element.GetAttribute("Lb") == "2.1")
                {
                    InitRcjhzMx(pdfGenerate, QdmxNode, "1");
                }
                if (element.GetAttribute("Lb") == "2.2")
                {
                    InitRcjhzMx(pdfGenerate, QdmxNode, "2");
                }
                if (element.GetAttribute("Lb") == "2.3")
                {
                    InitRcjhzMx(pdfGenerate, QdmxNode, "3");
                }
            }
        }
        /// <summary>
        /// 每一个清单对应的工程单价计算表-工程的人材机名称
        /// </summary>
        /// <param name="pdfGenerate"></param>
        /// <param name="QdmxNode"></param>
        /// <param name="nodeType"></param>
        private void InitRcjhzMx(PDFGenerate pdfGenerate, XmlNode QdmxNode, string nodeType)
        {
            // Reads usage from Qdxrcjhl; the lookup, skipping and column sources match
            // InitCsxmRcjhzMx.
            XmlNodeList QdxglList = QdmxNode.SelectNodes($"Qdxrcjhl/QdxrcjhlMx");
            foreach (XmlNode node1 in QdxglList)
            {
                XmlElement element1 = (XmlElement)node1;
                //查询材料机资源
                XmlNode node = Rcjhz_Node.SelectSingleNode($"RcjhzMx[@RcjId='{element1.GetAttribute("RcjId")}' and @Rcjlb='{nodeType}']");
                if (node == null) continue;
                XmlElement element = (XmlElement)node;
                pdfGenerate.AddToCell2($"");
                string Ggxh = string.IsNullOrEmpty(element.GetAttribute("Ggxh")) ? "" : $"（{element.GetAttribute("Ggxh")}）";
                pdfGenerate.AddToCell2_Left($"{element.GetAttribute("Mc") + Ggxh}", 1, 1);
                pdfGenerate.AddToCell2($"{element.GetAttribute("Dw")}");
                pdfGenerate.AddToCell2($"{element1.GetAttribute("Rcjhl")}");
                pdfGenerate.AddToCell2($"{element.GetAttribute("Dj")}");
                pdfGenerate.AddToCell2_Right($"{PDFGenerate.ConvertJE_ContainsResult_0(element1.GetAttribute("Rcjhj"))}", 1, 1);
            }
        }
    }
}
