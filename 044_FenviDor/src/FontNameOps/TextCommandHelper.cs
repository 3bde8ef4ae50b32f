/*
 * Backs the font-family preview commands through the binding service: preview passes the
 * parameter's string form to ApplyFontFamily, and the cancel command calls ConfirmPreviewFont.
 * Both are enabled only when TextBlockHelper.HasFontTargets reports font targets for the context.
 */
using System;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;
using Services;

namespace FontNameOps
{
	internal class TextCommandHelper
	{
		public static void ExecutePreviewFontName(object context, object parameter)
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
			// Any non-null parameter is accepted, because ToString turns it into the name passed
			// on; a string parameter passes through unchanged.
			designContext.Services.GetBindingService().ApplyFontFamily(parameter.ToString());
		}

        public static bool CanExecutePreviewFontName(object context, object parameter)
        {
            return TextBlockHelper.HasFontTargets(context);
        }

		public static void ExecuteCancelPreviewFontName(object context, object parameter)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			var designContext = (DesignContext)context;
			designContext.Services.GetBindingService().ConfirmPreviewFont();
		}

        public static bool CanExecuteCancelPreviewFontName(object context, object parameter)
        {
            return TextBlockHelper.HasFontTargets(context);
        }
	}
}
