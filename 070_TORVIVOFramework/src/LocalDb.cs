using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using Microsoft.Data.Sqlite;

namespace TORVIVO.Framework
{
    /// <summary>One SQLite database file (the bill-of-quantities databases of the tender and the bid).</summary>
    public class SQLiteService
    {
        readonly SqliteConnection _connection;

        public SQLiteService(string dbFile)
        {
            _connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = dbFile }.ToString());
            _connection.Open();
        }

        /// <summary>
        /// Runs a query and returns its rows. param gives the values of the query's @name parameters: a dictionary
        /// (name → value) or an object whose public properties are the names.
        /// </summary>
        public DataTable ExecuteQuery(string sql, object param = null)
        {
            using (var command = CreateCommand(_connection, sql, param))
            using (var reader = command.ExecuteReader())
                return ReadTable(reader);
        }

        public int ExecuteNonQuery(string sql)
        {
            using (var command = CreateCommand(_connection, sql, null))
                return command.ExecuteNonQuery();
        }

        public void Close()
        {
            _connection.Close();
            _connection.Dispose();
        }

        internal static SqliteCommand CreateCommand(SqliteConnection connection, string sql, object param)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            if (param is IDictionary dictionary)
            {
                foreach (DictionaryEntry entry in dictionary)
                    command.Parameters.AddWithValue("@" + entry.Key.ToString().TrimStart('@'), entry.Value ?? DBNull.Value);
            }
            else if (param != null)
            {
                foreach (var property in param.GetType().GetProperties())
                    command.Parameters.AddWithValue("@" + property.Name, property.GetValue(param) ?? DBNull.Value);
            }
            return command;
        }

        /// <summary>Column types are those of the values (SQLite has no fixed column types); columns are object when mixed.</summary>
        internal static DataTable ReadTable(SqliteDataReader reader)
        {
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var values = new object[reader.FieldCount];
                reader.GetValues(values);
                rows.Add(values);
            }
            var table = new DataTable();
            for (var i = 0; i < reader.FieldCount; i++)
            {
                var types = rows.Select(r => r[i]).Where(v => v != null && v != DBNull.Value).Select(v => v.GetType()).Distinct().ToList();
                var name = reader.GetName(i);
                var unique = name;
                for (var n = 1; table.Columns.Contains(unique); n++) unique = name + n;
                table.Columns.Add(unique, types.Count == 1 ? types[0] : typeof(object));
            }
            foreach (var row in rows) table.Rows.Add(row);
            return table;
        }
    }

    /// <summary>
    /// Imports an XML document (a bill of quantities) into a SQLite database following an import configuration,
    /// and runs SQL on such databases.
    ///
    /// The import configuration is an XML file of this form:
    /// <code>
    /// &lt;ImportConfig&gt;
    ///   &lt;Table Name="标段结构" XPath="/工程量清单/标段|//单项工程|//单位工程"&gt;   rows: the elements the XPath selects
    ///     &lt;Field Name="ID" Value="#ID" /&gt;             the row's own number (unique over the whole import, from 1)
    ///     &lt;Field Name="PID" Value="#PID" /&gt;           the number of the nearest imported ancestor element (0 at the top)
    ///     &lt;Field Name="类型" Value="#Name" /&gt;          the element's name
    ///     &lt;Field Name="名称" XPath="@名称" /&gt;          an XPath relative to the element: its string value
    ///     &lt;Field Name="来源" Value="招标" /&gt;            any other Value is written as it stands
    ///   &lt;/Table&gt;
    /// &lt;/ImportConfig&gt;
    /// </code>
    /// The tables and columns must exist in the database (the parts copy an empty database with the schema first).
    /// The import is one transaction: a failing row leaves the database as it was.
    /// </summary>
    public class XmlImportService
    {
        /// <summary>Imports the XML read by source into dbPath as the configuration file configXml says.</summary>
        public void Import(string configXml, string dbPath, XmlTextReader source)
        {
            var document = new XmlDocument { XmlResolver = null };
            using (source)
                document.Load(source);
            Import(document, configXml, dbPath);
        }

        /// <summary>Imports the XML file sourceXml into dbPath as the configuration file configXml says.</summary>
        public void Import(string sourceXml, string configXml, string dbPath)
        {
            var document = new XmlDocument { XmlResolver = null };
            using (var reader = new XmlTextReader(sourceXml) { XmlResolver = null, DtdProcessing = DtdProcessing.Ignore })
                document.Load(reader);
            Import(document, configXml, dbPath);
        }

        void Import(XmlDocument document, string configXml, string dbPath)
        {
            var config = new XmlDocument { XmlResolver = null };
            config.Load(configXml);
            var tables = config.SelectNodes("/ImportConfig/Table").Cast<XmlElement>()
                .Select(t => new { Name = t.GetAttribute("Name"), Rows = document.SelectNodes(t.GetAttribute("XPath")).Cast<XmlNode>().ToList(), Fields = t.SelectNodes("Field").Cast<XmlElement>().ToList() })
                .ToList();

            // Every imported element gets its number first, so a row can name an ancestor imported by a later table.
            var ids = new Dictionary<XmlNode, long>();
            foreach (var table in tables)
                foreach (var node in table.Rows)
                    if (!ids.ContainsKey(node)) ids.Add(node, ids.Count + 1);

            using (var connection = Open(dbPath))
            using (var transaction = connection.BeginTransaction())
            {
                foreach (var table in tables)
                {
                    if (table.Fields.Count == 0) continue;
                    var sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", Quote(table.Name),
                        string.Join(", ", table.Fields.Select(f => Quote(f.GetAttribute("Name")))),
                        string.Join(", ", table.Fields.Select((f, i) => "@p" + i)));
                    foreach (var node in table.Rows)
                    {
                        using (var command = connection.CreateCommand())
                        {
                            command.Transaction = transaction;
                            command.CommandText = sql;
                            for (var i = 0; i < table.Fields.Count; i++)
                                command.Parameters.AddWithValue("@p" + i, FieldValue(table.Fields[i], node, ids) ?? (object)DBNull.Value);
                            command.ExecuteNonQuery();
                        }
                    }
                }
                transaction.Commit();
            }
        }

        static object FieldValue(XmlElement field, XmlNode node, Dictionary<XmlNode, long> ids)
        {
            if (field.HasAttribute("XPath"))
            {
                var found = node.SelectSingleNode(field.GetAttribute("XPath"));
                return found == null ? null : (found is XmlElement ? found.InnerText : found.Value);
            }
            var value = field.GetAttribute("Value");
            switch (value)
            {
                case "#ID": return ids[node];
                case "#PID":
                    for (var parent = node.ParentNode; parent != null; parent = parent.ParentNode)
                        if (ids.ContainsKey(parent)) return ids[parent];
                    return 0L;
                case "#Name": return node.Name;
                default: return value;
            }
        }

        static string Quote(string identifier)
        {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }

        static SqliteConnection Open(string dbPath)
        {
            var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = dbPath }.ToString());
            connection.Open();
            return connection;
        }

        /// <summary>Validates the XML file against the schema file; on failure err holds the messages (one a line).</summary>
        public bool CheckXmlValidate(string xmlFile, string xsdFile, ref string err)
        {
            var errors = new List<string>();
            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema, DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (var xsd = XmlReader.Create(xsdFile, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                settings.Schemas.Add(null, xsd);
            settings.ValidationEventHandler += (sender, e) =>
                errors.Add(string.Format("第{0}行第{1}列：{2}", e.Exception?.LineNumber, e.Exception?.LinePosition, e.Message));
            try
            {
                using (var reader = XmlReader.Create(xmlFile, settings))
                    while (reader.Read()) { }
            }
            catch (XmlException ex)
            {
                errors.Add(ex.Message);
            }
            err = string.Join(Environment.NewLine, errors);
            return errors.Count == 0;
        }

        public DataTable InitDataBySql(string dbPath, string sql)
        {
            using (var connection = Open(dbPath))
            using (var command = SQLiteService.CreateCommand(connection, sql, null))
            using (var reader = command.ExecuteReader())
                return SQLiteService.ReadTable(reader);
        }

        public int ExecuteNonQuery(string dbPath, string sql)
        {
            using (var connection = Open(dbPath))
            using (var command = SQLiteService.CreateCommand(connection, sql, null))
                return command.ExecuteNonQuery();
        }
    }

    /// <summary>A string-keyed table that keeps its keys in the order they were added.</summary>
    public class SortHashTable : System.Collections.Specialized.OrderedDictionary
    {
        public bool ContainsKey(object key)
        {
            return Contains(key);
        }
    }
}
