/*
 * Names the data types an MQTT attribute value can take. Every member has an implicit value
 * counting up from Int at 0, so Bin_code is 11 and YC is 12. Inserting or removing a member shifts
 * the value of each later one.
 */
using System;

namespace FenviDor.Components.Parts.IOT.MQTT.Common
{
    /// <summary>
    /// int，long，uint，float，double，string，boolean，array，object
    /// </summary>
    public enum AttributeDataType
    {
        [System.ComponentModel.Description("Int")]
        Int,
        [System.ComponentModel.Description("Long")]
        Long,
        [System.ComponentModel.Description("Uint")]
        Uint,
        [System.ComponentModel.Description("Float")]
        Float,
        [System.ComponentModel.Description("Double")]
        Double,
        [System.ComponentModel.Description("String")]
        String,
        [System.ComponentModel.Description("Boolean")]
        Boolean,
        [System.ComponentModel.Description("Array")]
        Array,
        [System.ComponentModel.Description("Object")]
        Object,
        [System.ComponentModel.Description("Bcd_code")]
        Bcd_code,
        [System.ComponentModel.Description("Hex_code")]
        Hex_code,
        [System.ComponentModel.Description("Bin_code")]
        Bin_code,
        // Read by 027's MQTT dialog (other versions' names with no plain pairing).
        YC,
        /// <summary>
        /// Like YC, these members have no Description attribute, so a description lookup finds
        /// nothing for them.
        /// </summary>
        YX,
        LeiJiLiang,
        Comb,
        Byte,
        WORD,
        Time,
        UInt16,
        UInt64,
        REAL,
        DINT,
        BOOL_ARRAY,
        INT_ARRAY,
        DINT_ARRAY,
        SINT_ARRAY,
        /// <summary>
        /// Int16, UInt16 and UInt64 are separate members from Int and Uint and have their own
        /// values.
        /// </summary>
        Int16,
        Char,
        BinData,
        自定义数组,
        字符数组,
        二进制数组,
        Condition,
        GuidTypeID,
        TimeSpanTypeID,
        NumericTypeID,
        CollectionTypeID,
        DictionaryTypeID,
        StructureTypeID,
        Decimal,
        /// <summary>
        /// DateTime is the last member, with value 41.
        /// </summary>
        DateTime
    }
}
