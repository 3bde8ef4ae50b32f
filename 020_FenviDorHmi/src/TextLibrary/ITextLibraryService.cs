/*
 * An editable text library service built on the read-only one. It offers observable items and
 * display items, adds and replaces items, and checks existence by name or Guid. It also provides a
 * selection dialog and a change event.
 */
namespace FenviDor.Hmi.TextLibrary
{
    using System.Collections.Generic;
    using Torvoto.Annotations;
    using FenviDor.Validation;
    using System;
using ContinuousLinq;

    [CheckTypePublic, CheckMemberPublic]
    public interface ITextLibraryService : IReadonlyTextLibraryService
    {
        [NotNull]
        ReadOnlyContinuousCollection<IObservableTextLibraryItem> ObservableItems {get;}

        [NotNull]
        ReadOnlyContinuousCollection<TextLibDisplayItem> GetDisplayItems();

        /// <summary>
        /// langMap is an optional int-to-int map and may be left null.
        /// </summary>
        void AddTextLibraryItem([NotNull] ITextLibraryItem textLibraryItem, IDictionary<int, int> langMap = null);

        bool ItemExists([NotNull] string textLibraryItemName);

        void ReplaceText(Guid targetItemId, ITextLibraryItem src, IDictionary<int, int> langMap = null);

        [CanBeNull]
        ITextLibraryItem SelectFromTextLibrary(Guid? id);

        event EventHandler ConfigurationsChanged;

        bool IsItemExists(Guid id);
    }
}
