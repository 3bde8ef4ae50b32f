/*
 * Turns a logic condition into one line of display text. It reads from a multi-binding whose first
 * value is the LogicConditionType and whose second and third values carry the bit and word
 * condition objects. A bit condition reads as the abbreviated address followed by ON or OFF. A
 * word condition compares the abbreviated address with operand A. When a relationship is set, it
 * adds the relationship name and a second comparison of the same address with operand B. Each
 * operand is either a variable abbreviated through the project services or a constant printed with
 * ToString.
 */
namespace FenviDor.Hmi.Components.Converters
{
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Services;
    using System;
    using System.Windows;
    using System.Windows.Data;
    using Common.LogicControlCondition;
    using ConditionControl;

    using Torvoto.Obdetor.Commons.Windows.Converters;

    using ICSharpCode.Core;

    using FenviDor.Hmi.Components.Common;
    using FenviDor.Hmi.Components.Parts;
    using FenviDor.Services.Fs;
    using System.Globalization;

    public class LogicContionItemToDescriptionConverter : IMultiValueConverter
    {
        //0:logicConditionType 1:bitContileCondition 2:wordContionCondition
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            // Exactly 14 bound values are required, even though only the first three are read
            // here.
            if (values.Length != 14 || services == null) { return string.Empty; }

            // Any condition type other than Bit is handled as a word condition.
            LogicConditionType conditionType = (LogicConditionType)values[0];
            var bitContileCondition = values[1] as BitLogicConditionInfo;
            var wordContionCondition = values[2] as WordLogicConditionInfo;
            if (conditionType == LogicConditionType.Bit)
            {
                if (bitContileCondition == null) { return string.Empty; }

                return AddressHelper.GetAbbreviation(
                        bitContileCondition.Address,
                        services.DeviceService,
                        services.AddressLabelService)
                    + " "
                    + (bitContileCondition.BitStatus == BitStatusType.On ? "ON" : "OFF");
            }

            if (wordContionCondition == null) { return string.Empty; }

            // The relationship is shown by its enum name as is, not through a localized resource.
            string relastionshipStr = wordContionCondition.WordCondition.Relationship.ToString();
            // A variable operand whose Variable is null contributes an empty string instead of an
            // abbreviation.
            string wordAStr = wordContionCondition.WordCondition.AValue.VariableType == VariableType.Variable
                                  ? wordContionCondition.WordCondition.AValue.Variable?.GetAbbreviation(
                                      services.DeviceService,
                                      services.AddressLabelService) ?? string.Empty
                                  : wordContionCondition.WordCondition.AValue.Constant.ToString();

            string cmportionAStr = wordContionCondition.WordCondition.ComparatorA.ToSymbol();

            string conditionAddress = AddressHelper.GetAbbreviation(
                wordContionCondition.Address,
                services.DeviceService,
                services.AddressLabelService);

            string wordBStr;
            string cmportionBStr;
            // With no relationship, operand B and comparator B are never read and stay empty.
            if (wordContionCondition.WordCondition.Relationship == RelationshipType.None)
            {
                wordBStr = string.Empty;
                cmportionBStr = string.Empty;
            }
            else
            {
                wordBStr = wordContionCondition.WordCondition.BValue.VariableType == VariableType.Variable
                                   ? wordContionCondition.WordCondition.BValue.Variable?.GetAbbreviation(
                                         services.DeviceService,
                                         services.AddressLabelService) ?? string.Empty
                                   : wordContionCondition.WordCondition.BValue.Constant.ToString();
                cmportionBStr = wordContionCondition.WordCondition.ComparatorB.ToSymbol();
            }

            // Suppose the abbreviation is D0, ToSymbol gives ">" and "<", and a relationship named
            // And is set, with constants 10 and 20. The result is then "D0 > 10 And D0 < 20". With
            // no relationship it is "D0 > 10 " with a trailing space.
            return wordContionCondition.WordCondition.Relationship != RelationshipType.None
                ? $"{conditionAddress} {cmportionAStr} {wordAStr} {relastionshipStr} {conditionAddress} {cmportionBStr} {wordBStr}"
                : $"{conditionAddress} {cmportionAStr} {wordAStr} ";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
