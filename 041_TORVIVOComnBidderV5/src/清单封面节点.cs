/*
 * A cover node built on HTML节点 that never reports errors. Its commit and clear operations act on
 * cover fields and FileMark rather than on files.
 */
using System.Xml.Serialization;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;
using TORVIVO.CompanyPkg;

namespace TORVIVO.ComnBidderV5
{
    public class 清单封面节点 : HTML节点
    {   
        public override int SumErrorCount()
        {
            return 0;
        }
    }

    public static class bqFMNodeExtensions
    {
        public static void ClearAndDeleteUserFileUserSourceFile(this 清单封面节点 node)
        {

            // Empties every cover field in DModel.Current and gives FileMark a fresh GUID; no
            // files are deleted. This overload is chosen over the HTML节点 one only where the
            // variable's static type is 清单封面节点.
            DModel.Current.清单投标人 = "";
            DModel.Current.清单封面编制日期 = "";
            DModel.Current.清单招标人名称 = "";
            DModel.Current.投标总价 = "";
            DModel.Current.投标总价Hash = "";
            DModel.Current.清单投标人法定代表人或其授权人 = "";
            DModel.Current.投标编制人 = "";
            DModel.Current.清单标段名称 = "";
            node.Documents.FileMark = GuidHelper.GetGuid();
        }
        public static 清单封面节点 CommitAndMountUserFile(this 清单封面节点 node, string fileMD5)
        {
            node.Documents.FileMark = fileMD5;
            return node;
        }
    }
}
