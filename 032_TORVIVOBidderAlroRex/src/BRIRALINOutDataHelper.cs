/*
 * Fills the tags of generated bid-document sections with data about the bidding companies. OutData
 * reads ServiceManager.Region.专业标识 to pick one template family, then calls one filler for each
 * section file name. Each filler finds its section node through FindNodeByFileName and gathers the
 * selected rows (是否选中 true) of the companies in G7BRIRALIN.企业 as JSON text. It writes that text,
 * Base64-encoded UTF-8, into the node's SubjectMeta tag, and several fillers also write an
 * Attachments tag that lists file URLs. The fillers share only that company list and the nodes
 * they rewrite; the two AddToList overloads and GetRYInfo turn raw data into one string per JSON
 * object.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;

namespace TORVIVO.Bidder.AlroRex
{
    /// <summary>
    /// All members are static and no field exists, so each call reads the current company data and
    /// template nodes again and keeps nothing between runs.
    /// </summary>
    internal class BRIRALINOutDataHelper
    {
        /// <summary>
        /// Entry point. The else-if chain stops at the first 专业标识 test that matches, so at most one
        /// template family is written per call, and when none matches no node is touched. The
        /// twelve 房建市政 tests use Contains, so an identifier that only includes the family string
        /// also matches and the earlier branch wins. The nine 农业农村 tests use == and need the whole
        /// string to be equal.
        /// </summary>
        public static void OutData()
        {
            // Within a branch each call looks up its own file name and rewrites only that node,
            // reading the same company list. The calls therefore do not feed one another, and
            // their order inside a branch does not change the result.
            if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程施工招标文件示范文本"))
            {
                // The argument must equal the template's file name exactly, including the .html
                // extension, because FindNodeByFileName compares with ==. A name that matches no
                // node is skipped silently.
                GetQYDatas("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.1.1投标人基本情况表.html");
                GetCWDatas("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.2近年财务状况表.html");
                GetYJDatas("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.3近年完成的类似项目情况.html");
                GetZJXMDatas("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.4正在施工的和新承接的项目情况.html");
                GetHJDatas("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.5.3近年投标人工程获奖情况表.html");
                GetSSZCDatas("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.5.2近年发生的诉讼和仲裁情况.html");
                GetXMGLJGDatas("辽宁省房屋建筑和市政工程施工招标文件示范文本_6.1项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省房屋建筑和市政工程施工招标文件示范文本_6.2项目经理简历表.html");
                GetQTGLRYDatas("辽宁省房屋建筑和市政工程施工招标文件示范文本_6.4其他主要项目管理人员简历表.html");
                GetXMJLHJDatas("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.5.4近年项目经理工程获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.5.5近年项目经理获表彰情况表.html");
                // GetQYZLDJDatas is called only in this branch and the next three; no other family
                // writes the 在辽登记 section.
                GetQYZLDJDatas("辽宁省房屋建筑和市政工程施工招标文件示范文本_7.1.3企业在辽基本信息登记单.html");
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程施工资格预审文件示范文本"))
            {
                // The prequalification family passes 申请人 file names but uses the same fillers as
                // the tender family above; only the file names differ.
                GetQYDatas("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_4.1申请人基本情况表.html");
                GetXMGLJGDatas("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_8.1项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_8.2项目经理简历表.html");
                GetQTGLRYDatas("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_8.4其他主要项目管理人员简历表.html");
                GetYJDatas("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_6近年完成的类似项目情况.html");
                GetZJXMDatas("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_7正在施工的和新承接的项目情况.html");
                GetCWDatas("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_5近年财务状况表.html");
                GetHJDatas("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_9.3近年申请人工程获奖情况表.html");
                GetSSZCDatas("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_9.2近年发生的诉讼和仲裁情况.html");
                GetXMJLHJDatas("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_9.4近年项目经理工程获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_9.5近年项目经理获表彰情况表.html");
                GetQYZLDJDatas("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_4.3企业在辽基本信息登记单.html");
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本"))
            {
                // Design-build families call the ZCB fillers for the management and lead sections.
                // Those also gather the design, construction and procurement lead lists, which the
                // plain fillers leave out.
                GetQYDatas("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.1.4投标人基本情况表.html");
                GetZCBXMGLJGDatas("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.1.1项目管理机构主要人员表.html"); 
                GetZCBXMFZRDatas("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.1.2主要人员简历表.html");
                GetQTGLRYDatas("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.1.3其他主要项目管理人员简历表.html");
                GetYJDatas("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.4近年完成的类似项目情况表.html");
                GetZJXMDatas("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.5正在实施的和新承接的项目情况表.html");
                GetCWDatas("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.3近年财务状况表.html");
                GetHJDatas("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.6.3近年投标人工程获奖情况表.html");
                GetSSZCDatas("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.6.2近年发生的诉讼和仲裁情况.html");
                GetXMJLHJDatas("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.6.4近年项目经理工程获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.6.5近年项目经理获表彰情况表.html");
                GetQYZLDJDatas("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_8.1.6企业在辽基本信息登记单.html");
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本"))
            {
                // Same filler set as the design-build tender branch, written against the
                // prequalification file names.
                GetQYDatas("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_4.1申请人基本情况表.html");
                GetCWDatas("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_5近年财务状况表.html");
                GetYJDatas("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_6近年完成的类似项目情况.html");
                GetZJXMDatas("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_7正在施工的和新承接的项目情况.html");
                GetZCBXMGLJGDatas("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_8.1项目管理机构主要人员表.html");
                GetZCBXMFZRDatas("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_8.2主要人员简历表.html");
                GetQTGLRYDatas("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_8.4其他主要项目管理人员简历表.html");
                GetSSZCDatas("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_9.2近年发生的诉讼和仲裁情况.html");
                GetHJDatas("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_9.3近年申请人工程获奖情况表.html");
                GetXMJLHJDatas("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_9.4近年项目经理工程获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_9.5近年项目经理获表彰情况表.html");
                GetQYZLDJDatas("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_4.3企业在辽基本信息登记单.html");
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程监理招标文件示范文本"))
            {
                // The supervision family passes its chief engineer résumé file to GetXMFZRDatas.
                // The filler is picked by the section's role, so the same project-lead data fills
                // it.
                GetQYDatas("辽宁省房屋建筑和市政工程监理招标文件示范文本_091-1投标人基本情况表.html");
                GetXMGLJGDatas("辽宁省房屋建筑和市政工程监理招标文件示范文本_111-3项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省房屋建筑和市政工程监理招标文件示范文本_121-4总监理工程师简历表.html");
                GetQTGLRYDatas("辽宁省房屋建筑和市政工程监理招标文件示范文本_131-5其他主要项目管理人员简历表.html");
                GetYJDatas("辽宁省房屋建筑和市政工程监理招标文件示范文本_161（三）近年完成的类似项目情况表.html");
                GetZJXMDatas("辽宁省房屋建筑和市政工程监理招标文件示范文本_171（四）正在监理的和新承接的项目情况.html");
                GetCWDatas("辽宁省房屋建筑和市政工程监理招标文件示范文本_151（二）近年财务状况表.html");
                GetHJDatas("辽宁省房屋建筑和市政工程监理招标文件示范文本_205-3近年投标人监理项目获奖情况表.html");
                GetSSZCDatas("辽宁省房屋建筑和市政工程监理招标文件示范文本_195-2近年发生的诉讼和仲裁情况.html");
                GetXMJLHJDatas("辽宁省房屋建筑和市政工程监理招标文件示范文本_215-4近年总监理工程师监理项目获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省房屋建筑和市政工程监理招标文件示范文本_225-5近年总监理工程师获表彰情况表.html");
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程勘察招标文件示范文本"))
            {
                // From this branch to the end of the 房建市政 group, each family calls the same eleven
                // fillers with its own file names. The 在辽登记 section is not written for these
                // families.
                GetQYDatas("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.1.1投标人基本情况表.html");
                GetXMGLJGDatas("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.1.3项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.1.4项目负责人简历表.html");
                GetQTGLRYDatas("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.1.5其他主要项目管理人员简历表.html");
                GetYJDatas("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.3近年完成的类似项目情况表.html");
                GetZJXMDatas("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.4正在勘察的和新承接的项目情况表.html");
                GetCWDatas("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.2近年财务状况表.html");
                GetHJDatas("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.5.3近年投标人工程获奖情况表.html");
                GetSSZCDatas("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.5.2近年发生的诉讼和仲裁情况.html");
                GetXMJLHJDatas("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.5.4近年项目负责人工程获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省房屋建筑和市政工程勘察招标文件示范文本_6.5.5近年项目负责人获表彰情况表.html");

            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程设计示范文本招标文件"))
            {
                GetQYDatas("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.1.1投标人基本情况表.html");
                GetXMGLJGDatas("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.1.3项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.1.4项目负责人简历表.html");
                GetQTGLRYDatas("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.1.5其他主要项目管理人员简历表.html");
                GetYJDatas("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.3近年完成的类似项目情况表.html");
                GetZJXMDatas("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.4正在设计的和新承接的项目情况表.html");
                GetCWDatas("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.2近年财务状况表.html");
                GetHJDatas("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.5.3近年投标人工程获奖情况表.html");
                GetSSZCDatas("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.5.2近年发生的诉讼和仲裁情况.html");
                GetXMJLHJDatas("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.5.4近年项目负责人工程获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省房屋建筑和市政工程设计示范文本招标文件_6.5.5近年项目负责人获表彰情况表.html");

            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程材料采购招标文件示范文本"))
            {
                // The procurement and service families below keep the same fillers, with their
                // calls in a different order; the order has no effect on the output.
                GetQYDatas("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.1.1投标人基本情况表.html");
                GetXMGLJGDatas("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.1.3项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.1.4项目负责人简历表.html");
                GetQTGLRYDatas("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.1.5其他主要项目管理人员简历表.html");
                GetYJDatas("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.3近年完成的类似项目情况表.html");
                GetZJXMDatas("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.4正在供货和新承接的项目情况表.html");
                GetCWDatas("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.2近年财务状况表.html");
                GetSSZCDatas("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.5.2近年发生的诉讼和仲裁情况.html");
                GetHJDatas("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.5.3近年投标人获奖情况表.html");
                GetXMJLHJDatas("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.5.4近年项目负责人获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_7.5.5近年获表彰情况表.html");
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程设备采购招标文件示范文本"))
            {
                GetQYDatas("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_081-1投标人基本情况表.html");
                GetXMGLJGDatas("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_091-3项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_101-4项目负责人简历表.html");
                GetQTGLRYDatas("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_111-5其他主要项目管理人员简历表.html");
                GetYJDatas("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_130（三）近年完成的类似项目情况表.html");
                GetZJXMDatas("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_140（四）正在供货和新承接的项目情况表.html");
                GetCWDatas("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_120（二）近年财务状况表.html");
                GetSSZCDatas("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_1505-2近年发生的诉讼和仲裁情况.html");
                GetHJDatas("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_1505-3近年投标人获奖情况表.html");
                GetXMJLHJDatas("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_1505-4近年项目负责人获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_1505-5近年获表彰情况表.html");
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程项目管理招标文件示范文本"))
            {
                GetQYDatas("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.1.1投标人基本情况表.html");
                GetXMGLJGDatas("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.1.3项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.1.4项目负责人简历表.html");
                GetQTGLRYDatas("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.1.5其他主要项目管理人员简历表.html");
                GetYJDatas("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.3近年完成的类似项目情况表.html");
                GetZJXMDatas("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.4正在承接和新承接的项目情况表.html");
                GetCWDatas("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.2近年财务状况表.html");
                GetSSZCDatas("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.5.2近年发生的诉讼和仲裁情况.html");
                GetHJDatas("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.5.3近年投标人项目管理获奖情况表.html");
                GetXMJLHJDatas("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.5.4近年项目负责人项目管理获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_6.5.5近年项目负责人获表彰情况表.html");
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程造价咨询招标文件示范文本"))
            {
                GetQYDatas("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.1.1投标人基本情况表.html");
                GetXMGLJGDatas("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.1.3项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.1.4项目负责人简历表.html");
                GetQTGLRYDatas("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.1.5其他主要项目管理人员简历表.html");
                GetYJDatas("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.3近年完成的类似项目情况表.html");
                GetZJXMDatas("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.4正在执行和新承接的项目情况表.html");
                GetCWDatas("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.2近年财务状况表.html");
                GetHJDatas("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.5.3近年投标人造价咨询获奖情况表.html");
                GetSSZCDatas("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.5.2近年发生的诉讼和仲裁情况.html");
                GetXMJLHJDatas("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.5.4近年项目负责人造价咨询获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_6.5.5近年项目负责人获表彰情况表.html");
            }
            else if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程其他服务招标文件示范文本"))
            {
                GetQYDatas("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.1.1投标人基本情况表.html");
                GetXMGLJGDatas("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.1.3项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.1.4项目负责人简历表.html");
                GetQTGLRYDatas("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.1.5其他主要项目管理人员简历表.html");
                GetCWDatas("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.2近年财务状况表.html");
                GetYJDatas("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.3近年完成的类似项目情况表.html");
                GetZJXMDatas("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.4正在执行和新承接的项目情况表.html");
                GetSSZCDatas("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.5.2近年发生的诉讼和仲裁情况.html");
                GetHJDatas("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.5.3近年投标人项目服务获奖情况表.html");
                GetXMJLHJDatas("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.5.4近年项目负责人项目服务获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_6.5.5近年项目负责人获表彰情况表.html");
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程施工招标文件示范文本"))
            {
                // From here on the tests compare 专业标识 with ==, so an identifier with any extra
                // text, such as a version suffix, reaches none of these branches.
                GetQYDatas("辽宁省农业农村工程施工招标文件示范文本_7.1.1投标人基本情况表.html");
                GetXMGLJGDatas("辽宁省农业农村工程施工招标文件示范文本_6.1项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省农业农村工程施工招标文件示范文本_6.2项目经理简历表.html");
                GetQTGLRYDatas("辽宁省农业农村工程施工招标文件示范文本_6.4其他主要项目管理人员简历表.html");
                GetYJDatas("辽宁省农业农村工程施工招标文件示范文本_7.3近年完成的类似项目情况.html");
                GetZJXMDatas("辽宁省农业农村工程施工招标文件示范文本_7.4正在施工的和新承接的项目情况.html");
                GetCWDatas("辽宁省农业农村工程施工招标文件示范文本_7.2近年财务状况表.html");
                GetHJDatas("辽宁省农业农村工程施工招标文件示范文本_7.5.3近年投标人工程获奖情况表.html");
                GetSSZCDatas("辽宁省农业农村工程施工招标文件示范文本_7.5.2近年发生的诉讼和仲裁情况.html");
                GetXMJLHJDatas("辽宁省农业农村工程施工招标文件示范文本_7.5.4近年项目经理工程获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省农业农村工程施工招标文件示范文本_7.5.5近年项目经理获表彰情况表.html");
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程施工资格预审示范文本"))
            {
                GetQYDatas("辽宁省农业农村工程施工资格预审示范文本_4.1申请人基本情况表.html");
                GetXMGLJGDatas("辽宁省农业农村工程施工资格预审示范文本_8.1项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省农业农村工程施工资格预审示范文本_8.2项目经理简历表.html");
                GetQTGLRYDatas("辽宁省农业农村工程施工资格预审示范文本_8.4其他主要项目管理人员简历表.html");
                GetCWDatas("辽宁省农业农村工程施工资格预审示范文本_5近年财务状况表.html");
                GetYJDatas("辽宁省农业农村工程施工资格预审示范文本_6近年完成的类似项目情况.html");
                GetZJXMDatas("辽宁省农业农村工程施工资格预审示范文本_7正在施工的和新承接的项目情况.html");
                GetSSZCDatas("辽宁省农业农村工程施工资格预审示范文本_9.2近年发生的诉讼和仲裁情况.html");
                GetHJDatas("辽宁省农业农村工程施工资格预审示范文本_9.3近年申请人工程获奖情况表.html");
                GetXMJLHJDatas("辽宁省农业农村工程施工资格预审示范文本_9.4近年项目经理工程获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省农业农村工程施工资格预审示范文本_9.5近年项目经理获表彰情况表.html");
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程设计施工总承包招标文件示范文本"))
            {
                // Design-build again uses the ZCB fillers, so design, construction and procurement
                // leads are included.
                GetQYDatas("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.1.4投标人基本情况表.html");
                GetZCBXMGLJGDatas("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.1.1项目管理机构主要人员表.html");
                GetZCBXMFZRDatas("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.1.2主要人员简历表.html");
                GetQTGLRYDatas("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.1.3其他主要项目管理人员简历表.html");
                GetYJDatas("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.4近年完成的类似项目情况表.html");
                GetZJXMDatas("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.5正在实施的和新承接的项目情况表.html");
                GetCWDatas("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.3近年财务状况表.html");
                GetHJDatas("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.6.3近年投标人工程获奖情况表.html");
                GetSSZCDatas("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.6.2近年发生的诉讼和仲裁情况.html");
                GetXMJLHJDatas("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.6.4近年项目经理工程获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省农业农村工程设计施工总承包招标文件示范文本_8.6.5近年项目经理获表彰情况表.html");
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村设计施工总承包资格预审文件示范文本"))
            {
                // Like the 房建市政 design-build prequalification branch, but it passes a 项目经理 résumé
                // file to GetZCBXMFZRDatas.
                GetQYDatas("辽宁省农业农村设计施工总承包资格预审文件示范文本_4.1申请人基本情况表.html");
                GetCWDatas("辽宁省农业农村设计施工总承包资格预审文件示范文本_5近年财务状况表.html");
                GetYJDatas("辽宁省农业农村设计施工总承包资格预审文件示范文本_6近年完成的类似项目情况.html");
                GetZJXMDatas("辽宁省农业农村设计施工总承包资格预审文件示范文本_7正在施工的和新承接的项目情况.html");
                GetZCBXMGLJGDatas("辽宁省农业农村设计施工总承包资格预审文件示范文本_8.1项目管理机构主要人员表.html");
                GetZCBXMFZRDatas("辽宁省农业农村设计施工总承包资格预审文件示范文本_8.2项目经理简历表.html");
                GetQTGLRYDatas("辽宁省农业农村设计施工总承包资格预审文件示范文本_8.4其他主要项目管理人员简历表.html");
                GetSSZCDatas("辽宁省农业农村设计施工总承包资格预审文件示范文本_9.2近年发生的诉讼和仲裁情况.html");
                GetHJDatas("辽宁省农业农村设计施工总承包资格预审文件示范文本_9.3近年申请人工程获奖情况表.html");
                GetXMJLHJDatas("辽宁省农业农村设计施工总承包资格预审文件示范文本_9.4近年项目经理工程获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省农业农村设计施工总承包资格预审文件示范文本_9.5近年项目经理获表彰情况表.html");
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程监理招标文件示范文本"))
            {
                GetQYDatas("辽宁省农业农村工程监理招标文件示范文本_091-1投标人基本情况表.html");
                GetXMGLJGDatas("辽宁省农业农村工程监理招标文件示范文本_111-3项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省农业农村工程监理招标文件示范文本_121-4总监理工程师简历表.html");
                GetQTGLRYDatas("辽宁省农业农村工程监理招标文件示范文本_131-5其他主要项目管理人员简历表.html");
                GetYJDatas("辽宁省农业农村工程监理招标文件示范文本_161（三）近年完成的类似项目情况表.html");
                GetZJXMDatas("辽宁省农业农村工程监理招标文件示范文本_171（四）正在监理的和新承接的项目情况.html");
                GetCWDatas("辽宁省农业农村工程监理招标文件示范文本_151（二）近年财务状况表.html");
                GetHJDatas("辽宁省农业农村工程监理招标文件示范文本_205-3近年投标人监理项目获奖情况表.html");
                GetSSZCDatas("辽宁省农业农村工程监理招标文件示范文本_195-2近年发生的诉讼和仲裁情况.html");
                GetXMJLHJDatas("辽宁省农业农村工程监理招标文件示范文本_215-4近年总监理工程师监理项目获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省农业农村工程监理招标文件示范文本_225-5近年总监理工程师获表彰情况表.html");
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程设备材料采购招标文件示范文本"))
            {
                // This family fills only eight sections. Its award, project-lead award and
                // commendation nodes keep whatever tags they already had.
                GetQYDatas("辽宁省农业农村工程设备材料采购招标文件示范文本_7.1.1投标人基本情况表.html");
                GetXMGLJGDatas("辽宁省农业农村工程设备材料采购招标文件示范文本_7.1.3项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省农业农村工程设备材料采购招标文件示范文本_7.1.4项目负责人简历表.html");
                GetQTGLRYDatas("辽宁省农业农村工程设备材料采购招标文件示范文本_7.1.5其他主要项目管理人员简历表.html");
                GetYJDatas("辽宁省农业农村工程设备材料采购招标文件示范文本_7.3近年完成的类似项目情况表.html");
                GetZJXMDatas("辽宁省农业农村工程设备材料采购招标文件示范文本_7.4正在供货和新承接的项目情况表.html");
                GetCWDatas("辽宁省农业农村工程设备材料采购招标文件示范文本_7.2近年财务状况表.html");
                GetSSZCDatas("辽宁省农业农村工程设备材料采购招标文件示范文本_7.5.2近年发生的诉讼和仲裁情况.html");
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程勘察设计招标文件示范文本"))
            {
                GetQYDatas("辽宁省农业农村工程勘察设计招标文件示范文本_6.1.1投标人基本情况表.html");
                GetXMGLJGDatas("辽宁省农业农村工程勘察设计招标文件示范文本_6.1.3项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省农业农村工程勘察设计招标文件示范文本_6.1.4项目负责人简历表.html");
                GetQTGLRYDatas("辽宁省农业农村工程勘察设计招标文件示范文本_6.1.5其他主要项目管理人员简历表.html");
                GetYJDatas("辽宁省农业农村工程勘察设计招标文件示范文本_6.3近年完成的类似项目情况表.html");
                GetZJXMDatas("辽宁省农业农村工程勘察设计招标文件示范文本_6.4正在承接的和新承接的项目情况表.html");
                GetCWDatas("辽宁省农业农村工程勘察设计招标文件示范文本_6.2近年财务状况表.html");
                GetHJDatas("辽宁省农业农村工程勘察设计招标文件示范文本_6.5.3近年投标人工程获奖情况表.html");
                GetSSZCDatas("辽宁省农业农村工程勘察设计招标文件示范文本_6.5.2近年发生的诉讼和仲裁情况.html");
                GetXMJLHJDatas("辽宁省农业农村工程勘察设计招标文件示范文本_6.5.4近年项目负责人工程获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省农业农村工程勘察设计招标文件示范文本_6.5.5近年项目负责人获表彰情况表.html");
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程项目管理招标文件示范文本"))
            {
                // Same eleven fillers as the other service families; only the file names change.
                GetQYDatas("辽宁省农业农村工程项目管理招标文件示范文本_6.1.1投标人基本情况表.html");

                GetXMGLJGDatas("辽宁省农业农村工程项目管理招标文件示范文本_6.1.3项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省农业农村工程项目管理招标文件示范文本_6.1.4项目负责人简历表.html");
                GetQTGLRYDatas("辽宁省农业农村工程项目管理招标文件示范文本_6.1.5其他主要项目管理人员简历表.html");
                GetCWDatas("辽宁省农业农村工程项目管理招标文件示范文本_6.2近年财务状况表.html");
                GetYJDatas("辽宁省农业农村工程项目管理招标文件示范文本_6.3近年完成的类似项目情况表.html");
                GetZJXMDatas("辽宁省农业农村工程项目管理招标文件示范文本_6.4正在承接和新承接的项目情况表.html");
                GetSSZCDatas("辽宁省农业农村工程项目管理招标文件示范文本_6.5.2近年发生的诉讼和仲裁情况.html");
                GetHJDatas("辽宁省农业农村工程项目管理招标文件示范文本_6.5.3近年投标人项目管理获奖情况表.html");
                GetXMJLHJDatas("辽宁省农业农村工程项目管理招标文件示范文本_6.5.4近年项目负责人项目管理获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省农业农村工程项目管理招标文件示范文本_6.5.5近年项目负责人获表彰情况表.html");
            }
            else if (ServiceManager.Region.专业标识 == ("辽宁省.农业农村.辽宁省农业农村工程其他服务类招标文件示范文本"))
            {
                GetQYDatas("辽宁省农业农村工程其他服务类招标文件示范文本_6.1.1投标人基本情况表.html");
                GetXMGLJGDatas("辽宁省农业农村工程其他服务类招标文件示范文本_6.1.3项目管理机构主要人员表.html");
                GetXMFZRDatas("辽宁省农业农村工程其他服务类招标文件示范文本_6.1.4项目负责人简历表.html");
                GetQTGLRYDatas("辽宁省农业农村工程其他服务类招标文件示范文本_6.1.5其他主要项目管理人员简历表.html");
                GetCWDatas("辽宁省农业农村工程其他服务类招标文件示范文本_6.2近年财务状况表.html");
                GetYJDatas("辽宁省农业农村工程其他服务类招标文件示范文本_6.3近年完成的类似项目情况表.html");
                GetZJXMDatas("辽宁省农业农村工程其他服务类招标文件示范文本_6.4正在承接和新承接的项目情况表.html");
                GetSSZCDatas("辽宁省农业农村工程其他服务类招标文件示范文本_6.5.2近年发生的诉讼和仲裁情况.html");
                GetHJDatas("辽宁省农业农村工程其他服务类招标文件示范文本_6.5.3近年投标人项目服务获奖情况表.html");
                GetXMJLHJDatas("辽宁省农业农村工程其他服务类招标文件示范文本_6.5.4近年项目负责人项目服务获奖情况表.html");
                GetXMJLRYBZDatas("辽宁省农业农村工程其他服务类招标文件示范文本_6.5.5近年项目负责人获表彰情况表.html");
            }
        }
        /// <summary>
        /// Builds the basic-information section. Entries from each company's raw 原始数据 are kept only
        /// if they name a selected 基本证件. After them come the selected qualification and certificate
        /// rows of all companies. The Attachments tag is always reset to an empty array.
        /// </summary>
        private static void GetQYDatas(string html)
        {
            // Without a matching node nothing is written, and any tags the node already had stay.
            var docNode = FindNodeByFileName(html);
            if (docNode == null) return;
            ObservableCollection<string> Infos = new ObservableCollection<string>();
            // Every company in G7BRIRALIN.企业 is processed, so with several bidders the entries of
            // all of them end up in one list, company by company.
            foreach (var qy in G7BRIRALIN.企业)
            {
                try
                {
                    // Iterating datas and indexing data["附件名称"] needs a JSON array of objects.
                    // Anything that cannot be walked this way throws into the catch below.
                    dynamic datas = JsonHelper.DeserializeObject<object>(qy.原始数据);
                    if (datas != null)
                    {
                        foreach (var data in datas)
                        {
                            // A missing 附件名称 becomes an empty string. That matches only a selected
                            // 基本证件 whose 材料名称 is also empty.
                            string name = data["附件名称"] != null ? data["附件名称"].ToString() : "";
                            if (name != null)
                            {
                                // The selected material names are recomputed for every entry. An
                                // entry is kept only when its 附件名称 equals one of them exactly.
                                // Example: entries named A, B and C, with A and C selected, keep A
                                // and C in the raw data's order.
                                var names = qy.基本证件.Where(p => p.是否选中 == true)?.Select(p => p.材料名称);
                                if (names != null && names.Contains(name))
                                {
                                    // The entry is stored as its ToString text, so SubjectMeta
                                    // receives each kept element as a separate JSON string.
                                    Infos.Add(data.ToString());
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure for one company is logged and the loop goes on to the next.
                    // Entries of that company added before the failure stay in Infos.
                    ServiceManager.LogError("GetQYDatas数据错误：", ex);
                }
            }
            // The company-level lists follow all 基本证件 entries in a fixed order: 企业资质, 企业经营资质,
            // 安全生产考核合格证列表, then 管理体系认证. The ?. turns a null ReadSelect result into a null
            // argument, which AddToList ignores.
            AddToList(G7BRIRALIN.企业.ReadSelect(p => p.企业资质)?.Where(p => p.是否选中 == true).Select(p => p.原始数据), Infos);
            AddToList(G7BRIRALIN.企业.ReadSelect(p => p.企业经营资质)?.Where(p => p.是否选中 == true).Select(p => p.原始数据), Infos);
            AddToList(G7BRIRALIN.企业.ReadSelect(p => p.安全生产考核合格证列表)?.Where(p => p.是否选中 == true).Select(p => p.原始数据), Infos);
            AddToList(G7BRIRALIN.企业.ReadSelect(p => p.管理体系认证)?.Where(p => p.是否选中 == true).Select(p => p.原始数据), Infos);
            // The old tag is removed before the new one is added, so each run writes the value
            // from scratch. With no data the tag still carries an encoded empty JSON array and is
            // not left out.
            docNode.Tags.RemoveTag("SubjectMeta");
            if (Infos.Count > 0)
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String(JsonHelper.SerializeObject(Infos))));
            else
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String("[]")));
            // This section never lists files, so its Attachments value is an empty array after
            // every run.
            docNode.Tags.RemoveTag("Attachments");
            docNode.Tags.Add(new Tag("Attachments", ToBase64String("[]")));

        }
        /// <summary>
        /// Builds the financial section. SubjectMeta gets the selected 财务状况 rows of all companies.
        /// Attachments gets one CWAttachInfo per downloadable file of those rows, tagged with the
        /// company's 统一社会信用代码, 企业名称 and the row's 年份.
        /// </summary>
        private static void GetCWDatas(string html)
        {
            var docNode = FindNodeByFileName(html);
            if (docNode == null) return;
            ObservableCollection<string> Infos = new ObservableCollection<string>();
            // Only rows with 是否选中 true pass. Rows whose 原始数据 is null or empty are dropped by
            // AddToList.
            AddToList(G7BRIRALIN.企业.ReadSelect(p => p.财务状况)?.Where(p => p.是否选中 == true).Select(p => p.原始数据), Infos);
            docNode.Tags.RemoveTag("SubjectMeta");
            if (Infos.Count > 0)
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String(JsonHelper.SerializeObject(Infos))));
            else
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String("[]")));
            // The attachment list is built in a second pass over the companies, so its order is
            // company by company, then year by year, independent of the SubjectMeta order above.
            ObservableCollection<CWAttachInfo> Attaches = new ObservableCollection<CWAttachInfo>();
            foreach (var data in G7BRIRALIN.企业)
            {
                // Where always returns a sequence, so the check below only skips companies with no
                // selected year.
                var selecData = data.财务状况.Where(p => p.是否选中 == true);
                if (selecData != null && selecData.Count() > 0)
                {
                    foreach (var item in selecData)
                    {
                        // A year with a 获取地址 gets one fixed entry named 财务附件.pdf; a year without
                        // one gets none.
                        if (!string.IsNullOrEmpty(item.获取地址))
                        {
                            CWAttachInfo cw = new CWAttachInfo();
                            cw.tenderUscc = data.统一社会信用代码;
                            cw.tenderName = data.企业名称;
                            cw.yearIn = item.年份;
                            cw.materialName = "财务附件";
                            cw.fileName = "财务附件.pdf";
                            cw.fileUrl = item.获取地址;
                            Attaches.Add(cw);
                        }
                        // Each selected 附件 adds one more entry named after its 材料名称, with no check
                        // on its 获取地址. Example: a selected year with a 获取地址 and two selected
                        // attachments gives three entries, all with that year.
                        foreach (var item2 in item.附件)
                        {
                            if (item2.是否选中 == true)
                            {
                                CWAttachInfo cw = new CWAttachInfo();
                                cw.tenderUscc = data.统一社会信用代码;
                                cw.tenderName = data.企业名称;
                                cw.yearIn = item.年份;
                                cw.materialName = item2.材料名称;
                                cw.fileName = string.Format("{0}.pdf", item2.材料名称);
                                cw.fileUrl = item2.获取地址;
                                Attaches.Add(cw);
                            }
                        }
                    }
                }
            }
            // An empty list is written as an encoded empty array rather than the serialized empty
            // collection.
            docNode.Tags.RemoveTag("Attachments");
            if(Attaches.Count > 0)
                docNode.Tags.Add(new Tag("Attachments", ToBase64String(JsonHelper.SerializeObject(Attaches))));
            else
                docNode.Tags.Add(new Tag("Attachments", ToBase64String("[]")));
        }
        /// <summary>
        /// Builds the completed-projects section the same way as GetCWDatas. Each selected 企业业绩 row
        /// feeds SubjectMeta. Its fixed document URLs and selected extra files become YJAttachInfo
        /// entries keyed by 项目名称.
        /// </summary>
        private static void GetYJDatas(string html)
        {
            var docNode = FindNodeByFileName(html);
            if (docNode == null) return;
            ObservableCollection<string> Infos = new ObservableCollection<string>();
            AddToList(G7BRIRALIN.企业.ReadSelect(p => p.企业业绩)?.Where(p => p.是否选中 == true).Select(p => p.原始数据), Infos);
            docNode.Tags.RemoveTag("SubjectMeta");
            if (Infos.Count > 0)
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String(JsonHelper.SerializeObject(Infos))));
            else
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String("[]")));

            // The attachments come from a second pass over all companies, in company order and
            // then in the order of the selected rows.
            ObservableCollection<YJAttachInfo> Attaches = new ObservableCollection<YJAttachInfo>();
            foreach (var data in G7BRIRALIN.企业)
            {
                var selecData = data.企业业绩.Where(p => p.是否选中 == true);
                if (selecData != null && selecData.Count() > 0)
                {
                    foreach (var item in selecData)
                    {
                        // The four fixed URLs are checked in a set order: 中标通知书, 合同, 竣工验收报告, 业绩公示.
                        // Each non-empty one adds one entry with a fixed material and file name.
                        // Example: a row with only a contract URL and an acceptance-report URL,
                        // plus one selected 附件, gives three entries in that order.
                        if (!string.IsNullOrEmpty(item.中标通知书URL))
                        {
                            YJAttachInfo yj = new YJAttachInfo();
                            yj.tenderUscc = data.统一社会信用代码;
                            yj.tenderName = data.企业名称;
                            yj.projectName = item.项目名称;
                            yj.materialName = "中标通知书";
                            yj.fileName = "中标通知书.pdf";
                            yj.fileUrl = item.中标通知书URL;
                            Attaches.Add(yj);
                        }
                        if (!string.IsNullOrEmpty(item.合同URL))
                        {
                            YJAttachInfo yj = new YJAttachInfo();
                            yj.tenderUscc = data.统一社会信用代码;
                            yj.tenderName = data.企业名称;
                            yj.projectName = item.项目名称;
                            yj.materialName = "合同信息";
                            yj.fileName = "合同信息.pdf";
                            yj.fileUrl = item.合同URL;
                            Attaches.Add(yj);
                        }
                        if (!string.IsNullOrEmpty(item.竣工验收报告URL))
                        {
                            YJAttachInfo yj = new YJAttachInfo();
                            yj.tenderUscc = data.统一社会信用代码;
                            yj.tenderName = data.企业名称;
                            yj.projectName = item.项目名称;
                            yj.materialName = "竣工验收报告";
                            yj.fileName = "竣工验收报告.pdf";
                            yj.fileUrl = item.竣工验收报告URL;
                            Attaches.Add(yj);
                        }
                        // This check reads 业绩公示URL2; the row's other fields are not used for this
                        // entry.
                        if (!string.IsNullOrEmpty(item.业绩公示URL2))
                        {
                            YJAttachInfo yj = new YJAttachInfo();
                            yj.tenderUscc = data.统一社会信用代码;
                            yj.tenderName = data.企业名称;
                            yj.projectName = item.项目名称;
                            yj.materialName = "业绩公示";
                            yj.fileName = "业绩公示.pdf";
                            yj.fileUrl = item.业绩公示URL2;
                            Attaches.Add(yj);
                        }
                        // Selected extra files follow the fixed entries. Each is named after its
                        // 材料名称 and taken whatever its 获取地址 holds.
                        foreach (var item2 in item.附件)
                        {
                            if (item2.是否选中 == true)
                            {
                                YJAttachInfo yj = new YJAttachInfo();
                                yj.tenderUscc = data.统一社会信用代码;
                                yj.tenderName = data.企业名称;
                                yj.projectName = item.项目名称;
                                yj.materialName = item2.材料名称;
                                yj.fileName = string.Format("{0}.pdf", item2.材料名称);
                                yj.fileUrl = item2.获取地址;
                                Attaches.Add(yj);
                            }
                        }

                    }
                }
            }
            docNode.Tags.RemoveTag("Attachments");
            if (Attaches.Count > 0)
                docNode.Tags.Add(new Tag("Attachments", ToBase64String(JsonHelper.SerializeObject(Attaches))));
            else
                docNode.Tags.Add(new Tag("Attachments", ToBase64String("[]")));
        }
        /// <summary>
        /// Builds the ongoing and newly won projects section from 正在施工项目和新承接项目情况. It reuses
        /// YJAttachInfo for the attachment entries and checks only two fixed URLs.
        /// </summary>
        private static void GetZJXMDatas(string html)
        {
            var docNode = FindNodeByFileName(html);
            if (docNode == null) return;
            ObservableCollection<string> Infos = new ObservableCollection<string>();
            AddToList(G7BRIRALIN.企业.ReadSelect(p => p.正在施工项目和新承接项目情况)?.Where(p => p.是否选中 == true).Select(p => p.原始数据), Infos);
            docNode.Tags.RemoveTag("SubjectMeta");
            if (Infos.Count > 0)
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String(JsonHelper.SerializeObject(Infos))));
            else
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String("[]")));

            // Entries are gathered per company and per selected row, in the same way as in
            // GetYJDatas.
            ObservableCollection<YJAttachInfo> Attaches = new ObservableCollection<YJAttachInfo>();
            foreach (var data in G7BRIRALIN.企业)
            {
                var selecData = data.正在施工项目和新承接项目情况.Where(p => p.是否选中 == true);
                if (selecData != null && selecData.Count() > 0)
                {
                    foreach (var item in selecData)
                    {
                        // The fixed names carry a 在建工程 prefix. Within one project they are
                        // distinct from the other entry names, and they match a 附件 entry only if
                        // its 材料名称 happens to be identical.
                        if (!string.IsNullOrEmpty(item.中标通知书URL))
                        {
                            YJAttachInfo yj = new YJAttachInfo();
                            yj.tenderUscc = data.统一社会信用代码;
                            yj.tenderName = data.企业名称;
                            yj.projectName = item.项目名称;
                            yj.materialName = "在建工程(中标通知书信息)";
                            yj.fileName = "在建工程(中标通知书信息).pdf";
                            yj.fileUrl = item.中标通知书URL;
                            Attaches.Add(yj);
                        }
                        if (!string.IsNullOrEmpty(item.合同URL))
                        {
                            YJAttachInfo yj = new YJAttachInfo();
                            yj.tenderUscc = data.统一社会信用代码;
                            yj.tenderName = data.企业名称;
                            yj.projectName = item.项目名称;
                            yj.materialName = "在建工程(合同信息)";
                            yj.fileName = "在建工程(合同信息).pdf";
                            yj.fileUrl = item.合同URL;
                            Attaches.Add(yj);
                        }
                        // Selected extra files are added after the two fixed entries, one per 附件
                        // with 是否选中 true.
                        foreach (var item2 in item.附件)
                        {
                            if (item2.是否选中 == true)
                            {
                                YJAttachInfo yj = new YJAttachInfo();
                                yj.tenderUscc = data.统一社会信用代码;
                                yj.tenderName = data.企业名称;
                                yj.projectName = item.项目名称;
                                yj.materialName = item2.材料名称;
                                yj.fileName = string.Format("{0}.pdf", item2.材料名称);
                                yj.fileUrl = item2.获取地址;
                                Attaches.Add(yj);
                            }
                        }
                    }
                }
            }
            docNode.Tags.RemoveTag("Attachments");
            if (Attaches.Count > 0)
                docNode.Tags.Add(new Tag("Attachments", ToBase64String(JsonHelper.SerializeObject(Attaches))));
            else
                docNode.Tags.Add(new Tag("Attachments", ToBase64String("[]")));
        }
        /// <summary>
        /// Fills the company award section from the selected 工程获奖 rows. It lists no files, so
        /// Attachments is reset to an empty array.
        /// </summary>
        private static void GetHJDatas(string html)
        {
            var docNode = FindNodeByFileName(html);
            if (docNode == null) return;
            ObservableCollection<string> Infos = new ObservableCollection<string>();
            AddToList(G7BRIRALIN.企业.ReadSelect(p => p.工程获奖)?.Where(p => p.是否选中 == true).Select(p => p.原始数据), Infos);
            docNode.Tags.RemoveTag("SubjectMeta");
            if (Infos.Count > 0)
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String(JsonHelper.SerializeObject(Infos))));
            else
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String("[]")));
            docNode.Tags.RemoveTag("Attachments");
            docNode.Tags.Add(new Tag("Attachments", ToBase64String("[]")));
        }
        /// <summary>
        /// Fills the litigation and arbitration section. All selected 企业诉讼 rows of all companies
        /// come first, then all selected 企业仲裁 rows. Attachments is always emptied.
        /// </summary>
        private static void GetSSZCDatas(string html)
        {
            var docNode = FindNodeByFileName(html);
            if (docNode == null) return;
            ObservableCollection<string> Infos = new ObservableCollection<string>();
            AddToList(G7BRIRALIN.企业.ReadSelect(p => p.企业诉讼)?.Where(p => p.是否选中 == true).Select(p => p.原始数据), Infos);
            AddToList(G7BRIRALIN.企业.ReadSelect(p => p.企业仲裁)?.Where(p => p.是否选中 == true).Select(p => p.原始数据), Infos);
            docNode.Tags.RemoveTag("SubjectMeta");
            if (Infos.Count > 0)
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String(JsonHelper.SerializeObject(Infos))));
            else
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String("[]")));
            docNode.Tags.RemoveTag("Attachments");
            docNode.Tags.Add(new Tag("Attachments", ToBase64String("[]")));
        }
        /// <summary>
        /// Appends the data of each person in ryInfos to Infos. The flags choose which related
        /// lists follow each person's own data. The order per person is: the person's 原始数据,
        /// selected 社保信息, the five qualification lists, one performance element, then one award and
        /// one commendation element.
        /// </summary>
        private static void GetRYInfo(IEnumerable<QYK人员> ryInfos, ObservableCollection<string> Infos, bool hasInsurance, bool hasPerformance, bool hasOthers, bool hasAward = false)
        {
            // A null or empty sequence adds nothing. Count() runs the query once here, and the
            // foreach below runs it again.
            if (ryInfos == null || ryInfos.Count() == 0) return;
            foreach (var item in ryInfos)
            {
                // The string overload is used: a JSON array is split into its elements and a
                // single object is added whole. Other text is dropped.
                AddToList(item.原始数据, Infos);
                // Example: a person whose 原始数据 is one JSON object, with two selected 社保信息 rows and
                // only hasInsurance set, adds three elements.
                if (hasInsurance)
                {
                    // The selection flag is cast to bool here rather than compared with true as
                    // elsewhere in this class.
                    var insurInfo = item.社保信息.Where(p => (bool)p.是否选中).Select(p => p.原始数据);
                    AddToList(insurInfo, Infos);
                }
                // Adds the selected rows of 专业技术职称, 注册执业资格, 职业岗位资格, 施工现场管理人员 and 特种作业资格, in that
                // order, each directly into Infos.
                if (hasOthers)
                {
                    var othInfo = item.专业技术职称.Where(p => (bool)p.是否选中).Select(p => p.原始数据);
                    AddToList(othInfo, Infos);
                    othInfo = item.注册执业资格.Where(p => (bool)p.是否选中).Select(p => p.原始数据);
                    AddToList(othInfo, Infos);
                    othInfo = item.职业岗位资格.Where(p => (bool)p.是否选中).Select(p => p.原始数据);
                    AddToList(othInfo, Infos);
                    othInfo = item.施工现场管理人员.Where(p => (bool)p.是否选中).Select(p => p.原始数据);
                    AddToList(othInfo, Infos);
                    othInfo = item.特种作业资格.Where(p => (bool)p.是否选中).Select(p => p.原始数据);
                    AddToList(othInfo, Infos);
                }
                // The selected 业绩情况 rows are serialized as one nested list and added as a single
                // element. The element is added even when no row is selected, so every person gets
                // exactly one performance element.
                if (hasPerformance)
                {
                    ObservableCollection<string> Perform = new ObservableCollection<string>();
                    var perInfo = item.业绩情况.Where(p => p.是否选中 == true).Select(p => p.原始数据);
                    AddToList(perInfo, Perform);
                    Infos.Add(JsonHelper.SerializeObject(Perform));
                }
                // Award and commendation data each become one nested element, always in the order
                // 获奖情况 then 荣誉表彰, and always both, even when empty.
                if (hasAward)
                {
                    ObservableCollection<string> Award = new ObservableCollection<string>();
                    var perInfo = item.获奖情况.Where(p => p.是否选中 == true).Select(p => p.原始数据);
                    AddToList(perInfo, Award);
                    Infos.Add(JsonHelper.SerializeObject(Award));

                    ObservableCollection<string> Hons = new ObservableCollection<string>();
                    var honInfo = item.荣誉表彰.Where(p => p.是否选中 == true).Select(p => p.原始数据);
                    AddToList(honInfo, Hons);
                    Infos.Add(JsonHelper.SerializeObject(Hons));
                }
            }
        }
        /// <summary>
        /// Fills the management-staff table. All selected project leads come first, then all
        /// selected 项目管理人员, each with only their own data and selected social insurance rows. The
        /// Attachments tag of this node is not touched.
        /// </summary>
        private static void GetXMGLJGDatas(string html)
        {
            var docNode = FindNodeByFileName(html);
            if (docNode == null) return;
            ObservableCollection<string> Infos = new ObservableCollection<string>();
            // ReadSelect gathers the 项目负责人 of the companies. Only entries with 是否选中 true reach
            // GetRYInfo.
            var head = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人)?.Where(p => p.是否选中 == true);
            GetRYInfo(head, Infos, true, false, false);
            var members = G7BRIRALIN.企业.ReadSelect(p => p.项目管理人员)?.Where(p => p.是否选中 == true);
            GetRYInfo(members, Infos, true, false, false);
            // The flags passed above add no nested elements, so every element here is a plain
            // object string.
            docNode.Tags.RemoveTag("SubjectMeta");
            if (Infos.Count > 0)
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String(JsonHelper.SerializeObject(Infos))));
            else
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String("[]")));
        }
        /// <summary>
        /// Fills the project-lead résumé with every flag set. Each selected lead contributes own
        /// data, insurance, qualifications, then the performance, award and commendation elements.
        /// </summary>
        private static void GetXMFZRDatas(string html)
        {
            var docNode = FindNodeByFileName(html);
            if (docNode == null) return;
            ObservableCollection<string> Infos = new ObservableCollection<string>();
            var head = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人)?.Where(p => p.是否选中 == true);
            GetRYInfo(head, Infos, true, true, true, true);
            docNode.Tags.RemoveTag("SubjectMeta");
            if (Infos.Count > 0)
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String(JsonHelper.SerializeObject(Infos))));
            else
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String("[]")));
        }
        /// <summary>
        /// Same layout as GetXMFZRDatas, but for the selected 项目管理人员. Each of them carries the
        /// three nested elements as well.
        /// </summary>
        private static void GetQTGLRYDatas(string html)
        {
            var docNode = FindNodeByFileName(html);
            if (docNode == null) return;
            ObservableCollection<string> Infos = new ObservableCollection<string>();
            var head = G7BRIRALIN.企业.ReadSelect(p => p.项目管理人员)?.Where(p => p.是否选中 == true);
            GetRYInfo(head, Infos, true, true, true, true);
            docNode.Tags.RemoveTag("SubjectMeta");
            if (Infos.Count > 0)
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String(JsonHelper.SerializeObject(Infos))));
            else
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String("[]")));
        }
        /// <summary>
        /// Fills the project-lead award table from the 获奖情况 of only one person: the first selected
        /// project lead that ReadSelect yields. Other selected leads are ignored.
        /// </summary>
        private static void GetXMJLHJDatas(string html)
        {
            var docNode = FindNodeByFileName(html);
            if (docNode == null) return;
            ObservableCollection<string> Infos = new ObservableCollection<string>();
            // FirstOrDefault returns null when nothing is selected. In that case, and when 获奖情况 is
            // null, the tag gets an empty array.
            var head = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人)?.Where(p => p.是否选中 == true).FirstOrDefault();
            if (head != null)
            {
                AddToList(head.获奖情况?.Where(p => p.是否选中 == true).Select(p => p.原始数据), Infos);
            }
            docNode.Tags.RemoveTag("SubjectMeta");
            if (Infos.Count > 0)
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String(JsonHelper.SerializeObject(Infos))));
            else
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String("[]")));
        }
        /// <summary>
        /// Fills the project-lead commendation table. It reads company-level 荣誉表彰 for 房建市政 regions
        /// whose 专业标识 ends in V1.1, and otherwise the 荣誉表彰 of the first selected project lead.
        /// </summary>
        private static void GetXMJLRYBZDatas(string html)
        {
            var docNode = FindNodeByFileName(html);
            if (docNode == null) return;
            ObservableCollection<string> Infos = new ObservableCollection<string>();
            // The 农业农村 identifiers that OutData compares with == do not end in V1.1, so those
            // families always take the else path.
            if (ServiceManager.Region.行业.名称 == "房建市政" && ServiceManager.Region.专业标识.EndsWith("V1.1") )
            {
                // Company-level rows come from all companies, filtered by 是否选中 like the other
                // lists.
                var head = G7BRIRALIN.企业.ReadSelect(p => p.荣誉表彰)?.Where(p => p.是否选中 == true).Select(p => p.原始数据);
                AddToList(head, Infos);
            }
            else
            {
                // As in GetXMJLHJDatas, only the first selected lead counts.
                var head = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人)?.Where(p => p.是否选中 == true).FirstOrDefault();
                if (head != null)
                {
                    AddToList(head.荣誉表彰?.Where(p => p.是否选中 == true).Select(p => p.原始数据), Infos);
                }
            }
            docNode.Tags.RemoveTag("SubjectMeta");
            if (Infos.Count > 0)
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String(JsonHelper.SerializeObject(Infos))));
            else
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String("[]")));
        }
        private static void GetRYBZDatas1(string html)
        {
            var docNode = FindNodeByFileName(html);
            if (docNode == null) return;
            ObservableCollection<string> Infos = new ObservableCollection<string>();
            var head = G7BRIRALIN.企业.ReadSelect(p => p.荣誉表彰)?.Where(p => p.是否选中 == true).Select(p => p.原始数据);
            AddToList(head, Infos);

            docNode.Tags.RemoveTag("SubjectMeta");
            if (Infos.Count > 0)
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String(JsonHelper.SerializeObject(Infos))));
            else
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String("[]")));
        }
        /// <summary>
        /// Design-build management table. The lists are added in a fixed order: project leads,
        /// design leads, construction leads, procurement leads, then 项目管理人员, each person with own
        /// data and insurance only.
        /// </summary>
        private static void GetZCBXMGLJGDatas(string html)
        {
            var docNode = FindNodeByFileName(html);
            if (docNode == null) return;
            ObservableCollection<string> Infos = new ObservableCollection<string>();
            var head = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人)?.Where(p => p.是否选中 == true);
            GetRYInfo(head, Infos, true, false, false);
            // A person who appears in more than one list is added once for each list, since no
            // duplicates are removed.
            var members1 = G7BRIRALIN.企业.ReadSelect(p => p.设计负责人列表)?.Where(p => p.是否选中 == true);
            GetRYInfo(members1, Infos, true, false, false);
            var members2 = G7BRIRALIN.企业.ReadSelect(p => p.施工负责人列表)?.Where(p => p.是否选中 == true);
            GetRYInfo(members2, Infos, true, false, false);
            var members3 = G7BRIRALIN.企业.ReadSelect(p => p.采购负责人列表)?.Where(p => p.是否选中 == true);
            GetRYInfo(members3, Infos, true, false, false);
            var members = G7BRIRALIN.企业.ReadSelect(p => p.项目管理人员)?.Where(p => p.是否选中 == true);
            GetRYInfo(members, Infos, true, false, false);
            docNode.Tags.RemoveTag("SubjectMeta");
            if (Infos.Count > 0)
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String(JsonHelper.SerializeObject(Infos))));
            else
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String("[]")));
        }
        /// <summary>
        /// Design-build résumé section with every flag set for the project, design, construction
        /// and procurement leads. Unlike GetZCBXMGLJGDatas, 项目管理人员 are not included.
        /// </summary>
        private static void GetZCBXMFZRDatas(string html)
        {
            var docNode = FindNodeByFileName(html);
            if (docNode == null) return;
            ObservableCollection<string> Infos = new ObservableCollection<string>();
            // Each lead here carries three nested elements, so a lead with no performance, awards
            // or honours still adds three serialized empty lists.
            var head = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人)?.Where(p => p.是否选中 == true);
            GetRYInfo(head, Infos, true, true, true, true);
            var members1 = G7BRIRALIN.企业.ReadSelect(p => p.设计负责人列表)?.Where(p => p.是否选中 == true);
            GetRYInfo(members1, Infos, true, true, true, true);
            var members2 = G7BRIRALIN.企业.ReadSelect(p => p.施工负责人列表)?.Where(p => p.是否选中 == true);
            GetRYInfo(members2, Infos, true, true, true, true);
            var members3 = G7BRIRALIN.企业.ReadSelect(p => p.采购负责人列表)?.Where(p => p.是否选中 == true);
            GetRYInfo(members3, Infos, true, true, true, true);
            docNode.Tags.RemoveTag("SubjectMeta");
            if (Infos.Count > 0)
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String(JsonHelper.SerializeObject(Infos))));
            else
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String("[]")));
        }
        /// <summary>
        /// Fills the 在辽登记 section from the first company in G7BRIRALIN.企业 only. Its Attachments tag
        /// is always emptied.
        /// </summary>
        private static void GetQYZLDJDatas(string html)
        {
            var docNode = FindNodeByFileName(html);
            if (docNode == null) return;
            ObservableCollection<string> Infos = new ObservableCollection<string>();
            // With no company loaded, SubjectMeta becomes an encoded empty array.
            var datas = G7BRIRALIN.企业.FirstOrDefault();
            if (datas != null)
            {
                // 在辽登记数据 goes through the string overload, so an array is split into elements and
                // a leading-object string is stored whole.
                AddToList(datas.在辽登记数据, Infos);
            }
            docNode.Tags.RemoveTag("SubjectMeta");
            if (Infos.Count > 0)
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String(JsonHelper.SerializeObject(Infos))));
            else
                docNode.Tags.Add(new Tag("SubjectMeta", ToBase64String("[]")));
            docNode.Tags.RemoveTag("Attachments");
            docNode.Tags.Add(new Tag("Attachments", ToBase64String("[]")));
        }
        /// <summary>
        /// Copies each non-empty string of datas into dest in order. A null sequence, an empty
        /// sequence, and null or empty items add nothing.
        /// </summary>
        private static void AddToList(IEnumerable<string> datas, ObservableCollection<string> dest)
        {
            // Count() walks the sequence once before the foreach walks it again. Each walk re-runs
            // any deferred Where or Select behind datas.
            if (datas != null && datas.Count() > 0)
            {
                foreach (var item in datas)
                {
                    if (!string.IsNullOrEmpty(item)) dest.Add(item);
                }
            }
        }
        /// <summary>
        /// Splits one raw JSON text into the per-object strings stored in dest. Parse failures are
        /// logged together with the raw text, and dest is left as it was before the failing text.
        /// </summary>
        private static void AddToList(string data, ObservableCollection<string> dest)
        {
            if (string.IsNullOrEmpty(data)) return;
            try
            {
                // The test needs the bracket at index 0, so text with leading whitespace, such as
                // " [..." or " {...", matches neither branch and is dropped without a log entry.
                if (data.IndexOf("[") == 0)
                {
                    // The whole text is parsed before any element is added. A parse error
                    // therefore adds nothing, and each element is stored as its ToString text.
                    dynamic tempData = JsonHelper.DeserializeObject<object>(data);
                    if (tempData != null)
                    {
                        foreach (var item in tempData)
                        {
                            dest.Add(item.ToString());
                        }
                    }
                }
                else if (data.IndexOf("{") == 0)
                {
                    // An object is stored as the original text, unparsed, so invalid JSON that
                    // starts with { still reaches dest.
                    dest.Add(data);
                }
            }
            catch (Exception ex)
            {
                // The message includes the full raw text, so the log shows the exact input that
                // failed.
                ServiceManager.LogError("AddToList数据错误：" + data, ex);
            }
        }
        /// <summary>
        /// Returns the first node of the current 编制文件 whose template file name equals fileName, or
        /// null if none does. Every filler returns at once on null, so a missing section leaves its
        /// node untouched.
        /// </summary>
        private static DocumentNode FindNodeByFileName(string fileName)
        {
            foreach (var item in StructureModel<GModel>.Current.编制文件)
            {
                // Nodes without a FileSegment have no template and cannot match.
                if (item.FileSegment == null) continue;
                // Only the last path segment of Template is compared, with case-sensitive ==.
                // Example: a Template of "x/y/A.html" matches "A.html" but not "a.html" or
                // "y/A.html".
                if (Path.GetFileName(item.FileSegment.Template) == fileName) { return item; }
            }
            return null;
        }
        /// <summary>
        /// Encodes text as UTF-8 bytes and then Base64, which is the form every tag value in this
        /// class uses. Example: "[]" is 2 bytes and gives 4 Base64 characters; a Chinese character
        /// takes 3 UTF-8 bytes, and every 3 bytes become 4 characters.
        /// </summary>
        private static string ToBase64String(string data)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
        }
    }
}
