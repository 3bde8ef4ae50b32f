/*
 * Translates the numeric/string part's own data type enum into the shared DataTypeDto through one
 * stateless static switch, so callers need no instance and no setup before calling it.
 */
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.NumericCharPart
{
    public class NumericCharDataTypeConverter
    {
        public static DataTypeDto ConvertTo(NumericCharDataTypeDto numericCharDataType)
        {
            // Most members map to the DataTypeDto value of the same name; Float becomes Single,
            // and Uint16/Uint32 become UInt16/UInt32 with different casing.
            switch (numericCharDataType)
            {
                case NumericCharDataTypeDto.BCD16:
                    return DataTypeDto.BCD16;
                case NumericCharDataTypeDto.BCD32:
                    return DataTypeDto.BCD32;
                case NumericCharDataTypeDto.Int16:
                    return DataTypeDto.Int16;
                case NumericCharDataTypeDto.Uint16:
                    return DataTypeDto.UInt16;
                case NumericCharDataTypeDto.Int32:
                    return DataTypeDto.Int32;
                case NumericCharDataTypeDto.Uint32:
                    return DataTypeDto.UInt32;
                case NumericCharDataTypeDto.Hex16:
                    return DataTypeDto.Hex16;
                case NumericCharDataTypeDto.Hex32:
                    return DataTypeDto.Hex32;
                case NumericCharDataTypeDto.Binary16:
                    return DataTypeDto.Binary16;
                case NumericCharDataTypeDto.Binary32:
                    return DataTypeDto.Binary32;
                case NumericCharDataTypeDto.Float:
                    return DataTypeDto.Single;
                case NumericCharDataTypeDto.Double:
                    return DataTypeDto.Double;
                // Any value not listed, such as an undefined integer cast to the enum, returns
                // UInt16 instead of throwing.
                default:
                    return DataTypeDto.UInt16;
            }
        }
    }
}
