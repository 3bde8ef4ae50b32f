/*
 * Ungroups a group design item. Each child's bounds are turned into absolute positions using the
 * group's bound. The children are deleted, then the group, and each child is moved from the group
 * graphic registry to the root graphic registry with its z-index kept. The children and their
 * positions then go to KeyboardHandler.LJKijEWM8s. Finally the children become the selection,
 * through an undo action when an UndoService is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using AlignmentContext;
using BoundsHelpers;
using ElementOperations;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using UndoHost;

namespace UngroupGraphics
{
    internal class UngroupCommand : xRBjot9BvJEkIrU25md.DesignItemOperation
    {
        /// <summary>
        /// Builds the command from the first element of ClipboardCommandBase.PK1y5H7LOP(); First
        /// throws InvalidOperationException when that sequence is empty.
        /// </summary>
        public static void RunUngroup()
        {
            new UngroupCommand(ClipboardCommandBase.PK1y5H7LOP().First()).Execute();
        }

        public UngroupCommand(DesignItem item) : base(item)
        {
        }

        protected override string GetLabelText()
        {
            return "${res:取消组合}";
        }

        public override void Execute()
        {
            RolyuM0Voe(new Action(UngroupItems));
        }

        private void UngroupItems()
        {
            var services = KSIVbPNqBD().Services;
            var graphicsProvider = (IGraphicsProvider)ServiceContainerExtension.GetGraphicsProvider(services);
            var rootGraphicRegistry = (IRootGraphicRegistry)ServiceContainerExtension.jCWJHnE2xP(services);
            var groupGraphicRegistry = (IGroupGraphicRegistry)ServiceContainerExtension.uDvJQnCNuH(services);
            var ungroupedItems = new List<DesignItem>();

            var groupItem = KEoy6h7gjF().First();
            var graphicContainer = graphicsProvider.GetGraphic(groupItem) as IGraphicContainer;
            var groupBound = BoundsCalculator.xbR34iXdCc(groupItem);

            // Each child bound is shifted by the group bound's origin with its size unchanged: a
            // child at (10, 5) in a group bound at (100, 200) ends at (110, 205). ToArray fixes
            // these values before the deletions below run.
            var children = groupItem.ContentProperty.CollectionElements
                .Select(x => new ItemBounds<DesignItem, Rect>(x, BoundsCalculator.Fxa3FWomPj(groupItem, x)))
                .Select(x => new ItemBounds<DesignItem, Rect>(x.item, new Rect(x.pos.X + groupBound.X, x.pos.Y + groupBound.Y, x.pos.Width, x.pos.Height)))
                .ToArray();

            // The children are deleted before their group item, and both deletions use the
            // children array captured above for the later steps.
            DesignItemDeleter.a3y0KWeqJd(groupItem.ContentProperty.CollectionElements);
            DesignItemDeleter.a3y0KWeqJd(new DesignItem[] { groupItem });

            foreach (var item in children.Select(x => x.item))
            {
                ungroupedItems.Add(item);
                IGraphic graphic = graphicsProvider.GetGraphic(item);
                groupGraphicRegistry.UnregisterGroupGraphic(graphicContainer, item);
                // The z-index is read before RegisterRootGraphic and written back after it, so
                // each child keeps its value across the re-registration.
                int zIndex = DesignItemExtension.GetZIndex(item);
                rootGraphicRegistry.RegisterRootGraphic(graphic, item);
                DesignItemExtension.sftoVIylP(item, zIndex);
            }

            // Items and positions are passed as two arrays built from the same children array, so
            // index i of each refers to the same child.
            KeyboardHandler.LJKijEWM8s(KSIVbPNqBD().RootItem, children.Select(x => x.item).ToArray(), children.Select(x => x.pos).ToArray());
            CommitSelection(ungroupedItems);
        }

        private void CommitSelection(ICollection<DesignItem> items)
        {
            var undoService = KSIVbPNqBD().Services.GetService<UndoService>();
            // Without an UndoService the selection is set directly and nothing is recorded for
            // undo.
            if (undoService != null)
            {
                // The action selects the ungrouped items on Do and the first item of KEoy6h7gjF(),
                // the group item, on Undo.
                undoService.Execute(new UngroupUndoAction(this, KEoy6h7gjF().First(), items));
                return;
            }
            Select(items);
        }

        void Select(ICollection<DesignItem> items)
        {
            KSIVbPNqBD().Services.Selection.SetSelectedComponents(items);
        }

        private void Select(DesignItem item)
        {
            KSIVbPNqBD().Services.Selection.SetSelectedComponents(new[] { item });
        }

        private class UngroupUndoAction : ITransactionItem, IUndoAction
        {
            private readonly UngroupCommand owner;
            private readonly DesignItem groupItem;
            private readonly ICollection<DesignItem> affectedElements;

            public UngroupUndoAction(UngroupCommand owner, DesignItem groupItem, ICollection<DesignItem> affectedElements)
            {
                this.owner = owner;
                this.groupItem = groupItem;
                this.affectedElements = affectedElements;
            }

            public void Do()
            {
                owner.Select(affectedElements);
            }

            public void Undo()
            {
                owner.Select(groupItem);
            }

            public bool MergeWith(ITransactionItem item)
            {
                // Returning false means this action is never merged with another transaction item.
                return false;
            }

            public ICollection<DesignItem> AffectedElements
            {
                get { return this.affectedElements; }
            }

            public string Title
            {
                get { return "Select UnGroupedGraphics"; }
            }
        }
    }
}
