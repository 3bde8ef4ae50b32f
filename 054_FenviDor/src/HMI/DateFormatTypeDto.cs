/*
 * Date format choice for the data contract, stored by EnumMember string; None is first at 0, so an
 * unset value means None rather than a format.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "DateFormatType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DateFormatTypeDto
    {
        [EnumMember(Value = "None")] None,
        [EnumMember(Value = "MMDD")] MMDD,
        [EnumMember(Value = "YYYYMMDD")] YYYYMMDD,
        [EnumMember(Value = "DDMM")] DDMM,
        [EnumMember(Value = "DD")] DD,
        [EnumMember(Value = "DDMMYY")] DDMMYY,
        [EnumMember(Value = "MMDDYY")] MMDDYY,
        [EnumMember(Value = "YYMMDD")] YYMMDD,
        /// <summary>
        /// HhYyyyMm, value 8, mixes case in its string, and that casing must be kept to read back;
        /// Short and Normal are last at 11 and 12.
        /// </summary>
        [EnumMember(Value = "HhYyyyMm")] HhYyyyMm,
        [EnumMember(Value = "MMDDYYYY")] MMDDYYYY,
        [EnumMember(Value = "DDMMYYYY")] DDMMYYYY,
        [EnumMember(Value = "Short")] Short,
        [EnumMember(Value = "Normal")] Normal
    }
}
