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
            string dir = Path.Combine(Path.GetTempPath(), "u2zip" + GuidHelper.GetGuid());
            string file = Path.Combine(dir, "投标文件.xml");
            GFileHelper.FileWrite(file, "<a/>");
            string zip = Path.Combine(dir, "标书.zip");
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
    }
}
