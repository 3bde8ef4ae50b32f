/*
 * Defines the shared enums for address kinds, comparison operators, data sampling mode and unit,
 * value data types and font alignment. Each has a DataContract name in the shared contract
 * namespace and EnumMember strings equal to the member names. Most use nameof, so a rename carries
 * the stored text along with it. Numeric values follow declaration order: each enum's first member
 * is what an unassigned field holds, and inserting a member mid-list renumbers the ones after it.
 * DataTypeDto keeps many differently spelled type names as separate members, several of which
 * differ only in letter case.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// Bit is 0 and the default address type. There is no Flags attribute and the values are
    /// sequential, so OR-ing two members yields a third: Word (1) | Number (2) = 3, which is
    /// Output.
    /// </summary>
    [DataContract(Name = "AddressType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum AddressTypeDto
    {
        [EnumMember(Value = nameof(Bit))]
        Bit,

        [EnumMember(Value = nameof(Word))]
        Word,

        [EnumMember(Value = nameof(Number))]
        Number,

        [EnumMember(Value = nameof(Output))]
        Output,

        [EnumMember(Value = nameof(Memory))]
        Memory,

        [EnumMember(Value = nameof(Direct))]
        Direct,

        [EnumMember(Value = nameof(R))]
        R,

        [EnumMember(Value = nameof(AcrossDevice))]
        AcrossDevice,

        [EnumMember(Value = nameof(WriteOnly))]
        WriteOnly,

        [EnumMember(Value = nameof(Normal))]
        Normal,

        [EnumMember(Value = nameof(Const))]
        Const,

        [EnumMember(Value = nameof(RetentiveMemory))]
        RetentiveMemory,

        [EnumMember(Value = nameof(Local))]
        Local,

        /// <summary>
        /// Local is 12 and Default is 13, so despite its name Default is not the value an
        /// unassigned field holds; that value is Bit.
        /// </summary>
        [EnumMember(Value = nameof(Default))]
        Default,

        /// <summary>
        /// Real (14) and Macro (21) share names with DataTypeDto members whose numbers differ (18
        /// and 29), so mapping between the two enums must go by name, not by cast.
        /// </summary>
        [EnumMember(Value = nameof(Real))]
        Real,

        [EnumMember(Value = nameof(Tag))]
        Tag,

        [EnumMember(Value = nameof(PlcHardwareAddress))]
        PlcHardwareAddress,

        [EnumMember(Value = nameof(NoticeHardwareAddress))]
        NoticeHardwareAddress,
        // Read by 027's MQTT dialog (other versions' names with no plain pairing).
        [EnumMember(Value = nameof(FromStation))]
        FromStation,
        /// <summary>
        /// DeviceAddress is 19; it and the members after it keep their numbers only while
        /// FromStation stays in place.
        /// </summary>
        [EnumMember(Value = nameof(DeviceAddress))]
        DeviceAddress,

        [EnumMember(Value = nameof(Angle))]
        Angle,

        [EnumMember(Value = nameof(Macro))]
        Macro,

        [EnumMember(Value = nameof(SystemVariable))]
        SystemVariable,

        [EnumMember(Value = nameof(IoAddress))]
        IoAddress,

        [EnumMember(Value = nameof(TemporaryStorageRegister))]
        TemporaryStorageRegister,

        /// <summary>
        /// IndirectBitAddress is last at 25, so new address types belong after it.
        /// </summary>
        [EnumMember(Value = nameof(IndirectBitAddress))]
        IndirectBitAddress
    }

    /// <summary>
    /// Less is 0, so an unset comparator is Less rather than Equal; Equal is 4 and NotEqual is 5.
    /// </summary>
    [DataContract(Name = "ComparatorType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ComparatorTypeDto
    {
        [EnumMember(Value = nameof(Less))]
        Less,

        [EnumMember(Value = nameof(Greater))]
        Greater,

        [EnumMember(Value = nameof(LessOrEqual))]
        LessOrEqual,

        [EnumMember(Value = nameof(GreaterOrEqual))]
        GreaterOrEqual,

        [EnumMember(Value = nameof(Equal))]
        Equal,

        [EnumMember(Value = nameof(NotEqual))]
        NotEqual
    }

    /// <summary>
    /// Cycle is 0 and Trigger is 1, so an unset mode is Cycle.
    /// </summary>
    [DataContract(Name = "DataMode", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DataModeDto
    {
        [EnumMember(Value = nameof(Cycle))]
        Cycle,

        [EnumMember(Value = nameof(Trigger))]
        Trigger,
    }

    /// <summary>
    /// Second is 0, so an unset sample unit is Second.
    /// </summary>
    [DataContract(Name = "DataSampleUnit", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DataSampleUnitDto
    {
        [EnumMember(Value = nameof(Second))]
        Second,

        [EnumMember(Value = nameof(Millisecond))]
        Millisecond,
    }

    /// <summary>
    /// UInt16 is 0 and therefore the default data type, while None sits far down the list. Several
    /// members are different spellings of familiar type names, such as Int16 and Short or Single
    /// and Float. Each is its own value with its own stored string, so any mapping over this enum
    /// has to list every spelling it accepts.
    /// </summary>
    [DataContract(Name = "DataType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DataTypeDto
    {
        [EnumMember(Value = nameof(UInt16))]
        UInt16,

        [EnumMember(Value = nameof(Int16))]
        Int16,

        [EnumMember(Value = nameof(UInt32))]
        UInt32,

        [EnumMember(Value = nameof(Int32))]
        Int32,

        [EnumMember(Value = nameof(BCD16))]
        BCD16,

        [EnumMember(Value = nameof(BCD32))]
        BCD32,

        [EnumMember(Value = nameof(Single))]
        Single,

        [EnumMember(Value = nameof(Double))]
        Double,

        [EnumMember(Value = nameof(String))]
        String,

        [EnumMember(Value = nameof(Hex16))]
        Hex16,

        [EnumMember(Value = nameof(Hex32))]
        Hex32,

        [EnumMember(Value = nameof(Binary16))]
        Binary16,

        [EnumMember(Value = nameof(Binary32))]
        Binary32,

        [EnumMember(Value = nameof(UInt64))]
        UInt64,

        [EnumMember(Value = nameof(Int64))]
        Int64,

        /// <summary>
        /// Bool is 15 and Bit is 16; Bool8, BitSign and Bits later are further separate members. A
        /// check for boolean-like types must therefore name each member it accepts.
        /// </summary>
        [EnumMember(Value = nameof(Bool))]
        Bool,

        [EnumMember(Value = nameof(Bit))]
        Bit,

        [EnumMember(Value = nameof(UShort))]
        UShort,

        /// <summary>
        /// Real (18) and REAL (88), like Long (21) and LONG (85) or ULong (22) and ULONG (86),
        /// differ only in letter case, and so do their stored strings. Parsing these strings must
        /// stay case-sensitive, or the two members of each pair cannot be told apart.
        /// </summary>
        [EnumMember(Value = nameof(Real))]
        Real,

        [EnumMember(Value = nameof(Int))]
        Int,

        [EnumMember(Value = nameof(UInt))]
        UInt,

        [EnumMember(Value = nameof(Long))]
        Long,

        [EnumMember(Value = nameof(ULong))]
        ULong,

        [EnumMember(Value = nameof(LLong))]
        LLong,

        [EnumMember(Value = nameof(ULLong))]
        ULLong,

        /// <summary>
        /// Word (25) and DWord (26) share names with AddressWidthTypeDto's Word and DWord, which
        /// are 1 and 2 there, so convert between the two enums by name, not by casting.
        /// </summary>
        [EnumMember(Value = nameof(Word))]
        Word,

        [EnumMember(Value = nameof(DWord))]
        DWord,

        [EnumMember(Value = nameof(Float))]
        Float,

        [EnumMember(Value = nameof(Hex))]
        Hex,

        [EnumMember(Value = nameof(Macro))]
        Macro,

        [EnumMember(Value = nameof(UDWord))]
        UDWord,

        [EnumMember(Value = nameof(DDWord))]
        DDWord,

        [EnumMember(Value = nameof(UDDWord))]
        UDDWord,

        [EnumMember(Value = nameof(LReal))]
        LReal,

        [EnumMember(Value = nameof(DateTime))]
        DateTime,

        [EnumMember(Value = nameof(HexStr))]
        HexStr,

        [EnumMember(Value = nameof(UWord))]
        UWord,

        [EnumMember(Value = nameof(Byte))]
        Byte,

        [EnumMember(Value = nameof(SByte))]
        SByte,

        [EnumMember(Value = nameof(Short))]
        Short,

        [EnumMember(Value = nameof(HexNumber))]
        HexNumber,

        [EnumMember(Value = nameof(BCD))]
        BCD,

        [EnumMember(Value = nameof(SignedDecimal))]
        SignedDecimal,

        [EnumMember(Value = nameof(SignedDoubleDecimal))]
        SignedDoubleDecimal,

        [EnumMember(Value = nameof(UnsignedDecimal))]
        UnsignedDecimal,

        [EnumMember(Value = nameof(UnsignedDoubleDecimal))]
        UnsignedDoubleDecimal,

        [EnumMember(Value = nameof(ASCII))]
        ASCII,

        [EnumMember(Value = nameof(SShort))]
        SShort,

        [EnumMember(Value = nameof(UDShort))]
        UDShort,

        [EnumMember(Value = nameof(SDShort))]
        SDShort,

        [EnumMember(Value = nameof(SInt))]
        SInt,

        [EnumMember(Value = nameof(UDLong))]
        UDLong,

        [EnumMember(Value = nameof(SDLong))]
        SDLong,

        [EnumMember(Value = nameof(Number))]
        Number,

        [EnumMember(Value = nameof(Bool8))]
        Bool8,

        [EnumMember(Value = nameof(W))]
        W,

        [EnumMember(Value = nameof(BitSign))]
        BitSign,

        [EnumMember(Value = nameof(BCDSign))]
        BCDSign,

        [EnumMember(Value = nameof(ThirtyTwoBCDSign))]
        ThirtyTwoBCDSign,

        /// <summary>
        /// Unlike its neighbours, BitPack uses a string literal rather than nameof. Renaming the
        /// member would leave its stored string as BitPack, while the other members' strings follow
        /// their names.
        /// </summary>
        [EnumMember(Value = "BitPack")]
        BitPack,

        [EnumMember(Value = nameof(GB2312))]
        GB2312,

        [EnumMember(Value = nameof(File))]
        File,

        [EnumMember(Value = nameof(PointerGroup))]
        PointerGroup,

        [EnumMember(Value = nameof(Enum))]
        Enum,

        [EnumMember(Value = nameof(SignedReal))]
        SignedReal,

        [EnumMember(Value = nameof(UnsignedReal))]
        UnsignedReal,

        [EnumMember(Value = nameof(Char))]
        Char,

        /// <summary>
        /// None is 67, not 0, so an unassigned data type holds UInt16 rather than None; code that
        /// uses None to mean "not set" must assign it explicitly.
        /// </summary>
        [EnumMember(Value = nameof(None))]
        None,

        [EnumMember(Value = nameof(FParameter))]
        FParameter,

        [EnumMember(Value = nameof(NumericChar))]
        NumericChar,

        [EnumMember(Value = nameof(Image))]
        Image,

        [EnumMember(Value = nameof(USINT))]
        USINT,

        [EnumMember(Value = nameof(UDINT))]
        UDINT,

        [EnumMember(Value = nameof(TIME))]
        TIME,

        [EnumMember(Value = nameof(QWord))]
        QWord,

        [EnumMember(Value = nameof(EWord))]
        EWord,

        [EnumMember(Value = nameof(QDWord))]
        QDWord,

        [EnumMember(Value = nameof(EDWord))]
        EDWord,

        [EnumMember(Value = nameof(Decimal))]
        Decimal,

        [EnumMember(Value = nameof(UD))]
        UD,

        [EnumMember(Value = nameof(DD))]
        DD,

        [EnumMember(Value = nameof(UW))]
        UW,

        [EnumMember(Value = nameof(DW))]
        DW,

        [EnumMember(Value = nameof(UL))]
        UL,

        [EnumMember(Value = nameof(DL))]
        DL,

        [EnumMember(Value = nameof(LONG))]
        LONG,

        [EnumMember(Value = nameof(ULONG))]
        ULONG,

        [EnumMember(Value = nameof(L))]
        L,

        [EnumMember(Value = nameof(REAL))]
        REAL,

        [EnumMember(Value = nameof(ULL))]
        ULL,

        [EnumMember(Value = nameof(LL))]
        LL,

        [EnumMember(Value = nameof(I))]
        I,

        [EnumMember(Value = nameof(F))]
        F,

        [EnumMember(Value = nameof(E))]
        E,

        [EnumMember(Value = nameof(Sum))]
        Sum,

        [EnumMember(Value = nameof(LWord))]
        LWord,

        [EnumMember(Value = nameof(Reversible))]
        Reversible,

        [EnumMember(Value = nameof(Binary))]
        Binary,

        [EnumMember(Value = nameof(BinaryInverse))]
        BinaryInverse,

        [EnumMember(Value = nameof(BitMask))]
        BitMask,

        [EnumMember(Value = nameof(ByteStream))]
        ByteStream,

        [EnumMember(Value = nameof(YMD))]
        YMD,

        [EnumMember(Value = nameof(HMS))]
        HMS,

        [EnumMember(Value = nameof(Bits))]
        Bits,
        // Read by 027's MQTT dialog (other versions' names with no plain pairing).
        [EnumMember(Value = nameof(STRUCT))]
        STRUCT,

        [EnumMember(Value = nameof(ByteWordDWordReal))]
        ByteWordDWordReal,

        [EnumMember(Value = nameof(ReverseLocalWord))]
        ReverseLocalWord,

        /// <summary>
        /// The member name and the stored string are the same non-ASCII text, so project files
        /// containing it need an encoding that can represent it, such as UTF-8.
        /// </summary>
        [EnumMember(Value = nameof(存储编辑值))]
        存储编辑值,

        [EnumMember(Value = nameof(TagDefined))]
        TagDefined,
        /// <summary>
        /// BINARY_32 is 109, and this run ends with UNSIGNED_16_VALUE at 118; the uppercase
        /// underscore spellings are kept in the stored strings.
        /// </summary>
        [EnumMember(Value = nameof(BINARY_32))]
        BINARY_32,
        [EnumMember(Value = nameof(SIGNED_32))]
        SIGNED_32,
        [EnumMember(Value = nameof(BINARY_32_INVERSE))]
        BINARY_32_INVERSE,
        [EnumMember(Value = nameof(SIGNED_32_INVERSE))]
        SIGNED_32_INVERSE,
        [EnumMember(Value = nameof(BINARY_8))]
        BINARY_8,
        [EnumMember(Value = nameof(SIGNED_8))]
        SIGNED_8,
        [EnumMember(Value = nameof(BINARY_16))]
        BINARY_16,
        [EnumMember(Value = nameof(SIGNED_16))]
        SIGNED_16,
        [EnumMember(Value = nameof(UNSIGNED_16))]
        UNSIGNED_16,
        [EnumMember(Value = nameof(UNSIGNED_16_VALUE))]
        UNSIGNED_16_VALUE,

        [EnumMember(Value = nameof(BitSwitch))]
        BitSwitch,

        [EnumMember(Value = nameof(ShortSwitch))]
        ShortSwitch,

        [EnumMember(Value = nameof(LongSwitch))]
        LongSwitch,

        [EnumMember(Value = nameof(LongBCD))]
        LongBCD,

        [EnumMember(Value = nameof(FloatABCD))]
        FloatABCD,

        [EnumMember(Value = nameof(DoubleABCD))]
        DoubleABCD,

        /// <summary>
        /// Other is 125 and is an ordinary member. Casting an undefined number to this enum yields
        /// that number, not Other.
        /// </summary>
        [EnumMember(Value = nameof(Other))]
        Other,

        [EnumMember(Value = nameof(AnalogInput))]
        AnalogInput,

        [EnumMember(Value = nameof(DoubleBit))]
        DoubleBit,

        [EnumMember(Value = nameof(DiGroup))]
        DiGroup,

        [EnumMember(Value = nameof(RecState))]
        RecState,

        [EnumMember(Value = nameof(Gray4))]
        Gray4,

        [EnumMember(Value = nameof(S7Bool))]
        S7Bool,

        [EnumMember(Value = nameof(S7Bcd))]
        S7Bcd,

        [EnumMember(Value = nameof(FixedBitReference))]
        FixedBitReference,

        [EnumMember(Value = nameof(WordBitField))]
        WordBitField,

        [EnumMember(Value = nameof(ComplexFloat))]
        ComplexFloat,

        [EnumMember(Value = nameof(LongWord))]
        LongWord,

        [EnumMember(Value = nameof(LongDWord))]
        LongDWord,

        [EnumMember(Value = nameof(LongInt16))]
        LongInt16,

        [EnumMember(Value = nameof(LongInt32))]
        LongInt32,

        [EnumMember(Value = nameof(Dint))]
        Dint,

        [EnumMember(Value = nameof(Octal16))]
        Octal16,

        /// <summary>
        /// Double32 and Float64 are separate members from Double and Single, each with its own
        /// stored string.
        /// </summary>
        [EnumMember(Value = nameof(Double32))]
        Double32,

        [EnumMember(Value = nameof(Float64))]
        Float64,

        [EnumMember(Value = nameof(Code))]
        Code,

        [EnumMember(Value = nameof(Bitmap))]
        Bitmap,

        [EnumMember(Value = nameof(UBCD))]
        UBCD,

        [EnumMember(Value = nameof(BCD_Bit))]
        BCD_Bit,

        [EnumMember(Value = nameof(UBCD_Bit))]
        UBCD_Bit,

        [EnumMember(Value = nameof(BYTE_String))]
        BYTE_String,

        [EnumMember(Value = nameof(Unicode_BIG_String))]
        Unicode_BIG_String,

        [EnumMember(Value = nameof(STRUCTTIME_BCD))]
        STRUCTTIME_BCD,

        /// <summary>
        /// STRUCTTIME is last at 152. Adding members after it keeps every existing number, while
        /// inserting one earlier shifts all the members that follow.
        /// </summary>
        [EnumMember(Value = nameof(STRUCTTIME))]
        STRUCTTIME,
    }

    /// <summary>
    /// Left is 0, so an unset alignment is Left rather than Center.
    /// </summary>
    [DataContract(Name = "FontAlignment", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum FontAlignmentDto
    {
        [EnumMember(Value = nameof(Left))]
        Left,

        [EnumMember(Value = nameof(Center))]
        Center,

        [EnumMember(Value = nameof(Right))]
        Right,
    }
}
