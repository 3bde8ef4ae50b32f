/*
 * Lists the two boolean choices, true and false, each paired with a localized yes or no label that
 * is read from resources when the list is fetched through the CSLA data portal.
 */
using Csla;
namespace FenviDor.HMI.Formula
{
    public class DataGroupCollection : NameValueListBase<bool, string>
    {
        private DataGroupCollection() { }
        public static DataGroupCollection Fetch()
        {
            return Csla.DataPortal.Fetch<DataGroupCollection>();
        }
        private void DataPortal_Fetch()
        {
            this.Items.Add(new NameValuePair(true, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Yes}")));
            this.Items.Add(new NameValuePair(false, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.No}")));
        }
    }
}
