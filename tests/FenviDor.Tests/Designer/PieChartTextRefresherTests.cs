using System;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// The pie chart's text refresher (044): a change of the text library refreshes the captions only when the
    /// channel captions are taken from the text library.
    /// </summary>
    [Collection("IDE host")]
    public class PieChartTextRefresherTests
    {
        [Fact]
        public void TextLibraryChangeRefreshesOnlyLibraryCaptions()
        {
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
            var textLibrary = new EventFake();
            var refreshable = new Refreshable();
            // Made without its data-portal defaults: those create fonts, which need WPF.
            var info = (PieChartGraphPropertyInfo)Activator.CreateInstance(typeof(PieChartGraphPropertyInfo), true);
            var refresher = new PieChartTextRefresher(new EventFake().As<ILanguageService>());
            refresher.Initialize(refreshable, info, new EventFake().As<ILanguageConfigurationService>(), textLibrary.As<ITextLibraryService>());

            info.ChannelTextUsingType = TextUsingType.TextLib;
            textLibrary.Raise("ConfigurationsChanged");
            Assert.Equal(1, refreshable.Texts);
            Assert.Equal(1, refreshable.Sizes);

            info.ChannelTextUsingType = TextUsingType.LocalizedLanguageList;
            textLibrary.Raise("ConfigurationsChanged");
            Assert.Equal(1, refreshable.Texts);

            refresher.Dispose();
            info.ChannelTextUsingType = TextUsingType.TextLib;
            textLibrary.Raise("ConfigurationsChanged");
            Assert.Equal(1, refreshable.Texts);
        }
    }
}
