/*
 * Provides two z-order commands for designer items, each built from one item or a collection and
 * run through its Execute4 override. The static Apply methods gather items with
 * NudgeOperation.GetAllItems, run the command and discard any exception. Both commands change
 * z-indices inside RunInGroup on AffectedElements2, and both use the graphics layer service taken
 * from Context().Services. Bring-to-front places every affected item above the previous maximum
 * z-index. Bring-forward swaps each affected item with the item that GetItemAbove reports.
 */
using System.Collections.Generic;
using System.Linq;
using App.Placement;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;
using ZOrder;

namespace ZOrderFront
{
	internal class BringToFrontCommand : ZOrderCommandBase
	{
        public static void ApplyBringToFront()
        {
            try
            {
                new BringToFrontCommand(NudgeOperation.GetAllItems()).Execute4();
            }
            catch
            {
            }
        }

		public BringToFrontCommand(ICollection<DesignItem> items)
            : base(items)
        {
        }
        public BringToFrontCommand(DesignItem item)
            : base(item)
        {
        }
        public override void Execute4()
        {
            RunInGroup(() =>
                               {
                                   //原有的最大的ZIndex
                                   int oldmaxzindex =
                                       ServiceContainerExtension.GetGraphicsLayerService(Context().Services).GetMaxZIndex();
                                   // New indices start one above the old maximum, and the items
                                   // are sorted ascending, so they keep their order among
                                   // themselves. For example, with a maximum of 5, items at z 2
                                   // and 4 become 6 and 7.
                                   int i = oldmaxzindex + 1;
                                   var listitems = AffectedElements2().OrderBy(item => DesignItemExtension.GetZIndex(item));

                                   foreach (var item in listitems)
                                   {
                                       
                                       DesignItemExtension.SetZIndex(item, i);
                                       i++;
                                   }
                              }
                );
        }

        protected override string GetTitleKey()
        {
            return "${res:置顶}";
        }

	}
}

namespace Forwarding
{
    internal class BringForwardCommand : ZOrderCommandBase
    {
        public static void ApplyForward()
        {
            try
            {
                new BringForwardCommand(NudgeOperation.GetAllItems()).Execute4();
            }
            catch
            {
            }
        }

        public BringForwardCommand(ICollection<DesignItem> items)
            : base(items)
        {
        }
        public BringForwardCommand(DesignItem item)
            : base(item)
        {
        }
        public override void Execute4()
        {
            // When CheckTopmostSelection returns true, the method returns before any z-index is
            // changed.
            if (CheckTopmostSelection())
            {
                return;
            }

            RunInGroup(()=>
                    {
                        // Handling the highest z-index first means each item swaps only after any
                        // affected item above it has already moved.
                        var items = AffectedElements2().OrderByDescending(item => DesignItemExtension.GetZIndex(item));

                        IGraphicsLayerService iglservice = ServiceContainerExtension.GetGraphicsLayerService(Context().Services);
                        foreach (var item in items)
                        {
                            int val = DesignItemExtension.GetZIndex(item);
                            var itemAbove = iglservice.GetItemAbove(item);
                            if (null != itemAbove)
                            {
                                int aboveVal = DesignItemExtension.GetZIndex(itemAbove);
                                // With equal values a plain swap would change nothing, so the item
                                // is given one more. For example, if both are at 3, itemAbove
                                // stays at 3 and the item becomes 4.
                                if (aboveVal == val)
                                {
                                    aboveVal++;
                                }

                                DesignItemExtension.SetZIndex(itemAbove, val);
                                DesignItemExtension.SetZIndex(item, aboveVal);
                            }
                        }
                      
                   }
                  );
        }

        protected override string GetTitleKey()
        {
            return "${res:向前一层}";
        }

    }
}
