/*
 * Static helper that turns an XML string into a DataSet, taking the table structure from the
 * schema in the same string and then loading the rows.
 */
using System;
using System.Data;
using System.IO;

namespace TORVIVO.ComnBQItemToPDF
{
    public class PDFCommon
    {
        public static DataSet ConvertXMLToDataSet(string xmlData)
        {
            try
            {
                DataSet ds = new DataSet();
                // Two readers over the same string are needed because ReadXmlSchema and ReadXml
                // each consume their reader.
                using (StringReader xmldataReader = new StringReader(xmlData))
                {
                    using (StringReader xmlSchemaReader = new StringReader(xmlData))
                    {
                        ds.ReadXmlSchema(xmlSchemaReader);
                        // BeginLoadData suspends notifications, index upkeep and constraint checks
                        // while rows load. EndLoadData turns them back on, so constraint
                        // violations surface there.
                        foreach (DataTable table in ds.Tables)
                        {
                            table.BeginLoadData();
                        }
                        ds.ReadXml(xmldataReader);
                        foreach (DataTable table in ds.Tables)
                        {
                            table.EndLoadData();
                        }
                        return ds;
                    }
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }
    }
}
