/*
 * An observable status item built on ITextLibraryStatusItem that exposes its per-language texts as
 * a read-only ContinuousLinq collection.
 */
namespace FenviDor.Hmi.TextLibrary {
    using Torvoto.Annotations;
    using FenviDor.Validation;

using ContinuousLinq;

    [CheckTypePublic, CheckMemberPublic]
    public interface IObservableTextLibraryStatusItem : System.ComponentModel.INotifyPropertyChanged, ITextLibraryStatusItem {
        [NotNull]
        ReadOnlyContinuousCollection<IObservableTextLibraryLanguageTextItem> ObservableLanguageTexts { get; }
    }
}
