/*
 * CSLA name/value list of video monitoring systems built through Fetch and the DataPortal; it
 * holds PAL then NTSC, each labelled with its own name, and is locked read-only after filling.
 */
using System;
using Csla;
using ICSharpCode.Core;

namespace FenviDor.HMI.DataSource
{
    [Serializable]
    public class VideoOutputMonitoringSystemTypeCollection : NameValueListBase<VideoOutputMonitoringSystemType, string>
    {
        private VideoOutputMonitoringSystemTypeCollection()
        {
        }

        public static VideoOutputMonitoringSystemTypeCollection Fetch()
        {
            return DataPortal.Fetch<VideoOutputMonitoringSystemTypeCollection>();
        }

        private void DataPortal_Fetch()
        {
            IsReadOnly = false;
            Add(new NameValuePair(VideoOutputMonitoringSystemType.PAL, "PAL"));
            Add(new NameValuePair(VideoOutputMonitoringSystemType.NTSC, "NTSC"));
            IsReadOnly = true;
        }
    }
}
