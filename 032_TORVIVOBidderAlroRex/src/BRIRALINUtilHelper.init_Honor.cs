/*
 * Turns the "data" entries found in value into a collection of QYK荣誉表彰 records, with an empty
 * string for any field that is absent. Each record gets an id hashed from its date and URL, and
 * its attachment is filled from that URL before the record is added.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using Microsoft.CSharp.RuntimeBinder;
using System;

namespace TORVIVO.Bidder.AlroRex
{
    public partial class BRIRALINUtilHelper
    {
		private G7BRIRALINCollection<QYK荣誉表彰> init_Honor(string value)
		{
			G7BRIRALINCollection<QYK荣誉表彰> g7BRIRALINCollection = new G7BRIRALINCollection<QYK荣誉表彰>();
			dynamic data = this.GetdataFromInfos(value, "data");
			// When no data is found, the empty collection is returned.
			if (data != null)
			{
				try
				{
					foreach (dynamic d in data)
					{
						QYK荣誉表彰 qYK荣誉表彰 = new QYK荣誉表彰
						{
							获奖主体名称 = ((d["awardsubject"] != null) ? d["awardsubject"].ToString() : ""),
							奖项名称 = ((d["awardname"] != null) ? d["awardname"].ToString() : ""),
							颁奖单位 = ((d["issuedepartment"] != null) ? d["issuedepartment"].ToString() : ""),
							获奖时间 = ((d["awarddate"] != null) ? d["awarddate"].ToString() : ""),
							是否选中 = new g7bool(false) { Edit=new g7bool(true) },
							原始数据 = ((d["subjectmata"] != null) ? d["subjectmata"].ToString() : ""),
							获取地址 = ((d["attachedurl"] != null) ? d["attachedurl"].ToString() : ""),
						};
						// Entries with the same date and URL get the same id.
						qYK荣誉表彰.唯一标识 = MD5Helper.CreateMD5Hash(qYK荣誉表彰.获奖时间 + qYK荣誉表彰.获取地址);
						this.SetFJInfoByUrl(qYK荣誉表彰.附件, qYK荣誉表彰.获取地址, "附件");
						g7BRIRALINCollection.Add(qYK荣誉表彰);
					}
				}
				catch (Exception ex)
				{
					ServiceManager.LogError("解析企业业绩EnterprisePerformances失败：", ex);
					// Rethrowing means one bad entry fails the whole parse instead of being
					// skipped.
					throw ex;
				}
			}
			return g7BRIRALINCollection;
		}
	}
}
