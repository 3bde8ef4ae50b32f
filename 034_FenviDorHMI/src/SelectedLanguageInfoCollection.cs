/*
 * Keeps an ordered list of SelectedLanguageInfo children and converts it to and from DTOs.
 * FetchAsChild goes through the data portal to Child_Fetch, which wraps each DTO as a child in the
 * order the sequence yields them. Save appends one new DTO per child, in list order, to a
 * collection the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Csla;

using FenviDor.Model;

namespace FenviDor.HMI
{
    [Serializable]
    public class SelectedLanguageInfoCollection : XmlModelList<SelectedLanguageInfoCollection, SelectedLanguageInfo>
    {
        private SelectedLanguageInfoCollection()
        {
        }

        public static SelectedLanguageInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<SelectedLanguageInfoCollection>();
        }


        public static SelectedLanguageInfoCollection FetchAsChild(IEnumerable<SelectedLanguageInfoDto> selectedLanguageInfoDtoList)
        {
            return DataPortal.FetchChild<SelectedLanguageInfoCollection>(selectedLanguageInfoDtoList);
        }


        [Obfuscation]
        private void Child_Fetch(IEnumerable<SelectedLanguageInfoDto> selectedLanguageInfoDtoList)
        {
            // A null sequence throws. An empty sequence adds nothing.
            if(selectedLanguageInfoDtoList == null) { throw new ArgumentNullException("selectedLanguageInfoDtoList"); }

            foreach(var selectedLanguageInfoDto in selectedLanguageInfoDtoList)
            {
                Add(SelectedLanguageInfo.FetchAsChild(selectedLanguageInfoDto));
            }
        }

        /// <summary>
        /// Save only appends. Entries already in the target collection stay, so passing a non-empty
        /// collection leaves the old DTOs followed by the new ones.
        /// </summary>
        public void Save(ICollection<SelectedLanguageInfoDto> selectedLanguageInfoDtoList)
        {
            if(selectedLanguageInfoDtoList == null) { throw new ArgumentNullException("selectedLanguageInfoDtoList"); }

            foreach(var StringTable in this)
            {
                var stringTableInfoDto = new SelectedLanguageInfoDto();

                StringTable.Save(stringTableInfoDto);

                selectedLanguageInfoDtoList.Add(stringTableInfoDto);
            }
        }
    }
}
