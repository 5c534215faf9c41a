/*
 * Keeps company data in memory as table name mapped to rows of field/value pairs, backed by a
 * UTF-8 JSON file under localdb. Init must run first: it moves older files into place, loads the
 * cache and loads validation rules from LocalQYRules.xml. Callers then read, write, compare and
 * merge rows by a key column, and call Save to write the whole cache back. Two mutex-guarded
 * dialogs raise EditDataEnded when they close. The file also contains an XML list loader and a
 * helper that copies one value from a JSON file into the DModel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using TORVIVO.Framework;
using Microsoft.Win32;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// Process-wide company store: table name to rows of field/value pairs, kept in memory and
    /// saved to localdb/briralin.db as UTF-8 JSON.
    /// </summary>
    public class G7LocalBRIRALIN
    {
        /// <summary>
        /// Single shared instance. diccache stays null until Init has run, so every cache method
        /// depends on Init being called first.
        /// </summary>
        public static G7LocalBRIRALIN Current = new G7LocalBRIRALIN();

        //保存本地企业信息的字典，这里跟dicimuvalues同样的类型  key是表名，value是每行记录
        private Dictionary<string, List<Dictionary<string, string>>> diccache;

        /// <summary>
        /// Raised after either dialog closes. It receives the live cache dictionary, not a copy.
        /// </summary>
        public event DataChangedEventHandler EditDataEnded;

        /// <summary>
        /// The steps run in a fixed order: migrate the old datas file, adopt a registry-recorded
        /// file, create an empty store, load it, then load the rules. Each step depends on the file
        /// state that the step before it leaves.
        /// </summary>
        public void Init()
        {
            //兼容处理，检测之前的文件是否存在
            if (File.Exists(Path.Combine(ServiceManager.AppRoot, "datas", "briralin.db")))
                GFileHelper.FileMove(Path.Combine(ServiceManager.AppRoot, "datas", "briralin.db"), Path.Combine(ServiceManager.AppRoot, "localdb", "briralin.db"), 5);


            // Both the migration target and the registry fallback resolve to this path.
            var dbpath = Path.Combine(ServiceManager.AppRoot, "localdb", "briralin.db");

            // ReadLocationFromRegistry returns this same dbpath when no value is stored, so that
            // case fails the second Exists test and nothing is moved.
            if (!File.Exists(dbpath) && File.Exists(ReadLocationFromRegistry()))  //指定文件读之前的文件
            {
                GFileHelper.FileMove(ReadLocationFromRegistry(), dbpath, 5);
                // After a move, the registry is pointed at the new location so later starts find
                // the file here.
                WriteLocationToRegistry(dbpath);
            }

            //空白文件写空白
            if (!File.Exists(dbpath))
                GFileHelper.FileWrite(dbpath, JsonHelper.SerializeObject(new Dictionary<string, List<Dictionary<string, string>>>()), System.Text.Encoding.UTF8, 5);

            //将文件残染到 缓存字典中
            diccache = JsonHelper.DeserializeObject<Dictionary<string, List<Dictionary<string, string>>>>(File.ReadAllText(dbpath, System.Text.Encoding.UTF8));

            //初始化判断配置文件数据模板
            listRules = LoadRulesFromXml(Path.Combine(Path.GetDirectoryName(ServiceManager.Region.模块), "LocalQYRules.xml"));
            
        }



        /// <summary>
        /// This list stays empty until Init loads it, so both FindExecuteRule overloads return ""
        /// before then.
        /// </summary>
        List<DataRule> listRules = new List<DataRule>();

        /// <summary>
        /// 从XML文件加载相关的配置规则
        /// </summary>
        /// <param name="xmlpath"></param>
        /// <returns></returns>
        List<DataRule> LoadRulesFromXml(string xmlpath)
        {
            // A missing rules file disables validation, because every lookup returns "". A file
            // without a Rules root throws, and the exception leaves Init.
            if (!File.Exists(xmlpath))
                return new List<DataRule>();

            XmlDocument doc = new XmlDocument();
            doc.Load(xmlpath);
            var itemRs = doc.SelectSingleNode("Rules");
            if (itemRs == null)
                throw new Exception("数据规则文件损坏,无法解析！");

            List<DataRule> list = new List<DataRule>();

            // Each Item element becomes one DataRule, and null is passed as the fallback for any
            // attribute that is absent.
            foreach (XmlElement node in itemRs.SelectNodes("Item"))
            {
                list.Add(new DataRule()
                {
                    Source = node.ReadAttribute("Source",null),
                    Name = node.ReadAttribute("Name",null),
                    Rules = node.ReadAttribute("Rules",null),
                    IsEnabled = node.ReadAttribute("IsEnabled",null)
                });
            }
            return list;
        }

    

        /// <summary>
        /// 从注册表里读取位置,读取指定文件
        /// </summary>
        /// <returns></returns>
        string ReadLocationFromRegistry()
        {
            try
            {
                // The key is opened writable under HKLM. Any exception, such as lacking rights for
                // that, falls back to the default path.
                var item = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Braletor\\GTB8", true);
                // Returns the default path when the key is absent or holds no localdb value.
                return item?.GetValue("localdb").ToSafeString(null) ?? Path.Combine(Framework.ServiceManager.AppRoot, "localdb", "briralin.db");
            }
            catch
            {
                return Path.Combine(Framework.ServiceManager.AppRoot, "localdb", "briralin.db");
            }
        }


        /// <summary>
        /// 写入到注册表里
        /// </summary>
        /// <param name="dbpath"></param>
        void WriteLocationToRegistry(string dbpath)
        {
            try
            {
                var item = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Braletor\\GTB8", true);
                // Creates the key when it is missing. Failures are only logged, so Init and Save
                // go on even when the registry is not writable.
                if (item == null)
                    item = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Braletor\\GTB8");

                item.SetValue("localdb", dbpath);
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
            }
        }

        public void Save()
        {
            // Save always records the standard path and then overwrites the whole file with the
            // current cache. There is no merge with what is on disk.
            WriteLocationToRegistry(Path.Combine(Framework.ServiceManager.AppRoot, "localdb", "briralin.db"));

            File.WriteAllText(Path.Combine(Framework.ServiceManager.AppRoot, "localdb", "briralin.db"), JsonHelper.SerializeObject(diccache), System.Text.Encoding.UTF8);
        }


        public bool ContainsKey(string dbname)
        {
            return diccache.ContainsKey(dbname);
        }

        public List<Dictionary<string, string>> ReadValue(string dbname)
        {
            // For a known table this returns the live list, so changes to it reach the cache. For
            // an unknown table it returns a new empty list that is not stored, so rows added to it
            // are lost unless WriteValue is called.
            return diccache.ContainsKey(dbname) ? diccache[dbname] : new List<Dictionary<string, string>>();
        }

        /// <summary>
        /// 查找左右指定项目的数据
        /// </summary>
        /// <param name="dbname"></param>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public Dictionary<string, string> ReadValue(string dbname, Func<Dictionary<string, string>, bool> predicate)
        {
            // Returns null both for an unknown table and for no match.
            if (!diccache.ContainsKey(dbname)) return null;

            // The predicate may throw, for example p[keyname] on a row lacking that field. That
            // case also yields null, the same as not found.
            try
            {
                return diccache[dbname].FirstOrDefault(predicate);
            }
            catch 
            {
                return null;
            }
        }

        public void WriteValue(string dbname, List<Dictionary<string, string>> value)
        {
            // Replaces the whole row list for the table, or adds the table if it is new.
            diccache.AddOrUpdate(dbname, value);
        }

        public void RemoveItems(Func<Dictionary<string, string>, bool> predicate)
        {
            // The same predicate is applied to the rows of every table, not to a single table.
            foreach (var one in diccache)
            {
                one.Value.Remove(predicate);
            }
        }

        /// <summary>
        /// 将数据库中的所有内容进行克隆数据
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, List<Dictionary<string, string>>> DbClone()
        {
            // Makes a deep copy through a JSON round trip, so edits to the result never touch the
            // cache.
            return JsonHelper.DeserializeObject<Dictionary<string, List<Dictionary<string, string>>>>(JsonHelper.SerializeObject(diccache));
        }




        /// <summary>
        /// 匹配数据值 返回数据值
        /// </summary>
        /// <param name="source"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public string FindExecuteRule(string source, string name, object value)
        {
            // Only the first rule with this source and name counts. A missing rule or empty Rules
            // text means "no error".
            var rule = listRules.FirstOrDefault(p => p.Source == source && p.Name == name);
            if (rule == null || rule.Rules.IsNullOrEmpty())
                return "";

            //分析IsEnabled 是否为True
            if (!rule.IsEnabled.IsNullOrEmpty())
            {
                // IsEnabled is an expression whose variables are read from the current DModel,
                // with "" as the fallback. Any result that is not true skips validation.
                var IsEnabled = CalculatorHelper.Evaluate(rule.IsEnabled,
                    new VariableValueEvaluator((string evaluator, object[] args) =>
                    DataModel<DModel>.Current.ReadValue(evaluator, "")))
                    .ToSafeBoolean();

                if (!IsEnabled)
                    return "";
            }


            // Rules is a comma-separated list of validator keys. For example "A, B" runs A and
            // then B, and the first non-empty message is returned. An unknown key throws.
            foreach (var item in rule.Rules.Split(','))
            {
                var key = item.Trim();  // 可能是带空格的，需要去掉
                if (!ValidateHelper.dicValidators.ContainsKey(key))
                    throw new Exception($"配置了不识别的校验规则[{key}]");

                // The validators in dicValidators are shared entries, so ItemName is overwritten
                // on each call just before Validate uses it.
                ValidateHelper.dicValidators[key].ItemName = name;

                string result = ValidateHelper.dicValidators[key].Validate(value);
                if (!string.IsNullOrEmpty(result))
                    return result; // 返回错误结果
            }
            return "";
        }

        /// <summary>
        /// 增加缓存 ,，结果做为缓存计算 value的值将以名字为key值 
        /// </summary>
        /// <param name="source"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public string FindExecuteRule(string source, string name, object value, Dictionary<string, object> caches)
        {
            // Unlike the first overload, this one considers every matching rule and takes the
            // first with non-empty Rules whose IsEnabled is empty or true. Variables are looked up
            // in caches first and then in the DModel.
            var ruleEnable = listRules.Where(p => p.Source == source && p.Name == name)
                .Where(p => !p.Rules.IsNullOrEmpty() &&
                (p.IsEnabled.IsNullOrEmpty() || CalculatorHelper.Evaluate(p.IsEnabled,
                        new VariableValueEvaluator((string evaluator, object[] args) =>
                        caches.ContainsKey(evaluator) ? caches[evaluator] : DataModel<DModel>.Current.ReadValue(evaluator, ""))).ToSafeBoolean() == true));

            // The query is deferred, so Count() and First() each re-run it and evaluate the
            // IsEnabled expressions again.
            if (ruleEnable == null || ruleEnable.Count() <= 0)
                return "";

            var rule = ruleEnable.First();

            foreach (var item in rule.Rules.Split(','))
            {
                var key = item.Trim();  // 可能是带空格的，需要去掉
                if (!ValidateHelper.dicValidators.ContainsKey(key))
                    throw new Exception($"配置了不识别的校验规则[{key}]");

                ValidateHelper.dicValidators[key].ItemName = name;

                string result = ValidateHelper.dicValidators[key].Validate(value);
                if (!string.IsNullOrEmpty(result))
                    return result; // 返回错误结果
            }
            return "";
        }










        /// <summary>
        /// 打开地区库选择本地cyk.db文件 并查找满足条件的数据（新窗口）
        /// </summary>
        public static void OpenBRIRALINSelectWindowWithMutex()
        {
            Mutex mutex = null;
            var result = false;
            try
            {
                // The Global name makes the mutex machine-wide. If it already exists anywhere,
                // createdNew is false and the call refuses to open a second select window.
                mutex = new Mutex(initiallyOwned: true, "Global\\G7LocalSelectBRIRALIN", createdNew: out result);
                if (!result)
                    throw new Exception("企业信息挑选窗口已打开，请关闭后再操作！");
                GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new PM_企业数据导入页面(LocalWeb.ResourcePath("Resource/importData.html"))));

                // Raised every time the dialog closes, whether or not data changed.
                if (Current.EditDataEnded != null)
                    Current.EditDataEnded(Current.diccache);
            }
            finally
            {
                // The mutex is released only when this call created and owns it. The handle is
                // closed in every case.
                if (result) mutex.ReleaseMutex();
                mutex?.Close();
            }
        }


        /// <summary>
        /// Same pattern as the select window but with its own mutex name, so the select and edit
        /// windows are guarded separately.
        /// </summary>
        public static void OpenBRIRALINEditWindowWithMutex()
        {
            Mutex mutex = null;
            var result = false;
            try
            {
                mutex = new Mutex(initiallyOwned: true, "Global\\G7LocalBRIRALIN", createdNew: out result);
                if (!result)
                    throw new Exception("企业信息维护窗口已打开，请关闭后再操作！");

                GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new PM_企业数据维护页面(LocalWeb.ResourcePath("Resource/checkQYKUData.html"))));

                if (Current.EditDataEnded != null)
                    Current.EditDataEnded(Current.diccache);
            }
            finally
            {
                if (result) mutex.ReleaseMutex();
                mutex?.Close();
            }
        }




        #region //企业数据操作相关


        /// <summary>
        /// 判断一个企业数据库里的列表在，本地数据中是否存在，不存在则需要添加,数据库的GUID必须相同
        /// </summary>
        /// <returns></returns>
        public static bool CompareWithLocalDB(List<Dictionary<string, string>> list, string dbname, string keyname = "GUID")
        {

            // Returns true as soon as any incoming row is missing locally or differs from the
            // local row. An empty list returns false.
            foreach (var one in list)
            {
                 // A row lacking keyname, locally or incoming, makes ReadValue return null, so
                 // that row counts as missing.
                 var item=  Current.ReadValue(dbname, p => p[keyname] == one[keyname]);

                if (item == null)
                    return true;

                //将数据库中的记录的值都入列表一遍如果相同则返回相同，
                if (!IsDicEquals(item, one))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Compares only fields present in both rows, skipping Selection, GUID and 唯一标识. For
        /// example, local {名称:A, 电话:1} and incoming {名称:A} are equal.
        /// </summary>
        static bool IsDicEquals(Dictionary<string, string> dbsource, Dictionary<string, string> dest)
        {
            foreach (var one in dbsource)
            {
                //忽略的关键字
                if (one.Key == "Selection" || one.Key == "GUID" || one.Key == "唯一标识")
                    continue;

                if (!dest.ContainsKey(one.Key))
                    continue;

                if (one.Value != dest[one.Key])
                        return false;
            }
            return true;
        }



        /// <summary>
        /// 合并数据（指定KEY 以对应的项为标准）
        /// </summary>
        /// <param name="list"></param>
        /// <param name="dbname"></param>
        /// <param name="keyname"></param>
        /// <returns></returns>
        public static List<Dictionary<string, string>> MergeFromLocalDB(List<Dictionary<string, string>> list, string dbname, string keyname = "GUID")
        {
            // Output keeps input order and holds only rows that have a local match. Unmatched rows
            // are dropped.
            List<Dictionary<string, string>> newList = new List<Dictionary<string, string>>();

            foreach (var one in list)
            {
                var item = Current.ReadValue(dbname, p => p[keyname] == one[keyname]);
                if (item == null)
                    continue;

                newList.Add(MergeDic(item, one));
            }
            return newList;
        }


        /// <summary>
        /// Overwrites dest in place with local values for shared fields, apart from the three
        /// ignored keys, and returns it, so rows in the caller's list are changed. For example,
        /// local {名称:B} and incoming {名称:A, 地址:X} give {名称:B, 地址:X}.
        /// </summary>
        static Dictionary<string, string> MergeDic(Dictionary<string, string> dbsource, Dictionary<string, string> dest)
        {
            foreach (var one in dbsource)
            {
                //忽略的关键字
                if (one.Key == "Selection" || one.Key == "GUID" || one.Key == "唯一标识")
                    continue;

                //不存在关键字也跳过
                if (!dest.ContainsKey(one.Key))
                    continue;

                dest[one.Key] = one.Value;
            }

            return dest;
        }
        #endregion
    }



    public static class G7ResDic
    {
        /// <summary>
        /// A missing file gives an empty list and not an error.
        /// </summary>
        public static List<G8Item> LoadG8ItemsFromXml(string xmlpath)
        {
            if (!File.Exists(xmlpath))
                return new List<G8Item>();

            return XmlHelper.LoadFromXml<List<G8Item>>(xmlpath);
        }
    }



    /// <summary>
    /// 提供一些内部操作的方式，
    /// </summary>
    public static class DModelHelper
    {
        /// <summary>
        /// 如果to项为空则进行直接赋值， 进行数据更新(目前直接更新基本信息中不存在的数据，可扩展)
        /// </summary>
        /// <param name="item"></param>
        /// <param name="from"></param>
        /// <param name="jsonfile"></param>
        public static void UpdateDModelItemFrom(string item, string from, string jsonfile)
        {
            // Looks for from as a top-level key first. Otherwise it looks inside the KVDB object,
            // converted to a string dictionary through JSON. The file must contain KVDB whenever
            // from is not top-level. If neither place has the key, nothing is written.
            var dic = JsonHelper.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(jsonfile, System.Text.Encoding.UTF8));
            if (dic.ContainsKey(from))
            {
                DataModel<DModel>.Current.WriteValue(item, dic[from].ToSafeString());
            }
            else
            {
                var kvdb = JsonHelper.DeserializeObject<Dictionary<string, string>>(JsonHelper.SerializeObject(dic["KVDB"]));
                if (kvdb.ContainsKey(from))
                {
                    DataModel<DModel>.Current.WriteValue(item, kvdb[from].ToSafeString());
                }
            }
        }
    }
}
