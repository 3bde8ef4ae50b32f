/*
 * Registers a "$newValue" special value with Caliburn's MessageBinder, so action messages can pass
 * the NewValue of a RoutedPropertyChangedEventArgs<object> event.
 */
namespace FenviDor.HMI
{
    using System.Windows;

    using Caliburn.Micro;

    public class InitializationTaskForCmEventArgs : IInitializationTask
    {
        #region Public Methods and Operators

        public void Execute()
        {
            // SpecialValues is a dictionary, so running this twice throws on the duplicate key.
            MessageBinder.SpecialValues.Add(
                "$newValue",
                context =>
                {
                    if (context == null || context.EventArgs == null)
                    {
                        return null;
                    }

                    // Any other event-args type makes this cast throw.
                    return ((RoutedPropertyChangedEventArgs<object>)context.EventArgs).NewValue;
                });
        }

        #endregion
    }
}
