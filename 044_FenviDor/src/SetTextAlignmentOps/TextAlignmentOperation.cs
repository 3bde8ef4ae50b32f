/*
 * Applies a text alignment to the designer's unlocked items as one operation. Apply builds it from
 * a DesignContext and a TextAlignment parameter, and Execute4 runs ApplyAlignment inside
 * RunInGroup. ApplyAlignment then hands the affected elements to
 * TextBlockHelper.SetTextAlignment2. CanApply uses the same HasFontTargets check as the underline
 * operation.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner;
using System.Windows;
using ICSharpCode.WpfDesign;
using Designer.Core;
using Services;

namespace SetTextAlignmentOps
{
	internal class TextAlignmentOperation : DesignOperationBase
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Apply(object context, object parameter)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			new TextAlignmentOperation(ServiceContainerExtension.GetRootService(((DesignContext)context).Services).GetUnlockedItems(), (TextAlignment)parameter).Execute4();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool CanApply(object context, object parameter)
		{
			return TextBlockHelper.HasFontTargets(context);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TextAlignmentOperation(ICollection<DesignItem> items, TextAlignment alignment) : base(items)
		{
			this.alignment = alignment;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Execute4()
		{
			this.RunInGroup(new Action(this.ApplyAlignment));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyAlignment()
		{
			// Exceptions from the parent check or from SetTextAlignment2 are caught and not
			// rethrown, so a failure ends the operation silently.
			try
			{
				// If any affected item has no parent, the method returns before SetTextAlignment2
				// runs, so no item is changed.
				foreach (DesignItem designItem in this.AffectedElements2())
				{
					if (designItem.Parent == null)
					{
						return;
					}
				}
				TextBlockHelper.SetTextAlignment2(this.AffectedElements2(), this.Context(), this.alignment);
			}
			catch (Exception)
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override string GetTitleKey()
		{
			// Only Left, Right and Center have title keys; Justify or any other value throws
			// InvalidOperationException.
			switch (this.alignment)
			{
			case TextAlignment.Left:
				return "${res:左对齐}";
			case TextAlignment.Right:
				return "${res:右对齐}";
			case TextAlignment.Center:
				return "${res:居中}";
			default:
				throw new InvalidOperationException("未知的对齐方式。");
			}
		}

		private readonly TextAlignment alignment;
	}
}
