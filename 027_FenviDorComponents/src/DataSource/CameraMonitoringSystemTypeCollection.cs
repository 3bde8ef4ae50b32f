/*
 * Builds a fixed pick list pairing the two video standards, PAL and NTSC, with their display text.
 * Fetch goes through the CSLA data portal, which fills the list in DataPortal_Fetch.
 */
using Csla;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;

namespace FenviDor.Components.DataSource
{
    public class CameraMonitoringSystemTypeCollection : NameValueListBase<CameraMonitoringSystemType, string>
    {
        /// <summary>
        /// Private, so instances come only from Fetch.
        /// </summary>
        private CameraMonitoringSystemTypeCollection()
        {
        }

        public static CameraMonitoringSystemTypeCollection Fetch()
        {
            return DataPortal.Fetch<CameraMonitoringSystemTypeCollection>();
        }

        private void DataPortal_Fetch()
        {
            this.Items.Add(new NameValuePair(CameraMonitoringSystemType.PAL, "PAL"));
            this.Items.Add(new NameValuePair(CameraMonitoringSystemType.NTSC, "NTSC"));
        }
    }
}
