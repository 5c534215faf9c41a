/*
 * Service contract built around QYK企业 records: string lookups keyed by a dogNum, building a record
 * from an XmlNode, merging two records, reading a system date, and fetching or releasing
 * server-side files by id or file name. The interface fixes only signatures, so callers must not
 * assume a transport or any caching.
 */
using TORVIVO.CompanyPkg;
using System.Xml;

namespace TORVIVO.ComnBidderV5
{
    public interface IQYKWebService
    {
        /// <summary>
        /// 根据加密锁服务端获取企业信息
        /// </summary>
        string GetAllQyInfo(string dogNum);

        QYK企业 InitQYKQYInfo(XmlNode mainNode);

        QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN);

        string GetSysDate(bool isMustGetDate);

        // <summary>
        /// 获取服务器电子印章
        /// </summary>
        string GetHyScanFileOnServer(string FileIds);


        // <summary>
        /// 获取图形ID和图例对应zip
        /// </summary>
        void getImgPDFs(string fileName, int datasLength, string zipOutPath);


        //<summary>
        /// 获取企业控件中的ID
        /// </summary>
        BRIRALIN_FJInfo GetBRIRALINFileIds();


        // <summary>
        /// 印章文件下载完成后，交给服务端删除文件
        /// </summary>
        void HyScanFileDownFinish(string fileName);

        void CanGetQyInfo(string dogNum, string company);

        /// <summary>
        /// Takes the same key pair as CanGetQyInfo, plus an XmlDocument.
        /// </summary>
        void CanUseQyInfo(string dogNum, string company,XmlDocument xml);
    }
}
