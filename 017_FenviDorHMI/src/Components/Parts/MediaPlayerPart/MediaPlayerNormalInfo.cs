// The settings-tab model of the media player, used by 027's MediaPlayerViewModel, over 045's
// MediaPlayerNormalData.
using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Parts.MediaPlayerPart
{
    /// <summary>
    /// Background, path, control and status addresses of a media player; each change is written
    /// back to the data by name (DataModelBase).
    /// </summary>
    public class MediaPlayerNormalInfo : DataModelBase<MediaPlayerNormalInfo, MediaPlayerNormalData>, IMediaPlayerNormalModel
    {
        private readonly IDependencyResolver _resolver;

        public static readonly PropertyInfo<String> BackgroundColorProperty = RegisterProperty<String>(c => c.BackgroundColor);
        public String BackgroundColor
        {
            get { return GetProperty(BackgroundColorProperty); }
            set { SetProperty(BackgroundColorProperty, value); }
        }

        public static readonly PropertyInfo<NewAddressInfo> PathAddressProperty = RegisterProperty<NewAddressInfo>(c => c.PathAddress, RelationshipTypes.Child);
        public NewAddressInfo PathAddress
        {
            get { return GetProperty(PathAddressProperty); }
            set { SetProperty(PathAddressProperty, value); }
        }

        public static readonly PropertyInfo<NewAddressInfo> ControlAddressProperty = RegisterProperty<NewAddressInfo>(c => c.ControlAddress, RelationshipTypes.Child);
        public NewAddressInfo ControlAddress
        {
            get { return GetProperty(ControlAddressProperty); }
            set { SetProperty(ControlAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseStatusProperty = RegisterProperty<bool>(c => c.UseStatus);
        public bool UseStatus
        {
            get { return GetProperty(UseStatusProperty); }
            set { SetProperty(UseStatusProperty, value); }
        }

        public static readonly PropertyInfo<NewAddressInfo> StatusAddressProperty = RegisterProperty<NewAddressInfo>(c => c.StatusAddress, RelationshipTypes.Child);
        public NewAddressInfo StatusAddress
        {
            get { return GetProperty(StatusAddressProperty); }
            set { SetProperty(StatusAddressProperty, value); }
        }

        INewAddress IMediaPlayerNormalModel.PathAddress => PathAddress;
        INewAddress IMediaPlayerNormalModel.ControlAddress => ControlAddress;
        INewAddress IMediaPlayerNormalModel.StatusAddress => StatusAddress;

        public MediaPlayerNormalInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// Copies the stored settings without running rules and returns this.
        /// </summary>
        public MediaPlayerNormalInfo Load([NotNull] MediaPlayerNormalData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            using (BypassPropertyChecks)
            {
                BackgroundColor = data.BackgroundColor;
                PathAddress = _resolver.Resolve<NewAddressInfo>().Load(data.PathAddress, deviceService, addressLabelService);
                ControlAddress = _resolver.Resolve<NewAddressInfo>().Load(data.ControlAddress, deviceService, addressLabelService);
                UseStatus = data.UseStatus;
                // A new player, or one saved with the status off, holds no status address: it gets
                // a word address as its path and control addresses do, for the page to edit.
                if (data.StatusAddress == null)
                    data.StatusAddress = AddressData.CreateWord(deviceService, DataType.UInt16, true);
                StatusAddress = _resolver.Resolve<NewAddressInfo>().Load(data.StatusAddress, deviceService, addressLabelService);
            }
            return this;
        }
    }
}
