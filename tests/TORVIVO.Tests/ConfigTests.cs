using System.IO;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests
{
    public class ConfigTests
    {
        // The GBA guide (026/027/037) is shown while setting.ini has jsyc_gba_guide < 1, then marked shown with Set;
        // keys live in section [system] as with the INI helpers of 048/057.
        [Fact]
        public void IniKeysLiveInSectionSystemAndReadBackTyped()
        {
            string ini = Path.Combine(Path.GetTempPath(), "u1ini" + System.Guid.NewGuid().ToString("N"), "setting.ini");
            Directory.CreateDirectory(Path.GetDirectoryName(ini));
            File.WriteAllText(ini, "[System]\r\nGPU=false\r\nJSYC_GBA_GUIDE=0\r\n\r\n[other]\r\ngba_guide=3\r\n");

            Assert.True(IniHelper.Get(ini, "jsyc_gba_guide", 0) < 1);
            IniHelper.Set(ini, "jsyc_gba_guide", 1);
            IniHelper.Set(ini, "LastCAName", "演示CA");

            Assert.Equal(1, IniHelper.Get(ini, "jsyc_gba_guide", 0));
            Assert.False(IniHelper.Get(ini, "GPU", true));
            Assert.Equal("演示CA", IniHelper.Get(ini, "LastCAName", ""));
            Assert.Equal(5, IniHelper.Get(ini, "gba_guide", 5));
            Assert.Equal("[System]|GPU=false|jsyc_gba_guide=1|LastCAName=演示CA||[other]|gba_guide=3", string.Join("|", File.ReadAllLines(ini)));
            Directory.Delete(Path.GetDirectoryName(ini), true);
        }
    }
}
