/*
 * On first read, caches the default value of the IsInDesignMode attached property as registered
 * for FrameworkElement, and returns that cached value on every later read.
 */
using System.ComponentModel;
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows
{
    public class DesignTimeHelper
    {
        private static bool? _isInDesignMode;
        public static bool IsInDesignMode
        {
            get
            {
                if (!_isInDesignMode.HasValue)
                {
                    var prop = DesignerProperties.IsInDesignModeProperty;
                    _isInDesignMode
                        = (bool) DependencyPropertyDescriptor
                            .FromProperty(prop, typeof(FrameworkElement))
                            .Metadata.DefaultValue;
                }

                return _isInDesignMode.Value;
            }
        }
    }
}
