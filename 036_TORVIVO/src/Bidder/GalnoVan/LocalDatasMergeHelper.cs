using System.Collections.Generic;
using System.Linq;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.GalnoVan
{
    /// <summary>
    /// Keeps the project's company lists (DModel list values) in step with the local company database
    /// (基础数据, G7LocalBRIRALIN): a list counts as changed when one of its rows is missing locally or differs from
    /// the local row of the same GUID; merging takes the local values into the project rows.
    /// </summary>
    public static class LocalDatasMergeHelper
    {
        /// <summary>Names of the project lists that have a local table of the same name and differ from it.</summary>
        public static List<string> FindChangesFromLocalDB()
        {
            var changes = new List<string>();
            foreach (var dbname in G7LocalBRIRALIN.Current.DbClone().Keys)
            {
                var list = DataModel<DModel>.Current.ReadListValue(dbname, "[]");
                if (list.Count > 0 && G7LocalBRIRALIN.CompareWithLocalDB(list, dbname))
                    changes.Add(dbname);
            }
            return changes;
        }

        /// <summary>Writes the local values into every changed project list.</summary>
        public static void MergeDatasFromLocalDB()
        {
            foreach (var dbname in FindChangesFromLocalDB())
                DataModel<DModel>.Current.WriteListValue(dbname, G7LocalBRIRALIN.MergeFromLocalDB(DataModel<DModel>.Current.ReadListValue(dbname, "[]"), dbname));
        }

        /// <summary>Asks before merging when the project lists differ from the local company database.</summary>
        public static void CheckAndMergeDatasFromLocalDB()
        {
            if (FindChangesFromLocalDB().Any() && GMessageHelper.Question("工程文件与企业库数据不一致，是否使用企业库数据 ?"))
                MergeDatasFromLocalDB();
        }
    }
}
