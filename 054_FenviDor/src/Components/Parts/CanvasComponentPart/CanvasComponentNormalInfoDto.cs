/*
 * Holds the settings of a canvas component as a data contract with no behaviour of its own. It
 * covers colour flags and strings, a bound address, timed refresh with a cycle, an optional delay,
 * and a trigger address with a mode and an auto-reset flag. No member sets Order, so after the
 * base-type members these are written in ordinal alphabetical order, from Address through
 * TriggerMode.
 */
namespace FenviDor.Components.Parts.CanvasComponentPart
{
    using System.Runtime.Serialization;

    using FenviDor.Components.Parts.TimerPart;
    using FenviDor.Models.HMI;
    using TriggerModeDto = FenviDor.Models.HMI.TriggerModeDto;

    /// <summary>
    /// Every member sets EmitDefaultValue to false, so false flags, zero cycles and null references
    /// are left out of the output and read back as those same defaults. A RefreshCycle of 0 and an
    /// absent one therefore look the same.
    /// </summary>
    [DataContract(Name = "CanvasComponentNormalInfoDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class CanvasComponentNormalInfoDto : ComponentBaseDto
    {
        [DataMember(Name = "IsSingleColor", EmitDefaultValue = false)]
        public bool IsSingleColor { get; set; }

        [DataMember(Name = "IsMixtureColor", EmitDefaultValue = false)]
        public bool IsMixtureColor { get; set; }

        [DataMember(Name = "CanvasColor", EmitDefaultValue = false)]
        public string CanvasColor { get; set; }

        [DataMember(Name = "PenColor", EmitDefaultValue = false)]
        public string PenColor { get; set; }

        [DataMember(Name = "Address", EmitDefaultValue = false)]
        public AddressInfoDto Address { get; set; }

        [DataMember(Name = "IsTimingRefresh", EmitDefaultValue = false)]
        public bool IsTimingRefresh { get; set; }

        [DataMember(Name = "RefreshCycle", EmitDefaultValue = false)]
        public int RefreshCycle { get; set; }

        [DataMember(Name = "IsDelay", EmitDefaultValue = false)]
        public bool IsDelay { get; set; }

        [DataMember(Name = "DelayCycle", EmitDefaultValue = false)]
        public int DelayCycle { get; set; }

        [DataMember(Name = "IsTriggerRefresh", EmitDefaultValue = false)]
        public bool IsTriggerRefresh { get; set; }

        [DataMember(Name = "TriggerAddress", EmitDefaultValue = false)]
        public AddressInfoDto TriggerAddress { get; set; }

        /// <summary>
        /// TriggerModeDto here resolves through the using alias to the Models.HMI type, whatever
        /// the TimerPart namespace import brings in.
        /// </summary>
        [DataMember(Name = "TriggerMode", EmitDefaultValue = false)]
        public TriggerModeDto TriggerMode { get; set; }

        [DataMember(Name = "IsAutoReset", EmitDefaultValue = false)]
        public bool IsAutoReset { get; set; }
    }
}
