/*
 * Top-level data contract for an HMI project's settings, gathering the local network and serial
 * ports, Ethernet links, services, FlexLINK, printer, keyboard and cloud options. Default builds a
 * new project by calling the Default factories of PortInfoDto, FlexLINKInfoDto and PrinterInfoDto
 * and by creating empty collections, so a fresh project has those nested objects present rather
 * than null. Members carry Order values from none up to 8. A data-contract serializer writes the
 * members without an Order first, then ascends by Order, going alphabetically within each group.
 */
namespace FenviDor.HMIWizard
{
    using System;
    using System.Collections.Generic;

    using Torvoto.Annotations;
    using FenviDor.Hmi;
    using FenviDor.Model;

    using Newtonsoft.Json;
    using System.Runtime.Serialization;

    [DataContract(Name = "HMIProjectInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class HMIProjectInfoDto : XmlFileModelBaseDto
    {
        [DataMember(Name = "DeviceId", EmitDefaultValue = false)]
        public Guid DeviceId { get; set; }

        [DataMember(Name="ID",EmitDefaultValue=false)]
        public int ID { get; set; }

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "LocalConnectionInfo", EmitDefaultValue = false)]
        public LocalConnectionInfoDto LocalConnectionInfo { get; set; }

        [DataMember(Name = "EthernetConnectionInfo", EmitDefaultValue = false)]
        public EthernetConnectionInfoDto EthernetConnectionInfo { get; set; }

        [DataMember(Name = "ServiceInfo", EmitDefaultValue = false)]
        public ServiceInfoDto ServiceInfo { get; set; }

        [DataMember(Name = "FlexLINKInfo", EmitDefaultValue = false)]
        public FlexLINKInfoDto FlexLINKInfo { get; set; }

        [DataMember(Name = "PrinterInfo", EmitDefaultValue = false)]
        public PrinterInfoDto PrinterInfo { get; set; }

        /// <summary>
        /// Version is left out when it is 0, and Default sets it to 1, so a new project writes it.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false,Order=1)]
        public int Version { get; set; }

        [DataMember(Name = "AdjustedColor", EmitDefaultValue = false,Order=2)]
        public int AdjustedColor { get; set; }

        [DataMember(Name = "IsGprs", EmitDefaultValue = false,Order=2)]
        public bool IsGprs { get; set; }

        [DataMember(Name = "IsFtp", EmitDefaultValue = false,Order=3)]
        public bool IsFtp { get; set; }

        [DataMember(Name = "FtpPassword", EmitDefaultValue = false,Order=3)]
        public string FtpPassword { get; set; }

        [DataMember(Name = "KeyboardInfo", EmitDefaultValue = false,Order=4)]
        public KeyboardInfoDto KeyboardInfo { get; set; }

        [DataMember(Name = "UseLan", EmitDefaultValue = false,Order=5)]
        public bool UseLan { get; set; }

        [DataMember(Name = "SubType", EmitDefaultValue = false,Order=6)]
        public string SubType { get; set; }

        [DataMember(Name = "FLink", EmitDefaultValue = false,Order=7)]
        public int FLink { get; set; }

        /// <summary>
        /// Order = 8 puts this member after every other member declared here.
        /// </summary>
        [DataMember(Name = "CloudServiceOnlineType", EmitDefaultValue = false, Order = 8)]
        public CloudServiceOnlineTypeDto CloudServiceOnlineType { get; set; }

        /// <summary>
        /// Each call creates a fresh DeviceId and fresh port objects, so two defaults get distinct
        /// device ids. The four ports get indexes 0 to 3, which PortInfoDto.Default turns into COM1
        /// to COM4. The Ethernet and service lists are created empty rather than left null. With
        /// EmitDefaultValue false they are still written, as empty elements, and code using the
        /// result can add entries without creating the lists first. KeyboardInfo and
        /// CloudServiceOnlineType stay at their defaults.
        /// </summary>
        [NotNull]
        public static HMIProjectInfoDto Default()
        {
            return new HMIProjectInfoDto
            {
                DeviceId = Guid.NewGuid(),
                LocalConnectionInfo = new LocalConnectionInfoDto
                {
                    Ports = new List<PortInfoDto>
                    {
                        PortInfoDto.Default(0), 
                        PortInfoDto.Default(1),
                        PortInfoDto.Default(2),
                        PortInfoDto.Default(3),
                    },
                },
                EthernetConnectionInfo = new EthernetConnectionInfoDto
                    {
                        EthernetHMIInfos = new List<EthernetHMIInfoDto>(),
                        EthernetPLCInfos = new List<EthernetPLCInfoDto>(),
                        InternetPLCInfos=new List<InternetPLCInfoDto>(),
                    },
                ServiceInfo =new ServiceInfoDto
                {
                    EthernetServiceInfos=new List<EthernetServiceInfoDto>(),
                },
                FlexLINKInfo = FlexLINKInfoDto.Default(),
                PrinterInfo = PrinterInfoDto.Default(),
                Version = 1,
            };
        }
    }
}
