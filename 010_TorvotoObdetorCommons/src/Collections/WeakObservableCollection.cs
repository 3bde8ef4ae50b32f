namespace Torvoto.Obdetor.Commons.Collections
{
#region using

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

using Torvoto.Obdetor.Commons.Windows.Data;

#region ReSharper

// ReSharper disable PartialTypeWithSinglePart
// ReSharper disable PartialMethodWithSinglePart
// ReSharper disable CheckNamespace
// ReSharper disable ArrangeTypeMemberModifiers
// ReSharper disable SwitchStatementMissingSomeCases
// ReSharper disable RedundantOverridenMember
// ReSharper disable RedundantOverridablePropertyDeclaration
// ReSharper disable RedundantNameQualifier
// ReSharper disable RedundantThisQualifier
// ReSharper disable CheckNamespace

#endregion

#endregion

public class WeakObservableCollection<T> : ObservableCollection<T>, ICollectionViewFactory
{
#region Constructors

/// <summary>
/// Only the List&lt;T&gt; constructor leaves the bulk helpers below able to reach the backing list.
/// </summary>
public WeakObservableCollection(List<T> list) : base(list)
{
}

public WeakObservableCollection(IEnumerable<T> collection) : base(collection)
{
}

public WeakObservableCollection()
{
}

#endregion

#region Public Methods

/// <summary>
/// WPF calls this through ICollectionViewFactory, so views of this collection are
/// WeakListCollectionView instances.
/// </summary>
public ICollectionView CreateView()
{
	return new WeakListCollectionView(this);
}

/// <summary>
/// CheckReentrancy throws while a CollectionChanged handler is still running. The backing list is
/// edited directly, so one Reset replaces a notification per item.
/// </summary>
public void RemoveRange(int index, int count)
{
	this.CheckReentrancy();
	(this.Items as List<T>).RemoveRange(index, count);
	this.OnReset();
}

public void InsertRange(int index, IEnumerable<T> collection)
{
	this.CheckReentrancy();
	(this.Items as List<T>).InsertRange(index, collection);
	this.OnReset();
}

#endregion

#region Private Methods

/// <summary>
/// Reset carries no items or indexes, so listeners must re-read the whole list.
/// </summary>
private void OnReset()
{
	this.OnPropertyChanged("Count");
	this.OnPropertyChanged("Item[]");
	this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
}

private void OnPropertyChanged(string propertyName)
{
	this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
}

#endregion
}

#region ReSharper disable

// ReSharper restore PartialTypeWithSinglePart
// ReSharper restore PartialMethodWithSinglePart
// ReSharper restore CheckNamespace
// ReSharper restore ArrangeTypeMemberModifiers
// ReSharper restore SwitchStatementMissingSomeCases
// ReSharper restore RedundantOverridenMember
// ReSharper restore RedundantOverridablePropertyDeclaration
// ReSharper restore RedundantNameQualifier
// ReSharper restore RedundantThisQualifier
// ReSharper restore CheckNamespace

#endregion
}
