/*
 * Static facade over one IStatusService supplied by Init. It forwards CurrentStatusId reads and
 * writes, and re-raises the service's status event as a static event with a null sender.
 * CurrentStatusId throws InvalidOperationException until Init has run.
 */
using System;
using FenviDor.Hmi.Services;

namespace FenviDor.Services
{
    public static class StatusService
    {
        private static bool _inited;
        private static IStatusService _statusService;

        /// <summary>
        /// Runs only once; a second call throws InvalidOperationException.
        /// </summary>
        public static void Init(IStatusService statusService)
        {
            if (_inited)
            {
                throw new InvalidOperationException("StatusService已经初始化。");
            }
            _inited = true;
            _statusService = statusService;
            _statusService.CurrentStatusChanged += StatusServiceCurrentStatusChanged;
        }

        private static void StatusServiceCurrentStatusChanged(object sender, StatusChangedEventArgs e)
        {
            OnCurrentStatusChanged(e);
        }

        public static int CurrentStatusId
        {
            get { return GetStatusService().CurrentStatusId; }
            set { GetStatusService().CurrentStatusId = value; }
        }

        public static event EventHandler<StatusChangedEventArgs> CurrentStatusChanged;

        private static void OnCurrentStatusChanged(StatusChangedEventArgs e)
        {
            // Copied to a local so an unsubscribe between the check and the call cannot leave a
            // null handler.
            var handler = CurrentStatusChanged;
            if (handler != null)
            {
                handler(null, e);
            }
        }

        private static IStatusService GetStatusService()
        {
            EnsureInit();
            return _statusService;
        }

        /// <summary>
        /// Guard used by every call that reaches the wrapped service.
        /// </summary>
        private static void EnsureInit()
        {
            if (!_inited)
            {
                throw new InvalidOperationException("StatusService未初始化。");
            }
        }
    }
}
