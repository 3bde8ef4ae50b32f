using System;
using System.IO;
using System.Windows;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.AutoRecover;
using FenviDor.Utility;

namespace FenviDor.HMI.Window.AutoRecover
{
    /// <summary>
    /// Keeps an open window's unsaved edits for auto-recovery: each time the project's auto-recover service asks
    /// (RequestRecovering), an edited window's record is written into the recovery folder at its place in the project,
    /// where WindowRecover finds it. Attached once the window has loaded, detached when it closes.
    /// </summary>
    public class WindowAutoRecoverService
    {
        private readonly HMIWindowViewContent _view;
        private readonly IHmiAutoRecoverService _autoRecoverService;
        private readonly ILoggingService _loggingService;

        public WindowAutoRecoverService([NotNull] HMIWindowViewContent view, [NotNull] IHmiAutoRecoverService autoRecoverService,
            [NotNull] ILoggingService loggingService)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            if (autoRecoverService == null) throw new ArgumentNullException(nameof(autoRecoverService));
            if (loggingService == null) throw new ArgumentNullException(nameof(loggingService));
            _view = view;
            _autoRecoverService = autoRecoverService;
            _loggingService = loggingService;
        }

        public void Attach()
        {
            _autoRecoverService.RequestRecovering += OnRequestRecovering;
        }

        public void Dettach()
        {
            _autoRecoverService.RequestRecovering -= OnRequestRecovering;
        }

        /// <summary>Raised on the auto-recover timer's thread: the window is read on the thread that owns it.</summary>
        private void OnRequestRecovering(object sender, EventArgs e)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                SaveForRecovery();
            else
                dispatcher.Invoke(new Action(SaveForRecovery));
        }

        private void SaveForRecovery()
        {
            if (!_view.IsDirty)
                return;
            try
            {
                var projectDirectory = Path.GetFullPath(_autoRecoverService.RecoverInformation.ProjectLocation);
                var windowFile = Path.GetFullPath((string)_view.Model.ConfigFileName);
                if (!windowFile.StartsWith(projectDirectory, StringComparison.OrdinalIgnoreCase))
                    return;
                var target = Path.Combine(_autoRecoverService.Directory, windowFile.Substring(projectDirectory.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                DataContractSerializerHelper.SaveDto(_view.Model.SaveTo(), target);
            }
            catch (Exception ex)
            {
                _loggingService.Error("Auto recover save of window " + _view.Model.UniqueId + " failed.", ex);
            }
        }
    }
}
