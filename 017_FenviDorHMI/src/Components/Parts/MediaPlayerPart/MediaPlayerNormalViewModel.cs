// The settings tab of the media player, shown by 027's MediaPlayerViewModel.
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Components.Parts.MediaPlayerPart
{
    /// <summary>
    /// Edits a MediaPlayerNormalInfo: the background colour, the status switch and one address page
    /// each for the path, control and status addresses.
    /// </summary>
    public sealed class MediaPlayerNormalViewModel : ScreenWithModel<MediaPlayerNormalInfo>
    {
        private readonly IDependencyResolver _resolver;

        public MediaPlayerNormalViewModel([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.MediaPlayerPart.NormalSettings}");
        }

        public AddressViewModel PathAddressView { get; private set; }
        public AddressViewModel ControlAddressView { get; private set; }
        public AddressViewModel StatusAddressView { get; private set; }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            PathAddressView = _resolver.Resolve<AddressViewModel>();
            PathAddressView.Model = Model.PathAddress;
            ControlAddressView = _resolver.Resolve<AddressViewModel>();
            ControlAddressView.Model = Model.ControlAddress;
            StatusAddressView = _resolver.Resolve<AddressViewModel>();
            StatusAddressView.Model = Model.StatusAddress;
        }
    }
}
