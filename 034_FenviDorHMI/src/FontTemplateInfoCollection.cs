/*
 * Holds the list of font templates and converts it to and from lists of DTOs. FetchAsChild goes
 * through the data portal to Child_Fetch, which builds one FontTemplateInfo per DTO, in DTO order.
 * Save writes one new DTO per item into a list the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.HMI
{
    [Serializable]
    public class FontTemplateInfoCollection : XmlModelList<FontTemplateInfoCollection, FontTemplateInfo>
    {
        private FontTemplateInfoCollection()
        {
        }

        public static FontTemplateInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<FontTemplateInfoCollection>();
        }

        public static FontTemplateInfoCollection FetchAsChild(IEnumerable<FontTemplateInfoDto> fontTemplateInfoDtoList)
        {
            return DataPortal.FetchChild<FontTemplateInfoCollection>(fontTemplateInfoDtoList);
        }

        [Obfuscation]
        private void Child_Fetch(IEnumerable<FontTemplateInfoDto> fontTemplateInfoDtoList)
        {
            if (fontTemplateInfoDtoList == null)
            {
                throw new ArgumentNullException("fontTemplateInfoDtoList");
            }

            // Items are added in the same order as the DTOs, so the order in the file becomes the
            // order of the list.
            foreach (var fontTemplateInfoDto in fontTemplateInfoDtoList)
            {
                Add(FontTemplateInfo.FetchAsChild(fontTemplateInfoDto));
            }
        }

        public void Save(ICollection<FontTemplateInfoDto> fontTemplateInfoDtoList)
        {
            if (fontTemplateInfoDtoList == null)
            {
                throw new ArgumentNullException("fontTemplateInfoDtoList");
            }

            // Appends to the given list without clearing it, so any DTOs already in it stay ahead
            // of the new ones.
            foreach (FontTemplateInfo fontTemplateInfo in this)
            {
                var fontTemplateInfoDto = new FontTemplateInfoDto();
                fontTemplateInfo.Save(fontTemplateInfoDto);

                fontTemplateInfoDtoList.Add(fontTemplateInfoDto);
            }
        }
    }
}
