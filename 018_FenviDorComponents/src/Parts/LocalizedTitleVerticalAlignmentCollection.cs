/*
 * Holds a TitleVerticalAlignment per integer key as a CSLA child list, and converts it to and from
 * a dictionary of TitleVerticalAlignmentDto. Child_Fetch, reached through FetchAsChild and
 * DataPortal, creates one LocalizedTitleVerticalAlignmentItem per entry, and each item converts
 * with FromDto. Save converts each value with ToDto into the caller's dictionary.
 */
using FenviDor.Model;
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.Hmi.Components.Parts.WindowSelectorPart;
using FenviDor.Components.Parts.WindowSelectorPart;


namespace FenviDor.Components.Parts
{
    [Serializable]
    public class LocalizedTitleVerticalAlignmentCollection : LocalizedItemCollection<LocalizedTitleVerticalAlignmentCollection, LocalizedTitleVerticalAlignmentItem, TitleVerticalAlignment>
    {
        private LocalizedTitleVerticalAlignmentCollection()
        { }

        public static LocalizedTitleVerticalAlignmentCollection CreateAsChild()
        {
            return DataPortal.CreateChild<LocalizedTitleVerticalAlignmentCollection>();
        }

        public static LocalizedTitleVerticalAlignmentCollection FetchAsChild(Dictionary<int, TitleVerticalAlignmentDto> list)
        {
            return DataPortal.FetchChild<LocalizedTitleVerticalAlignmentCollection>(list);
        }

        [Obfuscation]
        private void Child_Fetch(Dictionary<int, TitleVerticalAlignmentDto> list)
        {
            if (list == null) { throw new ArgumentNullException("list"); }
            foreach (var item in list)
            {
                this.Add(LocalizedTitleVerticalAlignmentItem.FetchAsChild(item));
            }
        }

        public void Save(Dictionary<int, TitleVerticalAlignmentDto> list)
        {
            if (list == null){ throw new ArgumentNullException("list");}
            foreach (var item in this)
            {
                // This matches the conversion in the item's SaveTo, written as a static call. Add
                // throws ArgumentException when the target dictionary already holds this key.
                list.Add(item.Key, TitleVerticalAlignmentExtension.ToDto(item.Value));
            }
        }
    }
}
