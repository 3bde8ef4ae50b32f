/*
 * CSLA name/value list of video output compression types; DataPortal_Fetch, reached through Fetch,
 * adds a single entry, MJPEG, labelled with the same text.
 */
using System;
using Csla;
using ICSharpCode.Core;

namespace FenviDor.HMI.DataSource
{
    [Serializable]
    public class VideoOutputCompressedCollection : NameValueListBase<VideoOutputCompressedType, string>
    {
        private VideoOutputCompressedCollection()
        {
        }

        public static VideoOutputCompressedCollection Fetch()
        {
            return DataPortal.Fetch<VideoOutputCompressedCollection>();
        }
        private void DataPortal_Fetch()
        {
            IsReadOnly = false;
            Add(new NameValuePair(VideoOutputCompressedType.MJPEG, "MJPEG"));
            IsReadOnly = true;
        }
    }
}
