/*
 * Backs the video output configuration page, editing the VideoOutputInfo of the HMI configuration.
 * The constructor fetches four option lists, for monitoring system type, video source, output port
 * and compression, which the view can bind to as choices. CreateView supplies a new
 * VideoOutputView for each call.
 */
using System.ComponentModel;
using Torvoto.Presentation;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.HMI.DataSource;

namespace FenviDor.HMI
{
    public class VideoOutputViewModel : ScreenBase<VideoOutputInfo>
    {
        /// <summary>
        /// 监控系统格式列表
        /// </summary>
        public VideoOutputMonitoringSystemTypeCollection MonitoringSystemTypeCollection { get; set; }

        /// <summary>
        /// 视频输出源列表
        /// </summary>
        public VideoSourceCollection VideoSourceCollection { get; set; }

        /// <summary>
        /// 视频输出端口選項コレクション
        /// </summary>
        public VideoOutputPortCollection PortCollection { get; set; }

        /// <summary>
        /// 视频输出压缩选项集合
        /// </summary>
        public VideoOutputCompressedCollection CompressedCollection { get; set; }

        #region Constructors

        /// <summary>
        /// The base class receives model.VideoOutputInfo as the edited Model; the option lists are
        /// fetched here, so each new view model instance fetches them again.
        /// </summary>
        public VideoOutputViewModel(HMIConfigInfo model)
            : base(model.VideoOutputInfo)
        {
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.VideoOutput_Name}");

            MonitoringSystemTypeCollection = VideoOutputMonitoringSystemTypeCollection.Fetch();

            // 视频输出源列表
            VideoSourceCollection = VideoSourceCollection.Fetch();

            // 视频输出端口选项集合
            PortCollection = VideoOutputPortCollection.Fetch();

            // 视频输出压缩选项集合
            CompressedCollection = VideoOutputCompressedCollection.Fetch();
        }
        #endregion
        #region Methods

        protected override object CreateView()
        {
            return new VideoOutputView();
        }
        #endregion
    }
}
