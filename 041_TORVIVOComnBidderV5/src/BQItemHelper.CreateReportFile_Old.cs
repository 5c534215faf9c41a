using System;
using System.IO;
using System.Xml;
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;
using StructureModel = TORVIVO.Framework.StructureModel<TORVIVO.ComnBidderV5.GModel>;

namespace TORVIVO.ComnBidderV5
{
    public partial class BQItemHelper
    {
        /// <summary>
        /// The report generator used when no region report service matches: the bid bill (the 清单 chapter's source
        /// XML) is imported into a fresh copy of 投标清单\工程量清单_空.db through 工程量清单Config.xml, the report template
        /// 投标清单\工程量清单报表.xml renders that database to 工程量清单_转换后.PDF, which becomes the chapter's PDF.
        /// </summary>
        private static void CreateReportFile_Old()
        {
            var node = StructureModel.Current.清单节点Node;
            var workDir = Path.Combine(SlnService.CurrentSln.WorkDir, "投标清单");
            var tempDbFile = Path.Combine(Path.GetTempPath(), "GEB", $"TMP_{DateTime.Now.Ticks}.db");
            try
            {
                GFileHelper.FileCopy(Path.Combine(workDir, "工程量清单_空.db"), tempDbFile, 5);
                var import = new TORVIVO.Framework.XmlImportService();
                using (var reader = new XmlTextReader(PdfNodeExtensions.UserSourceFilePath(node)))
                    import.Import(Path.Combine(workDir, "工程量清单Config.xml"), tempDbFile, reader);
                var pdfFilePath = Path.Combine(workDir, "工程量清单_转换后.PDF");
                if (!ChangeToPDF(import, tempDbFile, Path.Combine(workDir, "工程量清单报表.xml"), pdfFilePath, true))
                    throw new Exception("清单报表生成失败！");
                GFileHelper.FileCopy(pdfFilePath, PdfNodeExtensions.UserFilePath(node), 5);
                node.Documents.FileMark = SecurityHelper.MD5FileHash(PdfNodeExtensions.UserFilePath(node));
            }
            finally
            {
                FileDelete(tempDbFile);
            }
        }
    }
}
