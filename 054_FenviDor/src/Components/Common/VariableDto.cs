using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Common
{
    /// <summary>
    /// Default sets VariableType to Constant, while IsConstant comes from the caller, so the two
    /// can disagree.
    /// </summary>
    [DataContract(Name = "Variable", Namespace = DataContractConstants.Namespace)]
    public class VariableDto
    {
        [DataMember(Name = "VariableType", EmitDefaultValue = false)]
        public VariableTypeDto VariableType { get; set; }

        /// <summary>
        /// 定数の値を格納する。
        /// </summary>
        [DataMember(Name = "Constant", EmitDefaultValue = false)]
        public object Constant { get; set; }

        /// <summary>
        /// 変数の場合のアドレス情報
        /// </summary>
        [DataMember(Name = "Variable", EmitDefaultValue = false)]
        public AddressDto Variable { get; set; }

        /// <summary>
        /// 定数を使用するかのフラグ
        /// </summary>
        [DataMember(Name = "IsConstant", EmitDefaultValue = false)]
        public bool IsConstant { get; set; }

        /// <summary>
        /// The parameter named IsConstant is copied into the IsConstant property of the same name; left out, the constant is used.
        /// </summary>
        public static VariableDto Default(bool IsConstant = true)
        {
            // A word address with BCD16 data is set up even when the constant is used, so Variable
            // is never null on a default object.
            return new VariableDto
            {
                VariableType = VariableTypeDto.Constant,
                Constant = new object(),
                Variable = new AddressDto
                {
                    AddressType = AddressTypeDto.Word,
                    DataType = DataTypeDto.BCD16
                },
                IsConstant = IsConstant
            };
        }
    }
}
