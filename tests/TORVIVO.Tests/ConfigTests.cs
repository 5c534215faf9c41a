using System.IO;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests
{
    public class ConfigTests
    {
        // The GBA guide (026/027/037) is shown while setting.ini has jsyc_gba_guide < 1, then marked shown with Set.
        [Fact]
        public void IniSetReplacesTheSectionlessKeyAndGetReadsItTyped()
        {
            string ini = Path.Combine(Path.GetTempPath(), "u1ini" + System.Guid.NewGuid().ToString("N"), "setting.ini");
            Directory.CreateDirectory(Path.GetDirectoryName(ini));
            File.WriteAllText(ini, "[系统]\r\nGPU=false\r\nJSYC_GBA_GUIDE=0\r\nLastCAName=演示CA\r\n");

            Assert.True(IniHelper.Get(ini, "jsyc_gba_guide", 0) < 1);
            IniHelper.Set(ini, "jsyc_gba_guide", 1);

            Assert.Equal(1, IniHelper.Get(ini, "jsyc_gba_guide", 0));
            Assert.False(IniHelper.Get(ini, "GPU", true));
            Assert.Equal("演示CA", IniHelper.Get(ini, "LastCAName", ""));
            Assert.Equal(5, IniHelper.Get(ini, "gba_guide", 5));
            Assert.Equal(4, File.ReadAllLines(ini).Length);
            Directory.Delete(Path.GetDirectoryName(ini), true);
        }

        // The viewer modules' export switches spell the reader's file kinds their own way (067: 清标, 电子评审, 控制价);
        // the bidder/viewer shells log one action under two names.
        [Fact]
        public void EnumAliasesAreOneValueNamedByTheFirstName()
        {
            Assert.Equal(FileSort.澄清文件, FileSort.清标);
            Assert.Equal(FileSort.投标网上直接加密文件, FileSort.电子评审);
            Assert.Equal(FileSort.控制价文件, FileSort.控制价);
            Assert.NotEqual(FileSort.招标答疑文件, FileSort.澄清文件);
            Assert.Equal("系统可用内存不足", FnSort.写日志_软件OOM异常.Name());
            Assert.Equal("打开工程4", FnSort.Fn80002.Name());
        }
    }
}
