/*
 * Holds payment-period settings: check and enable switches, a manufacturer code, expiry and
 * reminder text, startup and protection switches, several day and interval values, and a register
 * address for notices. It is marked Serializable as well as being a data contract. Time-like
 * values such as ExpirationTime and BeforeDay are plain strings, and nothing in this type parses
 * or validates them.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.Payment
{
    /// <summary>
    /// The contract name keeps the Dto suffix, and serializers match this exact name.
    /// </summary>
    [Serializable]
    [DataContract(Name = "PaymentDto", Namespace = DataContractConstants.Namespace)]
    public class PaymentDto
    {
        [DataMember(Name = "IsCheckPayment", EmitDefaultValue = false)]
        public bool IsCheckPayment { get; set; }

        [DataMember(Name = "IsEnablePayment", EmitDefaultValue = false)]
        public bool IsEnablePayment { get; set; }

        [DataMember(Name = "ManufacturerCode", EmitDefaultValue = false)]
        public string ManufacturerCode { get; set; }

        [DataMember(Name = "ExpirationTime", EmitDefaultValue = false)]
        public string ExpirationTime { get; set; }

        [DataMember(Name = "ReminderInformation", EmitDefaultValue = false)]
        public string ReminderInformation { get; set; }

        [DataMember(Name = "IsStartUpTips", EmitDefaultValue = false)]
        public bool IsStartUpTips { get; set; }

        [DataMember(Name = "IsSystemProtectTime", EmitDefaultValue = false)]
        public bool IsSystemProtectTime { get; set; }

        [DataMember(Name = "IsAllowedClosed", EmitDefaultValue = false)]
        public bool IsAllowedClosed { get; set; }

        [DataMember(Name = "IsStartUpNotice", EmitDefaultValue = false)]
        public bool IsStartUpNotice { get; set; }

        [DataMember(Name = "BeforeDay", EmitDefaultValue = false)]
        public string BeforeDay { get; set; }

        [DataMember(Name = "WindowIntervalTime", EmitDefaultValue = false)]
        public string WindowIntervalTime { get; set; }

        [DataMember(Name = "ModifyTimeSpan", EmitDefaultValue = false)]
        public string ModifyTimeSpan { get; set; }

        /// <summary>
        /// Uses the older AddressInfoDto, which ToNewAddress can convert into the newer form.
        /// </summary>
        [DataMember(Name = "NoticeRegisterAddress", EmitDefaultValue = false)]
        public AddressInfoDto NoticeRegisterAddress { get; set; }

        /// <summary>
        /// These counts are nullable, so only null is left unwritten. An explicit 0 is stored and
        /// reads back as 0, not as null.
        /// </summary>
        [DataMember(Name = "TipsDays", EmitDefaultValue = false)]
        public int? TipsDays { get; set; }

        [DataMember(Name = "TipsInterval", EmitDefaultValue = false)]
        public int? TipsInterval { get; set; }

        [DataMember(Name = "ModifySpan", EmitDefaultValue = false)]
        public int? ModifySpan { get; set; }
    }
}
