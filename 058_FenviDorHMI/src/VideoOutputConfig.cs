/*
 * Describes the video output configuration page: a fixed Id, a localized name, no icon, and the
 * view model and model types used to build it.
 */
using System;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    public class VideoOutputConfig : HMIConfigBase
    {
        #region Constructors

        public VideoOutputConfig()
        {
            Id = new Guid("a48cbb38-1473-4382-a0cf-02f5eeccfb1d");
            Name = StringParser.Parse("${res:FenviDor.HMI.VideoOutput_Name}");
            IconKey = null;
            ViewModelType = typeof(VideoOutputViewModel);
            ModelType = typeof(VideoOutputInfo);
        }

        #endregion
    }
}
