/*
 * Holds what happens before and after one data transmission: a macro identified by a Guid, bit and
 * word addresses with values to write, and a bool switch beside each of them. The members come in
 * Before/After pairs of the same shape, so a change to one side usually needs the matching change
 * on the other. The class is only plain serializable properties, with no logic.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// Every member has EmitDefaultValue false, so false switches, Guid.Empty macro ids, null
    /// addresses and write values of exactly 0.0 are omitted from the output and come back as those
    /// same defaults. A written 0 and an absent value therefore cannot be told apart. The
    /// serializer matches elements by the contract and member names, so renaming any of them stops
    /// existing data from being read into that member.
    /// </summary>
    [DataContract(Name = "DataTransmissionNoticeInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class DataTransmissionNoticeInfoDto
    {
        /// <summary>
        /// 触发前宏标识指针
        /// </summary>
        [DataMember(Name = "TriggerMacroBefore", EmitDefaultValue = false)]
        public Guid TriggerMacroBefore { get; set; }

        /// <summary>
        /// 触发后宏标识指针
        /// </summary>
        [DataMember(Name = "TriggerMacroAfter", EmitDefaultValue = false)]
        public Guid TriggerMacroAfter { get; set; }

        /// <summary>
        /// 是否触发前宏
        /// </summary>
        [DataMember(Name = "IsTriggerMacroBefore", EmitDefaultValue = false)]
        public bool IsTriggerMacroBefore { get; set; }

        /// <summary>
        /// 是否触发后宏
        /// </summary>
        [DataMember(Name = "IsTriggerMacroAfter", EmitDefaultValue = false)]
        public bool IsTriggerMacroAfter { get; set; }

        /// <summary>
        /// 是否启用触发前位
        /// </summary>
        [DataMember(Name = "IsNoticeBitAddressBefore", EmitDefaultValue = false)]
        public bool IsNoticeBitAddressBefore { get; set; }

        /// <summary>
        /// 是否启用触发后位
        /// </summary>
        [DataMember(Name = "IsNoticeBitAddressAfter", EmitDefaultValue = false)]
        public bool IsNoticeBitAddressAfter { get; set; }

        /// <summary>
        /// 是否启用触发前字
        /// </summary>
        [DataMember(Name = "IsNoticeWordAddressBefore", EmitDefaultValue = false)]
        public bool IsNoticeWordAddressBefore { get; set; }

        /// <summary>
        /// 是否启用触发后字
        /// </summary>
        [DataMember(Name = "IsNoticeWordAddressAfter", EmitDefaultValue = false)]
        public bool IsNoticeWordAddressAfter { get; set; }

        /// <summary>
        /// 触发前位指针
        /// </summary>
        [DataMember(Name = "BeforeBitAddress", EmitDefaultValue = false)]
        public AddressInfoDto BeforeBitAddress { get; set; }

        /// <summary>
        /// 触发前字指针
        /// </summary>
        [DataMember(Name = "BeforeWordAddress", EmitDefaultValue = false)]
        public AddressInfoDto BeforeWordAddress { get; set; }

        /// <summary>
        /// 触发后位指针
        /// </summary>
        [DataMember(Name = "AfterBitAddress", EmitDefaultValue = false)]
        public AddressInfoDto AfterBitAddress { get; set; }

        /// <summary>
        /// 触发后字指针
        /// </summary>
        [DataMember(Name = "AfterWordAddress", EmitDefaultValue = false)]
        public AddressInfoDto AfterWordAddress { get; set; }

        /// <summary>
        /// 是否启用触发前选择
        /// </summary>
        [DataMember(Name = "IsSetOnBefore", EmitDefaultValue = false)]
        public bool IsSetOnBefore { get; set; }

        /// <summary>
        /// 是否启用触发后选择
        /// </summary>
        [DataMember(Name = "IsSetOnAfter", EmitDefaultValue = false)]
        public bool IsSetOnAfter { get; set; }

        /// <summary>
        /// 触发前写值
        /// </summary>
        [DataMember(Name = "WriteValueBefore", EmitDefaultValue = false)]
        public double WriteValueBefore { get; set; }

        /// <summary>
        /// 触发后写值
        /// </summary>
        [DataMember(Name = "WriteValueAfter", EmitDefaultValue = false)]
        public double WriteValueAfter { get; set; }
    }
}
