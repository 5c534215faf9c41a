/*
 * Passes a database path and SQL text unchanged to XmlImportService and returns the DataTable it
 * produces.
 */
using TORVIVO.Framework;
using System.Data;

namespace TORVIVO.SydaRix
{
    public class SqleteOprater
    {

        /// <summary>
        /// 给定路径的sqlite数据库进行查询
        /// </summary>
        /// <param name="dbPath">数据库文件名称路径</param>
        /// <param name="sqlCmd">sql语句</param>
        /// <returns>查询语句的返回值</returns>
        public static DataTable InitDataBySql(string dbPath, string sqlCmd)
        {
            // A new service is created on every call, so this class keeps no state between
            // queries.
            XmlImportService XIS = new XmlImportService();
            return XIS.InitDataBySql(dbPath, sqlCmd);

        }
    }
}
