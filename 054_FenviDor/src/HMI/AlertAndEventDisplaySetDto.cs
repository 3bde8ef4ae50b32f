/*
 * Holds one serialized flag; false is not written and reads back as false, so a missing value and
 * false match.
 */
using System.Runtime.Serialization;

namespace FenviDor.Hmi
{
    [DataContract(Name = "AlertAndEventDisplaySet", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class AlertAndEventDisplaySetDto
    {
        [DataMember(Name = "IsMultilineDisplay", EmitDefaultValue = false)]
        public bool IsMultilineDisplay { get; set; }
    }
}
