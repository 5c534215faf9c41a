using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using Newtonsoft.Json;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TORVIVO.Tests")]

namespace TORVIVO.Framework
{
    /// <summary>
    /// The data-changed bus shared by every data model: WriteValue raises it for the key it changed, and the parts
    /// raise it by hand with their own names ("报价类型", "RaiseBgDataChanged", "RaiseBRIRALINChanged" ...).
    /// </summary>
    public class DataBaseModel
    {
        public static event PropertyChangedEventHandler PropertyChanged;

        public static void RaiseDataChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(sender, e);
        }
    }

    /// <summary>
    /// Key/value form data of one solution (the bidder's answers). A key names either a public property of the
    /// derived model (DModel.投标人 ...) or, when there is no such property, an entry of KVDB. The model is kept in
    /// the solution's work folder as Data.json (Json.NET: the properties at the top level, the free keys under
    /// "KVDB"), loaded by GCache.Init and written by GCache.Save.
    /// </summary>
    public class DataModel : DataBaseModel
    {
        /// <summary>The data model of the open solution, typed as whatever DModel the region module made.</summary>
        public static dynamic Current { get { return GCache.Current; } }

        /// <summary>Tells the pages that background data changed (bus name "RaiseBgDataChanged").</summary>
        public static void RaiseBgDataChanged()
        {
            RaiseDataChanged(GCache.Current, new PropertyChangedEventArgs(nameof(RaiseBgDataChanged)));
        }

        /// <summary>Tells the pages that the company-library selection changed (bus name "RaiseBRIRALINChanged").</summary>
        public static void RaiseBRIRALINChanged()
        {
            RaiseDataChanged(GCache.Current, new PropertyChangedEventArgs(nameof(RaiseBRIRALINChanged)));
        }

        /// <summary>Values of the keys that are not properties of the model.</summary>
        public KeyValueDB KVDB { get; set; } = new KeyValueDB();

        PropertyInfo FindProperty(string key)
        {
            var prop = NotifyModel.FindProperty(GetType(), key);
            return prop == null || prop.DeclaringType == typeof(DataModel) ? null : prop;
        }

        static string ToText(object value)
        {
            if (value == null) return null;
            if (value is string s) return s;
            if (value is bool b) return b ? "true" : "false";
            if (value is IConvertible) return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            return JsonConvert.SerializeObject(value);
        }

        static object FromText(string text, Type type)
        {
            if (type == typeof(string)) return text;
            var under = Nullable.GetUnderlyingType(type);
            if (string.IsNullOrEmpty(text)) return type.IsValueType && under == null ? Activator.CreateInstance(type) : null;
            var target = under ?? type;
            if (target.IsEnum) return Enum.Parse(target, text);
            if (typeof(IConvertible).IsAssignableFrom(target)) return Convert.ChangeType(text, target, System.Globalization.CultureInfo.InvariantCulture);
            return JsonConvert.DeserializeObject(text, type);
        }

        /// <summary>The value of a key as text (a property's value, else the KVDB entry), or def when it has none.</summary>
        public string ReadValue(string key, string def = null)
        {
            var prop = FindProperty(key);
            if (prop != null) return ToText(prop.GetValue(this)) ?? def;
            string value;
            return key != null && KVDB.TryGetValue(key, out value) ? value : def;
        }

        public T ReadValue<T>(string key)
        {
            return (T)FromText(ReadValue(key), typeof(T));
        }

        /// <summary>Stores a value under a key and, when it changed, raises the data-changed bus with the key.</summary>
        public void WriteValue(string key, object value)
        {
            var text = ToText(value);
            if (ReadValue(key) == text) return;
            var prop = FindProperty(key);
            if (prop != null && prop.CanWrite) prop.SetValue(this, value != null && prop.PropertyType.IsInstanceOfType(value) ? value : FromText(text, prop.PropertyType));
            else KVDB[key] = text;
            RaiseDataChanged(this, new PropertyChangedEventArgs(key));
        }

        public void RemoveValue(string key)
        {
            if (KVDB.Remove(key)) RaiseDataChanged(this, new PropertyChangedEventArgs(key));
        }

        public bool ContainsKey(string key)
        {
            return FindProperty(key) != null || (key != null && KVDB.ContainsKey(key));
        }

        /// <summary>A table kept under one key as a JSON array of rows; def (JSON) when the key holds nothing.</summary>
        public List<Dictionary<string, string>> ReadListValue(string key, string def)
        {
            var text = ReadValue(key, def);
            if (string.IsNullOrWhiteSpace(text)) return new List<Dictionary<string, string>>();
            return JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(text) ?? new List<Dictionary<string, string>>();
        }

        public void WriteListValue(string key, List<Dictionary<string, string>> rows)
        {
            WriteValue(key, JsonConvert.SerializeObject(rows ?? new List<Dictionary<string, string>>()));
        }

        public string this[string key]
        {
            get { return ReadValue(key); }
            set { WriteValue(key, value); }
        }

        internal static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };
    }

    /// <summary>Tells that a body of data finished changing; sender is the data itself (the local company library ...).</summary>
    public delegate void DataChangedEventHandler(object sender);

    /// <summary>The free keys of a DataModel (serialized as a plain JSON object).</summary>
    public class KeyValueDB : Dictionary<string, string>
    {
        /// <summary>Sets a key, adding it when missing (no change event; WriteValue raises one).</summary>
        public void SetValue(string key, string value)
        {
            this[key] = value;
        }
    }

    /// <summary>Form data of the region module's own type: `class DModel : DataModel&lt;DModel&gt;`.</summary>
    public class DataModel<T> : DataModel where T : DataModel<T>, new()
    {
        static T _current;

        /// <summary>The model of the open solution (GCache.Init&lt;T&gt; loads it); a fresh one until then.</summary>
        public static new T Current
        {
            get { return _current ?? (_current = new T()); }
            internal set { _current = value; }
        }
    }

    /// <summary>
    /// Document structure of one solution (chapters, nodes, tags), kept in the work folder as Structure.xml with
    /// XmlSerializer (the structure classes are written for it: XmlAttribute, XmlInclude, IXmlSerializable).
    /// </summary>
    public class StructureModel
    {
        /// <summary>The structure of the open solution, typed as the region module's GModel.</summary>
        public static dynamic Current { get { return GCache.CurrentStructure; } }
    }

    public class StructureModel<T> : StructureModel where T : StructureModel<T>, new()
    {
        static T _current;

        public static new T Current
        {
            get { return _current ?? (_current = new T()); }
            internal set { _current = value; }
        }
    }

    /// <summary>
    /// Owner of the open solution's models: Init/InitStructure load them from the work folder (or start them
    /// empty), Save writes them back together with the company library.
    /// </summary>
    public static class GCache
    {
        public const string DataFileName = "Data.json";
        public const string StructureFileName = "Structure.xml";

        /// <summary>The folder the models live in: the open solution's work folder.</summary>
        internal static string WorkDir
        {
            get { return _workDir; }
            // Another solution's folder: the models saved so far belong to the previous one.
            set { if (_workDir != value) _saveData = _saveStructure = null; _workDir = value; }
        }
        static string _workDir;

        /// <summary>The data model of the open solution.</summary>
        public static DataModel Current { get; private set; }

        internal static object CurrentStructure { get; private set; }

        /// <summary>The company-library service of the open solution (set by the company package).</summary>
        public static IQYKService BRIRALIN { get; set; }

        static Action _saveData, _saveStructure;

        public static void Init<T>() where T : DataModel<T>, new()
        {
            var file = Path.Combine(WorkDir, DataFileName);
            T model = null;
            if (File.Exists(file))
                model = JsonConvert.DeserializeObject<T>(File.ReadAllText(file, Encoding.UTF8), DataModel.JsonSettings);
            if (model == null) model = new T();
            if (model.KVDB == null) model.KVDB = new KeyValueDB();
            DataModel<T>.Current = model;
            Current = model;
            _saveData = () => File.WriteAllText(Path.Combine(WorkDir, DataFileName),
                JsonConvert.SerializeObject(DataModel<T>.Current, Formatting.Indented, DataModel.JsonSettings), Encoding.UTF8);
        }

        public static void InitStructure<T>() where T : StructureModel<T>, new()
        {
            var file = Path.Combine(WorkDir, StructureFileName);
            T model = null;
            var serializer = new XmlSerializer(typeof(T));
            if (File.Exists(file))
                using (var stream = File.OpenRead(file))
                    model = (T)serializer.Deserialize(stream);
            if (model == null) model = new T();
            StructureModel<T>.Current = model;
            CurrentStructure = model;
            _saveStructure = () =>
            {
                var target = Path.Combine(WorkDir, StructureFileName);
                var temp = target + ".tmp";
                using (var stream = File.Create(temp))
                    serializer.Serialize(stream, StructureModel<T>.Current);
                if (File.Exists(target)) File.Delete(target);
                File.Move(temp, target);
            };
        }

        /// <summary>Writes the models of the open solution (and its company library) to the work folder.</summary>
        public static void Save()
        {
            if (string.IsNullOrEmpty(WorkDir)) throw new InvalidOperationException("没有打开的工程，无法保存数据");
            Directory.CreateDirectory(WorkDir);
            _saveData?.Invoke();
            _saveStructure?.Invoke();
            BRIRALIN?.SaveBRIRALINDataToXml();
        }

        /// <summary>Tells the pages that the chapter files changed.</summary>
        public static void RaiseFileChanged()
        {
            DataBaseModel.RaiseDataChanged(Current, new PropertyChangedEventArgs("RaiseFileChanged"));
        }

        /// <summary>Tells the pages that the bill-of-quantities file changed.</summary>
        public static void RaiseBQFileChanged()
        {
            DataBaseModel.RaiseDataChanged(Current, new PropertyChangedEventArgs("RaiseBQFileChanged"));
        }
    }

    /// <summary>The company-library service (047 G7BRIRALINService): named actions over the company data.</summary>
    public interface IQYKService
    {
        Dictionary<string, string> Funcs { get; }
        void Regist(string key, Func<object> func, string dname);
        object Execute(string key);
        void LoadBRIRALINDataFromXml();
        void SaveBRIRALINDataToXml();
        void UpdateForQYData();
    }

    /// <summary>A model that sums the validation errors of itself and what it holds.</summary>
    public abstract class BaseSumErrorModel : NotifyModel
    {
        int _errorCount;

        [XmlIgnore]
        public int ErrorCount
        {
            get { return _errorCount; }
            set { if (_errorCount == value) return; _errorCount = value; RaisePropertyChanged("ErrorCount"); }
        }

        public virtual int SumErrorCount()
        {
            return ErrorCount;
        }
    }

    /// <summary>A key/value tag of a structure node.</summary>
    public class Tag
    {
        public Tag() { }

        public Tag(string key, string value)
        {
            Key = key;
            Value = value;
        }

        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    /// <summary>A list that can also be read by key (the key rule is the subclass's getItem).</summary>
    public abstract class GList<T> : List<T>
    {
        public abstract T getItem(string key);

        public T this[string key] { get { return getItem(key); } }
    }

    /// <summary>
    /// A value that remembers whether the user may edit it (company-library flags and links). In XML it is one
    /// element: the value as its text, Edit as an attribute.
    /// </summary>
    public abstract class g7xml : IXmlSerializable
    {
        public bool Edit { get; set; } = true;

        internal abstract string Text { get; set; }

        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(System.Xml.XmlReader reader)
        {
            var edit = reader.GetAttribute("Edit");
            Edit = edit == null || System.Xml.XmlConvert.ToBoolean(edit);
            Text = reader.ReadElementContentAsString();
        }

        void IXmlSerializable.WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString("Edit", Edit ? "true" : "false");
            if (Text != null) writer.WriteString(Text);
        }
    }

    public class g7bool : g7xml
    {
        public g7bool() { }

        public g7bool(bool value)
        {
            Value = value;
        }

        public bool Value { get; set; }

        internal override string Text
        {
            get { return Value ? "true" : "false"; }
            set { Value = !string.IsNullOrEmpty(value) && System.Xml.XmlConvert.ToBoolean(value.Trim().ToLowerInvariant()); }
        }

        public static implicit operator bool(g7bool value)
        {
            return value != null && value.Value;
        }

        public static implicit operator g7bool(bool value)
        {
            return new g7bool(value);
        }

        public override bool Equals(object obj)
        {
            var other = obj as g7bool;
            return other != null && other.Value == Value && other.Edit == Edit;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode() ^ Edit.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    public class g7string : g7xml
    {
        public g7string() { }

        public g7string(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        internal override string Text
        {
            get { return Value; }
            set { Value = value; }
        }

        public static implicit operator string(g7string value)
        {
            return value?.Value;
        }

        public static implicit operator g7string(string value)
        {
            return new g7string(value);
        }

        public override string ToString()
        {
            return Value;
        }
    }

    /// <summary>Marks a member whose changes are announced (no weaving here: the members raise by hand or not at all).</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class NotifyAttribute : Attribute
    {
    }
}
