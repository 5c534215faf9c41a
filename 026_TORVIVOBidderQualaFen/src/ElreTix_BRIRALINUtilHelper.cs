/*
 * Turns an XML export of one company's records into a QYK企业 object, and merges selection state
 * between two such objects, building a signed image-view link for each attached file.
 * InitQYKQYInfo is the entry point. It reads the A0 Main for the basic fields and qualifications,
 * and stores the unit id and type from the DanWeiGuid text in instance properties. It then calls
 * builders for the A1, A5, A6, A7, A9 and A12 sections, which read those properties, so A0 has to
 * be parsed first. Every link goes through the nine-argument InitImgURL, which adds _SysDate and a
 * check code from GetValidateCode. MergeBRIRALINItem works on two objects already built and pairs
 * their items by 唯一标识.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using TORVIVO.Framework;
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;


namespace TORVIVO.Bidder.QualaFen
{
    /// <summary>
    /// Holds per-parse state in its properties: InitQYKQYInfo sets DanWeiGuid and Node_DanWeiType
    /// from the A0 section and every builder it calls then reads them, so parsing a second export
    /// on the same instance replaces the values the first one used.
    /// </summary>
    public class ElreTix_BRIRALINUtilHelper
    {
        #region
        /// <summary>
        /// Written as StampTime into every image link. Nothing in this class assigns it, so the
        /// caller sets it before InitQYKQYInfo, or the links carry an empty StampTime value.
        /// </summary>
        public string _SysDate { set; get; }
        /// <summary>
        /// Supplies SoftName and SN for the link query and its check code, and ImgViewer_ServerURL
        /// as the base of every link.
        /// </summary>
        public TORVIVO.ComnBidderV5.BRIRALINConfig _BRIRALINConfig { get; set; }

        /// <summary>
        /// Text before the ★ in the A0 DanWeiGuid node; copied into 企业ID of every built item and
        /// sent as DanWeiGuid in links made by the three-argument InitImgURL.
        /// </summary>
        public string DanWeiGuid { get; set; }

        /// <summary>
        /// Text after the ★ in the same node; sent as DanWeiType in links made by the
        /// three-argument InitImgURL.
        /// </summary>
        public string Node_DanWeiType { get; set; }
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="briralinConfig"></param>
        public ElreTix_BRIRALINUtilHelper(TORVIVO.ComnBidderV5.BRIRALINConfig briralinConfig)
        {
            // Only stores the config; nothing is read from it until a link or check code is built.
            _BRIRALINConfig = briralinConfig;
        }

        /// <summary>
        /// Scrambles an MD5 of "**" + OrgData + "00" + _BRIRALINConfig.SN + "##" and returns it as
        /// Base64. The hash text needs at least 4 characters, or Substring throws.
        /// </summary>
        public string GetValidateCode(string OrgData, string sn)
        {
            // Wraps the data as ** + data + 00 + configured SN + ##, for example data "A=1" with
            // SN "S" gives "**A=100S##".
            string Ciphertext = string.Format("**{0}00{1}##", OrgData, _BRIRALINConfig.SN);

            // Lower-casing fixes the letter case before the characters are moved, so the result
            // does not depend on the case MD5Helper returns.
            string tempString = MD5Helper.CreateMD5Hash(Ciphertext).ToLower();

            // The reordering moves the last two characters to the front and the first two to the
            // back, each pair reversed, and keeps the middle in place. For the 32-character text
            // 0123456789abcdef0123456789abcdef: str3 is 'f', str2 is 'e', str4 is positions 2 to
            // 29, str is '1' and str1 is '0', giving fe23456789abcdef0123456789abcd10.
            int ciphLong =  tempString.Length;
            string str3 = tempString[ciphLong - 1] + "";
            string str2 = tempString[ciphLong - 2] + "";


            string str4 = tempString.Substring(2, ciphLong - 4);

            string str1 = tempString[0] + "";
            string str = tempString[1] + "";
            string finalCiphertext = str3 + str2 + str4 + str + str1;

            // The rearranged text is turned into bytes with the platform default encoding and then
            // into Base64, so the value placed in the link can contain '+', '/' and '=' as Base64
            // output does.
            return Convert.ToBase64String(Encoding.Default.GetBytes(finalCiphertext));
        }

        /// <summary>
        /// Builds a full image-view link: a fixed query of eight name=value pairs, then a p value
        /// that GetValidateCode computes over that exact query text. GetURL and the three-argument
        /// InitImgURL both end here.
        /// </summary>
        public string InitImgURL(string baseUrl, string danWeiGuid, string clientGuid, string danWeiType, string type, string fileCode, string fileGuid, string stampTime, string sn)
        {
            // The pair order and names make up the text that p is computed over, so reordering or
            // renaming a pair changes p for the same values.
            string s1 = "SoftName=" + _BRIRALINConfig.SoftName;
            string s2 = "&DanWeiGuid=" + danWeiGuid;
            string s3 = "&ClientGuid=" + clientGuid;
            string s4 = "&DanWeiType=" + danWeiType;
            string s5 = "&Type=" + type;
            string s6 = "&FileCode=" + fileCode;
            string s7 = "&FileGuid=" + fileGuid;
            string s8 = "&StampTime=" + stampTime;
            string s = s1 + s2 + s3 + s4 + s5 + s6 + s7 + s8;
            // p covers the query only: baseUrl and the &p pair itself are not part of the hashed
            // text.
            string p = GetValidateCode(s, sn);
            string ps = "&p=" + p;
            s = s + ps;

            // baseUrl is joined with no separator, and the query starts with SoftName= and no
            // leading '?', so ImgViewer_ServerURL has to end exactly where the query begins, for
            // example with a '?'.
            return baseUrl + s;
        }

        private string changeString(string OrgData)
        {
            var Cipherarr = OrgData.ToArray();

            char[] target = new char[32];

            target[0] = Cipherarr[31];
            target[1] = Cipherarr[30];

            for (int ij = 2; ij < 30; ij++)
            {
                target[ij] = Cipherarr[ij - 2 + 2]; ;
            }

            target[30] = Cipherarr[1];
            target[31] = Cipherarr[0];
            return new string(target);
        }



        /// <summary>
        /// Pairs each entry of sourceBRIRALIN with the first entry of destBRIRALIN that has the same 唯一标识 and
        /// merges selection state list by list, then merges the attachment lists of matched pairs.
        /// Entries with no match in destBRIRALIN are skipped at the attachment step. destBRIRALIN is
        /// returned.
        /// </summary>
        public TORVIVO.CompanyPkg.QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {

            #region 合并企业资质             

            // 企业资质 gets the list-level merge only, with no per-item attachment step.
            sourceBRIRALIN.企业资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业资质);        

            #endregion

            #region 合并项目负责人人员资料
            sourceBRIRALIN.项目负责人.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目负责人);
            // Iterates the source list but finds matches in the destination with a linear
            // FirstOrDefault. Each block therefore costs source count times destination count
            // comparisons, and if the destination holds two items with one 唯一标识, only the first is
            // paired.
            foreach (var sorceItem in sourceBRIRALIN.项目负责人)
            {
                //附件合并
                var destItem = destBRIRALIN.项目负责人.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    // Only the 项目负责人 block merges two attachment lists per person, the 基本证件 and
                    // the 业绩情况 lists; the other personnel blocks below merge 基本证件 alone.
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem_FJ(destItem.业绩情况);
                }
            }
            #endregion

            #region 合并项目管理人员资料
            // Same pairing pattern as 项目负责人 without the 业绩情况 step; it repeats for each personnel
            // list down to 项目总工列表.
            sourceBRIRALIN.项目管理人员.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目管理人员);
            foreach (var sorceItem in sourceBRIRALIN.项目管理人员)
            {
                //附件合并
                var destItem = destBRIRALIN.项目管理人员.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                }
            }
            #endregion

            #region 合并施工总承包项目经理列表
            sourceBRIRALIN.施工总承包项目经理列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.施工总承包项目经理列表);
            foreach (var sorceItem in sourceBRIRALIN.施工总承包项目经理列表)
            {
                //附件合并
                var destItem = destBRIRALIN.施工总承包项目经理列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                }
            }
            #endregion

            #region 合并设计负责人列表
            sourceBRIRALIN.设计负责人列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.设计负责人列表);
            foreach (var sorceItem in sourceBRIRALIN.设计负责人列表)
            {
                //附件合并
                var destItem = destBRIRALIN.设计负责人列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                }
            }
            #endregion

            #region 合并设计成员列表
            sourceBRIRALIN.设计成员列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.设计成员列表);
            foreach (var sorceItem in sourceBRIRALIN.设计成员列表)
            {
                //附件合并
                var destItem = destBRIRALIN.设计成员列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                }
            }
            #endregion

            #region 施工负责人列表
            sourceBRIRALIN.施工负责人列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.施工负责人列表);
            foreach (var sorceItem in sourceBRIRALIN.施工负责人列表)
            {
                //附件合并
                var destItem = destBRIRALIN.施工负责人列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                }
            }
            #endregion

            #region 合并施工成员列表
            sourceBRIRALIN.施工成员列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.施工成员列表);
            foreach (var sorceItem in sourceBRIRALIN.施工成员列表)
            {
                //附件合并
                var destItem = destBRIRALIN.施工成员列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                }
            }
            #endregion

            #region 合并项目总工列表
            sourceBRIRALIN.项目总工列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目总工列表);
            foreach (var sorceItem in sourceBRIRALIN.项目总工列表)
            {
                //附件合并
                var destItem = destBRIRALIN.项目总工列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                }
            }
            #endregion

            #region 合并企业经营资质
			            
			// Business qualifications keep their attachments in 附件列表 rather than 附件, hence the
			// different member in this block.
			sourceBRIRALIN.企业经营资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业经营资质);

            foreach (var sorceItem in sourceBRIRALIN.企业经营资质)
            {
                //附件合并
                var destItem = destBRIRALIN.企业经营资质.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件列表.MergeBRIRALIN_SelectedItem_FJ(destItem.附件列表);
                }
            }


            #endregion

            #region 合并企业业绩

            // From here on, 企业业绩, 财务状况, 正在施工项目和新承接项目情况 and 其他投标用证明材料 pair items on 唯一标识 the same
            // way and merge each matched pair's 附件 list.
            sourceBRIRALIN.企业业绩.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业业绩);
            foreach (var sorceItem in sourceBRIRALIN.企业业绩)
            {
                //附件合并
                var destItem = destBRIRALIN.企业业绩.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(destItem.附件);
                }
            }
            #endregion

            #region 合并授权委托人

            sourceBRIRALIN.授权委托人.MergeBRIRALIN_SelectedItem(destBRIRALIN.授权委托人);
            foreach (var sorceItem in sourceBRIRALIN.授权委托人)
            {
                //附件合并
                var destItem = destBRIRALIN.授权委托人.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                }
            }
            #endregion

            #region 合并企业信誉

            sourceBRIRALIN.企业信誉.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业信誉);
            foreach (var sorceItem in sourceBRIRALIN.企业信誉)
            {
                var destItem = destBRIRALIN.企业信誉.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                  
                }
            }
            #endregion

            #region 合并企业基本财务状况

            sourceBRIRALIN.财务状况.MergeBRIRALIN_SelectedItem(destBRIRALIN.财务状况);
            foreach (var sorceItem in sourceBRIRALIN.财务状况)
            {
                var destItem = destBRIRALIN.财务状况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    //附件合并
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(destItem.附件);

                }
            }
            #endregion


            #region 合并正在施工项目和新承接项目情况

            sourceBRIRALIN.正在施工项目和新承接项目情况.MergeBRIRALIN_SelectedItem(destBRIRALIN.正在施工项目和新承接项目情况);
            foreach (var sorceItem in sourceBRIRALIN.正在施工项目和新承接项目情况)
            {
                var destItem = destBRIRALIN.正在施工项目和新承接项目情况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(destItem.附件);
                }
            }

            #endregion

            #region 合并其他投标用证明材料

            sourceBRIRALIN.其他投标用证明材料.MergeBRIRALIN_SelectedItem(destBRIRALIN.其他投标用证明材料);
            foreach (var sorceItem in sourceBRIRALIN.其他投标用证明材料)
            {
                var destItem = destBRIRALIN.其他投标用证明材料.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(destItem.附件);
                }
            }

            #endregion




            // The result is the destination object itself, not a new one, so a caller still
            // holding destBRIRALIN sees the merged instance.
            return destBRIRALIN;
        }


        /// <summary>
        /// 初始化企业信息
        /// </summary>
        /// <param name="mainNode">main主节点</param>
        /// <returns></returns>
        public TORVIVO.CompanyPkg.QYK企业 InitQYKQYInfo(XmlNode mainNode)
        {
            // Filled section by section. Any failure inside the outer try is logged and rethrown
            // as a new Exception whose message starts with 初始化企业信息失败, so a caller never gets a
            // partly filled object back.
            TORVIVO.CompanyPkg.QYK企业 qy = new TORVIVO.CompanyPkg.QYK企业();
            try
            {
                // mainNode is expected to hold Main children keyed by a Type attribute; with no A0
                // Main, a0 is null and the next line throws, ending the whole parse.
                XmlNode a0 = mainNode.SelectSingleNode("Main[@Type='A0']");
                #region 基础信息获取(A0)
                // DanWeiItem is the single A0 record that both the basic fields and the
                // qualification entries below are read from.
                XmlNode DanWeiItem = a0.SelectSingleNode("DanWeiItem");
                try
                {
                    qy.唯一标识 = DanWeiItem.SelectSingleNode("DanWeiGuid")?.InnerText;
                    // The DanWeiGuid text holds two parts split on ★: "G1★T1" gives DanWeiGuid G1
                    // and Node_DanWeiType T1, while 唯一标识 keeps the whole text. Text with no ★
                    // makes index 1 throw, and the catch below logs the A0 XML and rethrows. If
                    // the node is missing, both parts stay null because the ?. chain stops before
                    // Split.
                    DanWeiGuid = DanWeiItem.SelectSingleNode("DanWeiGuid")?.InnerText.Split('★')[0];
                    Node_DanWeiType = DanWeiItem.SelectSingleNode("DanWeiGuid")?.InnerText.Split('★')[1];
                    // The name and the legal-representative name are each written to two
                    // properties from the same node text.
                    qy.企业名称 = DanWeiItem.SelectSingleNode("DanWeiName")?.InnerText;
                    qy.企业库标题 = DanWeiItem.SelectSingleNode("DanWeiName")?.InnerText;
                    qy.统一社会信用代码 = DanWeiItem.SelectSingleNode("UnitOrgNum")?.InnerText;
                    qy.注册地址 = DanWeiItem.SelectSingleNode("REGION_NAME")?.InnerText;
                    qy.联系人 = DanWeiItem.SelectSingleNode("LocalLianXiRen")?.InnerText;
                    qy.联系电话 = DanWeiItem.SelectSingleNode("LocalTel")?.InnerText;
                    qy.网址 = DanWeiItem.SelectSingleNode("WebAddress")?.InnerText;
                    qy.法定代表人姓名 = DanWeiItem.SelectSingleNode("FaRen")?.InnerText;
                    qy.企业库法定代表人姓名 = DanWeiItem.SelectSingleNode("FaRen")?.InnerText;
                    qy.法定代表人身份证号 = DanWeiItem.SelectSingleNode("LEGAL_ID_CARD")?.InnerText;
                    qy.成立日期 = DanWeiItem.SelectSingleNode("ChenLiTime")?.InnerText;
                    qy.资质等级 = DanWeiItem.SelectSingleNode("QYZiZhi")?.InnerText;
                    qy.安全许可证编号 = DanWeiItem.SelectSingleNode("AnQuanXuKeZhenNum")?.InnerText;
                    qy.基本账户开户银行 = DanWeiItem.SelectSingleNode("BaoZhengJinBank")?.InnerText;
                    qy.基本账户银行账号 = DanWeiItem.SelectSingleNode("BaoZhengJinAccount")?.InnerText;
                    qy.注册资本金额 = DanWeiItem.SelectSingleNode("ZhuCeZiBen")?.InnerText;
                    qy.注册资本单位 = DanWeiItem.SelectSingleNode("REG_UNIT")?.InnerText;
                    qy.经营范围 = DanWeiItem.SelectSingleNode("JinYingFanWei")?.InnerText;
                    qy.邮政编码 = DanWeiItem.SelectSingleNode("ZIPCODE")?.InnerText;
                    TORVIVO.Framework.ServiceManager.LoggerFacade.Error("初始化企业信息：A0基本信息同步成功");
                }
                catch
                {
                    // Logs the A0 item's XML before rethrowing, so the log shows the exact input
                    // that failed; the rethrow then reaches the outer catch, which wraps it again.
                    TORVIVO.Framework.ServiceManager.LoggerFacade.Error("初始化企业信息：A0基本信息同步失败" + DanWeiItem.ToSafeXmlString());
                    throw;
                }
                #endregion

                #region 企业资质(A0)

                try
                {
                    // Each DetailZheng under DanWeiItem becomes one qualification, whether or not
                    // it carries a PicItem.
                    var DetailCollection = DanWeiItem.SelectNodes("DetailZheng");
                    QYK企业资质 qyzz = null;
                    var collaction = new G7BRIRALINCollection<QYK企业资质>();
                    foreach (XmlNode item in DetailCollection)
                    {
                        var currentNode = (XmlElement)item;

                        qyzz = new QYK企业资质();
                        // Only an entry with a PicItem gets a 唯一标识 and a link; the others keep
                        // both unset and, below, end up unselected and not editable.
                        if (item.SelectSingleNode("PicItem") != null)
                        {
                            qyzz.唯一标识 = ((XmlElement)item.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                            // The link comes from GetURL, which splits the DanWeiGuid text from
                            // DanWeiItem itself instead of using the properties set above.
                            qyzz.获取地址 = GetURL(DanWeiItem, item);
                        }
                        qyzz.材料名称 = currentNode.GetAttribute("mc");                    
                        qyzz.材料编码 = currentNode.GetAttribute("Type");
                        qyzz.有效期 = currentNode.GetAttribute("yxq");
                        qyzz.文件ID = BRIRALINUtilHelper.InitFileID(item);
                        qyzz.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(item);
                        // Selection follows the link. An entry with a link starts selected and
                        // editable; one without starts unselected and locked, so a DetailZheng
                        // lacking PicItem gives false with Edit false.
                        qyzz.是否选中 = string.IsNullOrEmpty(qyzz.获取地址) ? new g7bool(false) : new g7bool(true);
                        qyzz.是否选中.Edit = !string.IsNullOrEmpty(qyzz.获取地址);
                        qyzz.文件类型 = currentNode.GetAttribute("Type");
                        collaction.Add(qyzz);

                    }
                    // Sorted by 文件类型 (the Type attribute) with the default string comparer before
                    // being added, so Types A003 and A001 end up in the order A001, A003.
                    qy.企业资质.AddRange(collaction.OrderBy(x => x.文件类型).ToList());                    
                    if (qy.企业资质.Count > 0)
                    {
                        // The company's own link is the first non-empty one in that sorted order;
                        // with no linked entries it becomes null.
                        QYK企业资质 model = qy.企业资质.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        qy.获取地址 = model?.获取地址;
                    }                  
                    TORVIVO.Framework.ServiceManager.LoggerFacade.Error("初始化企业信息：企业资质同步成功");
                }
                catch
                {
                    TORVIVO.Framework.ServiceManager.LoggerFacade.Error("初始化企业信息：企业资质同步失败！" + DanWeiItem.ToSafeXmlString());
                    throw;
                }
                #endregion

                // a1, a5 and a9 are not checked for null here. A missing A1, A5 or A9 section
                // makes a builder below throw, while the A6, A7 and A12 builders return an empty
                // list for a missing section.
                XmlNode a1 = mainNode.SelectSingleNode("Main[@Type='A1']");
                XmlNode a5 = mainNode.SelectSingleNode("Main[@Type='A5']");
                XmlNode a9 = mainNode.SelectSingleNode("Main[@Type='A9']");
                // Nine person lists come from identical calls on A1 and A5. Each call builds new
                // collections and new item objects, so the lists hold equal data but no shared
                // instances.
                qy.项目负责人 = InitBRIRALIN_XMFZR(a1, a5);               
                TORVIVO.Framework.ServiceManager.LoggerFacade.Error("初始化企业信息：A1项目负责人同步成功");                
                qy.授权委托人 = InitBRIRALIN_XMFZR(a1, a5);               
                TORVIVO.Framework.ServiceManager.LoggerFacade.Error("初始化企业信息：A1授权委托人同步成功");                
                qy.项目管理人员 = InitBRIRALIN_XMFZR(a1, a5);
                qy.施工总承包项目经理列表 = InitBRIRALIN_XMFZR(a1, a5);
                qy.设计负责人列表 = InitBRIRALIN_XMFZR(a1, a5);
                qy.设计成员列表 = InitBRIRALIN_XMFZR(a1, a5);
                qy.施工负责人列表 = InitBRIRALIN_XMFZR(a1, a5);
                qy.施工成员列表 = InitBRIRALIN_XMFZR(a1, a5);
                qy.项目总工列表 = InitBRIRALIN_XMFZR(a1, a5);                
                TORVIVO.Framework.ServiceManager.LoggerFacade.Error("初始化企业信息：A1项目管理人员同步成功");               
                // Company track records are read from the A5 section, the same one scanned above
                // for per-person records.
                qy.企业业绩 = InitBRIRALIN_YJYQ(a5);
                TORVIVO.Framework.ServiceManager.LoggerFacade.Error("初始化企业信息：A3业绩要求同步成功");

                #region 基本财务状况
                XmlNode CWZKInfo = mainNode.SelectSingleNode("Main[@Type='A6']");
                var CWZKList = InitBRIRALIN_CWZK(CWZKInfo);
                qy.财务状况 = CWZKList;
                TORVIVO.Framework.ServiceManager.LoggerFacade.Error("初始化企业信息：A6财务状况同步成功");
                #endregion

                #region 企业信誉
                XmlNode QYXYInfo = mainNode.SelectSingleNode("Main[@Type='A7']");
                var QYXYList = InitBRIRALIN_QYXY(QYXYInfo);
                qy.企业信誉 = QYXYList;
                TORVIVO.Framework.ServiceManager.LoggerFacade.Error("初始化企业信息：A7企业信誉同步成功");
                #endregion
              
                // Ongoing and newly won projects come from the A9 section.
                qy.正在施工项目和新承接项目情况 = InitBRIRALIN_QYZJGC(a9);
                TORVIVO.Framework.ServiceManager.LoggerFacade.Error("初始化企业信息：A9正在施工项目和新承接项目情况");

                #region 企业投标用业绩，资质
                var YJYQInfo = mainNode.SelectSingleNode("Main[@Type='A12']");
                // The company name parsed from A0 is passed in so that each A12 item records it as
                // 所在单位, which is why this runs after the A0 block.
                qy.其他投标用证明材料 = InitBRIRALIN_QTCL(YJYQInfo,qy.企业名称);
                TORVIVO.Framework.ServiceManager.LoggerFacade.Error("初始化企业信息：A12企业信誉同步成功");
                #endregion

            }
            catch (Exception ex)
            {
                // Logs message, source, stack trace, target site and inner exception together,
                // then throws a new Exception carrying only the message, so the original stack
                // trace survives only in this log line.
                TORVIVO.Framework.ServiceManager.LoggerFacade.Error(ex.Message + "    " + ex.Source + "    " + ex.StackTrace + "   " + ex.TargetSite + "   " + ex.InnerException);
                throw new Exception("初始化企业信息失败：" + ex.Message);
            }
            return qy;
        }
        /// <summary>
        /// Builds the link for an A0 qualification entry. The part of the DanWeiGuid text before ★
        /// is passed as both the DanWeiGuid and the ClientGuid query values, and the part after ★
        /// as DanWeiType. The parent Main's Type (A0) goes in as Type and the entry's own Type as
        /// FileCode.
        /// </summary>
        private string GetURL(XmlNode DanWeiItem, XmlNode currentNode)
        {
            try
            {
                var DanWeiType = DanWeiItem.SelectSingleNode("DanWeiGuid")?.InnerText.Split('★')[0];
                var DanWeiGuid = DanWeiItem.SelectSingleNode("DanWeiGuid")?.InnerText.Split('★')[0];
                var DanWeiGuidType = DanWeiItem.SelectSingleNode("DanWeiGuid")?.InnerText.Split('★')[1];
                string mainNodeType = ((XmlElement)DanWeiItem.ParentNode).GetAttribute("Type");
                string type = ((XmlElement)currentNode).GetAttribute("Type");
                // The caller checks for PicItem first. Called on an entry without one, this cast
                // yields null and GetAttribute throws, which the catch logs and rethrows.
                string fileGuid = ((XmlElement)currentNode.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                string stampTime = _SysDate;
                return InitImgURL(_BRIRALINConfig.ImgViewer_ServerURL, DanWeiType, DanWeiGuid, DanWeiGuidType, mainNodeType, type, fileGuid, stampTime, _BRIRALINConfig.SN);
            }
            catch (Exception ex)
            {
                TORVIVO.Framework.ServiceManager.LoggerFacade.Error(ex.Message + "    " + ex.Source + "    " + ex.StackTrace + "   " + ex.TargetSite + "   " + ex.InnerException);
                throw ex;
            }
        }

        /// <summary>
        /// 初始化企业经营资质
        /// </summary>
        /// <param name="QYJYZZInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK企业经营资质> InitBRIRALIN_QYJYZZ(XmlNode QYJYZZInfo)
        {
            G7BRIRALINCollection<QYK企业经营资质> G7BRIRALINCollectionList = new G7BRIRALINCollection<QYK企业经营资质>();
            try
            {
                XmlNodeList QYJYZZNodeList = QYJYZZInfo.SelectNodes("ZiZhiItem");
                QYK企业经营资质 QYJYZZItem = null;
                foreach (XmlNode item in QYJYZZNodeList)
                {
                    QYJYZZItem = new QYK企业经营资质();
                    QYJYZZItem.唯一标识 = item.SelectSingleNode("ZiZhiGuid")?.InnerText;
                    QYJYZZItem.资质证书编号 = item.SelectSingleNode("ZhengShuNO")?.InnerText;
                    QYJYZZItem.资质证书名称 = item.SelectSingleNode("ZiZhiName")?.InnerText;
                    QYJYZZItem.资质证书等级 = item.SelectSingleNode("ZiZhiLevel")?.InnerText;
                    QYJYZZItem.资质证书有效期 = item.SelectSingleNode("ZhengShuYXQ")?.InnerText;
                    QYJYZZItem.企业ID = DanWeiGuid;
                    QYJYZZItem.文件类型 = "A17";
                    var DetailCollection = item.SelectNodes("DetailZheng");
                    QYK附件 ItemFJ = null;
                    foreach (XmlNode childItem in DetailCollection)
                    {
                        XmlElement currentNode = (XmlElement)childItem;
                        ItemFJ = new QYK附件();
                        ItemFJ.材料名称 = currentNode.GetAttribute("mc");
                        ItemFJ.有效期 = currentNode.GetAttribute("yxq");
                        ItemFJ.文件类型 = currentNode.GetAttribute("Type");
                        if (childItem.SelectSingleNode("PicItem") != null)
                        {
                            ItemFJ.唯一标识 = ((XmlElement)childItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }

                        string mainNodeType = ((XmlElement)QYJYZZInfo).GetAttribute("Type");
                        string client_Guid = QYJYZZItem.唯一标识;
                        //获取图片路径
                        ItemFJ.获取地址 = InitImgURL(mainNodeType, client_Guid, childItem);
                        ItemFJ.是否选中.Edit = !string.IsNullOrEmpty(ItemFJ.获取地址);
                        ItemFJ.文件ID = BRIRALINUtilHelper.InitFileID(childItem);
                        ItemFJ.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(childItem);
                        QYJYZZItem.附件列表.Add(ItemFJ);
                    }
                    if (QYJYZZItem.附件列表.Count > 0)
                    {
                        QYK附件 model = QYJYZZItem.附件列表.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        QYJYZZItem.获取地址 = model?.获取地址;
                    }
                    G7BRIRALINCollectionList.Add(QYJYZZItem);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业经营资质实例化对象失败：" + ex.Message.ToString());
            }
            
            return G7BRIRALINCollectionList;
        }

        /// <summary>
        /// 初始化项目负责人A1
        /// </summary>
        /// <param name="XMFZRInfo">A1</param>
        /// <param name="RYYJInfo">A5</param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK人员> InitBRIRALIN_XMFZR(XmlNode XMFZRInfo, XmlNode RYYJInfo)
        {

            // Builds one person per PMItem in A1, attaches that person's A5 track records, then
            // the person's own certificate attachments.
            G7BRIRALINCollection<QYK人员> G7BRIRALINCollectionList = new G7BRIRALINCollection<QYK人员>();
            try
            {
                // XMFZRInfo is used without a null check; a missing A1 section throws here and
                // surfaces with the 项目负责人 prefix.
                XmlNodeList QYJYZZNodeList = XMFZRInfo.SelectNodes("PMItem");
                QYK人员 PMItem = null;
                foreach (XmlNode item in QYJYZZNodeList)
                {
                    PMItem = new QYK人员();
                    PMItem.唯一标识 = item.SelectSingleNode("PMGuid")?.InnerText;   //项目负责人身份证号或Guid
                    PMItem.姓名 = item.SelectSingleNode("PM_Name")?.InnerText;
                    PMItem.年龄 = item.SelectSingleNode("AGE")?.InnerText;
                    PMItem.性别 = item.SelectSingleNode("SEX")?.InnerText;
                    PMItem.身份证号 = item.SelectSingleNode("PM_IDCARDNO")?.InnerText;
                    PMItem.职称 = item.SelectSingleNode("TECHNICAL_TITLE")?.InnerText;
                    PMItem.职务 = item.SelectSingleNode("PMJOB")?.InnerText;
                    PMItem.学历 =item.SelectSingleNode("EDUCATIONAL_BACKGROUND")?.InnerText;
                    PMItem.所学专业 = item.SelectSingleNode("MAJOR")?.InnerText;
                    PMItem.文件类型 = "A1";
                    PMItem.企业ID = DanWeiGuid;

                  
                    // Every YJItem in A5 is scanned for every person, so work grows as persons
                    // times records; RYYJInfo is only touched when A1 has at least one PMItem.
                    foreach (XmlNode yj_item in RYYJInfo.SelectNodes("YJItem"))
                    {
                        string yjpmguid = yj_item.SelectSingleNode("PMGuid")?.InnerText;
                        // Matching is exact string equality on PMGuid; a person with no PMGuid
                        // node (null) matches every YJItem that also lacks one.
                        if (yjpmguid == PMItem.唯一标识)
                        {
                            QYK人员业绩 yj = new QYK人员业绩();

                            yj.人员ID = PMItem.唯一标识;
                            yj.企业ID = DanWeiGuid;
                            yj.唯一标识 = yj_item.SelectSingleNode("YJGuid")?.InnerText;
                            yj.项目名称 = yj_item.SelectSingleNode("PROJECT_NAME")?.InnerText;
                            yj.项目所在地 = yj_item.SelectSingleNode("PROJECT_LOCATION")?.InnerText;
                            yj.工程规模 = yj_item.SelectSingleNode("PROJECT_SCALE")?.InnerText;
                            yj.中标日期 = yj_item.SelectSingleNode("ZHONGBIAODATE")?.InnerText;
                            yj.发包人名称 = yj_item.SelectSingleNode("TENDER_NAME")?.InnerText;
                            yj.合同签署时间 = yj_item.SelectSingleNode("HETONGDATE")?.InnerText;
                            var DetailCollection = yj_item.SelectNodes("DetailZheng");
                            QYK附件 ItemFJ = null;
                            foreach (XmlNode childItem in DetailCollection)
                            {
                                XmlElement currentNode = (XmlElement)childItem;
                                ItemFJ = new QYK附件();
                                ItemFJ.材料名称 = currentNode.GetAttribute("mc");
                                ItemFJ.有效期 = currentNode.GetAttribute("yxq");
                                ItemFJ.文件类型 = currentNode.GetAttribute("Type");
                                if (childItem.SelectSingleNode("PicItem") != null)
                                {
                                    ItemFJ.唯一标识 = ((XmlElement)childItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                                }
                                // Record attachments are linked with the A5 Main's Type and the
                                // record's YJGuid as ClientGuid, not with the person's id.
                                string mainNodeType = ((XmlElement)RYYJInfo).GetAttribute("Type");  //业绩节点类型
                                // YJGuid is read here without a null check, so a record that has a
                                // DetailZheng but no YJGuid throws and the whole builder fails.
                                string client_Guid = yj_item.SelectSingleNode("YJGuid").InnerText;  //该业绩的Guid
                                                                                                    //获取图片路径
                                ItemFJ.获取地址 = InitImgURL(mainNodeType, client_Guid, childItem);
                                yj.附件.Add(ItemFJ);
                            }
                            // The record's link is the first non-empty attachment link, and
                            // 是否选中.Edit then follows it; a record with no attachments keeps its
                            // link unset and is not editable.
                            if (yj.附件.Count > 0)
                            {
                                QYK附件 model = yj.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                                yj.获取地址 = model?.获取地址;
                            }
                            yj.是否选中.Edit = !string.IsNullOrEmpty(yj.获取地址);
                            PMItem.业绩情况.Add(yj);
                        }
                    }
                    //证件类型
                    var DetailCollection1 = item.SelectNodes("DetailZheng");
                    QYK附件 ItemFJ1 = null;


                    var CollectionItem1 = new G7BRIRALINCollection<QYK附件>();

                    foreach (XmlNode childItem in DetailCollection1)
                    {
                        XmlElement currentNode = (XmlElement)childItem;
                        ItemFJ1 = new QYK附件();
                        ItemFJ1.材料名称 = currentNode.GetAttribute("mc");
                        ItemFJ1.有效期 = currentNode.GetAttribute("yxq");
                        ItemFJ1.文件类型 = currentNode.GetAttribute("Type");
                        if (childItem.SelectSingleNode("PicItem") != null)
                        {
                            ItemFJ1.唯一标识 = ((XmlElement)childItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        // Certificate attachments use A1's Type and the person's 唯一标识 as
                        // ClientGuid.
                        string mainNodeType = ((XmlElement)XMFZRInfo).GetAttribute("Type");
                        string client_Guid = PMItem.唯一标识;
                        //获取图片路径
                        ItemFJ1.获取地址 = InitImgURL(mainNodeType, client_Guid, childItem);
                        ItemFJ1.是否选中.Edit = !string.IsNullOrEmpty(ItemFJ1.获取地址);
                        ItemFJ1.文件ID = BRIRALINUtilHelper.InitFileID(childItem);
                        ItemFJ1.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(childItem);
                        CollectionItem1.Add(ItemFJ1);
                    }
                   
                    // Sorted by 文件类型 with the default string comparer before being stored, so the
                    // fallback below picks the lowest Type that has a link.
                    PMItem.基本证件.AddRange(CollectionItem1.OrderBy(x => x.文件类型).ToList());
                 
                       //获取基本证件排序中第一个不为空的
                    if (PMItem.基本证件.Count > 0)
                    {
                        // Prefers the A109 certificate's link; if there is no A109 or it has no
                        // link, falls back to the first linked one in sorted order. For example,
                        // A101 unlinked, A105 linked and A109 unlinked give A105's link.
                        QYK附件 model0 = PMItem.基本证件.FirstOrDefault(p => p.文件类型 == "A109");
                        if (model0 == null || string.IsNullOrEmpty(model0?.获取地址))
                           model0 = PMItem.基本证件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        PMItem.获取地址 = model0?.获取地址;

                    }



                    G7BRIRALINCollectionList.Add(PMItem);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("项目负责人实例化对象失败：" + ex.Message.ToString());
            }

            return G7BRIRALINCollectionList;
        }



        /// <summary>
        /// 企业业绩（A3），有可能需要企业投标用业绩 A12
        /// </summary>
        /// <param name="YJYQInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK企业业绩> InitBRIRALIN_YJYQ(XmlNode YJYQInfo)
        {
            // Builds one company track record per YJItem in the node passed in, which
            // InitQYKQYInfo gives as the A5 Main; a null node throws and surfaces with the 企业业绩
            // prefix.
            G7BRIRALINCollection<QYK企业业绩> G7BRIRALINCollectionList = new G7BRIRALINCollection<QYK企业业绩>();
            try
            {
                XmlNodeList YJYQNodeList = YJYQInfo.SelectNodes("YJItem");
                QYK企业业绩 YJItem = null;
                foreach (XmlNode item in YJYQNodeList)
                {
                    YJItem = new QYK企业业绩();
                    YJItem.唯一标识 = item.SelectSingleNode("YJGuid")?.InnerText;
                    YJItem.项目名称 = item.SelectSingleNode("PROJECT_NAME")?.InnerText;
                    YJItem.所属单位 = item.SelectSingleNode("DANWEINAME")?.InnerText;
                    YJItem.发包人名称 = item.SelectSingleNode("TENDER_NAME")?.InnerText;
                    YJItem.项目负责人Guid = item.SelectSingleNode("PMGuid")?.InnerText;
                    YJItem.项目负责人 = item.SelectSingleNode("PM_Name")?.InnerText;
                    YJItem.中标金额 = item.SelectSingleNode("BID_AMOUNT")?.InnerText;
                    YJItem.中标单位 = item.SelectSingleNode("PRICE_UNIT")?.InnerText;
                    // The combined text is the amount followed by the unit in brackets: 100 and 万元
                    // give 100(万元), and with both nodes missing the result is ().
                    YJItem.中标金额及单位 = item.SelectSingleNode("BID_AMOUNT")?.InnerText + "(" + item.SelectSingleNode("PRICE_UNIT")?.InnerText + ")";
                    YJItem.项目所在地 = item.SelectSingleNode("PROJECT_LOCATION")?.InnerText;
                    YJItem.项目描述 = item.SelectSingleNode("PROJECT_SCALE")?.InnerText;
                    YJItem.合同签订日期 = item.SelectSingleNode("HETONGDATE")?.InnerText;
                    YJItem.企业ID = DanWeiGuid;
                    //完工日期为空
                    if (string.IsNullOrEmpty(YJItem.竣工日期))
                    {
                        YJItem.竣工日期 = item.SelectSingleNode("JunGongDate")?.InnerText;
                    }

                    //开工日期为空
                    if (string.IsNullOrEmpty(YJItem.开工日期))
                    {
                        YJItem.开工日期 = item.SelectSingleNode("KaiGongDate")?.InnerText;
                    }
                    YJItem.中标日期 = item.SelectSingleNode("ZHONGBIAODATE")?.InnerText;
                    YJItem.合同金额 = item.SelectSingleNode("HETONGJINE")?.InnerText;
                    // 文件类型 is fixed to A5 regardless of the section's Type attribute.
                    YJItem.文件类型 = "A5";
                    var DetailCollection = item.SelectNodes("DetailZheng");
                    QYK附件 ItemFJ = null;
                    foreach (XmlNode childItem in DetailCollection)
                    {
                        XmlElement currentNode = (XmlElement)childItem;
                        ItemFJ = new QYK附件();
                        ItemFJ.材料名称 = currentNode.GetAttribute("mc");
                        ItemFJ.有效期 = currentNode.GetAttribute("yxq");
                        ItemFJ.文件类型 = currentNode.GetAttribute("Type");
                        if (childItem.SelectSingleNode("PicItem") != null)
                        {
                            ItemFJ.唯一标识 = ((XmlElement)childItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }

                        // Attachments are linked with the section's Type attribute and the
                        // record's YJGuid as ClientGuid.
                        string mainNodeType = ((XmlElement)YJYQInfo).GetAttribute("Type");
                        string client_Guid = YJItem.唯一标识;
                        //获取图片路径
                        ItemFJ.获取地址 = InitImgURL(mainNodeType, client_Guid, childItem);
                        ItemFJ.是否选中.Edit = !string.IsNullOrEmpty(ItemFJ.获取地址);
                        ItemFJ.文件ID = BRIRALINUtilHelper.InitFileID(childItem);
                        ItemFJ.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(childItem);
                        YJItem.附件.Add(ItemFJ);
                    }
     
                    if (YJItem.附件.Count > 0)
                    {
                        // Prefers the A502 attachment's link and otherwise takes the first
                        // non-empty link in document order, since this list is not sorted.
                        QYK附件 model = YJItem.附件.FirstOrDefault(p => p.文件类型 == "A502");
                        if (model == null || string.IsNullOrEmpty(model?.获取地址))
                            model = YJItem.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        YJItem.获取地址 = model?.获取地址;
                    }
                    G7BRIRALINCollectionList.Add(YJItem);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业业绩实例化对象失败：" + ex.Message.ToString());
            }

            return G7BRIRALINCollectionList;
        }

        /// <summary>
        /// 获取图片链接
        /// </summary>
        /// <param name="mainNodeType">大的节点类型：A0、A1</param>
        /// <param name="sonItem">大节点类型下的孩子节点</param>
        /// <returns></returns>
        private string InitImgURL(string mainNodeType, string client_Guid, XmlNode sonItem)
        {
            // A node with no children, or with children but no PicItem, gets no link.
            if (sonItem.ChildNodes.Count < 1 || sonItem.SelectSingleNode("PicItem") == null) return "";
            // Unit id and type come from the properties set while parsing A0; before that parse
            // they are unset, and the query carries empty DanWeiGuid and DanWeiType values.
            string danWeiGuid = DanWeiGuid;
            string clientGuid = client_Guid;
            string danWeiType = Node_DanWeiType;
            string type = mainNodeType;
            // FileCode is the DetailZheng's own Type attribute and FileGuid is the PicItem's,
            // while Type is the section Type passed by the caller.
            string fileCode = ((XmlElement)sonItem).GetAttribute("Type");
            string fileGuid = ((XmlElement)sonItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
            string stampTime = _SysDate;
            return InitImgURL(_BRIRALINConfig.ImgViewer_ServerURL, danWeiGuid, clientGuid, danWeiType, type, fileCode, fileGuid, stampTime, _BRIRALINConfig.SN);
        }


        /// <summary>
        /// 基本财务资料
        /// </summary>
        /// <param name="CWZKInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK企业财务状况> InitBRIRALIN_CWZK(XmlNode CWZKInfo)
        {
            G7BRIRALINCollection<QYK企业财务状况> G7BRIRALINCollectionList = new G7BRIRALINCollection<QYK企业财务状况>();
            // A missing A6 section is allowed and gives an empty list.
            if (CWZKInfo == null) return G7BRIRALINCollectionList;
            try
            {
                XmlNodeList CWZKNodeList = CWZKInfo.SelectNodes("CWItem");
                QYK企业财务状况 CWItem = null;
                foreach (XmlNode item in CWZKNodeList)
                {
                    CWItem = new QYK企业财务状况();
                    CWItem.唯一标识 = item.SelectSingleNode("CWGuid")?.InnerText;
                    CWItem.年份 = item.SelectSingleNode("CWYear")?.InnerText;
                    CWItem.说明 = item.SelectSingleNode("BeiZhu")?.InnerText;
                    CWItem.企业ID = DanWeiGuid;
                    var DetailCollection = item.SelectNodes("DetailZheng");
                    QYK附件 ItemFJ = null;
                    foreach (XmlNode childItem in DetailCollection)
                    {
                        XmlElement currentNode = (XmlElement)childItem;
                        ItemFJ = new QYK附件();
                        ItemFJ.材料名称 = currentNode.GetAttribute("mc");
                        ItemFJ.有效期 = currentNode.GetAttribute("yxq");
                        ItemFJ.文件类型 = currentNode.GetAttribute("Type");
                        if (childItem.SelectSingleNode("PicItem") != null)
                        {
                            ItemFJ.唯一标识 = ((XmlElement)childItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }

                        // Links use A6's Type and the row's CWGuid as ClientGuid.
                        string mainNodeType = ((XmlElement)CWZKInfo).GetAttribute("Type");
                        string client_Guid = CWItem.唯一标识;
                        //获取图片路径
                        ItemFJ.获取地址 = InitImgURL(mainNodeType, client_Guid, childItem);
                        ItemFJ.文件ID = BRIRALINUtilHelper.InitFileID(childItem);
                        CWItem.附件.Add(ItemFJ);
                    }
                    if (CWItem.附件.Count > 0)
                    {
                        QYK附件 fjModel = CWItem.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        CWItem.获取地址 = fjModel?.获取地址;
                    }
                    G7BRIRALINCollectionList.Add(CWItem);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业财务状况实例化对象失败：" + ex.Message.ToString());
            }
            // Rows come back ordered by 年份 descending as strings, so 2021, 2019, 2020 come out as
            // 2021, 2020, 2019; the returned collection is built from that ordered sequence.
            G7BRIRALINCollection<QYK企业财务状况> model = new G7BRIRALINCollection<QYK企业财务状况>(G7BRIRALINCollectionList.OrderByDescending(p => p.年份));
            return model;
        }

        /// <summary>
        /// 企业信誉
        /// </summary>
        /// <param name="QYXYInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK企业信誉> InitBRIRALIN_QYXY(XmlNode QYXYInfo)
        {
            G7BRIRALINCollection<QYK企业信誉> G7BRIRALINCollectionList = new G7BRIRALINCollection<QYK企业信誉>();
            // A missing A7 section is allowed and gives an empty list.
            if (QYXYInfo == null) return G7BRIRALINCollectionList;
            try
            {                
                // Each HJItem becomes one entry, and its attachment fields are stored on the entry
                // itself rather than in an attachment list.
                XmlNodeList QYXYNodeList = QYXYInfo.SelectNodes("HJItem");
                QYK企业信誉 QYXYItem = null;
                foreach (XmlNode item in QYXYNodeList)
                {
                    QYXYItem = new QYK企业信誉();
                        
                    QYXYItem.唯一标识 = item.SelectSingleNode("HJGuid")?.InnerText;
                    QYXYItem.发生日期 = item.SelectSingleNode("shdate")?.InnerText;
                    QYXYItem.项目名称 = item.SelectSingleNode("AwardProject")?.InnerText;                  
                    QYXYItem.证书名称 = item.SelectSingleNode("HJName")?.InnerText;              
                    QYXYItem.企业ID = DanWeiGuid;
                    // Only the first DetailZheng is read; an HJItem without one keeps its material
                    // fields, link and 文件ID unset.
                    XmlNode DetailCollection = item.SelectSingleNode("DetailZheng");
                    if (DetailCollection != null)
                    {
                        XmlElement currentNode = (XmlElement)DetailCollection;

                        QYXYItem.材料名称 = currentNode.GetAttribute("mc");
                        QYXYItem.有效期 = currentNode.GetAttribute("yxq");
                        QYXYItem.文件类型 = currentNode.GetAttribute("Type");

                        string mainNodeType = ((XmlElement)QYXYInfo).GetAttribute("Type");
                        string client_Guid = QYXYItem.唯一标识;
                        //获取图片路径
                        QYXYItem.获取地址 = InitImgURL(mainNodeType, client_Guid, DetailCollection);
                        QYXYItem.文件ID = BRIRALINUtilHelper.InitFileID(DetailCollection);
                    }
                    G7BRIRALINCollectionList.Add(QYXYItem);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业信誉实例化对象失败：" + ex.Message.ToString());
            }
            return G7BRIRALINCollectionList;
        }

        /// <summary>
        /// 正在施工项目和新承接项目情况
        /// </summary>
        /// <param name="ZJGCInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> InitBRIRALIN_QYZJGC(XmlNode ZJGCInfo)
        {
            G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> G7BRIRALINCollectionList = new G7BRIRALINCollection<QYK正在施工项目和新承接项目情况>();
            try
            {
                // ZJGCInfo is used without a null check; a missing A9 section throws here and
                // surfaces with the 正在施工项目和新承接项目情况 prefix.
                XmlNodeList ZJGCItemNodeList = ZJGCInfo.SelectNodes("YJItem");
                QYK正在施工项目和新承接项目情况 ZJGCItem = null;
                foreach (XmlNode item in ZJGCItemNodeList)
                {
                    ZJGCItem = new QYK正在施工项目和新承接项目情况();
                    ZJGCItem.唯一标识 = item.SelectSingleNode("YJGuid")?.InnerText;
                    ZJGCItem.项目名称 = item.SelectSingleNode("PROJECT_NAME")?.InnerText;                  
                    ZJGCItem.项目所在地 = item.SelectSingleNode("PROJECT_LOCATION")?.InnerText;
                    ZJGCItem.建设单位 = item.SelectSingleNode("TENDER_NAME")?.InnerText;
                    // 项目负责人Guid is filled from the PM_IDCARDNO node, not from PMGuid as in the A5
                    // records.
                    ZJGCItem.项目负责人Guid = item.SelectSingleNode("PM_IDCARDNO")?.InnerText;
                    ZJGCItem.项目负责人 = item.SelectSingleNode("PM_Name")?.InnerText;
                    ZJGCItem.项目描述 = item.SelectSingleNode("PROJECT_SCALE")?.InnerText;
                    ZJGCItem.企业ID = DanWeiGuid;
                    ZJGCItem.文件类型 = "A9";
                    var DetailCollection = item.SelectNodes("DetailZheng");
                    QYK附件 ItemFJ = null;
                    foreach (XmlNode childItem in DetailCollection)
                    {
                        XmlElement currentNode = (XmlElement)childItem;
                        ItemFJ = new QYK附件();
                        ItemFJ.材料名称 = currentNode.GetAttribute("mc");
                        ItemFJ.有效期 = currentNode.GetAttribute("yxq");
                        ItemFJ.文件类型 = currentNode.GetAttribute("Type");
                        if (childItem.SelectSingleNode("PicItem") != null)
                        {
                            ItemFJ.唯一标识 = ((XmlElement)childItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }

                        string mainNodeType = ((XmlElement)ZJGCInfo).GetAttribute("Type");
                        string client_Guid = ZJGCItem.唯一标识;
                        //获取图片路径
                        ItemFJ.获取地址 = InitImgURL(mainNodeType, client_Guid, childItem);
                        ItemFJ.是否选中.Edit = !string.IsNullOrEmpty(ItemFJ.获取地址);
                        ItemFJ.文件ID = BRIRALINUtilHelper.InitFileID(childItem);
                        ItemFJ.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(childItem);
                        ZJGCItem.附件.Add(ItemFJ);
                    }
                    if (ZJGCItem.附件.Count > 0)
                    {
                        QYK附件 model = ZJGCItem.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        ZJGCItem.获取地址 = model?.获取地址;
                    }
                    G7BRIRALINCollectionList.Add(ZJGCItem);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("正在施工项目和新承接项目情况实例化对象失败：" + ex.Message.ToString());
            }

            return G7BRIRALINCollectionList;
        }

        /// <summary>
        /// 企业投标用业绩，资质
        /// </summary>
        /// <param name="YJYQInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK其他投标用证明材料> InitBRIRALIN_QTCL(XmlNode YJYQInfo,string DanWeiName)
        {
            G7BRIRALINCollection<QYK其他投标用证明材料> G7BRIRALINCollectionList = new G7BRIRALINCollection<QYK其他投标用证明材料>();
            // A missing A12 section gives an empty list.
            if (YJYQInfo == null) return G7BRIRALINCollectionList;
            try
            {
                XmlNodeList YJYQNodeList = YJYQInfo.SelectNodes("ZMItem");
                QYK其他投标用证明材料 YJYQItem = null;
                foreach (XmlNode item in YJYQNodeList)
                {
                    YJYQItem = new QYK其他投标用证明材料();
                    // These three child nodes are read without null checks, so a ZMItem missing
                    // ZMGuid, ZhengMingName or BeiZhu throws and the builder fails with the 企业业绩
                    // prefix.
                    YJYQItem.唯一标识 = item.SelectSingleNode("ZMGuid").InnerText;
                    YJYQItem.材料名称 = item.SelectSingleNode("ZhengMingName").InnerText;
                    YJYQItem.备注 = item.SelectSingleNode("BeiZhu").InnerText;
                    // 所在单位 is the company name passed in from A0, not a value from the ZMItem.
                    YJYQItem.所在单位 = DanWeiName;
                    YJYQItem.文件类型 = "A12";
                    YJYQItem.企业ID = DanWeiGuid;
                    var DetailCollection = item.SelectNodes("DetailZheng");
                    QYK附件 ItemFJ = null;
                    foreach (XmlNode childItem in DetailCollection)
                    {
                        XmlElement currentNode = (XmlElement)childItem;
                        ItemFJ = new QYK附件();
                        ItemFJ.材料名称 = currentNode.GetAttribute("mc");
                        ItemFJ.有效期 = currentNode.GetAttribute("yxq");
                        ItemFJ.文件类型 = currentNode.GetAttribute("Type");
                        if (childItem.SelectSingleNode("PicItem") != null)
                        {
                            ItemFJ.唯一标识 = ((XmlElement)childItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }

                        string mainNodeType = ((XmlElement)YJYQInfo).GetAttribute("Type");
                        string client_Guid = YJYQItem.唯一标识;
                        //获取图片路径
                        ItemFJ.获取地址 = InitImgURL(mainNodeType, client_Guid, childItem);
                        ItemFJ.是否选中.Edit = !string.IsNullOrEmpty(ItemFJ.获取地址);
                        ItemFJ.文件ID = BRIRALINUtilHelper.InitFileID(childItem);
                        ItemFJ.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(childItem);
                        YJYQItem.附件.Add(ItemFJ);
                    }
                    if (YJYQItem.附件.Count > 0)
                    {
                        QYK附件 model = YJYQItem.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        YJYQItem.获取地址 = model?.获取地址;
                        // Both the item's link and its 文件ID come from the first attachment with a
                        // non-empty link; when none is linked, both become null.
                        YJYQItem.文件ID = model?.文件ID;
                    }
                    G7BRIRALINCollectionList.Add(YJYQItem);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业业绩实例化对象失败：" + ex.Message.ToString());
            }

            return G7BRIRALINCollectionList;
        }

    }
}
