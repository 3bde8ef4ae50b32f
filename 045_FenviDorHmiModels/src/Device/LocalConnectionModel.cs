/*
 * Holds the local panel's network settings and its list of communication ports as an editable
 * model, and converts it to and from a LocalConnectionInfoDto record. Load creates a model and
 * fills it through LoadCore, which first patches the incoming record in place and then copies each
 * field. Save writes the fields back and stamps the record as version 1, so a record saved here
 * skips the LanIP patch on the next load. Port entries are converted one by one through
 * PortModel.Load and PortModel.Save, which carry their own version upgrades.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.HMIWizard;
using System.Xml.Serialization;

namespace FenviDor.Hmi.Models.Device
{
    /// <summary>
    /// 表示LocalConnectionModel。
    /// </summary>
    [Serializable]
    public class LocalConnectionModel : ModelBaseModel, ILocalConnectionModel
    {
        #region 属性

        /// <summary>
        ///   获取或设置 IPObtainWay。
        /// </summary>
        public IPObtainWay IPObtainWay { get; set; }

        /// <summary>
        /// 获取或设置 IPType。
        /// </summary>
        public IPValueType IPType { get; set; }

        /// <summary>
        ///   获取或设置 SubnetMaskType。
        /// </summary>
        public IPValueType SubnetMaskType { get; set; }

        /// <summary>
        ///   获取或设置 GateWayType。
        /// </summary>
        public IPValueType GateWayType { get; set; }

        /// <summary>
        ///    获取或设置 DNS1Type
        /// </summary>
        public IPValueType DNS1Type { get; set; }

        /// <summary>
        /// 获取或设置 IP。
        /// </summary>
        public String IP { get; set; }

        /// <summary>
        /// 获取或设置 GateWay。
        /// </summary>
        public String GateWay { get; set; }

        /// <summary>
        /// 获取或设置 SubnetMask。
        /// </summary>
        public String SubnetMask { get; set; }

        /// <summary>
        /// 获取或设置IP单选按钮
        /// </summary>
        public Boolean Ethernet2Checked { get; set; }

        /// <summary>
        /// 获取或设置 IP2。
        /// </summary>
        public String IP2 { get; set; }

        /// <summary>
        /// 获取或设置 GateWay2。
        /// </summary>
        public String GateWay2 { get; set; }

        /// <summary>
        /// 获取或设置 SubnetMask2。
        /// </summary>
        public String SubnetMask2 { get; set; }

        /// <summary>
        /// 获取或设置 Port。
        /// </summary>
        public Int32 Port { get; set; }

        /// <summary>
        /// 获取或设置 DNS1。
        /// </summary>
        public String DNS1 { get; set; }

        /// <summary>
        /// 获取或设置 DNS2。
        /// </summary>
        public String DNS2 { get; set; }

        /// <summary>
        /// 获取或设置 DisplayType
        /// </summary>
        public DisplayType DisplayType { get; set; }

        /// <summary>
        /// 获取或设置 BrandType
        /// </summary>
        public BrandType BrandType { get; set; }

        /// <summary>
        /// 获取或设置Ports列表
        /// </summary>
        public List<PortModel> Ports { get; set; }

        /// <summary>
        /// 获取或设置网口地址
        /// </summary>
        public string LanIP { get; set; }

        #endregion

        #region 从Ports列表里读取属性
        /// <summary>
        /// Deferred LINQ query over Ports, so each enumeration re-reads the list and reflects ports
        /// added or toggled later. Ports must be set before this is enumerated, because Where
        /// throws ArgumentNullException on a null source, and Load leaves Ports null when the
        /// record had no list.
        /// </summary>
        public IEnumerable<PortModel> UsedPorts {
            get { return Ports.Where(t => t.IsUsed); }
        }

        /// <summary>
        /// Explicit interface member that returns the same List&lt;PortModel&gt; as
        /// IEnumerable&lt;IPortModel&gt; through interface covariance, so callers using
        /// ILocalConnectionModel see the live list rather than a copy.
        /// </summary>
        IEnumerable<IPortModel> ILocalConnectionModel.Ports {
            get { return Ports;}
        }
        #endregion

        #region Load,Save
        /// <summary>
        /// Rejects a null record, then builds a fresh model through LoadCore; the record passed in
        /// may itself be modified by the upgrade step there.
        /// </summary>
        [NotNull]
        public static LocalConnectionModel Load(LocalConnectionInfoDto localConnectionInfoDto)
        {
            if (localConnectionInfoDto == null) {
                throw new ArgumentNullException("localConnectionInfoDto");
            }
            var model = new LocalConnectionModel();
            model.LoadCore(localConnectionInfoDto);
            return model;
        }

        private void LoadCore(LocalConnectionInfoDto localConnectionInfoDto)
        {
            if (localConnectionInfoDto.Version < 1 || string.IsNullOrEmpty(localConnectionInfoDto.LanIP))
            {
                localConnectionInfoDto.LanIP = "0.0.0.0";
            }
            // Enum-like settings go through FromDto conversions, while the address strings, the
            // Ethernet2Checked flag and Port are copied as they stand.
            IPObtainWay = localConnectionInfoDto.IPObtainWay.FromDto();
            IPType = localConnectionInfoDto.IPType.FromDto();
            SubnetMaskType = localConnectionInfoDto.SubnetMaskType.FromDto();
            GateWayType = localConnectionInfoDto.GateWayType.FromDto();
            DNS1Type = localConnectionInfoDto.DNS1Type.FromDto();
            IP = localConnectionInfoDto.IP;
            GateWay = localConnectionInfoDto.GateWay;
            SubnetMask = localConnectionInfoDto.SubnetMask;
            Ethernet2Checked = localConnectionInfoDto.Ethernet2Checked;
            IP2 = localConnectionInfoDto.IP2;
            GateWay2 = localConnectionInfoDto.GateWay2;
            SubnetMask2 = localConnectionInfoDto.SubnetMask2;
            Port = localConnectionInfoDto.Port;
            DNS1 = localConnectionInfoDto.DNS1;
            DNS2 = localConnectionInfoDto.DNS2;
            DisplayType = localConnectionInfoDto.DisplayType.FromDto();
            // A null port list in the record leaves Ports unchanged, which on a new model means
            // null; otherwise each entry becomes a new PortModel, and PortModel.Load throws on a
            // null entry.
            if (localConnectionInfoDto.Ports != null) {
               Ports = localConnectionInfoDto.Ports.Select(PortModel.Load).ToList();    
            }
            LanIP = localConnectionInfoDto.LanIP;
        }

        public void Save(LocalConnectionInfoDto localConnectionInfoDto)
        {
            if (localConnectionInfoDto == null) {
                throw new ArgumentNullException("localConnectionInfoDto");
            }
            localConnectionInfoDto.IPObtainWay = IPObtainWay.ToDto();
            localConnectionInfoDto.IPType = IPType.ToDto();
            localConnectionInfoDto.SubnetMaskType = SubnetMaskType.ToDto();
            localConnectionInfoDto.GateWayType = GateWayType.ToDto();
            localConnectionInfoDto.DNS1Type = DNS1Type.ToDto();
            localConnectionInfoDto.IP = IP;
            localConnectionInfoDto.GateWay = GateWay;
            localConnectionInfoDto.SubnetMask = SubnetMask;
            localConnectionInfoDto.Ethernet2Checked = Ethernet2Checked;
            localConnectionInfoDto.IP2 = IP2;
            localConnectionInfoDto.GateWay2 = GateWay2;
            localConnectionInfoDto.SubnetMask2 = SubnetMask2;
            localConnectionInfoDto.Port = Port;
            localConnectionInfoDto.DNS1 = DNS1;
            localConnectionInfoDto.DNS2 = DNS2;
            localConnectionInfoDto.DisplayType = DisplayType.ToDto();
            // Builds a brand-new PortInfoDto for each port and replaces the record's whole list;
            // when Ports is null, the record's existing list is left as it was.
            if (Ports != null) {
                localConnectionInfoDto.Ports = Ports.Select(t => {
                    var info = new PortInfoDto();
                    t.Save(info);
                    return info;
                }).ToList();
            }
            localConnectionInfoDto.LanIP = LanIP;
            // Stamping version 1 means the LanIP default in LoadCore is not applied again when a
            // record saved here is loaded.
            localConnectionInfoDto.Version = 1;
        }
        #endregion
    }
}
