/*
 * Holds a number that is either a fixed constant or read from an address, and turns it into the
 * runtime VariableDto by way of NumberTypeDtoExtension.ToVariableTypeDto.
 */
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Components.Common;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 数字
    /// </summary>
    [DataContract(Name = "NumberInfo", Namespace = DataContractConstants.Namespace)]
    public class NumberInfoDto
    {
        /// <summary>
        /// 数字的种类
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Type")]
        public NumberTypeDto Type { get; set; }

        /// <summary>
        /// 常数的值
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Constant")]
        public double Constant { get; set; }

        /// <summary>
        /// 变量的值
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Variable")]
        public AddressInfoDto Variable { get; set; }

        /// <summary>
        /// 启用表达式功能
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Enable")]
        public bool Enable { get; set; }

        public VariableDto ToVariableDto()
        {
            var result = new VariableDto
            {
                VariableType = Type.ToVariableTypeDto()
            };
            // ToVariableTypeDto returns only Constant or Variable and throws InvalidCastException
            // on anything else, so these two cases cover every result it can give.
            switch (result.VariableType)
            {
                // For example, Type Static with Constant 3.5 gives a constant 3.5 and no address.
                case VariableTypeDto.Constant:
                    result.Constant = Constant;
                    result.Variable = null;
                    break;
                // Constant is set to zero so that only the address carries the value. Enable is
                // not carried over in either case.
                case VariableTypeDto.Variable:
                    result.Constant = 0;
                    result.Variable = Variable.ToNewAddress();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Type is Constant with value 0, yet Variable already holds a word address, so a later
        /// change of Type to Variable does not find it null.
        /// </summary>
        public static NumberInfoDto Default()
        {
            return new NumberInfoDto
            {
                Type = NumberTypeDto.Constant,
                Constant = 0,
                Variable = AddressInfoDto.GetWordAddress()
            };
        }
    }
}
