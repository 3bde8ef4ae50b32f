/*
 * A CSLA name/value list of what video recording does when storage is full, remove or stop. Each
 * label is a localized resource string resolved when the list is fetched.
 */
using System;
using ICSharpCode.Core;
using Csla;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;

namespace FenviDor.Components.DataSource
{
    [Serializable]
    public class VideoStorageFullCollection : NameValueListBase<VideoStorageFullType, string>
    {
        private VideoStorageFullCollection()
        {
        }

        public static VideoStorageFullCollection Fetch()
        {
            return DataPortal.Fetch<VideoStorageFullCollection>();
        }

        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(VideoStorageFullType.Remove, StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.VideoView.Remove}")));
            Items.Add(new NameValuePair(VideoStorageFullType.Stop, StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.VideoView.Stop}")));
        }
    }
}
