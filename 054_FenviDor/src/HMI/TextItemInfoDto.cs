/*
 * Serializable text entry holding an id, two name strings, a status count and a list of per-status
 * texts. Unlike most contracts here, its data member names are string literals rather than Name
 * constants.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "TextItemInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class TextItemInfoDto
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public Guid Id { get; set; }

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "PinyinName", EmitDefaultValue = false)]
        public string PinyinName { get; set; }

        /// <summary>
        /// StatusCount is stored on its own, and nothing here keeps it equal to the number of
        /// TextStatusInfos.
        /// </summary>
        [DataMember(Name = "StatusCount", EmitDefaultValue = false)]
        public int StatusCount { get; set; }

        [DataMember(Name = "TextStatusInfos", EmitDefaultValue = false)]
        public List<TextStatusInfoDto> TextStatusInfos { get; set; }
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}
