/*
 * Groups several design items under a new GroupCanvas and provides static checks for finding group
 * canvases in the design tree. GroupSelectedItems gathers items from
 * AlignmentContext.ClipboardCommandBase.PK1y5H7LOP() and runs the command through Execute2, which
 * hands AddGroupGraphics to RolyuM0Voe. AddGroupGraphics computes the combined bounds and
 * registers the new canvas and its graphic info. It then registers each item's graphic under that
 * info, with a position relative to the bounds' origin, and selects the group. When an UndoService
 * is available, the selection goes through SelectGroupUndoAction, so undoing it makes the original
 * items the selection again.
 */
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace App.Grouping
{
    /// <summary>
    /// 组合对象
    /// </summary>
    internal class GroupElementsCommand : DesignItemOperation
    {
        /// <summary>
        /// Rejects fewer than two items, so a command is never built for an empty collection or a
        /// single item.
        /// </summary>
        public GroupElementsCommand(ICollection<DesignItem> toBeGroupElements)
            : base(toBeGroupElements)
        {
            if (toBeGroupElements.Count <= 1) throw new ArgumentOutOfRangeException("toBeGroupElements.Count must be > 1");
        }

        /// <summary>
        /// Groups the items returned by PK1y5H7LOP. If any item has no parent, the method returns
        /// without grouping. Every exception, including the constructor's count check, is caught
        /// and ignored, so the caller gets no signal when grouping does not happen.
        /// </summary>
        public static void GroupSelectedItems()
        {
            try
            {
                var items = AlignmentContext.ClipboardCommandBase.PK1y5H7LOP();
                foreach (var item in items)
                {
                    if (item.Parent == null)
                        return;
                }
                // PK1y5H7LOP is called a second time here, so the command works on the collection
                // from this call rather than the one checked above.
                new GroupElementsCommand(AlignmentContext.ClipboardCommandBase.PK1y5H7LOP()).Execute2();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Throws for null and casts to DesignItem, so any other object type fails the cast.
        /// Returns true only when the item's parent view is a GroupCanvas.
        /// </summary>
        public static bool IsInGroup(object designItem)
        {
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }
            var parent = ((DesignItem)designItem).Parent;
            return parent != null && IsGroupCanvas(parent);
        }

        public static bool IsGroupCanvas(object designItem)
        {
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }
            return ((DesignItem)designItem).View is GroupCanvas;
        }

        /// <summary>
        /// Returns true for a GroupCanvas item that DesignItemExtension.IsRootItemChild also
        /// accepts; IsGroupCanvas throws on null first.
        /// </summary>
        public static bool IsTopLevelGroup(object designItem)
        {
            return IsGroupCanvas(designItem) && DesignItemExtension.IsRootItemChild((DesignItem)designItem);
        }

        /// <summary>
        /// Walks up the Parent chain recursively and returns the first GroupCanvas item whose
        /// parent is the context's root item. Returns null for null input or when an item without a
        /// parent is reached. For a shape inside group G that sits directly under the root, the
        /// shape is not a group canvas, so the call moves to G, whose parent is the root, and
        /// returns G. A group nested inside G is passed over the same way, so the outermost group
        /// is returned.
        /// </summary>
        public static DesignItem FindGroupAncestor(object designItem)
        {
            if (designItem == null)
            {
                return null;
            }
            var item = (DesignItem)designItem;
            var parent = item.Parent;
            if (parent == null)
            {
                return null;
            }
            if (IsGroupCanvas(item) && parent == item.Context.RootItem)
            {
                return item;
            }
            return FindGroupAncestor(parent);
        }

        /// <summary>
        /// 选择新增组合对象
        /// </summary>
        public override void Execute2()
        {
            // AddGroupGraphics is passed as a delegate to RolyuM0Voe rather than called directly.
            RolyuM0Voe(new Action(AddGroupGraphics));
        }

        void AddGroupGraphics()
        {
            var services = KSIVbPNqBD().Services;
            var graphicsProvider = ServiceContainerExtension.GetGraphicsProvider(services);
            var rootRegistry = (IRootGraphicRegistry)ServiceContainerExtension.jCWJHnE2xP(services);

            // totalBound is the combined bounds of the operated items from DnD3BQNdpp; its origin
            // later serves as the group's local origin.
            Rect totalBound = BoundsHelpers.BoundsCalculator.DnD3BQNdpp(KEoy6h7gjF());
            var rootElement = new GroupCanvas();
            var rootInfo = services.Component.RegisterComponentForDesigner(rootElement);

            var idGenerator = (IComponentIdGenerator)ServiceContainerExtension.LPqJWZMIPK(services);
            var componentId = (GroupGraphicInfo)GroupGraphicInfo.CreateAsChild(idGenerator.GenerateId(typeof(GroupCanvas)));

            var graphicContainer = graphicsProvider.GetGraphic(KSIVbPNqBD().RootItem) as IGraphicContainer;
            if (graphicContainer == null) throw new ArgumentNullException("rootInfo");
            // The new canvas is registered as a root graphic under the generated GroupGraphicInfo
            // before rootInfo and totalBound are passed to sC6iEvW3ih.
            rootRegistry.RegisterRootGraphic(componentId, rootInfo);
            UndoHost.KeyboardHandler.sC6iEvW3ih(KSIVbPNqBD().RootItem, rootInfo, totalBound);

            var bounds = BoundsHelpers.BoundsCalculator.JHW3OtJi76(KEoy6h7gjF()).ToList();
            var rs = new List<Rect>(bounds.Count);
            // Shifts each item's bounds into the group's coordinates. For example, an item at
            // (120, 80) with totalBound at (100, 50) becomes (20, 30) and keeps its width and
            // height.
            rs.AddRange(bounds.Select(rect => new Rect(rect.X - totalBound.X, rect.Y - totalBound.Y,
                                                    rect.Width, rect.Height)));
            // The graphics are looked up before the items go to a3y0KWeqJd, so l0 holds them
            // whatever that call does to the items.
            var l0 = KEoy6h7gjF().Select(p => graphicsProvider.GetGraphic(p)).ToList();
            ElementOperations.DesignItemDeleter.a3y0KWeqJd(KEoy6h7gjF());

            var reg = (IGroupGraphicRegistry)ServiceContainerExtension.uDvJQnCNuH(services);
            int index = 0;
            // l0 and rs are matched to items by position, which relies on KEoy6h7gjF() yielding
            // the items in the same order on every call.
            foreach (var p in KEoy6h7gjF())
            {
                IGraphic g = l0[index];
                reg.RegisterGroupGraphic(componentId, g, p);
                index++;
            }
            // rootInfo, the items and their relative rectangles go to LJKijEWM8s in that same
            // order, and then the new group is selected.
            UndoHost.KeyboardHandler.LJKijEWM8s(rootInfo, KEoy6h7gjF().ToList(), rs);
            SelectGroup(rootInfo);
        }

        protected override string GetLabel()
        {
            // Returns a resource placeholder for the operation's label rather than literal text.
            return "${res:组合}";
        }

        void SelectGroup(DesignItem item)
        {
            // Without an UndoService, the group is selected directly and the previous selection is
            // not recorded. Otherwise the change goes to the undo service as a
            // SelectGroupUndoAction carrying the original items.
            var undoService = KSIVbPNqBD().Services.GetService<UndoService>();
            if (undoService == null)
            {
                ExecuteSelectCommands(item);
                return;
            }
            undoService.Execute(new SelectGroupUndoAction(this, item, KEoy6h7gjF()));
        }

        /// <summary>
        /// Selects the <see cref="DesignItem"/> specified in <paramref name="item"/>.
        /// </summary>
        /// <param name="item">The item that should be selected.</param>
        void ExecuteSelectCommands(DesignItem item)
        {
            var selectionService = KSIVbPNqBD().Services.Selection;
            selectionService.SetSelectedComponents(new[] { item });
        }

        /// <summary>
        /// Selects the elements specified in <paramref name="selection"/>.
        /// </summary>
        /// <param name="selection">The elements that should be selected.</param>
        void ExecuteSelectCommands(ICollection<DesignItem> selection)
        {
            KSIVbPNqBD().Services.Selection.SetSelectedComponents(selection);
        }

        /// <summary>
        /// Undo step for the selection change: Do selects the new group and Undo makes the original
        /// items the selection again, both through the owning command's ExecuteSelectCommands
        /// overloads.
        /// </summary>
        private class SelectGroupUndoAction : ITransactionItem, IUndoAction
        {
            /// <summary>
            /// Holds the owning command as object; Do and Undo cast it back to
            /// GroupElementsCommand.
            /// </summary>
            readonly object _backend;
            readonly object _affectedElement;
            readonly ICollection<DesignItem> _orignalElements;
            public SelectGroupUndoAction(GroupElementsCommand newInstance, DesignItem rootElement, ICollection<DesignItem> originalElements)
            {
                _backend = newInstance;
                _affectedElement = rootElement;
                _orignalElements = originalElements;
            }
            public void Do()
            {
                ((GroupElementsCommand)_backend).ExecuteSelectCommands((DesignItem)_affectedElement);
            }

            public void Undo()
            {
                ((GroupElementsCommand)_backend).ExecuteSelectCommands(_orignalElements);
            }
            /// <summary>
            /// Never merges, so each grouping keeps its own selection step.
            /// </summary>
            public bool MergeWith(ITransactionItem other) { return false; }

            public ICollection<DesignItem> AffectedElements
            {
                // Builds a new one-element array on each read.
                get { return new[] { (DesignItem)_affectedElement }; }
            }

            public string Title { get { return "Select GroupGraphics"; } }
        }
    }
}
