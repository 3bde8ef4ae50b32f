using System.Collections;
using System.Collections.Specialized;
using System.Windows.Data;

namespace Torvoto.Obdetor.Commons.Windows.Data
{
  /// <summary>
  /// A list view that listens to its source collection through the weak CollectionChangedEventManager
  /// rather than a plain event handler, so a view the UI has let go of is not kept alive by the
  /// collection (WeakObservableCollection hands these out through ICollectionViewFactory).
  /// </summary>
  public class WeakListCollectionView : ListCollectionView
  {
    public WeakListCollectionView(IList list) : base(list)
    {
      var notifier = list as INotifyCollectionChanged;
      if (notifier != null)
      {
        // The base constructor subscribed strongly; the same handler is moved to the weak manager.
        notifier.CollectionChanged -= OnCollectionChanged;
        CollectionChangedEventManager.AddHandler(notifier, OnCollectionChanged);
      }
    }
  }
}
