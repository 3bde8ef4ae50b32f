/*
 * Sets or clears underlining on the designer's unlocked items as one operation. Apply builds the
 * operation from a DesignContext and a boolean parameter, then runs Execute4. Execute4 wraps
 * ApplyUnderline in RunInGroup, so TextBlockHelper.SetUnderline acts on the affected elements
 * inside that group. CanApply reports availability through TextBlockHelper.HasFontTargets.
 */
using ICSharpCode.WpfDesign;
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner;
using Designer.Core;
using Services;

namespace SetFontUnderlineOps
{
	internal class UnderlineOperation : DesignOperationBase
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Apply(object context, object parameter)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			// The items come from the root service's unlocked items; parameter must be a boxed
			// bool, otherwise the unboxing cast throws.
			new UnderlineOperation(ServiceContainerExtension.GetRootService(((DesignContext)context).Services).GetUnlockedItems(), (bool)parameter).Execute4();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool CanApply(object context, object parameter)
		{
			return TextBlockHelper.HasFontTargets(context);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public UnderlineOperation(ICollection<DesignItem> items, bool underline) : base(items)
		{
			this.underline = underline;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Execute4()
		{
			this.RunInGroup(new Action(this.ApplyUnderline));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyUnderline()
		{
			TextBlockHelper.SetUnderline(this.AffectedElements2(), this.Context(), this.underline);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override string GetTitleKey()
		{
			// A false flag yields the removal title key and true yields the underline key.
			if (!this.underline)
			{
				return "${res:取消下划线}";
			}
			return "${res:下划线}";
		}

		private readonly bool underline;
	}
}
