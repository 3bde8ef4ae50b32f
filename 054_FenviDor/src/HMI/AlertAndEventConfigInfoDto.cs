/*
 * Holds the whole alert and event configuration as an XML file model: the list of items, one
 * global settings object, an import/export type and a version. Order 1 members are written after
 * the unordered ones. Null or default values are omitted.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{

    [DataContract(Name = "AlertAndEventConfigInfo", Namespace = DataContractConstants.Namespace)]
    public class AlertAndEventConfigInfoDto : XmlFileModelBaseDto
    {

        [DataMember(Name = "AlertAndEventItems", EmitDefaultValue = false)]
        public List<AlertAndEventItemDto> AlertAndEventItems { get; set; }


        [DataMember(Name = "AlertAndEventGlobalSet", EmitDefaultValue = false)]
        public AlertAndEventSetDto AlertAndEventGlobalSet { get; set; }


        [DataMember(Name = "ImportExportType", EmitDefaultValue = false, Order = 1)]
        public ImportExportTypeDto ImportExportType { get; set; }

        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}
