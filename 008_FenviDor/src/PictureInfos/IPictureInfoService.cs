using System.Collections.Generic;
using GraphicImages;

namespace PictureInfos
{
    /// <summary>
    /// The pictures the build collects and the build id of each.
    /// </summary>
    internal interface IPictureInfoService
    {
        void SetPictureInfos(List<PictureInfo> infos);

        uint GetBuildId(PictureInfo pictureInfo);

        List<PictureInfo> GetPictureInfos();
    }
}
