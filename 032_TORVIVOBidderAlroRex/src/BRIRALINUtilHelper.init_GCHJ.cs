/*
 * Turns the award entries in a data string into project-award records on a company object. The
 * method reads the data/awards collection, maps each item's fields (a missing field becomes an
 * empty string), derives an identifier, attaches files from the item's URL and appends the record
 * to the company. Failures are logged, then passed on.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Net.Security;
using System.Windows;

namespace TORVIVO.Bidder.AlroRex
{
    public partial class BRIRALINUtilHelper
    {
        private void init_GCHJ(QYK企业 qyInfo, string value)
        {
            try
            {
                dynamic awards = this.GetdataFromInfos(value, "data", "awards");
                // When no awards collection is found, nothing is added and no error is raised.
                if (!(awards == null))
                {
                    foreach (var dataItme in awards)
                    {
                        // The award level goes through GetTypeValueByKey under the 奖项级别 category,
                        // and each record starts unselected but editable.
                        QYK企业工程获奖 工程获奖 = new QYK企业工程获奖
                        {
                            项目名称 = dataItme["sectionname"] == null ? "" : dataItme["sectionname"].ToString(),
                            标段名称 = dataItme["sectionname"] == null ? "" : dataItme["sectionname"].ToString(),
                            奖项名称 = dataItme["awardname"] == null ? "" : dataItme["awardname"].ToString(),
                            颁奖单位 = dataItme["awardingunit"] == null ? "" : dataItme["awardingunit"].ToString(),
                            奖项级别 = this.GetTypeValueByKey("奖项级别", dataItme["awardlevel"] == null ? "" : dataItme["awardlevel"].ToString()),
                            获奖日期 = dataItme["awarddate"] == null ? "" : dataItme["awarddate"].ToString(),
                            项目经理 = dataItme["manager"] == null ? "" : dataItme["manager"].ToString(),
                            项目经理身份证号 = dataItme["manageridcard"] == null ? "" : dataItme["manageridcard"].ToString(),
                            获取地址 = dataItme["attachedurl"] == null ? "" : dataItme["attachedurl"].ToString(),
                            是否选中 = new g7bool(false) { Edit = true },
                            原始数据 = dataItme["subjectmata"] == null ? "" : dataItme["subjectmata"].ToString(),
                        };
                        // The identifier is the MD5 of award name followed by URL, so items
                        // matching in both get equal identifiers.
                        工程获奖.唯一标识 = MD5Helper.CreateMD5Hash(工程获奖.奖项名称 + 工程获奖.获取地址);
                        SetFJInfoByUrl(工程获奖.附件, 工程获奖.获取地址, "附件");

                        qyInfo.工程获奖.Add(工程获奖);
                    }
                }
            }
            catch (Exception ex)
            {

                ServiceManager.LogError("解析获奖awards失败：", ex);
                // Records added before the failing item stay in qyInfo.工程获奖.
                throw ex;
            }
        }
    }
}
