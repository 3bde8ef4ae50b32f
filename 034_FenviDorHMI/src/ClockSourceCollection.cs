/*
 * Builds a read-only name/value list of the two clock source choices, each paired with display
 * text resolved from a resource key; Fetch goes through the CSLA data portal, which runs
 * DataPortal_Fetch to fill it.
 */
using ICSharpCode.Core;
using Csla;
using FenviDor.Hmi.Configurations;

namespace FenviDor.HMI
{
    public class ClockSourceCollection : NameValueListBase<ClockSourceType, string>
    {
        #region 构造

        private ClockSourceCollection()
        {

        }

        public static ClockSourceCollection Fetch()
        {
            return DataPortal.Fetch<ClockSourceCollection>();
        }

        #endregion

        #region DataPortal
        private void DataPortal_Fetch()
        {
            // The order of these adds sets the list order: intrinsic clock first, external device
            // second.
            this.Items.Add(new NameValuePair(ClockSourceType.HMIIntrinsicClock, StringParser.Parse("${res:FenviDor.HMI.GlobalConfigInfo_ClockSource0}")));
            this.Items.Add(new NameValuePair(ClockSourceType.ExternalDevice, StringParser.Parse("${res:FenviDor.HMI.GlobalConfigInfo_ClockSource1}")));
        }
        #endregion
    }
}
