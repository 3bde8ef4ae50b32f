/*
 * Conductor for a word notification panel that owns one child, a SmartAddressViewModel bound to
 * the model's address. OnInitialize resolves that child, binds it to Model.Address and activates
 * it, so Model must be set before initialization. Locate consumes one frame and forwards to the
 * address view only for the word-address frame. Any other frame ends with a completed task instead
 * of an error.
 */
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.NotificationSettings;
using FenviDor.View;
using System;
using System.Threading.Tasks;
using Torvoto.Annotations;
using System.Threading;
using FenviDor.Asynchronous;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Common.NotificationSettings
{
    public class WordNotificationViewModel : ConductorWithModel<object, WordNotificationInfo>, ILocator
    {
        private readonly IDependencyResolver _resolver;

        private SmartAddressViewModel _addressView;
        [NotNull]
        public SmartAddressViewModel AddressView
        {
            get => _addressView;

            // Only OnInitialize assigns this, so it is null until initialization.
            private set
            {
                if (value == _addressView)
                {
                    return;
                }

                _addressView = value;
                NotifyOfPropertyChange(() => AddressView);
            }
        }

        public WordNotificationViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            AddressView = _resolver.Resolve<SmartAddressViewModel>();
            AddressView.Model = Model.Address;
            ActivateItem(AddressView);
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException("Word notification should have frames.");
            }

            // Dequeue consumes the frame, so the address view sees only the frames that follow it.
            var next = locatingContext.Dequeue<IdentityLocationFrame>();

            if (next == NotificationSettingsLocationTable.WordAddress)
            {
                return AddressView.Locate(locatingContext, token, errorCallback);
            }

            // Unlike the parent settings conductor, which throws for unknown frames, this one ends
            // locating quietly for any frame other than the address.
            return FenviDor.TaskExtensions.FromResult();
        }
    }
}
