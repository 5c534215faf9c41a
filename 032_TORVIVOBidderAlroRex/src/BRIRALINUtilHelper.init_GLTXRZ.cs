/*
 * Reads the management-system certification entries from the value under "data" then
 * "managementsystemcertification", builds one record per entry and appends it to the company's
 * 管理体系认证 list. Absent fields become empty strings, and any exception is logged before being
 * rethrown.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;

namespace TORVIVO.Bidder.AlroRex
{
	public partial class BRIRALINUtilHelper
	{
		private void init_GLTXRZ(QYK企业 qyInfo, string value)
		{
			try
			{
				var dynGlTxRz = GetdataFromInfos(value, "data", "managementsystemcertification");
				// A null result adds nothing and raises no error.
				if (dynGlTxRz != null)
				{
					foreach (var dy in dynGlTxRz)
					{
						QYK企业管理体系认证 qy企业管理理体系认证 = new QYK企业管理体系认证();
						qy企业管理理体系认证.证书名称 = dy["certificatename"] != null ? dy["certificatename"].ToString() : "";
						qy企业管理理体系认证.证书单位 = dy["companyname"] != null ? dy["companyname"].ToString() : "";
						qy企业管理理体系认证.证书编号 = dy["certificatenumber"] != null ? dy["certificatenumber"].ToString() : "";
						qy企业管理理体系认证.发证机关 = dy["issuingauthority"] != null ? dy["issuingauthority"].ToString() : "";
						qy企业管理理体系认证.有效期起至 = dy["periodvalidity"] != null ? dy["periodvalidity"].ToString() : "";
						qy企业管理理体系认证.范围 = dy["scope"] != null ? dy["scope"].ToString() : "";
						qy企业管理理体系认证.类别 = GetTypeValueByKey("管理体系认证类别", dy["classify"] != null ? dy["classify"].ToString() : "");
						qy企业管理理体系认证.获取地址 = dy["attachedurl"] != null ? dy["attachedurl"].ToString() : "";
						// Each record starts unselected but left editable.
						qy企业管理理体系认证.是否选中 = false;
						qy企业管理理体系认证.是否选中.Edit = true;
						qy企业管理理体系认证.原始数据 = dy["subjectmata"] != null ? dy["subjectmata"].ToString() : "";
						// Certificate number and URL are concatenated before hashing, so entries
						// sharing both values get the same identifier.
						qy企业管理理体系认证.唯一标识 = MD5Helper.CreateMD5Hash(qy企业管理理体系认证.证书编号 + qy企业管理理体系认证.获取地址);
						// Must follow the 获取地址 assignment, since the attachment is filled from
						// that URL.
						SetFJInfoByUrl(qy企业管理理体系认证.附件, qy企业管理理体系认证.获取地址, "附件");
						qyInfo.管理体系认证.Add(qy企业管理理体系认证);
					}
				}
			}
			catch (Exception ex)
			{
				ServiceManager.LogError("解析管理认证体系managementSystemCertification失败：", ex);
				throw ex;
			}

		}
	}
}
