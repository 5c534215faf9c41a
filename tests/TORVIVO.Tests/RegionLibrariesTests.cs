using System.Reflection;
using System.Xml;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests
{
    /// <summary>
    /// The libraries that hold a region's bid generation (012 ValraNor, 022 GarroMex, 039 TalneVan), joined to the bidder by
    /// the add-in of their region, which names them as its 范本模块 over the module their region's projects run on.
    /// </summary>
    [Collection("ServiceManager.Region")]
    public class RegionLibrariesTests
    {
        [Theory]
        [InlineData("黑龙江.建设工程.施工", "DalviTix", "TORVIVO.Bidder.ValraNor.RegionIssuanceAtom")]
        [InlineData("江苏无锡.建设工程.施工", "RenvoRio", "TORVIVO.Bidder.GarroMex.GarroMexIssuanceAtom")]
        [InlineData("TalneVan.房建市政.施工", "QualaFen", "TORVIVO.Bidder.TalneVan.RegionIssuanceAtom")]
        public void RegionsBidGenerationStepIsTheLibrarys(string 专业标识, string module, string atom)
        {
            ServiceManager.Init(ESolutionSort.Solution);

            Assert.Equal("TORVIVO.Bidder." + module + ".ModuleBidder", ServiceManager.LoadModule(ServiceManager.DicRegions[专业标识]).GetType().FullName);

            // What IssuanceHelper.BuildFile does before it runs a step of the region's 标书生成: the steps of the module and of
            // the region's 范本模块 (the later wins), then the one the step's name names.
            var helper = typeof(IssuanceHelper);
            helper.GetMethod("LoadAtoms", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            var step = new XmlDocument().CreateElement(atom.Substring(atom.LastIndexOf('.') + 1));
            Assert.Equal(atom, helper.GetMethod("CreateAtom", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { step }).GetType().FullName);
        }
    }
}
