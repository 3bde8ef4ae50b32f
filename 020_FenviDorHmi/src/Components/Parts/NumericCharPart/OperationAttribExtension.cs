/*
 * Converts the operation attribute between the HMI enum and its DTO in
 * FenviDor.Components.Parts.NumericCharPart. Both switches cover the same seventeen members and
 * return the member of the same name in the other enum. The members include the display and input
 * kinds; Const, Pointer, Plus and Dynamic; ReadWrite, ReadOnly and WriteOnly; NonNumeric; and
 * LeftZero, RightZero and ZeroFilled. Because matching is by name, the result does not depend on
 * how either enum numbers its members. Every listed member comes back as itself after ToDto and
 * then FromDto.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart
{
    using System;
    using FenviDor.Components.Parts.NumericCharPart;

    /// <summary>
    /// 类型 OperationAttribDTO 扩展类
    /// </summary>
    /// <remarks>
    /// 行为：共暴露 2 个接口，分别对接 DTO 和类型转换之间双向转换
    /// </remarks>
    public static class OperationAttribExtension
    {
        /// <summary>
        /// 将 <see cref="OperationAttrib"/> 转变为对应的 Dto
        /// </summary>
        public static FenviDor.Components.Parts.NumericCharPart.OperationAttribDto ToDto(this OperationAttrib operationAttrib)
        {
            // A switch compares whole values, so only a value equal to one of the seventeen listed
            // members is converted. A value built by combining members with bitwise OR matches a
            // case only if it happens to equal one of them; otherwise it throws.
            switch (operationAttrib)
            {
                // NumericDisplay, NumericInput, CharDisplay, CharInput and DateTimeInput are
                // separate cases, so a display attribute never becomes an input attribute in
                // conversion.
                case OperationAttrib.NumericDisplay:
                    return OperationAttribDto.NumericDisplay;
                case OperationAttrib.NumericInput:
                    return OperationAttribDto.NumericInput;
                case OperationAttrib.CharDisplay:
                    return OperationAttribDto.CharDisplay;
                case OperationAttrib.CharInput:
                    return OperationAttribDto.CharInput;
                case OperationAttrib.Const:
                    return OperationAttribDto.Const;
                case OperationAttrib.Pointer:
                    return OperationAttribDto.Pointer;
                case OperationAttrib.Plus:
                    return OperationAttribDto.Plus;
                case OperationAttrib.Dynamic:
                    return OperationAttribDto.Dynamic;
                // ReadWrite, ReadOnly and WriteOnly are each mapped on their own. WriteOnly comes
                // later in the list than the other two. This has no effect, because case order
                // does not change which case matches.
                case OperationAttrib.ReadWrite:
                    return OperationAttribDto.ReadWrite;
                case OperationAttrib.ReadOnly:
                    return OperationAttribDto.ReadOnly;
                case OperationAttrib.DateTimeInput:
                    return OperationAttribDto.DateTimeInput;
                case OperationAttrib.CodedChange:
                    return OperationAttribDto.CodedChange;
                case OperationAttrib.WriteOnly:
                    return OperationAttribDto.WriteOnly;
                case OperationAttrib.NonNumeric:
                    return OperationAttribDto.NonNumeric;
                // LeftZero, RightZero and ZeroFilled are distinct members and keep their identity
                // across the conversion.
                case OperationAttrib.LeftZero:
                    return OperationAttribDto.LeftZero;
                case OperationAttrib.RightZero:
                    return OperationAttribDto.RightZero;
                case OperationAttrib.ZeroFilled:
                    return OperationAttribDto.ZeroFilled;
                // This throws InvalidCastException for anything outside the seventeen members. A
                // member added to OperationAttrib without a case here fails when it is converted
                // instead of being mapped to another attribute.
                default:
                    throw new System.InvalidCastException("unknown type:" + operationAttrib.GetType() + "." + operationAttrib.ToString());
            }
        }

        /// <summary>
        /// 将 <see cref="OperationAttribDto"/> 转变为对应的类型
        /// </summary>
        public static FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib FromDto(this FenviDor.Components.Parts.NumericCharPart.OperationAttribDto operationAttribDto)
        {
            // This is the reverse mapping with the same seventeen cases, in the same order as
            // ToDto. Keeping the order aligned makes a missing or mismatched pair easy to spot.
            switch (operationAttribDto)
            {
                case OperationAttribDto.NumericDisplay:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.NumericDisplay;
                case OperationAttribDto.NumericInput:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.NumericInput;
                case OperationAttribDto.CharDisplay:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.CharDisplay;
                case OperationAttribDto.CharInput:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.CharInput;
                case OperationAttribDto.Const:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.Const;
                case OperationAttribDto.Pointer:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.Pointer;
                case OperationAttribDto.Plus:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.Plus;
                case OperationAttribDto.Dynamic:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.Dynamic;
                case OperationAttribDto.ReadWrite:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.ReadWrite;
                case OperationAttribDto.ReadOnly:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.ReadOnly;
                case OperationAttribDto.DateTimeInput:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.DateTimeInput;
                case OperationAttribDto.CodedChange:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.CodedChange;
                case OperationAttribDto.WriteOnly:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.WriteOnly;
                case OperationAttribDto.NonNumeric:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.NonNumeric;
                case OperationAttribDto.LeftZero:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.LeftZero;
                case OperationAttribDto.RightZero:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.RightZero;
                case OperationAttribDto.ZeroFilled:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.ZeroFilled;
                // An OperationAttribDto value outside the seventeen names throws here instead of
                // producing an HMI value.
                default:
                    throw new System.InvalidCastException("unknown type:" + operationAttribDto.GetType() + "." + operationAttribDto.ToString());
            }
        }
    }
}
