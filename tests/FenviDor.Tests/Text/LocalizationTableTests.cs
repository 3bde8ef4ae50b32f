using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Configurations.Language;
using LocalizationTables;
using MirrorText;
using Torvoto.Collection;
using Xunit;

namespace FenviDor.Tests.Text
{
    /// <summary>
    /// A text-table entry of 008 LocalizationTableBuilder: one text per configured language, in the languages' order.
    /// </summary>
    public class LocalizationTableTests
    {
        [Fact]
        public void ALanguageWithoutATextKeepsTheNextTextUnderItsOwnLanguage()
        {
            var items = new[] { 1, 2, 3 }.Select(id => Fake.Of<IReadonlyLanguageConfigItem>((name, args) => name == "get_Id" ? (object)id : null)).ToArray();
            var languages = new KeyBasedCollection<int, IReadonlyLanguageConfigItem>(items, l => l.Id, (k, n) => { }, k => "not found");
            var languageService = Fake.Of<IReadonlyLanguageConfigService>((name, args) => name == "get_Languages" ? languages : null);

            var item = new Dictionary<int, string> { { 1, "Start" }, { 3, "Stop" } }.ToTextLibItem(new MirrorCharMap(), languageService);

            Assert.Equal(new[] { "Start", "", "Stop" }, item._lang.References.Select(text => text._str));
        }
    }
}
