/*
 * Common properties of a locus part: the address it reads, its graphic size as integer width and
 * height, and a list of numbered X/Y positions.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.LocusPart
{
    [DataContract(Name = "LocusCommonPropertyInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class LocusCommonPropertyInfoDto
    {
        [DataMember(Name = "ReadAddress", EmitDefaultValue = false)]
        public AddressInfoDto ReadAddress { get; set; }

        [DataMember(Name = "GraphicWidth", EmitDefaultValue = false)]
        public int GraphicWidth { get; set; }

        [DataMember(Name = "GraphicHeight", EmitDefaultValue = false)]
        public int GraphicHeight { get; set; }

        /// <summary>
        /// A null list is omitted from the output, while an empty list is still written as an empty
        /// element.
        /// </summary>
        [DataMember(Name = "LocusPositionItemInfos", EmitDefaultValue = false)]
        public List<LocusPositionItemInfoDto> LocusPositionItemInfos { get; set; }
    }
}
