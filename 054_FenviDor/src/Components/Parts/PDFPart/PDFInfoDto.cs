/*
 * Serializable description of a PDF part. PDFInfoDto combines the members inherited from
 * ComponentBaseDto with a normal-settings object, conditional display settings and dynamic graph
 * data. PDFNormalInfoDto holds a document type, a background colour string, feature flags and
 * AddressInfoDto references. The data contract serializer writes the inherited members before the
 * derived ones, and it omits null references and false flags.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components.Parts.PDFPart
{
    #region PDFInfo
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "PDFInfo")]
    public class PDFInfoDto : ComponentBaseDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public PDFNormalInfoDto NormalInfo
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public DynamicGraphInfoDto DynamicGraphInfo
        {
            get;
            set;
        }
    }
    #endregion

    #region PDFNormalInfo
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "PDFNormalInfo")]
    public class PDFNormalInfoDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public String BackgroundColor
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public DocumentTypeDto DocumentType
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean UseScrollBar
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean UseSlidingScreen
        {
            get;
            set;
        }

        /// <summary>
        /// Each feature flag sits next to the addresses it goes with: page control with the current
        /// and total page addresses, adapter control with its address, zoom with its control
        /// address. The class does not clear or check an address when its flag is false, so both
        /// are stored and written as given.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean UsePageControl
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public AddressInfoDto CurrentPageAddress
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public AddressInfoDto TotalPageAddress
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean UseAdapterControl
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public AddressInfoDto AdapterControlAddress
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean UseTouchControl
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean UseZoom
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public AddressInfoDto ZoomControlAddress
        {
            get;
            set;
        }
    }
    #endregion
}
