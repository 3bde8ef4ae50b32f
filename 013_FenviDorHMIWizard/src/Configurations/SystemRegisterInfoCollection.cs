/*
 * Builds a list of special registers, either from the Register children of a given element or
 * directly from a device's SysRegs.CFG file. Both paths go through DataPortal.FetchChild, which
 * picks the private Child_Fetch overload by argument types. Each Register element becomes a
 * SystemRegisterInfo in the requested language. Unlike the group collection, nothing is cached
 * here, so each call parses again.
 */
namespace FenviDor.HMIWizard.Configurations
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    
    using Csla;
    using FenviDor.Model;
    using System.Xml.Linq;
    using FenviDor.Services.Fs;
    using System.IO;
    
    
    
    [Serializable]
    public class SystemRegisterInfoCollection : ModelListBase<SystemRegisterInfoCollection, SystemRegisterInfo>
    {
        private SystemRegisterInfoCollection()
        {
        }

        #region Factory Methods
        /// <summary>
        /// Factory method. Loads a <see cref="SystemRegisterInfoCollection"/> object from the given element in the current language.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="SystemRegisterInfoCollection"/> object.</returns>
        public static SystemRegisterInfoCollection GetSystemRegisterInfoCollection(XElement element)
        {
            string lang = Torvoto.Core.AppService.Invoke<string>("GetCurrentLanguage");
            return GetSystemRegisterInfoCollection(element, lang);
        }

        public static SystemRegisterInfoCollection GetSystemRegisterInfoCollection(XElement element,string lang)
        {
            return DataPortal.FetchChild<SystemRegisterInfoCollection>(element, lang);
        }

        /// <summary>
        /// Loads the registers below the given element.
        /// </summary>
        private void Child_Fetch(XElement element, string lang)
        {
            // Only Register elements directly under the element are taken, in document order; an
            // element without any yields an empty list.
            foreach (var systemRegisterInfo in from node in element.Elements("Register") select SystemRegisterInfo.GetSystemRegisterInfo(node, lang))
            {
                this.Add(systemRegisterInfo);
            }
        }


        public static SystemRegisterInfoCollection GetSystemRegisterInfoCollection(SupportType supportType)
        {
            string lang = Torvoto.Core.AppService.Invoke<string>("GetCurrentLanguage");
            return GetSystemRegisterInfoCollection(supportType, lang);
        }

        /// <summary>
        /// A support type routes to the second Child_Fetch below, which reads the file rather than
        /// a given element.
        /// </summary>
        public static SystemRegisterInfoCollection GetSystemRegisterInfoCollection(SupportType supportType,string lang)
        {
            return DataPortal.FetchChild<SystemRegisterInfoCollection>(supportType,lang);
        }

        private void Child_Fetch(SupportType supportType, string lang)
        {
            string configFilePath = GetConfigFileName(supportType);
            // A missing file leaves the list empty instead of throwing.
            if (File.Exists(configFilePath))
            {
                // Reads only Register elements directly under the SpecialRegisters root, so
                // registers nested in Group elements are not included; the root must have that
                // name or Element returns null and the query throws.
                IEnumerable<SystemRegisterInfo> elements = from node in XDocument.Load(configFilePath).Element("SpecialRegisters").Elements("Register") select SystemRegisterInfo.GetSystemRegisterInfo(node,lang);
                foreach (var systemRegisterItem in elements)
                {
                    this.Add(systemRegisterItem);
                }
            }
        }

        private string GetConfigFileName(SupportType supportType)
        {
            if (supportType == SupportType.HMI)
            {
                // Same lookup as in SystemRegisterGroupCollection: PLC gets its own file, every
                // other support type the HMI file.
                return (Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Device\HMI\SysRegs.CFG"));
            }
            else if (supportType == SupportType.PLC)
            {
                return (Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Device\PLC\SysRegs.CFG"));
            }
            return (Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Device\HMI\SysRegs.CFG"));
        }
        #endregion
    }
}
