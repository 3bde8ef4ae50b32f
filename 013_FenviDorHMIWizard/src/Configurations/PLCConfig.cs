/*
 * Describes one PLC model loaded from an XML element: its station range, mode, list-read limits,
 * address-map options, supported PLC names and register table. The XElement constructor is the
 * main path. It reads required attributes directly and optional ones only when present. It then
 * fills Registers from Regs and, when the AddrMap attribute is 1, appends the registers under the
 * AddrMap element. GetRegister and RegisterExists then search that combined list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Models.HMI;
using System;
using System.Collections.Generic;

namespace FenviDor.HMIWizard.Configurations
{
    public class PLCConfig :IPlcConfiguration
    {
        #region Properties        

        public int ID { get; private set; }

        /// <summary>
        /// Explicit interface members map IPlcConfiguration's names onto ID, DefaultStation and
        /// Registers, so both names return the same value.
        /// </summary>
        int IPlcConfiguration.Id
        {
            get { return this.ID; }
        }

        public int DefaultStationNo
        {
            get { return this.DefaultStation; }
        }

        public string Name { get; private set; }

        public ModeType Mode { get; private set; }

        public int MinStation { get; private set; }

        public int MaxStation { get; private set; }

        public int DefaultStation { get; private set; }

        public int BroadCastNo { get; private set; }

        public int ListRead { get; private set; }

        public int MaxList { get; private set; }

        public int AddrMap { get; private set; }

        public string TipsEn { get; private set; }

        public string TipsCn { get; private set; }

        public int AddrMapId { get; private set; }

        public Collection<string> SupportPLCs { get; private set; }

        public Collection<RegisterInfo> Registers { get; private set; }

        IEnumerable<IRegister> IHasRegisters.Registers { get { return this.Registers; } }
        #endregion

        public PLCConfig()
        {
            this.SupportPLCs = new Collection<string>();
            this.Registers = new Collection<RegisterInfo>();
        }

        public PLCConfig(int id, string name)
        {
            this.ID = id;
            this.Name = name;
        }

        /// <summary>
        /// If BroadCastNo, DefaultStation, ID, MaxStation, MinStation, Mode or PLCName is missing,
        /// reading .Value throws NullReferenceException. Non-numeric text makes Convert.ToInt32
        /// throw FormatException.
        /// </summary>
        public PLCConfig(XElement elem)
        {
            this.Registers = new Collection<RegisterInfo>();
            this.SupportPLCs = new Collection<string>();

            this.BroadCastNo = Convert.ToInt32(elem.Attribute("BroadCastNo").Value);
            this.DefaultStation = Convert.ToInt32(elem.Attribute("DefaultStation").Value);
            this.ID = Convert.ToInt32(elem.Attribute("ID").Value);
            this.MaxStation = Convert.ToInt32(elem.Attribute("MaxStation").Value);
            this.MinStation = Convert.ToInt32(elem.Attribute("MinStation").Value);
            // Enum.Parse is case-sensitive here. An unknown Mode name throws ArgumentException and
            // aborts the whole constructor.
            this.Mode = (ModeType)Enum.Parse(typeof(ModeType), elem.Attribute("Mode").Value);
            this.Name = elem.Attribute("PLCName").Value;

            // ListRead, MaxList, AddrMap and AddrMapID are optional. When absent, each property
            // keeps its default of 0.
            XAttribute attrListRead = elem.Attribute("ListRead");
            if(attrListRead != null)
            {
                this.ListRead = Convert.ToInt32(attrListRead.Value);
            }

            XAttribute attrMaxList = elem.Attribute("MaxList");
            if (attrMaxList != null)
            {
                this.MaxList = Convert.ToInt32(attrMaxList.Value);
            }

            XAttribute attrAddrMap = elem.Attribute("AddrMap");
            if (attrAddrMap != null)
            {
                this.AddrMap = Convert.ToInt32(attrAddrMap.Value);
            }

            XAttribute attrAddrMapID = elem.Attribute("AddrMapID");
            if (attrAddrMapID != null)
            {
                this.AddrMapId = Convert.ToInt32(attrAddrMapID.Value);
            }

            // The SupportPLC child is required: without it Element returns null and the loop
            // throws. Each PLC child's text is added in document order.
            foreach (var item in elem.Element("SupportPLC").Elements("PLC"))
            {
                this.SupportPLCs.Add(item.Value);
            }

            // Regs is optional, so a model may end up with no top-level registers.
            if (elem.Element("Regs") != null)
            {
                foreach (var item in from r in elem.Element("Regs").Elements("Reg") select r)
                {
                    this.Registers.Add(new RegisterInfo(item));
                }
            }

            XElement addrMap = elem.Element("AddrMap");
            // AddrMap here is the property read from the attribute, while addrMap is the child
            // element, and both conditions must hold. With AddrMap="1" and an AddrMap element,
            // TipsEn and TipsCn become required. Its Reg entries go after the top-level ones, so
            // lookups meet top-level registers first.
            if (AddrMap == 1 && addrMap != null)
            {
                this.TipsEn = addrMap.Element("TipsEn").Value;
                this.TipsCn = addrMap.Element("TipsCn").Value;

                if (addrMap.Element("Regs") != null)
                {
                    foreach (var item in from r in addrMap.Element("Regs").Elements("Reg") select r)
                    {
                        this.Registers.Add(new RegisterInfo(item));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first register whose RealId and address width both match, or null when none
        /// does.
        /// </summary>
        public IRegister GetRegister(uint registerId, AddressWidthType addressWidthType)
        {
            return Registers.FirstOrDefault(t => (t.RealId == registerId) && (t.AddressWidth == addressWidthType));
        }

        /// <summary>
        /// Counts every register with a matching Id and width; true when there is at least one,
        /// e.g. two matches still give true.
        /// </summary>
        public bool RegisterExists(uint registerId, AddressWidthType  addressWidthType)
        {
            int count = this.Registers.Count(t => (t.Id == registerId) && (t.AddressWidth == addressWidthType));
            return (count > 0);
        }

    }
}
