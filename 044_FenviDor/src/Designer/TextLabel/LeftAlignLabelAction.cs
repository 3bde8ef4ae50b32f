/*
 * Left-aligns the text labels selected in the designer. Apply builds the action from the selected
 * items of a DesignContext and calls Execute4, which passes DesignItemsEnableAlign to
 * RunIfSucceeded. That method first checks that every affected item has a parent. It then gives
 * TextBlockHelper.ApplyToTextItemsAny both HandleTextBlockAlignLeft and a call to AlignLeft on a
 * text operation. Each text block found gets Left horizontal alignment and zero left and right
 * margins, while its top and bottom margins are kept.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Designer.Core;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Operations.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using Services;

namespace Designer.TextLabel
{
	/// <summary>
	/// 标签左对齐
	/// </summary>
	internal class LeftAlignLabelAction : DesignOperationBase
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void Apply(object context, object parameter)
		{
			// A null context throws here; any other value is cast straight to DesignContext, so a
			// different type fails the cast.
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			new LeftAlignLabelAction(TextBlockHelper.GetSelectedItems((DesignContext)context)).Execute4();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static bool CanApply(object context, object parameter)
		{
			// The action is offered only when TextBlockHelper reports text items in the context.
			return TextBlockHelper.HasTextItems(context);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LeftAlignLabelAction(ICollection<DesignItem> items) : base(items)
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LeftAlignLabelAction(DesignItem item) : base(item)
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Execute4()
		{
			RunIfSucceeded(new Func<bool>(DesignItemsEnableAlign));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool DesignItemsEnableAlign()
		{
			try
			{
				var success = true;
				// One item without a parent ends the scan and skips the alignment entirely, yet
				// the method still returns true.
				foreach (var designItem in AffectedElements2())
				{
					if (designItem.Parent == null)
					{
						success = false;
						break;
					}
				}

				if (success == false)
				{
					return true;
				}

				// The result is true if any item handled by the callback changed, or if the
				// callback handles no item.
				return TextBlockHelper.ApplyToTextItemsAny(AffectedElements2(), Context(), (item, context) => HandleTextBlockAlignLeft(item),
					(operation, context) => operation.AlignLeft());
			}
			catch
			{
				// Any exception from the check or the alignment is swallowed and also reported as
				// true.
				return true;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static bool HandleTextBlockAlignLeft(object o)
		{
			bool result = false;

			foreach (TextBlock current in TextBlockHelper.CollectTextBlocksOf(o))
			{
				if (current.HorizontalAlignment != HorizontalAlignment.Left)
				{
					current.HorizontalAlignment = HorizontalAlignment.Left;
					result = true;
				}

				// The block's left and right margins are cleared so it sits flush left: a margin
				// of (4,2,6,3) becomes (0,2,0,3), and result turns true.
				Thickness marginOffset = current.Margin;
				if (IsMarginZero(marginOffset))
				{
					continue;
				}

				current.Margin = new Thickness(0.0, marginOffset.Top, 0.0, marginOffset.Bottom);
				result = true;
			}

			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static bool IsMarginZero(Thickness t)
		{
			// Only the horizontal sides are tested, through DoubleUtil.IsZero, so nonzero top or
			// bottom margins never count as a change.
			return DoubleUtil.IsZero(t.Left) && DoubleUtil.IsZero(t.Right);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override String GetTitleKey()
		{
			return "${res:标签左对齐}";
		}
	}
}
