/*
 * CSLA name/value list of the two video output port types, Fixed then Registers, labelled from
 * resource strings. Fetch routes through the DataPortal to DataPortal_Fetch, which unlocks the
 * list for adding and locks it again.
 */
using System;
using Csla;
using FenviDor.Models;
using FenviDor.Project;
using ICSharpCode.Core;


namespace FenviDor.HMI.DataSource
{
    [Serializable]
    public class VideoOutputPortCollection : NameValueListBase<VideoOutputPortType, string>
    {
        private VideoOutputPortCollection()
        {
        }

        public static VideoOutputPortCollection Fetch()
        {
            return DataPortal.Fetch<VideoOutputPortCollection>();
        }

        private void DataPortal_Fetch()
        {
            IsReadOnly = false;
            Add(new NameValuePair(VideoOutputPortType.Fixed, StringParser.Parse("${res:FenviDor.HMI.VideoOutput_PortFixed}")));
            Add(new NameValuePair(VideoOutputPortType.Registers, StringParser.Parse("${res:FenviDor.HMI.VideoOutput_PortRegister}")));
            IsReadOnly = true;
        }
    }
}
