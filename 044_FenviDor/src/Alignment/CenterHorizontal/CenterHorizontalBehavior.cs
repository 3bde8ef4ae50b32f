/*
 * Centers the whole selection horizontally within the root item's effective width. All items move
 * by one shared offset, so their positions relative to each other are kept and vertical positions
 * are untouched.
 */
using System.Windows;
using System.Collections.Generic;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Services;
using FenviDor.GraphicsDesigner;
using Alignment.Core;
using App.Placement;
using DesignLayout;

namespace Alignment.CenterHorizontal
{
	/// <summary>
	/// 水平居中
	/// </summary>
	internal class CenterHorizontalBehavior : AlignmentBehaviorBase
	{
		#region public static methods

        public static void RunCenterHorizontal()
        {
            try
            {
                // If any item has no parent, the method returns without aligning, and the empty
                // catch discards any exception thrown during the run.
                foreach (DesignItem item in NudgeOperation.GetAllItems())
                {
                    if (item.Parent == null) return;
                }
                var op = new CenterHorizontalBehavior(NudgeOperation.GetAllItems());
                op.Execute4();
            }
            catch { }
        }
		#endregion
		
		#region Construct

        public CenterHorizontalBehavior(ICollection<DesignItem> items)
            : base(items)
        {
        }

        public CenterHorizontalBehavior(DesignItem item)
            : base(item)
		{
		}

		#endregion
		
		#region Overrides & event handlers

		protected override Vector ComputeOffset()
		{
			var rect = LayoutExtensions.GetUnionBounds(this.AffectedElements2());
			double rootWidth = this.Context().RootItem.GetEffectiveWidth();
			// The union of all affected bounds is centered against the root. Example: root width
			// 800, union X 100 and width 200 give (800 - 200) / 2 - 100 = 200, which places the
			// union at X 300 with 300 units free on each side.
			return new Vector((rootWidth - rect.Width) / 2 - rect.X, 0);
		}

		/// <summary>
		/// Gets the description of the command.
		/// </summary>
		protected override string GetTitleKey()
		{
			return "${res:水平居中}";
		}

		#endregion
	}
}
