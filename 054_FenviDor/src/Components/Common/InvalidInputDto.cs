/*
 * Describes what happens on invalid input as a data contract named ErrorStatus: an Actions object
 * plus an optional notification, where Notify and NotificationAddress travel together. Members
 * left at their default (null, false) are omitted when written and read back as that default.
 */
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Common
{
    [DataContract(Name = "ErrorStatus", Namespace = DataContractConstants.Namespace)]
    public class InvalidInputDto
    {
        #region 
        /// <summary>
        /// 無効入力時動作設定
        /// </summary>
        [DataMember(Name = "Actions", EmitDefaultValue = false)]
        public InvalidInputActionsDto Actions { get; set; }
        #endregion

        #region Project Property - 通知あり
        /// <summary>
        /// 通知フラグ
        /// </summary>
        [DataMember(Name = "Notify", EmitDefaultValue = false)]
        public bool Notify { get; set; }

        /// <summary>
        /// 通知先アドレス
        /// </summary>
        [DataMember(Name = "NotificationAddress", EmitDefaultValue = false)]
        public AddressDto NotificationAddress { get; set; }
        #endregion
    }
}
