/*
 * One entry of LocalizedTitleHorizontalAlignmentCollection. It loads a TitleHorizontalAlignment
 * from a keyed DTO through DataPortal and Child_Fetch, converting with FromDto, and SaveTo
 * converts it back with ToDto.
 */
using Csla;
using FenviDor.Model;
using System;
using System.Collections.Generic;
using System.Reflection;
using FenviDor.Hmi.Components.Parts.WindowSelectorPart;
using FenviDor.Components.Parts.WindowSelectorPart;


namespace FenviDor.Components.Parts
{
    [Serializable]
    public class LocalizedTitleHorizontalAlignmentItem : LocalizedItem<LocalizedTitleHorizontalAlignmentItem, TitleHorizontalAlignment>
    {
        public static LocalizedTitleHorizontalAlignmentItem FetchAsChild(KeyValuePair<int, TitleHorizontalAlignmentDto> keyValue)
        {
            return DataPortal.FetchChild<LocalizedTitleHorizontalAlignmentItem>(keyValue);
        }

        [Obfuscation]
        private void Child_Fetch(KeyValuePair<int, TitleHorizontalAlignmentDto> keyValue)
        {
            // The converted value is assigned under BypassPropertyChecks, so loading runs no
            // property rule or authorization checks.
            using (BypassPropertyChecks)
            {
                this.Key = keyValue.Key;
                this.Value = TitleHorizontalAlignmentExtension.FromDto(keyValue.Value);
            }
        }

        public KeyValuePair<int, TitleHorizontalAlignmentDto> SaveTo()
        {
            // Returns a new pair and leaves the item unchanged.
            return new KeyValuePair<int, TitleHorizontalAlignmentDto>(this.Key, this.Value.ToDto());
        }
    }
}
