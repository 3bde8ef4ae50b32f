/*
 * Supplies a CSLA name/value list of the two sample-time units, millisecond and second, each
 * paired with display text from resources run through StringParser.Parse.
 */
using Csla;
using FenviDor.Services.Fs;
using FenviDor.Hmi;
using FenviDor.Hmi.Configurations;

namespace FenviDor.Models.HMI
{
    public class DataSampleUnitCollection : NameValueListBase<DataSampleUnit, string>
    {

        #region Factory Methods

        private DataSampleUnitCollection()
        {
        }

        public static DataSampleUnitCollection Fetch()
        {
            // The data portal builds the list through the private constructor and then runs
            // DataPortal_Fetch, which adds the two pairs in that order.
            return DataPortal.Fetch<DataSampleUnitCollection>();
        }
        #endregion

        #region DataAccess 数据填充

        private void DataPortal_Fetch()
        {
            this.Items.Add(new NameValuePair(DataSampleUnit.Millisecond, StringParser.Parse(FenviDor.Hmi.Properties.Resources.CSDataSampleUnitCollectionGg)));
            this.Items.Add(new NameValuePair(DataSampleUnit.Second, StringParser.Parse(FenviDor.Hmi.Properties.Resources.CSDataSampleUnitCollectionMiao)));

        }
        #endregion
    }
}
