/*
 * Builds a read-only list pairing each DataSampleUnit with a display label parsed from resource
 * tokens, filled when loaded through the CSLA data portal.
 */
using Csla;
using FenviDor.Hmi.Configurations;
using FenviDor.Services.Fs;

namespace FenviDor.HMI
{
	public class DataSampleUnitCollection:NameValueListBase<DataSampleUnit,string>
	{
		
		/// <summary>
		/// Private, so instances come only from Fetch via the data portal.
		/// </summary>
		private DataSampleUnitCollection()
		{}
		public static DataSampleUnitCollection Fetch()
		{
			return DataPortal.Fetch<DataSampleUnitCollection>();
		}
		#region DataPortal methods
		private void DataPortal_Fetch()
		{
			// Millisecond takes the cycle minimum-unit label; Second takes the maximum-unit label.
			this.Items.Add(new NameValuePair(DataSampleUnit.Millisecond, StringParser.Parse("${res:SampleType.Cycle.MinTimeUnit}")));
			this.Items.Add(new NameValuePair(DataSampleUnit.Second, StringParser.Parse("${res:SampleType.Cycle.MaxTimeUnit}")));
		}
		#endregion
	}
}
