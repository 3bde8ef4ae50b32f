/*
 * Lists media file locations with string keys. HMI is always added, SD only when VideoSource
 * reports at least one SD card, then one entry for each count in VideoSource.USBCount.
 */
using Csla;
using ICSharpCode.Core;

namespace FenviDor.Components.DataSource
{
    public class MediaFileSourceCollection : NameValueListBase<string, string>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private MediaFileSourceCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static MediaFileSourceCollection Fetch()
        {
            return DataPortal.Fetch<MediaFileSourceCollection>();
        }
        public void DataPortal_Fetch()
        {
            int usbCount = VideoSource.USBCount;
            // 此数据源为内置数据源，不会更改的
            Items.Add(new NameValuePair("HMI", "HMI"));
            if (VideoSource.SDCardCount > 0)
            {
                Items.Add(new NameValuePair("SD", "SD" + StringParser.Parse("${res:FenviDor.Components.DataSource.MediaFileSourceCollection.Card}")));
            }
            // USB numbering starts at 1 and each key equals its label; with USBCount 2 and no SD
            // card the list is HMI, USB1, USB2.
            for (int i = 1; i <= usbCount; i++)
            {
                Items.Add(new NameValuePair("USB" + i.ToString(), "USB" + i.ToString()));
            }
        }
    }
}
