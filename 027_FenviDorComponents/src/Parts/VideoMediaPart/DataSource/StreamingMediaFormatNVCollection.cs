/*
 * Supplies a CSLA name/value list of streaming media formats for binding. Fetch goes through the
 * CSLA data portal, which calls DataPortal_Fetch to fill the list with one entry, MJPEG.
 */
using FenviDor.Hmi.Components.Parts.VideoMediaPart;

namespace FenviDor.Components.Parts.VideoMediaPart.DataSource
{
    public class StreamingMediaFormatNVCollection : Csla.NameValueListBase<StreamingMediaFormat, string>
    {
        /// <summary>
        /// Private so that instances come from Fetch through the data portal and are not built
        /// directly.
        /// </summary>
        private StreamingMediaFormatNVCollection()
        { }

        /// <summary>
        /// To fetch a StreamingMediaFormat, please invoke following code:
        /// StreamingMediaFormatNVCollection.Fetch()
        /// </summary>
        public static StreamingMediaFormatNVCollection Fetch()
        {
            return Csla.DataPortal.Fetch<StreamingMediaFormatNVCollection>();
        }

        public void DataPortal_Fetch()
        {
            this.Items.Add(new Csla.NameValueListBase<StreamingMediaFormat, string>.NameValuePair(StreamingMediaFormat.MJPEG, @"MJPEG"));
        }
    }
}
