/*
 * Keeps integer margin values keyed by integer as a CSLA child list, loaded from a Dictionary<int,
 * int> and written back into one. FetchAsChild goes through DataPortal to Child_Fetch, which turns
 * each pair into a LocalizedMarginItem. Save copies Key and Value straight from each item.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.Model;


namespace FenviDor.Components.Parts
{
    [Serializable]
    public class LocalizedMarginCollection : LocalizedItemCollection<LocalizedMarginCollection, LocalizedMarginItem, int>
    {
        private LocalizedMarginCollection()
        { }

        public static LocalizedMarginCollection CreateAsChild()
        {
            return DataPortal.CreateChild<LocalizedMarginCollection>();
        }

        public static LocalizedMarginCollection FetchAsChild(Dictionary<int, int> list)
        {
            return DataPortal.FetchChild<LocalizedMarginCollection>(list);
        }

        [Obfuscation]
        private void Child_Fetch(Dictionary<int, int> list)
        {
            if (list == null) { throw new ArgumentNullException("list"); }
            foreach (var item in list)
            {
                this.Add(LocalizedMarginItem.FetchAsChild(item));
            }
        }

        public void Save(Dictionary<int, int> list)
        {
            if (list == null) { throw new ArgumentNullException("list"); }
            foreach (var item in this)
            {
                // Dictionary.Add throws ArgumentException if the target already holds this key.
                list.Add(item.Key, item.Value);
            }
        }
    }
}
