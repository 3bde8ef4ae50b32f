/*
 * Lists camera video sources as integer keys with labels, USB sources first and then monitoring
 * sources, using the counts VideoSource reports when Fetch runs.
 */
using Csla;
using ICSharpCode.Core;
namespace FenviDor.Components.DataSource
{
    public class CameraVideoSourceCollection : NameValueListBase<int, string>
    {
        /// <summary>
        /// Set when the instance is created, before DataPortal_Fetch runs, so the label prefix is
        /// ready for the second loop.
        /// </summary>
        public string Monitoring = StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.CameraNormalView.Monitoring}");
        /// <summary>
        /// 构造函数
        /// </summary>
        private CameraVideoSourceCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static CameraVideoSourceCollection Fetch()
        {
            return DataPortal.Fetch<CameraVideoSourceCollection>();
        }
        public void DataPortal_Fetch()
        {
            int usbCount = VideoSource.USBCount;
            int videoCount = VideoSource.VideoCount;
            for (int i = 0; i < usbCount; i++)
            {
                Items.Add(new NameValuePair(i, "USB" + (i + 1).ToString()));
            }
            for (int i = 0; i < videoCount; i++)
            {
                // Monitoring keys continue after the USB keys. With 2 USB sources and 1 video
                // source the keys are 0 USB1, 1 USB2 and 2 Monitoring1.
                Items.Add(new NameValuePair(usbCount + i, this.Monitoring + (i + 1).ToString()));
            }

        }
    }
}
