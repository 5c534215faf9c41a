/*
 * Builds the composite unit-price analysis table: one 12-column block for each bill item under
 * Dwgcxx/Qdxm, whether the item sits there directly or one level down inside a QdBt group. Execute
 * walks the items and passes each one to WriteItem, which writes the item header, the quota rows,
 * the subtotal, labor-rate and unit-price rows, and then the material breakdown, in that order.
 * The quota rows and the subtotal row share four static running totals. The price rows read the
 * static RCJNode and unitPrice fields, which Execute and WriteItem set before those rows are
 * written.
 */
using System;
using System.Data;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
	public class AH_tGCLQD_Writer : IReportWriter_AH
	{
		/// <summary>
		/// This field and the next three hold the unrounded sums of quantity × cost for the current
		/// item's quota rows. WriteItem zeroes them before each item, AddQuotaRow adds to them, and
		/// AddSubtotalRow prints them.
		/// </summary>
		private static decimal laborTotal;

		private static decimal materialTotal;

		private static decimal machineTotal;

		private static decimal overheadTotal;

		/// <summary>
		/// The writers here return different Execute_Order values: 3 for this table, 10 for the
		/// day-work table and 12 for the tax table.
		/// </summary>
		int IReportWriter_AH.Execute_Order => 3;

		public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
		{
			Section section = pdfGenerate.CreateSection("分部分项工程量清单综合单价分析表", 1, globalCache.chap);
			pdfGenerate.SetFont("宋体", 18f, 1);
			pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "分部分项工程量清单综合单价分析表"), section);
			pdfGenerate.SetFont("宋体", 9f);
			pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0, "工程名称：" + globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")\n\n"), section);
			float[] widths = new float[]
			{
				2f,
				4f,
				1.5f,
				2f,
				2f,
				2f,
				2f,
				2f,
				2f,
				2f,
				2f,
				2f
			};
			PdfPTable pdfPTable = pdfGenerate.CreatePDFTable(12, widths);
			// RCJNode must be set before any WriteItem call, because GetZHRG and FindRCJNode look
			// resources up in it; it stays null when the document has no Rcjhz.
			AH_tGCLQD_Writer.RCJNode = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Rcjhz");
			// count is shared by both branches, so a spacer cell goes before every item except the
			// very first one.
			int count = 0;
			foreach (XmlNode node in globalCache.doc_temp.SelectSingleNode("Dwgcxx/Qdxm").ChildNodes)
			{
				// A QdBt node is a group whose children are items. Only this one level is
				// expanded; any other child of Qdxm is written as an item itself.
				if (node.LocalName == "QdBt")
				{
					foreach (XmlNode child in node.ChildNodes)
					{
						count++;
						if (count > 1)
						{
							pdfGenerate.AddToCell2_NoBoard("\n", 1, 16);
						}
						AH_tGCLQD_Writer.WriteItem(child, pdfGenerate, globalCache);
					}
				}
				else
				{
					count++;
					if (count > 1)
					{
						pdfGenerate.AddToCell2_NoBoard("\n", 1, 16);
					}
					AH_tGCLQD_Writer.WriteItem(node, pdfGenerate, globalCache);
				}
			}
			pdfGenerate.AddInSection(pdfPTable, section);
			pdfGenerate.NewSectionPage(section);
		}

		private static void AddItemHeader(XmlElement item, PDFGenerate pdf)
		{
			pdf.SetFont("宋体", 9f);
			pdf.AddToCell2("项目编码", 1, 2);
			pdf.AddToCell2(item.GetAttribute("Qdbm"), 1, 2);
			pdf.AddToCell2("项目名称", 1, 2);
			pdf.AddToCell2(item.GetAttribute("Mc"), 1, 2);
			pdf.AddToCell2("计量单位", 1, 1);
			pdf.AddToCell2(item.GetAttribute("Dw"), 1, 1);
			pdf.AddToCell2("工程量", 1, 1);
			pdf.AddToCell2(item.GetAttribute("Sl"), 1, 1);
		}

		/// <summary>
		/// The first four labels span two rows, and 单价 and 合价 each span four columns. The eight
		/// cost labels that follow therefore fill the second row beneath them (4 + 4 + 4 = 12
		/// columns).
		/// </summary>
		private static void AddDetailHeader(PDFGenerate pdf)
		{
			pdf.AddToCell2("定额编码", 2, 1);
			pdf.AddToCell2("定额项目名称", 2, 1);
			pdf.AddToCell2("定额单位", 2, 1);
			pdf.AddToCell2("数量", 2, 1);
			pdf.AddToCell2("单价", 1, 4);
			pdf.AddToCell2("合价", 1, 4);
			pdf.AddToCell2("人工费");
			pdf.AddToCell2("材料费");
			pdf.AddToCell2("机械费");
			pdf.AddToCell2("综合费");
			pdf.AddToCell2("人工费");
			pdf.AddToCell2("材料费");
			pdf.AddToCell2("机械费");
			pdf.AddToCell2("综合费");
		}

		/// <summary>
		/// Writes one quota row scaled to one unit of the bill item. qdsl is the item's Sl, and
		/// when it is zero the quota quantity is used unscaled. Example: quota Sl 12.5 and item Sl
		/// 5 give 2.5, so an Rgf of 40 shows 40.00 under 单价 and 100.00 under 合价.
		/// </summary>
		private static void AddQuotaRow(decimal qdsl, XmlElement quota, PDFGenerate pdf)
		{
			pdf.AddToCell2(quota.GetAttribute("Debm"));
			pdf.AddToCell2_Left(quota.GetAttribute("Mc"), 1, 1);
			pdf.AddToCell2(quota.GetAttribute("Dw"));
			// An empty attribute counts as 0; any non-numeric text makes Convert.ToDecimal throw.
			decimal quantity = Convert.ToDecimal((quota.GetAttribute("Sl") == "") ? "0" : quota.GetAttribute("Sl"));
			if (qdsl != decimal.Zero)
			{
				quantity = Math.Round(quantity / qdsl, 4, MidpointRounding.AwayFromZero);
			}
			pdf.AddToCell2_Right(quantity.ToSafeString(""), 1, 1);
			decimal labor = default(decimal);
			decimal material = default(decimal);
			decimal machine = default(decimal);
			decimal overhead = default(decimal);
			labor = Convert.ToDecimal((quota.GetAttribute("Rgf") == "") ? "0" : quota.GetAttribute("Rgf"));
			material = Convert.ToDecimal((quota.GetAttribute("Clf") == "") ? "0" : quota.GetAttribute("Clf"));
			machine = Convert.ToDecimal((quota.GetAttribute("Jxf") == "") ? "0" : quota.GetAttribute("Jxf"));
			overhead = Convert.ToDecimal((quota.GetAttribute("Zhf") == "") ? "0" : quota.GetAttribute("Zhf"));
			pdf.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(labor, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
			pdf.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(material, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
			pdf.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(machine, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
			pdf.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(overhead, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
			pdf.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(quantity * labor, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
			pdf.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(quantity * material, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
			pdf.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(quantity * machine, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
			pdf.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(quantity * overhead, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
			// The totals take the unrounded products. For example, three products of 0.334 each
			// show as 0.33, but their total of 1.002 shows as 1.00, not 0.99.
			AH_tGCLQD_Writer.laborTotal += quantity * labor;
			AH_tGCLQD_Writer.materialTotal += quantity * material;
			AH_tGCLQD_Writer.machineTotal += quantity * machine;
			AH_tGCLQD_Writer.overheadTotal += quantity * overhead;
		}

		/// <summary>
		/// Labels span 2 and 6 columns, so the four totals, rounded away from zero to two places,
		/// land under the 合价 columns.
		/// </summary>
		private static void AddSubtotalRow(PDFGenerate pdf)
		{
			pdf.AddToCell2("人工单价", 1, 2);
			pdf.AddToCell2("小计", 1, 6);
			pdf.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(AH_tGCLQD_Writer.laborTotal, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
			pdf.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(AH_tGCLQD_Writer.materialTotal, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
			pdf.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(AH_tGCLQD_Writer.machineTotal, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
			pdf.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(AH_tGCLQD_Writer.overheadTotal, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
		}

		/// <summary>
		/// Returns the labor rate per work day. For each resource under the item's Qdxrcjhl, in
		/// order, it scans Rcjhz for an entry with the same RcjId, Rcjlb "1" and unit 工日, and
		/// returns that entry's Xxj. The first match wins; with no match, no Qdxrcjhl or no Rcjhz,
		/// the result is 0.
		/// </summary>
		private static decimal GetZHRG(XmlElement item)
		{
			decimal result = default(decimal);
			XmlNode materials = item.SelectSingleNode("Qdxrcjhl");
			if (materials != null && AH_tGCLQD_Writer.RCJNode != null)
			{
				foreach (XmlNode entry in materials.ChildNodes)
				{
					string rcjID = entry.ReadAttribute("RcjId", null).ToString();
					foreach (XmlNode rcj in AH_tGCLQD_Writer.RCJNode.ChildNodes)
					{
						if (rcj.ReadAttribute("RcjId", null) == rcjID && rcj.ReadAttribute("Rcjlb", null) == "1" && rcj.ReadAttribute("Dw", null) == "工日")
						{
							result = rcj.ReadAttribute("Xxj", null).ToSafeDecimal();
							return result;
						}
					}
				}
				return result;
			}
			return result;
		}

		/// <summary>
		/// Linear search returning the first Rcjhz entry with this RcjId, or null.
		/// </summary>
		private static XmlNode FindRCJNode(string rcjID)
		{
			if (AH_tGCLQD_Writer.RCJNode == null)
			{
				return null;
			}
			foreach (XmlNode rcj in AH_tGCLQD_Writer.RCJNode.ChildNodes)
			{
				if (rcj.ReadAttribute("RcjId", null) == rcjID)
				{
					return rcj;
				}
			}
			return null;
		}

		/// <summary>
		/// The row spans 2 + 6 + 4 columns. The item's Zcf is printed as raw text, without parsing
		/// or rounding.
		/// </summary>
		private static void AddLaborPriceRow(XmlElement item, PDFGenerate pdf)
		{
			pdf.AddToCell2("(" + AH_tGCLQD_Writer.GetZHRG(item).ToString() + ")元/工日", 1, 2);
			pdf.AddToCell2("未计价材料费", 1, 6);
			pdf.AddToCell2_Right(item.GetAttribute("Zcf"), 1, 4);
		}

		/// <summary>
		/// WriteItem must set unitPrice for the current item before this row is written.
		/// </summary>
		private static void AddUnitPriceRow(PDFGenerate pdf)
		{
			pdf.AddToCell2("清单项目综合单价", 1, 8);
			pdf.AddToCell2_Right(PDFGenerate.ConvertJE(AH_tGCLQD_Writer.unitPrice), 1, 4);
		}

		/// <summary>
		/// Writes the material breakdown: a vertical label, a header row, one row per main
		/// material, then the other-material and subtotal rows. Main materials whose Zgjbz is
		/// "false" fill the 单价/合价 columns and add their Rcjhj to pricedTotal. All other main
		/// materials fill the 暂估 columns and add to estimatedTotal.
		/// </summary>
		private static void AddMaterialDetail(XmlNode itemNode, PDFGenerate pdf, GlobalCache cache)
		{
			try
			{
				// The vertical label spans the header row, one row per Zyclbz='true' entry and the
				// two closing rows. Hence the count plus 3, or just 3 when there is no Qdxrcjhl.
				int rowCount = 3;
				if (itemNode.SelectSingleNode("Qdxrcjhl") != null)
				{
					DataSet dataSet = PDFCommon.ConvertXMLToDataSet(itemNode.SelectSingleNode("Qdxrcjhl").OuterXml);
					if (dataSet.Tables.Count != 0)
					{
						rowCount = dataSet.Tables[0].DefaultView.Table.Select("Zyclbz='true'").Length + 3;
					}
				}
				pdf.AddToCell2("材\n料\n费\n明\n细\n", rowCount, 1);
				pdf.AddToCell2("主要材料名称、规格、型号", 1, 5);
				pdf.AddToCell2("单位");
				pdf.AddToCell2("数量");
				pdf.AddToCell2("单价(元)");
				pdf.AddToCell2("合价(元)");
				pdf.AddToCell2("暂估单价(元)");
				pdf.AddToCell2("暂估合价(元)");
				XmlNodeList details = itemNode.SelectNodes("Qdxrcjhl/QdxrcjhlMx");
				decimal pricedTotal = default(decimal);
				decimal estimatedTotal = default(decimal);
				foreach (XmlNode detailNode in details)
				{
					XmlElement detail = (XmlElement)detailNode;
					if (detail.GetAttribute("Zyclbz").ToLower() == "true")
					{
						decimal amount = default(decimal);
						decimal price = default(decimal);
						string rcjId = detail.GetAttribute("RcjId");
						string content = detail.GetAttribute("Rcjhl");
						amount = Convert.ToDecimal((content == "") ? "0" : content);
						// A material with no matching Rcjhz entry writes no row and adds to
						// neither total.
						XmlNode rcj = AH_tGCLQD_Writer.FindRCJNode(rcjId);
						if (rcj != null)
						{
							pdf.AddToCell2_Left(rcj.ReadAttribute("Mc", null) + " " + rcj.ReadAttribute("Ggxh", null), 1, 5);
							pdf.AddToCell2(rcj.ReadAttribute("Dw", null));
							pdf.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(amount, 3, MidpointRounding.AwayFromZero).ToString()), 1, 1);
							// The totals use the stored Rcjhj, while the 合价 cell shows Dj × Rcjhl.
							decimal lineTotal = Convert.ToDecimal((detail.GetAttribute("Rcjhj").ToString() == "") ? "0" : detail.GetAttribute("Rcjhj").ToString());
							if (detail.GetAttribute("Zgjbz").ToLower() == "false")
							{
								price = Convert.ToDecimal((rcj.ReadAttribute("Dj", null) == "") ? "0" : rcj.ReadAttribute("Dj", null));
								pdf.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(price, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
								pricedTotal += lineTotal;
								pdf.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(price * amount, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
								pdf.AddToCell2_Right("", 1, 1);
								pdf.AddToCell2_Right("", 1, 1);
							}
							else
							{
								price = Convert.ToDecimal((rcj.ReadAttribute("Dj", null) == "") ? "0" : rcj.ReadAttribute("Dj", null));
								pdf.AddToCell2_Right("", 1, 1);
								pdf.AddToCell2_Right("", 1, 1);
								pdf.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(price, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
								estimatedTotal += lineTotal;
								pdf.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(price * amount, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
							}
						}
					}
				}
				XmlElement item = (XmlElement)itemNode;
				decimal estimated = default(decimal);
				decimal materialFee = default(decimal);
				decimal otherFee = default(decimal);
				decimal subtotal = default(decimal);
				decimal itemQuantity = default(decimal);
				decimal otherEstimated = default(decimal);
				materialFee = Convert.ToDecimal((item.GetAttribute("Clf") == "") ? "0" : item.GetAttribute("Clf"));
				// Zgj is made per-unit by dividing by the item's Sl, and is set to 0 when Sl is 0
				// so the division never runs on zero.
				estimated = Convert.ToDecimal((item.GetAttribute("Zgj") == "") ? "0" : item.GetAttribute("Zgj"));
				itemQuantity = Convert.ToDecimal((item.GetAttribute("Sl") == "") ? "0" : item.GetAttribute("Sl"));
				if (itemQuantity != decimal.Zero)
				{
					estimated /= itemQuantity;
				}
				else
				{
					estimated = default(decimal);
				}
				// Example: Clf 120, Zgj 100 and Sl 5 give estimated 20 and subtotal 100. With
				// pricedTotal 70 and estimatedTotal 15, the other-material row shows 30 and 5.
				subtotal = materialFee - estimated;
				otherFee = subtotal - pricedTotal;
				otherEstimated = estimated - estimatedTotal;
				// Each closing row spans 7 columns after the vertical label, with "--" under the
				// unit-price columns and the values under 合价 and 暂估合价.
				pdf.AddToCell2("其他材料费", 1, 7);
				pdf.AddToCell2("--");
				pdf.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(otherFee, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
				pdf.AddToCell2("--");
				pdf.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(otherEstimated, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
				pdf.AddToCell2("材料费小计", 1, 7);
				pdf.AddToCell2("--");
				pdf.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(subtotal, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
				pdf.AddToCell2("--");
				pdf.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(estimated, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// The call order matters: the subtotal needs the totals from the quota rows, and the price
		/// rows need unitPrice and RCJNode. Every quota row is scaled by this item's Sl.
		/// </summary>
		private static bool WriteItem(XmlNode itemNode, PDFGenerate pdf, GlobalCache cache)
		{
			AH_tGCLQD_Writer.laborTotal = default(decimal);
			AH_tGCLQD_Writer.materialTotal = default(decimal);
			AH_tGCLQD_Writer.machineTotal = default(decimal);
			AH_tGCLQD_Writer.overheadTotal = default(decimal);
			XmlElement item = (XmlElement)itemNode;
			AH_tGCLQD_Writer.AddItemHeader(item, pdf);
			AH_tGCLQD_Writer.unitPrice = item.GetAttribute("Zhdj");
			pdf.AddToCell2("清单综合单价组成明细", 1, 12);
			AH_tGCLQD_Writer.AddDetailHeader(pdf);
			XmlNode quotas = itemNode.SelectSingleNode("Qdxdezj");
			if (quotas != null)
			{
				foreach (XmlNode quotaNode in quotas.ChildNodes)
				{
					XmlElement quota = (XmlElement)quotaNode;
					AH_tGCLQD_Writer.AddQuotaRow(itemNode.ReadAttribute("Sl", null).ToSafeDecimal(), quota, pdf);
				}
			}
			AH_tGCLQD_Writer.AddSubtotalRow(pdf);
			AH_tGCLQD_Writer.AddLaborPriceRow(item, pdf);
			AH_tGCLQD_Writer.AddUnitPriceRow(pdf);
			AH_tGCLQD_Writer.AddMaterialDetail(itemNode, pdf, cache);
			return true;
		}

		private static XmlNode RCJNode = null;

		private static string unitPrice = string.Empty;
	}
}
