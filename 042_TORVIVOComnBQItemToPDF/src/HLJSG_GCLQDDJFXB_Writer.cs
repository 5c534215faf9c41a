/*
 * Renders the unit-price analysis table (工程量清单单价分析表) as its own section under globalCache.chap.
 * Execute writes the title and the project-name line, then builds an 18-column table with a
 * three-row header. It then walks the QdBt tree: each leaf QdMx item becomes one row, followed by
 * one row for each resource it consumes, found by RcjId in the Rcjhz summary held in GRCJNode. No
 * table is passed when cells are added, so call order alone places each cell, and every row must
 * emit exactly 18 cells or all later cells shift columns. GRCJNode must be assigned before
 * InitData runs, because FindRCJNode and GetZCF read it.
 */
using System;
using System.Xml;
using static TORVIVO.Framework.ServiceManager;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// 工程量清单单价分析表
    /// </summary>
    public class HLJSG_GCLQDDJFXB_Writer:IReportWriter_HLJGL
    {
        /// <summary>
        /// 执行顺序
        /// </summary>
        int IReportWriter_HLJGL.Execute_Order
        {
            get
            {
                // This writer reports 10, one above the 9 reported by HLJSG_GCSBZGJ_Writer.
                return 10; ;
            }
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="pdfGenerate"></param>
        /// <param name="globalCache"></param>
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                //创建章节（工程量清单单价分析表）
                iTextSharp.text.Section sec_cfbq = pdfGenerate.CreateSection("工程量清单单价分析表", 1, globalCache.chap);
                // SetFont affects the elements created after it, so the title gets 18-point bold
                // and the font must go back to 9 points before the body text.
                pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "工程量清单单价分析表"), sec_cfbq);
                pdfGenerate.SetFont("宋体", 9);
                // A paragraph of ideographic spaces serves as a blank line between the title and
                // the project name.
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), sec_cfbq);
                //创建工程名称头信息
                iTextSharp.text.Phrase ph_02 = pdfGenerate.CreatePhrase("工程名称：");
                // The project name and its code print as "name(code)"; for example, name A and
                // code 01 give "A(01)".
                iTextSharp.text.Chunk ch_01 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(ph_02, ch_01), sec_cfbq);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), sec_cfbq);

                //创建表头
                PdfPTable titletable = InitHeader(pdfGenerate);

                //创建数据
                int index = 0;
                // Only the QdBt subtree is walked for items; GRCJNode is set on the next line so
                // the resource lookups inside InitData have a summary to search.
                XmlNode rootnode = globalCache.doc_temp.SelectSingleNode("Dwgcxx/QdXm/QdBt");
                this.GRCJNode = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Rcjhz");
                // index starts at 0 and InitData increments before printing, so the first row is
                // numbered 1; the returned last number is passed on to InitSummary.
                index = InitData(pdfGenerate, rootnode, index);
                InitSummary(pdfGenerate, rootnode, index);
                // The table enters the section only after all data rows are written, and
                // NewSectionPage then makes the next report begin on a fresh page.
                pdfGenerate.AddInSection(titletable, sec_cfbq);

                //换页
                pdfGenerate.NewSectionPage(sec_cfbq);
            }
            catch (System.Exception ex)
            {
                // Any failure is rethrown with the table title prefixed to the original message,
                // so the caller can see which report failed; only the message text is carried
                // over.
                throw new Exception("工程量清单单价分析表 创建失败：" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Depth-first recursive walk that numbers rows with a counter threaded through every call:
        /// it takes the last number used and returns the new last number. Example: starting from 0,
        /// an item with two resources yields rows 1, 2 and 3, and the next item gets 4.
        /// </summary>
        private int InitData(PDFGenerate pdfGenerate, XmlNode rootNode, int index)
        {
            int result = index;
            foreach (XmlNode row in rootNode.ChildNodes)
            {
                // Only a QdMx with no nested QdMx prints as an item; a QdMx that contains QdMx
                // children acts as a group and contributes only through the recursion below.
                if (row.Name == "QdMx" && row.SelectSingleNode("QdMx") == null)
                {
                    //序号
                    result++;
                    pdfGenerate.AddToCell2(result.ToString());
                    //清单编码
                    string qdbm = row.ReadAttribute("Qdbm", null).ToString();
                    // A code that begins with "-" is relative to its parent, so the parent's Qdbm
                    // is prefixed: parent "0401" and child "-2" print as "0401-2".
                    if (qdbm.IndexOf("-") == 0) qdbm = row.ParentNode.ReadAttribute("Qdbm", null).ToString() + qdbm;
                    pdfGenerate.AddToCell2(qdbm);
                    //名称
                    pdfGenerate.AddToCell2_Left(row.ReadAttribute("Name", null), 1, 1);
                    //人工费
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    // Labor takes three cells (工日, 单价, 金额); an item row fills only the amount.
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Rgf", null), 1, 1);
                    //////材料费
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    // Material takes six cells in header order: 主材耗量, 单位, 单价, 主材费, 辅材费, 金额. An
                    // item fills only 主材费 from GetZCF and the 金额 total from Clf.
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Right(this.GetZCF(row), 1, 1);
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Clf", null), 1, 1);
                    //机械使用费
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Jxf", null), 1, 1);
                    //其他
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //管理费
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Glf", null), 1, 1);
                    //税费
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Sj", null), 1, 1);
                    //利润
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Lr", null), 1, 1);
                    //综合单价
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Zhdj", null), 1, 1);
                    // Resource rows print directly after their item and continue the same
                    // numbering.
                    XmlNode subqd = row.SelectSingleNode("Qdxrcjhl");
                    if (subqd != null && subqd.HasChildNodes)
                        result = InitCLInfo(pdfGenerate, subqd, result);
                }
                // Every node with children is descended into, printed items included, so QdMx
                // descendants at any depth produce rows.
                if (row.HasChildNodes)
                    result = this.InitData(pdfGenerate, row, result);
            }
            return result;
        }

        /// <summary>
        /// Emits one row for each Qdxrcjhl child whose RcjId matches an entry in the resource
        /// summary; unmatched entries are skipped and use no number. The summary entry's Rcjlb
        /// picks the column group: "1" fills the three labor cells, "2" the material cells, and "3"
        /// the machinery cell. Quantity Rcjhl and amount Rcjhj come from the item's own entry;
        /// code, name, unit and price come from the summary entry.
        /// </summary>
        private int InitCLInfo(PDFGenerate pdfGenerate, XmlNode rootNode, int index)
        {
            int result = index;
            foreach (XmlNode row in rootNode)
            {
                // RcjId links the item's consumption entry to the shared summary entry, and each
                // lookup scans the summary from the start.
                XmlNode subNode = FindRCJNode(row.ReadAttribute("RcjId", null));
                if (subNode == null) continue;
                result++;
                string rcjlb = subNode.ReadAttribute("Rcjlb", null);
                //人工
                if (rcjlb == "1")
                {
                    //序号
                    pdfGenerate.AddToCell2(result.ToString());
                    //编码
                    pdfGenerate.AddToCell2(subNode.ReadAttribute("RcjBm", null));//子目编码
                    //名称、规格型号
                    pdfGenerate.AddToCell2_Left(subNode.ReadAttribute("Name", null), 1, 1);//子目名称
                    //人工费 sgcl_quantity;
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Rcjhl", null), 1, 1);//sgcl_quantity;
                    // In a labor row, 工日 is the item's Rcjhl, 单价 is the summary Dj, and 金额 is the
                    // item's Rcjhj.
                    pdfGenerate.AddToCell2_Right(subNode.ReadAttributeNullIfIsZero("Dj", null), 1, 1);//合价
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Rcjhj", null), 1, 1);//合价
                    //材料费
                    //主材（主材费）
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    // These six blanks and the six below complete the 18 cells after the six
                    // already written.
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //机械使用费
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //管理费
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //其他
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //税金
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //利润
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //综合单价
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                }
                //材料
                else if (rcjlb == "2")
                {
                    //序号
                    pdfGenerate.AddToCell2(result.ToString());
                    //编码
                    pdfGenerate.AddToCell2(subNode.ReadAttribute("RcjBm", null));//子目编码
                    //名称、规格型号
                    pdfGenerate.AddToCell2_Left(subNode.ReadAttribute("Name", null), 1, 1);//
                    //人工费 
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    // Columns 4 to 6 belong to labor and stay empty for a material.
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //材料费
                    //主材（主材费） 
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Rcjhl", null), 1, 1);
                    pdfGenerate.AddToCell2(subNode.ReadAttributeNullIfIsZero("Dw", null));
                    pdfGenerate.AddToCell2_Right(subNode.ReadAttributeNullIfIsZero("Dj", null), 1, 1);
                    // The material amount Rcjhj goes to 主材费 and again, two cells later, to the 材料费
                    // 金额 column, leaving 辅材费 blank.
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Rcjhj", null), 1, 1);
                    //辅材（辅材费）
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Rcjhj", null), 1, 1);
                    //机械使用费
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //其他
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //管理费
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //税金
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //利润
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //综合单价
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                }
                //机械
                else if (rcjlb == "3")
                {
                    //序号
                    pdfGenerate.AddToCell2(result.ToString());
                    //编码
                    pdfGenerate.AddToCell2(subNode.ReadAttribute("RcjBm", null));//子目编码
                    //名称、规格型号
                    pdfGenerate.AddToCell2_Left(subNode.ReadAttribute("Name", null), 1, 1);
                    //人工费 gcl_quantity;
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    // These four blanks, the unit cell and four more cover columns 4 to 12, so the
                    // machinery amount lands in column 13 under 机械使用费.
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //材料费
                    //主材（主材费）
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //机械使用费
                    pdfGenerate.AddToCell2_Right(row.ReadAttributeNullIfIsZero("Rcjhj", null), 1, 1);
                    //其他
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //管理费
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //税金
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //利润
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    //综合单价
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取资源节点
        /// </summary>
        /// <param name="RCJID"></param>
        /// <returns></returns>
        private XmlNode FindRCJNode(string RCJID)
        {
            // Returns the first GRCJNode child whose RcjId equals the given id, or null when none
            // matches; it needs GRCJNode set by Execute first.
            foreach (XmlNode row in GRCJNode)
            {
                if (row.ReadAttribute("RcjId", null) == RCJID)
                    return row;
            }
            return null;
        }

        /// <summary>
        /// 获取主材费
        /// </summary>
        /// <param name="rootNode"></param>
        /// <returns></returns>
        private string GetZCF(XmlNode rootNode)
        {
            // Sums the Rcjhj of an item's consumption entries that are material (summary Rcjlb
            // "2") and flagged Zyclbz "true"; for example, two such entries of 120 and 30 give
            // 150. A zero total returns an empty string so the cell stays blank.
            decimal result;
            result = 0m;
            // Unlike InitCLInfo, which reads every child of Qdxrcjhl, this reads only QdxrcjhlMx
            // children.
            XmlNodeList subNodes = rootNode.SelectNodes("Qdxrcjhl/QdxrcjhlMx");
            if (subNodes != null)
            {
                foreach (XmlNode row1 in subNodes)
                {
                    XmlNode subNode = FindRCJNode(row1.ReadAttribute("RcjId", null));
                    // Both tests must pass; an entry whose resource is missing from the summary
                    // adds nothing.
                    if (subNode != null && subNode.ReadAttribute("Rcjlb", null) == "2")
                        if (row1.ReadAttribute("Zyclbz", null) == "true")
                            result += row1.ReadAttribute("Rcjhj", null).ToSafeDecimal();
                }
            }
            if (result == 0) { return ""; } else { return result.ToSafeString(""); }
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

            // Eighteen relative widths: the name column is three units, the index column one, and
            // every other column two.
            float[] headwidth = new float[] { 1, 2, 3, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2 };

            //创建PDF表格
            PdfPTable titletable = pdfgenerate_0.CreatePDFTable(18, headwidth);
            // The three header rows repeat on each page the table spans.
            titletable.HeaderRows = 3;

            pdfgenerate_0.SetFont("宋体", 9);

            //添加表头
            pdfgenerate_0.AddToCell2("序号", 3, 1);
            // The two numbers act as row span then column span: 序号, 编码 and 子目名称 each span all
            // three header rows, while 人工费 spans one row over three columns and 材料费 over six,
            // filling 18 columns in the first row.
            pdfgenerate_0.AddToCell2("编码", 3, 1);
            pdfgenerate_0.AddToCell2("子目名称", 3, 1);
            pdfgenerate_0.AddToCell2("人工费", 1, 3);
            pdfgenerate_0.AddToCell2("材料费", 1, 6);
            pdfgenerate_0.AddToCell2("机械\r使用费", 3, 1);
            pdfgenerate_0.AddToCell2("其他", 3, 1);
            pdfgenerate_0.AddToCell2("管理费", 3, 1);

            pdfgenerate_0.AddToCell2("税费", 3, 1);
            pdfgenerate_0.AddToCell2("利润", 3, 1);
            pdfgenerate_0.AddToCell2("综合单价", 3, 1);

            // The second header row holds the three labor sub-columns, then 主材 over four columns
            // plus 辅材费 and 金额, six columns under 材料费.
            pdfgenerate_0.AddToCell2("工日", 2, 1);
            pdfgenerate_0.AddToCell2("单价", 2, 1);
            pdfgenerate_0.AddToCell2("金额", 2, 1);
            pdfgenerate_0.AddToCell2("主材", 1, 4);
            pdfgenerate_0.AddToCell2("辅材费", 2, 1);
            pdfgenerate_0.AddToCell2("金额", 2, 1);
            // The third header row holds the four 主材 sub-columns, filling the slots left open by
            // the two-row cells above.
            pdfgenerate_0.AddToCell2("主材耗量"); 
            pdfgenerate_0.AddToCell2("单位");
            pdfgenerate_0.AddToCell2("单价");
            pdfgenerate_0.AddToCell2("主材费");
            return titletable;
        }
        /// <summary>
        /// The resource summary node (Dwgcxx/Rcjhz) that FindRCJNode searches; Execute assigns it
        /// again on each run.
        /// </summary>
        private XmlNode GRCJNode = null;
    }
}
