/*
 * Tests the issuance helpers: compiling an XML template against an object model, and packing a
 * folder into a bid file whose header lists each file with its MD5. Each test gets a fresh
 * temporary folder from the constructor, which Dispose removes. The template test writes its
 * template and output there, and the bid test packs, reads back and unpacks in it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests
{
    /// <summary>A template helper type, shaped as the parts' DataInterfaceExtension.</summary>
    public static class IssuanceTemplateHelpers
    {
        /// <summary>
        /// Called from a template as {{HaveData(...)}} once this type is handed to RunCompile; the
        /// test checks for the exact text True.
        /// </summary>
        public static string HaveData(this IList list) { return list.Count > 0 ? "True" : "false"; }
    }

    public class IssuanceTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "IssuanceTests_" + Guid.NewGuid().ToString("N"));

        public IssuanceTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { try { Directory.Delete(_dir, true); } catch { } }

        public class Company { public string 名称 { get; set; } }
        public class Row { public string Xh { get; set; } public string Name { get; set; } }
        public class Model
        {
            public Company 投标人 { get; set; }
            public List<Row> 报价明细 { get; set; }
        }

        [Fact]
        public void RunCompile_fills_paths_repeats_and_helper_calls()
        {
            var template = Path.Combine(_dir, "TB.xml");
            // The g7-foreach element repeats once per row of 报价明细; inside it, {{Xh}} and {{Name}}
            // come from the row while {{投标人.名称}} still comes from the model.
            File.WriteAllText(template,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                "<投标 单位=\"{{投标人.名称}}\" 有报价=\"{{HaveData(报价明细)}}\">" +
                "<项 g7-foreach=\"报价明细\" 序号=\"{{Xh}}\">{{Name}}（{{投标人.名称}}）</项></投标>", Encoding.UTF8);
            var model = new Model
            {
                投标人 = new Company { 名称 = "A&B公司" },
                报价明细 = new List<Row> { new Row { Xh = "1", Name = "土方" }, new Row { Xh = "2", Name = "钢筋" } }
            };
            var output = Path.Combine(_dir, "out", "TB.xml");

            GIssuance.Xml.RunCompile(template, output, model, typeof(IssuanceTemplateHelpers));

            var doc = new XmlDocument();
            doc.Load(output);
            // The & in the name has to be escaped in the written XML for Load to succeed, and it
            // parses back to the plain text.
            Assert.Equal("A&B公司", doc.DocumentElement.GetAttribute("单位"));
            Assert.Equal("True", doc.DocumentElement.GetAttribute("有报价"));
            var items = doc.DocumentElement.SelectNodes("项").Cast<XmlElement>().ToList();
            Assert.Equal(new[] { "1", "2" }, items.Select(e => e.GetAttribute("序号")));
            Assert.Equal(new[] { "土方（A&B公司）", "钢筋（A&B公司）" }, items.Select(e => e.InnerText));
            // The repeat marker is consumed rather than copied to the output.
            Assert.False(items[0].HasAttribute("g7-foreach"));

            // A name the model lacks stops the compile instead of writing an empty value.
            File.WriteAllText(template, "<投标>{{项目编号}}</投标>", Encoding.UTF8);
            // No helper type is passed here; the template only names a path the model lacks.
            var ex = Assert.Throws<Exception>(() => GIssuance.Xml.RunCompile(template, output, model));
            Assert.Contains("项目编号", ex.Message);
        }

        [Fact]
        public void BidFile_round_trip_lists_every_file_with_its_md5()
        {
            var src = Path.Combine(_dir, "标书");
            Directory.CreateDirectory(Path.Combine(src, "Stage1"));
            File.WriteAllText(Path.Combine(src, "Project.xml"), "<Project/>");
            File.WriteAllText(Path.Combine(src, "Stage1", "投标文件.xml"), "<投标/>");
            var bid = Path.Combine(src, "投标文件.bid");   // written inside the packed folder: must not pack itself

            GIssuance.Zip.BuildBidFileEx(src, bid, "投标文件：sign|key");
            var comment = GIssuance.Zip.ReadComment(bid);
            var dest = Path.Combine(_dir, "unzip");
            GIssuance.Zip.UnZip(bid, dest);

            Assert.Equal("投标文件：sign|key", comment.文件标识);
            // Paths are relative with forward slashes, and the .bid being written is not listed.
            Assert.Equal(new[] { "Project.xml", "Stage1/投标文件.xml" }, comment.文件列表.Select(f => f.File));
            // The check a receiver makes (026 JsYCBidderInfoAdapter.CheckBiderFile).
            var list = "";
            foreach (var item in comment.文件列表)
            {
                Assert.Equal(SecurityHelper.MD5FileHash(Path.Combine(dest, item.File)), item.MD5);
                // Each file adds #, its path, its MD5 and @; the whole is wrapped as ## … @@ and
                // hashed, so for the two files here the hashed text is
                // ###Project.xml<md5>@#Stage1/投标文件.xml<md5>@@@.
                list += $"#{item.File}{item.MD5}@";
            }
            Assert.Equal(SecurityHelper.MD5StringHash("##" + list + "@@"), comment.文件列表校验码);
            // Exactly two files unpack, so the bid file did not pack itself.
            Assert.Equal(2, Directory.GetFiles(dest, "*", SearchOption.AllDirectories).Length);

            // A plain zip has no header: reading one as a bid file fails.
            GIssuance.Zip.ZipFolder(Path.Combine(src, "Stage1"), Path.Combine(_dir, "Stage1.zip"));
            Assert.ThrowsAny<Exception>(() => GIssuance.Zip.ReadComment(Path.Combine(_dir, "Stage1.zip")));
        }
    }
}
