/*
 * An observable text library item that adds its status texts as a read-only ContinuousLinq
 * collection of observable status items, marked NotNull.
 */
namespace FenviDor.Hmi.TextLibrary {
    using Torvoto.Annotations;
    using FenviDor.Validation;
    using ContinuousLinq;

    [CheckTypePublic, CheckMemberPublic]
    public interface IObservableTextLibraryItem : System.ComponentModel.INotifyPropertyChanged,ITextLibraryItem {
        [NotNull]
        ReadOnlyContinuousCollection<IObservableTextLibraryStatusItem> ObservableStatusTexts { get; }
    }
}
