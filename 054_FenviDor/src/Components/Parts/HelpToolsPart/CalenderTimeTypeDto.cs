/*
 * Chooses whether time shows seconds (HHMMSS) or stops at minutes (HHMM). An unset field means
 * HHMMSS.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    [DataContract(Name = "CalenderTimeType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum CalenderTimeTypeDto
    {
        [EnumMember(Value = "HHMMSS")]
        HHMMSS,
        [EnumMember(Value = "HHMM")]
        HHMM,
    }
}
