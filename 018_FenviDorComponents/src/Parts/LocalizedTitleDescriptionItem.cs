/*
 * One string entry of LocalizedTitleDescriptionCollection that can also be handled as
 * ILocalizedText. It is filled from a dictionary pair through DataPortal and Child_Fetch, and
 * SaveTo turns it back into a pair.
 */
using System;
using System.Collections.Generic;
using Util = FenviDor;
using Csla;
using FenviDor.Model;
using FenviDor.Hmi.Font;
using FenviDor.Models.HMI;
using System.Reflection;
using FenviDor.Hmi;


namespace FenviDor.Components.Parts
{
    [Serializable]
    public class LocalizedTitleDescriptionItem : LocalizedItem<LocalizedTitleDescriptionItem, string>, ILocalizedText
    {
        #region ILocalizedText
        /// <summary>
        /// These are explicit interface members. LanguageId exposes Key read-only, while Text reads
        /// and writes Value, so edits made through ILocalizedText land in the same stored property.
        /// </summary>
        int ILocalizedText.LanguageId
        {
            get { return Key; }
        }

        string ILocalizedText.Text
        {
            get { return Value; }
            set { Value = value; }
        }
        #endregion

        public static LocalizedTitleDescriptionItem FetchAsChild(KeyValuePair<int, string> keyValue)
        {
            return DataPortal.FetchChild<LocalizedTitleDescriptionItem>(keyValue);
        }

        [Obfuscation]
        private void Child_Fetch(KeyValuePair<int, string> keyValue)
        {
            using (BypassPropertyChecks)
            {
                this.Key = keyValue.Key;
                this.Value = keyValue.Value;
            }
        }

        public KeyValuePair<int, string> SaveTo()
        {
            return new KeyValuePair<int, string>(this.Key, this.Value);
        }
    }
}
