/*
 * A message wrapping one OperationAttrib value, passed to its constructor and exposed as a public
 * read-write property.
 */
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Hmi.Components.Parts.NumericChar.Message
{
    public class NumericCharOperationAttribChangedMessage
    {
        public NumericCharOperationAttribChangedMessage(OperationAttrib operationAttrib)
        {
            OperationAttrib = operationAttrib;
        }

        public OperationAttrib OperationAttrib { get; set; }
    }
}
