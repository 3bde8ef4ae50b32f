using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.GraphicsDesign;
using FenviDor.Locating;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.SearchAndReplace
{
    /// <summary>
    /// The page of one kind of search (a provider's view) in the search-and-replace dialog: it finds the items
    /// of its criteria in the project and replaces them.
    /// </summary>
    public interface ISearchAndReplaceOperatable : INotifyPropertyChanged, IDisposable
    {
        bool CanSearching { get; }

        bool CanReplace { get; }

        /// <summary>
        /// Raised when the page's criteria changed so that the results found before no longer hold.
        /// </summary>
        event EventHandler<RequestRefreshResultsEventArgs> RequestRefreshResults;

        void SetSearchAndReplaceType(SearchAndReplaceType searchType);

        void SetSearchRange(SearchRange searchRange);

        /// <summary>
        /// Searches the project; each item found is handed to the callback.
        /// </summary>
        Task Find(IProgressMonitor monitor, Action<SearchResult> callback);

        bool CanReplaceItem(Location location);

        /// <summary>
        /// Replaces the item at the location; the new text of the item.
        /// </summary>
        string Replace(Location location);

        void ReplaceAll(IEnumerable<LocationParameter> items, Action<LocationParameter, string> replacedAction);

        /// <summary>
        /// Searches the addresses of one graphic for the batch replace.
        /// </summary>
        Task FindAddressTranslation(IProgressMonitor monitor, Action<SearchResult> callback, IGraphic graphic, IWritableAddress writableAddress);

        string ReplaceTranslation(Location location, AddressInfo address, string sourceTag);
    }

    /// <summary>
    /// A kind of search of the dialog: its name, and the page that searches it.
    /// </summary>
    public interface ISearchAndReplaceProvider
    {
        SearchType SearchType { get; }

        string GetSearchTypeName();

        ISearchAndReplaceOperatable CreateView();
    }

    /// <summary>
    /// Whether the dialog opens to search, to replace, or to replace in one window.
    /// </summary>
    public enum SearchAndReplaceType
    {
        Search,
        Replace,
        ReplaceWindow
    }
}
