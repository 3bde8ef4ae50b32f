/*
 * Describes one set of actions for an alert or event as a serializable data contract. The actions
 * are running a macro, writing a value to a bit or word address, popping up a window, printing and
 * sending an e-mail. Each action is a bool flag set beside the values it uses, and an alert item
 * holds three of these objects as its before, after and restore actions. Every member sets
 * EmitDefaultValue to false, so false, 0, Guid.Empty and null are left out of the written data and
 * read back as those same defaults.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
    /// <summary>
    /// Stored data matches the contract name "AlertAndEventAction" and each DataMember Name, not
    /// the C# names. Renaming a property leaves existing data readable, but changing a Name does
    /// not.
    /// </summary>
    [DataContract(Name = "AlertAndEventAction", Namespace = DataContractConstants.Namespace)]
    public class AlertAndEventActionDto
    {

        [DataMember(Name = "IsMacro", EmitDefaultValue = false)]
        public bool IsMacro { get; set; }


        [DataMember(Name = "MacroID", EmitDefaultValue = false)]
        public Guid MacroID { get; set; }


        [DataMember(Name = "IsBitAddr", EmitDefaultValue = false)]
        public bool IsBitAddr { get; set; }


        /// <summary>
        /// The value to write to BitAddress. It is kept even when IsBitAddr is false, because
        /// nothing in this class ties the three members together.
        /// </summary>
        [DataMember(Name = "BitValue", EmitDefaultValue = false)]
        public SwitchTypeDto BitValue { get; set; }


        [DataMember(Name = "BitAddress", EmitDefaultValue = false)]
        public AddressInfoDto BitAddress { get; set; }


        [DataMember(Name = "IsWordAddr", EmitDefaultValue = false)]
        public bool IsWordAddr { get; set; }

        /// <summary>
        /// A WordValue of 0 is omitted on write, so data without this element reads back as 0.
        /// </summary>
        [DataMember(Name = "WordValue", EmitDefaultValue = false)]
        public double WordValue { get; set; }

        [DataMember(Name = "WordAddress", EmitDefaultValue = false)]
        public AddressInfoDto WordAddress { get; set; }

        [DataMember(Name = "IsPopupWindow", EmitDefaultValue = false)]
        public bool IsPopupWindow { get; set; }



        [DataMember(Name = "IsCloseWindowWhenRestore", EmitDefaultValue = false)]
        public bool IsCloseWindowWhenRestore { get; set; }

        [DataMember(Name = "WindowId", EmitDefaultValue = false)]
        public Guid WindowId { get; set; }



        [DataMember(Name = "IsPrint", EmitDefaultValue = false)]
        public bool IsPrint { get; set; }

        #region   add for Email

        /// <summary>
        /// 是否开启触发E-mail
        /// </summary>
        [DataMember(Name = "IsTriggerEmail", EmitDefaultValue = false, Order = 1)]
        public bool IsTriggerEmail { get; set; }

        /// <summary>
        /// email收件人ID
        /// </summary>
        [DataMember(Name = "GroupSerialId", EmitDefaultValue = false, Order = 1)]
        public int GroupSerialId { get; set; }

        /// <summary>
        /// 将报警/事件内容作为邮件标题
        /// </summary>
        [DataMember(Name = "UseContentAsTitle", EmitDefaultValue = false, Order = 1)]
        public bool UseContentAsTitle { get; set; }

        /// <summary>
        /// E-mail标题
        /// </summary>
        [DataMember(Name = "EmailTitle", EmitDefaultValue = false, Order = 1)]
        public string EmailTitle { get; set; }
        /// <summary>
        /// E-mail内容
        /// </summary>
        [DataMember(Name = "EmailContent", EmitDefaultValue = false, Order = 1)]
        public string EmailContent { get; set; }
        /// <summary>
        /// 是否使用附件
        /// </summary>
        [DataMember(Name = "UseWindowAsAttachment", EmitDefaultValue = false, Order = 1)]
        public bool UseWindowAsAttachment { get; set; }

        /// <summary>
        /// 附加窗口的Guid
        /// </summary>
        [DataMember(Name = "AttachWindowId", EmitDefaultValue = false, Order = 1)]
        public Guid AttachWindowId { get; set; }

        /// <summary>
        /// The e-mail members above and Version share Order 1, so they are written after every
        /// unordered member and sorted by name within that group. A Version of 0 is omitted.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
        #endregion
    }
}
