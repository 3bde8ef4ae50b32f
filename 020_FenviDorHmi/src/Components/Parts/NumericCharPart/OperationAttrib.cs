using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Hmi.Components.Parts.NumericCharPart {
    /// <summary>
    /// The Display members only read. The Input members also use the write address when read and
    /// write addresses differ.
    /// </summary>
    public enum OperationAttrib {
        [ResourceKey("FenviDor.Components.Parts.NumericCharPart.OperationAttrib.NumericDisplay")]
        NumericDisplay,
        [ResourceKey("FenviDor.Components.Parts.NumericCharPart.OperationAttrib.NumericInput")]
        NumericInput,
        [ResourceKey("FenviDor.Components.Parts.NumericCharPart.OperationAttrib.CharDisplay")]
        CharDisplay,
        [ResourceKey("FenviDor.Components.Parts.NumericCharPart.OperationAttrib.CharInput")]
        CharInput,
        // Read by 017's NewFontInfo, whose font rules exempt these two modes.
        Const,
        Pointer,
        // Read by 044's NumericCharViewModel: the modes whose text block uses the character setting.
        Plus,
        Dynamic,
        // Read by 017's NumericCharKeyBoardViewModel (IsVisible), 008's PropertyAccessors and 044's NumericCharTextInfo.
        ReadWrite,
        ReadOnly,
        // Read by 008's numeric entry record: the two modes that clear scientific notation.
        DateTimeInput,
        CodedChange,
        // Read by 056's HMI replace service: with ReadWrite, the modes that may be operated (their enable conditions are repointed).
        WriteOnly,
        // Read by 027's NumericCharFontViewModel: the display modes that show the monospace and
        // graphic-font settings.
        NonNumeric,
        LeftZero,
        RightZero,
        ZeroFilled
    }
}
