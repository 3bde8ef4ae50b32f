/*
 * Builds a reference list pad for a tree view. For each reference type it shows the keys a
 * reference provider reports and the items that refer to each key. When a project loads, the type
 * names are read by reflection from the public static fields of HmiReferenceTypes, and one
 * ReferenceTable is built per type. Each ReferenceTable mirrors its provider's Keys into RawItems
 * of ReferenceKey. It also groups keys the shared KeyEqualityComparer treats as equal into
 * MergedReferenceKey entries, whose Items concatenate the keys' items. Changes travel upward
 * through weak event listeners, and a key whose object changes can move to another group or form a
 * new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Csla.Core;
using Csla.Xaml;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Obdetor.Commons.Windows.Controls;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Reference;
using FenviDor.Locating;
using FenviDor.Project;
using FenviDor.Reference;
using FenviDor.View;
using ICSharpCode.Core;
using HmiReferenceTypes = FenviDor.Hmi.Reference.ReferenceTypes;
using ChildChangedWeakEventManager = FenviDor.WeakEventManagers.ChildChangedEventManager;


namespace FenviDor.Pads.ReferenceList
{
  /// <summary>
  /// Receives project loaded, closing and closed notifications through the weak event managers it
  /// registers with in its constructor.
  /// </summary>
  public class ReferenceListViewModel : ScreenBase<object> , IWeakEventListener
  {
    protected override object CreateView ( )
    {
      return new ReferenceListView ( ) ;
    }

	IList<ReferenceTable> _references ;
	/// <summary>
	/// Becomes null after the project closes and is replaced by a new list on each refresh; the
	/// setter only notifies when a different list instance is assigned.
	/// </summary>
	public IList<ReferenceTable> References
	{
		get { return _references ; }
		set
		{
			if (Equals(value, _references)) return ;
			_references = value ;
			NotifyOfPropertyChange("References") ;
		}
	}

	ReferenceTable _selectedRef ;
	public ReferenceTable SelectedRef
	{
		get { return _selectedRef ; }
		set
		{
			if (Equals(value, _selectedRef)) return ;
			_selectedRef = value ;
			NotifyOfPropertyChange("SelectedRef") ;
		}
	}

	/// <summary>
	/// Created on first access and reused afterwards.
	/// </summary>
	DelegateCommand refreshCommand ;
	public ICommand RefreshCommand
	{
		get
		{
			return refreshCommand ??
				   ( refreshCommand = new DelegateCommand ( RefreshReferences ) ) ;
		}
	}

	/// <summary>
	/// Does nothing without an open project. The new tables are new instances, so the selection is
	/// carried over by its ReferenceType string. For example, if the "X" table was selected, the
	/// rebuilt "X" table is selected.
	/// </summary>
	void RefreshReferences()
	{
		if ( ! FsProjectService.IsProjectOpened )
		{
			return;
		}
		string lasttype = null ;
		if ( SelectedRef != null )
		{
			lasttype = SelectedRef.ReferenceType ;
		}

		References = GenerateTable ( ) ;

		if ( lasttype != null )
		{
			SelectedRef =
				References.FirstOrDefault ( x => x.ReferenceType == lasttype ) ;
		}
		// Reached when nothing was selected or the remembered type has no table; an empty
		// References leaves SelectedRef null.
		if ( SelectedRef == null )
		{
			SelectedRef =  References.FirstOrDefault ( ) ;
		}
	}

	/// <summary>
	/// Listeners are added before the open-project check so that a later load is still seen.
	/// UpdateReferenceTypes must run before RefreshReferences because GenerateTable reads
	/// ReferenceTypes.
	/// </summary>
	public ReferenceListViewModel ( )
	{
		ProjectLoadedWeakEventManager.AddListener ( this ) ;
		ProjectClosedWeakEventManager.AddListener ( this ) ;
		ProjectClosingWeakEventManager.AddListener ( this ) ;

		if ( FsProjectService.IsProjectOpened )
		{
			UpdateReferenceTypes ( ) ;
			RefreshReferences ( ) ;
		}
	}

	/// <summary>
	/// Makes one table per name in ReferenceTypes, in that order; it needs UpdateReferenceTypes to
	/// have run first.
	/// </summary>
	static IList<ReferenceTable> GenerateTable ( )
	{
		return ReferenceTypes.Select ( refType => new ReferenceTable ( refType ) ).ToList ( ) ;
	}

    /// <summary>
    /// The command parameter is the ReferenceItem to locate; its key, referencing object and
    /// property name go to LocationService.Locate.
    /// </summary>
    ICommand locateCommand;
	public ICommand LocateCommand
	{
		get
		{
			return
				locateCommand ??
				(
					locateCommand = new DelegateCommand < ReferenceItem > ( r => { Locate ( r.Key , r.ReferenceObject , r.PropertyName ) ; } )
				) ;
		}
	}

	static void Locate ( object key , object reference , string propertyName )
	{
		LocationService.Locate ( key , reference , propertyName, true ) ;
	}

	/// <summary>
	/// Dispatches on the manager type and returns false for any manager it did not register with;
	/// the casts assume these managers deliver FsProjectEventArgs.
	/// </summary>
	bool IWeakEventListener.ReceiveWeakEvent ( Type managerType , object sender , EventArgs e )
	{
		if ( managerType == typeof ( ProjectLoadedWeakEventManager ) )
		{
			OnProjectLoaded ( sender , (FsProjectEventArgs) e ) ;
			return true ;
		}
		if ( managerType == typeof ( ProjectClosedWeakEventManager ) )
		{
			OnProjectClosed ( sender , (FsProjectEventArgs) e ) ;
			return true ;
		}
		if ( managerType == typeof ( ProjectClosingWeakEventManager ) )
		{
			OnProjectClosing ( sender , (FsProjectEventArgs) e ) ;
			return true ;
		}
		return false ;
	}

	/// <summary>
	/// Iterates a snapshot because tables are removed from References inside the loop. Each table
	/// is disposed before removal so that it stops listening to its provider.
	/// </summary>
	void OnProjectClosing ( object sender , FsProjectEventArgs fsProjectEventArgs )
	{
		foreach ( var referenceTable in References.ToArray ( ) )
		{
			referenceTable.Dispose ( ) ;
			References.Remove ( referenceTable ) ;
		}
	}

	void OnProjectClosed ( object sender , FsProjectEventArgs fsProjectEventArgs )
	{
		References = null ;
	}

	void OnProjectLoaded ( object sender , FsProjectEventArgs fsProjectEventArgs )
	{
		UpdateReferenceTypes ( ) ;
		RefreshReferences ( ) ;
	}

	/// <summary>
	/// Each public static field value is cast to ReferenceType, so a field of any other type would
	/// make Cast throw. The result is static and shared by every instance, and table order follows
	/// the order GetFields returns.
	/// </summary>
	static void UpdateReferenceTypes ( )
	{
		ReferenceTypes = typeof ( HmiReferenceTypes )
			.GetFields ( BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField )
			.Select ( x => x.GetValue ( null ) )
			.Cast < ReferenceType > ( )
			.Select ( x => x.TypeName )
			.ToArray ( ) ;
	}

	protected static string[] ReferenceTypes { get ; set ; }

	/// <summary>
	/// Matches by type string; on false the current selection is left unchanged.
	/// </summary>
	public bool TrySelectReferenceType ( string refType )
	{
		var table = References.FirstOrDefault ( x => x.ReferenceType == refType ) ;
		if ( table == null )
		{
			return false ;
		}
		SelectedRef = table ;
		return true ;
	}

	/// <summary>
	/// Holds one or more ReferenceKey whose Key values the table's KeyEqualityComparer treats as
	/// equal. Items is the union of their items, and the group removes itself from its table when
	/// its last key leaves.
	/// </summary>
	public class MergedReferenceKey : IWeakEventListener , INotifyPropertyChanged
	{
		readonly ReferenceTable _rt ;

		/// <summary>
		/// With no keys the constructor returns early, leaving no items and no subscriptions.
		/// RefreshMergedItems drops any group whose Items is empty.
		/// </summary>
		public MergedReferenceKey ( IEnumerable < ReferenceKey > referenceKeys , ReferenceTable rt )
		{
			_rt = rt ;
			// The input is enumerated once into an array; an array passed in is used as is.
			var enumerable = referenceKeys as ReferenceKey[] ?? referenceKeys.ToArray ( ) ;
			if ( enumerable.Length == 0 )
			{
				return ;
			}
			_keys.AddRange ( enumerable ) ;
			var referenceKey = _keys.FirstOrDefault ( ) ;
			if ( referenceKey != null )
			{
				KeyDescription = referenceKey.KeyDescription ;
			}
			// The group is invalid if any of its keys is invalid.
			IsInvalid = referenceKeys.Any ( x => x.IsInvalid ) ;
			RefreshItems ( ) ;

			// Subscriptions are made only after Items has been filled from the keys.
			foreach ( var key in enumerable )
			{
				SubscribeEvents ( key ) ;
			}
		}

		/// <summary>
		/// AddingByParent re-registers the key's own provider listeners. The group then follows the
		/// key's property changes, its Items changes and, when the key object raises them, child or
		/// property changes. String.Empty asks PropertyChangedEventManager for every property, so
		/// any change can trigger regrouping.
		/// </summary>
		void SubscribeEvents ( ReferenceKey referenceKey )
		{
			referenceKey.AddingByParent ( ) ;
			referenceKey.PropertyChanged += OnReferenceKeyPropertyChanged ;
			CollectionChangedEventManager.AddListener ( referenceKey.Items , this ) ;
			var csla = referenceKey.Key as INotifyChildChanged ;
			if ( csla != null )
			{
				ChildChangedWeakEventManager.AddListener ( csla , this ) ;
			}
			var tocsla = referenceKey.Key as INotifyPropertyChanged ;

			if ( tocsla != null )
			{
				PropertyChangedEventManager.AddListener ( tocsla , this , string.Empty ) ;
			}
		}

		/// <summary>
		/// Undoes each registration made by SubscribeEvents; RemovingByParent also stops the key's
		/// own provider listeners.
		/// </summary>
		void UnsubscribeEvents ( ReferenceKey referenceKey )
		{
			referenceKey.RemovingByParent ( ) ;
			referenceKey.PropertyChanged -= OnReferenceKeyPropertyChanged ;
			CollectionChangedEventManager.RemoveListener ( referenceKey.Items , this ) ;
			var csla = referenceKey.Key as INotifyChildChanged ;
			if ( csla != null )
			{
				ChildChangedWeakEventManager.RemoveListener ( csla , this ) ;
			}
			var notifyPropertyChanged = referenceKey.Key as INotifyPropertyChanged ;

			if ( notifyPropertyChanged != null )
			{
				PropertyChangedEventManager.RemoveListener ( notifyPropertyChanged , this , string.Empty ) ;
			}
		}

		/// <summary>
		/// KeyDescription follows whichever key last reported a change. IsInvalid turns true as
		/// soon as one key is invalid and turns false only when all keys are valid. For example,
		/// with A and B invalid, A becoming valid leaves the group invalid.
		/// </summary>
		void OnReferenceKeyPropertyChanged ( object sender , PropertyChangedEventArgs e )
		{
			if ( e.PropertyName == "KeyDescription" )
			{
				KeyDescription = ( (ReferenceKey) sender ).KeyDescription ;
				return ;
			}
			if ( e.PropertyName == "IsInvalid" )
			{
				if ( ( (ReferenceKey) sender ).IsInvalid )
				{
					IsInvalid = true ;
				}
				else
				{
					if ( _keys.All ( x => !x.IsInvalid ) )
					{
						IsInvalid = false ;
					}
				}
			}
		}

		bool _isInvalid ;
		public bool IsInvalid
		{
			get { return _isInvalid ; }
			set
			{
				if (Equals(value, _isInvalid)) return ;
				_isInvalid = value ;
				OnPropertyChanged ( "IsInvalid" ) ;
			}
		}
		ObservableCollection<ReferenceItem> _items = new ObservableCollection<ReferenceItem> ( ) ;
		public ObservableCollection < ReferenceItem > Items
		{
			get { return _items ; }
			set { _items = value ; }
		}

		/// <summary>
		/// The first key is the one TryMerge compares new keys against.
		/// </summary>
		readonly List<ReferenceKey> _keys = new List<ReferenceKey> ( ) ;

		string _keyDescription ;
		public string KeyDescription
		{
			get
			{
				return _keyDescription ;
			}
			set
			{
				if ( value == _keyDescription ) return ;
				_keyDescription = value ;
				OnPropertyChanged ( "KeyDescription" ) ;
			}
		}

		#region Implementation of IWeakEventListener

		/// <summary>
		/// Collection changes come from the keys' Items; child and property changes come from the
		/// Key objects themselves.
		/// </summary>
		bool IWeakEventListener.ReceiveWeakEvent ( Type managerType , object sender , EventArgs e )
		{
			if ( managerType == typeof ( CollectionChangedEventManager ) )
			{
				OnChildItemsCollectionChanged ( sender , (NotifyCollectionChangedEventArgs) e ) ;
				return true ;
			}
			if ( managerType == typeof ( ChildChangedWeakEventManager ) )
			{
				OnKeyChildChanged ( sender , (ChildChangedEventArgs) e ) ;
				return true ;
			}
			if ( managerType == typeof ( PropertyChangedEventManager ) )
			{
				OnKeyPropertyChanged ( sender , (PropertyChangedEventArgs) e ) ;
				return true ;
			}
			return false ;
		}

		/// <summary>
		/// Finds the member whose Key object is the sender. If another group in the table now
		/// accepts it, TryMergeKey adds it there and it is removed here. Otherwise, if some other
		/// member no longer compares equal, it is split off into a new single-key group. A sole
		/// key, or one still equal to all members, stays.
		/// </summary>
		void OnKeyPropertyChanged ( object sender , PropertyChangedEventArgs propertyChangedEventArgs )
		{
			var difkey = _keys.FirstOrDefault ( x => x.Key == sender ) ;
			if ( difkey == null )
			{
				return ;
			}
			if ( _rt.TryMergeKey ( this , difkey ) )
			{
				RemoveKey ( difkey ) ;
			}
			else if ( _keys.Any ( x => x != difkey && !ReferenceTable.KeyEqualityComparer.Equals ( x.Key , difkey.Key ) ) )
			{
				RemoveKey ( difkey ) ;
				_rt.AddKey ( difkey ) ;
			}
		}
		/// <summary>
		/// Applies the same regrouping as OnKeyPropertyChanged when a CSLA child of the key object
		/// changes.
		/// </summary>
		void OnKeyChildChanged ( object sender , ChildChangedEventArgs args )
		{
			var difkey = _keys.FirstOrDefault ( x => x.Key == sender ) ;
			if ( difkey == null )
			{
				return ;
			}
			if ( _rt.TryMergeKey ( this , difkey ) )
			{
				RemoveKey ( difkey ) ;
			}
			else if ( _keys.Any ( x => x != difkey && !ReferenceTable.KeyEqualityComparer.Equals ( x.Key , difkey.Key ) ) )
			{
				RemoveKey ( difkey ) ;
				_rt.AddKey ( difkey ) ;
			}
		}
		/// <summary>
		/// Works over a snapshot because RemoveKey shrinks _keys. Each key's items are collected
		/// before RemoveKey takes them out of Items, so they can still be disposed. Removing the
		/// last key also removes this group from its table.
		/// </summary>
		public void ClearKeys ( )
		{
			foreach ( var key in _keys.ToArray ( ) )
			{
				var keyItems = Items.Where ( x => x.Key == key.Key ).ToArray ( ) ;
				RemoveKey ( key ) ;
				foreach ( var referenceItem in keyItems )
				{
					referenceItem.Dispose ( ) ;
				}
			}
		}

		/// <summary>
		/// Keys that are not members are ignored, which lets ReferenceTable.RemoveKey call every
		/// group. Items are matched to the key by their Key object. When the last key leaves, the
		/// group removes itself from the table.
		/// </summary>
		internal void RemoveKey ( ReferenceKey key )
		{
			if ( _keys.Remove ( key ) )
			{
				UnsubscribeEvents ( key ) ;
				foreach ( var referenceItem in Items.Where ( x => x.Key == key.Key ).ToArray ( ) )
				{
					Items.Remove ( referenceItem ) ;
				}
				if ( _keys.Count <= 0 )
				{
					_rt.RemoveMergedKey ( this ) ;
				}
			}
		}
		/// <summary>
		/// Additions are appended at the end whatever their index in the key's list, removals go by
		/// instance, and any other action rebuilds Items from every key.
		/// </summary>
		void OnChildItemsCollectionChanged ( object sender , NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs )
		{
			switch ( notifyCollectionChangedEventArgs.Action )
			{
				case NotifyCollectionChangedAction.Add :
					foreach ( ReferenceItem newItem in notifyCollectionChangedEventArgs.NewItems )
					{
						AddItem ( newItem ) ;
					}
					break ;
				case NotifyCollectionChangedAction.Remove :
					foreach ( ReferenceItem item in notifyCollectionChangedEventArgs.OldItems )
					{
						RemoveItem ( item ) ;
					}
					break ;
				default :
					RefreshItems ( ) ;
					break ;
			}
		}

		void RemoveItem ( ReferenceItem oldItem )
		{
			Items.Remove ( oldItem ) ;
		}

		void AddItem ( ReferenceItem newitem )
		{
			Items.Add ( newitem ) ;
		}

		void RefreshItems ( )
		{
			Items.Clear ( ) ;
			Items.AddRange ( _keys.SelectMany ( x => x.Items ) ) ;
		}

		#endregion
		#region Implementation of INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged ;

		[ NotifyPropertyChangedInvocator ]
		protected virtual void OnPropertyChanged ( string propertyName )
		{
			PropertyChangedEventHandler handler = PropertyChanged ;
			if ( handler != null ) handler ( this , new PropertyChangedEventArgs ( propertyName ) ) ;
		}

		#endregion

		/// <summary>
		/// An empty group removes itself from the table and declines. Otherwise the new key is
		/// compared only with the first member. For example, a key equal to the first member's Key
		/// is added and true is returned.
		/// </summary>
		public bool TryMerge ( ReferenceKey difkey )
		{
			if ( _keys.Count <= 0 )
			{
				_rt.RemoveMergedKey ( this ) ;
				return false ;
			}
			if ( ReferenceTable.KeyEqualityComparer.Equals ( difkey.Key , _keys.First ( ).Key ) )
			{
				AddKey ( difkey ) ;
				return true ;
			}
			return false ;
		}

		/// <summary>
		/// Appends the key's items at the end; KeyDescription and IsInvalid are not recomputed
		/// here.
		/// </summary>
		void AddKey ( ReferenceKey key )
		{
			_keys.Add ( key ) ;
			SubscribeEvents ( key ) ;
			Items.AddRange ( key.Items ) ;
		}

		bool _isExpanded ;

		public bool IsExpanded
		{
			get { return _isExpanded ; }
			set
			{
				if (Equals(value, _isExpanded)) return ;
				_isExpanded = value ;
				OnPropertyChanged ( "IsExpanded" ) ;
			}
		}

		bool _isSelected ;

		public bool IsSelected
		{
			get { return _isSelected ; }
			set
			{
				if (Equals(value, _isSelected)) return ;
				_isSelected = value ;
				OnPropertyChanged ( "IsSelected" ) ;
			}
		}

		/// <summary>
		/// The table calls this on every group, so only the group holding a matching key ends
		/// selected and expanded; all others are deselected and collapsed.
		/// </summary>
		internal void SelectAndExpandIfMatches ( object key )
		{
			var rk = _keys.FirstOrDefault ( x => ReferenceTable.KeyEqualityComparer.Equals ( x.Key , key ) ) ;
			IsSelected = rk != null ;
			IsExpanded = IsSelected ;
		}
	}

	/// <summary>
	/// One table per reference type. The provider is resolved from IoC by the type name plus
	/// "Reference"; for example, "Foo" resolves "FooReference".
	/// </summary>
	public class ReferenceTable : IWeakEventListener , ITreeListNodeModel , INotifyPropertyChanged , IDisposable
	{
		IReferenceReadable _refProvider ;

		/// <summary>
		/// The title is the provider's resource key wrapped as "${res:key}" and expanded by
		/// StringParser. The provider's Keys must implement INotifyCollectionChanged, or the cast
		/// throws.
		/// </summary>
		public ReferenceTable ( string refType )
		{
			ReferenceType = refType ;
			_refProvider = IoC.Resolve < IReferenceReadable > ( refType + "Reference" ) ;
			ReferenceTypeTitle = StringParser.Parse ( string.Format ( "${{res:{0}}}" , ResourceKeyAttribute.GetResourceKeyFromObject ( _refProvider ) ) ) ;

			CollectionChangedEventManager.AddListener ( (INotifyCollectionChanged) _refProvider.Keys , this ) ;
			RefreshRawItems ( ) ;
			RefreshMergedItems ( ) ;
		}

		/// <summary>
		/// True only for the TextLabel reference type.
		/// </summary>
		public bool DebugOnly
		{
			get
			{
				return ReferenceType == HmiReferenceTypes.TextLabel.TypeName ;
			}
		}

		public string ReferenceType
		{
			get;
			set;
		}

		public string ReferenceTypeTitle
		{
			get;
			set;
		}

		ObservableCollection<ReferenceKey> _rawItems = new ObservableCollection<ReferenceKey> ( ) ;
		public ObservableCollection < ReferenceKey > RawItems
		{
			get { return _rawItems ; }
			set { _rawItems = value ; }
		}

		public ObservableCollection<MergedReferenceKey> _items = new ObservableCollection<MergedReferenceKey> ( ) ;

		public ObservableCollection < MergedReferenceKey > Items
		{
			get
			{
				return _items ;
			}
		}

		/// <summary>
		/// Groups RawItems by Key using KeyEqualityComparer and builds one MergedReferenceKey per
		/// group, leaving out groups with no items. The lock is reentrant, so nested calls from
		/// OnCollectionChanged do not block.
		/// </summary>
		void RefreshMergedItems ( )
		{
			lock ( this )
			{
				Items.Clear ( ) ;
				Items.AddRange (
					from x1 in RawItems.GroupBy ( x => x.Key , KeyEqualityComparer )
					select new MergedReferenceKey ( x1 , this )
					into mki
					where 
					mki.Items.Count > 0
					select mki ) ;
			}
		}

		/// <summary>
		/// Decides which keys share a MergedReferenceKey; it is static and used by every table and
		/// group.
		/// </summary>
		public static readonly ReferenceTypeValueEqualityComparer KeyEqualityComparer = new ReferenceTypeValueEqualityComparer( ) ;
		#region Implementation of IWeakEventListener

		public bool ReceiveWeakEvent ( Type managerType , object sender , EventArgs e )
		{
			if ( managerType == typeof ( CollectionChangedEventManager ) )
			{
				OnCollectionChanged ( sender , (NotifyCollectionChangedEventArgs) e ) ;
				return true ;
			}
			return false ;
		}

		/// <summary>
		/// Added keys are inserted in reverse at NewStartingIndex so they keep their order: adding
		/// [a,b] at 2 inserts b at 2, then a at 2. Removals take the element at OldStartingIndex
		/// once per removed item, because each removal shifts the rest down. For example, removing
		/// two at index 1 of [k0,k1,k2,k3] drops k1, then k2.
		/// </summary>
		void OnCollectionChanged ( object sender , NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs )
		{
			switch ( notifyCollectionChangedEventArgs.Action )
			{
				case NotifyCollectionChangedAction.Add :
					lock ( this )
					{
						foreach ( var o in notifyCollectionChangedEventArgs.NewItems.Cast < object > ( ).Reverse ( ) )
						{
							var item = new ReferenceKey ( o , _refProvider ) ;
							RawItems.Insert ( notifyCollectionChangedEventArgs.NewStartingIndex , item ) ;
							MergeOrAddKey ( item ) ;
						}
					}
					break ;
				case NotifyCollectionChangedAction.Remove :
					lock ( this )
					{
						for ( int i = 0 ; i < notifyCollectionChangedEventArgs.OldItems.Count ; i++ )
						{
							var toberemoved = RawItems.ElementAtOrDefault ( notifyCollectionChangedEventArgs.OldStartingIndex ) ;
							if ( toberemoved != null )
							{
								RawItems.Remove ( toberemoved ) ;
								RemoveKey ( toberemoved ) ;
							}
						}
					}
					break ;
				default :
					lock ( this )
					{
						RefreshRawItems ( ) ;
						RefreshMergedItems ( ) ;
					}
					break ;
			}

		}

		/// <summary>
		/// Offers the key to every group; groups that do not hold it ignore the call.
		/// </summary>
		void RemoveKey ( ReferenceKey toberemoved )
		{
			lock ( this )
			{
				for ( int i = 0 ; i < Items.Count ; i++ )
				{
					Items[ i ].RemoveKey ( toberemoved ) ;
				}
			}
		}

		void RefreshRawItems ( )
		{
			lock ( this )
			{
				RawItems.Clear ( ) ;
				// RawItems is filled in the provider's Keys order. Index-based Add and
				// Remove events are applied to RawItems by position, so both must agree on that
				// order.
				foreach ( var o in _refProvider.Keys.Cast < object > ( ) )
				{
					RawItems.Add ( new ReferenceKey ( o , _refProvider ) ) ;
				}
			}
		}

		#endregion

		#region Implementation of ITreeListNodeModel

		/// <summary>
		/// Returns the ungrouped RawItems for any parent.
		/// </summary>
		public IEnumerable GetChildren ( object parent )
		{
			return RawItems ;
		}

		public bool HasChildren ( object parent )
		{
			return RawItems.Count > 0 ;
		}

		#endregion

		public event PropertyChangedEventHandler PropertyChanged ;

		[ NotifyPropertyChangedInvocator ]
		protected virtual void OnPropertyChanged ( string propertyName )
		{
			PropertyChangedEventHandler handler = PropertyChanged ;
			if ( handler != null ) handler ( this , new PropertyChangedEventArgs ( propertyName ) ) ;
		}

		/// <summary>
		/// Any stops at the first group that accepts the key; if none accepts, the key gets its own
		/// single-key group.
		/// </summary>
		public void MergeOrAddKey ( ReferenceKey difkey )
		{
			if ( Items.Any ( x => x.TryMerge ( difkey ) ) )
			{
				return ;
			}
			AddKey ( difkey ) ;
		}

		/// <summary>
		/// The calling group is skipped so that a key leaving it is not merged straight back in.
		/// </summary>
		public bool TryMergeKey ( MergedReferenceKey mergedReferenceKey , ReferenceKey difkey )
		{
			if ( Items.Any ( x => x != mergedReferenceKey && x.TryMerge ( difkey ) ) )
			{
				return true ;
			}
			return false ;
		}

		public void RemoveMergedKey ( MergedReferenceKey difkey )
		{
			Items.Remove ( difkey ) ;
		}

		public void AddKey ( ReferenceKey difkey )
		{ 
			Items.Add ( new MergedReferenceKey ( new[] { difkey } , this ) ) ;
		}

		public void SelectAndExpandKey ( object key )
		{
			foreach ( var referenceKey in Items )
			{
				referenceKey.SelectAndExpandIfMatches ( key ) ;
			}
		}

		/// <summary>
		/// Stops listening to the provider first. ClearKeys runs over a snapshot because a group
		/// removes itself from Items once its last key is gone.
		/// </summary>
		public void Dispose ( )
		{
			CollectionChangedEventManager.RemoveListener ( (INotifyCollectionChanged) _refProvider.Keys , this ) ;
			var toremove = Items.ToArray ( ) ;
			foreach ( var referenceKey in toremove )
			{
				referenceKey.ClearKeys ( ) ;
			}
			Items.Clear ( ) ;
			RawItems.Clear ( ) ;
			_refProvider = null ;
		}
	}
	/// <summary>
	/// A leaf node for one object that refers to a key through one property.
	/// </summary>
	public class ReferenceItem : ITreeListNodeModel , IDisposable
	{
		public object ReferenceObject
		{
			get;
			set;
		}

		public string PropertyName
		{
			get;
			set;
		}

		public object Key
		{
			get;
			set;
		}

		ICommand locateCommand ;
	
		/// <summary>
		/// Uses the command parameter, not this instance, as the item to locate.
		/// </summary>
		public ICommand LocateCommand
		{
			get
			{
				return 
					locateCommand ??
					(
						locateCommand =
						new DelegateCommand < ReferenceItem > (
							r =>
								{
									Locate ( r.Key , r.ReferenceObject , r.PropertyName ) ;
								} )
					) ;
			}
		}

		/// <summary>
		/// Computed once from ReferenceObject and cached; later changes to ReferenceObject do not
		/// update it.
		/// </summary>
		public ILocationDescriptor LocationSource
		{
			get
			{
				return locationSource ??
					(
						locationSource = LocationService.GetCombinedLocationDescriptor ( ReferenceObject ) 
					) ;
			}
		}

		#region Implementation of ITreeListNodeModel

		public IEnumerable GetChildren ( object parent )
		{
			return Enumerable.Empty<object> ( ) ;
		}

		public bool HasChildren ( object parent )
		{
			return false ;
		}

		#endregion
		ILocationDescriptor locationSource ;
		#region Implementation of IDisposable

		public void Dispose ( )
		{
			ReferenceObject = null ;
			locationSource = null ;
			Key = null ;
			locateCommand = null ;
		}

		#endregion
	}

	/// <summary>
	/// Wraps one provider key; Items mirrors the provider's references to that key and is kept in
	/// step by index.
	/// </summary>
	public class ReferenceKey : IWeakEventListener , ITreeListNodeModel , INotifyPropertyChanged
	{
		readonly IReferenceReadable _refProvider ;
		public ILocationDescriptor KeyDescriptionSource
		{
			get;
			set;
		}

		ObservableCollection<ReferenceItem> _items = new ObservableCollection<ReferenceItem> ( ) ;
		public ObservableCollection < ReferenceItem > Items
		{
			get { return _items ; }
			set { _items = value ; }
		}

		/// <summary>
		/// The provider and KeyDescriptionSource must be set before SubscribeEvents, which uses
		/// both.
		/// </summary>
		public ReferenceKey ( object key , IReferenceReadable refProvider )
		{
			Key = key ;
			_refProvider = refProvider ;
			KeyDescriptionSource = GetKeyDescriptionSource(key);
			KeyDescription = GetKeyDescription ( key ) ;
			SubscribeEvents ( key ) ;
			RefreshItems ( ) ;
		}

		ILocationDescriptor GetKeyDescriptionSource ( object key )
		{
			return ReferenceKeyDisplayNameConverter.GetLocationDescriptor ( _refProvider.ReferenceType , key ) ;
		}

		/// <summary>
		/// Removal calls GetReferences again, so unsubscribing works only if it returns the same
		/// collection for the same key. The descriptor is watched only for its location property.
		/// </summary>
		void SubscribeEvents ( object key )
		{
			CollectionChangedEventManager.AddListener ( _refProvider.GetReferences ( key ) , this ) ;
			if ( KeyDescriptionSource != null )
			{
				PropertyChangedEventManager.AddListener ( KeyDescriptionSource , this , LocationService.LocationPropertyName ) ;
			}
		}

		internal void UnsubscribeEvents ( object key )
		{
			CollectionChangedEventManager.RemoveListener ( _refProvider.GetReferences ( key ) , this ) ;
			if ( KeyDescriptionSource != null )
			{
				PropertyChangedEventManager.RemoveListener ( KeyDescriptionSource , this , LocationService.LocationPropertyName ) ;
			}
		}

		/// <summary>
		/// A key that is itself a descriptor shows its Location and leaves IsInvalid unchanged.
		/// Otherwise a display name marks the key valid, and no display name marks it invalid and
		/// falls back to ToString.
		/// </summary>
		string GetKeyDescription ( object key )
		{
			var toMove = key as ILocationDescriptor ;
			if ( toMove != null )
			{
				return toMove.Location ;
			}
			var keyDesc = ReferenceKeyDisplayNameConverter.GetDisplayName( _refProvider.ReferenceType , key );
			if(keyDesc != null )
			{
				IsInvalid = false ;
				return keyDesc ;
			}
			IsInvalid = true ;
			return key.ToString();
		}

		bool _isInvalid ;
		public bool IsInvalid
		{
			get { return _isInvalid ; }
			set
			{
				if (Equals(value, _isInvalid)) return ;
				_isInvalid = value ;
				OnPropertyChanged ( "IsInvalid" ) ;
			}
		}
		public object Key
		{
			get;
			set;
		}
		string _keyDescription ;
		
		public string KeyDescription
		{
			get
			{
				return _keyDescription ;
			}
			set
			{
				if ( value == _keyDescription ) return ;
				_keyDescription = value ;
				OnPropertyChanged ( "KeyDescription" ) ;
			}
		}
		#region Implementation of IWeakEventListener

		/// <summary>
		/// Any location change from the descriptor recomputes KeyDescription from Key.
		/// </summary>
		bool IWeakEventListener.ReceiveWeakEvent ( Type managerType , object sender , EventArgs e )
		{
			if ( managerType == typeof ( CollectionChangedEventManager ) )
			{
				OnCollectionChanged ( sender , (NotifyCollectionChangedEventArgs) e ) ;
				return true ;
			}
			if ( managerType == typeof ( PropertyChangedEventManager ) )
			{
				KeyDescription = GetKeyDescription ( Key ) ;
				return true ;
			}
			return false ;
		}

		/// <summary>
		/// Additions are inserted in reverse at the same index to keep their order. Removals call
		/// RemoveAt at OldStartingIndex once per removed item and skip the call when that index is
		/// out of range.
		/// </summary>
		void OnCollectionChanged ( object sender , NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs )
		{
			switch ( notifyCollectionChangedEventArgs.Action )
			{
				case NotifyCollectionChangedAction.Add :
					foreach ( var o in notifyCollectionChangedEventArgs.NewItems.Cast < ReferenceInfo > ( ).Reverse ( ) )
					{
						Items.Insert ( notifyCollectionChangedEventArgs.NewStartingIndex , ConstructItem ( o ) ) ;
					}
					break ;
				case NotifyCollectionChangedAction.Remove :
					for ( int i = 0 ; i < notifyCollectionChangedEventArgs.OldItems.Count ; i++ )
					{
						int oldStartingIndex = notifyCollectionChangedEventArgs.OldStartingIndex ;
						if ( oldStartingIndex < Items.Count && oldStartingIndex >= 0 )
						{
							Items.RemoveAt ( notifyCollectionChangedEventArgs.OldStartingIndex ) ;
						}
					}
					break ;
				default :
					RefreshItems ( ) ;
					break ;
			}
		}

		void RefreshItems ( )
		{
			Items.Clear ( ) ;
			foreach ( var eventData in _refProvider.GetReferences ( Key ) )
			{
				Items.Add ( ConstructItem ( eventData ) ) ;
			}
		}

		/// <summary>
		/// Each item carries this key's Key object, which MergedReferenceKey uses to find the items
		/// belonging to a key.
		/// </summary>
		ReferenceItem ConstructItem ( ReferenceInfo newItem )
		{
			return new ReferenceItem
				{
					Key = Key , PropertyName = newItem.PropertyName , ReferenceObject = newItem.Reference 
				} ;
		}

		#endregion
		#region Implementation of ITreeListNodeModel

		public IEnumerable GetChildren ( object parent )
		{
			return Items ;
		}

		public bool HasChildren ( object parent )
		{
			return Items.Count > 0 ;
		}

		#endregion
		#region Implementation of INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged ;

		[ NotifyPropertyChangedInvocator ]
		protected virtual void OnPropertyChanged ( string propertyName )
		{
			PropertyChangedEventHandler handler = PropertyChanged ;
			if ( handler != null ) handler ( this , new PropertyChangedEventArgs ( propertyName ) ) ;
		}

		#endregion

		/// <summary>
		/// Unsubscribing first keeps exactly one registration per source, so events are not
		/// delivered twice when the key joins a group.
		/// </summary>
		internal void AddingByParent ( )
		{
			UnsubscribeEvents ( Key ) ;
			SubscribeEvents ( Key ) ;
		}

		internal void RemovingByParent ( )
		{
			UnsubscribeEvents ( Key ) ;
		}
	}
}
}
