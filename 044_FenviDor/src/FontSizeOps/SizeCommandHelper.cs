/*
 * Backs the font-size preview commands through the font size editor service: preview passes the
 * size to ApplyFontSize, and the cancel command calls ConfirmPreviewFontSize. Each is enabled only
 * when TextBlockHelper.HasFontTargets reports targets for the context.
 */
using System;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;
using Services;

namespace FontSizeOps
{
	internal class SizeCommandHelper
	{
		public static void ExecutePreviewFontSize(object context, object parameter)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			if (parameter == null)
			{
				throw new ArgumentNullException("parameter");
			}

			var designContext = (DesignContext)context;
			// The parameter must be a boxed double; a boxed int such as 12 throws
			// InvalidCastException on unboxing, so callers must pass 12.0.
			designContext.Services.GetFontSizeEditor().ApplyFontSize((double)parameter);
		}

        public static bool CanExecutePreviewFontSize(object context, object parameter)
        {
            return TextBlockHelper.HasFontTargets(context);
        }

		public static void ExecuteCancelPreviewFontSize(object context, object parameter)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			var designContext = (DesignContext)context;
			designContext.Services.GetFontSizeEditor().ConfirmPreviewFontSize();
		}

        public static bool CanExecuteCancelPreviewFontSize(object context, object parameter)
        {
            return TextBlockHelper.HasFontTargets(context);
        }
	}
}
