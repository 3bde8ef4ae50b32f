/*
 * Stores a string per integer key as a CSLA child list; GetTitleStringByLanguageSn treats that key
 * as a language serial number. Child_Fetch, reached through FetchAsChild and DataPortal, wraps
 * each dictionary entry in a LocalizedTitleDescriptionItem. Save copies the items back into a
 * caller-supplied dictionary, and the lookup method reads a single entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Util = FenviDor;
using Csla;
using FenviDor.Model;
using FenviDor.Hmi.Font;
using FenviDor.Models.HMI;


namespace FenviDor.Components.Parts
{
    [Serializable]
    public class LocalizedTitleDescriptionCollection : LocalizedItemCollection<LocalizedTitleDescriptionCollection, LocalizedTitleDescriptionItem, string>
    {
        private LocalizedTitleDescriptionCollection()
        { }

        public static LocalizedTitleDescriptionCollection CreateAsChild()
        {
            return DataPortal.CreateChild<LocalizedTitleDescriptionCollection>();
        }

        public static LocalizedTitleDescriptionCollection FetchAsChild(Dictionary<int, string> list)
        {
            return DataPortal.FetchChild<LocalizedTitleDescriptionCollection>(list);
        }

        [Obfuscation]
        private void Child_Fetch(Dictionary<int, string> list)
        {
            if (list == null) { throw new ArgumentNullException("list"); }
            foreach (var item in list)
            {
                this.Add(LocalizedTitleDescriptionItem.FetchAsChild(item));
            }
        }

        public void Save(Dictionary<int, string> list)
        {
            if (list == null){ throw new ArgumentNullException("list");}
            foreach (var item in this)
            {
                // Add throws ArgumentException when the key already exists in the target
                // dictionary.
                list.Add(item.Key, item.Value);
            }
        }

        public string GetTitleStringByLanguageSn(int languageSn)
        {
            // The first item with a matching Key wins. No match yields null, the same result as an
            // item whose Value is null; for example, items {1:"A", 2:"B"} with languageSn 3 give
            // null.
            LocalizedTitleDescriptionItem localizedItem =
                this.Items.FirstOrDefault(t => t.Key == languageSn);
            return (localizedItem == null) ? null : localizedItem.Value;
        }
    }
}
