// Stand-in for the Ezviz cloud-camera SDK as the Box Client's viewer calls it. There is no camera: the player checks its
// settings, and every start or PTZ move is answered with the SDK's "device offline" error (UE102) through PlayerEvent.
using System;

namespace Torvoto.Box.Client.Desktop.EzvizSdk
{
    public class EzvizSetting
    {
        public string AppKey { get; set; }
        public string AccessToken { get; set; }
        public string DeviceSerial { get; set; }
        public int CameraNo { get; set; } = 1;
    }

    public static class EzvizHelper
    {
        public enum MessageType
        {
            INS_PLAY_EXCEPTION = 0, INS_PLAY_RECONNECT = 1, INS_PLAY_RECONNECT_EXCEPTION = 2, INS_PLAY_START = 3, INS_PLAY_STOP = 4,
            INS_PLAY_ARCHIVE_END = 5, INS_VOICETALK_START = 16, INS_VOICETALK_STOP = 17, INS_VOICETALK_EXCEPTION = 18,
            INS_PTZ_EXCEPTION = 19, INS_RECORD_FILE = 20, INS_RECORD_SEARCH_END = 21, INS_RECORD_SEARCH_FAILED = 22,
            INS_DEFENSE_SUCCESS = 23, INS_DEFENSE_FAILED = 24, INS_PLAY_ARCHIVE_EXCEPTION = 28, INS_PTZCTRL_SUCCESS = 46,
            INS_PTZCTRL_FAILED = 47, INS_VTDU_STREAM_EXCEPTION = 50, INS_DOWNLOAD_START = 60, INS_DOWNLOAD_STOP = 61,
            INS_DOWNLOAD_EXCEPTION = 62, INS_USER_STOP_DOWNLOAD = 63,
        }
    }

    public class EzvizInstance
    {
        private const string DeviceOffline = "UE102";
        private readonly EzvizSetting settings;
        private bool initialized;

        public class PlayerEventArgs : EventArgs
        {
            public EzvizHelper.MessageType Type { get; set; }
            public string Message { get; set; }
        }

        public EzvizInstance(EzvizSetting settings)
        {
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public event EventHandler<PlayerEventArgs> PlayerEvent;

        /// <summary>Checks the account settings: UE001 without an access token, UE005 without a device.</summary>
        public void InitPlayer()
        {
            if (string.IsNullOrEmpty(settings.AccessToken))
                throw new InvalidOperationException("UE001");
            if (string.IsNullOrEmpty(settings.DeviceSerial))
                throw new InvalidOperationException("UE005");
            initialized = true;
        }

        public string GetDevicePicUrl() => null;

        public bool StartPlayer(IntPtr window)
        {
            Raise(EzvizHelper.MessageType.INS_PLAY_EXCEPTION, initialized ? DeviceOffline : "UE006");
            return false;
        }

        public void StopPlayer() => Raise(EzvizHelper.MessageType.INS_PLAY_STOP, "");

        public void MoveUp() => Move();
        public void MoveDown() => Move();
        public void MoveLeft() => Move();
        public void MoveRight() => Move();
        public void StopMove() { }

        public void Close() => initialized = false;

        private void Move() => Raise(EzvizHelper.MessageType.INS_PTZCTRL_FAILED, DeviceOffline);

        private void Raise(EzvizHelper.MessageType type, string message) => PlayerEvent?.Invoke(this, new PlayerEventArgs { Type = type, Message = message });
    }
}
