/*
 * Static command-style handlers that set or reset a color through the color service of a
 * DesignContext, paired with availability checks that both defer to ServiceTypeChecker.
 */
using System;
using System.Windows.Media;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using Services;

namespace ColorServices
{
    internal class ColorServiceHelper
    {
        public static void ApplyColor(object context, object parameter)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            // Context must be a DesignContext and parameter a boxed Color; other types make these
            // casts throw InvalidCastException.
            IColorService colorService = (IColorService)((DesignContext)context).Services.GetColorService();
            colorService.SetColor((Color)parameter);
        }

        public static bool IsColorApplicable(object context, object parameter)
        {
            // The parameter is ignored; availability depends only on the context.
            return ServiceTypeChecker.IsSupported(context);
        }

        public static void ResetColor(object context, object parameter)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            // Unlike ApplyColor no parameter is needed, so only the context is checked.
            IColorService colorService = (IColorService)((DesignContext)context).Services.GetColorService();
            colorService.ResetColor();
        }

        public static bool IsValidTarget(object context, object parameter)
        {
            return ServiceTypeChecker.IsSupported(context);
        }
    }
}
