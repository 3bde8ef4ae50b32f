/*
 * Centers the labels of the selected design items both horizontally and vertically. The static
 * execute/can-execute pair builds the operation from the DesignContext selection, and Execute4
 * passes MoveLabelsToCenter to RunInGroup. MoveLabelsToCenter hands the affected elements to
 * TextBlockHelper with two callbacks: the item callback centers each text block on both axes and
 * clears its margin, and the operation callback calls MoveCenter.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using Designer.Core;
using Services;
using FenviDor.GraphicsDesigner.Operations.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
#endregion

namespace HorizontalLabelCentering
{
    /// <summary>
    /// Moves the labels of the selected items to the center.
    /// </summary>
    internal class HorizontalCenterLabel : DesignOperationBase
    {
        #region operation implementation

        public static void ExecuteLabelMoveCenter(object context, object parameter)
        {
            // The next line casts the context to DesignContext, so a non-null context of any other
            // type throws an invalid cast exception.
            if (context == null) throw new ArgumentNullException("context");
            new HorizontalCenterLabel(TextBlockHelper.GetSelectedItems((DesignContext) context)).Execute4();
        }

        public static bool CanExecuteLabelMoveCenter(object context, object parameter)
        {
            return TextBlockHelper.HasTextItems(context);
        }

        public HorizontalCenterLabel(ICollection<DesignItem> items) : base(items)
        {
        }

        public HorizontalCenterLabel(DesignItem item) : base(item)
        {
        }

        public override void Execute4()
        {
            RunInGroup(new Action(MoveLabelsToCenter));
        }

        private void MoveLabelsToCenter()
        {
            // Any exception thrown while collecting or changing items is swallowed, so the command
            // ends silently with whatever changes were already made.
            try
            {
                // If any affected element has no parent, the method returns here and no item is
                // changed, including the items that do have a parent.
                foreach (var designItem in AffectedElements2())
                {
                    if (designItem.Parent == null)
                    {
                        return;
                    }
                }

                TextBlockHelper.ApplyToTextItems(
                    AffectedElements2(),
                    Context(),
                    (item, context) => ResetTextBlocks(item),
                    (operation, context) => operation.MoveCenter());
            }
            catch
            {
            }
        }

        private static void ResetTextBlocks(DesignItem item)
        {
            foreach (TextBlock block in TextBlockHelper.CollectTextBlocksOf(item))
            {
                block.HorizontalAlignment = HorizontalAlignment.Center;
                block.VerticalAlignment = VerticalAlignment.Center;
                // All four sides are cleared, so a block with margin (4,3,4,0) ends at (0,0,0,0)
                // and keeps no horizontal or vertical offset.
                block.Margin = new Thickness();
            }
        }

        #endregion

        protected override string GetTitleKey()
        {
            return "${res:标签左移}";
        }
    }
}
