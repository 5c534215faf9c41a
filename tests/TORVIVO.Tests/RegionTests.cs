/*
 * Checks that ServiceManager.Init reads region add-in JSON from version folders under ModulesRoot
 * and keeps the newest version of each 专业标识. It also checks that a bidder project saved as 工程.GTB8
 * reopens through SlnService with its GUID, edited data, structure and region module. Finally,
 * GBAService.CanOpenGTB8File is checked against the GBARegion setting. Each test removes the
 * folders it made, and the GBA test restores setting.ini, in a finally block so later tests start
 * clean.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using TORVIVO.Framework;
using Xunit;

// The framework keeps the open solution in statics (ServiceManager.Region/RModule/SlnService, GCache.WorkDir) that
// several test classes set: the classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TORVIVO.Tests
{
    public class RegionTests
    {
        /// <summary>
        /// The 专业标识 written into every add-in, and the key the region is looked up by in
        /// DicRegions.
        /// </summary>
        const string Id = "测试地区.房建.施工";

        /// <summary>
        /// The JSON is joined as text: 平台 goes in unescaped and must hold no quote, while 模块 is
        /// serialized so it comes out quoted and escaped.
        /// </summary>
        static string AddIn(string 平台, string 模块)
        {
            return "{\"专业标识\":\"" + Id + "\",\"地区信息\":{\"地区\":{\"名称\":\"测试地区\"},\"行业\":{\"名称\":\"房建\"},\"专业\":{\"名称\":\"施工\"}},"
                + "\"地区模块\":{\"模块\":" + JsonHelper.SerializeObject(模块) + "},\"扩展名\":{\"投标文件\":\".TTB\"},\"交易平台地址\":\"" + 平台 + "\"}";
        }

        /// <summary>
        /// Both folders get the same add-in except for 交易平台地址, so the address read back shows which
        /// version won.
        /// </summary>
        static string[] WriteAddIns(string 模块)
        {
            // Version folders compare as versions: 8.100 is newer than 8.97 (as text it would sort first).
            var dirs = new[] { Path.Combine(ServiceManager.ModulesRoot, "8.97"), Path.Combine(ServiceManager.ModulesRoot, "8.100") };
            Directory.CreateDirectory(dirs[0]);
            Directory.CreateDirectory(dirs[1]);
            File.WriteAllText(Path.Combine(dirs[0], "测试.json"), AddIn("http://127.0.0.1/old", 模块), Encoding.UTF8);
            File.WriteAllText(Path.Combine(dirs[1], "测试.json"), AddIn("http://127.0.0.1/new", 模块), Encoding.UTF8);
            // Malformed JSON beside a good add-in in the newest folder: Init has to get past it
            // and still load 测试.json.
            File.WriteAllText(Path.Combine(dirs[1], "坏的.json"), "{ not json", Encoding.UTF8);
            return dirs;
        }

        [Fact]
        public void InitReadsAddInsNewestVersionWins()
        {
            var dirs = WriteAddIns("TORVIVO.Bidder.DalviTix.dll");
            try
            {
                ServiceManager.Init(ESolutionSort.Solution);

                var region = ServiceManager.DicRegions[Id];
                Assert.Equal("http://127.0.0.1/new", region.交易平台地址);
                // 当前版本 is the name of the folder the winning add-in came from.
                Assert.Equal("8.100", region.当前版本);
                Assert.Equal("测试地区", region.地区.名称);
                // The add-in's bare 模块 file name is expected back joined to ExesRoot.
                Assert.Equal(Path.Combine(ServiceManager.ExesRoot, "TORVIVO.Bidder.DalviTix.dll"), region.模块);
            }
            finally
            {
                // Recursive deletes remove the add-ins, including the bad file, so later calls to
                // Init do not find them.
                foreach (var dir in dirs) Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void SolutionSavesAndOpensAsGTB8()
        {
            var folder = Path.Combine(Path.GetTempPath(), "sln" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                ComnBidderV5Tests.NewProject(folder, ComnBidderV5Tests.DalviTix, ComnBidderV5Tests.AlvorioTender(folder), "投标人甲");
                var file = Path.Combine(folder, "工程.GTB8");
                var guid = ServiceManager.SlnService.CurrentSln.Project.GUID;
                // The bidder is changed after creation, so reading 投标人乙 back shows that SaveSln
                // wrote the edit and not the name given at creation.
                DataModel<TORVIVO.ComnBidderV5.DModel>.Current.投标人 = "投标人乙";
                ServiceManager.SlnService.SaveSln();
                GCache.Init<TORVIVO.ComnBidderV5.DModel>();

                var sln = ServiceManager.SlnService.OpenSln(file);

                Assert.Equal(guid, sln.Project.GUID);
                Assert.Equal(ComnBidderV5Tests.DalviTix, sln.Project.专业标识);
                Assert.Equal("8.0.1041.21120", sln.Project.CreateVers);
                Assert.Equal("投标人乙", DataModel<TORVIVO.ComnBidderV5.DModel>.Current.投标人);
                Assert.Equal("测试桥梁", DataModel<TORVIVO.ComnBidderV5.DModel>.Current.项目名称);
                Assert.Equal("RegionIssuanceAtom", StructureModel<TORVIVO.ComnBidderV5.GModel>.Current.标书生成.Single().Name);
                Assert.IsType<TORVIVO.Bidder.DalviTix.ModuleBidder>(ServiceManager.RModule);
                // The reopened file heads the solution history as a full path.
                Assert.Equal(Path.GetFullPath(file), RecentlyLogHelper.Solution.GetHistoryList(true)[0].FullName);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }

    public class GBAServiceTests
    {
        /// <param name="hostRegion">the host's own region (the GBA host's database; here GBARegion of setting.ini)</param>
        [Theory]
        [InlineData("DalviTix", true)]
        [InlineData("其他地区", false)]
        public void HostThatPassesNoRegionOpensProjectsOfItsOwnRegionOnly(string hostRegion, bool opens)
        {
            // 011 started as "from:x <hwnd> <pos> <file>" by the host: the project is checked against the host's own region.
            var folder = Path.Combine(Path.GetTempPath(), "gba" + Guid.NewGuid().ToString("N"));
            // Any existing setting.ini is kept as text, or null when absent, so the finally block
            // can restore it or delete the one written here.
            var ini = ServiceManager.SYSTEM_INI;
            var settings = File.Exists(ini) ? File.ReadAllText(ini) : null;
            try
            {
                Directory.CreateDirectory(folder);
                var file = Path.Combine(folder, "工程.GTB8");
                // The project belongs to the DalviTix region, so only the host region "DalviTix"
                // is expected to open it.
                ComnBidderV5Tests.NewProject(folder, ComnBidderV5Tests.DalviTix, ComnBidderV5Tests.AlvorioTender(folder));
                IniHelper.Set(ini, "GBARegion", hostRegion);

                Assert.Equal(opens, new GBAService().CanOpenGTB8File(file, false));
            }
            finally
            {
                if (settings == null) File.Delete(ini); else File.WriteAllText(ini, settings);
                Directory.Delete(folder, true);
            }
        }
    }
}
