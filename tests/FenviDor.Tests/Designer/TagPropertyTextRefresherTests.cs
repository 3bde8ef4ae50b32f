using System;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// The tag text refreshers of the move and switch view models (044): a change of the text library refreshes the
    /// tag text only while the tag takes its text from the text library.
    /// </summary>
    public class TagPropertyTextRefresherTests
    {
        [Fact]
        public void TextLibraryChangeRefreshesOnlyLibraryTagText()
        {
            var tag = new EventFake();
            var textLibrary = new EventFake();
            var moveText = new Refreshable();
            var switchText = new Refreshable();
            var move = new TagPropertyRefreshers.TagPropertyTextRefresher(new EventFake().As<ILanguageService>(), null);
            move.InitializeWithTagProperty(moveText, tag.As<ITagPropertyModel>(), new EventFake().As<ILanguageConfigurationService>(), textLibrary.As<ITextLibraryService>());
            var swtch = new SwitchTagTextRefreshers.SwitchTagTextRefresher(new EventFake().As<ILanguageService>(), null);
            swtch.Initialize2(switchText, tag.As<ITagPropertyModel>(), new EventFake().As<ILanguageConfigurationService>(), textLibrary.As<ITextLibraryService>());

            tag.Values["TagTextSourceUsingType"] = TagTextSourceUsingType.TextLib;
            textLibrary.Raise("ConfigurationsChanged");
            Assert.Equal(1, moveText.Texts);
            Assert.Equal(1, moveText.Sizes);
            Assert.Equal(1, switchText.Texts);

            tag.Values["TagTextSourceUsingType"] = TagTextSourceUsingType.Tag;
            textLibrary.Raise("ConfigurationsChanged");
            Assert.Equal(1, moveText.Texts);
            Assert.Equal(1, switchText.Texts);

            move.Dispose();
            tag.Values["TagTextSourceUsingType"] = TagTextSourceUsingType.TextLib;
            textLibrary.Raise("ConfigurationsChanged");
            Assert.Equal(1, moveText.Texts);
            Assert.Equal(2, switchText.Texts);
        }
    }
}
