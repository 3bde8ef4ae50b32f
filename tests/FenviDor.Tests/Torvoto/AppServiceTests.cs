using System;
using System.Collections.ObjectModel;
using System.IO;
using ICSharpCode.Core;
using Torvoto.Core;
using Xunit;

namespace FenviDor.Tests.Torvoto
{
    public class AppServiceTests
    {
        static AppServiceTests()
        {
            // AppService reads its service table from ASC.dll beside the program, the first time it is used.
            var configs = new Collection<ServiceConfig>
            {
                new ServiceConfig { ServiceName = "GetCurrentLanguage", ServiceTypeName = "FenviDor.LanguageCodeService, FenviDor", MethodName = "GetCurrentLanguage" }
            };
            using (var stream = File.Create(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ASC.dll")))
            {
                var archive = Archive.NewForWrite(stream);
                configs.Serialize<ServiceConfig>(archive);
                archive.Writer.Flush();
            }
        }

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
