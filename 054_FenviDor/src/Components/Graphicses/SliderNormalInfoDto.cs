/*
 * Holds a slider's image source and playback settings: imported images listed in ImportedImages or
 * images from ImageDir, the storage type, adaptive sizing, transition effect, switch type and
 * display time. Every member is omitted while at its default, so false flags, a zero DisplayTime
 * and null lists read back as those defaults.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name = "SliderNormalInfo", Namespace = DataContractConstants.Namespace)]
    public class SliderNormalInfoDto
    {
        [DataMember(Name = "UseImportedImage", EmitDefaultValue = false)]
        public bool UseImportedImage { get; set; }

        [DataMember(Name = "UseDirectoryImage", EmitDefaultValue = false)]
        public bool UseDirectoryImage { get; set; }

        [DataMember(Name = "ImportedImages", EmitDefaultValue = false)]
        public List<SliderImageInfoDto> ImportedImages { get; set; }

        [DataMember(Name = "StorageType", EmitDefaultValue = false)]
        public StorageTypeDto StorageType { get; set; }

        [DataMember(Name = "ImageDir", EmitDefaultValue = false)]
        public string ImageDir { get; set; }

        [DataMember(Name = "IsAdaptive", EmitDefaultValue = false)]
        public bool IsAdaptive { get; set; }

        [DataMember(Name = "UseTransitionEffects", EmitDefaultValue = false)]
        public bool UseTransitionEffects { get; set; }

        /// <summary>
        /// The stored name is TransactionalType. The property can be renamed, but changing this
        /// Name string would leave previously saved values unread.
        /// </summary>
        [DataMember(Name = "TransactionalType", EmitDefaultValue = false)]
        public TransitionEffectsTypeDto TransactionalType { get; set; }

        [DataMember(Name = "SwitchType", EmitDefaultValue = false)]
        public SliderSwitchTypeDto SwitchType { get; set; }

        [DataMember(Name = "DisplayTime", EmitDefaultValue = false)]
        public int DisplayTime { get; set; }

        [DataMember(Name = "SliderFileSource", EmitDefaultValue = false)]
        public string SliderFileSource { get; set; }
    }
}
