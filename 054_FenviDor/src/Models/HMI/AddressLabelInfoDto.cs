/*
 * Serializable label records and the library document that holds them. AddressLabelLibInfoDto
 * wraps a list of AddressLabelInfoDto entries together with an import/export type and a version,
 * all written as data contract members.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Model;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "AddressLabelInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class AddressLabelInfoDto
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public Guid Id { get; set; }

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "AddressInfo", EmitDefaultValue = false)]
        public AddressInfoDto AddressInfo { get; set; }

        [DataMember(Name = "Description", EmitDefaultValue = false)]
        public string Description { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, a false flag, an AccessRight of 0 or an empty Guid Id is
        /// left out of the output and reads back as the same default.
        /// </summary>
        [DataMember(Name = "IsMqttLabel", EmitDefaultValue = false)]
        public bool IsMqttLabel { get; set; }

        [DataMember(Name = "GroupName", EmitDefaultValue = false)]
        public string GroupName { get; set; }

        [DataMember(Name = "AccessRight", EmitDefaultValue = false)]
        public int AccessRight { get; set; }
    }

    [DataContract(Name = "AddressLabelLibInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class AddressLabelLibInfoDto : XmlFileModelBaseDto
    {
        [DataMember(Name = "AddressLabels", EmitDefaultValue = false)]
        public List<AddressLabelInfoDto> AddressLabels { get; set; }

        /// <summary>
        /// Order 1 places this member and Version after AddressLabels, which has no Order. Members
        /// that share an Order are sorted by name, so ImportExportType is written before Version.
        /// </summary>
        [DataMember(Name = "ImportExportType", EmitDefaultValue = false, Order = 1)]
        public ImportExportTypeDto ImportExportType { get; set; }

        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}
