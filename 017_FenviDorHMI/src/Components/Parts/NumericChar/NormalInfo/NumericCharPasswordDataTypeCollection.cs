/*
 * Builds the fixed list of data types offered for a numeric password: UInt16 and UInt32, each
 * paired with display text that StringParser resolves from the localized resources. Callers get a
 * filled list by calling Fetch.
 */
using ICSharpCode.Core;
using Csla;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NormalInfo
{
    public class NumericCharPasswordDataTypeCollection : NameValueListBase<Hmi.DataType, string>
    {
        public NumericCharPasswordDataTypeCollection()
        {
           
        }

        public static NumericCharPasswordDataTypeCollection Fetch()
        {
            return DataPortal.Fetch<NumericCharPasswordDataTypeCollection>();
        }
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(Hmi.DataType.UInt16, StringParser.Parse("${res:FenviDor.Components.Uint16}")));
            Items.Add(new NameValuePair(Hmi.DataType.UInt32, StringParser.Parse("${res:FenviDor.Components.Uint32}")));
        }
    }
}
