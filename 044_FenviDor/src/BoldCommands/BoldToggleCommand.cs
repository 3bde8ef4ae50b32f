/*
 * Sets or clears bold on the unlocked design items as one grouped operation. ExecuteSetFontBold
 * builds the command over the root service's unlocked items and runs it, Execute4 wraps
 * ApplyFontWeight in RunInGroup, and GetTitleKey returns a title resource key chosen by the bold
 * flag.
 */
using System;
using System.Collections.Generic;
using Designer.Core;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;
using Services;

namespace BoldCommands
{
	internal class BoldToggleCommand : DesignOperationBase
	{
		private readonly bool isBold;

		public static void ExecuteSetFontBold(object context, object parameter)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			// A context that is not a DesignContext, or a parameter that is not a boxed bool,
			// makes these casts throw; a null parameter fails on unboxing.
			var designContext = (DesignContext)context;
			new BoldToggleCommand(designContext.Services.GetRootService().GetUnlockedItems(), (bool)parameter).Execute4();
		}

        public static bool CanExecuteSetFontBold(object context, object parameter)
        {
            return TextBlockHelper.HasFontTargets(context);
        }

		public BoldToggleCommand(ICollection<DesignItem> items, bool isBold) : base(items)
		{
			this.isBold = isBold;
		}

		public override void Execute4()
		{
			RunInGroup(ApplyFontWeight);
		}

		private void ApplyFontWeight()
		{
			try
			{
				// If any affected item has no parent, the method returns before SetBold, so no
				// item is changed.
				foreach (DesignItem item in AffectedElements2())
				{
					if (item.Parent == null)
					{
						return;
					}
				}

				TextBlockHelper.SetBold(AffectedElements2(), Context(), isBold);
			}
			catch
			{
			}
		}

		protected override string GetTitleKey()
		{
			if (!isBold)
			{
				return "${res:取消加粗}";
			}
			return "${res:加粗}";
		}
	}
}
