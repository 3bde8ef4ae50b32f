/*
 * Lists video sources as keyed entries: USB ports first, then monitoring inputs labelled with the
 * Monitoring text and a number. Both counts are read from VideoSource when the fetch runs.
 */
using System;
using Csla;
using ICSharpCode.Core;

namespace FenviDor.HMI.DataSource
{
    [Serializable]
    public class VideoSourceCollection : NameValueListBase<int, string>
    {
        public string Monitoring = StringParser.Parse("${res:FenviDor.HMI.VideoOutput_Monitoring}");

        private VideoSourceCollection()
        {
        }

        /// <summary>
        /// Fetch
        /// </summary>
        public static VideoSourceCollection Fetch()
        {
            return DataPortal.Fetch<VideoSourceCollection>();
        }

        public void DataPortal_Fetch()
        {
            var usbCount = VideoSource.USBCount;
            var videoCount = VideoSource.VideoCount;

            for (int i = 0; i < usbCount; i++)
            {
                this.Add(new NameValuePair(i, "USB" + (i + 1)));
            }
            for (int j = 0; j < videoCount; j++)
            {
                // Keys continue after the USB entries, so 2 USB ports and 1 video give keys 0
                // "USB1", 1 "USB2" and 2 for Monitoring followed by 1.
                this.Add(new NameValuePair(j + usbCount, Monitoring + (j + 1)));
            }
        }
    }

}
