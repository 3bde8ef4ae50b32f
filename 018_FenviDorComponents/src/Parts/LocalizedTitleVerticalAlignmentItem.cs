/*
 * One entry of LocalizedTitleVerticalAlignmentCollection. It reads a TitleVerticalAlignment from a
 * keyed DTO through DataPortal and Child_Fetch using FromDto, and SaveTo converts it back with
 * ToDto.
 */
using Csla;
using FenviDor.Model;
using FenviDor.Hmi.Components.Parts.WindowSelectorPart;
using FenviDor.Components.Parts.WindowSelectorPart;
using System;
using System.Collections.Generic;
using System.Reflection;


namespace FenviDor.Components.Parts
{
    [Serializable]
    public class LocalizedTitleVerticalAlignmentItem : LocalizedItem<LocalizedTitleVerticalAlignmentItem, TitleVerticalAlignment>
    {
        public static LocalizedTitleVerticalAlignmentItem FetchAsChild(KeyValuePair<int, TitleVerticalAlignmentDto> keyValue)
        {
            return DataPortal.FetchChild<LocalizedTitleVerticalAlignmentItem>(keyValue);
        }

        [Obfuscation]
        private void Child_Fetch(KeyValuePair<int, TitleVerticalAlignmentDto> keyValue)
        {
            // Loading happens under BypassPropertyChecks, so no property rules or authorization
            // checks run while Key and Value are set.
            using (BypassPropertyChecks)
            {
                this.Key = keyValue.Key;
                this.Value = TitleVerticalAlignmentExtension.FromDto(keyValue.Value);
            }
        }

        public KeyValuePair<int, TitleVerticalAlignmentDto> SaveTo()
        {
            // Builds a new pair each call and leaves the item unchanged.
            return new KeyValuePair<int, TitleVerticalAlignmentDto>(this.Key, this.Value.ToDto());
        }
    }
}
