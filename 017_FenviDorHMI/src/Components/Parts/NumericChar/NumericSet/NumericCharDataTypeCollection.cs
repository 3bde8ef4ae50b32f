/*
 * Supplies the fixed set of numeric data types a numeric character part can use, each paired with
 * its display name taken from the language resources. Callers use Fetch, which goes through the
 * CSLA data portal. The portal creates the list and runs DataPortal_Fetch to fill it. Entries keep
 * the order in which they are added, so that order is the order a bound list shows.
 */
using System;
using Csla;
using FenviDor.Hmi;
using ICSharpCode.Core;
using LanguageResource = FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet.LanguageResource;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet
{
    public class NumericCharDataTypeCollection : NameValueListBase<DataType, string>
    {
        /// <summary>
        /// Creates and fills the list through the data portal instead of constructing it directly,
        /// so DataPortal_Fetch always runs before the caller sees it.
        /// </summary>
        public static NumericCharDataTypeCollection Fetch()
        {
            return DataPortal.Fetch<NumericCharDataTypeCollection>();
        }

        #region DataPortal Methods
        /// <summary>
        /// Called by the data portal during Fetch. It adds one name/value pair per supported type,
        /// and each value is the data type itself. Types left out here, such as String, can't be
        /// picked from this list.
        /// </summary>
        private void DataPortal_Fetch()
        {
            // StringParser.Parse resolves the resource entry into the text for the current
            // language when the list is fetched, so a list that is already loaded keeps the names
            // it was built with.
            Items.Add(new NameValuePair(DataType.Int16, StringParser.Parse(LanguageResource.FenviDor_Components_Int16)));
            Items.Add(new NameValuePair(DataType.UInt16, StringParser.Parse(LanguageResource.FenviDor_Components_Uint16)));
            Items.Add(new NameValuePair(DataType.Int32, StringParser.Parse(LanguageResource.FenviDor_Components_Int32)));
            Items.Add(new NameValuePair(DataType.UInt32, StringParser.Parse(LanguageResource.FenviDor_Components_Uint32)));
            Items.Add(new NameValuePair(DataType.BCD16, StringParser.Parse(LanguageResource.FenviDor_Components_BCD16)));
            Items.Add(new NameValuePair(DataType.BCD32, StringParser.Parse(LanguageResource.FenviDor_Components_BCD32)));
            Items.Add(new NameValuePair(DataType.Hex16, StringParser.Parse(LanguageResource.FenviDor_Components_Hex16)));
            Items.Add(new NameValuePair(DataType.Hex32, StringParser.Parse(LanguageResource.FenviDor_Components_Hex32)));
            Items.Add(new NameValuePair(DataType.Binary16, StringParser.Parse(LanguageResource.FenviDor_Components_Binary16)));
            Items.Add(new NameValuePair(DataType.Binary32, StringParser.Parse(LanguageResource.FenviDor_Components_Binary32)));
            Items.Add(new NameValuePair(DataType.Float, StringParser.Parse(LanguageResource.FenviDor_Components_Float)));
            Items.Add(new NameValuePair(DataType.Double, StringParser.Parse(LanguageResource.FenviDor_Components_Double)));
            // UInt64 is added before Int64, so any list bound to this collection shows them in
            // that order.
            Items.Add(new NameValuePair(DataType.UInt64, StringParser.Parse(LanguageResource.FenviDor_Components_UInt64)));
            Items.Add(new NameValuePair(DataType.Int64, StringParser.Parse(LanguageResource.FenviDor_Components_Int64)));
        }
        #endregion
    }
}
