/*
 * Pairs a NumericalLogicTypeDto with a VariableDto operand for serialization.
 * NumericOperatorSettingDto.Default fills one with AND and a UInt16 constant 0 when the data type
 * is Hex16, Hex32, Binary16 or Binary32.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.NumericCharPart;

namespace FenviDor.Components.Parts.NumericCharNewPart
{
    #region LogicOperator
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "LogicOperator")]
    public class LogicOperatorDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public NumericalLogicTypeDto LogicType
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public VariableDto LogicValue
        {
            get;
            set;
        }
    }
    #endregion
}
