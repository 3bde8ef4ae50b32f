/*
 * Converts DataType to and from DataTypeDto and derives three display facts about a data type: a
 * localized label, a maximum digit count and a size in 16-bit words. ToDto and FromDto are mirror
 * switches that pair members of the same name, so the numeric order of the two enums may differ. A
 * value missing from either list throws InvalidCastException. The three helpers take only DataType
 * and handle a small set of fixed-width types. For every other type they fall back to an empty
 * string, zero or one word. To label or size a DTO value, convert it with FromDto first.
 */
using System;
using FenviDor.Models.HMI;
using ICSharpCode.Core;

namespace FenviDor.Hmi
{
    public static class DataTypeExtension
    {
        /// <summary>
        /// Every case returns the DTO member with the identical name; nothing is merged or renamed.
        /// The map is therefore one to one, and FromDto(ToDto(x)) gives back x for each listed
        /// member.
        /// </summary>
        public static DataTypeDto ToDto(this DataType dataType)
        {
            // Adding a member to DataType means adding a case here and a matching case in FromDto.
            // A member present only in the enum reaches the default branch and throws at run time
            // rather than failing the build.
            switch (dataType)
            {
                // The first fifteen cases, UInt16 through Int64, are the types ToDataTypeString
                // labels. All of them except String also get a digit count and a word size from
                // the helpers below.
                case DataType.UInt16: return DataTypeDto.UInt16;
                case DataType.Int16: return DataTypeDto.Int16;
                case DataType.UInt32: return DataTypeDto.UInt32;
                case DataType.Int32: return DataTypeDto.Int32;
                case DataType.BCD16: return DataTypeDto.BCD16;
                case DataType.BCD32: return DataTypeDto.BCD32;
                case DataType.Single: return DataTypeDto.Single;
                case DataType.Double: return DataTypeDto.Double;
                // String maps straight across. The helpers give it a label but a digit count of
                // zero, and GetWordCount reports one word whatever its length.
                case DataType.String: return DataTypeDto.String;
                case DataType.Hex16: return DataTypeDto.Hex16;
                case DataType.Hex32: return DataTypeDto.Hex32;
                case DataType.Binary16: return DataTypeDto.Binary16;
                case DataType.Binary32: return DataTypeDto.Binary32;
                case DataType.UInt64: return DataTypeDto.UInt64;
                case DataType.Int64: return DataTypeDto.Int64;
                // Bool is mapped like any other member. ToDataTypeString labels it, but it has no
                // digit count and falls to the default size of one word.
                case DataType.Bool: return DataTypeDto.Bool;
                // Bit is a separate member from Bool in both enums and is passed through
                // unchanged. None of the display helpers handle it, so it gets an empty label,
                // zero figures and one word.
                case DataType.Bit: return DataTypeDto.Bit;
                case DataType.UShort: return DataTypeDto.UShort;
                case DataType.Real: return DataTypeDto.Real;
                case DataType.Int: return DataTypeDto.Int;
                case DataType.UInt: return DataTypeDto.UInt;
                case DataType.Long: return DataTypeDto.Long;
                case DataType.ULong: return DataTypeDto.ULong;
                case DataType.LLong: return DataTypeDto.LLong;
                case DataType.ULLong: return DataTypeDto.ULLong;
                case DataType.Word: return DataTypeDto.Word;
                case DataType.DWord: return DataTypeDto.DWord;
                case DataType.Float: return DataTypeDto.Float;
                case DataType.Hex: return DataTypeDto.Hex;
                case DataType.Macro: return DataTypeDto.Macro;
                case DataType.UDWord: return DataTypeDto.UDWord;
                case DataType.DDWord: return DataTypeDto.DDWord;
                case DataType.UDDWord: return DataTypeDto.UDDWord;
                case DataType.LReal: return DataTypeDto.LReal;
                case DataType.DateTime: return DataTypeDto.DateTime;
                case DataType.HexStr: return DataTypeDto.HexStr;
                case DataType.UWord: return DataTypeDto.UWord;
                case DataType.Byte: return DataTypeDto.Byte;
                case DataType.SByte: return DataTypeDto.SByte;
                case DataType.Short: return DataTypeDto.Short;
                case DataType.HexNumber: return DataTypeDto.HexNumber;
                case DataType.BCD: return DataTypeDto.BCD;
                case DataType.SignedDecimal: return DataTypeDto.SignedDecimal;
                case DataType.SignedDoubleDecimal: return DataTypeDto.SignedDoubleDecimal;
                case DataType.UnsignedDecimal: return DataTypeDto.UnsignedDecimal;
                case DataType.UnsignedDoubleDecimal: return DataTypeDto.UnsignedDoubleDecimal;
                case DataType.ASCII: return DataTypeDto.ASCII;
                case DataType.SShort: return DataTypeDto.SShort;
                case DataType.UDShort: return DataTypeDto.UDShort;
                case DataType.SDShort: return DataTypeDto.SDShort;
                case DataType.SInt: return DataTypeDto.SInt;
                case DataType.UDLong: return DataTypeDto.UDLong;
                case DataType.SDLong: return DataTypeDto.SDLong;
                case DataType.Number: return DataTypeDto.Number;
                case DataType.Bool8: return DataTypeDto.Bool8;
                case DataType.W: return DataTypeDto.W;
                case DataType.BitSign: return DataTypeDto.BitSign;
                case DataType.BCDSign: return DataTypeDto.BCDSign;
                case DataType.ThirtyTwoBCDSign: return DataTypeDto.ThirtyTwoBCDSign;
                case DataType.BitPack: return DataTypeDto.BitPack;
                case DataType.GB2312: return DataTypeDto.GB2312;
                case DataType.File: return DataTypeDto.File;
                case DataType.PointerGroup: return DataTypeDto.PointerGroup;
                case DataType.Enum: return DataTypeDto.Enum;
                case DataType.SignedReal: return DataTypeDto.SignedReal;
                case DataType.UnsignedReal: return DataTypeDto.UnsignedReal;
                case DataType.Char: return DataTypeDto.Char;
                // None is an ordinary member here: it maps to DataTypeDto.None and is not used as
                // a fallback for unknown values.
                case DataType.None: return DataTypeDto.None;
                case DataType.FParameter: return DataTypeDto.FParameter;
                case DataType.NumericChar: return DataTypeDto.NumericChar;
                case DataType.Image: return DataTypeDto.Image;
                case DataType.USINT: return DataTypeDto.USINT;
                case DataType.UDINT: return DataTypeDto.UDINT;
                case DataType.TIME: return DataTypeDto.TIME;
                case DataType.QWord: return DataTypeDto.QWord;
                case DataType.EWord: return DataTypeDto.EWord;
                case DataType.QDWord: return DataTypeDto.QDWord;
                case DataType.EDWord: return DataTypeDto.EDWord;
                case DataType.Decimal: return DataTypeDto.Decimal;
                case DataType.UD: return DataTypeDto.UD;
                case DataType.DD: return DataTypeDto.DD;
                case DataType.UW: return DataTypeDto.UW;
                case DataType.DW: return DataTypeDto.DW;
                case DataType.UL: return DataTypeDto.UL;
                case DataType.DL: return DataTypeDto.DL;
                case DataType.LONG: return DataTypeDto.LONG;
                case DataType.ULONG: return DataTypeDto.ULONG;
                case DataType.L: return DataTypeDto.L;
                case DataType.REAL: return DataTypeDto.REAL;
                case DataType.ULL: return DataTypeDto.ULL;
                case DataType.LL: return DataTypeDto.LL;
                case DataType.I: return DataTypeDto.I;
                case DataType.F: return DataTypeDto.F;
                case DataType.E: return DataTypeDto.E;
                case DataType.Sum: return DataTypeDto.Sum;
                case DataType.LWord: return DataTypeDto.LWord;
                case DataType.Reversible: return DataTypeDto.Reversible;
                case DataType.Binary: return DataTypeDto.Binary;
                case DataType.BinaryInverse: return DataTypeDto.BinaryInverse;
                case DataType.BitMask: return DataTypeDto.BitMask;
                case DataType.ByteStream: return DataTypeDto.ByteStream;
                case DataType.YMD: return DataTypeDto.YMD;
                case DataType.HMS: return DataTypeDto.HMS;
                case DataType.Bits: return DataTypeDto.Bits;
                case DataType.STRUCT: return DataTypeDto.STRUCT;
                case DataType.ByteWordDWordReal: return DataTypeDto.ByteWordDWordReal;
                case DataType.ReverseLocalWord: return DataTypeDto.ReverseLocalWord;
                // This member is matched by name like the rest. The identifier must be spelled
                // identically in both enums and in both switches for the round trip to hold.
                case DataType.存储编辑值: return DataTypeDto.存储编辑值;
                case DataType.TagDefined: return DataTypeDto.TagDefined;
                case DataType.BINARY_32: return DataTypeDto.BINARY_32;
                case DataType.SIGNED_32: return DataTypeDto.SIGNED_32;
                case DataType.BINARY_32_INVERSE: return DataTypeDto.BINARY_32_INVERSE;
                case DataType.SIGNED_32_INVERSE: return DataTypeDto.SIGNED_32_INVERSE;
                case DataType.BINARY_8: return DataTypeDto.BINARY_8;
                case DataType.SIGNED_8: return DataTypeDto.SIGNED_8;
                case DataType.BINARY_16: return DataTypeDto.BINARY_16;
                case DataType.SIGNED_16: return DataTypeDto.SIGNED_16;
                case DataType.UNSIGNED_16: return DataTypeDto.UNSIGNED_16;
                case DataType.UNSIGNED_16_VALUE: return DataTypeDto.UNSIGNED_16_VALUE;
                case DataType.BitSwitch: return DataTypeDto.BitSwitch;
                case DataType.ShortSwitch: return DataTypeDto.ShortSwitch;
                case DataType.LongSwitch: return DataTypeDto.LongSwitch;
                case DataType.LongBCD: return DataTypeDto.LongBCD;
                case DataType.FloatABCD: return DataTypeDto.FloatABCD;
                case DataType.DoubleABCD: return DataTypeDto.DoubleABCD;
                // Other is a named member with its own case, not a catch-all: values without a
                // case still reach the default branch and throw.
                case DataType.Other: return DataTypeDto.Other;
                case DataType.AnalogInput: return DataTypeDto.AnalogInput;
                case DataType.DoubleBit: return DataTypeDto.DoubleBit;
                case DataType.DiGroup: return DataTypeDto.DiGroup;
                case DataType.RecState: return DataTypeDto.RecState;
                case DataType.Gray4: return DataTypeDto.Gray4;
                case DataType.S7Bool: return DataTypeDto.S7Bool;
                case DataType.S7Bcd: return DataTypeDto.S7Bcd;
                case DataType.FixedBitReference: return DataTypeDto.FixedBitReference;
                case DataType.WordBitField: return DataTypeDto.WordBitField;
                case DataType.ComplexFloat: return DataTypeDto.ComplexFloat;
                case DataType.LongWord: return DataTypeDto.LongWord;
                case DataType.LongDWord: return DataTypeDto.LongDWord;
                case DataType.LongInt16: return DataTypeDto.LongInt16;
                case DataType.LongInt32: return DataTypeDto.LongInt32;
                case DataType.Dint: return DataTypeDto.Dint;
                case DataType.Octal16: return DataTypeDto.Octal16;
                case DataType.Double32: return DataTypeDto.Double32;
                case DataType.Float64: return DataTypeDto.Float64;
                case DataType.Code: return DataTypeDto.Code;
                case DataType.Bitmap: return DataTypeDto.Bitmap;
                case DataType.UBCD: return DataTypeDto.UBCD;
                case DataType.BCD_Bit: return DataTypeDto.BCD_Bit;
                case DataType.UBCD_Bit: return DataTypeDto.UBCD_Bit;
                case DataType.BYTE_String: return DataTypeDto.BYTE_String;
                case DataType.Unicode_BIG_String: return DataTypeDto.Unicode_BIG_String;
                case DataType.STRUCTTIME_BCD: return DataTypeDto.STRUCTTIME_BCD;
                case DataType.STRUCTTIME: return DataTypeDto.STRUCTTIME;
                // Reached only by values with no case above, such as an integer cast to DataType
                // or a member added to the enum but not to this list. The message carries the type
                // name and the value's ToString.
                default: throw new System.InvalidCastException("unknown type:" + dataType.GetType()?.ToString() + "." + dataType.ToString());
            }
        }

