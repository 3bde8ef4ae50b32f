/*
 * Holds a TitleHorizontalAlignment per integer key as a CSLA child list, and converts it to and
 * from a dictionary of TitleHorizontalAlignmentDto. Child_Fetch, reached through FetchAsChild and
 * DataPortal, builds one LocalizedTitleHorizontalAlignmentItem per entry, and each item converts
 * its value with FromDto. Save converts each item's value with ToDto into the caller's dictionary.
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
    public class LocalizedTitleHorizontalAlignmentCollection : LocalizedItemCollection<LocalizedTitleHorizontalAlignmentCollection, LocalizedTitleHorizontalAlignmentItem, TitleHorizontalAlignment>
    {
        private LocalizedTitleHorizontalAlignmentCollection()
        { }

        public static LocalizedTitleHorizontalAlignmentCollection CreateAsChild()
        {
            return DataPortal.CreateChild<LocalizedTitleHorizontalAlignmentCollection>();
        }

        public static LocalizedTitleHorizontalAlignmentCollection FetchAsChild(Dictionary<int, TitleHorizontalAlignmentDto> list)
        {
            return DataPortal.FetchChild<LocalizedTitleHorizontalAlignmentCollection>(list);
        }

        [Obfuscation]
        private void Child_Fetch(Dictionary<int, TitleHorizontalAlignmentDto> list)
        {
            if (list == null) { throw new ArgumentNullException("list"); }
            foreach (var item in list)
            {
                this.Add(LocalizedTitleHorizontalAlignmentItem.FetchAsChild(item));
            }
        }

        public void Save(Dictionary<int, TitleHorizontalAlignmentDto> list)
        {
            if (list == null){ throw new ArgumentNullException("list");}
            foreach (var item in this)
            {
                // This is the same conversion as the item's SaveTo, called here as a static
                // method. Add throws ArgumentException if the key is already in the target
                // dictionary.
                list.Add(item.Key, TitleHorizontalAlignmentExtension.ToDto(item.Value));
            }
        }
    }
}
