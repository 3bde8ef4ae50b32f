using System;
using ContinuousLinq;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Services.TextLibrary;

namespace FenviDor.HMI
{
    /// <summary>
    /// A text-library entry of the project's text library seen through ITextLibraryService: its
    /// statuses (by SN) and their language texts (by language SN) follow the project's collections.
    /// </summary>
    public class ObservableTextLibraryItemImpl : ObservableTextLibraryItem
    {
        public ObservableTextLibraryItemImpl(TextItemInfo textItemInfo)
            : this(textItemInfo.Id, textItemInfo.Name, textItemInfo.TextStatusInfos)
        {
        }

        public ObservableTextLibraryItemImpl(Guid id, string name, TextStatusInfoCollection textStatusInfos)
            : base(id, name, textStatusInfos.Select(s => (IObservableTextLibraryStatusItem)new ObservableTextLibraryStatusItem(
                                                         s.SN,
                                                         s.LanguageTextInfos.Select(l => (IObservableTextLibraryLanguageTextItem)new ObservableTextLibraryLanguageTextItem(l.LanguageSN, l.LanguageText)))))
        {
        }
    }
}
