namespace FenviDor.Hmi.TextLibrary {
    using FenviDor.Validation;

    /// <summary>
    /// A text of one language that reports changes of its text, so live queries over it follow them.
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IObservableTextLibraryLanguageTextItem : System.ComponentModel.INotifyPropertyChanged, ITextLibraryLanguageTextItem {
    }
}
