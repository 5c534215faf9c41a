/*
 * Rebuilds an enterprise's combined certificate list from its qualification, performance, finance,
 * credit, project, chief-engineer and other-material records. Every record with a non-empty source
 * address becomes one certificate entry carrying the enterprise ID, that address, a name derived
 * from the record, its attachments and the fixed remark "省库". The passed object is changed in
 * place.
 */
using TORVIVO.CompanyPkg;

namespace TORVIVO.Bidder.ValreDex
{
	public partial class IxbeVan_BRIRALINUtilHelper
	{
		private void AddInfo(QYK企业 企业信息)
		{
			// Clearing first means repeated calls rebuild the list rather than append duplicates,
			// but any entries added elsewhere are discarded.
			企业信息.各类证书列表.Clear();
			foreach (QYK企业经营资质 briralinQyjyzz in 企业信息.企业经营资质)
			{
				// Records with a null or empty source address produce no certificate.
				if (string.IsNullOrEmpty(briralinQyjyzz.获取地址))
					continue;
				QYK各类证书 itemCL1 = new QYK各类证书();
				itemCL1.企业ID = 企业信息.企业ID;
				itemCL1.获取地址 = briralinQyjyzz.获取地址;
				itemCL1.证书名称 = "企业经营资质_" + briralinQyjyzz.资质证书名称;
				itemCL1.附件 = briralinQyjyzz.附件列表;
				itemCL1.备注 = "省库";
				企业信息.各类证书列表.Add(itemCL1);
			}

			foreach (QYK企业资质 briralinQyzz in 企业信息.企业资质)
			{
				if (string.IsNullOrEmpty(briralinQyzz.获取地址))
					continue;
				QYK各类证书 item证书1 = new QYK各类证书();
				item证书1.企业ID = 企业信息.企业ID;
				item证书1.获取地址 = briralinQyzz.获取地址;
				item证书1.证书名称 = "企业资质_" + briralinQyzz.材料名称;
				// This record has no attachment collection, so the qualification record itself
				// becomes the single attachment.
				item证书1.附件 = new G7BRIRALINCollection<QYK附件>();
				item证书1.附件.Add(briralinQyzz);
				item证书1.备注 = "省库";
				企业信息.各类证书列表.Add(item证书1);
			}

			//企业业绩
			foreach (QYK企业业绩 briralinQyyj in 企业信息.企业业绩)
			{
				if (string.IsNullOrEmpty(briralinQyyj.获取地址))
					continue;
				QYK各类证书 itemCL1 = new QYK各类证书();
				itemCL1.企业ID = 企业信息.企业ID;
				itemCL1.获取地址 = briralinQyyj.获取地址;
				itemCL1.证书名称 = "企业业绩_" + briralinQyyj.项目名称;
				itemCL1.附件 = briralinQyyj.附件;
				itemCL1.备注 = "省库";
				企业信息.各类证书列表.Add(itemCL1);
			}

			//企业财务状况
			foreach (QYK企业财务状况 item in 企业信息.财务状况)
			{
				if (string.IsNullOrEmpty(item.获取地址))
					continue;
				QYK各类证书 itemCL1 = new QYK各类证书();
				itemCL1.企业ID = 企业信息.企业ID;
				itemCL1.获取地址 = item.获取地址;
				// If 年检时间 is null, string concatenation yields just the prefix "企业财务状况_".
				itemCL1.证书名称 = "企业财务状况_" + item.年检时间;
				itemCL1.附件 = item.附件;
				itemCL1.备注 = "省库";
				企业信息.各类证书列表.Add(itemCL1);
			}

			//企业信誉
			foreach (QYK企业信誉 briralinQyxy in 企业信息.企业信誉)
			{
				if (string.IsNullOrEmpty(briralinQyxy.获取地址))
					continue;
				QYK各类证书 itemCL1 = new QYK各类证书();
				itemCL1.企业ID = 企业信息.企业ID;
				itemCL1.获取地址 = briralinQyxy.获取地址;
				itemCL1.证书名称 = "企业信誉_" + briralinQyxy.证书名称;
				itemCL1.附件 = briralinQyxy.附件;
				itemCL1.备注 = "省库";
				企业信息.各类证书列表.Add(itemCL1);
			}

			//正在施工项目和新承接项目情况
			foreach (QYK正在施工项目和新承接项目情况 briralin064 in 企业信息.正在施工项目和新承接项目情况)
			{
				if (string.IsNullOrEmpty(briralin064.获取地址))
					continue;
				QYK各类证书 itemCL1 = new QYK各类证书();
				itemCL1.企业ID = 企业信息.企业ID;
				itemCL1.获取地址 = briralin064.获取地址;
				itemCL1.证书名称 = "正在施工项目和新承接项目情况_" + briralin064.项目名称;
				itemCL1.附件 = briralin064.附件;
				itemCL1.备注 = "省库";
				企业信息.各类证书列表.Add(itemCL1);
			}

			//项目人员-项目总工
			foreach (QYK人员 briralinRy in 企业信息.项目总工列表)
			{
				if (string.IsNullOrEmpty(briralinRy.获取地址))
					continue;
				QYK各类证书 itemCL1 = new QYK各类证书();
				itemCL1.企业ID = 企业信息.企业ID;
				itemCL1.获取地址 = briralinRy.获取地址;
				// Unlike the earlier loops, the name is the person's name alone, with no category
				// prefix.
				itemCL1.证书名称 = briralinRy.姓名;
				itemCL1.附件 = briralinRy.基本证件;
				itemCL1.备注 = "省库";
				企业信息.各类证书列表.Add(itemCL1);
			}

			//其他
			foreach (QYK其他投标用证明材料 briralinQt in 企业信息.其他投标用证明材料)
			{
				if (string.IsNullOrEmpty(briralinQt.获取地址))
					continue;
				QYK各类证书 itemCL1 = new QYK各类证书();
				itemCL1.企业ID = 企业信息.企业ID;
				itemCL1.获取地址 = briralinQt.获取地址;
				// The remark and material name are joined directly, with no separator, so an empty
				// remark leaves only the material name.
				itemCL1.证书名称 = briralinQt.备注 + briralinQt.材料名称;
				itemCL1.附件 = briralinQt.附件;
				itemCL1.备注 = "省库";
				企业信息.各类证书列表.Add(itemCL1);
			}
		}
	}
}
