/*
 * Read-only list of the three logic operators offered for a numeric set, pairing AND, OR and XOR
 * with their literal names as display text. The constructor is private, so instances come only
 * from Fetch through the data portal.
 */
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using Csla;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Logic
{
    public class NumericCharLogicTypeCollection : NameValueListBase<NumericalLogicType, string>
    {
        private NumericCharLogicTypeCollection()
        {
        }

        public static NumericCharLogicTypeCollection Fetch()
        {
            return DataPortal.Fetch<NumericCharLogicTypeCollection>();
        }
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(NumericalLogicType.AND, "AND"));
            Items.Add(new NameValuePair(NumericalLogicType.OR, "OR"));
            Items.Add(new NameValuePair(NumericalLogicType.XOR, "XOR"));
        }
    }
}
