/*
 * Presents a bit notification for editing by hosting one child address editor that is bound to the
 * model's address, and routes locating requests to it. OnInitialize needs Model to be set first,
 * because it binds the child to Model.Address. Locate takes one identity frame from the shared
 * locating context. It forwards the remaining frames to the address editor only when that frame is
 * the bit address entry.
 */
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Components.Common.NotificationSettings;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.NotificationSettings;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using FenviDor.Hmi.Address;




using Csla;
using FenviDor.Hmi.Formula;
using FenviDor.Components.Parts;

namespace FenviDor.Hmi.Components.Common.NotificationSettings
{
    public class BitNotificationViewModel : ConductorWithModel<object, BitNotificationInfo>, ILocator
    {
        private readonly IDependencyResolver _resolver;
        private SmartAddressViewModel _addressView;

        [NotNull]
        public SmartAddressViewModel AddressView
        {
            get => _addressView;
            private set
            {
                // Skipping equal assignments avoids raising redundant change notifications.
                if (value == _addressView)
                    return;

                _addressView = value;
                NotifyOfPropertyChange(() => AddressView);
            }
        }

        public BitNotificationViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The child is activated as the conductor's item, so its lifecycle follows this view
            // model.
            AddressView = _resolver.Resolve<SmartAddressViewModel>();
            AddressView.Model = Model.Address;
            ActivateItem(AddressView);
        }

        #region ILocator

        /// <inheritdoc />
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // An empty context is treated as an error here rather than as nothing to locate.
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException("Bit notification should have frames.");
            }

            // Dequeue removes this frame, so AddressView only sees the frames that follow it.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == NotificationSettingsLocationTable.BitAddress)
            {
                return AddressView.Locate(locatingContext, token, errorCallback);
            }

            // Any other frame ends locating at this level with an already completed task.
            return TaskExtensions.FromResult();
        }

        #endregion
    }
}
