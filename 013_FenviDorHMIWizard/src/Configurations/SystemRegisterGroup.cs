/*
 * Builds one group of special registers from a Group element of the register configuration file.
 * Name and description come from the group's Language children, chosen through
 * SystemRegisterItemCollection in the requested language with the default language as fallback.
 * Its registers come from the Register children through SystemRegisterInfoCollection. The group is
 * made only through DataPortal.FetchChild, which calls the private Child_Fetch, and the private
 * setters keep every value fixed after load.
 */
namespace FenviDor.HMIWizard.Configurations
{
    using System;
    using System.Linq;
    using Csla;
    using FenviDor.Services.Fs;
    using FenviDor.Model;
    using System.Xml.Linq;

    public class SystemRegisterGroup : ModelBase<SystemRegisterGroup>
    {
        private SystemRegisterGroup()
        {
        }

        #region BusinessProperties

        /// <summary>
        /// 名称
        /// </summary>
        public static readonly PropertyInfo<String> NameProperty = RegisterProperty<String>(c => c.Name);
        public String Name
        {
            get
            {
                return this.GetProperty<String>(NameProperty);
            }
            private set
            {
                this.SetProperty<String>(NameProperty, value);
            }
        }


        /// <summary>
        /// 描述
        /// </summary>
        public static readonly PropertyInfo<String> DescriptionProperty = RegisterProperty<String>(c => c.Description);
        public String Description
        {
            get
            {
                return this.GetProperty<String>(DescriptionProperty);
            }
            private set
            {
                this.SetProperty<String>(DescriptionProperty, value);
            }
        }


        public static readonly PropertyInfo<SystemRegisterInfoCollection> SystemRegisterInfosProperty = RegisterProperty<SystemRegisterInfoCollection>(c => c.SystemRegisterInfos);
        public SystemRegisterInfoCollection SystemRegisterInfos
        {
            get
            {
                return this.GetProperty<SystemRegisterInfoCollection>(SystemRegisterInfosProperty);
            }
            private set
            {
                this.SetProperty<SystemRegisterInfoCollection>(SystemRegisterInfosProperty, value);
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Loads a <see cref="SystemRegisterGroup"/> object from the given group element in the current language.
        /// </summary>
        /// <param name="element">The group element.</param>
        /// <returns>A reference to the fetched <see cref="SystemRegisterGroup"/> object.</returns>
        public static SystemRegisterGroup GetSystemRegisterGroup(XElement element)
        {
            // Asks the application service for the current language code on every call, so the
            // result follows whichever language is current at that moment.
            string lang = Torvoto.Core.AppService.Invoke<string>("GetCurrentLanguage");
            return GetSystemRegisterGroup(element, lang);
        }
        /// <summary>
        /// DataPortal.FetchChild creates the object through the private constructor and forwards
        /// element and lang to Child_Fetch.
        /// </summary>
        public static SystemRegisterGroup GetSystemRegisterGroup(XElement element, string lang)
        {
            return DataPortal.FetchChild<SystemRegisterGroup>(element, lang);
        }

        /// <summary>
        /// Loads the group's name, description and registers from the given element.
        /// </summary>
        /// <param name="element">The group element.</param>
        /// <param name="lang">The language code.</param>
        private void Child_Fetch(XElement element, string lang)
        {
            // Bypassing property checks lets the private setters store the loaded values without
            // running CSLA business rules or authorization for each one.
            using (BypassPropertyChecks)
            {
                // Takes the first Language entry matching lang; when lang is null or empty every
                // entry is kept, so the first in document order wins.
                var systemRegisterItem = SystemRegisterItemCollection.GetSystemRegisterItemCollection(element, lang).FirstOrDefault();
                if (systemRegisterItem == null)
                {
                    // Falls back to the default culture's code, e.g. a group with only a
                    // default-language entry still gets a name under any other language; with
                    // neither, Name and Description keep their defaults.
                    systemRegisterItem = SystemRegisterItemCollection.GetSystemRegisterItemCollection(element, CultureOptions.DefaultLanguage.Code).FirstOrDefault();
                }
                if (systemRegisterItem != null)
                {
                    this.Name = systemRegisterItem.Name;
                    this.Description = systemRegisterItem.Description;
                }
                // Registers get the original lang, not the fallback, because each
                // SystemRegisterInfo does its own fallback.
                this.SystemRegisterInfos = SystemRegisterInfoCollection.GetSystemRegisterInfoCollection(element, lang);
            }
        }
        #endregion
    }
}
