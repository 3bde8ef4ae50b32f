/*
 * Describes one special register read from a Register element: its raw id, main and optional sub
 * address, address width, and a localized name and description. Child_Fetch parses the numeric
 * attributes and parses the width as an AddressType. It then derives a combined RegId from the raw
 * id and the width. The name and description are chosen through SystemRegisterItemCollection in
 * the requested language or else the default language. Objects are created only through
 * DataPortal.FetchChild, and all setters are private, so values are fixed after loading.
 */
namespace FenviDor.HMIWizard.Configurations
{
    using System;
    using System.Linq;
    using Csla;
    using FenviDor.Model;
    using System.Xml.Linq;
    using FenviDor.Hmi.Address;
    using FenviDor.Services.Fs;

    [Serializable]
    public class SystemRegisterInfo : ModelBase<SystemRegisterInfo>
    {
        private SystemRegisterInfo()
        {
        }

        #region BusinessProperties

        /// <summary>
        /// Register number exactly as written in the RegId attribute; RegId below is derived from
        /// it.
        /// </summary>
        public static readonly PropertyInfo<uint> RealRegIdProperty = RegisterProperty<uint>(c => c.RealRegId);
        public uint RealRegId
        {
            get
            {
                return this.GetProperty<uint>(RealRegIdProperty);
            }
            private set
            {
                this.SetProperty<uint>(RealRegIdProperty, value);
            }
        }

        /// <summary>
        /// Combined key of RealRegId and AddressWidth, computed in Child_Fetch.
        /// </summary>
        public static readonly PropertyInfo<uint> RegIdProperty = RegisterProperty<uint>(c => c.RegId);
        public uint RegId
        {
            get
            {
                return this.GetProperty<uint>(RegIdProperty);
            }
            private set
            {
                this.SetProperty<uint>(RegIdProperty, value);
            }
        }

        public static readonly PropertyInfo<uint> MainAddressProperty = RegisterProperty<uint>(c => c.MainAddress);
        public uint MainAddress
        {
            get
            {
                return this.GetProperty<uint>(MainAddressProperty);
            }
            private set
            {
                this.SetProperty<uint>(MainAddressProperty, value);
            }
        }

        /// <summary>
        /// Keeps its default when the element has no SubAddress attribute.
        /// </summary>
        public static readonly PropertyInfo<uint> SubAddressProperty = RegisterProperty<uint>(c => c.SubAddress);
        public uint SubAddress
        {
            get
            {
                return this.GetProperty<uint>(SubAddressProperty);
            }
            private set
            {
                this.SetProperty<uint>(SubAddressProperty, value);
            }
        }

        public static readonly PropertyInfo<AddressType> AddressWidthProperty = RegisterProperty<AddressType>(c => c.AddressWidth);
        public AddressType AddressWidth
        {
            get
            {
                return this.GetProperty<AddressType>(AddressWidthProperty);
            }
            private set
            {
                this.SetProperty<AddressType>(AddressWidthProperty, value);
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

        #region Factory Methods

        /// <summary>
        /// Factory method. Loads a <see cref="SystemRegisterInfo"/> object from the given register element in the current language.
        /// </summary>
        /// <param name="element">The register element.</param>
        /// <returns>A reference to the fetched <see cref="SystemRegisterInfo"/> object.</returns>
        public static SystemRegisterInfo GetSystemRegisterInfo(XElement element)
        {
            string lang = Torvoto.Core.AppService.Invoke<string>("GetCurrentLanguage");
            return GetSystemRegisterInfo(element, lang);
        }
        public static SystemRegisterInfo GetSystemRegisterInfo(XElement element, string lang)
        {
            return DataPortal.FetchChild<SystemRegisterInfo>(element, lang);
        }

        /// <summary>
        /// Loads the register's addresses, name and description from the given element.
        /// </summary>
        /// <param name="element">The register element.</param>
        /// <param name="lang">The language code.</param>
        private void Child_Fetch(XElement element, string lang)
        {
            using (BypassPropertyChecks)
            {
                // RegId, MainAddress and AddressWidth attributes are required: a missing one makes
                // Attribute return null and the .Value read throws, and Convert.ToUInt32 throws on
                // text that is not a number or exceeds the uint range.
                RealRegId = Convert.ToUInt32(element.Attribute("RegId").Value);
                MainAddress = Convert.ToUInt32(element.Attribute("MainAddress").Value);
                var subAddress = element.Attribute("SubAddress");
                if (subAddress != null)
                {
                    SubAddress = Convert.ToUInt32(subAddress.Value);
                }
                // Matched case-insensitively against the AddressType names; a value that is not a
                // member makes Enum.Parse throw.
                AddressWidth = (AddressType)Enum.Parse(typeof(AddressType), element.Attribute("AddressWidth").Value, true);
                // Each width step adds 0x10000 (65536), e.g. RealRegId 100 with a width whose
                // underlying value is 2 gives 100 + 131072 = 131172, so one raw id below 0x10000
                // yields a distinct RegId per width.
                RegId = RealRegId + 0x10000 * (uint)AddressWidth;
                // Same lookup as a register group: requested language first, then the default
                // language's code, and Name and Description stay unset when neither has an entry.
                var systemRegisterItem = SystemRegisterItemCollection.GetSystemRegisterItemCollection(element, lang).FirstOrDefault();
                if (systemRegisterItem == null)
                {
                    systemRegisterItem = SystemRegisterItemCollection.GetSystemRegisterItemCollection(element, CultureOptions.DefaultLanguage.Code).FirstOrDefault();
                }
                if (systemRegisterItem != null)
                {
                    this.Name = systemRegisterItem.Name;
                    this.Description = systemRegisterItem.Description;
                }
            }
        }

        #endregion
    }
}
