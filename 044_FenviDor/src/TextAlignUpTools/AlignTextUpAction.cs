/*
 * Moves the text inside the selected designer items up as a single grouped operation. A command
 * handler builds the action from the DesignContext selection. Execute4 then passes the affected
 * items to TextBlockHelper.ApplyToTextItems with two callbacks: one resets each TextBlock's
 * vertical alignment and margin, and the other calls MoveUp.
 */
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Operations.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.Hmi;
using FenviDor.GraphicsDesigner.Operations;
using Designer.Core;
using Services;

namespace TextAlignUpTools
{
    internal class AlignTextUpAction : DesignOperationBase
    {
        /// <summary>
        /// The parameter argument is unused, and a context that is not a DesignContext fails the
        /// cast with an InvalidCastException.
        /// </summary>
        public static void ExecuteUpAlign(object context, object parameter)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            new AlignTextUpAction(TextBlockHelper.GetSelectedItems((DesignContext)context)).Execute4();
        }

        /// <summary>
        /// Whether the command is enabled depends only on whether the helper finds text items in
        /// the context.
        /// </summary>
        public static bool CanExecuteUpAlign(object context, object parameter)
        {
            return TextBlockHelper.HasTextItems(context);
        }

        public AlignTextUpAction(ICollection<DesignItem> items) : base(items)
        { }
        public AlignTextUpAction(DesignItem d) : base(d)
        {

        }

        protected override string GetTitleKey()
        {
            return "${res:标签上移}";
        }


        /// <summary>
        /// Launches the behavior for the corresponding command.
        /// </summary>
        public override void Execute4()
        {
            RunInGroup(() =>
            {
                try
                {
                    // If any affected item has no parent, the return exits the group body before
                    // any item is changed.
                    foreach (DesignItem item in AffectedElements2())
                    {
                        if (item.Parent == null)
                        {
                            return;
                        }
                    }
                    // The empty catch below discards any exception thrown here.
                    TextBlockHelper.ApplyToTextItems(AffectedElements2(), Context(), (item, context) => UpdateX(item), (operation, context) => { operation.MoveUp(); });
                }
                catch { }
            });
        }

        

        /// <summary>
        /// Updates the position coordinate of this <see cref="TextBlock"/>.
        /// </summary>
        private static void UpdateX(Object item)
        {
            var textBlocks = TextBlockHelper.CollectTextBlocksOf(item).ToList();
            foreach (TextBlock textBlock in textBlocks)
            {
                var view = (FrameworkElement)((DesignItem)item).View;
                // This works on the vertical axis. The helper gets the block's current vertical
                // alignment and margin, its ActualHeight and the item's view ActualHeight, and
                // returns the new margin in Item1 and the new alignment in Item2.
                var calc = TextBlockHelper.NudgeVerticalMarginBack(textBlock.VerticalAlignment, textBlock.Margin, textBlock.ActualHeight, view.ActualHeight);
                textBlock.VerticalAlignment = calc.Item2;
                textBlock.Margin = calc.Item1;
            }
        }
    }
}
