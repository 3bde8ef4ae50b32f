/*
 * Exposes the status service's current status id as StatusId, and raises a change for StatusId
 * whenever the service's CurrentStatusId changes. The value is not cached: each read of StatusId
 * goes back to the service, and the static registration only triggers the notification. The
 * service is fixed at construction, either passed in or resolved from the IoC container.
 */
using System;
using System.Linq.Expressions;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.Status;
using FenviDor.Hmi.Services;

namespace FenviDor.Components.Status
{
    public class CurrentStatusNotifier : ReactiveObject, INotifyStatusChanged
    {
        static CurrentStatusNotifier()
        {
            // The registration is declared once for the type, but it follows the path through each
            // instance's StatusService, so every notifier reacts to the service it holds.
            ReactiveObject.Register<CurrentStatusNotifier>()
                          .Call(t => t.OnPropertyChanged(() => t.StatusId))
                          .OnChanged(t => t.StatusService.CurrentStatusId);
        }

        private IStatusService _statusService;

        [NotNull]
        public IStatusService StatusService
        {
            get
            {
                return this._statusService;
            }
            private set
            {
                if(value == this._statusService)
                {
                    return;
                }

                this._statusService = value;
                this.OnPropertyChanged(() => this.StatusService);
            }
        }

        public int StatusId
        {
            get
            {
                return this.StatusService.CurrentStatusId;
            }
        }

        #region 构造方法

        // 用于Xaml构造这个类时的无参构造方法。
        public CurrentStatusNotifier()
            : this(IoC.Resolve<IStatusService>())
        {
        }

        public CurrentStatusNotifier([NotNull] IStatusService statusService)
        {
            if(statusService == null)
            {
                throw new ArgumentNullException("statusService");
            }

            this.StatusService = statusService;
        }

        #endregion
    }
}
