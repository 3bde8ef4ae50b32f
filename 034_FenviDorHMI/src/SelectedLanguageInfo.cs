/*
 * Holds one row of a language selection list as a CSLA child object: its display Order, whether it
 * IsSelected, and its LanguageSN value. A new row comes from CreateAsChild, which goes through the
 * data portal to Child_Create and sets only LanguageSN. A loaded row comes from FetchAsChild,
 * which copies all three values out of a SelectedLanguageInfoDto. Save copies the same three
 * values back into a DTO that the caller supplies.
 */
using System;
using System.Reflection;

using Csla;

using FenviDor.Model;

using JetBrains.Annotations;

namespace FenviDor.HMI
{
    [Serializable]
    public class SelectedLanguageInfo : XmlModelBase<SelectedLanguageInfo>
    {
        private SelectedLanguageInfo()
        { }

        /// <summary>
        /// This is a registered CSLA managed property. GetProperty and SetProperty go through it,
        /// so a change raises notifications and runs rules, except inside a BypassPropertyChecks
        /// block.
        /// </summary>
        public static readonly PropertyInfo<Int32> OrderProperty = RegisterProperty<Int32>(c => c.Order); 
        public Int32 Order
        {
            get { return GetProperty(OrderProperty); }
            set { SetProperty(OrderProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> IsSelectedProperty = RegisterProperty<Boolean>(c => c.IsSelected);
        public Boolean IsSelected
        {
            get { return GetProperty(IsSelectedProperty); }
            set { SetProperty(IsSelectedProperty, value); }
        }

        public static readonly PropertyInfo<Int32> LanguageSNProperty = RegisterProperty<Int32>(c => c.LanguageSN);
        public Int32 LanguageSN
        {
            get { return GetProperty(LanguageSNProperty); }
            set { SetProperty(LanguageSNProperty, value); }
        }

        /// <summary>
        /// A new entry for the language with this serial number (-1: the default language row).
        /// </summary>
        public static SelectedLanguageInfo CreateAsChild(int languageSN)
        {
            // DataPortal.CreateChild builds the object and invokes the private Child_Create with
            // the same argument. Only LanguageSN is given a value there.
            return DataPortal.CreateChild<SelectedLanguageInfo>(languageSN);
        }

        [UsedImplicitly, Obfuscation]
        private void Child_Create(int languageSN)
        {
            // BypassPropertyChecks assigns the value without running business rules or
            // authorization, so the initial value does not trigger rule checks.
            using(BypassPropertyChecks)
            {
                LanguageSN = languageSN;
            }
        }

        public static SelectedLanguageInfo FetchAsChild(SelectedLanguageInfoDto selectedLanguageInfoDto)
        {
            return DataPortal.FetchChild<SelectedLanguageInfo>(selectedLanguageInfoDto);
        }

        [UsedImplicitly, Obfuscation]
        private void Child_Fetch(SelectedLanguageInfoDto selectedLanguageInfoDto)
        {
            if(selectedLanguageInfoDto == null) { throw new ArgumentNullException("selectedLanguageInfoDto"); }

            using(BypassPropertyChecks)
            {
                Order = selectedLanguageInfoDto.Order;

                IsSelected = selectedLanguageInfoDto.IsSelected;

                LanguageSN = selectedLanguageInfoDto.LanguageSN;
            }
        }

        /// <summary>
        /// Fills an existing DTO instead of returning a new one, so the caller owns the DTO and
        /// decides where it is stored. A null DTO throws.
        /// </summary>
        public void Save(SelectedLanguageInfoDto selectedLanguageInfoDto)
        {
            if(selectedLanguageInfoDto == null) { throw new ArgumentNullException("selectedLanguageInfoDto"); }

            selectedLanguageInfoDto.Order = Order;

            selectedLanguageInfoDto.IsSelected = IsSelected;

            selectedLanguageInfoDto.LanguageSN = LanguageSN;
        }
    }
}