        /// <summary>
        /// Inverse of ToDto, case for case and in the same order. Keeping the two lists aligned
        /// lets a value pass through the DTO and come back unchanged.
        /// </summary>
        public static DataType FromDto(this DataTypeDto dataTypeDto)
        {
            // A DataTypeDto value with no case here cannot be converted back and throws. Each
            // member added to the DTO enum therefore needs a case in this switch too.
            switch (dataTypeDto)
            {
                case DataTypeDto.UInt16: return DataType.UInt16;
                case DataTypeDto.Int16: return DataType.Int16;
                case DataTypeDto.UInt32: return DataType.UInt32;
                case DataTypeDto.Int32: return DataType.Int32;
                case DataTypeDto.BCD16: return DataType.BCD16;
                case DataTypeDto.BCD32: return DataType.BCD32;
                case DataTypeDto.Single: return DataType.Single;
                case DataTypeDto.Double: return DataType.Double;
                case DataTypeDto.String: return DataType.String;
                case DataTypeDto.Hex16: return DataType.Hex16;
                case DataTypeDto.Hex32: return DataType.Hex32;
                case DataTypeDto.Binary16: return DataType.Binary16;
                case DataTypeDto.Binary32: return DataType.Binary32;
                case DataTypeDto.UInt64: return DataType.UInt64;
                case DataTypeDto.Int64: return DataType.Int64;
                case DataTypeDto.Bool: return DataType.Bool;
                case DataTypeDto.Bit: return DataType.Bit;
                case DataTypeDto.UShort: return DataType.UShort;
                case DataTypeDto.Real: return DataType.Real;
                case DataTypeDto.Int: return DataType.Int;
                case DataTypeDto.UInt: return DataType.UInt;
                case DataTypeDto.Long: return DataType.Long;
                case DataTypeDto.ULong: return DataType.ULong;
                case DataTypeDto.LLong: return DataType.LLong;
                case DataTypeDto.ULLong: return DataType.ULLong;
                case DataTypeDto.Word: return DataType.Word;
                case DataTypeDto.DWord: return DataType.DWord;
                case DataTypeDto.Float: return DataType.Float;
                case DataTypeDto.Hex: return DataType.Hex;
                case DataTypeDto.Macro: return DataType.Macro;
                case DataTypeDto.UDWord: return DataType.UDWord;
                case DataTypeDto.DDWord: return DataType.DDWord;
                case DataTypeDto.UDDWord: return DataType.UDDWord;
                case DataTypeDto.LReal: return DataType.LReal;
                case DataTypeDto.DateTime: return DataType.DateTime;
                case DataTypeDto.HexStr: return DataType.HexStr;
                case DataTypeDto.UWord: return DataType.UWord;
                case DataTypeDto.Byte: return DataType.Byte;
                case DataTypeDto.SByte: return DataType.SByte;
                case DataTypeDto.Short: return DataType.Short;
                case DataTypeDto.HexNumber: return DataType.HexNumber;
                case DataTypeDto.BCD: return DataType.BCD;
                case DataTypeDto.SignedDecimal: return DataType.SignedDecimal;
                case DataTypeDto.SignedDoubleDecimal: return DataType.SignedDoubleDecimal;
                case DataTypeDto.UnsignedDecimal: return DataType.UnsignedDecimal;
                case DataTypeDto.UnsignedDoubleDecimal: return DataType.UnsignedDoubleDecimal;
                case DataTypeDto.ASCII: return DataType.ASCII;
                case DataTypeDto.SShort: return DataType.SShort;
                case DataTypeDto.UDShort: return DataType.UDShort;
                case DataTypeDto.SDShort: return DataType.SDShort;
                case DataTypeDto.SInt: return DataType.SInt;
                case DataTypeDto.UDLong: return DataType.UDLong;
                case DataTypeDto.SDLong: return DataType.SDLong;
                case DataTypeDto.Number: return DataType.Number;
                case DataTypeDto.Bool8: return DataType.Bool8;
                case DataTypeDto.W: return DataType.W;
                case DataTypeDto.BitSign: return DataType.BitSign;
                case DataTypeDto.BCDSign: return DataType.BCDSign;
                case DataTypeDto.ThirtyTwoBCDSign: return DataType.ThirtyTwoBCDSign;
                case DataTypeDto.BitPack: return DataType.BitPack;
                case DataTypeDto.GB2312: return DataType.GB2312;
                case DataTypeDto.File: return DataType.File;
                case DataTypeDto.PointerGroup: return DataType.PointerGroup;
                case DataTypeDto.Enum: return DataType.Enum;
                case DataTypeDto.SignedReal: return DataType.SignedReal;
                case DataTypeDto.UnsignedReal: return DataType.UnsignedReal;
                case DataTypeDto.Char: return DataType.Char;
                case DataTypeDto.None: return DataType.None;
                case DataTypeDto.FParameter: return DataType.FParameter;
                case DataTypeDto.NumericChar: return DataType.NumericChar;
                case DataTypeDto.Image: return DataType.Image;
                case DataTypeDto.USINT: return DataType.USINT;
                case DataTypeDto.UDINT: return DataType.UDINT;
                case DataTypeDto.TIME: return DataType.TIME;
                case DataTypeDto.QWord: return DataType.QWord;
                case DataTypeDto.EWord: return DataType.EWord;
                case DataTypeDto.QDWord: return DataType.QDWord;
                case DataTypeDto.EDWord: return DataType.EDWord;
                case DataTypeDto.Decimal: return DataType.Decimal;
                case DataTypeDto.UD: return DataType.UD;
                case DataTypeDto.DD: return DataType.DD;
                case DataTypeDto.UW: return DataType.UW;
                case DataTypeDto.DW: return DataType.DW;
                case DataTypeDto.UL: return DataType.UL;
                case DataTypeDto.DL: return DataType.DL;
                case DataTypeDto.LONG: return DataType.LONG;
                case DataTypeDto.ULONG: return DataType.ULONG;
                case DataTypeDto.L: return DataType.L;
                case DataTypeDto.REAL: return DataType.REAL;
                case DataTypeDto.ULL: return DataType.ULL;
                case DataTypeDto.LL: return DataType.LL;
                case DataTypeDto.I: return DataType.I;
                case DataTypeDto.F: return DataType.F;
                case DataTypeDto.E: return DataType.E;
                case DataTypeDto.Sum: return DataType.Sum;
                case DataTypeDto.LWord: return DataType.LWord;
                case DataTypeDto.Reversible: return DataType.Reversible;
                case DataTypeDto.Binary: return DataType.Binary;
                case DataTypeDto.BinaryInverse: return DataType.BinaryInverse;
                case DataTypeDto.BitMask: return DataType.BitMask;
                case DataTypeDto.ByteStream: return DataType.ByteStream;
                case DataTypeDto.YMD: return DataType.YMD;
                case DataTypeDto.HMS: return DataType.HMS;
                case DataTypeDto.Bits: return DataType.Bits;
                case DataTypeDto.STRUCT: return DataType.STRUCT;
                case DataTypeDto.ByteWordDWordReal: return DataType.ByteWordDWordReal;
                case DataTypeDto.ReverseLocalWord: return DataType.ReverseLocalWord;
                case DataTypeDto.存储编辑值: return DataType.存储编辑值;
                case DataTypeDto.TagDefined: return DataType.TagDefined;
                case DataTypeDto.BINARY_32: return DataType.BINARY_32;
                case DataTypeDto.SIGNED_32: return DataType.SIGNED_32;
                case DataTypeDto.BINARY_32_INVERSE: return DataType.BINARY_32_INVERSE;
                case DataTypeDto.SIGNED_32_INVERSE: return DataType.SIGNED_32_INVERSE;
                case DataTypeDto.BINARY_8: return DataType.BINARY_8;
                case DataTypeDto.SIGNED_8: return DataType.SIGNED_8;
                case DataTypeDto.BINARY_16: return DataType.BINARY_16;
                case DataTypeDto.SIGNED_16: return DataType.SIGNED_16;
                case DataTypeDto.UNSIGNED_16: return DataType.UNSIGNED_16;
                case DataTypeDto.UNSIGNED_16_VALUE: return DataType.UNSIGNED_16_VALUE;
                case DataTypeDto.BitSwitch: return DataType.BitSwitch;
                case DataTypeDto.ShortSwitch: return DataType.ShortSwitch;
                case DataTypeDto.LongSwitch: return DataType.LongSwitch;
                case DataTypeDto.LongBCD: return DataType.LongBCD;
                case DataTypeDto.FloatABCD: return DataType.FloatABCD;
                case DataTypeDto.DoubleABCD: return DataType.DoubleABCD;
                case DataTypeDto.Other: return DataType.Other;
                case DataTypeDto.AnalogInput: return DataType.AnalogInput;
                case DataTypeDto.DoubleBit: return DataType.DoubleBit;
                case DataTypeDto.DiGroup: return DataType.DiGroup;
                case DataTypeDto.RecState: return DataType.RecState;
                case DataTypeDto.Gray4: return DataType.Gray4;
                case DataTypeDto.S7Bool: return DataType.S7Bool;
                case DataTypeDto.S7Bcd: return DataType.S7Bcd;
                case DataTypeDto.FixedBitReference: return DataType.FixedBitReference;
                case DataTypeDto.WordBitField: return DataType.WordBitField;
                case DataTypeDto.ComplexFloat: return DataType.ComplexFloat;
                case DataTypeDto.LongWord: return DataType.LongWord;
                case DataTypeDto.LongDWord: return DataType.LongDWord;
                case DataTypeDto.LongInt16: return DataType.LongInt16;
                case DataTypeDto.LongInt32: return DataType.LongInt32;
                case DataTypeDto.Dint: return DataType.Dint;
                case DataTypeDto.Octal16: return DataType.Octal16;
                case DataTypeDto.Double32: return DataType.Double32;
                case DataTypeDto.Float64: return DataType.Float64;
                case DataTypeDto.Code: return DataType.Code;
                case DataTypeDto.Bitmap: return DataType.Bitmap;
                case DataTypeDto.UBCD: return DataType.UBCD;
                case DataTypeDto.BCD_Bit: return DataType.BCD_Bit;
                case DataTypeDto.UBCD_Bit: return DataType.UBCD_Bit;
                case DataTypeDto.BYTE_String: return DataType.BYTE_String;
                case DataTypeDto.Unicode_BIG_String: return DataType.Unicode_BIG_String;
                case DataTypeDto.STRUCTTIME_BCD: return DataType.STRUCTTIME_BCD;
                case DataTypeDto.STRUCTTIME: return DataType.STRUCTTIME;
                // Same message format as ToDto, but built from the DTO enum's type, so the type
                // name in the message shows which direction failed.
                default: throw new System.InvalidCastException("unknown type:" + dataTypeDto.GetType()?.ToString() + "." + dataTypeDto.ToString());
            }
        }

