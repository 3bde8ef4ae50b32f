/*
 * Serializable visibility condition for a graphic. It keeps both a bit address and a word address
 * alongside a ConditionModel of type AddressTypeDto. It also holds a condition flag, a word
 * comparison value, a bit offset, a negative-logic flag and a state condition type.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "GraphicsVisibilityConditionInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class GraphicsVisibilityConditionInfoDto
    {
        /// <summary>
        /// Nullable, so an unset logic type is null and omitted on write. A set value, even the
        /// enum's zero, is written.
        /// </summary>
        [DataMember(Name = "LogicType", EmitDefaultValue = false)]
        public LogicTypeDto? LogicType { get; set; }

        [DataMember(Name = "ConditionModel", EmitDefaultValue = false)]
        public AddressTypeDto ConditionModel { get; set; }

        [DataMember(Name = "BitAddressInfo", EmitDefaultValue = false)]
        public AddressInfoDto BitAddressInfo { get; set; }

        [DataMember(Name = "WordAddressInfo", EmitDefaultValue = false)]
        public AddressInfoDto WordAddressInfo { get; set; }

        [DataMember(Name = "IsConditionOn", EmitDefaultValue = false)]
        public bool IsConditionOn { get; set; }

        [DataMember(Name = "ConditionValue", EmitDefaultValue = false)]
        public WordConditionInfoDto ConditionValue { get; set; }

        //for compatibility
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        [DataMember(Name = "BitOffset", EmitDefaultValue = false)]
        public int BitOffset { get; set; }

        [DataMember(Name = "IsNegativeLogic", EmitDefaultValue = false)]
        public bool IsNegativeLogic { get; set; }

        /// <summary>
        /// The initializer gives objects built in code Range. The DataContract serializer creates
        /// objects without running constructors or initializers, so after a read this value comes
        /// only from the document. The DefaultValue attribute does not change what DataContract
        /// writes.
        /// </summary>
        [DataMember(Name = "StateConditionTypeDto", EmitDefaultValue = false)]
        [DefaultValue(StateConditionTypeDto.Range)]
        public StateConditionTypeDto StateConditionTypeDto { get; set; } = StateConditionTypeDto.Range;
    }
}
