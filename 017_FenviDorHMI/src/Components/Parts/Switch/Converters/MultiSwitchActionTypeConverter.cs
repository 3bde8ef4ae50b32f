/*
 * Builds a summary caption for a switch from three bound values, read by position: the action
 * type, the execution condition type and the trigger condition settings. The condition type picks
 * the branch. An Action condition gives an action prefix plus the action's display name, and a
 * RegisterTrigger condition gives a trigger prefix plus the trigger condition's display name.
 * Every other combination, including unset inputs, yields an empty string.
 */
namespace FenviDor.Hmi.Components.Parts.Switch.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using FenviDor.Components.Parts.SwitchPart;
    using SwitchExecutionConditionType = FenviDor.Hmi.Components.Parts.SwitchPart.SwitchExecutionConditionType;
    using SwitchActionType = FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType;
    using System.Linq;
    using FenviDor.Services.Fs;

    public class MultiSwitchActionTypeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects at least three values; when none of the three sources has a value yet,
            // nothing is shown.
            if (values[0] == DependencyProperty.UnsetValue && values[1] == DependencyProperty.UnsetValue && values[2] == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }
            // Without a condition type neither branch can be chosen, so the result is empty even
            // if the action or the settings are set.
            if (values[1] != DependencyProperty.UnsetValue)
            {
                var conditionType = (SwitchExecutionConditionType)values[1];
                if (conditionType == SwitchExecutionConditionType.Action && values[0] != DependencyProperty.UnsetValue)
                {
                    var action = (SwitchActionType)values[0];
                    // The display name is the Value of the first SwitchActionTypeCollection entry
                    // whose key equals the action.
                    return StringParser.Parse("${res:FenviDor.Components.Parts.SwitchBitFunctionView.SwitchAction.Lable}") + SwitchActionTypeCollection.Fetch().FirstOrDefault(p => p.Key == action).Value;
                }
                if (conditionType == SwitchExecutionConditionType.RegisterTrigger && values[2] != DependencyProperty.UnsetValue)
                {
                    var settings = (SwitchTriggerConditionInfo)values[2];
                    // A null settings object still gets the trigger prefix, but with no condition
                    // name after it.
                    if (settings != null)
                    {
                        return StringParser.Parse("${res:FenviDor.Components.Parts.RegisterTrigger.Lable}") + FenviDor.Components.Parts.TouchSourcePart.TouchSourceTriggerConditionList.TriggerConditionList.FirstOrDefault(p => p.Key == settings.TriggerCondition).Value;
                    }
                    return StringParser.Parse("${res:FenviDor.Components.Parts.RegisterTrigger.Lable}");
                }
            }
            // Reached when the condition type is neither Action nor RegisterTrigger, or when the
            // value that branch needs is unset.
            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
