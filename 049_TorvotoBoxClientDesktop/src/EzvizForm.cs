/*
 * Shows a camera preview by handing the picture box's native window handle to an EzvizInstance,
 * which renders into it. The constructor builds, subscribes to and starts the player, and any
 * setup failure is shown through ErrorMessage, which can leave _player null; that is why later
 * calls use `?.`. Player events are passed to the UI thread through the SynchronizationContext
 * captured at construction. Buttons start or stop playback, send direction commands while pressed,
 * toggle a voice icon and expand or collapse the lower button panel. Double-clicking the picture
 * toggles full screen. _isPlaying is written both by the Play button and by player start and stop
 * events.
 */
using Torvoto.Box.Client.Desktop.EzvizSdk;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Torvoto.Box.Client.Desktop
{
    public partial class EzvizForm : Form
    {
        private readonly EzvizSetting _settings;
        private bool _isPlaying;
        private bool _hasVoice;
        private readonly EzvizInstance _player;
        /// <summary>
        /// Stays null if the form is built on a thread with no context, and then the async helpers
        /// below do nothing.
        /// </summary>
        private SynchronizationContext _synchronizationContext;
        private bool _isFullScreen;
        /// <summary>
        /// Holds the picture box client size saved on entering full screen, so it can be restored
        /// on leaving.
        /// </summary>
        private Size primarySize = new Size(800, 425);

        public EzvizForm(EzvizSetting settings)
        {
            _settings = settings;
            InitializeComponent();
            // Captured after InitializeComponent and before the player is created, so events
            // raised during InitPlayer or StartPlayer can already be sent back to this thread.
            _synchronizationContext = SynchronizationContext.Current;
            FormClosed += EzvizForm_FormClosed;
            try
            {
                _player = new EzvizInstance(_settings);
                _player.PlayerEvent += PlayerEventHandler;
                _player.InitPlayer();
                pictureBoxEzvizViewer.ImageLocation = _player.GetDevicePicUrl();
                // Reading Handle forces the picture box's native window to be created, so the
                // player gets a valid window to draw into.
                var h = pictureBoxEzvizViewer.Handle;
                // StartPlayer's bool result seeds the playing state that the Play button later
                // toggles.
                _isPlaying = _player.StartPlayer(h);
                buttonPlay.Image = Properties.Resources.pause_sel;
            }
            catch (Exception e)
            {
                // An exception from the EzvizInstance constructor leaves _player null for the life
                // of the form.
                ErrorMessage(e.Message);
            }
        }

        //窗体关闭后，释放相关资源
        private void EzvizForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Releases the player once the window closes. The null check covers a failed
            // construction.
            _player?.Close();
        }

        /// <summary>
        /// PLAY_START and PLAY_STOP update _isPlaying and re-render, and PTZCTRL_SUCCESS only
        /// re-renders. Every other listed type passes args.Message to ErrorMessage. Types not
        /// listed are ignored.
        /// </summary>
        public void PlayerEventHandler(object sender, EzvizInstance.PlayerEventArgs args)
        {
            switch (args.Type)
            {
                case EzvizHelper.MessageType.INS_PLAY_EXCEPTION:
                    Console.WriteLine(@"error");
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_PLAY_START:
                    _isPlaying = true;
                    Console.WriteLine(@"playing");
                    ButtonRenderAsync();
                    break;
                case EzvizHelper.MessageType.INS_PLAY_STOP:
                    _isPlaying = false;
                    Console.WriteLine(@"stop");
                    ButtonRenderAsync();
                    break;
                case EzvizHelper.MessageType.INS_PLAY_RECONNECT:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_PLAY_RECONNECT_EXCEPTION:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_PLAY_ARCHIVE_END:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_USER_STOP_DOWNLOAD:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_DOWNLOAD_START:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_DOWNLOAD_STOP:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_DOWNLOAD_EXCEPTION:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_VOICETALK_START:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_VOICETALK_STOP:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_VOICETALK_EXCEPTION:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_VTDU_STREAM_EXCEPTION:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_PTZ_EXCEPTION:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_RECORD_FILE:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_RECORD_SEARCH_END:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_RECORD_SEARCH_FAILED:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_DEFENSE_SUCCESS:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_DEFENSE_FAILED:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_PLAY_ARCHIVE_EXCEPTION:
                    ErrorMessageAsync(args.Message);
                    break;
                case EzvizHelper.MessageType.INS_PTZCTRL_SUCCESS:
                    ButtonRenderAsync();
                    break;
                case EzvizHelper.MessageType.INS_PTZCTRL_FAILED:
                    ErrorMessageAsync(args.Message);
                    break;
            }
        }

        private void buttonOptionsShow_Click(object sender, EventArgs e)
        {
            // The icon is chosen from the state before the flip below. A collapsed panel gets the
            // "down" icon because it is about to open.
            if (splitContainer1.Panel2Collapsed)
            {
                buttonOptionsShow.BackgroundImage = Properties.Resources.playback_more_down1;
            }
            else
            {
                buttonOptionsShow.BackgroundImage = Properties.Resources.playback_more_up1;
            }
            splitContainer1.Panel2Collapsed = !splitContainer1.Panel2Collapsed;
        }

        /// <summary>
        /// Starts or stops the player according to the current flag, then flips the flag and shows
        /// the icon for the new state: pause while playing, play while stopped.
        /// </summary>
        private void buttonPlay_Click(object sender, EventArgs e)
        {
            if (!_isPlaying)
            {
                var h = pictureBoxEzvizViewer.Handle;
                _player?.StartPlayer(h);
            }
            else
            {
                _player?.StopPlayer();
            }
            _isPlaying = !_isPlaying;
            if (_isPlaying)
            {
                buttonPlay.Image = Properties.Resources.pause_sel;
            }
            else
            {
                buttonPlay.Image = Properties.Resources.preview_play_btn_sel_9;
            }
        }

        /// <summary>
        /// Splits the button into four triangles along its diagonals, measured from the press point
        /// relative to the button, with r as half the width. The tests run left, up, right, down,
        /// and the first match sends its move command. Example: width 92 gives r = 46. A press at
        /// (10,40) has x &lt;= r, y &lt;= r and 10/40 &lt;= 1, so it moves left. A press at (40,10)
        /// fails left because 40/10 &gt; 1, then matches up. The division is float, so a zero
        /// coordinate gives infinity or NaN rather than an exception.
        /// </summary>
        private void buttonControl_MouseDown(object sender, MouseEventArgs e)
        {
            var b = (sender as Button);
            var x = (float)e.X;
            var y = (float)e.Y;
            float r = b.Size.Width / 2f;
            if (x <= r)
            {
                // For presses in the left half, y <= r with x/y <= 1 means x <= y, and y >= r
                // means x + y <= 2r. Together these form the left triangle.
                if ((y <= r && x / y <= 1) || (y >= r && (2 * r - y) / x >= 1))
                {
                    buttonControl.BackgroundImage = Properties.Resources.ptz_left_sel;
                    _player?.MoveLeft();
                    return;
                }
            }
            if (y <= r)
            {
                if ((x <= r && x / y >= 1) || (x >= r && (2 * r - y) / x >= 1))
                {
                    buttonControl.BackgroundImage = Properties.Resources.ptz_up_sel;
                    _player?.MoveUp();
                    return;
                }
            }
            if (x >= r)
            {
                if ((y <= r && (2 * r - y) / x <= 1) || (y >= r && x / y >= 1))
                {
                    buttonControl.BackgroundImage = Properties.Resources.ptz_right_sel;
                    _player?.MoveRight();
                    return;
                }
            }
            if (y >= r)
            {
                if ((x <= r && (2 * r - y) / x <= 1) || (y >= r && x / y <= 1))
                {
                    buttonControl.BackgroundImage = Properties.Resources.ptz_bottom_sel;
                    _player?.MoveDown();
                    return;
                }
            }
        }

        /// <summary>
        /// Any release restores the plain background and stops movement, pairing with whichever
        /// direction MouseDown started.
        /// </summary>
        private void buttonControl_MouseUp(object sender, MouseEventArgs e)
        {
            buttonControl.BackgroundImage = Properties.Resources.ptz_bg;
            _player?.StopMove();
        }

        private void buttonVoice_Click(object sender, EventArgs e)
        {
            // Flips _hasVoice and swaps the button icon to match.
            _hasVoice = !_hasVoice;
            if (_hasVoice)
            {
                buttonVoice.Image = Properties.Resources.preview_unvoice_btn_sel_9;
            }
            else
            {
                buttonVoice.Image = Properties.Resources.preview_voice_btn_sel_9;
            }
        }

        private void ButtonRender()
        {
        }

        /// <summary>
        /// Looks the message up as an exact key in the code table. A known code is shown as its
        /// text in an error-icon box through ShowMessage, and anything else is shown as it came.
        /// The table is rebuilt on every call.
        /// </summary>
        private void ErrorMessage(string message)
        {
            var dic = new Dictionary<string, string>
            {
                {"UE001", "accesstoken异常或失效"},
                {"UE002", "appkey和AccessToken不匹配, 建议更换appkey或者AccessToken"},
                {"UE004", "通道不存在，设备参数错误，建议重新获取播放地址"},
                {"UE005", "设备不存在，设备参数错误，建议重新获取播放地址"},
                {"UE006", "参数错误，建议重新获取播放地址"},
                {"UE007", "播放地址错误, 建议重新获取播放地址"},
                {"UE101", "设备连接数过大，停止其他连接后再试试吧"},
                {"UE102", "设备不在线，确认设备上线之后重试"},
                {"UE103", "播放失败，请求连接设备超时，检测设备网路连接是否正常 "},
                {"UE104", "视频验证码错误，建议重新获取url地址增加验证码"},
                {"UE105", "视频播放失败, 请查看具体的ErrorCode"},
                {"UE106", "当前账号开启了终端绑定，只允许指定设备登录操作"},
                {"UE107", "设备信息异常为空，建议重新获取播放地址"},
                {"UE108", "未查找到录像文件"},
                {"UE109", "取流并发路数限制, 请升级为企业版"},
                {"UE110", "设备不支持的清晰度类型, 请根据设备预览能力级选择"},
            };
            string output;
            if (dic.TryGetValue(message, out output))
            {
                ShowMessage(output);
            }
            else
            {
                MessageBox.Show(message, "错误提示");
            }
        }

        private void ShowMessage(string message)
        {
            MessageBox.Show(message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Send is synchronous, so the calling thread waits until ButtonRender has run on the
        /// captured context.
        /// </summary>
        private void ButtonRenderAsync()
        {
            _synchronizationContext?.Send(o =>
            {
                ButtonRender();
            }, null);
        }

        /// <summary>
        /// Because Send blocks and ErrorMessage opens a modal box, the thread that raised the
        /// player event waits until the user closes the message.
        /// </summary>
        private void ErrorMessageAsync(string message)
        {
            _synchronizationContext?.Send(o =>
            {
                ErrorMessage(message);
            }, null);
        }

        /// <summary>
        /// Entering full screen saves the picture's client size, removes the border, maximizes, and
        /// sizes the picture to the working area of the screen holding the form. BringToFront then
        /// puts it above the options button that shares its panel. Leaving restores the border, the
        /// normal state and the saved size.
        /// </summary>
        private void pictureBoxEzvizViewer_DoubleClick(object sender, EventArgs e)
        {
            if (_isFullScreen)
            {
                FormBorderStyle = FormBorderStyle.Sizable;
                WindowState = FormWindowState.Normal;
                pictureBoxEzvizViewer.ClientSize = primarySize;
            }
            else
            {
                primarySize = new Size(pictureBoxEzvizViewer.ClientSize.Width, pictureBoxEzvizViewer.ClientSize.Height);
                FormBorderStyle = FormBorderStyle.None;
                WindowState = FormWindowState.Maximized;
                var rect = Screen.GetWorkingArea(this);
                pictureBoxEzvizViewer.ClientSize = new Size(rect.Width, rect.Height);
                pictureBoxEzvizViewer.BringToFront();
            }
            _isFullScreen = !_isFullScreen;
        }
    }
}
