using System;
using System.Collections.ObjectModel;
using ContinuousLinq;
using FenviDor.Components.Text;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Services.TextLibrary;
using Xunit;

namespace FenviDor.Tests.Framework
{
    /// <summary>TextLibraryTextSource (018) follows the text library through its ContinuousLinq query (Where, SelectMany, ContinuousFirstOrDefault).</summary>
    public class TextLibraryQueryTests
    {
        [Fact]
        public void TheTextFollowsItemsAndLanguageTextsAddedAndRemoved()
        {
            var id = Guid.NewGuid();
            var languageTexts = new ObservableCollection<IObservableTextLibraryLanguageTextItem> { new ObservableTextLibraryLanguageTextItem(1, "Start") };
            var statuses = new ObservableCollection<IObservableTextLibraryStatusItem>
            {
                new ObservableTextLibraryStatusItem(0, new ObservableCollection<IObservableTextLibraryLanguageTextItem> { new ObservableTextLibraryLanguageTextItem(2, "Aus") }.AsReadOnly()),
                new ObservableTextLibraryStatusItem(1, languageTexts.AsReadOnly()),
            };
            var items = new ObservableCollection<IObservableTextLibraryItem>
            {
                new ObservableTextLibraryItem(Guid.NewGuid(), "other", new ObservableCollection<IObservableTextLibraryStatusItem>
                {
                    new ObservableTextLibraryStatusItem(1, new ObservableCollection<IObservableTextLibraryLanguageTextItem> { new ObservableTextLibraryLanguageTextItem(2, "Other") }.AsReadOnly()),
                }.AsReadOnly()),
            };

            var source = new TextLibraryTextSource(id, 1, 2, items.AsReadOnly());
            Assert.True(string.IsNullOrEmpty(source.Text));

            var item = new ObservableTextLibraryItem(id, "label", statuses.AsReadOnly());
            items.Add(item);
            Assert.Equal(string.Empty, source.Text);

            languageTexts.Add(new ObservableTextLibraryLanguageTextItem(2, "Anfang"));
            Assert.Equal("Anfang", source.Text);

            languageTexts.RemoveAt(1);
            Assert.Equal(string.Empty, source.Text);

            languageTexts.Add(new ObservableTextLibraryLanguageTextItem(2, "Beginn"));
            Assert.Equal("Beginn", source.Text);

            items.Remove(item);
            Assert.Equal(string.Empty, source.Text);
        }
    }
}
