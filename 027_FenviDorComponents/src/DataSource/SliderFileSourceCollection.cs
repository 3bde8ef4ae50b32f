/*
 * Builds the same location list as the media file source: HMI, then SD when VideoSource reports a
 * card, then USB1 up to USBn.
 */
using Csla;
using ICSharpCode.Core;

namespace FenviDor.Components.DataSource
{
    public class SliderFileSourceCollection : NameValueListBase<string, string>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private SliderFileSourceCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static SliderFileSourceCollection Fetch()
        {
            return DataPortal.Fetch<SliderFileSourceCollection>();
        }
        public void DataPortal_Fetch()
        {
            int usbCount = VideoSource.USBCount;
            Items.Add(new NameValuePair("HMI", "HMI"));
            if (VideoSource.SDCardCount > 0)
            {
                // The SD label reuses the MediaFileSourceCollection resource key, so both lists
                // show the same text.
                Items.Add(new NameValuePair("SD", "SD" + StringParser.Parse("${res:FenviDor.Components.DataSource.MediaFileSourceCollection.Card}")));
            }
            // The loop does not run when USBCount is 0 or less, which leaves only HMI and possibly
            // SD.
            for (int i = 1; i <= usbCount; i++)
            {
                Items.Add(new NameValuePair("USB" + i.ToString(), "USB" + i.ToString()));
            }
        }

    }
}
