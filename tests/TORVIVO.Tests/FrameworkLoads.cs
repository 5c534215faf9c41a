using Xunit;

namespace TORVIVO.Tests
{
    public class FrameworkLoads
    {
        [Fact]
        public void FrameworkAssemblyLoads() => Assert.Equal("TORVIVO.Framework", typeof(TORVIVO.Framework.ServiceManager).Assembly.GetName().Name);
    }
}
