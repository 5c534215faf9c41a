/*
 * Compares two SQLite databases against rules in an XML configuration file and collects the
 * differences as consistency errors and calculation errors. The constructor loads the rules and
 * opens both databases. BeforeCheck fills the 单位工程全称 columns, and then ConsistentCheck and
 * CalculateCheck walk their rule sections in document order, sending each rule node to a
 * comparison method by its Type attribute. Each rule supplies its own SQL, key fields and compared
 * fields. Rows are flattened into semicolon-joined strings by GetRecordValue and matched across
 * the two databases. Mismatches go into two error lists held by the instance, and each error is
 * numbered in the order it is found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data;
using System.Xml;
using System.Collections.ObjectModel;

using TORVIVO.Framework;
using System.Threading;
using System.Web;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// Holds both database connections and both error lists for its whole life; nothing in this
    /// class clears the lists, so calling a check twice on one instance appends to the earlier
    /// results.
    /// </summary>
    internal class BQItemCheckHelper2
    {
        /// <summary>
        /// Database opened from ZBDBpath; errors found in its rows put their text in the 招标内容 slot
        /// of ConsistentError.
        /// </summary>
        private SQLiteService FZBDBService = null;

        /// <summary>
        /// Database opened from TBDBpath; DuplicateCheck and CalcCheck_Compare query only this one.
        /// </summary>
        private SQLiteService FTBDBService = null;

        /// <summary>
        /// Rule configuration; the check methods read the 符合性检查 and 计算错误检查 children of its root
        /// element.
        /// </summary>
        private XmlDocument CheckDocument = null;

        /// <summary>
        /// Returned by ConsistentCheck as the same instance, so a caller holding it sees later
        /// additions.
        /// </summary>
        private ObservableCollection<ConsistentError> FConsistentErrorList = new ObservableCollection<ConsistentError>();

        private ObservableCollection<CalculateError> FCalculateErrorList = new ObservableCollection<CalculateError>();

        /// <summary>
        /// The XML is loaded first, so an unreadable config file throws before either database is
        /// opened.
        /// </summary>
        public BQItemCheckHelper2(string ZBDBpath, string TBDBpath, string checkConfigFile)
        {
            this.CheckDocument = new XmlDocument();
            this.CheckDocument.Load(checkConfigFile);
            this.FZBDBService = new SQLiteService(ZBDBpath);
            this.FTBDBService = new SQLiteService(TBDBpath);
        }


        /// <summary>
        /// For every 单位工程 row in 标段结构, writes 单位工程全称 as parent name + "_" + own name (parent "A",
        /// unit "B" gives "A_B"). It then copies that value into every other table, matching on
        /// 单位工程ID.
        /// </summary>
        private void ResetBidName(SQLiteService service)
        {
            // The self-join keeps only units whose PID points at an existing row, so a unit
            // without a parent keeps its current 单位工程全称.
            DataTable dataTable = service.ExecuteQuery("select a.ID, a.名称, b.名称 as 单项工程名称 from 标段结构 a, 标段结构 b where a.类型='单位工程' and a.PID = b.id ", null);
            foreach (DataRow dataRow in dataTable.Rows)
            {
                string obj = dataRow["单项工程名称"].ToString().Trim() + "_" + dataRow["名称"].ToString().Trim();
                // Single quotes are doubled so a name containing an apostrophe stays inside the
                // SQL string literal.
                service.ExecuteNonQuery("update 标段结构 set 单位工程全称='" + obj.Replace("'", "''") + "' where id=" + 
                    SqlLiteral(dataRow["ID"].ToSafeString("")));
            }
            dataTable = service.ExecuteQuery("select name from sqlite_master where type='table' order by name", null);
            foreach (DataRow dataRow in dataTable.Rows)
            {
                string text = dataRow["name"].ToString().Trim();
                // sqlite_sequence is SQLite's internal table, and 标段结构 is the source of the value,
                // so both are left out.
                if (!(text == "sqlite_sequence") && !(text == "标段结构"))
                {
                    // A table without 单位工程全称 or 单位工程ID makes the update throw; the empty catch
                    // skips that table and moves on to the next one.
                    try
                    {
                        service.ExecuteNonQuery("update " + SqlIdentifier(text) + " set 单位工程全称=(select 单位工程全称 from 标段结构 where 单位工程ID=标段结构.ID)");
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Builds a quoted SQL string literal, doubling embedded quotes: a'b becomes 'a''b', and
        /// null becomes ''.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Builds a double-quoted SQL identifier, doubling embedded double quotes: my"t becomes
        /// "my""t".
        /// </summary>
        private static string SqlIdentifier(string name)
        {
            return "\"" + (name ?? "").Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Order matters: the TB units first get their bare 名称, and then ResetBidName overwrites
        /// the units that have a parent in each database. Any exception stops the remaining steps
        /// without being reported.
        /// </summary>
        public void BeforeCheck()
        {
            try
            {
                this.FTBDBService.ExecuteNonQuery("update 标段结构 set 单位工程全称 = 名称 where 类型='单位工程'");
                this.ResetBidName(this.FZBDBService);
                this.ResetBidName(this.FTBDBService);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Runs every rule under 符合性检查 and returns the shared list. An exception inside one rule is
        /// swallowed, so later rules still run. An unknown or missing Type falls into default and
        /// does nothing.
        /// </summary>
        public ObservableCollection<ConsistentError> ConsistentCheck()
        {
            XmlNode                 xmlNode                 = this.CheckDocument.DocumentElement.SelectSingleNode("符合性检查");
            IEnumerator             enumerator              = xmlNode.ChildNodes.GetEnumerator();
            XmlNode                 xmlNode2;
            try
            {
                while (enumerator.MoveNext())
                {
                    xmlNode2 = (XmlNode)enumerator.Current;
                    try
                    {
                        // A rule without a Type attribute gives null, which a C# string switch
                        // sends to default.
                        switch (xmlNode2.ReadAttribute("Type", null))
                        {
                            case "BidStructureCheck":
                                this.BidStructureCheck(xmlNode2);

                                break;
                            case "DuplicateCheck":
                                this.DuplicateCheck(xmlNode2);

                                break;
                            case "MatchedCheck_Increase":
                                this.MatchedCheck_Increase(xmlNode2);

                                break;
                            case "MatchedCheck_Lost":
                                this.MatchedCheck_Lost(xmlNode2);

                                break;
                            case "MatchedCheck":
                                this.MatchedCheck(xmlNode2);

                                break;
                            case "MatchedCheckEx":
                                this.MatchedCheckEx(xmlNode2);

                                break;
                            case "MatchedCheck_LostOrError":
                                this.MatchedCheck_LostOrError(xmlNode2);

                                break;
                            default:

                                break;
                        }
                    }
                    catch
                    {
                    }

                    // Pauses 100 ms after each rule, so ten rules add about one second.
                    Thread.Sleep(100);
                    // The stop flag is checked between rules, never during one; a rule that is
                    // already running finishes first.
                    if (DataModel<DModel>.Current.用户停止清单检查)
                    {
                        // Thrown outside the per-rule catch, so it leaves the method; errors
                        // already added stay in FConsistentErrorList.
                        throw new Exception("用户停止检查");
                    }
                }
            }
            finally
            {
                // The finally disposes the enumerator even when the stop exception is thrown.
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable).Dispose();
                }
            }
            return this.FConsistentErrorList;
        }

        /// <summary>
        /// Handles only the CalcCheck_Compare rule type under 计算错误检查, with the same per-rule pause
        /// and stop check as ConsistentCheck. Results go to FCalculateErrorList, which is what this
        /// method returns.
        /// </summary>
        public ObservableCollection<CalculateError> CalculateCheck()
        {
            ObservableCollection<CalculateError>        observableCollection    = new ObservableCollection<CalculateError>();
            XmlNode                                     xmlNode                 = this.CheckDocument.DocumentElement.SelectSingleNode("计算错误检查");
            IEnumerator                                 enumerator              = xmlNode.ChildNodes.GetEnumerator();
            XmlNode                                     xmlNode2;
            try
            {
                while (enumerator.MoveNext())
                {
                    xmlNode2 = (XmlNode)enumerator.Current;
                    try
                    {
                        string checkType;
                        // A rule without a Type attribute is skipped.
                        if ((checkType  = xmlNode2.ReadAttribute("Type", null)) != null)
                        {
                            if (checkType == "CalcCheck_Compare")
                            {
                                this.CalcCheck_Compare(xmlNode2);
                            }
                        }
                    }
                    catch
                    {
                    }
                    Thread.Sleep(100);
                    bool bidderAppShouldExit = DataModel<DModel>.Current.用户停止清单检查;
                    if (bidderAppShouldExit)
                    {
                        throw new Exception("用户停止检查");
                    }
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable).Dispose();
                }
            }
            return this.FCalculateErrorList;
        }

        /// <summary>
        /// Finds the 标段结构 row for the ID. A 单位工程 row fills 单位工程 with its own name and 单项工程 with its
        /// parent's name. Any other type is taken as the 单项工程 itself, and 单位工程 is left blank.
        /// </summary>
        private void AddConsistentError(SQLiteService dbService, string 单位工程ID, string 错误定位, string 编码, string 错误描述, string 招标内容, string 投标内容)
        {
            ConsistentError consistentError     = new ConsistentError();
            // There is no empty-result check here: an ID with no 标段结构 row makes Rows[0] throw, and
            // that exception ends the current rule in ConsistentCheck.
            DataTable       dataTable           = dbService.ExecuteQuery("SELECT PID, 名称, 类型 from 标段结构 where ID=" + SqlLiteral(单位工程ID), null);

            if (dataTable.Rows[0]["类型"].ToString() == "单位工程")
            {
                consistentError.单位工程    = dataTable.Rows[0]["名称"].ToString();
                string obj                  = dataTable.Rows[0]["PID"].ToString();
                dataTable                   = dbService.ExecuteQuery("SELECT 名称 from 标段结构 where ID=" + SqlLiteral(obj), null);
                consistentError.单项工程    = dataTable.Rows[0]["名称"].ToString();
            }
            else
            {
                consistentError.单项工程    = dataTable.Rows[0]["名称"].ToString();
                consistentError.单位工程    = "";
            }
            consistentError.错误定位    = 错误定位;
            consistentError.编码        = 编码;
            consistentError.错误描述    = 错误描述;
            consistentError.招标内容    = 招标内容;
            consistentError.投标内容    = 投标内容;
            // A 1-based running number across all rules: the third error recorded gets "3".
            consistentError.序号        = (this.FConsistentErrorList.Count<ConsistentError>() + 1).ToString();
            this.FConsistentErrorList.Add(consistentError);
        }

        /// <summary>
        /// Takes the ID from 单位工程ID if the row has that column, otherwise from ID. ErrorCodeField
        /// names the row column that supplies 编码, and an empty value there gives an empty code.
        /// ErrorTable and ErrorInfo supply the location and the description.
        /// </summary>
        private void AddConsistentError(SQLiteService dbService, DataRow row, XmlNode node, string zbInfo, string tbInfo)
        {
            string 单位工程ID    = "";
            if (row.Table.Columns.Contains("单位工程ID"))
            {
                单位工程ID = row["单位工程ID"].ToString();
            }
            else
            {
                单位工程ID = row["ID"].ToString();
            }
            string text = node.SelectSingleNode("ErrorCodeField").ReadAttribute("Value", null);
            this.AddConsistentError(dbService, 单位工程ID, node.SelectSingleNode("ErrorTable").ReadAttribute("Value", null), 
                string.IsNullOrEmpty(text) ? "" : row[text].ToString(), node.SelectSingleNode("ErrorInfo").ReadAttribute("Value", null), zbInfo, tbInfo);
        }

        /// <summary>
        /// An empty ID, or an ID with no 标段结构 row, leaves both project names blank instead of
        /// throwing. The decimals are stored as their string forms.
        /// </summary>
        private void AddCalculateError(SQLiteService dbService, string 单位工程ID, string 错误定位, string 编码, string 错误描述, decimal 系统计算, decimal 投标内容)
        {
            CalculateError calculateError        = new CalculateError();
            if (单位工程ID == "")
            {
                calculateError.单项工程 = "";
                calculateError.单位工程 = "";
            }
            else
            {
                DataTable dataTable = dbService.ExecuteQuery("SELECT PID, 名称, 类型 from 标段结构 where ID=" + SqlLiteral(单位工程ID), null);

                if (dataTable.Rows.Count > 0)
                {
                    if (dataTable.Rows[0]["类型"].ToString() == "单位工程")
                    {
                        calculateError.单位工程 = dataTable.Rows[0]["名称"].ToString();
                        string obj = dataTable.Rows[0]["PID"].ToString();
                        dataTable = dbService.ExecuteQuery("SELECT 名称 from 标段结构 where ID=" + SqlLiteral(obj), null);
                        calculateError.单项工程 = dataTable.Rows[0]["名称"].ToString();
                    }
                    else
                    {
                        calculateError.单项工程 = dataTable.Rows[0]["名称"].ToString();
                        calculateError.单位工程 = "";
                    }
                }
                else
                {
                    calculateError.单项工程 = "";
                    calculateError.单位工程 = "";
                }
            }
            calculateError.错误定位 = 错误定位;
            calculateError.编码 = 编码;
            calculateError.错误描述 = 错误描述;
            calculateError.系统计算 = 系统计算.ToString();
            calculateError.投标内容 = 投标内容.ToString();
            // Numbered separately from the consistency errors, starting again at 1.
            calculateError.序号 = (this.FCalculateErrorList.Count<CalculateError>() + 1).ToString();
            this.FCalculateErrorList.Add(calculateError);
        }

        /// <summary>
        /// Unlike the consistency version, this one also accepts a row with no ID column (empty ID)
        /// and an ErrorCodeField that names a column the row lacks (empty 编码).
        /// </summary>
        private void AddCalculateError(SQLiteService dbService, DataRow row, XmlNode node, decimal 系统计算, decimal 投标内容)
        {
            string 单位工程ID = "";
            if (row.Table.Columns.Contains("单位工程ID"))
            {
                单位工程ID = row["单位工程ID"].ToString();
            }
            else if (row.Table.Columns.Contains("ID"))
            {
                单位工程ID = row["ID"].ToString();
            }
            string text = node.SelectSingleNode("ErrorCodeField").ReadAttribute("Value", null);
            string 编码 = "";
            if (!string.IsNullOrEmpty(text) && row.Table.Columns.Contains(text))
            {
                编码 = row[text].ToString();
            }
            this.AddCalculateError(dbService, 单位工程ID, node.SelectSingleNode("ErrorTable").ReadAttribute("Value", null), 
                编码, node.SelectSingleNode("ErrorInfo").ReadAttribute("Value", null), 系统计算, 投标内容);
        }

        /// <summary>
        /// Normalizes a numeric string by parsing it to a decimal and dropping trailing zeros and a
        /// trailing dot. If the formatted value is "12.500", the loop cuts it to "12.50", then
        /// "12.5", and stops at the 5. "3.00" becomes "3.0", then "3.", and the dot is then removed
        /// to give "3". A value with no dot is returned unchanged.
        /// </summary>
        private string RemoveZeroString(string str)
        {
            string str2 = str.ToSafeDecimal().ToString();
            // The loop stops before index 0, so the first character is never removed.
            for (int i = str2.Length - 1; i > 0; i--)
            {
                if (!str2.Contains("."))
                {
                    break;
                }
                string text = str2.Substring(i, 1);
                if (text == ".")
                {
                    str2 = str2.Substring(0, i);
                    break;
                }
                if (text == "0")
                {
                    str2 = str2.Substring(0, i);
                }
                else
                {
                    break;
                }
            }
            return str2;
        }

        /// <summary>
        /// Reads one field as comparable text. Fields in the numeric list go through
        /// RemoveZeroString, so 1.50 and 1.5 compare equal. Any exception, such as a missing
        /// column, is logged and leaves the text empty.
        /// </summary>
        private string GetRecordValue(DataRow row, string field)
        {
            string text = "";
            // Field names whose values are compared as numbers rather than as raw text.
            string[] array = new string[] { "综合单价", "综合合价", "数量", "工程量", "单价", "合价", "金额", "暂定金额", "暂定数量", "项目价值", "风险系数", "基准单价", "费率", "暂估金额" };
            try
            {
                if (array.Contains(field))
                {
                    text = this.RemoveZeroString(row[field].ToString());
                }
                else
                {
                    text = row[field].ToString();
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LoggerFacade.Error(ex);
            }
            // Removes both real CR/LF characters and the literal escaped forms "&#xD;" and "&#xA;"
            // that can appear in stored text.
            return text.Trim().Replace("&#xD;", "").Replace("&#xA;", "").Replace("\r", "").Replace("\n", "");
        }

        /// <summary>
        /// Joins the values of the ';'-separated field names with ';'. An empty leading value
        /// leaves no separator: values "" and "x" give "x", while "x" and "" give "x;". The key
        /// builders below use the same joining, so keys built here match theirs.
        /// </summary>
        private string GetRecordValues(DataRow row, string fields)
        {
            string text = "";
            string[] array = fields.Split(new string[] { ";" }, StringSplitOptions.None);
            for (int i = 0; i < array.Length; i++)
            {
                if (text == "")
                {
                    text = this.GetRecordValue(row, array[i]);
                }
                else
                {
                    text = text + ";" + this.GetRecordValue(row, array[i]);
                }
            }
            return text;
        }

        /// <summary>
        /// Maps each row's joined key to its joined compared fields, using the same joining as
        /// GetRecordValues.
        /// </summary>
        private SortHashTable CreateHasTable(SQLiteService dbservice, DataTable dt, string keys, string fields, bool isBidTable = false)
        {
            string key = "";
            string value = "";
            SortHashTable sortHashTable = new SortHashTable();
            foreach (DataRow row in dt.Rows)
            {
                key = "";
                string[] array = keys.Split(new string[] { ";" }, StringSplitOptions.None);
                for (int i = 0; i < array.Length; i++)
                {
                    if (key == "")
                    {
                        key = this.GetRecordValue(row, array[i]);
                    }
                    else
                    {
                        key = key + ";" + this.GetRecordValue(row, array[i]);
                    }
                }
                // When several rows share a key, only the first row's fields are kept, so later
                // duplicates are never compared.
                if (!sortHashTable.ContainsKey(key))
                {
                    value = "";
                    string[] array2 = fields.Split(new string[] { ";" }, StringSplitOptions.None);
                    for (int i = 0; i < array2.Length; i++)
                    {
                        if (value == "")
                        {
                            value = this.GetRecordValue(row, array2[i]);
                        }
                        else
                        {
                            value = value + ";" + this.GetRecordValue(row, array2[i]);
                        }
                    }
                    sortHashTable.Add(key, value);
                }
            }
            return sortHashTable;
        }

        /// <summary>
        /// Returns every row's joined key in row order, keeping duplicates; callers search it with
        /// IndexOf, a linear scan per lookup.
        /// </summary>
        private List<string> CreateListTable(SQLiteService dbservice, DataTable dt, string keys, bool isBidTable = false)
        {
            string item = "";
            List<string> list = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                item = "";
                string[] array = keys.Split(new string[] { ";" }, StringSplitOptions.None);
                for (int i = 0; i < array.Length; i++)
                {
                    if (item == "")
                    {
                        item = this.GetRecordValue(row, array[i]);
                    }
                    else
                    {
                        item = item + ";" + this.GetRecordValue(row, array[i]);
                    }
                }
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Runs the same query on both databases and checks in both directions. ZB rows whose key
        /// is absent from TB are reported against ZB, with the name in the 招标内容 slot. TB rows whose
        /// key is absent from ZB are reported against TB, with the name in the 投标内容 slot.
        /// </summary>
        private void BidStructureCheck(XmlNode node)
        {
            DataTable dataTable = this.FZBDBService.ExecuteQuery(node.SelectSingleNode("CommandText").ReadAttribute("Value", null), null);
            DataTable dataTable2 = this.FTBDBService.ExecuteQuery(node.SelectSingleNode("CommandText").ReadAttribute("Value", null), null);
            List<string> list = this.CreateListTable(this.FZBDBService, dataTable, node.SelectSingleNode("CompareKeys").ReadAttribute("Value", null), true);
            List<string> list2 = this.CreateListTable(this.FTBDBService, dataTable2, node.SelectSingleNode("CompareKeys").ReadAttribute("Value", null), true);
            foreach (DataRow row in dataTable.Rows)
            {
                string recordValues = this.GetRecordValues(row, node.SelectSingleNode("CompareKeys").ReadAttribute("Value", null));
                if (list2.IndexOf(recordValues) < 0)
                {
                    // The ErrorNameField column supplies the text shown for the unmatched row.
                    this.AddConsistentError(this.FZBDBService, row, node, row[node.SelectSingleNode("ErrorNameField").ReadAttribute("Value", null)].ToString(), "");
                }
            }
            foreach (DataRow row2 in dataTable2.Rows)
            {
                string recordValues2 = this.GetRecordValues(row2, node.SelectSingleNode("CompareKeys").ReadAttribute("Value", null));
                if (list.IndexOf(recordValues2) < 0)
                {
                    this.AddConsistentError(this.FTBDBService, row2, node, "", row2[node.SelectSingleNode("ErrorNameField").ReadAttribute("Value", null)].ToString());
                }
            }
        }

        /// <summary>
        /// Performs no comparison: the rule's query must itself return the offending rows, and
        /// every returned TB row becomes an error.
        /// </summary>
        private void DuplicateCheck(XmlNode node)
        {
            DataTable dataTable = this.FTBDBService.ExecuteQuery(node.SelectSingleNode("CommandText").ReadAttribute("Value", null), null);
            foreach (DataRow row in dataTable.Rows)
            {
                this.AddConsistentError(this.FTBDBService, row, node, "", row[node.SelectSingleNode("ErrorNameField").ReadAttribute("Value", null)].ToString());
            }
        }

        /// <summary>
        /// Checks one direction only: TB rows whose key has no match in ZB, reported as extra
        /// items.
        /// </summary>
        private void MatchedCheck_Increase(XmlNode node)
        {
            DataTable dataTable = this.FZBDBService.ExecuteQuery(node.SelectSingleNode("CommandText").ReadAttribute("Value", null), null);
            DataTable dataTable2 = this.FTBDBService.ExecuteQuery(node.SelectSingleNode("CommandText").ReadAttribute("Value", null), null);
            List<string> list = this.CreateListTable(this.FZBDBService, dataTable, node.SelectSingleNode("CompareKeys").ReadAttribute("Value", null), true);
            foreach (DataRow row in dataTable2.Rows)
            {
                string recordValues = this.GetRecordValues(row, node.SelectSingleNode("CompareKeys").ReadAttribute("Value", null));
                if (list.IndexOf(recordValues) < 0)
                {
                    this.AddConsistentError(this.FTBDBService, row, node, "", row[node.SelectSingleNode("ErrorNameField").ReadAttribute("Value", null)].ToString());
                }
            }
        }

        /// <summary>
        /// Checks one direction only: ZB rows whose key has no match in TB, reported as missing
        /// items.
        /// </summary>
        private void MatchedCheck_Lost(XmlNode node)
        {
            DataTable dataTable = this.FZBDBService.ExecuteQuery(node.SelectSingleNode("CommandText").ReadAttribute("Value", null), null);
            DataTable dataTable2 = this.FTBDBService.ExecuteQuery(node.SelectSingleNode("CommandText").ReadAttribute("Value", null), null);
            List<string> list = this.CreateListTable(this.FTBDBService, dataTable2, node.SelectSingleNode("CompareKeys").ReadAttribute("Value", null), true);
            foreach (DataRow row in dataTable.Rows)
            {
                string recordValues = this.GetRecordValues(row, node.SelectSingleNode("CompareKeys").ReadAttribute("Value", null));
                if (list.IndexOf(recordValues) < 0)
                {
                    this.AddConsistentError(this.FZBDBService, row, node, row[node.SelectSingleNode("ErrorNameField").ReadAttribute("Value", null)].ToString(), "");
                }
            }
        }

        /// <summary>
        /// For keys present in both databases, compares the CompareFields text with spaces, tabs
        /// and line breaks removed, using an ordinal comparison. ZB rows whose key is missing from
        /// TB are ignored here.
        /// </summary>
        private void MatchedCheck(XmlNode node)
        {
            DataTable dataTable = this.FZBDBService.ExecuteQuery(node.SelectSingleNode("CommandText").ReadAttribute("Value", null), null);
            DataTable dt = this.FTBDBService.ExecuteQuery(node.SelectSingleNode("CommandText").ReadAttribute("Value", null), null);
            SortHashTable sortHashTable = this.CreateHasTable(this.FTBDBService, dt, node.SelectSingleNode("CompareKeys").ReadAttribute("Value", null), node.SelectSingleNode("CompareFields").ReadAttribute("Value", null), false);
            foreach (DataRow row in dataTable.Rows)
            {
                string recordValues = this.GetRecordValues(row, node.SelectSingleNode("CompareKeys").ReadAttribute("Value", null));
                
                // Whitespace is stripped on both sides before comparing, so "m 3" and "m3" count
                // as equal.
                string recordValues2 = this.GetRecordValues(row, node.SelectSingleNode("CompareFields").ReadAttribute("Value", null)).Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "");
                if (sortHashTable.ContainsKey(recordValues))
                {
                    string text = sortHashTable[recordValues].ToString().Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "");

                    if (!text.Equals(recordValues2, StringComparison.Ordinal))
                    {
                        this.AddConsistentError(this.FZBDBService, row, node, recordValues2, text);
                    }
                }
            }
        }

        /// <summary>
        /// Works like MatchedCheck but compares through CheckValueIsEqual, which also folds
        /// full-width characters. The TB text stored in the error keeps its whitespace.
        /// </summary>
        private void MatchedCheckEx(XmlNode node)
        {
            DataTable dataTable = this.FZBDBService.ExecuteQuery(node.SelectSingleNode("CommandText").ReadAttribute("Value", null), null);
            DataTable dt = this.FTBDBService.ExecuteQuery(node.SelectSingleNode("CommandText").ReadAttribute("Value", null), null);
            SortHashTable sortHashTable = this.CreateHasTable(this.FTBDBService, dt, node.SelectSingleNode("CompareKeys").ReadAttribute("Value", null), node.SelectSingleNode("CompareFields").ReadAttribute("Value", null), false);
            foreach (DataRow row in dataTable.Rows)
            {
                string recordValues = this.GetRecordValues(row, node.SelectSingleNode("CompareKeys").ReadAttribute("Value", null));
                string recordValues2 = this.GetRecordValues(row, node.SelectSingleNode("CompareFields").ReadAttribute("Value", null)).Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "");
                if (sortHashTable.ContainsKey(recordValues))
                {
                    string text = sortHashTable[recordValues].ToString();
                    if (!CheckValueIsEqual(recordValues2, text))
                    {

                        this.AddConsistentError(this.FZBDBService, row, node, recordValues2, text);
                    }
                }
            }
        }

        /// <summary>
        /// Compares the joined values exactly, with only the trimming and line-break removal done
        /// by GetRecordValue. A ZB key with no TB match is reported with an empty 投标内容.
        /// </summary>
        private void MatchedCheck_LostOrError(XmlNode node)
        {
            DataTable dataTable = this.FZBDBService.ExecuteQuery(node.SelectSingleNode("CommandText").ReadAttribute("Value", null), null);
            DataTable dt = this.FTBDBService.ExecuteQuery(node.SelectSingleNode("CommandText").ReadAttribute("Value", null), null);
            SortHashTable sortHashTable = this.CreateHasTable(this.FTBDBService, dt, node.SelectSingleNode("CompareKeys").ReadAttribute("Value", null), node.SelectSingleNode("CompareFields").ReadAttribute("Value", null), false);
            foreach (DataRow row in dataTable.Rows)
            {
                string recordValues = this.GetRecordValues(row, node.SelectSingleNode("CompareKeys").ReadAttribute("Value", null));
                string recordValues2 = this.GetRecordValues(row, node.SelectSingleNode("CompareFields").ReadAttribute("Value", null));
                if (sortHashTable.ContainsKey(recordValues))
                {
                    string text = sortHashTable[recordValues].ToString();
                    if (!text.Equals(recordValues2, StringComparison.Ordinal))
                    {
                        this.AddConsistentError(this.FZBDBService, row, node, recordValues2, text);
                    }
                }
                else
                {
                    this.AddConsistentError(this.FZBDBService, row, node, recordValues2, "");
                }
            }
        }

        /// <summary>
        /// Uses only TB. The query must return 原始值 and 计算值 columns, or the rule does nothing. 计算值
        /// is rounded to 2 places, away from zero, and compared with the unrounded 原始值. For
        /// example, 计算值 10.005 rounds to 10.01: 原始值 10.01 passes, but 10.00 or 10.005 is reported.
        /// </summary>
        private void CalcCheck_Compare(XmlNode node)
        {
            DataTable dataTable = this.FTBDBService.ExecuteQuery(node.SelectSingleNode("CommandText").ReadAttribute("Value", null), null);
            if (dataTable.Rows.Count > 0 && dataTable.Columns.Contains("原始值")&& dataTable.Columns.Contains("计算值"))
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    decimal value = Math.Round(dataRow["计算值"].ToString().ToSafeDecimal(), 2, MidpointRounding.AwayFromZero);
                    if (decimal.Compare(dataRow["原始值"].ToString().ToSafeDecimal(), value) != 0)
                    {
                        // The rounded value is stored as the system's calculated value and 原始值 as
                        // the bid value.
                        this.AddCalculateError(this.FTBDBService, dataRow, node, value, dataRow["原始值"].ToString().ToSafeDecimal());
                    }
                }
            }
        }

        /// <summary>
        /// Removes spaces, tabs and line breaks from both strings, folds full-width characters with
        /// ToDBC, and then tests for ordinal equality, so "（1）" equals "(1)". A null argument
        /// throws on the first Replace.
        /// </summary>
        public static bool CheckValueIsEqual(string zbValue, string tbValue)
        {
            return ToDBC(zbValue.Replace("\n", string.Empty)
                .Replace("\r", string.Empty)
                .Replace(" ", string.Empty)
                .Replace("\t", string.Empty)) == ToDBC(tbValue
                .Replace("\n", string.Empty)
                .Replace("\r", string.Empty)
                .Replace(" ", string.Empty)
                .Replace("\t", string.Empty));
        }

        /// <summary>
        /// Converts full-width characters to their ASCII forms, then maps the listed punctuation,
        /// including curly single quotes and the ideographic full stop, to ASCII.
        /// </summary>
        public static string ToDBC(string input)
        {
            char[] c = input.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                // The ideographic space (12288) becomes an ordinary space. In CheckValueIsEqual
                // this runs after the spaces are stripped, so such a space survives the comparison
                // as a plain space.
                if (c[i] == 12288)
                {
                    c[i] = (char)32;
                    continue;
                }
                // Code points 65281 to 65374 are the full-width forms of ASCII 33 to 126, and
                // subtracting 65248 maps one onto the other: 'Ａ' (65313) becomes 'A' (65).
                if (c[i] > 65280 && c[i] < 65375)
                    c[i] = (char)(c[i] - 65248);
            }
            return new string(c).Replace('，', ',')
                .Replace("‘", "'")
                .Replace("’", "'")
                .Replace('；', ';')
                .Replace('！', '!')
                .Replace('（', '(')
                .Replace('）', ')')
                .Replace('：', ':')
                .Replace('。', '.');
        }
    }
}
