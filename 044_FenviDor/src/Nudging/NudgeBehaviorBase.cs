/*
 * Base for nudges that compute each item's new bounds inside a move placement operation and then
 * either commit or abort that operation.
 */
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;

namespace Nudging
{
	abstract class NudgeBehaviorBase : PlacementBehaviors.PlacementBehaviorBase
	{
		protected abstract Rect GetTargetBounds(PlacementInformation info);

		protected NudgeBehaviorBase(ICollection<DesignItem> items) : base(items)
		{
		}

		protected NudgeBehaviorBase(DesignItem item) : base(item)
		{
		}

		public sealed override void Execute()
		{
			Perform(() => {
				OnBeforeNudge();
				bool changed = false;
				// Items whose target equals their current bounds are left untouched; the operation
				// is committed only if at least one item changed, otherwise it is aborted and
				// ShouldSkipNudge, false unless overridden, gives the lambda's result.
				PlacementOperation operation = PlacementOperation.Start(GetItems(), PlacementType.Move);
				foreach (PlacementInformation info in operation.PlacedItems)
				{
					Rect target = GetTargetBounds(info);
					if (info.Bounds != target)
					{
						changed = true;
						info.Bounds = target;
						operation.CurrentContainerBehavior.SetPosition(info);
					}
				}
				if (changed)
				{
					operation.Commit();
					return true;
				}
				operation.Abort();
				return ShouldSkipNudge();
			});
		}

		protected virtual void OnBeforeNudge()
		{
		}

		protected virtual bool ShouldSkipNudge()
		{
			return false;
		}
	}
}
