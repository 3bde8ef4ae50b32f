/*
 * Serializable list of data transmission items, with a factory that builds an empty instance.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torvoto.Annotations;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    [DataContract(Name = "DataTransmissionListInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class DataTransmissionListInfoDto
    {
        [DataMember(Name = "DataTransmission", EmitDefaultValue = false)]
        public List<DataTransmissionItemInfoDto> DataTransmission { get; set; }

        /// <summary>
        /// Default returns a fresh object whose list is an empty List rather than null, so callers
        /// can add items at once. An empty list is still written as an empty element, while a
        /// deserialized object whose list element was absent keeps a null list.
        /// </summary>
        [NotNull]
        public static DataTransmissionListInfoDto Default()
        {
            return new DataTransmissionListInfoDto
            {
                DataTransmission = new List<DataTransmissionItemInfoDto>()
            };
        }
    }
}
