/*
 * Collects the attachments selected in the enterprise library for the active tender template,
 * downloads them, turns each into a PDF and merges every section's files into one PDF that is
 * attached to the matching node of the compiled document. DownLoadFiles clears the shared static
 * GList and picks a branch by ServiceManager.Region.专业标识. That branch calls one Get…Attachments
 * builder per template section, passing that section's HTML template file name. Each builder
 * groups the selected files into AttachmentInfo entries and passes them to SendToDownloadList,
 * which queues a section in GList only when its template node exists and its serialized list
 * differs from the value already stored in the data model. PrepareDownList then works through the
 * queue: each section is downloaded, checked or converted to PDF, and merged, and its stored data
 * field is rewritten only after that section succeeds.
 */
using AttachmentInfos = TORVIVO.Bidder.FendaZo.AttachmentInfos;
using AttachmentInfo = TORVIVO.Bidder.FendaZo.AttachmentInfo;
using AttachmentFJ = TORVIVO.Bidder.FendaZo.AttachmentFJ;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.AlroRex
{

    /// <summary>
    /// 按招标文件示范文本，下载企业库中选中的附件，转换为PDF并合并后挂到对应的编制文件节点上
    /// </summary>
    class BRIRALINDownFilesHelper
    {
        /// <summary>
        /// Queue of sections waiting to be downloaded, keyed by attachment name. It is filled by
        /// SendToDownloadList and read by PrepareDownList. Dictionary.Add throws on a duplicate
        /// key, so every section queued in one DownLoadFiles run must use a distinct attachName.
        /// </summary>
        static Dictionary<string, AttachmentInfos> GList = new Dictionary<string, AttachmentInfos>();

        /// <summary>
        /// Entry point: builds the queue for the current template, then starts the download. Only
        /// sections whose selections changed since the last successful run are queued, so calling
        /// it again without edits leaves GList empty and does nothing.
        /// </summary>
        public static void DownLoadFiles()
        {
            // The queue is static and outlives a call, so it is emptied first; otherwise sections
            // from a previous run would be downloaded again and re-adding their keys would throw.
            GList.Clear();

            // The housing-and-municipal branches use a substring test. An identifier that carries
            // extra text around the template name, such as a version suffix, still matches. The
            // first branch in this chain that matches wins, so the order of the branches matters.
            // If no branch matches, nothing is queued and PrepareDownList returns at once.
            if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程施工招标文件示范文本"))
            {//7-开标前附件
                // Each builder reads the same company data independently and queues at most one
                // entry for its own HTML template. The template name must equal the file name of a
                // node's template exactly, or SendToDownloadList drops the section silently.
                GetQYAttachments("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.1.1投标人基本情况表.html"); //企业资质
                GetXMFZRAttachments("辽宁省房屋建筑和市政工程施工招标文件示范文本_6.2项目经理简历表.html"); //项目负责人
                GetQTGLRYAttachments("辽宁省房屋建筑和市政工程施工招标文件示范文本_6.4其他主要项目管理人员简历表.html"); //其他项目管理人员
                GetSQWTRAttachments("辽宁省房屋建筑和市政工程施工招标文件示范文本_2.2授权委托书.html"); //授权委托人
                GetYJAttachments("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.3近年完成的类似项目情况.html"); //企业业绩信息
                GetZJXMAttachments("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.4正在施工的和新承接的项目情况.html"); //企业在建项目
                GetCWAttachments("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.2近年财务状况表.html"); //企业财务状况
                GetHJAttachments("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.5.3近年投标人工程获奖情况表.html"); //企业工程获奖
                GetSSZCAttachments("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.5.2近年发生的诉讼和仲裁情况.html"); //企业诉讼和仲裁
                GetXMJLHJAttachments("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.5.4近年项目经理工程获奖情况表.html"); //项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.5.5近年项目经理获表彰情况表.html"); //项目负责人获表彰情况表
                // This registration-form section is only built in some branches. Sections a branch
                // does not build are never queued, so their stored data fields and node
                // attachments stay unchanged.
                GetQYZLDJAttachments("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.1.3企业在辽基本信息登记单.html"); //企业在辽登记
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程施工资格预审文件示范文本"))
            {
                GetQYAttachments("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_4.1申请人基本情况表.html"); //企业资质
                GetXMFZRAttachments("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_8.2项目经理简历表.html"); //项目负责人
                GetQTGLRYAttachments("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_8.4其他主要项目管理人员简历表.html"); // 其他项目管理人员
                GetSQWTRAttachments("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_2.2授权委托书.html"); //授权委托人
                GetYJAttachments("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_6近年完成的类似项目情况.html"); // 企业业绩
                GetZJXMAttachments("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_7正在施工的和新承接的项目情况.html"); //企业在建项目
                GetCWAttachments("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_5近年财务状况表.html"); //企业财务状况
                GetHJAttachments("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_9.3近年申请人工程获奖情况表.html"); // 企业工程获奖
                GetSSZCAttachments("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_9.2近年发生的诉讼和仲裁情况.html"); // 企业诉讼和仲裁
                GetXMJLHJAttachments("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_9.4近年项目经理工程获奖情况表.html"); //项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_9.5近年项目经理获表彰情况表.html"); //项目负责人获表彰情况表
                GetQYZLDJAttachments("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_4.3企业在辽基本信息登记单.html"); // 企业在辽登记
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本"))
            {
                GetQYAttachments("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.1.4投标人基本情况表.html"); // 企业资质
                GetZCBXMFZRAttachments("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.1.2主要人员简历表.html"); // 总包项目负责人
                GetQTGLRYAttachments("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.1.3其他主要项目管理人员简历表.html"); // 其他项目管理人员
                GetSQWTRAttachments("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_2.2授权委托书.html"); // 授权委托人
                GetYJAttachments("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.4近年完成的类似项目情况表.html"); // 企业业绩信息
                GetZJXMAttachments("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.5正在实施的和新承接的项目情况表.html"); // 企业在建项目
                GetCWAttachments("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.3近年财务状况表.html"); // 企业财务状况
                GetHJAttachments("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.6.3近年投标人工程获奖情况表.html"); // 企业工程获奖
                GetSSZCAttachments("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.6.2近年发生的诉讼和仲裁情况.html"); // 企业诉讼和仲裁
                GetXMJLHJAttachments("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.6.4近年项目经理工程获奖情况表.html"); // 总包项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.6.5近年项目经理获表彰情况表.html"); //总包项目负责人工程获表彰情况表
                GetQYZLDJAttachments("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.1.6企业在辽基本信息登记单.html"); // 企业在辽登记
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本"))
            {
                GetQYAttachments("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_4.1申请人基本情况表.html"); // 企业资质
                GetCWAttachments("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_5近年财务状况表.html"); // 企业财务状况
                GetYJAttachments("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_6近年完成的类似项目情况.html"); // 企业业绩
                GetZJXMAttachments("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_7正在施工的和新承接的项目情况.html"); // 企业在建项目
                GetZCBXMFZRAttachments("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_8.2主要人员简历表.html"); // 总包项目负责人
                GetQTGLRYAttachments("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_8.4其他主要项目管理人员简历表.html"); // 其他项目管理人员
                GetSSZCAttachments("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_9.2近年发生的诉讼和仲裁情况.html"); // 企业诉讼和仲裁
                GetHJAttachments("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_9.3近年申请人工程获奖情况表.html"); // 企业工程获奖
                GetXMJLHJAttachments("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_9.4近年项目经理工程获奖情况表.html"); // 总包项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_9.5近年项目经理获表彰情况表.html"); // 总包项目负责人工程获表彰情况表
                GetQYZLDJAttachments("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_4.3企业在辽基本信息登记单.html"); //企业在辽登记
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程监理招标文件示范文本"))
            {
                // From this supervision branch on, no registration-form section is built, so these
                // templates get eleven sections at most.
                GetQYAttachments("辽宁省房屋建筑和市政工程监理招标文件示范文本_091-1投标人基本情况表.html"); // 企业资质
                GetXMFZRAttachments("辽宁省房屋建筑和市政工程监理招标文件示范文本_121-4总监理工程师简历表.html"); // 项目负责人
                GetQTGLRYAttachments("辽宁省房屋建筑和市政工程监理招标文件示范文本_131-5其他主要项目管理人员简历表.html"); // 其他项目管理人员
                GetSQWTRAttachments("辽宁省房屋建筑和市政工程监理招标文件示范文本_06二、授权委托书.html"); // 授权委托人
                GetYJAttachments("辽宁省房屋建筑和市政工程监理招标文件示范文本_161（三）近年完成的类似项目情况表.html"); // 企业业绩
                GetZJXMAttachments("辽宁省房屋建筑和市政工程监理招标文件示范文本_171（四）正在监理的和新承接的项目情况.html"); // 企业在建项目
                GetCWAttachments("辽宁省房屋建筑和市政工程监理招标文件示范文本_151（二）近年财务状况表.html"); // 企业财务状况
                GetHJAttachments("辽宁省房屋建筑和市政工程监理招标文件示范文本_205-3近年投标人监理项目获奖情况表.html"); // 企业工程获奖
                GetSSZCAttachments("辽宁省房屋建筑和市政工程监理招标文件示范文本_195-2近年发生的诉讼和仲裁情况.html"); // 企业诉讼和仲裁
                GetXMJLHJAttachments("辽宁省房屋建筑和市政工程监理招标文件示范文本_215-4近年总监理工程师监理项目获奖情况表.html"); // 项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省房屋建筑和市政工程监理招标文件示范文本_225-5近年总监理工程师获表彰情况表.html"); // 项目负责人工程获表彰情况表
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程勘察招标文件示范文本"))
            {
                GetQYAttachments("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.1.1投标人基本情况表.html"); // 企业资质
                GetXMFZRAttachments("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.1.4项目负责人简历表.html"); // 项目负责人
                GetQTGLRYAttachments("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.1.5其他主要项目管理人员简历表.html"); // 其他项目管理人员
                GetSQWTRAttachments("辽宁省房屋建筑和市政工程勘察招标文件示范文本_2.2授权委托书.html"); // 授权委托人
                GetYJAttachments("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.3近年完成的类似项目情况表.html"); // 企业业绩
                GetZJXMAttachments("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.4正在勘察的和新承接的项目情况表.html"); // 企业在建项目
                GetCWAttachments("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.2近年财务状况表.html"); // 企业财务状况
                GetHJAttachments("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.5.3近年投标人工程获奖情况表.html"); // 企业工程获奖
                GetSSZCAttachments("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.5.2近年发生的诉讼和仲裁情况.html"); // 企业诉讼和仲裁
                GetXMJLHJAttachments("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.5.4近年项目负责人工程获奖情况表.html"); // 项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.5.5近年项目负责人获表彰情况表.html"); // 项目负责人获表彰
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程设计示范文本招标文件"))
            {
                GetQYAttachments("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.1.1投标人基本情况表.html"); // 企业资质
                GetXMFZRAttachments("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.1.4项目负责人简历表.html"); // 项目负责人
                GetQTGLRYAttachments("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.1.5其他主要项目管理人员简历表.html"); // 其他项目管理人员
                GetSQWTRAttachments("辽宁省房屋建筑和市政工程设计示范文本招标文件_2.2授权委托书.html"); // 授权委托人
                GetYJAttachments("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.3近年完成的类似项目情况表.html"); // 企业业绩
                GetZJXMAttachments("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.4正在设计的和新承接的项目情况表.html"); // 企业在建项目
                GetCWAttachments("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.2近年财务状况表.html"); // 企业财务状况
                GetHJAttachments("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.5.3近年投标人工程获奖情况表.html"); // 企业工程获奖
                GetSSZCAttachments("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.5.2近年发生的诉讼和仲裁情况.html"); // 企业诉讼和仲裁
                GetXMJLHJAttachments("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.5.4近年项目负责人工程获奖情况表.html"); // 项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.5.5近年项目负责人获表彰情况表.html"); // 项目负责人获表彰
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程材料采购招标文件示范文本"))
            {
                GetQYAttachments("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.1.1投标人基本情况表.html"); // 企业资质
                GetXMFZRAttachments("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.1.4项目负责人简历表.html"); // 项目负责人
                GetQTGLRYAttachments("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.1.5其他主要项目管理人员简历表.html"); // 其他项目管理人员
                GetSQWTRAttachments("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_2.2授权委托书.html"); // 授权委托人
                GetYJAttachments("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.3近年完成的类似项目情况表.html"); // 企业业绩
                GetZJXMAttachments("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.4正在供货和新承接的项目情况表.html"); // 企业在建项目
                GetCWAttachments("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.2近年财务状况表.html"); // 企业财务状况
                GetSSZCAttachments("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.5.2近年发生的诉讼和仲裁情况.html"); // 企业诉讼和仲裁
                GetHJAttachments("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.5.3近年投标人获奖情况表.html"); // 企业工程获奖
                GetXMJLHJAttachments("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.5.4近年项目负责人获奖情况表.html"); // 项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.5.5近年获表彰情况表.html"); // 项目负责人获表彰
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程设备采购招标文件示范文本"))
            {
                GetQYAttachments("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_081-1投标人基本情况表.html"); // 企业资质
                GetXMFZRAttachments("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_101-4项目负责人简历表.html"); // 项目负责人
                GetQTGLRYAttachments("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_111-5其他主要项目管理人员简历表.html"); // 其他项目管理人员
                GetSQWTRAttachments("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_05二、授权委托书.html"); // 授权委托人
                GetYJAttachments("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_130（三）近年完成的类似项目情况表.html"); // 企业业绩
                GetZJXMAttachments("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_140（四）正在供货和新承接的项目情况表.html"); // 企业在建项目
                GetCWAttachments("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_120（二）近年财务状况表.html"); // 企业财务状况
                GetSSZCAttachments("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_1505-2近年发生的诉讼和仲裁情况.html"); // 企业诉讼和仲裁
                GetHJAttachments("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_1505-3近年投标人获奖情况表.html"); // 企业工程获奖
                GetXMJLHJAttachments("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_1505-4近年项目负责人获奖情况表.html"); // 项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_1505-5近年获表彰情况表.html"); // 项目负责人获表彰
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程项目管理招标文件示范文本"))
            {
                GetQYAttachments("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.1.1投标人基本情况表.html"); // 企业资质
                GetXMFZRAttachments("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.1.4项目负责人简历表.html"); // 项目负责人
                GetQTGLRYAttachments("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.1.5其他主要项目管理人员简历表.html"); // 其他项目管理人员
                GetSQWTRAttachments("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_2.2授权委托书.html"); // 授权委托人
                GetYJAttachments("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.3近年完成的类似项目情况表.html"); // 企业业绩
                GetZJXMAttachments("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.4正在承接和新承接的项目情况表.html"); // 企业在建项目
                GetCWAttachments("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.2近年财务状况表.html"); // 企业财务状况
                GetSSZCAttachments("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.5.2近年发生的诉讼和仲裁情况.html"); // 企业诉讼和仲裁
                GetHJAttachments("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.5.3近年投标人项目管理获奖情况表.html"); // 企业工程获奖
                GetXMJLHJAttachments("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.5.4近年项目负责人项目管理获奖情况表.html"); // 项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.5.5近年项目负责人获表彰情况表.html"); // 项目负责人获表彰
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程造价咨询招标文件示范文本"))
            {
                GetQYAttachments("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.1.1投标人基本情况表.html"); // 企业资质
                GetXMFZRAttachments("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.1.4项目负责人简历表.html"); // 项目负责人
                GetQTGLRYAttachments("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.1.5其他主要项目管理人员简历表.html"); // 其他项目管理人员
                GetSQWTRAttachments("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_2.2授权委托书.html"); // 授权委托人
                GetYJAttachments("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.3近年完成的类似项目情况表.html"); // 企业业绩
                GetZJXMAttachments("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.4正在执行和新承接的项目情况表.html"); // 企业在建项目
                GetCWAttachments("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.2近年财务状况表.html"); // 企业财务状况
                GetHJAttachments("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.5.3近年投标人造价咨询获奖情况表.html"); // 企业工程获奖
                GetSSZCAttachments("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.5.2近年发生的诉讼和仲裁情况.html"); // 企业诉讼和仲裁
                GetXMJLHJAttachments("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.5.4近年项目负责人造价咨询获奖情况表.html"); // 项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.5.5近年项目负责人获表彰情况表.html"); // 项目负责人获表彰
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程其他服务招标文件示范文本"))
            {
                GetQYAttachments("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.1.1投标人基本情况表.html"); //企业资质
                GetXMFZRAttachments("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.1.4项目负责人简历表.html"); //项目负责人
                GetQTGLRYAttachments("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.1.5其他主要项目管理人员简历表.html"); //其他项目管理人员
                GetSQWTRAttachments("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_2.2授权委托书.html"); //授权委托人
                GetCWAttachments("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.2近年财务状况表.html"); //企业财务状况
                GetYJAttachments("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.3近年完成的类似项目情况表.html"); //企业业绩
                GetZJXMAttachments("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.4正在执行和新承接的项目情况表.html"); //企业在建项目
                GetSSZCAttachments("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.5.2近年发生的诉讼和仲裁情况.html"); //企业诉讼和仲裁
                GetHJAttachments("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.5.3近年投标人项目服务获奖情况表.html"); //企业工程获奖
                GetXMJLHJAttachments("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.5.4近年项目负责人项目服务获奖情况表.html"); //项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.5.5近年项目负责人获表彰情况表.html"); // 项目负责人获表彰
            }

            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程施工招标文件示范文本"))
            {//7-开标前附件
                GetQYAttachments("辽宁省农业农村工程施工招标文件示范文本_7.1.1投标人基本情况表.html"); //企业资质
                GetXMFZRAttachments("辽宁省农业农村工程施工招标文件示范文本_6.2项目经理简历表.html"); //项目负责人
                GetQTGLRYAttachments("辽宁省农业农村工程施工招标文件示范文本_6.4其他主要项目管理人员简历表.html"); //其他项目管理人员
                GetSQWTRAttachments("辽宁省农业农村工程施工招标文件示范文本_2.2授权委托书.html"); //授权委托人
                GetYJAttachments("辽宁省农业农村工程施工招标文件示范文本_7.3近年完成的类似项目情况.html"); //企业业绩信息
                GetZJXMAttachments("辽宁省农业农村工程施工招标文件示范文本_7.4正在施工的和新承接的项目情况.html"); //企业在建项目
                GetCWAttachments("辽宁省农业农村工程施工招标文件示范文本_7.2近年财务状况表.html"); //企业财务状况
                GetHJAttachments("辽宁省农业农村工程施工招标文件示范文本_7.5.3近年投标人工程获奖情况表.html"); //企业工程获奖
                GetSSZCAttachments("辽宁省农业农村工程施工招标文件示范文本_7.5.2近年发生的诉讼和仲裁情况.html"); //企业诉讼和仲裁
                GetXMJLHJAttachments("辽宁省农业农村工程施工招标文件示范文本_7.5.4近年项目经理工程获奖情况表.html"); //项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省农业农村工程施工招标文件示范文本_7.5.5近年项目经理获表彰情况表.html"); //项目负责人获表彰情况表
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程施工资格预审示范文本"))
            {
                // Here the authorised-agent section is built first. The call order only affects
                // the insertion order into GList; each builder still targets its own template and
                // data field.
                GetSQWTRAttachments("辽宁省农业农村工程施工资格预审示范文本_2.2授权委托书.html");
                GetQYAttachments("辽宁省农业农村工程施工资格预审示范文本_4.1申请人基本情况表.html");//企业资质
                GetXMFZRAttachments("辽宁省农业农村工程施工资格预审示范文本_8.2项目经理简历表.html");//项目负责人
                GetQTGLRYAttachments("辽宁省农业农村工程施工资格预审示范文本_8.4其他主要项目管理人员简历表.html");//其他项目管理人员
                GetCWAttachments("辽宁省农业农村工程施工资格预审示范文本_5近年财务状况表.html");//企业财务状况
                GetYJAttachments("辽宁省农业农村工程施工资格预审示范文本_6近年完成的类似项目情况.html");//企业业绩
                GetZJXMAttachments("辽宁省农业农村工程施工资格预审示范文本_7正在施工的和新承接的项目情况.html");//企业在建项目
                GetSSZCAttachments("辽宁省农业农村工程施工资格预审示范文本_9.2近年发生的诉讼和仲裁情况.html");//企业诉讼和仲裁
                GetHJAttachments("辽宁省农业农村工程施工资格预审示范文本_9.3近年申请人工程获奖情况表.html");//企业工程获奖
                GetXMJLHJAttachments("辽宁省农业农村工程施工资格预审示范文本_9.4近年项目经理工程获奖情况表.html");//项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省农业农村工程施工资格预审示范文本_9.5近年项目经理获表彰情况表.html");//项目负责人获表彰情况表
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程设计施工总承包招标文件示范文本"))
            {
                GetQYAttachments("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.1.4投标人基本情况表.html");//企业资质
                GetZCBXMFZRAttachments("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.1.2主要人员简历表.html");//总承包项目负责人
                GetQTGLRYAttachments("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.1.3其他主要项目管理人员简历表.html");//其他项目管理人员
                GetSQWTRAttachments("辽宁省农业农村工程设计施工总承包招标文件示范文本_2.2授权委托书.html");//授权委托人
                GetYJAttachments("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.4近年完成的类似项目情况表.html");//企业业绩
                GetZJXMAttachments("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.5正在实施的和新承接的项目情况表.html");//企业在建项目
                GetCWAttachments("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.3近年财务状况表.html");//企业财务状况
                GetHJAttachments("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.6.3近年投标人工程获奖情况表.html");//企业工程获奖
                GetSSZCAttachments("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.6.2近年发生的诉讼和仲裁情况.html");//企业诉讼和仲裁
                GetXMJLHJAttachments("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.6.4近年项目经理工程获奖情况表.html");//总承包项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.6.5近年项目经理获表彰情况表.html");//总承包项目负责人工程获表彰情况表
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村设计施工总承包资格预审文件示范文本"))
            {
                GetSQWTRAttachments("辽宁省农业农村设计施工总承包资格预审文件示范文本_2.2授权委托书.html");
                GetQYAttachments("辽宁省农业农村设计施工总承包资格预审文件示范文本_4.1申请人基本情况表.html");//企业资质
                GetCWAttachments("辽宁省农业农村设计施工总承包资格预审文件示范文本_5近年财务状况表.html");//企业财务状况
                GetYJAttachments("辽宁省农业农村设计施工总承包资格预审文件示范文本_6近年完成的类似项目情况.html");//企业业绩
                GetZJXMAttachments("辽宁省农业农村设计施工总承包资格预审文件示范文本_7正在施工的和新承接的项目情况.html");//企业在建项目
                GetZCBXMFZRAttachments("辽宁省农业农村设计施工总承包资格预审文件示范文本_8.2项目经理简历表.html");//总承包项目负责人
                GetQTGLRYAttachments("辽宁省农业农村设计施工总承包资格预审文件示范文本_8.4其他主要项目管理人员简历表.html");//其他项目管理人员
                GetSSZCAttachments("辽宁省农业农村设计施工总承包资格预审文件示范文本_9.2近年发生的诉讼和仲裁情况.html");//企业诉讼和仲裁
                GetHJAttachments("辽宁省农业农村设计施工总承包资格预审文件示范文本_9.3近年申请人工程获奖情况表.html");//企业工程获奖
                GetXMJLHJAttachments("辽宁省农业农村设计施工总承包资格预审文件示范文本_9.4近年项目经理工程获奖情况表.html");//总承包项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省农业农村设计施工总承包资格预审文件示范文本_9.5近年项目经理获表彰情况表.html");//总承包项目负责人工程获表彰情况表
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程监理招标文件示范文本"))
            {
                GetQYAttachments("辽宁省农业农村工程监理招标文件示范文本_091-1投标人基本情况表.html");//企业资质
                GetXMFZRAttachments("辽宁省农业农村工程监理招标文件示范文本_121-4总监理工程师简历表.html");//项目负责人
                GetQTGLRYAttachments("辽宁省农业农村工程监理招标文件示范文本_131-5其他主要项目管理人员简历表.html");//其他项目管理人员
                GetSQWTRAttachments("辽宁省农业农村工程监理招标文件示范文本_06二、授权委托书.html");//授权委托人
                GetYJAttachments("辽宁省农业农村工程监理招标文件示范文本_161（三）近年完成的类似项目情况表.html");//企业业绩
                GetZJXMAttachments("辽宁省农业农村工程监理招标文件示范文本_171（四）正在监理的和新承接的项目情况.html");//企业在建项目
                GetCWAttachments("辽宁省农业农村工程监理招标文件示范文本_151（二）近年财务状况表.html");//企业财务状况
                GetHJAttachments("辽宁省农业农村工程监理招标文件示范文本_205-3近年投标人监理项目获奖情况表.html");//企业工程获奖
                GetSSZCAttachments("辽宁省农业农村工程监理招标文件示范文本_195-2近年发生的诉讼和仲裁情况.html");//企业诉讼和仲裁
                GetXMJLHJAttachments("辽宁省农业农村工程监理招标文件示范文本_215-4近年总监理工程师监理项目获奖情况表.html");//项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省农业农村工程监理招标文件示范文本_225-5近年总监理工程师获表彰情况表.html");//项目负责人工程获表彰情况表
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程设备材料采购招标文件示范文本"))
            {
                // This branch builds only eight sections. The award and honour sections are never
                // queued for it, so any values stored for them are left alone.
                GetQYAttachments("辽宁省农业农村工程设备材料采购招标文件示范文本_7.1.1投标人基本情况表.html");//企业资质
                GetXMFZRAttachments("辽宁省农业农村工程设备材料采购招标文件示范文本_7.1.4项目负责人简历表.html");//项目负责人
                GetQTGLRYAttachments("辽宁省农业农村工程设备材料采购招标文件示范文本_7.1.5其他主要项目管理人员简历表.html");//其他项目管理人员
                GetSQWTRAttachments("辽宁省农业农村工程设备材料采购招标文件示范文本_2.2授权委托书.html");//授权委托人
                GetYJAttachments("辽宁省农业农村工程设备材料采购招标文件示范文本_7.3近年完成的类似项目情况表.html");//企业业绩
                GetZJXMAttachments("辽宁省农业农村工程设备材料采购招标文件示范文本_7.4正在供货和新承接的项目情况表.html");//企业在建项目
                GetCWAttachments("辽宁省农业农村工程设备材料采购招标文件示范文本_7.2近年财务状况表.html");//企业财务状况
                GetSSZCAttachments("辽宁省农业农村工程设备材料采购招标文件示范文本_7.5.2近年发生的诉讼和仲裁情况.html");//企业诉讼和仲裁
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程勘察设计招标文件示范文本"))
            {
                GetQYAttachments("辽宁省农业农村工程勘察设计招标文件示范文本_6.1.1投标人基本情况表.html");//企业资质
                GetXMFZRAttachments("辽宁省农业农村工程勘察设计招标文件示范文本_6.1.4项目负责人简历表.html");//项目负责人
                GetQTGLRYAttachments("辽宁省农业农村工程勘察设计招标文件示范文本_6.1.5其他主要项目管理人员简历表.html");//其他项目管理人员
                GetSQWTRAttachments("辽宁省农业农村工程勘察设计招标文件示范文本_2.2授权委托书.html");//授权委托人
                GetYJAttachments("辽宁省农业农村工程勘察设计招标文件示范文本_6.3近年完成的类似项目情况表.html");//企业业绩
                GetZJXMAttachments("辽宁省农业农村工程勘察设计招标文件示范文本_6.4正在承接的和新承接的项目情况表.html");//企业在建项目
                GetCWAttachments("辽宁省农业农村工程勘察设计招标文件示范文本_6.2近年财务状况表.html");//企业财务状况
                GetHJAttachments("辽宁省农业农村工程勘察设计招标文件示范文本_6.5.3近年投标人工程获奖情况表.html");//企业工程获奖
                GetSSZCAttachments("辽宁省农业农村工程勘察设计招标文件示范文本_6.5.2近年发生的诉讼和仲裁情况.html");//企业诉讼和仲裁
                GetXMJLHJAttachments("辽宁省农业农村工程勘察设计招标文件示范文本_6.5.4近年项目负责人工程获奖情况表.html");//项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省农业农村工程勘察设计招标文件示范文本_6.5.5近年项目负责人获表彰情况表.html");//项目负责人获表彰
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程项目管理招标文件示范文本"))
            {
                GetSQWTRAttachments("辽宁省农业农村工程项目管理招标文件示范文本_2.2授权委托书.html");
                GetQYAttachments("辽宁省农业农村工程项目管理招标文件示范文本_6.1.1投标人基本情况表.html");//企业资质
                GetXMFZRAttachments("辽宁省农业农村工程项目管理招标文件示范文本_6.1.4项目负责人简历表.html");//项目负责人
                GetQTGLRYAttachments("辽宁省农业农村工程项目管理招标文件示范文本_6.1.5其他主要项目管理人员简历表.html");//其他项目管理人员
                GetCWAttachments("辽宁省农业农村工程项目管理招标文件示范文本_6.2近年财务状况表.html");//企业财务状况
                GetYJAttachments("辽宁省农业农村工程项目管理招标文件示范文本_6.3近年完成的类似项目情况表.html");//企业业绩
                GetZJXMAttachments("辽宁省农业农村工程项目管理招标文件示范文本_6.4正在承接和新承接的项目情况表.html");//企业在建项目
                GetSSZCAttachments("辽宁省农业农村工程项目管理招标文件示范文本_6.5.2近年发生的诉讼和仲裁情况.html");//企业诉讼和仲裁
                GetHJAttachments("辽宁省农业农村工程项目管理招标文件示范文本_6.5.3近年投标人项目管理获奖情况表.html");//企业工程获奖
                GetXMJLHJAttachments("辽宁省农业农村工程项目管理招标文件示范文本_6.5.4近年项目负责人项目管理获奖情况表.html");//项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省农业农村工程项目管理招标文件示范文本_6.5.5近年项目负责人获表彰情况表.html");//项目负责人获表彰
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程其他服务类招标文件示范文本"))
            {
                GetSQWTRAttachments("辽宁省农业农村工程其他服务类招标文件示范文本_2.2授权委托书.html");
                GetQYAttachments("辽宁省农业农村工程其他服务类招标文件示范文本_6.1.1投标人基本情况表.html");//企业资质
                GetXMFZRAttachments("辽宁省农业农村工程其他服务类招标文件示范文本_6.1.4项目负责人简历表.html");//项目负责人
                GetQTGLRYAttachments("辽宁省农业农村工程其他服务类招标文件示范文本_6.1.5其他主要项目管理人员简历表.html");//其他项目管理人员
                GetCWAttachments("辽宁省农业农村工程其他服务类招标文件示范文本_6.2近年财务状况表.html");//企业财务状况
                GetYJAttachments("辽宁省农业农村工程其他服务类招标文件示范文本_6.3近年完成的类似项目情况表.html");//企业业绩
                GetZJXMAttachments("辽宁省农业农村工程其他服务类招标文件示范文本_6.4正在承接和新承接的项目情况表.html");//企业在建项目
                GetSSZCAttachments("辽宁省农业农村工程其他服务类招标文件示范文本_6.5.2近年发生的诉讼和仲裁情况.html");//企业诉讼和仲裁
                GetHJAttachments("辽宁省农业农村工程其他服务类招标文件示范文本_6.5.3近年投标人项目服务获奖情况表.html");//企业工程获奖
                GetXMJLHJAttachments("辽宁省农业农村工程其他服务类招标文件示范文本_6.5.4近年项目负责人项目服务获奖情况表.html");//项目负责人工程获奖
                GetXMJLRYBZAttachments("辽宁省农业农村工程其他服务类招标文件示范文本_6.5.5近年项目负责人获表彰情况表.html");//项目负责人获表彰
            }

            // Runs after every builder of the chosen branch, so GList already holds the complete
            // set of changed sections when the download task starts.
            PrepareDownList();
        }

        #region 文档分解
        //企业资质附件
        static void GetQYAttachments(string htmlFile)
        {
            // Builds the company-qualification section. Each company in G7BRIRALIN.企业 becomes one
            // AttachmentInfo titled with its 企业名称. Its FJ list collects, in a fixed order, the
            // items that are selected and have a non-empty 获取地址 from six lists: basic
            // certificates, qualifications, business qualifications, safety certificates,
            // management-system certificates and other materials.
            var attachInfos = new ObservableCollection<AttachmentInfo>();

            foreach (QYK企业 qykqy in G7BRIRALIN.企业)
            {
                AttachmentInfo attachInfo = new AttachmentInfo();
                attachInfo.Title = qykqy.企业名称;

                //基本证件
                var jbzjAttachments = qykqy.基本证件.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                if (jbzjAttachments != null && jbzjAttachments.Count() > 0)
                {
                    foreach (var jbzj in jbzjAttachments)
                    {
                        AttachmentFJ file = new AttachmentFJ();
                        // The ID joins the company name and the item's 唯一标识, then strips spaces
                        // and characters not allowed in file names. Example: name "A B" with
                        // identifier "k1" gives "A B_k1", which becomes "AB_k1".
                        file.ID = GetLegalFileName(qykqy.企业名称 + "_" + jbzj.唯一标识);
                        file.url = jbzj.获取地址;
                        file.Title = jbzj.材料名称.Trim();
                        // The same file name is used as the download target, the conversion input
                        // and the merge lookup in one shared folder. Two items with the same ID
                        // therefore overwrite each other's download.
                        file.File = file.ID + ".pdf";
                        attachInfo.FJ.Add(file);
                    }
                }

                //企业资质
                var qyzzAttachments = qykqy.企业资质.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                if (qyzzAttachments != null && qyzzAttachments.Count() > 0)
                {
                    foreach (var qyzz in qyzzAttachments)
                    {
                        AttachmentFJ file = new AttachmentFJ();
                        file.ID = GetLegalFileName(qykqy.企业名称 + "_" + qyzz.唯一标识);
                        file.url = qyzz.获取地址;
                        file.Title = qyzz.材料名称.Trim();
                        file.File = file.ID + ".pdf";
                        attachInfo.FJ.Add(file);
                    }
                }

                //企业经营资质
                var qyjyzzAttachments = qykqy.企业经营资质.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                if (qyjyzzAttachments != null && qyjyzzAttachments.Count() > 0)
                {
                    foreach (var qyjyzz in qyjyzzAttachments)
                    {
                        AttachmentFJ file = new AttachmentFJ();
                        file.ID = GetLegalFileName(qykqy.企业名称 + "_" + qyjyzz.唯一标识);
                        file.url = qyjyzz.获取地址;
                        file.Title = qyjyzz.材料名称.Trim();
                        file.File = file.ID + ".pdf";
                        attachInfo.FJ.Add(file);
                    }
                }

                //安全生产考核合格证
                var aqscAttachments = qykqy.安全生产考核合格证列表.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                if (aqscAttachments != null && aqscAttachments.Count() > 0)
                {
                    foreach (var aqsc in aqscAttachments)
                    {
                        AttachmentFJ file = new AttachmentFJ();
                        file.ID = GetLegalFileName(qykqy.企业名称 + "_" + aqsc.唯一标识);
                        file.url = aqsc.获取地址;
                        // The safety-certificate and management-system lists take their title from
                        // 证书名称; the other company lists use 材料名称. Trim throws if that name is
                        // null.
                        file.Title = aqsc.证书名称.Trim();
                        file.File = file.ID + ".pdf";
                        attachInfo.FJ.Add(file);
                    }
                }

                //企业管理体系认证
                var qyglAttachments = qykqy.管理体系认证.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                if (qyglAttachments != null && qyglAttachments.Count() > 0)
                {
                    foreach (var qygl in qyglAttachments)
                    {
                        AttachmentFJ file = new AttachmentFJ();
                        file.ID = GetLegalFileName(qykqy.企业名称 + "_" + qygl.唯一标识);
                        file.url = qygl.获取地址;
                        file.Title = qygl.证书名称.Trim();
                        file.File = file.ID + ".pdf";
                        attachInfo.FJ.Add(file);
                    }
                }                

                //企业其他材料
                var qyqtAttachments = qykqy.企业其他材料.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                if (qyqtAttachments != null && qyqtAttachments.Count() > 0)
                {
                    foreach (var qyqt in qyqtAttachments)
                    {
                        AttachmentFJ file = new AttachmentFJ();
                        file.ID = GetLegalFileName(qykqy.企业名称 + "_" + qyqt.唯一标识);
                        file.url = qyqt.获取地址;
                        file.Title = qyqt.材料名称.Trim();
                        file.File = file.ID + ".pdf";
                        attachInfo.FJ.Add(file);
                    }
                }

                // A company that contributes no files is left out, so the merged PDF gets no empty
                // outline group for it.
                if (attachInfo.FJ.Count() > 0)
                    attachInfos.Add(attachInfo);
            }

            // The list is sent even when it is empty. A section whose selections were all cleared
            // therefore differs from the stored value, gets queued, and has its node's attachments
            // cleared by DownLoadAndMergeList.
            SendToDownloadList(htmlFile, "企业资质附件", "企业资质信息列表", attachInfos);
        }


        //企业在辽登记附件
        static void GetQYZLDJAttachments(string htmlFile)
        {
            // Builds the provincial-registration section in the same way as GetQYAttachments, but
            // only from basic certificates whose 材料名称 is exactly "在辽登记附件". The comparison is exact
            // and untrimmed, so a stored name with stray spaces is not picked up.
            var attachInfos = new ObservableCollection<AttachmentInfo>();

            foreach (QYK企业 qykqy in G7BRIRALIN.企业)
            {
                AttachmentInfo attachInfo = new AttachmentInfo();
                attachInfo.Title = qykqy.企业名称;

                //基本证件
                var jbzjAttachments = qykqy.基本证件.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址) && p.材料名称 == "在辽登记附件");
                if (jbzjAttachments != null && jbzjAttachments.Count() > 0)
                {
                    foreach (var jbzj in jbzjAttachments)
                    {
                        AttachmentFJ file = new AttachmentFJ();
                        file.ID = GetLegalFileName(qykqy.企业名称 + "_" + jbzj.唯一标识);
                        file.url = jbzj.获取地址;
                        file.Title = jbzj.材料名称.Trim();
                        file.File = file.ID + ".pdf";
                        attachInfo.FJ.Add(file);
                    }
                }

                if (attachInfo.FJ.Count() > 0)
                    attachInfos.Add(attachInfo);
            }

            SendToDownloadList(htmlFile, "企业在辽登记附件", "企业在辽登记附件列表", attachInfos);
        }

        //从一个人员集合中获取需要下载的文件
        static void GetRYInfo(ObservableCollection<QYK人员> ryInfos, ObservableCollection<AttachmentInfo> attachInfos, bool hasBaseAttachments = false,
            bool hasInsurance = false, bool hasPerformance = false, bool hasOthers = false)
        {
            // Shared worker for every personnel section. It appends to the caller's attachInfos
            // instead of creating a list, so several calls can build one section together. A null
            // or empty person list returns without adding anything.
            if (ryInfos == null || ryInfos.Count() == 0)
                return;

            foreach (QYK人员 qyry in ryInfos)
            {
                // Each person gets one AttachmentInfo titled with 姓名. A person who is passed in
                // twice, for example through two role lists, gets two groups with identical file
                // IDs.
                AttachmentInfo attachInfo = new AttachmentInfo();
                attachInfo.Title = qyry.姓名;

                //基本证件
                if (hasBaseAttachments == true)
                {
                    var jbzjAttachments = qyry.基本证件.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                    if (jbzjAttachments != null && jbzjAttachments.Count() > 0)
                    {
                        foreach (var jbzj in jbzjAttachments)
                        {
                            AttachmentFJ file = new AttachmentFJ();
                            // Personnel file IDs use the person's 唯一标识 rather than the name.
                            // Example: person "p1" with item "m 2" gives "p1_m 2", which becomes
                            // "p1_m2".
                            file.ID = GetLegalFileName(qyry.唯一标识 + "_" + jbzj.唯一标识);
                            file.url = jbzj.获取地址;
                            file.Title = jbzj.材料名称.Trim();
                            file.File = file.ID + ".pdf";
                            attachInfo.FJ.Add(file);
                        }
                    }
                }

                //社保信息
                if (hasInsurance == true)
                {
                    // Social-insurance items are included only when hasInsurance is set. Their
                    // title is the insured employer's name, 参保单位名称.
                    var sbzjAttachments = qyry.社保信息.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                    if (sbzjAttachments != null && sbzjAttachments.Count() > 0)
                    {
                        foreach (var sbzj in sbzjAttachments)
                        {
                            AttachmentFJ file = new AttachmentFJ();
                            file.ID = GetLegalFileName(qyry.唯一标识 + "_" + sbzj.唯一标识);
                            file.url = sbzj.获取地址;
                            file.Title = sbzj.参保单位名称.Trim();
                            file.File = file.ID + ".pdf";
                            attachInfo.FJ.Add(file);
                        }
                    }
                }

                //人员其他信息
                if (hasOthers == true)
                {
                    //专业技术职称
                    var zyjszcAttachments = qyry.专业技术职称.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                    // The hasOthers flag switches on five lists together: titles, registered
                    // practice qualifications, post qualifications, site-management certificates
                    // and special-operation certificates. Each list contributes its selected items
                    // that have an address.
                    if (zyjszcAttachments != null && zyjszcAttachments.Count() > 0)
                    {
                        foreach (var zyjszc in zyjszcAttachments)
                        {
                            AttachmentFJ file = new AttachmentFJ();
                            file.ID = GetLegalFileName(qyry.唯一标识 + "_" + zyjszc.唯一标识);
                            file.url = zyjszc.获取地址;
                            file.Title = zyjszc.职称专业.Trim();
                            file.File = file.ID + ".pdf";
                            attachInfo.FJ.Add(file);
                        }
                    }

                    //注册执业资格
                    var zczyzgAttachments = qyry.注册执业资格.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                    if (zczyzgAttachments != null && zczyzgAttachments.Count() > 0)
                    {
                        foreach (var zczyzg in zczyzgAttachments)
                        {
                            AttachmentFJ file = new AttachmentFJ();
                            file.ID = GetLegalFileName(qyry.唯一标识 + "_" + zczyzg.唯一标识);
                            file.url = zczyzg.获取地址;
                            file.Title = zczyzg.注册执业名称.Trim();
                            file.File = file.ID + ".pdf";
                            attachInfo.FJ.Add(file);
                        }
                    }

                    //职业岗位资格
                    var zygwzgAttachments = qyry.职业岗位资格.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                    if (zygwzgAttachments != null && zygwzgAttachments.Count() > 0)
                    {
                        foreach (var zygwzg in zygwzgAttachments)
                        {
                            AttachmentFJ file = new AttachmentFJ();
                            file.ID = GetLegalFileName(qyry.唯一标识 + "_" + zygwzg.唯一标识);
                            file.url = zygwzg.获取地址;
                            file.Title = zygwzg.证书名称.Trim();
                            file.File = file.ID + ".pdf";
                            attachInfo.FJ.Add(file);
                        }
                    }

                    //施工现场管理人员
                    var sgxcAttachments = qyry.施工现场管理人员.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                    if (sgxcAttachments != null && sgxcAttachments.Count() > 0)
                    {
                        foreach (var sgxc in sgxcAttachments)
                        {
                            AttachmentFJ file = new AttachmentFJ();
                            file.ID = GetLegalFileName(qyry.唯一标识 + "_" + sgxc.唯一标识);
                            file.url = sgxc.获取地址;
                            file.Title = sgxc.证书名称.Trim();
                            file.File = file.ID + ".pdf";
                            attachInfo.FJ.Add(file);
                        }
                    }

                    //特种作业资格
                    var tzzygzgAttachments = qyry.特种作业资格.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                    if (tzzygzgAttachments != null && tzzygzgAttachments.Count() > 0)
                    {
                        foreach (var tzygzg in tzzygzgAttachments)
                        {
                            AttachmentFJ file = new AttachmentFJ();
                            file.ID = GetLegalFileName(qyry.唯一标识 + "_" + tzygzg.唯一标识);
                            file.url = tzygzg.获取地址;
                            file.Title = tzygzg.证书名称.Trim();
                            file.File = file.ID + ".pdf";
                            attachInfo.FJ.Add(file);
                        }
                    }
                }

                //业绩情况
                if (hasPerformance == true)
                {
                    // Performance records are filtered only on 是否选中. The address check is applied
                    // to each record's own attachments, so a selected record with no usable
                    // attachment adds nothing.
                    var yjllAttachments = qyry.业绩情况.Where(p => p.是否选中 == true);
                    if (yjllAttachments != null && yjllAttachments.Count() > 0)
                    {
                        foreach (var yj in yjllAttachments)
                        {
                            var ks = yj.附件.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                            if (ks != null && ks.Count() > 0)
                            {
                                foreach (var a in ks)
                                {
                                    AttachmentFJ file = new AttachmentFJ();
                                    // The ID has three parts so that the same attachment under
                                    // different people or projects gets a different name. Example:
                                    // "p1", "y7", "a3" gives "p1_y7_a3".
                                    file.ID = GetLegalFileName(qyry.唯一标识 + "_" + yj.唯一标识 + "_" + a.唯一标识);
                                    file.url = a.获取地址;
                                    // This title keeps the person and project names so the merged
                                    // outline shows whose project each page belongs to. It is
                                    // display text only and is not cleaned for use as a file name.
                                    file.Title = qyry.姓名 + "_" + yj.项目名称 + "_" + a.材料名称.Trim();
                                    file.File = file.ID + ".pdf";
                                    attachInfo.FJ.Add(file);
                                }
                            }
                        }
                    }
                }

                // A person with no qualifying files is dropped, in the same way as companies
                // above.
                if (attachInfo.FJ.Count() > 0)
                    attachInfos.Add(attachInfo);
            }

        }

        //项目管理机构附件 施工 监理 设计标 
        static void GetXMGLJGAttachments(string htmlFile)//设计
        {
            // Builds one combined section from the selected project leaders followed by the
            // selected other managers. It uses only basic certificates and insurance, with no
            // performance or other certificates.
            var attachInfos = new ObservableCollection<AttachmentInfo>();

            // 项目负责人
            var xmfzrFz = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人);
            var xmfzrRY = xmfzrFz?.Where(p => p.是否选中 == true);
            // ReadSelect's result is filtered on 是否选中 and copied into a new collection, because
            // GetRYInfo takes an ObservableCollection.
            GetRYInfo(new ObservableCollection<QYK人员>(xmfzrRY), attachInfos, true, true);

            //其他主要人员
            var qtglry = G7BRIRALIN.企业.ReadSelect(p => p.项目管理人员);
            var qtglryInfo = qtglry?.Where(p => p.是否选中 == true);
            GetRYInfo(new ObservableCollection<QYK人员>(qtglryInfo), attachInfos, true, true);

            SendToDownloadList(htmlFile, "项目管理机构附件", "项目管理机构附件列表", attachInfos);
        }

        //项目负责人附件  设计/施工/监理/勘察标
        static void GetXMFZRAttachments(string htmlFile)//施工
        {
            // Project-leader section: all four flags are set, so basic certificates, insurance,
            // performance and the five other certificate lists are all included.
            var attachInfos = new ObservableCollection<AttachmentInfo>();

            var xmfzrFz = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人);
            var xmfzrRy = xmfzrFz?.Where(p => p.是否选中 == true);
            GetRYInfo(new ObservableCollection<QYK人员>(xmfzrRy), attachInfos, true, true, true, true);

            SendToDownloadList(htmlFile, "项目负责人附件", "项目负责人附件列表", attachInfos);
        }


        //其他管理人员附件 //施工标
        static void GetQTGLRYAttachments(string htmlFile)
        {
            // Other-manager section: the flags include everything except performance records.
            var attachInfos = new ObservableCollection<AttachmentInfo>();

            var qtglryFz = G7BRIRALIN.企业.ReadSelect(p => p.项目管理人员);
            var qtglryInfo = qtglryFz?.Where(p => p.是否选中 == true);
            GetRYInfo(new ObservableCollection<QYK人员>(qtglryInfo), attachInfos, true, true, false, true);

            SendToDownloadList(htmlFile, "其他管理人员附件", "其他管理人员附件列表", attachInfos);
        }

        //总承包项目管理机构附件
        static void GetZCBXMGLJGAttachments(string htmlFile)//设计
        {
            // General-contract variant of the management section. It appends, in order, the
            // project leaders, design, construction and procurement leaders, and other managers
            // into one list, using basic certificates and insurance only.
            var attachInfos = new ObservableCollection<AttachmentInfo>();

            // 项目负责人
            var xmfzrFz = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人);
            var xmfzrRy = xmfzrFz?.Where(p => p.是否选中 == true);
            GetRYInfo(new ObservableCollection<QYK人员>(xmfzrRy), attachInfos, true, true);

            //设计负责人
            var sjfzrFz = G7BRIRALIN.企业.ReadSelect(p => p.设计负责人列表);
            var sjfzrRy = sjfzrFz?.Where(p => p.是否选中 == true);
            GetRYInfo(new ObservableCollection<QYK人员>(sjfzrRy), attachInfos, true, true);

            //施工负责人
            var sgfzrFz = G7BRIRALIN.企业.ReadSelect(p => p.施工负责人列表);
            var sgfzrRy = sgfzrFz?.Where(p => p.是否选中 == true);
            GetRYInfo(new ObservableCollection<QYK人员>(sgfzrRy), attachInfos, true, true);

            //采购负责人
            var cgfzrFz = G7BRIRALIN.企业.ReadSelect(p => p.采购负责人列表);
            var cgfzrRy = cgfzrFz?.Where(p => p.是否选中 == true);
            GetRYInfo(new ObservableCollection<QYK人员>(cgfzrRy), attachInfos, true, true);

            //其他主要人员
            var qtglryFz = G7BRIRALIN.企业.ReadSelect(p => p.项目管理人员);
            var qtglryInfo = qtglryFz?.Where(p => p.是否选中 == true);
            GetRYInfo(new ObservableCollection<QYK人员>(qtglryInfo), attachInfos, true, true);

            // Its attachName matches GetXMGLJGAttachments but its data field differs. The two must
            // not both be queued in one run, or GList.Add throws.
            SendToDownloadList(htmlFile, "项目管理机构附件", "总承包项目管理机构附件列表", attachInfos);
        }


        //总承包项目负责人附件
        static void GetZCBXMFZRAttachments(string htmlFile)//设计
        {
            // General-contract project-leader section. It combines the project, design,
            // construction and procurement leaders with all four flags. Someone selected in more
            // than one role is downloaded once per role, into the same file name.
            var attachInfos = new ObservableCollection<AttachmentInfo>();

            /*总包项目负责人*/
            var xmfzrFz = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人);
            var xmfzrRy = xmfzrFz?.Where(p => p.是否选中 == true);
            GetRYInfo(new ObservableCollection<QYK人员>(xmfzrRy), attachInfos, true, true, true, true);
            
            //设计负责人
            var sjfzrFz = G7BRIRALIN.企业.ReadSelect(p => p.设计负责人列表);
            var sjfzrRy = sjfzrFz?.Where(p => p.是否选中 == true);
            GetRYInfo(new ObservableCollection<QYK人员>(sjfzrRy), attachInfos, true, true, true, true);

            //施工负责人
            var sgfzrFz = G7BRIRALIN.企业.ReadSelect(p => p.施工负责人列表);
            var sgfzrRy = sgfzrFz?.Where(p => p.是否选中 == true);
            GetRYInfo(new ObservableCollection<QYK人员>(sgfzrRy), attachInfos, true, true, true, true);

            //采购负责人
            var cgfzrFz = G7BRIRALIN.企业.ReadSelect(p => p.采购负责人列表);
            var cgfzrRy = cgfzrFz?.Where(p => p.是否选中 == true);
            GetRYInfo(new ObservableCollection<QYK人员>(cgfzrRy), attachInfos, true, true, true, true);

            // Shares its attachName with GetXMFZRAttachments, which is safe only because no branch
            // calls both.
            SendToDownloadList(htmlFile, "项目负责人附件", "总承包项目负责人附件列表", attachInfos);
        }

        //法定代表人附件
        static void GetFRAttachments(string htmlFile)
        {
            // Legal-representative section. It ignores 是否选中 and takes every basic certificate with
            // an address whose 材料名称 is exactly one of the two ID-card side names.
            var attachInfos = new ObservableCollection<AttachmentInfo>();

            foreach (QYK企业 qy in G7BRIRALIN.企业)
            {
                AttachmentInfo attachInfo = new AttachmentInfo();
                attachInfo.Title = qy.企业名称;

                //基本证件
                var jbzjAttachments = qy.基本证件.Where(p => !string.IsNullOrEmpty(p.获取地址));
                if (jbzjAttachments != null && jbzjAttachments.Count() > 0)
                {
                    foreach (var jbzj in jbzjAttachments)
                    {
                        if (jbzj.材料名称 == "法人身份证正面" || jbzj.材料名称 == "法人身份证背面")
                        {
                            AttachmentFJ file = new AttachmentFJ();
                            file.ID = GetLegalFileName(qy.企业名称 + "_" + jbzj.唯一标识);
                            file.url = jbzj.获取地址;
                            file.Title = jbzj.材料名称.Trim();
                            file.File = file.ID + ".pdf";
                            attachInfo.FJ.Add(file);
                        }
                    }
                }
                if (attachInfo.FJ.Count() > 0)
                    attachInfos.Add(attachInfo);
            }
            SendToDownloadList(htmlFile, "法定代表人附件", "法定代表人附件列表", attachInfos);
        }

        //授权委托人附件
        static void GetSQWTRAttachments(string htmlFile)
        {
            // Authorised-agent section: basic certificates only, with no insurance, performance or
            // other lists.
            var attachInfos = new ObservableCollection<AttachmentInfo>();
            var sqwtrEntry = G7BRIRALIN.企业.ReadSelect(p => p.授权委托人);
            var sqwtrInfo = sqwtrEntry?.Where(p => p.是否选中 == true);
            GetRYInfo(new ObservableCollection<QYK人员>(sqwtrInfo), attachInfos, true, false);
            SendToDownloadList(htmlFile, "授权委托人附件", "授权委托人列表", attachInfos);
        }

        //业绩信息附件
        static void GetYJAttachments(string htmlFile)
        {
            // Company-performance section. Each selected project becomes one AttachmentInfo titled
            // with 项目名称, holding its selected attachments that have an address. Projects without
            // such attachments are skipped.
            var attachInfos = new ObservableCollection<AttachmentInfo>();

            var yjInfo = G7BRIRALIN.企业.ReadSelect(p => p.企业业绩);
            var ks = yjInfo?.Where(p => p.是否选中 == true);
            if (ks != null && ks.Count() > 0)
            {
                foreach (var yj in ks)
                {
                    AttachmentInfo attachInfo = new AttachmentInfo();
                    attachInfo.Title = yj.项目名称;
                    var a = yj.附件.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                    if (a != null && a.Count() > 0)
                    {
                        foreach (var x in a)
                        {
                            AttachmentFJ file = new AttachmentFJ();
                            // The ID combines the project and attachment identifiers without any
                            // company name, so it does not depend on which company the project
                            // belongs to.
                            file.ID = GetLegalFileName(yj.唯一标识 + "_" + x.唯一标识);
                            file.url = x.获取地址;
                            file.Title = x.材料名称.Trim();
                            file.File = file.ID + ".pdf";
                            attachInfo.FJ.Add(file);
                        }
                    }
                    if (attachInfo.FJ.Count() > 0)
                        attachInfos.Add(attachInfo);
                }
            }
            SendToDownloadList(htmlFile, "业绩信息附件", "业绩信息附件列表", attachInfos);
        }

        //在建项目信息附件
        static void GetZJXMAttachments(string htmlFile)
        {
            // Ongoing-project section, built the same way as the performance section, from
            // 正在施工项目和新承接项目情况.
            var attachInfos = new ObservableCollection<AttachmentInfo>();

            var zjxmInfo = G7BRIRALIN.企业.ReadSelect(p => p.正在施工项目和新承接项目情况);
            var ks = zjxmInfo?.Where(p => p.是否选中 == true);
            if (ks != null && ks.Count() > 0)
            {
                foreach (var zjxm in ks)
                {
                    AttachmentInfo attachInfo = new AttachmentInfo();
                    attachInfo.Title = zjxm.项目名称;
                    var a = zjxm.附件.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                    if (a != null && a.Count() > 0)
                    {
                        foreach (var x in a)
                        {
                            AttachmentFJ file = new AttachmentFJ();
                            file.ID = GetLegalFileName(zjxm.唯一标识 + "_" + x.唯一标识);
                            file.url = x.获取地址;
                            file.Title = x.材料名称.Trim();
                            file.File = file.ID + ".pdf";
                            attachInfo.FJ.Add(file);
                        }
                    }
                    if (attachInfo.FJ.Count() > 0)
                        attachInfos.Add(attachInfo);
                }
            }
            SendToDownloadList(htmlFile, "在建项目信息附件", "在建项目信息附件列表", attachInfos);
        }

        //财务状况附件
        static void GetCWAttachments(string htmlFile)
        {
            // Financial section: one group per selected year, titled with 年份, holding that year's
            // selected attachments that have an address.
            var attachInfos = new ObservableCollection<AttachmentInfo>();

            var cwInfo = G7BRIRALIN.企业.ReadSelect(p => p.财务状况);
            var ks = cwInfo?.Where(p => p.是否选中 == true);
            if (ks != null && ks.Count() > 0)
            {
                foreach (var cw in ks)
                {
                    AttachmentInfo attachInfo = new AttachmentInfo();
                    attachInfo.Title = cw.年份;
                    var a = cw.附件.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                    if (a != null && a.Count() > 0)
                    {
                        foreach (var x in a)
                        {
                            AttachmentFJ file = new AttachmentFJ();
                            file.ID = GetLegalFileName(cw.唯一标识 + "_" + x.唯一标识);
                            file.url = x.获取地址;
                            file.Title = x.材料名称.Trim();
                            file.File = file.ID + ".pdf";
                            attachInfo.FJ.Add(file);
                        }
                    }
                    if (attachInfo.FJ.Count() > 0)
                        attachInfos.Add(attachInfo);
                }
            }
            SendToDownloadList(htmlFile, "财务状况附件", "财务状况附件列表", attachInfos);
        }

        //获奖情况附件
        static void GetHJAttachments(string htmlFile)
        {
            // Company-award section: one group per selected award, titled with 标段名称.
            var attachInfos = new ObservableCollection<AttachmentInfo>();
            var hjInfo = G7BRIRALIN.企业.ReadSelect(p => p.工程获奖);
            var ks = hjInfo?.Where(p => p.是否选中 == true);
            if (ks != null && ks.Count() > 0)
            {
                foreach (var hj in ks)
                {
                    AttachmentInfo attachInfo = new AttachmentInfo();
                    attachInfo.Title = hj.标段名称;
                    var a = hj.附件.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                    if (a != null && a.Count() > 0)
                    {
                        foreach (var x in a)
                        {
                            AttachmentFJ file = new AttachmentFJ();
                            file.ID = GetLegalFileName(hj.唯一标识 + "_" + x.唯一标识);
                            file.url = x.获取地址;
                            file.Title = x.材料名称.Trim();
                            file.File = file.ID + ".pdf";
                            attachInfo.FJ.Add(file);
                        }
                    }
                    if (attachInfo.FJ.Count() > 0)
                        attachInfos.Add(attachInfo);
                }
            }
            SendToDownloadList(htmlFile, "获奖情况附件", "获奖情况附件列表", attachInfos);
        }

        //诉讼仲裁附件
        static void GetSSZCAttachments(string htmlFile)
        {
            // Litigation section. It builds at most two groups, "诉讼情况" and "仲裁情况". Here each
            // selected record is itself one file: its ID is only the record's 唯一标识 and its title
            // is 发生日期.
            var attachInfos = new ObservableCollection<AttachmentInfo>();
            var ssInfo = G7BRIRALIN.企业.ReadSelect(p => p.企业诉讼);
            var ss = ssInfo?.Where(p => p.是否选中 == true);
            if (ss != null && ss.Count() > 0)
            {
                AttachmentInfo attachInfo = new AttachmentInfo();
                attachInfo.Title = "诉讼情况";
                foreach (var x in ss)
                {
                    AttachmentFJ file = new AttachmentFJ();
                    file.ID = GetLegalFileName(x.唯一标识);
                    // The address is taken without an emptiness check. An empty address makes
                    // httpDownFile return false, which fails the whole download run.
                    file.url = x.获取地址;
                    file.Title = x.发生日期.Trim();
                    file.File = file.ID + ".pdf";
                    attachInfo.FJ.Add(file);
                }
                if (attachInfo.FJ.Count() > 0)
                    attachInfos.Add(attachInfo);
            }

            var zcInfo = G7BRIRALIN.企业.ReadSelect(p => p.企业仲裁);
            var zc = zcInfo?.Where(p => p.是否选中 == true);
            if (zc != null && zc.Count() > 0)
            {
                AttachmentInfo attachInfo = new AttachmentInfo();
                attachInfo.Title = "仲裁情况";
                foreach (var x in zc)
                {
                    AttachmentFJ file = new AttachmentFJ();
                    file.ID = GetLegalFileName(x.唯一标识);
                    file.url = x.获取地址;
                    file.Title = x.发生日期.Trim();
                    file.File = file.ID + ".pdf";
                    attachInfo.FJ.Add(file);
                }
                if (attachInfo.FJ.Count() > 0)
                    attachInfos.Add(attachInfo);
            }

            SendToDownloadList(htmlFile, "诉讼仲裁附件", "诉讼仲裁附件列表", attachInfos);
        }

        //项目经理工程获奖情况附件
        static void GetXMJLHJAttachments(string htmlFile)
        {
            var attachInfos = new ObservableCollection<AttachmentInfo>();

            // Only the first selected project leader is used, even when several are selected.
            var xmjl = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人)?.Where(p => p.是否选中 == true)?.FirstOrDefault();
            // Returning here skips SendToDownloadList. With no selected project leader nothing is
            // queued, so the stored value and node attachments from an earlier run stay in place.
            if (xmjl == null)
                return;
            // Awards are filtered on selection only, not on a non-empty address.
            var ks = xmjl.获奖情况.Where(p => p.是否选中);
            if (ks != null && ks.Count() > 0)
            {
                AttachmentInfo attachInfo = new AttachmentInfo();
                attachInfo.Title = xmjl.姓名;
                foreach (var x in ks)
                {
                    AttachmentFJ file = new AttachmentFJ();
                    file.ID = GetLegalFileName(xmjl.唯一标识 + "_" + x.唯一标识);
                    file.url = x.获取地址;
                    file.Title = x.奖项名称.Trim();
                    file.File = file.ID + ".pdf";
                    attachInfo.FJ.Add(file);
                }
                if (attachInfo.FJ.Count() > 0)
                    attachInfos.Add(attachInfo);
            }
            SendToDownloadList(htmlFile, "项目经理工程获奖情况附件", "项目经理工程获奖情况附件列表", attachInfos);
        }

        //项目经理荣誉表彰情况附件
        static void GetXMJLRYBZAttachments(string htmlFile)
        {
            // For housing-and-municipal identifiers ending in "V1.1", honours come from the
            // company-level list through GetRybzAttachments1, under a different attachName and
            // data field. Example: industry "房建市政" with an identifier ending "…V1.1" takes the
            // first path; any other identifier takes the project-leader path.
            if (ServiceManager.Region.行业.名称 == "房建市政" && ServiceManager.Region.专业标识.EndsWith("V1.1"))
                GetRybzAttachments1(htmlFile);

            else
            {
                var attachInfos = new ObservableCollection<AttachmentInfo>();

                var xmjl = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人)?.Where(p => p.是否选中 == true)?.FirstOrDefault();
                // As in the award section, no selected project leader means nothing is sent and
                // the earlier state is kept.
                if (xmjl == null)
                    return;
                var ks = xmjl.荣誉表彰.Where(p => p.是否选中);
                if (ks != null && ks.Count() > 0)
                {
                    AttachmentInfo attachInfo = new AttachmentInfo();
                    attachInfo.Title = xmjl.姓名;
                    foreach (var x in ks)
                    {
                        AttachmentFJ file = new AttachmentFJ();
                        file.ID = GetLegalFileName(xmjl.唯一标识 + "_" + x.唯一标识);
                        file.url = x.获取地址;
                        file.Title = x.奖项名称.Trim();
                        file.File = file.ID + ".pdf";
                        attachInfo.FJ.Add(file);
                    }
                    if (attachInfo.FJ.Count() > 0)
                        attachInfos.Add(attachInfo);
                }
                SendToDownloadList(htmlFile, "项目经理荣誉表彰情况附件", "项目经理荣誉表彰情况附件列表", attachInfos);
            }
        }

        //新增-项目经理荣誉表彰情况附件
        static void GetRybzAttachments1(string htmlFile)
        {
            // Company-level honour section. All selected honours go into one group titled "荣誉表彰",
            // each file named only by its 唯一标识 and titled with 奖项名称.
            var attachInfos = new ObservableCollection<AttachmentInfo>();

            var ks = G7BRIRALIN.企业.ReadSelect(p => p.荣誉表彰)?.Where(p => p.是否选中 == true);
            if (ks != null && ks.Count() > 0)
            {
                AttachmentInfo attachInfo = new AttachmentInfo();
                attachInfo.Title = "荣誉表彰";
                foreach (var x in ks)
                {
                    AttachmentFJ file = new AttachmentFJ();
                    file.ID = GetLegalFileName(x.唯一标识);
                    file.url = x.获取地址;
                    file.Title = x.奖项名称.Trim();
                    file.File = file.ID + ".pdf";
                    attachInfo.FJ.Add(file);
                }
                if (attachInfo.FJ.Count() > 0)
                    attachInfos.Add(attachInfo);
            }
            SendToDownloadList(htmlFile, "荣誉表彰附件", "荣誉表彰附件列表", attachInfos);
        }
        #endregion

        //根据文件名匹配Node文档节点
        static DocumentNode FindNodeByFileName(ObservableCollection<DocumentNode> nodes, string fileName)
        {
            // Scans only the given collection and does not descend into child nodes. It returns
            // the first node whose template file name matches, or null when none does.
            foreach (DocumentNode node in nodes)
            {
                // Nodes without a file segment have no template to compare, so they are skipped.
                if (node.FileSegment == null)
                    continue;
                // Only the file-name part of the template path is compared, ordinally and
                // case-sensitively. Example: a template path ending in "\X.html" matches "X.html".
                if (Path.GetFileName(node.FileSegment.Template) == fileName)
                    return node;
            }
            return null;
        }

        //附件名称处理为合法文件名
        static string GetLegalFileName(string name)
        {
            // Turns an ID into a usable file name. Example: "Proj 1\t/ A:B" becomes "Proj 1 / A:B"
            // after the control characters are replaced, then "Proj1AB" once spaces, the slash and
            // the colon are removed. Inputs that differ only in removed characters end up with the
            // same name.
            string t = name;
            t = t.Trim();
            // Tab, line feed and carriage return (codes 9, 10, 13) become spaces first, so the
            // next step removes them together with ordinary spaces.
            t = t.Replace(Convert.ToChar(9), ' ').Replace(Convert.ToChar(10), ' ').Replace(Convert.ToChar(13), ' ');
            // Removes spaces and the nine characters Windows rejects in file names, so the ID can
            // be joined to the download folder directly.
            t = t.Replace(" ", "").Replace("\\", "").Replace("/", "").Replace(":", "").Replace("*", "").Replace("?", "").Replace("\"", "").Replace("<", "").Replace(">", "").Replace("|", "");
            return t;
        }

        //装配列表到下载列表中
        static void SendToDownloadList(string htmlFile, string attachName, string dataField, ObservableCollection<AttachmentInfo> attachmentInfos)
        {
            // A section whose template is not among the top-level nodes of 编制文件 is dropped here,
            // before any comparison or queuing.
            DocumentNode docNode = FindNodeByFileName(StructureModel<GModel>.Current.编制文件, htmlFile);
            if (docNode == null)
                return;
            // ReadValue falls back to null when the field has never been written. A section that
            // has never been downloaded therefore differs from any serialized list and is queued.
            string oldValue = DataModel<DModel>.Current.ReadValue(dataField, (string)null);
            var newValue = JsonHelper.SerializeObject(attachmentInfos);
            // Change detection: when the newly serialized selection equals what was stored after
            // the last successful download, the section is skipped and its files are not fetched
            // again.
            if (oldValue == newValue)
                return;
            // The stored field is not written here. PrepareDownList writes it after a successful
            // download, so a failed section still differs next time and is retried.
            GList.Add(attachName, new AttachmentInfos
            {
                DataField = dataField,
                AttachName = attachName,
                HtmlFile = htmlFile,
                Infos = attachmentInfos
            });
        }

        /// <summary>
        /// Runs the whole queue inside a progress-bar task. An empty queue returns without showing
        /// progress.
        /// </summary>
        static void PrepareDownList()
        {
            if (GList.Count <= 0)
                return;
            var task1 = G7ProgressBarTasker.Start(pbar =>
            {
                pbar.SetPercent(10, "正在下载企业库附件");
                System.Threading.Thread.Sleep(1000);
                // Sections are processed one after another. Each is fully downloaded, converted
                // and merged before the next starts.
                foreach (KeyValuePair<string, AttachmentInfos> item in GList)
                {
                    AttachmentInfos briralinInfos = new AttachmentInfos();
                    briralinInfos = item.Value;
                    // Passes the section's list, display name and template file, so the merged PDF
                    // is attached under attachName to that template's node.
                    if (!DownLoadAndMergeList(briralinInfos.Infos , briralinInfos.AttachName, briralinInfos.HtmlFile))
                    {
                        System.Threading.Thread.Sleep(1000);
                        // The first failing section aborts the loop by throwing inside the task.
                        // Sections already handled keep their written data fields; the rest keep
                        // their old values and are queued again on the next run.
                        throw new Exception("下载企业库附件失败");
                    }
                    // Storing the serialized list only after success makes the next run's
                    // comparison in SendToDownloadList skip this unchanged section.
                    DataModel<DModel>.Current.WriteValue(briralinInfos.DataField, JsonHelper.SerializeObject(briralinInfos.Infos));
                }
            }, "Download", true, 500);
        }

        //下载文件并合并
        static bool DownLoadAndMergeList(ObservableCollection<AttachmentInfo> attachmentInfos, string attachName, string htmlFile)
        {
            // An empty section clears the node's existing attachments and counts as success. This
            // is how deselecting everything removes a previously merged PDF.
            if (attachmentInfos.Count() <= 0)
            {
                DocumentNode docNode = FindNodeByFileName(StructureModel<GModel>.Current.编制文件, htmlFile);
                if (docNode != null)
                    ((HTML节点)docNode.FileSegment).ClearAttachList();
                return true;
            }
            // The download, conversion and merge steps each build this same folder path
            // independently. All three must agree on it, because files are located by att.File
            // within it.
            string downDir = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", "下载附件");
            GFileHelper.DirectoryCreate(downDir);
            foreach (var attachInfo in attachmentInfos)
            {
                foreach (var att in attachInfo.FJ)
                {
                    string saveFile = Path.Combine(downDir, att.File);
                    // The old copy is deleted before downloading, so the File.Exists check in
                    // httpDownFile reflects this download and not a stale file.
                    GFileHelper.FileDelete(saveFile);
                    // Stops at the first failed file and returns false. Files already downloaded
                    // for this section stay in the folder.
                    if (!httpDownFile(att.url, saveFile))
                        return false;
                }
            }
            //下载后统一检查文件有效性，如果无效则下载文件保存不成功，从而导致合并PDF失败
            ServiceManager.LogDebug("准备下载信息：");
            ServiceManager.LogDebug(JsonHelper.SerializeObject(attachmentInfos));
            // Every file must be a usable PDF before merging. ChangeFilesToPdf reports problems by
            // throwing, which ends the task with its detailed message.
            if (!ChangeFilesToPdf(attachmentInfos))
                return false;
            //合并
            string mergeFile = Path.Combine(ServiceManager.TempDatas, $"{GuidHelper.GetGuid()}.pdf");
            // The merged file gets a new GUID name in the temp-data folder, so repeated runs never
            // reuse an output path.
            if (MergePdfFiles(attachmentInfos, mergeFile))
            {
                // The node's old attachments are cleared before the merged PDF is committed, so
                // each section keeps exactly one merged attachment named attachName.
                DocumentNode docNode = FindNodeByFileName(StructureModel<GModel>.Current.编制文件, htmlFile);
                ((HTML节点)docNode.FileSegment).ClearAttachList();
                ((HTML节点)docNode.FileSegment).CommitAndAddToAttachList(mergeFile, attachName, "");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a two-level outline and asks PDFMerger to combine the files. Each AttachmentInfo
        /// becomes a parent entry with an empty target, such as a company or person. Each file
        /// becomes a child whose target is its PDF path. Example: two people with three and one
        /// files give two parents and four children.
        /// </summary>
        static bool MergePdfFiles(ObservableCollection<AttachmentInfo> attachmentInfos, string saveFile)
        {
            string downDir = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", "下载附件");
            GFileHelper.DirectoryCreate(downDir);
            
            List<Outline> ol = new List<Outline>();
            foreach (var attachInfo in attachmentInfos)
            {
                var o = new Outline
                {
                    title = attachInfo.Title,
                    target = "",
                    items = new List<Outline>()
                };

                foreach (var att in attachInfo.FJ)
                {
                    var fullFile = Path.Combine(downDir, att.File);
                    // att.File already ends in ".pdf", so this gives the same path as fullFile. It
                    // points at the file that ChangeFilesToPdf checked or converted.
                    var pdfFile = Path.ChangeExtension(fullFile, ".pdf");
                    o.items.Add(new Outline
                    {
                        title = att.Title,
                        target = pdfFile,
                    });
                }
                ol.Add(o);
            }

            string tempDir = ServiceManager.ExesRoot;
            // The merger is given a fixed "temp.pdf" under the program folder alongside the real
            // output path.
            string tempFile = Path.Combine(tempDir, "temp.pdf");

            new PDFMerger().MergePdfFilesInsertFileName(tempFile, saveFile, ol, false, false, false, false, "");
            
            // Reports success whenever the merger call returns. Failures reach the caller only as
            // exceptions.
            return true;
        }

        /// <summary>
        /// Downloads one URL to one local path and returns whether a file now exists there.
        /// </summary>
        static bool httpDownFile(string url, string saveFile)
        {
            // Empty strings are rejected up front. A null URL reaches WebClient, which throws, and
            // the exception is caught below.
            if (url == "" || saveFile == "")
                return false;
            using (var client = new System.Net.WebClient())
            {
                try
                {
                    // Any download exception, such as a network or HTTP error, is logged with the
                    // URL and file name and turned into false.
                    client.DownloadFile(url, saveFile);
                }
                catch (Exception)
                {
                    ServiceManager.LogError("下载文件：", new Exception($"下载文件错误:{url}  本地文件：{Path.GetFileName(saveFile)}"));
                    return false;
                }
            }
            if (File.Exists(saveFile))
            {
                FileInfo fl = new FileInfo(saveFile);
                // A zero-length file is only logged and still counts as success. It is the later
                // PDF check or conversion that rejects it.
                if (fl.Length <= 0)
                {
                    ServiceManager.LogError("文件信息：", new Exception($"文件大小为0：{Path.GetFileName(saveFile)}"));
                }
                return true;
            }

            // False when the download call returned without leaving a file at the target path.
            return false;
        }

        /// <summary>
        /// Ensures every downloaded file is a PDF the merger can read, choosing by file name: Word
        /// files are converted, PDFs are checked and rewritten, images are wrapped in a PDF, and
        /// anything else is rejected. It either returns true or throws with a message naming the
        /// group, the item and the local file.
        /// </summary>
        static bool ChangeFilesToPdf(ObservableCollection<AttachmentInfo> attachmentInfos)
        {
            string downDir = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", "下载附件");
            GFileHelper.DirectoryCreate(downDir); foreach (var attachInfo in attachmentInfos)
            {
                foreach (var att in attachInfo.FJ)
                {
                    var fullFile = Path.Combine(downDir, att.File);
                    var pdfFile = Path.ChangeExtension(fullFile, ".pdf");

                    // The type test uses the file name, which here always ends in ".pdf" because
                    // each builder sets File to ID plus ".pdf".
                    if (GFileHelper.IsDocName(fullFile) || GFileHelper.IsDocxName(fullFile))
                    {
                        try
                        {
                            // Writes the converted PDF next to the source under the same base
                            // name.
                            WordHelper.WordSaveToPDF(fullFile, pdfFile);
                        }
                        catch (Exception)
                        {
                            ServiceManager.LogError("Word转换PDF文件：", new Exception($"【{attachInfo.Title}】的【{att.Title}】，本地保存名【 {Path.GetFileName(att.File)}】，  转换PDF文件错误！"));
                            // The error is logged, then rethrown with the same text, so the user
                            // sees which group and item failed.
                            throw new Exception($"【{attachInfo.Title}】的【{att.Title}】，本地保存名【 {Path.GetFileName(att.File)}】， 转换PDF文件错误！");
                        }
                    }
                    else if (GFileHelper.IsPDFName(fullFile))
                    {
                        // A temporary name is built by appending "_" and the file name to the full
                        // path. Example: "<dir>\a.pdf" gives "<dir>\a.pdf_a.pdf", which cannot
                        // clash with another download's name.
                        string tempTwo = Path.GetFullPath(pdfFile) + "_" + Path.GetFileName(pdfFile);
                        try
                        {
                            // Any leftover temporary file from an earlier run is removed before
                            // the check writes a new one.
                            GFileHelper.FileDelete(tempTwo);
                            //检查PDF文件的版本
                            if (!PDFHelper.CheckPdfProtection(fullFile, tempTwo))
                            {
                                // A failed check is logged and thrown with the item's names, so
                                // the merge never sees a PDF that CheckPdfProtection rejected.
                                ServiceManager.LogError("PDF文件版本检查：", new Exception($"【{attachInfo.Title}】的【{att.Title}】，本地保存名【 {Path.GetFileName(att.File)}】， 不是有效的PDF文件或者不支持的编码格式！"));
                                throw new Exception($"【{attachInfo.Title}】的【{att.Title}】，本地保存名【 {Path.GetFileName(att.File)}】， 不是有效的PDF文件或者不支持的编码格式！");
                            }
                            // The checked copy replaces pdfFile, which is the same path as the
                            // downloaded file here, so the merge reads the rewritten version.
                            GFileHelper.FileCopy(tempTwo, pdfFile);
                        }
                        finally
                        {

                            // The temporary copy is removed whether the check passed, failed or
                            // threw.
                            GFileHelper.FileDelete(tempTwo);
                        }
                    }
                    else if (GFileHelper.IsImageName(fullFile))
                    {
                        try
                        {
                            // Embeds the image into a new PDF at pdfFile. A damaged or unknown
                            // image is reported with the inner exception kept.
                            PDFHelperOfIText7.InsertImgToPdf(fullFile, pdfFile);
                        }
                        catch (Exception e1)
                        {
                            ServiceManager.LogError("图片转换到PDF", new Exception($"【{attachInfo.Title}】的【{att.Title}】，本地保存名【 {Path.GetFileName(att.File)}】， 图片已损坏或者格式无法识别！"));
                            throw new Exception($"【{attachInfo.Title}】的【{att.Title}】，本地保存名【 {Path.GetFileName(att.File)}】， 图片已损坏或者格式无法识别！", e1);
                        }
                    }
                    else
                    {
                        // Any other file type stops the whole run, because every item in a section
                        // must be mergeable.
                        ServiceManager.LogError("未知的附件格式：", new Exception($"【{attachInfo.Title}】的【{att.Title}】，本地保存名【 {Path.GetFileName(att.File)}】， 不支持的文件类型！"));
                        throw new Exception($"【{attachInfo.Title}】的【{att.Title}】，本地保存名【 {Path.GetFileName(att.File)}】， 不支持的文件类型！");
                    }
                }
            }
            // Reached only when every file in every group passed its branch.
            return true;
        }
    }
}
