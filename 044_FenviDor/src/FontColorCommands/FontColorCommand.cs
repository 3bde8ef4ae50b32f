/*
 * Applies one font color to the unlocked design items as a single grouped operation.
 * ExecuteSetFontColor builds the command from the root service's unlocked items and the Color
 * parameter, then Execute4 runs ApplyFontColor inside RunInGroup, which hands the affected
 * elements and the context to TextBlockHelper.SetFontColor2.
 */
using System;
using System.Collections.Generic;
using Designer.Core;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;
using System.Windows.Media;
using Services;

namespace FontColorCommands
{
	internal class FontColorCommand : DesignOperationBase
	{
		private readonly Color fontColor;

		public static void ExecuteSetFontColor(object context, object parameter)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			var designContext = (DesignContext)context;
			// A null or non-Color parameter makes the unboxing cast throw before any item is
			// touched.
			new FontColorCommand(designContext.Services.GetRootService().GetUnlockedItems(), (Color)parameter).Execute4();
		}

        public static bool CanExecuteSetFontColor(object context, object parameter)
        {
            return TextBlockHelper.HasFontTargets(context);
        }

		public FontColorCommand(ICollection<DesignItem> items, Color fontColor) : base(items)
		{
			this.fontColor = fontColor;
		}

		public override void Execute4()
		{
			RunInGroup(ApplyFontColor);
		}

		private void ApplyFontColor()
		{
			try
			{
				// An item without a parent stops the whole pass, leaving every item's color as it
				// was.
				foreach (DesignItem item in AffectedElements2())
				{
					if (item.Parent == null)
					{
						return;
					}
				}

				TextBlockHelper.SetFontColor2(AffectedElements2(), Context(), fontColor);
			}
			catch
			{
			}
		}

		protected override string GetTitleKey()
		{
			return "${res:设置字体颜色}";
		}
	}
}
