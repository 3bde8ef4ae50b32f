/*
 * Base for alignments that move every affected element by one offset. Execute4 gets the vector
 * from the subclass's ComputeOffset and applies it through a MoveItemsOperation inside RunInGroup.
 */
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using Torvoto.Presentation;
using Designer.Core;
using Placement.Move;

namespace Alignment.Core
{
	/// <summary>
	/// Changes the position of elements.
	/// </summary>
	internal abstract class AlignmentBehaviorBase : DesignOperationBase
	{
		#region Overrides & event handlers
		
		/// <summary>
		/// Applies the alignment to the specified objects.
		/// </summary>
		public override sealed void Execute4()
		{
			Vector transform = ComputeOffset();
			// A zero offset skips the group entirely, so nothing is moved.
			if (!DoubleUtil.IsZero(transform)) {
				RunInGroup(delegate() {
					foreach (DesignItem item in this.AffectedElements2()) {
						// Returning here leaves the delegate before the move, so a single
						// parentless element cancels the move for all of them.
						if (item.Parent == null) {
							return;
						}
					}

					// Start, Resize with the offset, and Commit run in this order before the using
					// block disposes the operation.
					using (var dp = new MoveItemsOperation(this.AffectedElements2())) {
						dp.Start();
						dp.Resize(transform);
						dp.Commit();
					}
				});
			}
		}
		#endregion

		#region Construct

        protected AlignmentBehaviorBase(ICollection<DesignItem> items)
            : base(items)
		{
		}

		protected AlignmentBehaviorBase(DesignItem item)
			: base(item)
		{
		}

        protected abstract Vector ComputeOffset();
		#endregion
	}
}
