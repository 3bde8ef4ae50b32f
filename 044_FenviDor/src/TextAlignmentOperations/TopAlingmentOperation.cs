/*
 * Aligns text to the top for the design items taken from a DesignContext. For each item, its text
 * blocks get top vertical alignment, and their top and bottom margins are set to zero. EachItem is
 * also given a second callback that calls AlignTop on an operation. Execute hands Exec a lambda
 * that returns whether the text-block pass reported a change.
 */
using System;
using System.Collections.Generic;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Operations.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using System.Windows;

namespace TextAlignmentOperations
{
    class TopAlingmentOperation : AlignmentOperationBase
    {
        protected override string GetLabel ()
        {
            return "${res:标签上对齐}";
        }

        public static void RunOnContext (object sender, object e)
        {
            if (sender == null)
                throw new ArgumentNullException ("context");

            // The sender is cast to DesignContext, so any other sender type throws
            // InvalidCastException.
            new TopAlingmentOperation (DesignOperations.GetItems ((DesignContext) sender)).Execute ();
        }

        public static bool CanRun (object sender, object e)
        {
            return DesignOperations.CanExec (sender);
        }

        public TopAlingmentOperation (ICollection<DesignItem> items) : base (items)
        {
            
        }

        public TopAlingmentOperation (DesignItem item) : base (item)
        {
            
        }

        public override void Execute ()
        {
            Exec (() =>
            {
                // Starts as true, so true is returned when no text-block callback runs. Each
                // callback that does run replaces the value.
                bool result = true;
                DesignOperations.EachItem (Items, (DesignContext) Context,
                                           (item, context) =>
                                           result = HandleTopOperation (item),
                                           (operation, context) => operation.AlignTop ());
                return result;
            });
        }

        /// <summary>
        /// Returns true if any text block's alignment or margin was changed. For example, Margin
        /// (4,3,4,2) becomes (4,0,4,0) and the method returns true. A block that is already
        /// top-aligned with zero top and bottom returns false, and so does an item with no text
        /// blocks.
        /// </summary>
        static bool HandleTopOperation (object a)
        {
            bool original = false;
            foreach (TextBlock tb in DesignOperations.GetTextBlocks (a))
            {
                if (tb.VerticalAlignment != VerticalAlignment.Top)
                {
                    tb.VerticalAlignment = VerticalAlignment.Top;
                    original = true;
                }

                Thickness thickness = tb.Margin;

                // Left and right are kept. The margin is rewritten only when top or bottom is
                // nonzero, so blocks that need no change are not flagged as changed.
                if (IsZeroMargin (thickness))
                    continue;

                tb.Margin = new Thickness (thickness.Left, 0, thickness.Right, 0);
                original = true;
            }
            return original;
        }

        static bool IsZeroMargin (Thickness a)
        {
            return DoubleUtil.IsZero (a.Top) && DoubleUtil.IsZero (a.Bottom);
        }
    }
}
