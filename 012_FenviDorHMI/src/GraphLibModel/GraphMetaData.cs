/*
 * Describes one graph library entry for display: its names, relative FSVG path, category, icon
 * kind and thumbnail path. GetFsvgPath derives the containing directory from FsvgDir. BitmapImage
 * reloads the thumbnail from disk on every read and returns null when the file is missing.
 */
using System.IO;
using System.Windows.Media.Imaging;
using FenviDor.Hmi.GraphLibrary;

namespace FenviDor.HMI.GraphLibModel
{
    /// <summary>
    /// 图库元数据
    /// </summary>
    public class GraphMetaData : IGraphMetaData
    {
        /// <summary>
        /// 图形显示标识数据
        /// </summary>
        public string ActualName { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName
        {
            get;
            set;
        }

        /// <summary>
        /// FSVG文件图形相对路径
        /// </summary>
        public string FsvgDir { get; set; }

        /// <summary>
        /// 显示Icon类型
        /// </summary>
        public DisplayType DisplayType { get; set; }

        /// <summary>
        /// 节点类型
        /// </summary>
        public GraphLibCategoryType DirType { get; set; }

        /// <summary>
        /// 缩略图路径
        /// </summary>
        public string ImagePath { get; set; }

        /// <summary>
        /// 获取FSVG图形文件路径
        /// </summary>
        /// <returns>文件所在目录</returns>
        public string GetFsvgPath()
        {
            // The last backslash segment is dropped. For example, "Lib\Pumps\p1.fsvg" gives
            // "Lib\Pumps", while a value with no backslash is returned whole.
            var arr = FsvgDir.Split('\\');
            var dir = arr[0];
            for (int i = 1; i < arr.Length - 1; i++)
            {
                dir = Path.Combine(dir, arr[i]);
            }
            return dir;
        }

        /// <summary>
        /// 缩略图的BitmapImage
        /// </summary>
        public BitmapImage BitmapImage
        {
            get
            {
                if (!File.Exists(ImagePath)) return null;

                BitmapImage imageSource;
                // The bytes are read up front and OnLoad decodes them during EndInit. This lets
                // the stream be disposed at once, and the file is not held open afterwards.
                using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(ImagePath)))
                {
                    imageSource = new BitmapImage();
                    imageSource.BeginInit();
                    imageSource.CacheOption = BitmapCacheOption.OnLoad;
                    imageSource.StreamSource = ms;
                    imageSource.EndInit();
                }
                return imageSource;
            }
        }
    }
}
