/*
 * Tests three framework helpers: a zip round trip that keeps Chinese entry names and a comment
 * holding the file list with MD5 hashes, an expression evaluator that reads variables through a
 * callback, and conversion of amounts into Chinese capital words. Each test builds its input,
 * calls the helper and asserts on the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests
{
    public class FilesTests
    {
        // A bid file's archive keeps its file list in the zip comment; the viewer (045) checks the unpacked files against it.
        [Fact]
        public void ZipKeepsChineseNamesAndItsComment()
        {
            // The GUID in the folder name keeps runs from sharing files.
            string dir = Path.Combine(Path.GetTempPath(), "u2zip" + GuidHelper.GetGuid());
            string file = Path.Combine(dir, "投标文件.xml");
            GFileHelper.FileWrite(file, "<a/>");
            string zip = Path.Combine(dir, "标书.zip");
            // The third argument is the entry name inside the archive, so unzipping puts the file
            // under 商务标 in out.
            ZipHelper.ZipOneFile(file, zip, "商务标/投标文件.xml");
            var comment = new ZipComment { 文件标识 = "投标文件：sign|pubkey" };
            comment.文件列表.Add(new ZipCommentFile { File = "投标文件.xml", MD5 = SecurityHelper.MD5FileHash(file) });
            ZipHelper.WriteComment(zip, comment);

            ZipHelper.UnZipFile(zip, Path.Combine(dir, "out"));

            Assert.True(ZipHelper.IsStartWithZipMark(zip));
            Assert.Equal("<a/>", File.ReadAllText(Path.Combine(dir, "out", "商务标", "投标文件.xml")));
            var back = ZipHelper.ReadComment(zip);
            Assert.Equal("投标文件：sign|pubkey", back.文件标识);
            Assert.Equal(comment.文件列表[0].MD5, back.文件列表[0].MD5);
            Assert.IsType<ZipComment>(ZipHelper.ReadCommentBytes(zip));
            GFileHelper.DirectoryDelete(dir);
        }
    
        // A validation rule applies only when its IsEnabled expression holds over the form's values (041 G7LocalBRIRALIN).
        [Fact]
        public void RuleConditionReadsFormValues()
        {
            var values = new Dictionary<string, object> { { "是否联合体", "是" }, { "投标保证金", "1,200.50" }, { "免缴", "false" } };
            // The evaluator asks this callback for each name; an unknown name throws from the
            // dictionary lookup.
            VariableValueEvaluator read = (name, args) => values[name];

            Assert.True(CalculatorHelper.Evaluate("是否联合体 == '是' && (投标保证金 > 1000 || !免缴)", read).ToSafeBoolean());
            // 1,200.50 times 2 is 2401, which is over 2400, and 免缴 is false, so the whole
            // expression is false.
            Assert.False(CalculatorHelper.Evaluate("[投标保证金] * 2 <= 2400 or 免缴", read).ToSafeBoolean());
            // An expression missing its right operand must fail with FormatException.
            Assert.Throws<FormatException>(() => CalculatorHelper.Evaluate("是否联合体 ==", read));
        }

        // The amount in words printed on the bid letter (041 jsToBigRMB).
        [Fact]
        public void AmountInChineseCapitals()
        {
            // The empty thousands and tens places collapse into a single 零.
            Assert.Equal("壹拾万零叁佰元整", "100300".ToBigRMB());
            Assert.Equal("壹亿零伍元零陆分", "100000005.06".ToBigRMB());
            Assert.Equal("叁角整", "0.3".ToBigRMB());
        }
    }
}
