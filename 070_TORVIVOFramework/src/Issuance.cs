using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;

namespace TORVIVO.Framework
{
    /// <summary>
    /// Building the bid file ("标书生成"): XML data files from templates, the bid-file container, file checks and
    /// the machine fingerprint. The CA side (Security, SecurityMult, SecurityService) is in Security.cs.
    /// </summary>
    public static partial class GIssuance
    {
        /// <summary>
        /// The XML template compiler. A template is an XML file; compiling fills it from a model object and writes
        /// the result. The syntax (the plainest one the templates need):
        /// <list type="bullet">
        /// <item><c>{{Path}}</c> in an attribute value or in text (also CDATA) is replaced by the value at
        /// <c>Path</c>: property/field names separated by dots (<c>{{投标人.名称}}</c>); on a dictionary a name is a key.
        /// A name is looked up on the current repeat item first, then on the enclosing items, then on the model.
        /// <c>{{.}}</c> is the current item itself. null gives "", a date "yyyy-MM-dd HH:mm:ss", other values
        /// their invariant text. Text around a placeholder is kept (<c>第{{Xh}}项</c>).</item>
        /// <item><c>{{Name(arg, ...)}}</c> calls the public static method <c>Name</c> of the helper type given to
        /// RunCompile (extension methods too: <c>{{HaveData(投标单位)}}</c> calls <c>HaveData(this IList)</c>); an
        /// argument is a path as above or a "quoted string".</item>
        /// <item>An element with the attribute <c>g7-foreach="Path"</c> is written once per item of the list at
        /// <c>Path</c> (in order, without that attribute); inside it paths start at the item. An empty or null list
        /// writes nothing. Repeats may nest.</item>
        /// </list>
        /// A name the model does not have, or a helper method that does not exist, stops the compile with an error
        /// naming the placeholder (a bid file must not go out with holes in its data).
        /// </summary>
        public static partial class Xml
        {
            internal const string ForeachAttribute = "g7-foreach";
            private static readonly Regex Placeholder = new Regex(@"\{\{(.*?)\}\}", RegexOptions.Singleline);
            private static readonly Regex Call = new Regex(@"^\s*([^\s\(\)]+)\s*\((.*)\)\s*$", RegexOptions.Singleline);

            /// <summary>Fills the template <paramref name="templateXml"/> from <paramref name="model"/> and writes it to <paramref name="outXml"/>.</summary>
            public static void RunCompile(string templateXml, string outXml, object model, Type helperType = null)
            {
                var doc = new XmlDocument { PreserveWhitespace = true };
                doc.Load(templateXml);
                var scopes = new List<object> { model };
                CompileNode(doc.DocumentElement, scopes, helperType);
                var dir = Path.GetDirectoryName(Path.GetFullPath(outXml));
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                doc.Save(outXml);
            }

            /// <summary>As <see cref="RunCompile"/>, then validates the written file against the schema <paramref name="xsd"/>; throws listing the violations.</summary>
            public static void RunCompileAndValidate(string templateXml, string outXml, string xsd, object model, Type helperType = null)
            {
                RunCompile(templateXml, outXml, model, helperType);
                var schemas = new XmlSchemaSet();
                using (var reader = XmlReader.Create(xsd))
                    schemas.Add(null, reader);
                var errors = new List<string>();
                var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema, Schemas = schemas };
                settings.ValidationEventHandler += (s, e) =>
                {
                    if (e.Severity == XmlSeverityType.Error)
                        errors.Add(string.Format("第{0}行：{1}", e.Exception?.LineNumber, e.Message));
                };
                using (var reader = XmlReader.Create(outXml, settings))
                    while (reader.Read()) { }
                if (errors.Count > 0)
                    throw new Exception(string.Format("{0} 未通过 {1} 校验：{2}", Path.GetFileName(outXml), Path.GetFileName(xsd), string.Join("；", errors)));
            }

