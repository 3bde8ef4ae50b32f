/*
 * Holds one font setting per integer key as a CSLA child list, and converts it to and from a
 * dictionary of FontInfoDto values. FetchAsChild goes through DataPortal to Child_Fetch, which
 * builds one LocalizedTitleFontItem per entry. Save walks the items back out through each item's
 * SaveTo.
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
    public class LocalizedFontCollection : LocalizedItemCollection<LocalizedFontCollection, LocalizedTitleFontItem, FontInfo>
    {
        private LocalizedFontCollection()
        { }

        public static LocalizedFontCollection CreateAsChild()
        {
            return DataPortal.CreateChild<LocalizedFontCollection>();
        }

        public static LocalizedFontCollection FetchAsChild(Dictionary<int, FontInfoDto> list)
        {
            return DataPortal.FetchChild<LocalizedFontCollection>(list);
        }

        [Obfuscation]
        private void Child_Fetch(Dictionary<int, FontInfoDto> list)
        {
            if (list == null) { throw new ArgumentNullException("list"); }
            foreach (var item in list)
            {
                this.Add(LocalizedTitleFontItem.FetchAsChild(item));
            }
        }

        public void Save(Dictionary<int, FontInfoDto> list)
        {
            if (list == null) { throw new ArgumentNullException("list"); }
            foreach (var item in this)
            {
                var kv = item.SaveTo();
                // Appends with Add into the caller's dictionary, so Add throws ArgumentException
                // if the dictionary already holds this key or if two items share a key.
                list.Add(kv.Key, kv.Value);
            }
        }
    }
}
