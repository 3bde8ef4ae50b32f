using ICSharpCode.Core;
using Torvoto.Core;
using Xunit;

namespace FenviDor.Tests.Torvoto
{
    public class AppServiceTests
    {
        [Fact]
        public void InvokesARegisteredServiceByKey()
        {
            Assert.True(AppService.Exists("GetCurrentLanguage"));
            Assert.Equal(ResourceService.Language, AppService.Invoke<string>("GetCurrentLanguage"));
        }

        [Fact]
        public void ReportsAnUnknownKey()
        {
            Assert.False(AppService.Exists("NoSuchService"));
            Assert.Null(AppService.Invoke("NoSuchService"));
            object result;
            Assert.False(AppService.TryInvoke("NoSuchService", out result));
            Assert.Throws<global::Torvoto.Core.ServiceNotFoundException>(() => AppService.GetCallBack("NoSuchService"));
        }
    }
}
