/*
 * Moves the selected labels left in a graphics designer. The static Execute and CanExecute pair is
 * the command entry: Execute builds an operation over the context's selected items and calls
 * Execute4, which passes HandleOperation to the base class's RunInGroup. HandleOperation gives the
 * affected items to TextBlockHelper.ApplyToTextItems with two callbacks. One shifts each text
 * block's margin and alignment, and the other calls MoveLeft on an IHandleTextOperation.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using Designer.Core;
using Services;
using FenviDor.GraphicsDesigner.Operations.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace HorizontalTextAlignment
{
    class HorizontalTextAlignmentOperation : DesignOperationBase
    {
        public static void ExecuteLabelMoveLeft(object context, object value)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            // A null context is rejected above, but a context that is not a DesignContext throws
            // InvalidCastException at this cast.
            new HorizontalTextAlignmentOperation(TextBlockHelper.GetSelectedItems((DesignContext)context)).Execute4();
        }

        public static bool CanExecuteLabelMoveLeft(object context, object value)
        {
            return TextBlockHelper.HasTextItems(context);
        }

        public HorizontalTextAlignmentOperation(ICollection<DesignItem> items) : base(items)
        {
        }

        public HorizontalTextAlignmentOperation(DesignItem item) : base(item)
        {
        }

        public override void Execute4()
        {
            RunInGroup(HandleOperation);
        }

        void HandleOperation()
        {
            // Any exception thrown inside, such as an InvalidCastException when an item's view is
            // not a FrameworkElement, is caught and dropped, so the caller sees no error.
            try
            {
                // If even one affected item has no parent, the whole operation stops here, not
                // just that item.
                foreach (var item in AffectedElements2())
                {
                    if (item.Parent == null)
                        return;
                }
                TextBlockHelper.ApplyToTextItems(AffectedElements2(), Context(), HandleAlignItem, HandleHandle);
            }
            catch
            {
            }
        }

        static void HandleAlignItem(DesignItem item, DesignContext context)
        {
            foreach (TextBlock textBlock in TextBlockHelper.CollectTextBlocksOf(item))
            {
                var view = (FrameworkElement)item.View;
                // The result is a pair, Item1 the new margin and Item2 the new alignment, worked
                // out from the block's current alignment, margin and width against the width of
                // the item's view.
                var margin = TextBlockHelper.NudgeHorizontalMargin(textBlock.HorizontalAlignment, textBlock.Margin, textBlock.ActualWidth, view.ActualWidth);
                textBlock.HorizontalAlignment = margin.Item2;
                textBlock.Margin = margin.Item1;
            }
        }

        static void HandleHandle(IHandleTextOperation operation, DesignContext context)
        {
            // For this kind of item the shift is left to its own MoveLeft rather than done by
            // editing text blocks here.
            operation.MoveLeft();
        }

        protected override string GetTitleKey()
        {
            return "${res:标签左移}";
        }
    }
}
