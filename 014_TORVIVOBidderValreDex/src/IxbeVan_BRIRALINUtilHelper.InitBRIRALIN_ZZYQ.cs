/*
 * Converts JSON strings, each holding a "data" array of qualification certificate records, into
 * QYK企业经营资质 objects and appends them to zzInfos. Records must carry certificate state "1" and,
 * when present, data state "1". zzType picks the category text and which GetTypeValueByKey tables
 * translate the name and level codes. Name, level and item text are then reconciled, the remaining
 * fields are copied, and attachments are built. An exception ends all remaining processing and is
 * logged, while records added before it stay in zzInfos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Web;
using TORVIVO.Framework;
using TORVIVO.CompanyPkg;
using TORVIVO.Bidder.VeltaBex;

namespace TORVIVO.Bidder.ValreDex
{
	public partial class IxbeVan_BRIRALINUtilHelper
	{
		private void InitBRIRALIN_ZZYQ(G7BRIRALINCollection<QYK企业经营资质> zzInfos, List<string> YJYQInfos, int zzType = 0)
		{
			// A null or empty input list returns at once and leaves zzInfos unchanged.
			if (YJYQInfos == null || YJYQInfos.Count() == 0)
				return;

			try
			{
				foreach (var item in YJYQInfos)
				{
					dynamic Respuestajson = JsonHelper.DeserializeObject<object>(item);
					foreach (var rsItem in Respuestajson["data"])
					{
						if (Convert.ToString(rsItem["QUAL_CERT_STATE"].ToString()) != "1")
							continue;
						// DATA_STATE is optional: a record without it passes, but one that has it
						// must be "1".
						if (rsItem["DATA_STATE"] != null && rsItem["DATA_STATE"].ToString() != "1")
							continue;
						QYK企业经营资质 sZZInfo = new QYK企业经营资质();
						string sName = null == rsItem["QUAL_NAME"] ? string.Empty : rsItem["QUAL_NAME"].ToString();
						string sLevel = null == rsItem["QUAL_LEVEL"] ? string.Empty : rsItem["QUAL_LEVEL"].ToString();
						string sxxName = string.Empty;
						switch (zzType)
						{
							// The raw QUAL_LEVEL is dropped here. When QUAL_TYPE_LEVEL is present,
							// the combined type and level text replaces the name. Otherwise sName
							// keeps the raw QUAL_NAME and the level stays empty.
							case 0:
								sZZInfo.资质类别 = "房建水利类资质";
								sLevel = string.Empty;
								sxxName = string.Empty;

								if(rsItem["QUAL_TYPE_LEVEL"] != null)
								{
									// QUAL_TYPE_LEVEL is itself a JSON string holding an array of
									// type and level pairs, so it is parsed a second time.
									dynamic Respuestajsontwo = JsonHelper.DeserializeObject<object>(rsItem["QUAL_TYPE_LEVEL"].ToString());
									foreach (var rsItemtwo in Respuestajsontwo)
									{
										string sQuaLevelName = "";
										string sQuaName = "";
										if(rsItemtwo["QUAL_LEVEL"] != null)
										{
											sQuaLevelName = GetTypeValueByKey("资质等级", rsItemtwo["QUAL_LEVEL"].ToString());
										}

										if(rsItemtwo["QUAL_TYPE"] != null)
										{
											sQuaName = GetGALMEVANTypeValueByKey(null == rsItemtwo["QUAL_TYPE"] ? "" : rsItemtwo["QUAL_TYPE"].ToString());
										}

										// Each pair becomes "type·level", and pairs are joined
										// with a full-width comma. For example, if the lookups
										// give X and Y for the first pair and Z and W for the
										// second, the result is "X·Y，Z·W". A missing key
										// contributes an empty side.
										sxxName += ((sxxName == "") ? sQuaName + "·" + sQuaLevelName : "，" + sQuaName + "·" + sQuaLevelName);
									}
									sName = sxxName;
								}
								break;
							case 1:
								sZZInfo.资质类别 = "交通施工资质";
								sName = GetTypeValueByKey("交通施工资质名称", sName);
								sLevel = GetTypeValueByKey("交通施工资质等级", sLevel);
								break;
							case 2:
								sZZInfo.资质类别 = "交通监理资质";
								sLevel = GetTypeValueByKey("交通监理资质等级", sLevel);
								break;
							case 3:
								sZZInfo.资质类别 = "交通勘察设计资质";
								if (rsItem["QUAL_TYPE"] != null)
								{
									sZZInfo.勘察设计资质类别 = GetTypeValueByKey("勘察设计资质类别", rsItem["QUAL_TYPE"].ToString());
								}
								break;
							case 4:
								sZZInfo.资质类别 = "交通试验检测资质";
								sLevel = GetTypeValueByKey("交通试验检测资质等级", sLevel);
								break;
							case 5:
								sZZInfo.资质类别 = "交通材料采购资质";
								break;
							case 6:
								sZZInfo.资质类别 = "交通工程审计资质";
								break;
							case 7:
								sZZInfo.资质类别 = "交通公路养护资质";
								sName = GetTypeValueByKey("交通公路养护资质名称", sName);
								sLevel = GetTypeValueByKey("交通公路养护资质等级", sLevel);
								break;
							case 8:
								sZZInfo.资质类别 = "交通其他咨询服务资质";
								break;
							default:
								break;
						}

						// When the name is empty, the level fills both the name and the level.
						// When only the level is empty, the name is used. Otherwise, name "N" and
						// level "L" give item text "N·L". sxxName is only defaulted if case 0 did
						// not already build it.
						if(string.IsNullOrEmpty(sName))
						{
							sZZInfo.资质证书名称 = sLevel;
							sZZInfo.资质证书等级 = sLevel;
							if(sxxName == "")
							{
								sxxName = sLevel;
							}
							sZZInfo.资质项信息 = sxxName;
						}
						else if(string.IsNullOrEmpty(sLevel))
						{
							sZZInfo.资质证书名称 = sName;
							sZZInfo.资质证书等级 = sLevel;
							if(sxxName == "")
							{
								sxxName = sName;
							}
							sZZInfo.资质项信息 = sxxName;
						}
						else
						{
							sZZInfo.资质证书名称 = sName;
							sZZInfo.资质证书等级 = sLevel;
							if(sxxName == "")
							{
								sxxName = sName + "·" + sLevel;
							}
							sZZInfo.资质项信息 = sxxName;
						}

						sZZInfo.唯一标识 = null == rsItem["PID"] ? string.Empty : rsItem["PID"].ToString();
						sZZInfo.资质证书状态 = null == rsItem["QUAL_CERT_STATE"] ? string.Empty : rsItem["QUAL_CERT_STATE"].ToString();
						sZZInfo.资质证书编号 = null == rsItem["QUAL_CERT_NO"] ? string.Empty : rsItem["QUAL_CERT_NO"].ToString();
						// Both dates pass through FormatDateTime, and a missing date is passed as
						// an empty string.
						sZZInfo.资质证书颁发日期 = FormatDateTime(null == rsItem["QUAL_CERTISSUE_DATE"] ? string.Empty : rsItem["QUAL_CERTISSUE_DATE"].ToString());
						sZZInfo.资质证书失效日期 = FormatDateTime(null == rsItem["QUAL_CERT_END_DATE"] ? string.Empty : rsItem["QUAL_CERT_END_DATE"].ToString());
						sZZInfo.资质证书发证机关 = null == rsItem["QUAL_CERT_UNIT"] ? string.Empty : rsItem["QUAL_CERT_UNIT"].ToString();
						sZZInfo.备注 = null == rsItem["REMARKS"] ? string.Empty : rsItem["REMARKS"].ToString();
						sZZInfo.数据状态 = null == rsItem["DATA_STATE"] ? string.Empty : rsItem["DATA_STATE"].ToString();
						sZZInfo.数据上传时间戳 = null == rsItem["DATA_TIMESTAMP"] ? string.Empty : rsItem["DATA_TIMESTAMP"].ToString();
						var cerFile = null == rsItem["QUAL_CERT_FILE"] ? string.Empty : rsItem["QUAL_CERT_FILE"];
						if (cerFile != null)
						{
							QYK附件 item1 = null;

							foreach (var rsItem1 in cerFile)
							{
								item1 = new QYK附件();
								// The attachment type code is translated through the "附件类型" table.
								// The URL, format and PID are copied as they are.
								item1.材料名称 = GetTypeValueByKey("附件类型", null == rsItem1["ATTACHMENT_TYPE"] ? "" : rsItem1["ATTACHMENT_TYPE"].ToString());
								item1.获取地址 = rsItem1["URL"].ToString();
								item1.文件类型 = rsItem1["ATTACHMENT_FORMAT"].ToString();
								item1.唯一标识 = rsItem1["PID"].ToString();
								item1.是否选中 = new g7bool(false);
								// The selection flag starts unchecked and can only be edited when
								// the attachment has a URL.
								item1.是否选中.Edit = !String.IsNullOrEmpty(item1.获取地址);
								item1.文件ID = rsItem1["PID"].ToString();

								sZZInfo.附件列表.Add(item1);
							}
						}
						// The record-level address is the first attachment URL that is not empty.
						// It is null if no attachment has one, and it is left unset when there are
						// no attachments.
						if (sZZInfo.附件列表.Count > 0)
						{
							var item2 = sZZInfo.附件列表.FirstOrDefault(p => !String.IsNullOrEmpty(p.获取地址));
							sZZInfo.获取地址 = item2 != null ? item2.获取地址 : null;
						}
						// Every record that passes the state checks is added, even if its name and
						// level are both empty.
						zzInfos.Add(sZZInfo);
					}
				}
			}
			catch (Exception ex)
			{
				// The message is logged together with the exception. The method returns normally,
				// so callers cannot tell that some input was skipped.
				ServiceManager.LogError("企业经营资质实例化对象失败：" + ex.Message, ex);
			}
		}

	}
}
