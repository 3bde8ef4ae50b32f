/*
 * Turns a set of design items into one group. It measures their combined bounds and creates a
 * GroupCanvas component placed under the root item with those bounds. It then records the group
 * and each member's graphic in registries and moves the members into the canvas at positions
 * relative to the group's corner. Finally it adds an undo step that selects the group. Static
 * helpers report whether an item is, or sits inside, a group canvas. A command needs at least two
 * items, and Execute4 runs the grouping through RunInGroup.
 */
namespace GroupGraphicsCommands
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using ICSharpCode.WpfDesign;
	using ICSharpCode.WpfDesign.Designer.Services;
	using FenviDor.GraphicsDesign;
	using FenviDor.GraphicsDesigner.Presentation.Shapes;
	using App.Placement;
	using ServiceContainerExtension=FenviDor.GraphicsDesigner.ServiceContainerExtension;
	using DesignItemExtension=FenviDor.GraphicsDesigner.DesignItemExtension;

	class GroupElementsCommand : Designer.Core.DesignOperationBase
	{
		/// <summary>
		/// Entry point for grouping the current items: it stops without grouping if any item has no
		/// parent, and any exception, including the constructor's for fewer than two items, is
		/// swallowed.
		/// </summary>
		public static void ExecuteGroup()
		{
			try
			{
				foreach(var item in App.Placement.NudgeOperation.GetAllItems())
				{
					if(item.Parent == null)
					{
						return;
					}
				}
				new GroupElementsCommand(App.Placement.NudgeOperation.GetAllItems()).Execute4();
			}
			catch
			{
			}
		}

		public static bool IsInGroup(object designItem)
		{
			if(designItem == null)
			{
				throw new System.ArgumentNullException("designItem");
			}



			// The argument is cast directly, so a non-DesignItem value throws InvalidCastException
			// instead of returning false.
			var parent = ((ICSharpCode.WpfDesign.DesignItem)designItem).Parent;
			return parent != null && IsGroupCanvas(parent);
		}

		public static bool IsGroupCanvas(object designItem)
		{
			if(designItem == null)
			{
				throw new System.ArgumentNullException("designItem");
			}



			return ((ICSharpCode.WpfDesign.DesignItem)designItem).View is GroupCanvas;
		}

		public static bool IsGroupRootChild(object designItem)
		{
			return IsGroupCanvas(designItem) && DesignItemExtension.IsRootItemChild((ICSharpCode.WpfDesign.DesignItem)designItem);
		}

		/// <summary>
		/// Walks up the parent chain and returns the first GroupCanvas item whose parent is the
		/// root item. For an item inside group G under the root: the item fails the test, the
		/// search recurses to G, and G matches. It returns null once an item with no parent, such
		/// as the root, is reached.
		/// </summary>
		public static ICSharpCode.WpfDesign.DesignItem FindGroupAncestor(object designItem)
		{
			if(designItem == null)
			{
				return null;
			}


			var item = (ICSharpCode.WpfDesign.DesignItem)designItem;
			var parent = item.Parent;
			if(parent == null)
			{
				return null;
			}


			if(IsGroupCanvas(item) && parent == item.Context.RootItem)
			{
				return item;
			}


			return FindGroupAncestor(parent);
		}

		public GroupElementsCommand(ICollection<ICSharpCode.WpfDesign.DesignItem> toBeGroupElements) : base(toBeGroupElements)
		{
			// Grouping a single item or none is rejected here, so every command instance has two
			// or more members.
			if(toBeGroupElements.Count <= 1)
			{
				throw new System.ArgumentOutOfRangeException("toBeGroupElements.Count must be > 1");
			}
		}

		public override void Execute4()
		{
			RunInGroup(GroupElements);
		}

		private void GroupElements()
		{
			var services = Context().Services;
			var graphicsProvider = ServiceContainerExtension.GetGraphicsProvider(services);
			var rootGraphicRegistry = ServiceContainerExtension.GetRootGraphicRegistry(services);
			// The union of all members' bounds becomes the group's rectangle under the root.
			Rect totalBound = DesignLayout.LayoutExtensions.GetUnionBounds(AffectedElements2());
			// group the IGraphicContainer
			GroupCanvas groupCanvas = new GroupCanvas();
			ICSharpCode.WpfDesign.DesignItem groupDesignItem = services.Component.RegisterComponentForDesigner(groupCanvas);
			GroupGraphicInfo groupGraphicInfo = GroupGraphicInfo.CreateAsChild(ServiceContainerExtension.GetComponentIdGenerator(services).GenerateId(typeof(GroupGraphicInfo)));
			// The root's graphic must be an IGraphicContainer; otherwise this throws after the
			// canvas has been registered for the designer but before it enters the root registry.
			var rootProvider = graphicsProvider.GetGraphic(Context().RootItem) as IGraphicContainer;
			if(rootProvider == null)
			{
				throw new System.ArgumentNullException("rootInfo");
			}
			rootGraphicRegistry.RegisterRootGraphic(groupGraphicInfo, groupDesignItem);
			// adjust the new parent IGraphicContainer's bounds
			DesignModel.SelectionHelper.InsertComponent(Context().RootItem, groupDesignItem, totalBound);
			List<Rect> list = DesignLayout.LayoutExtensions.SelectItemBounds(AffectedElements2()).ToList<Rect>();
			// get each IGraphicContainer's new base point
			var relativeBounds = new List<Rect>(list.Count);
			// Each member rectangle is shifted by the group's origin; with totalBound at (100,50),
			// a member at (130,80,40,20) becomes (30,30,40,20).
			relativeBounds.AddRange(list.Select<Rect, Rect>(rect => new Rect(rect.X - totalBound.X, rect.Y - totalBound.Y, rect.Width, rect.Height)));
			// get all child IGraphicContainers
			var graphicContainers = AffectedElements2().Select<ICSharpCode.WpfDesign.DesignItem, IGraphic>(graphicsProvider.GetGraphic).ToList<IGraphic>();
			// Members leave their old parent here and are inserted under the group canvas further
			// down.
			DesignOperations.DeleteItemsOperation.DeleteComponentsShallow(AffectedElements2());
			var groupGraphicRegistry = ServiceContainerExtension.GetGroupGraphicRegistry(services);
			// group each IGraphicContainer
			int i = 0;
			// The counter pairs each child with the graphic at the same index in
			// graphicContainers.
			foreach(var child in AffectedElements2())
			{
				var graphicChildren = graphicContainers[i];
				// register the tobegroup relationship
				groupGraphicRegistry.RegisterGroupGraphic(groupGraphicInfo, graphicChildren, child);
				i++;
			}
			// relativeBounds is in the same order as the elements, so each member gets its own relative
			// rectangle inside the new group.
			DesignModel.SelectionHelper.InsertComponents(groupDesignItem, AffectedElements2().ToList<ICSharpCode.WpfDesign.DesignItem>(), relativeBounds);
			// Undo & Redo
			RegisterUndo(groupDesignItem);
		}

		protected override string GetTitleKey()
		{
			return "${res:组合}";
		}

		/// <summary>
		/// Without an undo service the group is just selected; otherwise the undo item is handed to
		/// the service, whose Do selects the group.
		/// </summary>
		private void RegisterUndo(ICSharpCode.WpfDesign.DesignItem groupItem)
		{
			var undoService = Context().Services.GetService<ICSharpCode.WpfDesign.Designer.Services.UndoService>();
			if(undoService == null)
			{
				SelectGroup(groupItem);
			}
			else
			{
				undoService.Execute(new GroupSelectionUndoItem(this, groupItem, AffectedElements2()));
			}
		}

		private void SelectGroup(ICSharpCode.WpfDesign.DesignItem groupItem)
		{
			Context().Services.Selection.SetSelectedComponents(
			new ICSharpCode.WpfDesign.DesignItem[]{groupItem});
		}

		private void RestoreSelection(ICollection<ICSharpCode.WpfDesign.DesignItem> items)
		{
			Context().Services.Selection.SetSelectedComponents(items);
		}

		/// <summary>
		/// Undo step that only switches the selection: Do selects the group and Undo selects the
		/// former members again, without reversing the grouping itself. MergeWith returns false, so
		/// each step stays separate.
		/// </summary>
		class GroupSelectionUndoItem : ICSharpCode.WpfDesign.Designer.Services.ITransactionItem, ICSharpCode.WpfDesign.Designer.Services.IUndoAction
		{
			readonly object command;

			readonly object groupItem;

			readonly ICollection<ICSharpCode.WpfDesign.DesignItem> groupedElements;

			public GroupSelectionUndoItem(GroupElementsCommand command, ICSharpCode.WpfDesign.DesignItem groupItem, ICollection<ICSharpCode.WpfDesign.DesignItem> groupedElements)
			{
				this.command = command;
				this.groupItem = groupItem;
				this.groupedElements = groupedElements;
			}

			public void Do()
			{
				((GroupElementsCommand)command).SelectGroup((ICSharpCode.WpfDesign.DesignItem)groupItem);
			}

			public void Undo()
			{
				((GroupElementsCommand)command).RestoreSelection(groupedElements);
			}

			public bool MergeWith(ICSharpCode.WpfDesign.Designer.Services.ITransactionItem other)
			{
				return false;
			}

			public ICollection<ICSharpCode.WpfDesign.DesignItem> AffectedElements
			{
				get
				{
					return new ICSharpCode.WpfDesign.DesignItem[]{(ICSharpCode.WpfDesign.DesignItem)groupItem};
				}
			}

			public string Title
			{
				get
				{
					return "Select GroupGraphics";
				}
			}
		}
	}
}
