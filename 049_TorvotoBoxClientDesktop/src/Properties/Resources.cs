using System.Drawing;

namespace Torvoto.Box.Client.Desktop.Properties
{
    /// <summary>
    /// 图片资源：原图缺失，均为空白占位图
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank => new Bitmap(16, 16);

        internal static Bitmap device_other => Blank;
        internal static Bitmap pause_sel => Blank;
        internal static Bitmap playback_more_down1 => Blank;
        internal static Bitmap playback_more_up1 => Blank;
        internal static Bitmap preview_play_btn_sel_9 => Blank;
        internal static Bitmap preview_unvoice_btn_sel_9 => Blank;
        internal static Bitmap preview_voice_btn_sel_9 => Blank;
        internal static Bitmap ptz_bg => Blank;
        internal static Bitmap ptz_bottom_sel => Blank;
        internal static Bitmap ptz_left_sel => Blank;
        internal static Bitmap ptz_right_sel => Blank;
        internal static Bitmap ptz_up_sel => Blank;
        internal static Bitmap videogo_icon => Blank;
    }
}
