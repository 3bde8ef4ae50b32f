/*
 * Loads and caches, per language, the special-register groups of either the HMI or the PLC device.
 * A request looks in one of two static dictionaries chosen by support type. On a miss it fetches
 * through DataPortal, whose Child_Fetch reads the SysRegs.CFG file located by GetConfigFileName
 * and turns each Group element under the SpecialRegisters root into a SystemRegisterGroup. Later
 * calls with the same support type and language return that same cached instance.
 */
namespace FenviDor.HMIWizard.Configurations
{
    using FenviDor.Model;
    using Csla;
    using System.IO;
    using System.Xml.Linq;
    using System.Collections.Generic;
    using System.Linq;
    using System;
    
    [Serializable]
    public class SystemRegisterGroupCollection : ModelListBase<SystemRegisterGroupCollection, SystemRegisterGroup>
    {
        #region Fields
        /// <summary>
        /// HMI特殊寄存器组数据缓存.LanguageCode=>SystemRegisterGroupCollection
        /// </summary>
        private static Dictionary<string, SystemRegisterGroupCollection> _hmiSystemRegisterGroups = new Dictionary<string, SystemRegisterGroupCollection>();
        /// <summary>
        /// PLC特殊寄存器组数据缓存.LanguageCode=>SystemRegisterGroupCollection
        /// </summary>
        private static Dictionary<string, SystemRegisterGroupCollection> _plcSystemRegisterGroups = new Dictionary<string, SystemRegisterGroupCollection>();
        #endregion

        private SystemRegisterGroupCollection()
        {
        }

        #region Factory Methods

        public static SystemRegisterGroupCollection GetSystemRegiseterGroupCollection(SupportType supportType)
        {
            string lang = Torvoto.Core.AppService.Invoke<string>("GetCurrentLanguage");
            return GetSystemRegisterGroupCollection(supportType, lang);
        }
        public static SystemRegisterGroupCollection GetSystemRegisterGroupCollection(SupportType supportType, string lang)
        {
            // The lookup and the load both run with Reversible.Transaction recording suppressed.
            using (Reversible.Transaction.SuppressRecording)
            {
                if (supportType == SupportType.HMI)
                {
                    if (!_hmiSystemRegisterGroups.ContainsKey(lang))
                    {
                        _hmiSystemRegisterGroups.Add(lang, DataPortal.FetchChild<SystemRegisterGroupCollection>(supportType, lang));
                    }
                    return _hmiSystemRegisterGroups[lang];
                }
                else
                {
                    if (!_plcSystemRegisterGroups.ContainsKey(lang))
                    {
                        _plcSystemRegisterGroups.Add(lang, DataPortal.FetchChild<SystemRegisterGroupCollection>(supportType, lang));
                    }
                    return _plcSystemRegisterGroups[lang];
                }
            }
        }

        private void Child_Fetch(SupportType supportType,string lang)
        {
            string configFilePath = GetConfigFileName(supportType);
            // A missing file yields an empty collection, and that empty collection is still cached
            // for the language.
            if (File.Exists(configFilePath))
            {
                // The root must be named SpecialRegisters, or Element returns null and the query
                // throws; only Group elements directly under the root are read, each in the
                // requested language.
                IEnumerable<SystemRegisterGroup> elements = from node in XDocument.Load(configFilePath).Element("SpecialRegisters").Elements("Group") select SystemRegisterGroup.GetSystemRegisterGroup(node, lang);
                foreach (var systemRegisterGroup in elements)
                {
                    this.Add(systemRegisterGroup);
                }
            }
        }

        #endregion
        private string GetConfigFileName(SupportType supportType)
        {
            if (supportType == SupportType.HMI)
            {
                // Paths are resolved from the parent of the application's base directory; a
                // support type other than HMI or PLC also gets the HMI file.
                return (Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Device\HMI\SysRegs.CFG"));
            }
            else if (supportType == SupportType.PLC)
            {
                return (Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Device\PLC\SysRegs.CFG"));
            }
            return (Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Device\HMI\SysRegs.CFG"));
        }
    }
}
