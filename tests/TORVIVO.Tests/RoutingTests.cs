/*
 * PageRouter.FindView maps page-model types to view types. The test uses empty classes whose names
 * follow its rules: a PM_ prefix is dropped, or a Model or PageModel suffix is dropped. A mapping
 * registered with Regist then takes the place of the view found by name.
 */
using System;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests.Routing
{
    public class PM_项目信息页面 { }
    public class 项目信息页面 { }
    public class ViewDetailPageModel { }
    public class ViewDetailPage { }
    public class 企业资质PageModel { }
    public class 企业资质 { }
    public class PM_章节文件_HTML { }
    public class 章节文件_HTML { }
    public class 章节文件_HTML_JALRIREN { }

    public class RoutingTests
    {
        [Fact]
        public void PageModelsFindTheirViewsByNameAndByRule()
        {
            Assert.Equal(typeof(项目信息页面), PageRouter.FindView(typeof(PM_项目信息页面)));
            Assert.Equal(typeof(ViewDetailPage), PageRouter.FindView(typeof(ViewDetailPageModel)));
            Assert.Equal(typeof(企业资质), PageRouter.FindView(typeof(企业资质PageModel)));
            Assert.Equal(typeof(章节文件_HTML), PageRouter.FindView(typeof(PM_章节文件_HTML)));
            // After 章节文件_HTML is registered to 章节文件_HTML_JALRIREN, the same page model resolves to
            // the registered view instead.
            PageRouter.Regist(typeof(章节文件_HTML), typeof(章节文件_HTML_JALRIREN));
            Assert.Equal(typeof(章节文件_HTML_JALRIREN), PageRouter.FindView(typeof(PM_章节文件_HTML)));
        }
    }
}
