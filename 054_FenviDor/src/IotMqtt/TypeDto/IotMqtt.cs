/*
 * Defines the enums for MQTT publishing settings: compression algorithm, attribute data types,
 * authentication, connection, device IDs, publish functions, storage, versions, push cycles,
 * timestamp formats, time zones and time units. None of these enums has a DataContract attribute.
 * Each member carries an EnumMember string equal to its name, and two push cycle members also
 * carry a Description. TimeFormatTypeDto here is distinct from FenviDor.HMI.TimeFormatTypeDto, so
 * code that sees both needs a qualified name.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace FenviDor.IotMqtt.TypeDto
{
    /// <summary>
    /// Brotli is the only member and therefore also 0, the value an unset field holds.
    /// </summary>
    public enum AlgorithmTypeDto
    {
        [EnumMember(Value = "Brotli")]
        Brotli
    }

    /// <summary>
    /// Int is 0. Numbers follow declaration order, so new members belong at the end to keep the
    /// numbers of existing members stable.
    /// </summary>
    public enum AttributeDataTypeDto
    {
        [EnumMember(Value = "Int")]
        Int,
        [EnumMember(Value = "Long")]
        Long,
        [EnumMember(Value = "Uint")]
        Uint,
        [EnumMember(Value = "Float")]
        Float,
        [EnumMember(Value = "Double")]
        Double,
        [EnumMember(Value = "String")]
        String,
        [EnumMember(Value = "Boolean")]
        Boolean,
        [EnumMember(Value = "Array")]
        Array,
        [EnumMember(Value = "Object")]
        Object,
        [EnumMember(Value = "Bcd_code")]
        Bcd_code,
        [EnumMember(Value = "Hex_code")]
        Hex_code,
        [EnumMember(Value = "Bin_code")]
        Bin_code,
        // Read by 027's MQTT dialog (other versions' names with no plain pairing).
        [EnumMember(Value = "YC")]
        YC,
        [EnumMember(Value = "YX")]
        YX,
        [EnumMember(Value = "LeiJiLiang")]
        LeiJiLiang,
        [EnumMember(Value = "Comb")]
        Comb,
        [EnumMember(Value = "Byte")]
        Byte,
        [EnumMember(Value = "WORD")]
        WORD,
        [EnumMember(Value = "Time")]
        Time,
        [EnumMember(Value = "UInt16")]
        UInt16,
        [EnumMember(Value = "UInt64")]
        UInt64,
        [EnumMember(Value = "REAL")]
        REAL,
        [EnumMember(Value = "DINT")]
        DINT,
        [EnumMember(Value = "BOOL_ARRAY")]
        BOOL_ARRAY,
        [EnumMember(Value = "INT_ARRAY")]
        INT_ARRAY,
        [EnumMember(Value = "DINT_ARRAY")]
        DINT_ARRAY,
        [EnumMember(Value = "SINT_ARRAY")]
        SINT_ARRAY,
        [EnumMember(Value = "Int16")]
        Int16,
        [EnumMember(Value = "Char")]
        Char,
        [EnumMember(Value = "BinData")]
        BinData,
        /// <summary>
        /// These members have the same non-ASCII text as both name and stored string, so files
        /// holding them need an encoding that can represent it, such as UTF-8.
        /// </summary>
        [EnumMember(Value = "自定义数组")]
        自定义数组,
        [EnumMember(Value = "字符数组")]
        字符数组,
        [EnumMember(Value = "二进制数组")]
        二进制数组,
        [EnumMember(Value = "Condition")]
        Condition,
        [EnumMember(Value = "GuidTypeID")]
        GuidTypeID,
        [EnumMember(Value = "TimeSpanTypeID")]
        TimeSpanTypeID,
        [EnumMember(Value = "NumericTypeID")]
        NumericTypeID,
        [EnumMember(Value = "CollectionTypeID")]
        CollectionTypeID,
        [EnumMember(Value = "DictionaryTypeID")]
        DictionaryTypeID,
        [EnumMember(Value = "StructureTypeID")]
        StructureTypeID,
        [EnumMember(Value = "Decimal")]
        Decimal,
        [EnumMember(Value = "DateTime")]
        DateTime
    }

    /// <summary>
    /// custom is 0 and the default, so an unset authentication type is custom, not SN.
    /// </summary>
    public enum AuthenticationTypeDto
    {
        [EnumMember(Value = "custom")]
        custom,
        [EnumMember(Value = "SN")]
        SN
    }

    public enum ConnectTypeDto
    {
        [EnumMember(Value = "TCPCConnect")]
        TCPCConnect,
        [EnumMember(Value = "TCPThicken")]
        TCPThicken
    }

    public enum DeviceIDTypeDto
    {
        [EnumMember(Value = "SN")]
        SN,
        [EnumMember(Value = "uuid")]
        uuid
    }

    /// <summary>
    /// Publishmonitorin is 0 and the default; the stored strings keep the exact casing of the
    /// member names.
    /// </summary>
    public enum FunctionTypeDto
    {
        [EnumMember(Value = "Publishmonitorin")]
        Publishmonitorin,
        [EnumMember(Value = "WriteMonitorin")]
        WriteMonitorin,
        // Read by 027's MQTT dialog (other versions' names with no plain pairing).
        [EnumMember(Value = "MonitorPoint")]
        MonitorPoint,
        [EnumMember(Value = "InternalVariable")]
        InternalVariable
    }

    /// <summary>
    /// Monitor is 0 and the default; TextMonitor is 2.
    /// </summary>
    public enum MonitorInternalTypeDto
    {
        [EnumMember(Value = "Monitor")]
        Monitor,

        [EnumMember(Value = "Internal")]
        Internal,
        // Read by 027's MQTT dialog (other versions' names with no plain pairing).
        [EnumMember(Value = "TextMonitor")]
        TextMonitor
    }

    public enum MqttStorageTypeDto
    {
        [EnumMember(Value = "Locality")]
        Locality,
        [EnumMember(Value = "SDCard")]
        SDCard,
        [EnumMember(Value = "UDisk")]
        UDisk
    }

    public enum MqttVersionTypeDto
    {
        [EnumMember(Value = "A")]
        A,
        [EnumMember(Value = "B")]
        B
    }

    public enum ProxyPlatformTypeDto
    {
        [EnumMember(Value = "Torvoto")]
        Torvoto
    }

    /// <summary>
    /// PeriodicPush is 0 and the default. The Description text on the other two members is separate
    /// from their EnumMember strings, and PeriodicPush has no Description.
    /// </summary>
    public enum PushCycleTypeDto
    {
        [EnumMember(Value = "PeriodicPush")]
        PeriodicPush,
        [Description("变化推送")]
        [EnumMember(Value = "ChangePush")]
        ChangePush,
        [Description("变量变化推送")]
        [EnumMember(Value = "VariableChangePush")]
        VariableChangePush,
    }

    /// <summary>
    /// Members are format tokens whose stored strings equal their names, so y, MM, mm and the unix
    /// variants keep their exact case. MM and mm differ only by case, so any lookup of these
    /// strings must be case-sensitive.
    /// </summary>
    public enum TimeFormatTypeDto
    {
        [EnumMember(Value = "y")]
        y,
        [EnumMember(Value = "MM")]
        MM,
        [EnumMember(Value = "dd")]
        dd,
        [EnumMember(Value = "hh")]
        hh,
        [EnumMember(Value = "mm")]
        mm,
        [EnumMember(Value = "ss")]
        ss,
        [EnumMember(Value = "ttt")]
        ttt,
        [EnumMember(Value = "unixlongmutc")]
        unixlongmutc,
        [EnumMember(Value = "unixlongsutc")]
        unixlongsutc,
        [EnumMember(Value = "unixstringmutc")]
        unixstringmutc,
        [EnumMember(Value = "unixstringsutc")]
        unixstringsutc,
        [EnumMember(Value = "unixfloatmutc")]
        unixfloatmutc
    }

    /// <summary>
    /// UTC is 0 and the default zone.
    /// </summary>
    public enum TimeZoneTypeDto
    {
        [EnumMember(Value = "UTC")]
        UTC,
        [EnumMember(Value = "Shanghai")]
        Shanghai
    }

    /// <summary>
    /// s is 0 and ms is 1, so an unset unit is s.
    /// </summary>
    public enum TimiUnitTypeDto
    {
        [EnumMember(Value = "s")]
        s,
        [EnumMember(Value = "ms")]
        ms
    }
}
