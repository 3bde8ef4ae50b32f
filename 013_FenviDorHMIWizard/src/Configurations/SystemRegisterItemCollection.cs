/*
 * Collects the Language child entries of a register or group element as SystemRegisterItem
 * objects. Through DataPortal.FetchChild, Child_Fetch either keeps every entry or, when a language
 * code is given, only those whose Lang attribute equals it. SystemRegisterGroup and
 * SystemRegisterInfo take the first result and retry with the default language when the collection
 * is empty.
 */
namespace FenviDor.HMIWizard.Configurations
{
    using System;
    
    using Csla;
    using FenviDor.Model;
    using System.Xml.Linq;
    using System.Collections.Generic;
    using System.Linq;
    using FenviDor.Services.Fs;
    
    
    
    [Serializable]
    public class SystemRegisterItemCollection : ModelListBase<SystemRegisterItemCollection, SystemRegisterItem>
    {
        private SystemRegisterItemCollection()
        {
        }

        #region Factory Methods
        /// <summary>
        /// Factory method. Loads a <see cref="SystemRegisterItemCollection"/> object from the given element in the current language.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="SystemRegisterItemCollection"/> object.</returns>
        public static SystemRegisterItemCollection GetSystemRegisterItemCollection(XElement element)
        {
            string lang = Torvoto.Core.AppService.Invoke<string>("GetCurrentLanguage");
            return GetSystemRegisterItemCollection(element, lang);
        }

        public static SystemRegisterItemCollection GetSystemRegisterItemCollection(XElement element, string lang)
        {
            return DataPortal.FetchChild<SystemRegisterItemCollection>(element, lang);
        }
        /// <summary>
        /// Loads the language entries of the given element, only those of the given language unless it is empty.
        /// </summary>
        private void Child_Fetch(XElement element, string lang)
        {
            // An element with no child elements yields an empty collection without reading any
            // attributes.
            if (element.HasElements)
            {
                List<SystemRegisterItem> systemRegisterItems=new List<SystemRegisterItem>();
                if (string.IsNullOrEmpty(lang))
                {
                    // Each Language element needs both a Lang and a Name attribute, or the .Value
                    // read throws; its text becomes the description.
                    systemRegisterItems = (from node in element.Elements("Language")
                                           select SystemRegisterItem.getSystemRegisterItem(node.Attribute("Lang").Value, node.Attribute("Name").Value, node.Value)).ToList();
                }
                else
                {
                    // Comparison is exact and case-sensitive, so a code differing only in letter
                    // case does not match.
                    systemRegisterItems = (from node in element.Elements("Language")
                                           where node.Attribute("Lang").Value == lang
                                           select SystemRegisterItem.getSystemRegisterItem(node.Attribute("Lang").Value, node.Attribute("Name").Value, node.Value)).ToList();
                }
                // Items are added in document order, which decides what the callers'
                // FirstOrDefault picks.
                foreach (var systemRegisterItem in systemRegisterItems)
                {
                    this.Add(systemRegisterItem);
                }
            }
        }

        #endregion
    }
}
