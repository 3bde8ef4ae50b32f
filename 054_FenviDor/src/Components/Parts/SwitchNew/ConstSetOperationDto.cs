/*
 * Describes a word-switch operation that writes a preset value, with an optional encoding, and
 * builds its starting state from the word function type.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using FenviDor.Components.Common;
using FenviDor.Components.Common.Encoding;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;

namespace FenviDor.Components.Parts.SwitchNew
{
    [DataContract(Name = "ConstSetOperation", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class ConstSetOperationDto
    {
        [DataMember(Name = "ConstSet", EmitDefaultValue = false)]
        public VariableDto ConstSet { get; set; }

        [DataMember(Name = "Encoding", EmitDefaultValue = false)]
        public EncodingDto Encoding { get; set; }

        /// <summary>
        /// Only the Constant and ASCII function types have a default. The numeric case starts from
        /// constant 0 with no encoding, while ASCII starts from an empty string with an encoding
        /// limited to ASCII. Any other type, such as Add, throws InvalidEnumArgumentException with
        /// the type name in its message, so callers must pass one of these two.
        /// </summary>
        public static ConstSetOperationDto Default(SwitchWordFuncTypeDto type)
        {
            switch (type)
            {
                case SwitchWordFuncTypeDto.Constant:
                    return new ConstSetOperationDto { ConstSet = new VariableDto { VariableType = VariableTypeDto.Constant, Constant = 0 } };
                case SwitchWordFuncTypeDto.ASCII: 
                    return new ConstSetOperationDto { ConstSet = new VariableDto { VariableType = VariableTypeDto.Constant, Constant = string.Empty }, Encoding = new EncodingDto { IsOnlyAscii=true}};
                default:
                    throw new InvalidEnumArgumentException("Unsupport function type:" + type.ToString());
            }
        }
    }
}