            private static void CompileNode(XmlNode node, List<object> scopes, Type helperType)
            {
                if (node.Attributes != null)
                    foreach (XmlAttribute attr in node.Attributes)
                        if (attr.Value.Contains("{{")) attr.Value = Fill(attr.Value, scopes, helperType);

                foreach (XmlNode child in node.ChildNodes.Cast<XmlNode>().ToList())
                {
                    var element = child as XmlElement;
                    if (element != null && element.HasAttribute(ForeachAttribute))
                    {
                        var path = element.GetAttribute(ForeachAttribute);
                        element.RemoveAttribute(ForeachAttribute);
                        var list = Resolve(path.Trim(), scopes, "g7-foreach=\"" + path + "\"");
                        if (list != null && !(list is IEnumerable) || list is string)
                            throw new Exception(string.Format("模板 g7-foreach=\"{0}\" 不是列表", path));
                        if (list != null)
                            foreach (var item in (IEnumerable)list)
                            {
                                var copy = (XmlElement)element.CloneNode(true);
                                node.InsertBefore(copy, element);
                                scopes.Add(item);
                                CompileNode(copy, scopes, helperType);
                                scopes.RemoveAt(scopes.Count - 1);
                            }
                        node.RemoveChild(element);
                    }
                    else if (child is XmlCharacterData && !(child is XmlComment))
                    {
                        if (child.Value.Contains("{{")) child.Value = Fill(child.Value, scopes, helperType);
                    }
                    else
                    {
                        CompileNode(child, scopes, helperType);
                    }
                }
            }

            private static string Fill(string text, List<object> scopes, Type helperType)
            {
                return Placeholder.Replace(text, m => Format(Evaluate(m.Groups[1].Value.Trim(), scopes, helperType, m.Value)));
            }

            private static object Evaluate(string expr, List<object> scopes, Type helperType, string placeholder)
            {
                var call = Call.Match(expr);
                if (!call.Success) return Resolve(expr, scopes, placeholder);

                var name = call.Groups[1].Value;
                var args = SplitArgs(call.Groups[2].Value)
                    .Select(a => a.Length >= 2 && a.StartsWith("\"") && a.EndsWith("\"") ? a.Substring(1, a.Length - 2) : Resolve(a, scopes, placeholder))
                    .ToArray();
                var method = helperType?.GetMethods(BindingFlags.Public | BindingFlags.Static)
                    .Where(m => m.Name == name && m.GetParameters().Length == args.Length)
                    .FirstOrDefault(m => m.GetParameters().Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok));
                if (method == null)
                    throw new Exception(string.Format("模板占位符 {0}：{1} 中没有可调用的方法 {2}({3} 个参数)", placeholder, helperType?.FullName ?? "(无辅助类)", name, args.Length));
                try
                {
                    return method.Invoke(null, args);
                }
                catch (TargetInvocationException ex)
                {
                    throw new Exception(string.Format("模板占位符 {0} 执行失败：{1}", placeholder, ex.InnerException?.Message), ex.InnerException);
                }
            }

            private static List<string> SplitArgs(string text)
            {
                var args = new List<string>();
                if (string.IsNullOrWhiteSpace(text)) return args;
                var current = new StringBuilder();
                bool quoted = false;
                foreach (var c in text)
                {
                    if (c == '"') quoted = !quoted;
                    if (c == ',' && !quoted)
                    {
                        args.Add(current.ToString().Trim());
                        current.Clear();
                    }
                    else current.Append(c);
                }
                args.Add(current.ToString().Trim());
                return args;
            }

            /// <summary>The value at a dotted path: the first name is looked up from the innermost scope outwards.</summary>
            private static object Resolve(string path, List<object> scopes, string placeholder)
            {
                if (path == ".") return scopes[scopes.Count - 1];
                var names = path.Split('.').Select(n => n.Trim()).ToArray();
                object value = null;
                bool found = false;
                for (int i = scopes.Count - 1; i >= 0 && !found; i--)
                    found = TryMember(scopes[i], names[0], out value);
                if (!found)
                    throw new Exception(string.Format("模板占位符 {0}：数据中没有 {1}", placeholder, names[0]));
                for (int i = 1; i < names.Length; i++)
                {
                    if (value == null) return null;
                    if (!TryMember(value, names[i], out value))
                        throw new Exception(string.Format("模板占位符 {0}：{1} 中没有 {2}", placeholder, string.Join(".", names.Take(i)), names[i]));
                }
                return value;
            }

