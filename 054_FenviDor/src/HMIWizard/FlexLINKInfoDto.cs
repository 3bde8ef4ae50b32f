/*
 * Holds the FlexLINK login settings of an HMI project as a data contract, and supplies their
 * starting values through Default, which HMIProjectInfoDto.Default uses for a new project.
 */
namespace FenviDor.HMIWizard
{
    using Newtonsoft.Json;
    using System.Runtime.Serialization;
    using Torvoto.Annotations;

    [DataContract(Name = "FlexLINKInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class FlexLINKInfoDto 
    {
        [DataMember(Name = "SetFlexLink", EmitDefaultValue = false)]
        public bool SetFlexLink { get; set; }

        [DataMember(Name = "LocalNameBand", EmitDefaultValue = false)]
        public string LocalNameBand { get; set; }

        [DataMember(Name = "LocalNameChange", EmitDefaultValue = false)]
        public string LocalNameChange { get; set; }

        [DataMember(Name = "LocalPassword", EmitDefaultValue = false)]
        public string LocalPassword { get; set; }

        [DataMember(Name = "LocalPWChange", EmitDefaultValue = false)]
        public string LocalPWChange { get; set; }

        [DataMember(Name = "AutoLogin", EmitDefaultValue = false)]
        public bool AutoLogin { get; set; }

        [DataMember(Name = "IsRemm", EmitDefaultValue = false)]
        public bool IsRemm { get; set; }

        [DataMember(Name = "IsControlLogin", EmitDefaultValue = false)]
        public bool IsControlLogin { get; set; }

        [DataMember(Name = "LocalNameBind", EmitDefaultValue = false)]
        public BandingTypeDto LocalNameBind { get; set; }

        [DataMember(Name = "LocalPWBind", EmitDefaultValue = false)]
        public BandingTypeDto LocalPWBind { get; set; }

        /// <summary>
        /// Returns a new instance on each call, so callers can change it without affecting other
        /// projects. Only the two change strings are set, and AutoLogin and IsRemm are turned on.
        /// SetFlexLink, IsControlLogin, the other strings and both bind types stay at their
        /// defaults, and because EmitDefaultValue is false throughout, those are omitted when
        /// serialized.
        /// </summary>
        [NotNull]
        public static FlexLINKInfoDto Default()
        {
            return new FlexLINKInfoDto
            {
                LocalNameChange = "SRW30~31",
                LocalPWChange = "SRW32~35",
                AutoLogin = true,
                IsRemm = true,
            };
        }

    }
}
