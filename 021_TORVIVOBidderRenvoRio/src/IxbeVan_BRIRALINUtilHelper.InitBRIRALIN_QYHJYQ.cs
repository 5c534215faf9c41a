using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
namespace TORVIVO.Bidder.RenvoRio
{
public partial class IxbeVan_BRIRALINUtilHelper
{
/// <summary>
/// Builds award records from raw JSON pages, each holding a "data" array. Any exception stops
/// parsing and is only logged, so records added before the failure are still returned.
/// </summary>
private G7BRIRALINCollection<QYK企业信誉> InitBRIRALIN_QYHJYQ(List<string> YJYQInfos)
{
G7BRIRALINCollection<QYK企业信誉> collection = new G7BRIRALINCollection<QYK企业信誉>();
try
{
foreach (var info in YJYQInfos)
{
dynamic json = JsonHelper.DeserializeObject<dynamic>(info);
foreach (var item in json["data"])
{
// Only current records are kept: a missing state or "1". Any other value drops the record.
if (item["DATA_STATE"] == null ||item["DATA_STATE"].ToString() == "1")
{
QYK企业信誉 om = new QYK企业信誉();
om.唯一标识 = item["PID"] == null ? "" : item["PID"].ToString();
om.奖项分类 = item["REWARD_TYPE"] == null ? "" : item["REWARD_TYPE"].ToString();
om.证书名称 = item["REWARD_NAME"] == null ? "" : item["REWARD_NAME"].ToString();
om.奖项名称 = item["REWARD_NAME"] == null ? "" : item["REWARD_NAME"].ToString();
om.获奖时间 = item["REWARD_DATE"] == null ? "" : item["REWARD_DATE"].ToString();
om.项目名称 = item["PROJECT_NAME"] == null ? "" : item["PROJECT_NAME"].ToString();
om.项目负责人 = item["PROJECT_HEAD_NAME"] == null ? "" : item["PROJECT_HEAD_NAME"].ToString();
om.项目负责人身份证号码 = item["PM_ID_CARD"] == null ? "" : item["PM_ID_CARD"].ToString();
om.奖项颁发机构 = item["REWARD_UNIT"] == null ? "" : item["REWARD_UNIT"].ToString();
om.备注 = item["REMARKS"] == null ? "" : item["REMARKS"].ToString();
om.数据状态 = item["DATA_STATE"] == null ? "" : item["DATA_STATE"].ToString();
om.数据上传时间戳 = item["DATA_TIMESTAMP"] == null ? "" : item["DATA_TIMESTAMP"].ToString();
if (item["REWARD_FILE"] != null)
{
foreach (var attachmentObj in item["REWARD_FILE"])
{
QYK附件 attachment = new QYK附件();
attachment.材料名称 = GetTypeValueByKey("附件类型", attachmentObj["ATTACHMENT_TYPE"] == null ? "" : attachmentObj["ATTACHMENT_TYPE"].ToString());
// Unlike the type lookup above, these fields have no null guard, so an attachment missing URL,
// format or PID aborts the remaining parse.
attachment.获取地址 = attachmentObj["URL"].ToString();
attachment.文件类型 = attachmentObj["ATTACHMENT_FORMAT"].ToString();
attachment.唯一标识 = attachmentObj["PID"].ToString();
attachment.是否选中.Edit = !string.IsNullOrEmpty(attachment.获取地址);
attachment.文件ID = attachmentObj["PID"].ToString();
om.附件.Add(attachment);
}
}
// The record's material name and address come from the first attachment only.
if (om.附件.Count > 0)
{
om.材料名称 = om.附件[0].材料名称;
om.获取地址 = om.附件[0].获取地址;
}
collection.Add(om);
}
}
}
}
catch(Exception err)
{
ServiceManager.LogError("企业获奖实例化对象失败：" + err.Message, err);
}
return collection;
}
}
}
