using System.Linq;
using FenviDor.Components.DataSource;
using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal;
using FenviDor.Hmi.Project;
using OperateLogExport;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Compiler
{
    /// <summary>
    /// An operation log's date and time formats (018's OperateLogNormalInfo, as its tool makes it and its normal tab
    /// offers them) compiled into the list's time format (008's OperateLogBuildExtensions), with the codes the history
    /// data and alarm lists use: date 1 year first, 2 month first, 3 day first; time 16 h:m:s, 32 h:m, 48 with ms.
    /// </summary>
    [Collection("IDE host")]
    public class OperateLogTimeFormatTests
    {
        [Fact]
        public void ANewLogAndEachFormatItsTabOffersCompileIntoTheListCodes()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var info = OperateLogNormalInfo.CreateAsChild();

            Assert.Equal(3u | 16u, Build(info));
            Assert.Equal(new[] { 3u, 2u, 1u }, OperateLogDateFormatCollection.Fetch().Select(d => { info.DateFormat = d.Key; return Build(info) & 3u; }).ToArray());
            Assert.Equal(new[] { 16u, 32u, 48u }, OperateLogTimeFormatCollection.Fetch().Select(t => { info.TimeFormat = t.Key; return Build(info) & 48u; }).ToArray());
        }

        private static uint Build(OperateLogNormalInfo info)
        {
            var dto = new OperateLogNormalInfoDto();
            info.Save(dto);
            return OperateLogNormalModel.Load(dto).BuildTimeFmt()._flag;
        }
    }
}
