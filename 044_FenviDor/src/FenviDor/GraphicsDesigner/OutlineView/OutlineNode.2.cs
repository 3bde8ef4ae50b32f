/*
 * Builds a tree of outline nodes that mirrors a WPF designer's design items, and gives each node a
 * name, an icon, and selection, lock and visibility state for binding. Nodes come from Create,
 * which keeps one node per design item through a factory stored as a designer service. Each node
 * listens to its item's property changes and to both the selection service and the group selection
 * service. A content change rebuilds the children later through InvokeAsync, while lock and hide
 * changes re-read the attached properties. The lock and visibility setters write to the design
 * item inside committed change groups, and flags stop the node from reacting to its own writes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.Services;
using GhostRectangles;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;

namespace FenviDor.GraphicsDesigner.OutlineView
{
	public class OutlineNode : INotifyPropertyChanged
	{
		private readonly NameProvider nameProvider;
		private readonly IconProvider iconProvider;
		private readonly ObservableCollection<OutlineNode> children = new ObservableCollection<OutlineNode>();
		/// <summary>
		/// These flags are true only while this node writes the hide or lock property itself, so
		/// OnDesignItemChanged ignores the notification caused by that write.
		/// </summary>
		private bool changingVisibility;
		private bool changingLock;
		private bool expand;
		private bool selected;
		private bool locked;
		private bool visible = true;
		/// <summary>
		/// True from the first content change until the deferred Prepare runs. Further content
		/// changes in that window are dropped, since the single queued rebuild reads the content as
		/// it stands when it runs.
		/// </summary>
		private bool rebuildPending;

		/// <summary>
		/// Private so that callers go through Create, which reuses one node per item. Prepare runs
		/// first and builds child nodes recursively through Create, so a whole subtree exists
		/// before this node subscribes to any event.
		/// </summary>
		private OutlineNode([NotNull] DesignItem designItem)
		{
			if (designItem == null)
			{
				throw new ArgumentNullException("designItem");
			}

			this.DesignItem = designItem;
			// Compared by reference against the context's root item. LockAll and HideAll make the
			// same check so they never lock or hide the root.
			this.IsRoot = ReferenceEquals(this.DesignItem, this.DesignItem.Context.RootItem);

			this.Prepare();
			this.LockExplicitly();
			this.visible = !DesignItemExtension.IsHidden(this.DesignItem);

			this.DesignItem.PropertyChanged += this.OnDesignItemChanged;

			this.nameProvider = new NameProvider(designItem);
			this.nameProvider.PropertyChanged += this.OnNameProvider;
			this.iconProvider = new IconProvider(designItem);
			this.iconProvider.PropertyChanged += this.OnIconProvider;

			this.SelectionService.SelectionChanged += SelectedComponentsChanged;

			this.GroupSelectionService.SelectionChanged += OnGroupSelectionChanged;
		}
    
		[NotNull]
		public DesignItem DesignItem
		{
			get;
			private set;
		}

		[NotNull]
		public ISelectionService SelectionService
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.DesignItem.Services.Selection;
			}
		}

		[NotNull]
		public IGroupSelectionService GroupSelectionService
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return DesignItem.Context.Services.GetRequiredService<IGroupSelectionService>();
			}
		}


		public bool IsExpanded
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.expand;
			}
            
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Expansion only affects the tree view and is never written to the designer.
				if (value != this.expand)
				{
					this.expand = value;
					this.OnPropertyChanged("IsExpanded");
				}
			}
		}

		public bool IsSelected
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.selected;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (value == this.selected)
				{
					return;
				}

				// The field is set before SelectInDesigner so that the selection-changed callbacks
				// it triggers find IsSelected already equal to the value. ChangeSelectedComponents
				// then returns early, and the change is raised once.
				this.selected = value;
				this.SelectInDesigner(value);
				this.OnPropertyChanged("IsSelected");
			}
		}

		/// <summary>
		/// An item outside any group is added to or removed from the designer selection directly.
		/// An item inside a group selects its outermost group instead, and unless it is itself a
		/// group, it also becomes the group selection's component, or null when deselected.
		/// </summary>
		private void SelectInDesigner(bool value)
		{
			if (!DesignItem.IsInGroup())
			{
				SelectionService.SetSelectedComponents(new[] { DesignItem }, value ? SelectionTypes.Add : SelectionTypes.Remove);
				return;
			}

			SelectionService.SetSelectedComponents(new[] { (DesignItem)DesignItem.FindRootParentGroupItem() }, value ? SelectionTypes.Add : SelectionTypes.Remove);
			if (DesignItem.IsGroupItem())
			{
				return;
			}

			GroupSelectionService.SetSelectedComponent(value ? DesignItem : null, false);
		}

		public bool IsRoot
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			private set;
		}

		[NotNull]
		public ObservableCollection<OutlineNode> Children
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.children;
			}
		}

		[CanBeNull]
		public ImageSource Icon
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.iconProvider.Icon;
			}
		}

		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return nameProvider.Name;
			}
		}

		public bool IsDesignTimeLocked
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.locked;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (value == this.locked)
				{
					return;
				}
                
				// Lock or Unlock writes the attached property before the field changes, so if that
				// write throws, the field keeps its old value.
				if (value)
				{
					this.Lock();
				}
				else
				{
					this.Unlock();
				}

				this.locked = value;
				this.OnPropertyChanged("IsDesignTimeLocked");
			}
		}

		public bool IsDesignTimeVisible
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.visible;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (value == this.visible)
				{
					return;
				}

				// Showing resets the hidden property instead of setting it to false, so the item
				// falls back to its default.
				if (value)
				{
					this.ResetHide();
				}
				else
				{
					this.Hide();
				}
            
				this.visible = value;
				this.OnPropertyChanged("IsDesignTimeVisible");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged(string propertyName)
		{
			var handler = this.PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static OutlineNode Create([NotNull] DesignItem designItem)
		{
			if (designItem == null)
			{
				throw new ArgumentNullException("designItem");
			}

			// The first call for a designer registers a new factory. Later calls reuse it, so
			// repeated Create calls for one item return the same node.
			NodeFactory factory = designItem.Services.GetService<NodeFactory>();
			if (factory == null)
			{
				factory = new NodeFactory();
				designItem.Services.AddService(typeof(NodeFactory), factory);
			}

			return factory.GetOrCreate(designItem);
		}

		private void OnNameProvider(object sender, [NotNull] PropertyChangedEventArgs e)
		{
			// An empty property name follows the INotifyPropertyChanged convention that all
			// properties may have changed, so Name is raised for it too.
			if (e.PropertyName == "Name" || e.PropertyName == string.Empty)
			{
				this.OnPropertyChanged("Name");
			}
		}

		private void OnIconProvider(object sender, [NotNull] PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Icon")
			{
				this.OnPropertyChanged("Icon");
			}
			else if (e.PropertyName == string.Empty)
			{
				this.OnPropertyChanged("Icon");
			}
		}

		private static readonly DependencyProperty LockProperty = FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties.IsLockedProperty;
		private static readonly DependencyProperty HideProperty = FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties.IsHiddenProperty;

		private void OnDesignItemChanged(object sender, [NotNull] PropertyChangedEventArgs e)
		{
			// Content changes rebuild the children. Hide and lock changes made from outside, such
			// as undo, are re-read from the item and raised to the view.
			if (e.PropertyName == this.DesignItem.ContentPropertyName)
			{
				if (this.rebuildPending)
				{
					return;
				}

				this.rebuildPending = true;
				this.Rebuild();
				return;
			}

			if (e.PropertyName == HideProperty.Name)
			{
				if (this.changingVisibility)
				{
					return;
				}

				this.visible = !DesignItemExtension.IsHidden(this.DesignItem);
				this.OnPropertyChanged("IsDesignTimeVisible");
				return;
			}

			if (e.PropertyName == LockProperty.Name)
			{
				if (this.changingLock)
				{
					return;
				}

				this.LockExplicitly();
				this.OnPropertyChanged("IsDesignTimeLocked");
			}
		}

		private void Rebuild()
		{
			// Prepare runs later through InvokeAsync rather than inside the change notification.
			// rebuildPending is cleared only after the children have been rebuilt.
			Action rebuild = () =>
			{
				this.Prepare();
				this.rebuildPending = false;
			};
            
			Fs.MessageLoop.InvokeAsync(rebuild, DispatcherPriority.Normal);
		}
        
        
        private void SelectedComponentsChanged(object sender, DesignItemCollectionEventArgs e)
		{
			// Grouped items take their selection from OnGroupSelectionChanged, so the main
			// selection is ignored here. The main selection only holds the outermost group for
			// them.
			if (this.DesignItem.IsInGroup())
			{
				return;
			}

			var value = this.DesignItem.Services.Selection.IsComponentSelected(this.DesignItem);
			this.ChangeSelectedComponents(value);
		}

		private void OnGroupSelectionChanged(object sender, GroupSelectionChangedEventArgs e)
		{
			if (this.DesignItem.IsInGroup())
			{
				var value = GroupSelectionService.IsComponentSelected(DesignItem);
				this.ChangeSelectedComponents(value);
			}
		}

		/// <summary>
		/// Writes the field directly instead of using the IsSelected setter, so selection that
		/// comes from the designer is not pushed back to it.
		/// </summary>
		private void ChangeSelectedComponents(bool value)
		{
			if (value == this.IsSelected)
			{
				return;
			}
            
			this.selected = value;
			this.OnPropertyChanged("IsSelected");
		}

		/// <summary>
		/// Clears the children and refills them from the content property. An item without a
		/// content property name has no children. A single content value is treated as a
		/// one-element collection, and a null value gives no children.
		/// </summary>
		private void Prepare()
		{
			this.Children.Clear();

			if (this.DesignItem.ContentPropertyName == null)
			{
				return;
			}

			var contentProperty = this.DesignItem.ContentProperty;

			if (!contentProperty.IsCollection)
			{
				if (contentProperty.Value != null)
				{
					this.AddFromCollection(new[] { contentProperty.Value });
				}

				return;
			}

			this.AddFromCollection(contentProperty.CollectionElements);
		}

		/// <summary>
		/// Elements are sorted by ascending z-index, and ghost elements are skipped. Selectable
		/// items become child nodes. A non-selectable item adds no node of its own, and its content
		/// is searched recursively, so a non-selectable panel holding two selectable shapes adds
		/// both shapes directly under this node.
		/// </summary>
		private void AddFromCollection(IEnumerable<DesignItem> elements)
		{
			foreach (var item in elements
				 .OrderBy(t => DesignItemExtension.GetZIndex(t))
				 .Where(item => !GhostRectangleFactory.IsGhostElement(item.View))
				 )
			{
				if (ModelTools.CanSelectComponent(item))
				{
					var outlineNode = OutlineNode.Create(item);
					this.Children.Add(outlineNode);
					continue;
				}

				var contentProperty = item.ContentProperty;
				if (contentProperty == null)
				{
					continue;
				}

				if (contentProperty.IsCollection)
				{
					this.AddFromCollection(contentProperty.CollectionElements);
				}
				else if (contentProperty.Value != null)
				{
					this.AddFromCollection(new[] { contentProperty.Value });
				}
			}
		}

		private void LockExplicitly()
		{
			// Both a null value and false count as unlocked. Only a stored true locks the node.
			object lockValue = this.DesignItem.Properties.GetAttachedProperty(LockProperty).ValueOnInstance;
            
			if (lockValue == null)
			{
				this.locked = false;
				return;
			}

			if (!(bool)lockValue)
			{
				this.locked = false;
				return;
			}

			this.locked = true;
		}

		private void Lock()
		{
			ChangeGroup changeGroup = null;
			// The change group is committed only if SetValue succeeds, and it is disposed in
			// finally either way.
			try
			{
				this.changingLock = true;
				changeGroup = this.DesignItem.OpenGroup(StringParser.Parse("${res:Outline.Lock}"));
				this.DesignItem.Properties.GetAttachedProperty(LockProperty).SetValue(true);
				changeGroup.Commit();
			}
			finally
			{
				if (changeGroup != null)
				{
					changeGroup.Dispose();
				}
			}

			this.changingLock = false;
		}

		private void Unlock()
		{
			ChangeGroup changeGroup = null;
			try
			{
				this.changingLock = true;
				changeGroup = this.DesignItem.OpenGroup(StringParser.Parse("${res:Outline.ResetLock}"));
				this.DesignItem.Properties.GetAttachedProperty(LockProperty).Reset();
				changeGroup.Commit();
			}
			finally
			{
				if (changeGroup != null)
				{
					changeGroup.Dispose();
				}
			}

			this.changingLock = false;
		}

		public static void LockAll([NotNull] OutlineNode outlineNode)
		{
			if (outlineNode == null)
			{
				throw new ArgumentNullException("outlineNode");
			}

			// All per-node change groups opened by the recursive walk are nested inside this one
			// outer group, which is committed once at the end.
			using (var changeGroup = outlineNode.DesignItem.OpenGroup(StringParser.Parse("${res:Outline.LockAll}")))
			{
				LockAll(outlineNode, true);
				changeGroup.Commit();
			}
		}
        
		public static void UnlockAll([NotNull] OutlineNode outlineNode)
		{
			if (outlineNode == null)
			{
				throw new ArgumentNullException("outlineNode");
			}

			using (var changeGroup = outlineNode.DesignItem.OpenGroup(StringParser.Parse("${res:Outline.UnlockAll}")))
			{
				LockAll(outlineNode, false);
				changeGroup.Commit();
			}
		}

		/// <summary>
		/// The root is skipped, but its children are still visited. A node that already has the
		/// target value is left unchanged, because the setter returns early.
		/// </summary>
		private static void LockAll([NotNull] OutlineNode outlineNode, bool value)
		{
			if (outlineNode.DesignItem != outlineNode.DesignItem.Context.RootItem)
			{
				outlineNode.IsDesignTimeLocked = value;
			}
            
			foreach (var child in outlineNode.Children)
			{
				LockAll(child, value);
			}
		}

		private void Hide()
		{
			// Same pattern as Lock: changingVisibility hides the echo of SetHidden from
			// OnDesignItemChanged, and the group is committed only on success.
			ChangeGroup changeGroup = null;
			try
			{
				this.changingVisibility = true;
				changeGroup = this.DesignItem.OpenGroup(StringParser.Parse("${res:Outline.Hide}"));
				DesignItemExtension.SetHidden(this.DesignItem, true);
				changeGroup.Commit();
			}
			finally
			{
				if (changeGroup != null)
				{
					changeGroup.Dispose();
				}
			}

			this.changingVisibility = false;
		}
        
		private void ResetHide()
		{
			ChangeGroup changeGroup = null;
			try
			{
				this.changingVisibility = true;
				changeGroup = this.DesignItem.OpenGroup(StringParser.Parse("${res:Outline.ResetHide}"));
				DesignItemExtension.ResetHidden(this.DesignItem);
				changeGroup.Commit();
			}
			finally
			{
				if (changeGroup != null)
				{
					changeGroup.Dispose();
				}
			}

			this.changingVisibility = false;
		}
        
		public static void HideAll([NotNull] OutlineNode outlineNode)
		{
			if (outlineNode == null)
			{
				throw new ArgumentNullException("outlineNode");
			}

			using (var changeGroup = outlineNode.DesignItem.OpenGroup(StringParser.Parse("${res:Outline.HideAll}")))
			{
				HideAll(outlineNode, true);
				changeGroup.Commit();
			}
		}
        
		public static void ShowAll([NotNull] OutlineNode outlineNode)
		{
			if (outlineNode == null)
			{
				throw new ArgumentNullException("outlineNode");
			}

			using (var changeGroup = outlineNode.DesignItem.OpenGroup(StringParser.Parse("${res:Outline.ShowAll}")))
			{
				HideAll(outlineNode, false);
				changeGroup.Commit();
			}
		}
        
		private static void HideAll([NotNull] OutlineNode outlineNode, bool value)
		{
			// Here value means hidden, so visibility is set to its negation. For example, ShowAll
			// passes false, which makes every non-root node visible.
			if (outlineNode.DesignItem != outlineNode.DesignItem.Context.RootItem)
			{
				outlineNode.IsDesignTimeVisible = !value;
			}
            
			foreach (var child in outlineNode.Children)
			{
				HideAll(child, value);
			}
		}

		/// <summary>
		/// Holds a node for every design item passed to GetOrCreate in this designer. Because of
		/// this, Prepare reuses existing child nodes on rebuild instead of creating new ones.
		/// </summary>
		private class NodeFactory
		{
			private readonly Dictionary<DesignItem, OutlineNode> nodes = new Dictionary<DesignItem, OutlineNode>();

			[MethodImpl(MethodImplOptions.NoInlining)]
			[NotNull]
			public OutlineNode GetOrCreate([NotNull] DesignItem designItem)
			{
				OutlineNode item;
				if (designItem == null)
				{
					throw new ArgumentNullException("designItem");
				}

				// The node is created before it is stored. Its constructor builds its children
				// through Create, so every descendant is cached before this node is.
				if (!this.nodes.TryGetValue(designItem, out item))
				{
					item = new OutlineNode(designItem);
					this.nodes[designItem] = item;
				}

				return item;
			}
		}
	}
}
