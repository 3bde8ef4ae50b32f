using System.Linq;
using FenviDor.Hmi.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>002's DataModelListBase: a model list keeps its bound data list in the same order.</summary>
    [Collection("IDE host")]
    public class DataModelListInsertTests
    {
        public DataModelListInsertTests()
        {
            // the models the list makes look up the event aggregator
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
        }

        private static LocalizedLanguageData Text(int id, string text)
        {
            return new LocalizedLanguageData { LanguageId = id, Text = text };
        }

        [Fact]
        public void AnItemInsertedBeforeOthersTakesTheSamePlaceInTheData()
        {
            var data = new LocalizedLanguageDataList { Text(1, "one"), Text(2, "two") };
            var list = IoC.Resolve<LocalizedLanguageInfoList>().Load(data);
            var zero = Text(0, "zero");

            list.Insert(0, IoC.Resolve<LocalizedLanguageInfo>().Load(zero));
            list.Insert(2, IoC.Resolve<LocalizedLanguageInfo>().Load(Text(9, "between")));

            Assert.Equal(new[] { "zero", "one", "between", "two" }, list.Select(i => i.Text));
            Assert.Equal(new[] { "zero", "one", "between", "two" }, data.Select(d => d.Text));
            // a later removal by index takes the matching data element
            list.RemoveAt(0);
            Assert.Equal(new[] { "one", "between", "two" }, data.Select(d => d.Text));
        }
    }
}
