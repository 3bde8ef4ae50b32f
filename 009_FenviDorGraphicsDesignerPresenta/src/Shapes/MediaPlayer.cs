/*
 * Declares MediaPlayer, a ControlBase subclass whose static constructor overrides the
 * DefaultStyleKey metadata, so WPF looks for a default style keyed by MediaPlayer.
 */
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.Hmi.Common;
using System.Windows;
using System.Windows.Interop;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 描述: 媒体播放器
    /// 日期: 2010-01-19
    /// 功能: 可播放音视频、摄像头等媒体
    /// </summary>
    public class MediaPlayer : ControlBase
    {
        static MediaPlayer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MediaPlayer), new FrameworkPropertyMetadata(typeof(MediaPlayer)));
        }

        public MediaPlayer() { }
    }
}
