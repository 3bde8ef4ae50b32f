/*
 * One font entry of LocalizedFontCollection. On fetch the key is kept as is and the FontInfoDto
 * becomes a FontInfo child object; SaveTo writes that object back into a fresh FontInfoDto.
 */
using Csla;
using FenviDor.Model;
using FenviDor.Models.HMI;
using System;
using System.Collections.Generic;
using System.Reflection;


namespace FenviDor.Components.Parts
{
    [Serializable]
    public class LocalizedTitleFontItem : LocalizedItem<LocalizedTitleFontItem, FontInfo>
    {
        public static LocalizedTitleFontItem FetchAsChild(KeyValuePair<int, FontInfoDto> keyValue)
        {
            return DataPortal.FetchChild<LocalizedTitleFontItem>(keyValue);
        }

        [Obfuscation]
        private void Child_Fetch(KeyValuePair<int, FontInfoDto> keyValue)
        {
            using (BypassPropertyChecks)
            {
                this.Key = keyValue.Key;
                this.Value = FontInfo.FetchAsChild(keyValue.Value);
            }
        }

        public KeyValuePair<int, FontInfoDto> SaveTo()
        {
            // A new DTO is built on every call and filled by Value.Save, so Value must be non-null
            // here; the item itself is not changed.
            FontInfoDto dto = new FontInfoDto();
            this.Value.Save(dto);

            return new KeyValuePair<int, FontInfoDto>(this.Key, dto);
        }
    }
}
