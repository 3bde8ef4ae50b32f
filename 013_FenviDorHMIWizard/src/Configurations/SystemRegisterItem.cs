/*
 * Holds one localized entry of a register or group: the language code, a name and a description.
 * Instances come only from getSystemRegisterItem, which passes the three values through
 * DataPortal.FetchChild to the private Child_Fetch. Setters are private, so an entry does not
 * change after creation.
 */
namespace FenviDor.HMIWizard.Configurations
{
    using System;
    using Csla;
    using FenviDor.Model;

    [Serializable]
    public class SystemRegisterItem : ModelBase<SystemRegisterItem>
    {
        #region BusinessProperties

        /// <summary>
        /// Copied from the Lang attribute, which SystemRegisterItemCollection has already compared
        /// exactly against the requested language when one was given.
        /// </summary>
        public static readonly PropertyInfo<string> LangProperty = RegisterProperty<string>(c => c.Lang);
        public string Lang
        {
            get
            {
                return this.GetProperty<string>(LangProperty);
            }
            private set
            {
                this.SetProperty<string>(LangProperty, value);
            }
        }


        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
        public string Name
        {
            get
            {
                return this.GetProperty<string>(NameProperty);
            }
            private set
            {
                this.SetProperty<string>(NameProperty, value);
            }
        }


        /// <summary>
        /// Taken from the Language element's text content, not from an attribute.
        /// </summary>
        public static readonly PropertyInfo<string> DescriptionProperty = RegisterProperty<string>(c => c.Description);
        public string Description
        {
            get
            {
                return this.GetProperty<string>(DescriptionProperty);
            }
            private set
            {
                this.SetProperty<string>(DescriptionProperty, value);
            }
        }

        #endregion

        private SystemRegisterItem()
        {
        }

        #region Factory Methods

        public static SystemRegisterItem getSystemRegisterItem(string lang, string name, string description)
        {
            return DataPortal.FetchChild<SystemRegisterItem>(lang, name, description);
        }
        private void Child_Fetch(string lang, string name, string description)
        {
            // Bypassing checks lets the private setters store the values without running business
            // rules or authorization.
            using (BypassPropertyChecks)
            {
                Lang = lang;
                Name = name;
                Description = description;
            }
        }
        #endregion
    }
}
