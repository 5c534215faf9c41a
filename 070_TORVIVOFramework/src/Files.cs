// Area C: files, paths, zip.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TORVIVO.Framework
{
    /// <summary>
    /// File and folder operations. Each write operation makes <c>tryCount</c> attempts (at least one), 300 ms apart,
    /// because a file may be briefly locked (virus scanner, Word, the PDF viewer); the last failure is rethrown.
    /// The path forms (<c>path.FileCopy(dest)</c> ...) are the same methods as extensions.
    /// </summary>
    public static partial class GFileHelper
    {
        static void Retry(int tryCount, Action action)
        {
            for (int attempt = 1; ; attempt++)
            {
                try { action(); return; }
                catch (Exception) when (attempt < tryCount) { Thread.Sleep(300); }
            }
        }

        public static void DirectoryCreate(this string dir, int tryCount = 1)
        {
            if (string.IsNullOrEmpty(dir)) return;
            Retry(tryCount, () => { if (!Directory.Exists(dir)) Directory.CreateDirectory(dir); });
        }

        /// <summary>A path given with its <see cref="EPathType"/> (Normal: a plain path, one attempt).</summary>
        public static void DirectoryCreate(string dir, EPathType pathType) => DirectoryCreate(dir, 1);

        public static void DirectoryDelete(string dir, EPathType pathType) => DirectoryDelete(dir, 1);

        public static void FileCopy(string source, string dest, EPathType pathType) => FileCopy(source, dest, 1);

        /// <summary>Deletes the folder with everything in it; a missing folder is a no-op.</summary>
        public static void DirectoryDelete(string dir, int tryCount = 1)
        {
            if (string.IsNullOrEmpty(dir)) return;
            Retry(tryCount, () =>
            {
                if (!Directory.Exists(dir)) return;
                foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                    File.SetAttributes(f, FileAttributes.Normal);
                Directory.Delete(dir, true);
            });
        }

        /// <summary>Copies the folder's tree into <paramref name="dest"/> (created as needed), overwriting files of the same name.</summary>
        public static void DirectoryCopy(string source, string dest)
        {
            string src = Path.GetFullPath(source).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            DirectoryCreate(dest);
            foreach (string dir in Directory.GetDirectories(src, "*", SearchOption.AllDirectories))
                DirectoryCreate(Path.Combine(dest, dir.Substring(src.Length + 1)));
            foreach (string file in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
                FileCopy(file, Path.Combine(dest, file.Substring(src.Length + 1)));
        }

        /// <summary>Moves (renames) a folder; when <paramref name="dest"/> exists the contents are merged into it.</summary>
        public static void DirectoryMove(string source, string dest, int tryCount = 1)
        {
            Retry(tryCount, () =>
            {
                if (!Directory.Exists(source)) throw new DirectoryNotFoundException(source);
                if (Directory.Exists(dest))
                {
                    DirectoryCopy(source, dest);
                    DirectoryDelete(source);
                }
                else
                {
                    string parent = Path.GetDirectoryName(Path.GetFullPath(dest));
                    if (!Directory.Exists(parent)) Directory.CreateDirectory(parent);
                    Directory.Move(source, dest);
                }
            });
        }

        /// <summary>Copies a file, creating the target folder and overwriting the target; copying a file onto itself is a no-op.</summary>
        public static void FileCopy(this string source, string dest, int tryCount = 1)
        {
            if (string.Equals(Path.GetFullPath(source), Path.GetFullPath(dest), StringComparison.OrdinalIgnoreCase)) return;
            Retry(tryCount, () =>
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(dest));
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                if (File.Exists(dest)) File.SetAttributes(dest, FileAttributes.Normal);
                File.Copy(source, dest, true);
            });
        }

        /// <summary>Moves a file, replacing the target.</summary>
        public static void FileMove(string source, string dest, int tryCount = 1)
        {
            Retry(tryCount, () =>
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(dest));
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                if (File.Exists(dest)) { File.SetAttributes(dest, FileAttributes.Normal); File.Delete(dest); }
                File.Move(source, dest);
            });
        }

        /// <summary>Deletes a file (read-only too); a missing file is a no-op.</summary>
        public static void FileDelete(this string path, int tryCount = 1)
        {
            if (string.IsNullOrEmpty(path)) return;
            Retry(tryCount, () =>
            {
                if (!File.Exists(path)) return;
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            });
        }

        /// <summary>Writes the text (UTF-8 when no encoding is given), creating the folder.</summary>
        public static void FileWrite(string path, string text, Encoding encoding = null, int tryCount = 1)
        {
            Retry(tryCount, () =>
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                File.WriteAllText(path, text ?? string.Empty, encoding ?? new UTF8Encoding(false));
            });
        }

        /// <summary>Waits until no other program holds the file open (it can be opened exclusively); after <paramref name="tryCount"/> attempts the IOException is thrown. A missing file is a no-op.</summary>
        public static void FileUnLock(this string path, int tryCount = 1)
        {
            Retry(tryCount, () =>
            {
                if (!File.Exists(path)) return;
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            });
        }

        /// <summary>
        /// A file as PDF: a PDF is copied; an image (jpg, png, bmp, gif, tif) becomes a one-page PDF of its size (96 dpi)
        /// holding it as JPEG. Word files are not converted here (that needs the Word converter of the PDF area): they throw.
        /// </summary>
        public static void ConvertFileToPDF(string source, string destPdf)
        {
            if (source.IsPDFName()) { FileCopy(source, destPdf); return; }
            if (!source.IsImageName()) throw new NotSupportedException($"文件[{Path.GetFileName(source)}]不是图片或PDF，无法转换为PDF");
            byte[] jpeg;
            int width, height;
            using (var image = System.Drawing.Image.FromFile(source))
            using (var rgb = new System.Drawing.Bitmap(image.Width, image.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            using (var ms = new MemoryStream())
            {
                using (var g = System.Drawing.Graphics.FromImage(rgb))
                {
                    g.Clear(System.Drawing.Color.White);
                    g.DrawImage(image, 0, 0, image.Width, image.Height);
                }
                rgb.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                jpeg = ms.ToArray();
                width = image.Width; height = image.Height;
            }
            string w = (width * 72.0 / 96).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
            string h = (height * 72.0 / 96).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
            string content = $"q {w} 0 0 {h} 0 0 cm /Im0 Do Q";
            string dir = Path.GetDirectoryName(Path.GetFullPath(destPdf));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            using (var fs = new FileStream(destPdf, FileMode.Create, FileAccess.Write))
            {
                var offsets = new List<long>();
                Action<string> write = text => { var b = Encoding.ASCII.GetBytes(text); fs.Write(b, 0, b.Length); };
                write("%PDF-1.4\n");
                offsets.Add(fs.Position); write("1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
                offsets.Add(fs.Position); write("2 0 obj\n<< /Type /Pages /Kids [3 0 R] /Count 1 >>\nendobj\n");
                offsets.Add(fs.Position); write($"3 0 obj\n<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {w} {h}] /Resources << /XObject << /Im0 4 0 R >> >> /Contents 5 0 R >>\nendobj\n");
                offsets.Add(fs.Position); write($"4 0 obj\n<< /Type /XObject /Subtype /Image /Width {width} /Height {height} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length {jpeg.Length} >>\nstream\n");
                fs.Write(jpeg, 0, jpeg.Length);
                write("\nendstream\nendobj\n");
                offsets.Add(fs.Position); write($"5 0 obj\n<< /Length {content.Length} >>\nstream\n{content}\nendstream\nendobj\n");
                long xref = fs.Position;
                write($"xref\n0 {offsets.Count + 1}\n0000000000 65535 f \n");
                foreach (long o in offsets) write($"{o:D10} 00000 n \n");
                write($"trailer\n<< /Size {offsets.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            }
        }

        /// <summary>Writes the file's bytes in reverse order to <paramref name="dest"/> (some platforms store tender packages reversed).</summary>
        public static void ReverseBytes(string source, string dest)
        {
            byte[] bytes = File.ReadAllBytes(source);
            Array.Reverse(bytes);
            string dir = Path.GetDirectoryName(Path.GetFullPath(dest));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(dest, bytes);
        }

        static bool HasExt(string path, params string[] exts)
        {
            if (string.IsNullOrEmpty(path)) return false;
            string ext = Path.GetExtension(path.Trim());
            return exts.Any(e => string.Equals(ext, e, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsDocName(this string path) => HasExt(path, ".doc");
        public static bool IsDocxName(this string path) => HasExt(path, ".docx");
        public static bool IsPDFName(this string path) => HasExt(path, ".pdf");
        public static bool IsXMLName(this string path) => HasExt(path, ".xml");
        public static bool IsXlsName(this string path) => HasExt(path, ".xls");
        public static bool IsXlsxName(this string path) => HasExt(path, ".xlsx");
        public static bool IsZipRarName(this string path) => HasExt(path, ".zip", ".rar", ".7z");
        public static bool IsImageName(this string path) => HasExt(path, ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff");

        internal static bool StartsWith(string path, byte[] mark)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return false;
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var head = new byte[mark.Length];
                return fs.Read(head, 0, head.Length) == head.Length && head.SequenceEqual(mark);
            }
        }
    }

    /// <summary>One file listed in a <see cref="ZipComment"/>.</summary>
    public class ZipCommentFile
    {
        public string File { get; set; }
        public string MD5 { get; set; }
    }

    /// <summary>The comment of a bid-file archive: the files it holds with their MD5, a check code over that list and the file's mark.</summary>
    public class ZipComment
    {
        public List<ZipCommentFile> 文件列表 { get; set; } = new List<ZipCommentFile>();
        public string 文件列表校验码 { get; set; }
        public string 文件标识 { get; set; }
    }

    /// <summary>
    /// Zip archives (SharpZipLib). Entry names are read as UTF-8 when flagged, else as GBK (code page 936, what Chinese
    /// Windows tools write), and written as UTF-8. The archive comment carries an object as UTF-8 JSON with its type name
    /// (<see cref="WriteComment"/>; read back by <see cref="ReadComment"/> / <see cref="ReadCommentBytes"/>).
    /// </summary>
    public static partial class ZipHelper
    {
        internal static readonly byte[] ZipMark = { 0x50, 0x4B, 0x03, 0x04 };

        static StringCodec Codec
        {
            get
            {
                StringCodec codec;
                try { codec = StringCodec.FromCodePage(936); }
                catch (Exception) { codec = StringCodec.Default; }
                return codec.WithZipArchiveCommentEncoding(Encoding.UTF8);
            }
        }

        /// <summary>Extracts the archive into <paramref name="dir"/>; existing files are replaced unless <paramref name="overwrite"/> is false (then kept).</summary>
        public static void UnZipFile(string zipFile, string dir, bool overwrite = true)
        {
            using (var fs = new FileStream(zipFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                Extract(fs, dir, overwrite);
        }

        /// <summary>Extracts an archive given as base64 text (tender XML carries attachments so).</summary>
        public static void UnZipFileBase64(string base64Zip, string dir, bool overwrite = true)
        {
            using (var ms = new MemoryStream(Convert.FromBase64String(base64Zip.Trim())))
                Extract(ms, dir, overwrite);
        }

        static void Extract(Stream stream, string dir, bool overwrite)
        {
            string root = Path.GetFullPath(dir);
            Directory.CreateDirectory(root);
            using (var zf = new ZipFile(stream, true, Codec))
            {
                foreach (ZipEntry entry in zf)
                {
                    string name = entry.Name.Replace('\\', '/').TrimStart('/');
                    string target = Path.GetFullPath(Path.Combine(root, name.Replace('/', Path.DirectorySeparatorChar)));
                    if (!target.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                        throw new IOException($"压缩包中的文件[{entry.Name}]指向解压目录之外");
                    if (entry.IsDirectory) { Directory.CreateDirectory(target); continue; }
                    if (!entry.IsFile) continue;
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    if (File.Exists(target))
                    {
                        if (!overwrite) continue;
                        File.SetAttributes(target, FileAttributes.Normal);
                    }
                    using (var input = zf.GetInputStream(entry))
                    using (var output = new FileStream(target, FileMode.Create, FileAccess.Write))
                        input.CopyTo(output);
                }
            }
        }

        /// <summary>Creates <paramref name="zipFile"/> holding the one file under <paramref name="entryName"/>.</summary>
        public static void ZipOneFile(string file, string zipFile, string entryName)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(zipFile));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            using (var zos = new ZipOutputStream(new FileStream(zipFile, FileMode.Create, FileAccess.Write), Codec))
            {
                zos.SetLevel(6);
                var entry = new ZipEntry(ZipEntry.CleanName(entryName)) { DateTime = File.GetLastWriteTime(file), IsUnicodeText = true };
                zos.PutNextEntry(entry);
                using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read)) fs.CopyTo(zos);
                zos.CloseEntry();
            }
        }

        /// <summary>The file begins with the zip local-header mark "PK\x03\x04".</summary>
        public static bool IsStartWithZipMark(string path) => GFileHelper.StartsWith(path, ZipMark);

        static string ReadCommentText(string zipFile)
        {
            using (var zf = new ZipFile(new FileStream(zipFile, FileMode.Open, FileAccess.Read, FileShare.Read), false, Codec))
                return zf.ZipFileComment;
        }

        /// <summary>The archive comment as a <see cref="ZipComment"/>; null when the archive has no comment.</summary>
        public static ZipComment ReadComment(string zipFile)
        {
            string text = ReadCommentText(zipFile);
            if (string.IsNullOrWhiteSpace(text)) return null;
            return JsonConvert.DeserializeObject<ZipComment>(text);
        }

        /// <summary>The object stored in the archive comment by <see cref="WriteComment"/>, as its own type; null when there is no comment.</summary>
        public static object ReadCommentBytes(string zipFile)
        {
            string text = ReadCommentText(zipFile);
            if (string.IsNullOrWhiteSpace(text)) return null;
            return JsonConvert.DeserializeObject(text, typeof(object), TypedSettings);
        }

        /// <summary>Sets the archive comment to <paramref name="comment"/> (JSON with its type name; at most 65535 bytes).</summary>
        public static void WriteComment(string zipFile, object comment)
        {
            string text = JsonConvert.SerializeObject(comment, typeof(object), TypedSettings);
            using (var zf = new ZipFile(new FileStream(zipFile, FileMode.Open, FileAccess.ReadWrite), false, Codec))
            {
                zf.BeginUpdate();
                zf.SetComment(text);
                zf.CommitUpdate();
            }
        }

        static readonly JsonSerializerSettings TypedSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            SerializationBinder = new TorvivoTypesBinder(),
        };

        /// <summary>Comments come from files the user picks: only this product's own types are created from them.</summary>
        class TorvivoTypesBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (assemblyName == null || !assemblyName.StartsWith("TORVIVO", StringComparison.Ordinal))
                    throw new JsonSerializationException($"压缩包注释中的类型[{typeName}]不可识别");
                return base.BindToType(assemblyName, typeName);
            }
        }
    }
}
