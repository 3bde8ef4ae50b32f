/*
 * Backs the font-color preview commands: preview passes the chosen Color to the notification
 * service's ApplyFontColor, and cancel calls AbortChangeGroup on the same service. Each CanExecute
 * method asks TextBlockHelper.HasFontTargets whether the context has font targets.
 */
using System;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;
using System.Windows.Media;
using Services;

namespace ColorCommands
{
	internal class ColorCommandHelper
	{
		public static void ExecutePreviewFontColor(object context, object parameter)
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
			// The parameter must be a boxed Color; any other type throws InvalidCastException
			// here.
			designContext.Services.GetNotificationService().ApplyFontColor((Color)parameter);
		}

        public static bool CanExecutePreviewFontColor(object context, object parameter)
        {
            return TextBlockHelper.HasFontTargets(context);
        }

		public static void ExecuteCancelPreviewFontColor(object context, object parameter)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			var designContext = (DesignContext)context;
			// No parameter check is made here, since the parameter is not used.
			designContext.Services.GetNotificationService().AbortChangeGroup();
		}

        public static bool CanExecuteCancelPreviewFontColor(object context, object parameter)
        {
            return TextBlockHelper.HasFontTargets(context);
        }
	}
}
