/*
 * A message carrying one DataType value, given to the constructor and still writable afterwards
 * through its public setter.
 */
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Hmi.Components.Parts.NumericChar.Message
{
    public class NumericCharDataTypeChangedMessage
    {
        public NumericCharDataTypeChangedMessage(DataType datatype)
        {
            DataType = datatype;
        }

        public DataType DataType { get; set; }
    }
}
