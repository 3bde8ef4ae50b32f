using System;
using System.Collections.Generic;
using Torvoto.Annotations;

namespace FenviDor.Hmi.SearchAndReplace
{
  /// <summary>
  /// Defines a class for refreshing the search results.
  /// </summary>
  public class RequestRefreshResultsEventArgs : EventArgs
  {
    private readonly IEnumerable<SearchResult> _newResults;

    /// <summary>
    /// Gets the new results.
    /// </summary>
    /// <value>
    /// The new results.
    /// </value>
    [NotNull]
    public IEnumerable<SearchResult> NewResults
    {
      get { return _newResults; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RequestRefreshResultsEventArgs"/> class.
    /// </summary>
    /// <param name="newResults">The new results.</param>
    public RequestRefreshResultsEventArgs([NotNull] IEnumerable<SearchResult> newResults)
    {
      // Rejects null so NewResults can keep its NotNull promise; an empty sequence is accepted.
      if (newResults == null)
      {
        throw new ArgumentNullException("newResults");
      }

      // Stored as passed and read back unchanged by NewResults.
      _newResults = newResults;
    }
  }
}
