/*
 * Writes the day-work table from the JrgBt groups under Dwgcxx/Jrg. A group with Lb 1, 2 or 3
 * (labor, material or machinery) gets a header row, one row per child and a subtotal of its
 * children's Zhhj. A group with Lb 4 is a single row with its own Je, and a group with any other
 * Lb writes nothing. Each subtotal and each Lb 4 amount feeds a running total, which the closing
 * 总计 row prints.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
	public class AH_tJRG_Writer : IReportWriter_AH
	{
		int IReportWriter_AH.Execute_Order => 10;

		public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
		{
			Section section = pdfGenerate.CreateSection("计日工表", 1, globalCache.chap);
			pdfGenerate.SetFont("宋体", 18f, 1);
			pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "计日工表"), section);
			pdfGenerate.SetFont("宋体", 9f);
			Phrase chunk = pdfGenerate.CreatePhrase("工程名称：");
			Chunk nameChunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
			pdfGenerate.AddInSection(pdfGenerate.AddChunk(chunk, nameChunk), section);
			PdfPTable pdfPTable = AH_tJRG_Writer.InitHeader(pdfGenerate);
			XmlNodeList groups = globalCache.doc_temp.SelectNodes("Dwgcxx/Jrg/JrgBt");
			decimal total = default(decimal);
			int index = 0;
			// Groups are visited in document order, and the category sums restart at zero for each
			// group, so two groups with the same Lb get separate subtotals.
			while (index < groups.Count)
			{
				XmlNode groupNode = groups[index];
				XmlElement group = (XmlElement)groupNode;
				decimal laborTotal = default(decimal);
				decimal materialTotal = default(decimal);
				decimal machineTotal = default(decimal);
				decimal quantity = default(decimal);
				// The three branches below differ only in the sum they update and its label. The
				// group row is its Xh and Mc plus four empty cells, which fill the six columns.
				if (group.GetAttribute("Lb").ToString() == "1")
				{
					pdfGenerate.AddToCell2(group.GetAttribute("Xh"));
					pdfGenerate.AddToCell2_Left(group.GetAttribute("Mc"), 1, 1);
					pdfGenerate.AddToCell2("");
					pdfGenerate.AddToCell2("");
					pdfGenerate.AddToCell2("");
					pdfGenerate.AddToCell2("");
					foreach (XmlNode child in groupNode.ChildNodes)
					{
						XmlElement row = (XmlElement)child;
						pdfGenerate.AddToCell2(row.GetAttribute("Xh"));
						pdfGenerate.AddToCell2_Left(row.GetAttribute("Mc"), 1, 1);
						pdfGenerate.AddToCell2(row.GetAttribute("Dw"));
						// The quantity is parsed and rounded to three places, but Zhdj and Zhhj
						// are printed as raw attribute text.
						quantity = Convert.ToDecimal((row.GetAttribute("Zdsl") == "") ? "0" : row.GetAttribute("Zdsl"));
						pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(quantity, 3).ToString()), 1, 1);
						pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(row.GetAttribute("Zhdj")), 1, 1);
						// An empty Zhhj adds 0, and non-numeric text throws. Example: rows with
						// Zhhj 150 and 80.5 give a 人工费小计 of 230.5.
						laborTotal += Convert.ToDecimal((row.GetAttribute("Zhhj") == "") ? "0" : row.GetAttribute("Zhhj"));
						pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(row.GetAttribute("Zhhj")), 1, 1);
					}
					// The label spans five columns, so the subtotal sits under 合价.
					pdfGenerate.AddToCell2("人工费小计", 1, 5);
					total += laborTotal;
					pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(laborTotal, 2).ToString()), 1, 1);
				}
				else if (group.GetAttribute("Lb").ToString() == "2")
				{
					pdfGenerate.AddToCell2(group.GetAttribute("Xh"));
					pdfGenerate.AddToCell2_Left(group.GetAttribute("Mc"), 1, 1);
					pdfGenerate.AddToCell2("");
					pdfGenerate.AddToCell2("");
					pdfGenerate.AddToCell2("");
					pdfGenerate.AddToCell2("");
					foreach (XmlNode child in groupNode.ChildNodes)
					{
						XmlElement row = (XmlElement)child;
						pdfGenerate.AddToCell2(row.GetAttribute("Xh"));
						pdfGenerate.AddToCell2_Left(row.GetAttribute("Mc"), 1, 1);
						pdfGenerate.AddToCell2(row.GetAttribute("Dw"));
						quantity = Convert.ToDecimal((row.GetAttribute("Zdsl") == "") ? "0" : row.GetAttribute("Zdsl"));
						pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(quantity, 3).ToString()), 1, 1);
						pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(row.GetAttribute("Zhdj")), 1, 1);
						materialTotal += Convert.ToDecimal((row.GetAttribute("Zhhj") == "") ? "0" : row.GetAttribute("Zhhj"));
						pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(row.GetAttribute("Zhhj")), 1, 1);
					}
					pdfGenerate.AddToCell2("材料费小计", 1, 5);
					total += materialTotal;
					pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(materialTotal, 2).ToString()), 1, 1);
				}
				else if (group.GetAttribute("Lb").ToString() == "3")
				{
					pdfGenerate.AddToCell2(group.GetAttribute("Xh"));
					pdfGenerate.AddToCell2_Left(group.GetAttribute("Mc"), 1, 1);
					pdfGenerate.AddToCell2("");
					pdfGenerate.AddToCell2("");
					pdfGenerate.AddToCell2("");
					pdfGenerate.AddToCell2("");
					foreach (XmlNode child in groupNode.ChildNodes)
					{
						XmlElement row = (XmlElement)child;
						pdfGenerate.AddToCell2(row.GetAttribute("Xh"));
						pdfGenerate.AddToCell2_Left(row.GetAttribute("Mc"), 1, 1);
						pdfGenerate.AddToCell2(row.GetAttribute("Dw"));
						quantity = Convert.ToDecimal((row.GetAttribute("Zdsl") == "") ? "0" : row.GetAttribute("Zdsl"));
						pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(quantity, 3).ToString()), 1, 1);
						pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(row.GetAttribute("Zhdj")), 1, 1);
						machineTotal += Convert.ToDecimal((row.GetAttribute("Zhhj") == "") ? "0" : row.GetAttribute("Zhhj"));
						pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(row.GetAttribute("Zhhj")), 1, 1);
					}
					pdfGenerate.AddToCell2("机械费小计", 1, 5);
					total += machineTotal;
					pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(machineTotal, 2).ToString()), 1, 1);
				}
				else if (group.GetAttribute("Lb").ToString() == "4")
				{
					// For Lb 4, the label spans 5 columns and the amount fills the sixth, under
					// 合价 like the subtotals.
					pdfGenerate.AddToCell2_Left(group.GetAttribute("Xh") + "、" + group.GetAttribute("Mc"), 1, 5);
					// The amount comes from the group's own Je; any children of an Lb 4 group are
					// ignored.
					total += Convert.ToDecimal((group.GetAttribute("Je") == "") ? "0" : group.GetAttribute("Je"));
					pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(group.GetAttribute("Je")), 1, 1);
				}
				index++;
			}
			// The total adds the unrounded subtotals, so it can differ by a cent from the sum of
			// the subtotals shown.
			pdfGenerate.AddToCell2("总计", 1, 5);
			// Math.Round without a mode rounds half to even, so 10.125 shows as 10.12.
			pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(total, 2).ToString()), 1, 1);
			pdfGenerate.AddInSection(pdfPTable, section);
			pdfGenerate.NewSectionPage(section);
		}

		private static PdfPTable InitHeader(PDFGenerate pdf)
		{
			pdf.SetFont("宋体", 9f);
			float[] widths = new float[]
			{
				1f,
				4f,
				2f,
				2f,
				2f,
				2f
			};
			PdfPTable pdfPTable = pdf.CreatePDFTable(6, widths);
			// The label row repeats on every page the table spans.
			pdfPTable.HeaderRows = 1;
			pdf.AddToCell2("编码");
			pdf.AddToCell2("项目名称");
			pdf.AddToCell2("单位");
			pdf.AddToCell2("数量");
			pdf.AddToCell2("综合单价");
			pdf.AddToCell2("合价(元)");
			return pdfPTable;
		}
	}
}
