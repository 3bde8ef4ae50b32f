namespace FenviDor.Hmi
{
    /// <summary>
    /// The sixteen data types of an address value; DataTypeExtension maps them to DataTypeDto by name.
    /// </summary>
    public enum DataType
    {
        UInt16,
        Int16,
        UInt32,
        Int32,
        BCD16,
        BCD32,
        Single,
        Double,
        String,
        Hex16,
        Hex32,
        Binary16,
        Binary32,
        UInt64,
        Int64,
        Bool,
        // Read by AddressInfo's word-count switches.
        Bit,
        UShort,
        Real,
        Int,
        UInt,
        Long,
        ULong,
        LLong,
        ULLong,
        // Read by 017's NewAddressInfo and 019's AddressSelector.
        Word,
        DWord,
        Float,
        Hex,
        Macro,
        // Read by 004's DataTypeCollection.
        UDWord,
        DDWord,
        UDDWord,
        LReal,
        DateTime,
        HexStr,
        UWord,
        Byte,
        SByte,
        // Read by 004's DataTypeRange.
        Short,
        HexNumber,
        BCD,
        // Read by 004's OPCUAAddressSelectorInfo.
        SignedDecimal,
        SignedDoubleDecimal,
        UnsignedDecimal,
        UnsignedDoubleDecimal,
        ASCII,
        // Read by 004's GraphicsVisibilityConditionInfo.
        SShort,
        UDShort,
        SDShort,
        SInt,
        UDLong,
        SDLong,
        // Read by 013's Ethernet/Internet PLC and HMI models (the IP address and port variables).
        Number,
        Bool8,
        W,
        // Read by 036's FormulaDataInfoCollection (upgraded recipe columns), beside Bit.
        BitSign,
        BCDSign,
        ThirtyTwoBCDSign,
        BitPack,
        // Read by 007's project updater (string-like recipe data) and data-type helper (word counts).
        GB2312,
        File,
        PointerGroup,
        // Read by 017's NumericLimitInfo (an enum value's limits are kept as Int16).
        Enum,
        // Read by 017's numeric-operator pages (SignedReal, UnsignedReal, Char, None) and VariableInfo (FParameter, NumericChar).
        SignedReal,
        UnsignedReal,
        Char,
        None,
        FParameter,
        NumericChar,
        // Read by 044's NumericCharTextInfo (shown as "0", like Bool).
        Image,
        // Read by 004's MQTT monitor points (USINT, UDINT, TIME) and monitor-point model (QWord, EWord, QDWord, EDWord).
        USINT,
        UDINT,
        TIME,
        QWord,
        EWord,
        QDWord,
        EDWord,
        // Read by 019's NumberControl (its default).
        Decimal,
        // Read by 019's DataInputBox and NumericState (the number box's digit and range rules).
        UD,
        DD,
        UW,
        DW,
        UL,
        DL,
        LONG,
        ULONG,
        L,
        REAL,
        ULL,
        LL,
        I,
        F,
        E,
        // Read by 017's WordConditionInfo: a combined indicator's bit sum (its constants unbox as Int).
        Sum,
        // Read by 019's GraphicsConditionSetting (a word address's bit count: 64 and 2).
        LWord,
        Reversible,
        // Read by 058's data-sample page (a channel's CSV column limits).
        Binary,
        BinaryInverse,
        BitMask,
        ByteStream,
        YMD,
        HMS,
        // Read by 058's monitoring-register page (shows decimal places beside Bit).
        Bits,
        // Read by 027's MQTT dialog (other versions' names with no plain pairing).
        STRUCT,
        // The broad type 017's word notification reads a value as while its address has none.
        ByteWordDWordReal,
        // A word of reversed byte order that 017's query settings turn back into a plain word.
        ReverseLocalWord,
        // The type 008's trigger-condition builder gives a word condition's compare value ("stored edit value").
        存储编辑值,
        // The type 008's numeric entry gives a read address that names a PLC variable tag.
        TagDefined,
        // Read by 058's monitoring-register dialog (its digit limits); another version's names with no plain pairing.
        BINARY_32,
        SIGNED_32,
        BINARY_32_INVERSE,
        SIGNED_32_INVERSE,
        BINARY_8,
        SIGNED_8,
        BINARY_16,
        SIGNED_16,
        UNSIGNED_16,
        UNSIGNED_16_VALUE,
        // Read by 008's IoT/MQTT JSON build (IotMqttAccessors: the monitor points' type codes and value types), no plain pairing.
        BitSwitch,
        ShortSwitch,
        LongSwitch,
        LongBCD,
        FloatABCD,
        DoubleABCD,
        Other,
        AnalogInput,
        DoubleBit,
        DiGroup,
        RecState,
        // Read by 018's XY chart (a channel's data length): another version's names with no plain pairing.
        Gray4,
        S7Bool,
        S7Bcd,
        // Read by 018's history data (the channel shift check and a channel's default range): another version's names with no plain pairing.
        FixedBitReference,
        WordBitField,
        ComplexFloat,
        LongWord,
        LongDWord,
        LongInt16,
        LongInt32,
        Dint,
        // Read by 008's recipe data-convert dialog (a recipe field's data types), no plain pairing.
        Octal16,
        Double32,
        Float64,
        Code,
        Bitmap,
        // Read by 027's operation-log query page (the search register's word count): another version's names with no plain pairing.
        UBCD,
        BCD_Bit,
        UBCD_Bit,
        BYTE_String,
        Unicode_BIG_String,
        // Read by 027's history-data digit-range converter (time structures, 19 digits): another version's names with no plain pairing.
        STRUCTTIME_BCD,
        STRUCTTIME
    }
}
