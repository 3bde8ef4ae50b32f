/*
 * Needle and scale appearance for a meter: needle and axis colors as strings, a style as an int,
 * needle length, axis radius and width as doubles, and a nested ScalePropertyInfoDto.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.MeterPart
{
    [DataContract(Name = "MeterScaleAndMarkInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class MeterScaleAndMarkInfoDto
    {
        [DataMember(Name = "NeedleColor", EmitDefaultValue = false)]
        public string NeedleColor { get; set; }

        /// <summary>
        /// NeedleStyle is a bare int. Style 0 is omitted from the output and reads back as 0.
        /// </summary>
        [DataMember(Name = "NeedleStyle", EmitDefaultValue = false)]
        public int NeedleStyle { get; set; }

        [DataMember(Name = "NeedleAxisColor", EmitDefaultValue = false)]
        public string NeedleAxisColor { get; set; }

        [DataMember(Name = "NeedleLength", EmitDefaultValue = false)]
        public double NeedleLength { get; set; }

        [DataMember(Name = "NeedleAxisRadius", EmitDefaultValue = false)]
        public double NeedleAxisRadius { get; set; }

        [DataMember(Name = "NeedleWidth", EmitDefaultValue = false)]
        public double NeedleWidth { get; set; }

        [DataMember(Name = "ScalePropertyInfo", EmitDefaultValue = false)]
        public ScalePropertyInfoDto ScalePropertyInfo { get; set; }
    }
}
