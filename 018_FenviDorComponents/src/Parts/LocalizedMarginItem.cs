/*
 * A single keyed int entry of LocalizedMarginCollection, filled from one dictionary pair through
 * DataPortal.
 */
using Csla;
using FenviDor.Model;
using System;
using System.Collections.Generic;
using System.Reflection;


namespace FenviDor.Components.Parts
{
    [Serializable]
    public class LocalizedMarginItem : LocalizedItem<LocalizedMarginItem, int>
    {

        public static LocalizedMarginItem FetchAsChild(KeyValuePair<int, int> keyValue)
        {
            return DataPortal.FetchChild<LocalizedMarginItem>(keyValue);
        }

        [Obfuscation]
        private void Child_Fetch(KeyValuePair<int, int> keyValue)
        {
            // Key and Value are loaded under BypassPropertyChecks, so the stored pair is taken as
            // is, without property rule or authorization checks.
            using (BypassPropertyChecks)
            {
                this.Key = keyValue.Key;
                this.Value = keyValue.Value;
            }
        }
    }
}