            private static bool TryMember(object target, string name, out object value)
            {
                value = null;
                if (target == null || name.Length == 0) return false;
                var dict = target as IDictionary;
                if (dict != null)
                {
                    if (!dict.Contains(name)) return false;
                    value = dict[name];
                    return true;
                }
                var type = target.GetType();
                // A property hidden with "new" is listed once per declaring class: the most derived one wins.
                var prop = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.Name == name && p.GetIndexParameters().Length == 0 && p.CanRead)
                    .OrderByDescending(p => Depth(p.DeclaringType))
                    .FirstOrDefault();
                if (prop != null)
                {
                    try
                    {
                        value = prop.GetValue(target, null);
                    }
                    catch (TargetInvocationException ex)
                    {
                        throw new Exception(string.Format("读取数据 {0} 失败：{1}", name, ex.InnerException?.Message), ex.InnerException);
                    }
                    return true;
                }
                var field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                {
                    value = field.GetValue(target);
                    return true;
                }
                return false;
            }

            private static int Depth(Type type)
            {
                int depth = 0;
                for (; type != null; type = type.BaseType) depth++;
                return depth;
            }

            private static string Format(object value)
            {
                if (value == null) return "";
                if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Zip files and the bid-file container. A bid file is a zip of a folder whose archive comment is a
        /// <see cref="ZipComment"/> (written by ZipHelper.WriteComment): the file mark (文件标识), every file with its
        /// MD5 (文件列表, SecurityHelper.MD5FileHash) and the check code of that list (文件列表校验码 =
        /// SecurityHelper.MD5StringHash of "##" + "#{File}{MD5}@" for each file + "@@"). Entry names are UTF-8;
        /// the listed paths are relative to the packed folder, with '/'.
        /// </summary>
        public static partial class Zip
        {
            /// <summary>Extracts every entry of <paramref name="zip"/> into <paramref name="dir"/> (created if missing, files overwritten).</summary>
            public static void UnZip(string zip, string dir)
            {
                ZipHelper.UnZipFile(zip, dir);
            }

            /// <summary>Zips the contents of <paramref name="dir"/> (sub-folders included, paths relative to it) into <paramref name="zip"/>.</summary>
            public static void ZipFolder(string dir, string zip)
            {
                Write(dir, zip, null);
            }

            /// <summary>Builds the bid file <paramref name="outFile"/> from the folder <paramref name="srcDir"/>; the file mark is the name of <paramref name="sort"/>.</summary>
            public static void BuildBidFile(string srcDir, string outFile, BidSort sort = BidSort.Bid8)
            {
                Write(srcDir, outFile, sort.ToString());
            }

            /// <summary>Builds the bid file <paramref name="outFile"/> from <paramref name="srcDir"/> with <paramref name="comment"/> as its file mark.</summary>
            public static void BuildBidFileEx(string srcDir, string outFile, string comment)
            {
                Write(srcDir, outFile, comment ?? "");
            }

            /// <summary>Reads the header of a bid file built by BuildBidFile/BuildBidFileEx; throws if the file has none.</summary>
            public static ZipComment ReadComment(string file)
            {
                ZipComment comment = null;
                try { comment = ZipHelper.ReadComment(file); }
                catch (JsonException) { }
                if (comment == null || comment.文件列表 == null || comment.文件列表校验码 == null)
                    throw new Exception(string.Format("{0} 不是有效的投标文件（缺少文件头）", Path.GetFileName(file)));
                return comment;
            }

            /// <summary>Zips <paramref name="srcDir"/> into <paramref name="outFile"/>; a non-null <paramref name="mark"/> makes it a bid file (header in the comment).</summary>
            private static void Write(string srcDir, string outFile, string mark)
            {
                var root = Path.GetFullPath(srcDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                var target = Path.GetFullPath(outFile);
                if (!Directory.Exists(root)) throw new DirectoryNotFoundException(string.Format("要打包的文件夹不存在：{0}", srcDir));
                var files = Directory.GetFiles(root, "*", SearchOption.AllDirectories)
                    .Where(f => !string.Equals(Path.GetFullPath(f), target, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(f => f, StringComparer.Ordinal).ToList();
                var emptyDirs = Directory.GetDirectories(root, "*", SearchOption.AllDirectories)
                    .Where(d => !Directory.EnumerateFileSystemEntries(d).Any()).OrderBy(d => d, StringComparer.Ordinal).ToList();
                var outDir = Path.GetDirectoryName(target);
                if (!Directory.Exists(outDir)) Directory.CreateDirectory(outDir);

                var temp = target + ".tmp";
                var comment = mark == null ? null : new ZipComment { 文件标识 = mark, 文件列表 = new List<ZipCommentFile>() };
                using (var stream = System.IO.File.Create(temp))
                using (var zip = new ZipOutputStream(stream, StringCodec.FromEncoding(Encoding.UTF8)))
                {
                    zip.SetLevel(6);
                    foreach (var dir in emptyDirs)
                    {
                        zip.PutNextEntry(new ZipEntry(Relative(root, dir) + "/") { DateTime = Directory.GetLastWriteTime(dir), IsUnicodeText = true });
                        zip.CloseEntry();
                    }
                    foreach (var file in files)
                    {
                        var name = Relative(root, file);
                        zip.PutNextEntry(new ZipEntry(name) { DateTime = System.IO.File.GetLastWriteTime(file), IsUnicodeText = true });
                        using (var input = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            input.CopyTo(zip);
                        zip.CloseEntry();
                        if (comment != null) comment.文件列表.Add(new ZipCommentFile { File = name, MD5 = SecurityHelper.MD5FileHash(file) });
                    }
                }
                if (comment != null)
                {
                    comment.文件列表校验码 = SecurityHelper.MD5StringHash("##" + string.Concat(comment.文件列表.Select(f => "#" + f.File + f.MD5 + "@")) + "@@");
                    ZipHelper.WriteComment(temp, comment);
                }
                if (System.IO.File.Exists(target)) System.IO.File.Delete(target);
                System.IO.File.Move(temp, target);
            }

            private static string Relative(string root, string path)
            {
                return Path.GetFullPath(path).Substring(root.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Replace('\\', '/');
            }
        }

        /// <summary>File checks used when a built bid file is verified.</summary>
        public static partial class File
        {
            /// <summary>True if the file exists.</summary>
            public static bool IsExists(string path)
            {
                return System.IO.File.Exists(path);
            }
        }

        /// <summary>The machine fingerprint written into bid files (disk serials, addresses).</summary>
        public static partial class Hardware
        {
            /// <summary>Serial numbers of the physical disks (empty where they cannot be read).</summary>
            public static List<string> DiskID()
            {
                var ids = new List<string>();
                try { ReadDiskSerials(ids); }
                catch { }
                return ids;
            }

            private static void ReadDiskSerials(List<string> ids)
            {
                using (var searcher = new System.Management.ManagementObjectSearcher("SELECT SerialNumber FROM Win32_PhysicalMedia"))
                    foreach (var disk in searcher.Get())
                    {
                        var serial = (disk["SerialNumber"] as string)?.Trim();
                        if (!string.IsNullOrEmpty(serial)) ids.Add(serial);
                    }
            }

            /// <summary>The IPv4 addresses of the working network adapters.</summary>
            public static List<string> IP()
            {
                return Adapters(false)
                    .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                    .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a.Address))
                    .Select(a => a.Address.ToString()).Distinct().ToList();
            }

            /// <summary>The MAC addresses ("00-11-22-33-44-55") of the working adapters; <paramref name="physicalOnly"/> keeps only Ethernet and Wi-Fi adapters.</summary>
            public static List<string> Mac(bool physicalOnly = false)
            {
                return Adapters(physicalOnly)
                    .Select(n => n.GetPhysicalAddress().GetAddressBytes())
                    .Where(b => b.Length == 6)
                    .Select(b => string.Join("-", b.Select(x => x.ToString("X2")))).Distinct().ToList();
            }

            /// <summary>The first MAC address of the machine ("" if it has none).</summary>
            public static string MAC地址
            {
                get { return Mac(true).FirstOrDefault() ?? Mac().FirstOrDefault() ?? ""; }
            }

            /// <summary>
            /// The address the machine has on the internet: asked from the URL in the appSetting "WebIPUrl" (its
            /// answer is searched for an IPv4 address); without that setting, or when it gives none, the first local IP.
            /// </summary>
            public static string WebIP()
            {
                var url = System.Configuration.ConfigurationManager.AppSettings["WebIPUrl"];
                if (!string.IsNullOrEmpty(url))
                {
                    try
                    {
                        var request = WebRequest.Create(url);
                        request.Timeout = 5000;
                        using (var response = request.GetResponse())
                        using (var reader = new StreamReader(response.GetResponseStream()))
                        {
                            var match = Regex.Match(reader.ReadToEnd(), @"\b(\d{1,3}\.){3}\d{1,3}\b");
                            if (match.Success) return match.Value;
                        }
                    }
                    catch (Exception) { }
                }
                return IP().FirstOrDefault() ?? "";
            }

            private static IEnumerable<NetworkInterface> Adapters(bool physicalOnly)
            {
                NetworkInterface[] all;
                try { all = NetworkInterface.GetAllNetworkInterfaces(); }
                catch (NetworkInformationException) { return Enumerable.Empty<NetworkInterface>(); }
                return all.Where(n => n.OperationalStatus == OperationalStatus.Up
                    && n.NetworkInterfaceType != NetworkInterfaceType.Loopback
                    && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel
                    && (!physicalOnly || n.NetworkInterfaceType == NetworkInterfaceType.Ethernet || n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211));
            }
        }
    }
}
