/*
 * Describes one slider image: its Index, FileName, Width, Height and raw bytes in Source. Zero
 * sizes and null name or bytes are not written, and an Index of 0 is never written, so on reading
 * it relies on the int default.
 */
using System;
using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name = "SliderImageInfo", Namespace = DataContractConstants.Namespace)]
    public class SliderImageInfoDto
    {
        [DataMember(Name = "Index", EmitDefaultValue = false)]
        public int Index { get; set; }

        [DataMember(Name = "FileName", EmitDefaultValue = false)]
        public string FileName { get; set; }

        [DataMember(Name = "Width", EmitDefaultValue = false)]
        public double Width { get; set; }

        [DataMember(Name = "Height", EmitDefaultValue = false)]
        public double Height { get; set; }

        [DataMember(Name = "Source", EmitDefaultValue = false)]
        public byte[] Source { get; set; }
    }
}