        /// <summary>
        /// Builds a display label by resolving a "${res:...}" resource reference through
        /// StringParser.Parse. Only sixteen types have a label; every other type returns an empty
        /// string instead of throwing.
        /// </summary>
        public static string ToDataTypeString(this DataType dType)
        {
            switch (dType)
            {
                // The key suffixes run 0 to 14 in the same order as the first fifteen cases of
                // ToDto. For example, UInt16 uses DataType0, String uses DataType8 and Int64 uses
                // DataType14.
                case DataType.UInt16:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType0}");
                case DataType.Int16:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType1}");
                case DataType.UInt32:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType2}");
                case DataType.Int32:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType3}");
                case DataType.BCD16:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType4}");
                case DataType.BCD32:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType5}");
                case DataType.Single:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType6}");
                case DataType.Double:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType7}");
                case DataType.String:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType8}");
                case DataType.Hex16:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType9}");
                case DataType.Hex32:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType10}");
                case DataType.Binary16:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType11}");
                case DataType.Binary32:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType12}");
                case DataType.UInt64:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType13}");
                case DataType.Int64:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType14}");
                // Bool uses a named key instead of continuing the numbered series.
                case DataType.Bool:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataTypeBool}");
                // Bit, Word, Float and every other member without a case above get an empty label.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns how many characters a value of the type can take in its own notation. That means
        /// decimal digits for integer types, hex digits for Hex types, binary digits for Binary
        /// types and digits for BCD types. Every other type, including String and Bool, returns 0,
        /// so a caller that uses the result as a field width gets zero for those types.
        /// </summary>
        public static uint GetTypeMaxFigures(this DataType dType)
        {
            switch (dType)
            {
                // Each BCD digit takes four bits, so 16 bits hold 4 digits and 32 bits hold 8. For
                // example, the 16-bit pattern 0x1234 reads as 1234.
                case DataType.BCD16:
                    return 4;
                case DataType.BCD32:
                    return 8;
                // The largest UInt16, 65535, has 5 digits.
                case DataType.UInt16:
                    return 5;
                // The largest UInt32, 4294967295, has 10 digits.
                case DataType.UInt32:
                    return 10;
                // Int16 also gets 5 because its limit, 32767, has five digits; the sign is not
                // counted.
                case DataType.Int16:
                    return 5;
                // 2147483647, the Int32 limit, has 10 digits, the same count as UInt32.
                case DataType.Int32:
                    return 10;
                // A hex digit covers four bits, so 16 bits need 4 digits (FFFF) and 32 bits need 8
                // (FFFFFFFF).
                case DataType.Hex16:
                    return 4;
                case DataType.Hex32:
                    return 8;
                // One digit per bit: Binary16 shows up to 16 ones and zeros, and Binary32 up to
                // 32.
                case DataType.Binary16:
                    return 16;
                case DataType.Binary32:
                    return 32;
                case DataType.Single:
                    return 10;
                case DataType.Double:
                    return 19;
                case DataType.UInt64:
                    return 19;
                // The Int64 limit, 9223372036854775807, has 19 digits.
                case DataType.Int64:
                    return 19;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Gives the storage size of a value in 16-bit words, derived from the type's bit width.
        /// The 16-bit types take 1 word. The 32-bit integers, BCD32, Hex32, Binary32 and Single
        /// take 2. Double, UInt64 and Int64 take 4. Every other type, including String and Bool,
        /// reports 1, so the result reflects a real width only for these fourteen fixed-width
        /// types.
        /// </summary>
        public static int GetWordCount(this DataType dataType)
        {
            // 1 word = 16 bit
            int wordCount = 1;
            // The initial value of 1 is overwritten in every branch, default included, so the
            // result depends only on this switch.
            switch (dataType)
            {
                case DataType.UInt16:
                case DataType.Int16:
                case DataType.BCD16:
                case DataType.Hex16:
                case DataType.Binary16:
                    wordCount = 1;
                    break;
                case DataType.UInt32:
                case DataType.Int32:
                case DataType.BCD32:
                // Single is grouped with the 32-bit types because a single-precision float is 32
                // bits: 32 / 16 = 2 words.
                case DataType.Single:
                case DataType.Hex32:
                case DataType.Binary32:
                    wordCount = 2;
                    break;
                // Double is 64 bits, so 64 / 16 = 4 words, the same as the 64-bit integers.
                case DataType.Double:
                case DataType.UInt64:
                case DataType.Int64:
                    wordCount = 4;
                    break;
                // A String of any length lands here and counts as one word, so this method cannot
                // be used to size strings.
                default:
                    wordCount = 1;
                    break;
            }
            return wordCount;
        }
    }
}
