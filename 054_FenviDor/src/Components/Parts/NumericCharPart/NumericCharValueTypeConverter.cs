/*
 * Maps the part's constant-or-variable choice onto the shared VariableTypeDto through a stateless
 * static switch.
 */
using FenviDor.Components.Common;

namespace FenviDor.Components.Parts.NumericCharPart
{
    public class NumericCharValueTypeConverter
    {
        public static VariableTypeDto ConvertTo(NumericCharValueTypeDto numericCharValueType)
        {
            switch (numericCharValueType)
            {
                case NumericCharValueTypeDto.Constant:
                    return VariableTypeDto.Constant;
                case NumericCharValueTypeDto.Variable:
                    return VariableTypeDto.Variable;
                // Any value not listed is treated as Constant instead of raising an error.
                default:
                    return VariableTypeDto.Constant;
            }
        }
    }
}
