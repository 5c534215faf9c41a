/*
 * Writes the tax table: a repeating header row, one row per child of Dwgcxx/Sj numbered from 1,
 * and a 合计 row summing the rows' Je. An entry named 税金 is shown as 增值税. With no Sj node, only the
 * header and a zero total are written.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
	public class AH_tGFSJ_Writer : IReportWriter_AH
	{
		int IReportWriter_AH.Execute_Order => 12;

		public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
		{
			Section section = pdfGenerate.CreateSection("税金计价表", 1, globalCache.chap);
			pdfGenerate.SetFont("宋体", 18f, 1);
			pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "税金计价表"), section);
			pdfGenerate.SetFont("宋体", 9f);
			Phrase chunk = pdfGenerate.CreatePhrase("工程名称：");
			Chunk nameChunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
			pdfGenerate.AddInSection(pdfGenerate.AddChunk(chunk, nameChunk), section);
			PdfPTable pdfPTable = AH_tGFSJ_Writer.InitHeader(pdfGenerate);
			XmlNode taxNode = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Sj");
			decimal total = default(decimal);
			int index = 0;
			if (taxNode != null)
			{
				foreach (XmlNode item in taxNode.ChildNodes)
				{
					index++;
					pdfGenerate.AddToCell2(index.ToString());
					string name = item.ReadAttribute("Mc", null);
					if (name == "税金")
					{
						name = "增值税";
					}
					pdfGenerate.AddToCell2_Left(name, 1, 1);
					pdfGenerate.AddToCell2_Left(item.ReadAttribute("Jsjc", null), 1, 1);
					// The base, the rate and the amount are passed as raw attribute text to the
					// PDFGenerate formatters.
					pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(item.ReadAttribute("Qfjs", null)), 1, 1);
					pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(item.ReadAttribute("Fl", null)), 1, 1);
					pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(item.ReadAttribute("Je", null)), 1, 1);
					total += item.ReadAttribute("Je", null).ToSafeDecimal();
				}
			}
			pdfGenerate.AddToCell2("合计", 1, 5);
			// Math.Round without a mode rounds half to even, so a total of 2.345 shows as 2.34.
			pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(total, 2).ToString()), 1, 1);
			pdfGenerate.AddInSection(pdfPTable, section);
			pdfGenerate.NewSectionPage(section);
		}

		private static PdfPTable InitHeader(PDFGenerate pdf)
		{
			pdf.SetFont("宋体", 9f);
			float[] widths = new float[]
			{
				1f,
				5f,
				5f,
				2f,
				2f,
				2f
			};
			PdfPTable pdfPTable = pdf.CreatePDFTable(6, widths);
			// HeaderRows = 1 makes iTextSharp repeat the label row at the top of every page the
			// table spans.
			pdfPTable.HeaderRows = 1;
			pdf.AddToCell2("序号");
			pdf.AddToCell2("项目名称");
			pdf.AddToCell2("计算基础");
			pdf.AddToCell2("计算基数");
			pdf.AddToCell2("费率(％)");
			pdf.AddToCell2("金额（元）");
			return pdfPTable;
		}
	}
}
