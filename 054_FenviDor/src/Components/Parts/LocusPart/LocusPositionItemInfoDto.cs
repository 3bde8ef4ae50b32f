/*
 * One point of a locus path: a serial number plus integer X and Y coordinates. Zero values,
 * including a point at 0,0, are omitted when written and read back as 0.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.LocusPart
{
    [DataContract(Name = "LocusPositionItemInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class LocusPositionItemInfoDto
    {
        [DataMember(Name = "SerialNumber", EmitDefaultValue = false)]
        public int SerialNumber { get; set; }

        [DataMember(Name = "XPosition", EmitDefaultValue = false)]
        public int XPosition { get; set; }

        [DataMember(Name = "YPosition", EmitDefaultValue = false)]
        public int YPosition { get; set; }
    }
}
