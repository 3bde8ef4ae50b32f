/*
 * Turns the current multi-selection of design items into one group in the WPF designer.
 * GroupSelectedItems checks that each selected item has a parent and then runs the command.
 * ApplyGrouping passes CreateGroup to E7RJ7Wqrn7. CreateGroup creates a GroupCanvas design item
 * and a GroupGraphicInfo, registers them with the root and group graphic registries, and places
 * the group over the items' combined bounds. It then hands the items and their group-relative
 * rectangles to cFgqOdcv0u and selects the group through an undoable transaction. Static helpers
 * answer nesting questions, and many one-line wrappers cast object arguments to the designer types
 * they call.
 */
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace GroupGraphics
{
  /// <summary>
  /// Groups the collection passed to the base constructor, which the instance code later reads back
  /// through x1KJktC88P().
  /// </summary>
  internal class GroupElementsCommand : j0JSWsHIKE8V9oceEj6.MultiSelectionCommand
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void GroupSelectedItems()
    {
      try
      {
        // Grouping needs every item to have a parent; if any item returned by I6MJn9DlJq() has
        // none, nothing is grouped.
        using (IEnumerator<ICSharpCode.WpfDesign.DesignItem> enumerator = Commands.DesignCommand.I6MJn9DlJq().GetEnumerator())
        {
          while (GroupElementsCommand.EnumeratorMoveNext((object) enumerator))
          {
            if (GroupElementsCommand.GetParent(enumerator.Current) == null)
              return;
          }
        }
        // Any exception raised here is caught below and not rethrown, including the constructor's
        // check for at least two items.
        GroupElementsCommand.ExecuteCommand((object) new GroupElementsCommand(Commands.DesignCommand.I6MJn9DlJq()));
      }
      catch
      {
      }
    }

    /// <summary>
    /// True only when the item's direct parent has a GroupCanvas view; an item without a parent
    /// gives false.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool HasGroupParent(object designItem)
    {
      if (designItem == null)
        throw new ArgumentNullException("designItem");
      if (GroupElementsCommand.GetParent(designItem) != null)
        return GroupElementsCommand.IsGroupContainer(GroupElementsCommand.GetParent(designItem));
      return false;
    }

    /// <summary>
    /// Checks the design item's View, not its component. A null argument throws here, so every
    /// caller that goes through IsGroupContainer throws on null too.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsGroupCanvas(object designItem)
    {
      if (designItem == null)
        throw new ArgumentNullException("designItem");
      return GroupElementsCommand.GetView(designItem) is GroupCanvas;
    }

    /// <summary>
    /// An item qualifies only when it is itself a group canvas and IsRootItemChild holds for it, so
    /// a null item throws instead of returning false.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool CanBeGrouped(object designItem)
    {
      if (GroupElementsCommand.IsGroupContainer(designItem))
        return GroupElementsCommand.IsRootItemChild(designItem);
      return false;
    }

    /// <summary>
    /// Walks up the parents until it finds a group canvas whose parent is the root item, and
    /// returns null if it reaches an item with no parent first.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static ICSharpCode.WpfDesign.DesignItem GetTopLevelGroup(object designItem)
    {
      if (designItem == null)
        return (ICSharpCode.WpfDesign.DesignItem) null;
      ICSharpCode.WpfDesign.DesignItem parent = (ICSharpCode.WpfDesign.DesignItem) GroupElementsCommand.GetParent(designItem);
      if (parent == null)
        return (ICSharpCode.WpfDesign.DesignItem) null;
      // Example: for a shape inside group G, where G sits directly under the root, the shape is
      // not a group, so the call repeats on G, which matches and is returned.
      if (GroupElementsCommand.IsGroupContainer(designItem) && parent == GroupElementsCommand.GetRootItem(GroupElementsCommand.GetContext(designItem)))
        return (ICSharpCode.WpfDesign.DesignItem) designItem;
      // FindGroupAncestorItem calls straight back into this method, so each step moves one level
      // up the tree.
      return (ICSharpCode.WpfDesign.DesignItem) GroupElementsCommand.FindGroupAncestorItem((object) parent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GroupElementsCommand(ICollection<ICSharpCode.WpfDesign.DesignItem> toBeGroupElements)
      : base(toBeGroupElements)
    {
      // Grouping a single item or none makes no sense, so fewer than two elements throws after the
      // base constructor has already run.
      if (toBeGroupElements.Count <= 1)
        throw new ArgumentOutOfRangeException("toBeGroupElements.Count must be > 1");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void ApplyGrouping()
    {
      // The grouping work is kept in CreateGroup and passed as a delegate instead of being run
      // inline.
      E7RJ7Wqrn7(new Action(this.CreateGroup));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CreateGroup()
    {
      // Holds the combined bounds so that ToLocalBounds can be used as a Func when the child
      // rectangles are shifted below.
      GroupElementsCommand.GroupBoundsContext local_1 = new GroupElementsCommand.GroupBoundsContext();
      FenviDor.GraphicsDesign.IGraphicsProvider local_2 = (FenviDor.GraphicsDesign.IGraphicsProvider) GroupElementsCommand.GetGraphicsProvider(GroupElementsCommand.GetServices(GroupElementsCommand.GetCommandContext((object) this)));
      object local_4 = GroupElementsCommand.GetRootGraphicRegistry(GroupElementsCommand.GetServices(GroupElementsCommand.GetCommandContext((object) this)));
      // totalBound is the rectangle BoundsHelper.weWxP7Rjtt returns for the grouped items; it is
      // used both to place the group and as the origin for the child offsets.
      local_1.totalBound = zedmrcky7LPGTsp17G.BoundsHelper.weWxP7Rjtt(x1KJktC88P());
      GroupCanvas local_5 = new GroupCanvas();
      // The new GroupCanvas becomes a design item through the component service, and that design
      // item is what gets registered, arranged and selected afterwards.
      ICSharpCode.WpfDesign.DesignItem local_6 = (ICSharpCode.WpfDesign.DesignItem) GroupElementsCommand.RegisterComponent(GroupElementsCommand.GetComponent(GroupElementsCommand.GetServices(GroupElementsCommand.GetCommandContext((object) this))), (object) local_5);
      // The graphic info gets a fresh id from the component id generator, keyed by a type resolved
      // from a metadata token.
      FenviDor.GraphicsDesign.GroupGraphicInfo local_7 = (FenviDor.GraphicsDesign.GroupGraphicInfo) GroupElementsCommand.CreateGroupGraphicInfo(GroupElementsCommand.GenerateComponentId(GroupElementsCommand.GetComponentIdGenerator(GroupElementsCommand.GetServices(GroupElementsCommand.GetCommandContext((object) this))), GroupElementsCommand.GetTypeFromHandle(GroupElementsCommand.GetTypeHandle(16777923))));
      // The root item's graphic must be a container. Otherwise this throws before any graphic
      // registration or arrangement, though the group component is already registered by this
      // point.
      if (!(GroupElementsCommand.GetGraphic3((object) local_2, GroupElementsCommand.GetRootItem(GroupElementsCommand.GetCommandContext((object) this))) is FenviDor.GraphicsDesign.IGraphicContainer))
        throw new ArgumentNullException("rootInfo");
      // Pairs the new group info with its design item in the root graphic registry.
      GroupElementsCommand.RegisterRootGraphic2(local_4, (object) local_7, (object) local_6);
      // Places the group item under the root using the combined bounds.
      GroupElementsCommand.ArrangeGroupBounds(GroupElementsCommand.GetRootItem(GroupElementsCommand.GetCommandContext((object) this)), (object) local_6, local_1.totalBound);

      // One rectangle per grouped item, from BoundsHelper.qWPxVgYDIK.
      List<Rect> rects = System.Linq.Enumerable.ToList<Rect>(zedmrcky7LPGTsp17G.BoundsHelper.qWPxVgYDIK(x1KJktC88P()));
      List<Rect> offsetRects = new List<Rect>(GroupElementsCommand.GetListCount((object) rects));
      // Shifts each rectangle into the group's coordinates. For example, with totalBound at (100,
      // 50), a child at (120, 80, 30×20) becomes (20, 30, 30×20).
      offsetRects.AddRange(rects.Select<Rect, Rect>(new Func<Rect, Rect>(local_1.ToLocalBounds)));
      // Each item's graphic is looked up before vfrmsQ3AXE is called on the items, and the list
      // keeps the items' enumeration order.
      List<FenviDor.GraphicsDesign.IGraphic> local_3 = x1KJktC88P().Select<ICSharpCode.WpfDesign.DesignItem, FenviDor.GraphicsDesign.IGraphic>(new Func<ICSharpCode.WpfDesign.DesignItem, FenviDor.GraphicsDesign.IGraphic>(local_2.GetGraphic)).ToList<FenviDor.GraphicsDesign.IGraphic>();
      u6LTT6dPoVYUkeUN8yO.u91QAadyhZRUB5kpQIw.vfrmsQ3AXE(x1KJktC88P());
      FenviDor.GraphicsDesign.IGroupGraphicRegistry local_8 = (FenviDor.GraphicsDesign.IGroupGraphicRegistry) GroupElementsCommand.GetGroupGraphicRegistry(GroupElementsCommand.GetServices(GroupElementsCommand.GetCommandContext((object) this)));
      // local_3[i] is paired with the i-th item, so this depends on x1KJktC88P() returning the
      // items in the same order each time it is called.
      int local_9 = 0;
      foreach (ICSharpCode.WpfDesign.DesignItem designItem in (IEnumerable<ICSharpCode.WpfDesign.DesignItem>) x1KJktC88P())
      {
        // Registers each child's graphic under the group info, together with its design item, in
        // the group graphic registry.
        GroupElementsCommand.RegisterGroupGraphic2((object) local_8, (object) local_7, (object) local_3[local_9], (object) designItem);
        ++local_9;
      }

      // Passes the group item, the items and the shifted rectangles in matching order.
      e5DWFGAe92pkNVwgf8.uwMwqDYRd2XMiTW9sF.cFgqOdcv0u(local_6, System.Linq.Enumerable.ToList<ICSharpCode.WpfDesign.DesignItem>((System.Collections.Generic.IEnumerable<ICSharpCode.WpfDesign.DesignItem>)x1KJktC88P()), offsetRects);

      // Selecting the group comes last, after the group and its children have been set up.
      this.SelectGroupWithUndo(local_6);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override string GetCaption()
    {
      // Returns a ${res:...} resource reference, not literal caption text.
      return "${res:组合}";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SelectGroupWithUndo(ICSharpCode.WpfDesign.DesignItem groupItem)
    {
      // Without an undo service the group is still selected, but no undo step is recorded.
      UndoService local_1 = ((ICSharpCode.WpfDesign.ServiceContainer) GroupElementsCommand.GetServices(GroupElementsCommand.GetCommandContext((object) this))).GetService<UndoService>();
      if (local_1 == null)
      {
        this.SelectGroup(groupItem);
        return;
      }
      // The undo action keeps the grouped items as the selection that Undo brings back.
      GroupElementsCommand.ExecuteTransaction((object) local_1, (object) new GroupElementsCommand.SelectionUndoAction(this, groupItem, x1KJktC88P()));
    }

    /// <summary>
    /// Replaces the whole selection with just the group item.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SelectGroup(ICSharpCode.WpfDesign.DesignItem groupItem)
    {
      ((ICSharpCode.WpfDesign.ISelectionService) GroupElementsCommand.GetSelectionService(GroupElementsCommand.GetServices(GroupElementsCommand.GetCommandContext((object) this)))).SetSelectedComponents((ICollection<ICSharpCode.WpfDesign.DesignItem>) new ICSharpCode.WpfDesign.DesignItem[1]
      {
        groupItem
      });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RestoreSelection(ICollection<ICSharpCode.WpfDesign.DesignItem> items)
    {
      // Uses the same selection service that SelectGroup reaches through the wrapper helpers.
      wiJFl9rdee().Services.Selection.SetSelectedComponents(items);
    }

    /// <summary>
    /// Casts to DesignItem, so a non-DesignItem argument throws InvalidCastException and null
    /// throws NullReferenceException.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetParent(object a)
    {
      return (object) ((ICSharpCode.WpfDesign.DesignItem) a).Parent;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool EnumeratorMoveNext(object a)
    {
      return ((System.Collections.IEnumerator) a).MoveNext();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ExecuteCommand(object a)
    {
      ((Commands.DesignCommand) a).ApplyGrouping();
    }

    /// <summary>
    /// Group membership is decided only by the view being a GroupCanvas.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsGroupContainer(object a)
    {
      return GroupElementsCommand.IsGroupCanvas(a);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetView(object a)
    {
      return (object) ((ICSharpCode.WpfDesign.DesignItem) a).View;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsRootItemChild(object a)
    {
      return DesignItemExtension.IsRootItemChild((ICSharpCode.WpfDesign.DesignItem) a);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetContext(object a)
    {
      return (object) ((ICSharpCode.WpfDesign.DesignItem) a).Context;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetRootItem(object a)
    {
      return (object) ((ICSharpCode.WpfDesign.DesignContext) a).RootItem;
    }

    /// <summary>
    /// Calls back into GetTopLevelGroup, which makes the parent walk recursive.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object FindGroupAncestorItem(object a)
    {
      return (object) GroupElementsCommand.GetTopLevelGroup(a);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetCommandContext(object a)
    {
      return ((Commands.DesignCommand) a).wiJFl9rdee();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetServices(object a)
    {
      return (object) ((ICSharpCode.WpfDesign.DesignContext) a).Services;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetGraphicsProvider(object a)
    {
      return (object) ServiceContainerExtension.GetGraphicsProvider((ICSharpCode.WpfDesign.ServiceContainer) a);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetRootGraphicRegistry(object a)
    {
      return ServiceContainerExtension.P7cdmvbfA8(a);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetComponent(object a)
    {
      return (object) ((ICSharpCode.WpfDesign.ServiceContainer) a).Component;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object RegisterComponent(object a, object b)
    {
      return (object) ((ICSharpCode.WpfDesign.IComponentService) a).RegisterComponentForDesigner(b);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetComponentIdGenerator(object a)
    {
      return ServiceContainerExtension.w7JdIkDIQ6(a);
    }

    /// <summary>
    /// Resolves a metadata token to a type handle through TypeHandleResolver.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static RuntimeTypeHandle GetTypeHandle(int token)
    {
      return pOMturtcZYpHOebnZHg.TypeHandleResolver.T9WeCLyDIQBgj(token);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Type GetTypeFromHandle(RuntimeTypeHandle a)
    {
      return Type.GetTypeFromHandle(a);
    }

    /// <summary>
    /// Asks the generator for an id for the given type; the id is used for the new
    /// GroupGraphicInfo.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GenerateComponentId(object a, Type b)
    {
      return ((IComponentIdGenerator) a).GenerateId(b);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateGroupGraphicInfo(int a)
    {
      return (object) FenviDor.GraphicsDesign.GroupGraphicInfo.CreateAsChild(a);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetGraphic3(object a, object b)
    {
      return (object) ((FenviDor.GraphicsDesign.IGraphicsProvider) a).GetGraphic((ICSharpCode.WpfDesign.DesignItem) b);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void RegisterRootGraphic2(object a, object b, object d)
    {
      ((FenviDor.GraphicsDesign.IRootGraphicRegistry) a).RegisterRootGraphic((FenviDor.GraphicsDesign.IGraphic) b, (ICSharpCode.WpfDesign.DesignItem) d);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ArrangeGroupBounds(object a, object b, Rect d)
    {
      e5DWFGAe92pkNVwgf8.uwMwqDYRd2XMiTW9sF.pBLqQUYLc5(a, b, d);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetListCount(object a)
    {
      return ((List<Rect>) a).Count;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetGroupGraphicRegistry(object a)
    {
      return ServiceContainerExtension.rfhdSAlU0y(a);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void RegisterGroupGraphic2(object a, object b, object d, object e)
    {
      ((FenviDor.GraphicsDesign.IGroupGraphicRegistry) a).RegisterGroupGraphic((FenviDor.GraphicsDesign.IGraphicContainer) b, (FenviDor.GraphicsDesign.IGraphic) d, (ICSharpCode.WpfDesign.DesignItem) e);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ExecuteTransaction(object a, object b)
    {
      ((UndoService) a).Execute((ITransactionItem) b);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetSelectionService(object a)
    {
      return (object) ((ICSharpCode.WpfDesign.ServiceContainer) a).Selection;
    }

    /// <summary>
    /// Undo step for the selection change: Do selects the group and Undo brings back the earlier
    /// selection.
    /// </summary>
    private class SelectionUndoAction : ITransactionItem, IUndoAction
    {
      /// <summary>
      /// Kept as object and cast back to GroupElementsCommand when it is needed.
      /// </summary>
      private readonly object command;
      private readonly object groupItem;
      /// <summary>
      /// The collection is stored as given, so Undo selects whatever it holds at the time Undo
      /// runs.
      /// </summary>
      private readonly ICollection<ICSharpCode.WpfDesign.DesignItem> previousSelection;

      [MethodImpl(MethodImplOptions.NoInlining)]
      public SelectionUndoAction(GroupElementsCommand command, ICSharpCode.WpfDesign.DesignItem groupItem, ICollection<ICSharpCode.WpfDesign.DesignItem> previousSelection)
        : base()
      {
        this.command = (object) command;
        this.groupItem = (object) groupItem;
        this.previousSelection = previousSelection;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Do()
      {
        // Also runs when the undo service executes the transaction, so the group is selected at
        // that point and again on each redo.
        GroupElementsCommand.SelectionUndoAction.SelectItemOn(this.command, this.groupItem);
      }

      /// <summary>
      /// Only the selection is reverted here; the group structure itself is left unchanged by this
      /// step.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Undo()
      {
        ((GroupElementsCommand) this.command).RestoreSelection(this.previousSelection);
      }

      /// <summary>
      /// Always false, so this step is never merged with another transaction item.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public bool MergeWith(ITransactionItem other)
      {
        return false;
      }

      /// <summary>
      /// Reports only the group item, not the grouped children.
      /// </summary>
      public ICollection<ICSharpCode.WpfDesign.DesignItem> AffectedElements
      {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
          return (ICollection<ICSharpCode.WpfDesign.DesignItem>) new ICSharpCode.WpfDesign.DesignItem[1]
          {
            (ICSharpCode.WpfDesign.DesignItem) this.groupItem
          };
        }
      }

      public string Title
      {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
          // A fixed title that is not looked up as a resource, unlike the command caption.
          return "Select GroupGraphics";
        }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SelectItemOn(object a, object b)
      {
        ((GroupElementsCommand) a).SelectGroup((ICSharpCode.WpfDesign.DesignItem) b);
      }
    }

    /// <summary>
    /// Captures totalBound so its ToLocalBounds method can be passed to Select as a delegate.
    /// </summary>
    private sealed class GroupBoundsContext
    {
      public Rect totalBound;

      /// <summary>
      /// Subtracts the group's origin and keeps the size, so a rectangle at the group's top-left
      /// corner maps to (0, 0).
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal Rect ToLocalBounds(Rect rect)
      {
        return new Rect(rect.X - this.totalBound.X, rect.Y - this.totalBound.Y, rect.Width, rect.Height);
      }
    }
  }
}
