/*
 * Presents an address through IAddressContext, taking the station number, tag index and register
 * identity either from the address itself or from a tag list. The tag list is used when the
 * address's device maps to a PLC id that the tag configuration marks as a tag device; the device's
 * tag is then found by tag name. The constructor wraps the incoming address and works out the
 * register identity and element count once. The station number and tag index are looked up again
 * on every read.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.AddressLabel;
using PartGeometry;
using AddressAdapters;
using Ka3kYi3yTPvq5QiVmUR;
using lyI22noo9JAaBVeBdf;
using vtqKbptwny8LsFS3FUH;

namespace AddressAdapters
{
    /// <summary>
    /// アドレスのラッパークラス。
    /// </summary>
    internal class AddressAdapter : IAddressContext
    {
        #region [Fields]

        /// <summary>
        /// アドレス。
        /// </summary>
        private readonly IAddress _address;

        /// <summary>
        /// デバイス サービス。
        /// </summary>
        private readonly IReadonlyDeviceService _deviceService;

        /// <summary>
        /// アドレス ラベル サービス。
        /// </summary>
        private readonly IReadonlyAddressLabelService _addressLabelService;

        /// <summary>
        /// タグ デバイス用のデータ フェッチャーのサービス。
        /// </summary>
        private readonly ConfigurationScope _deviceTagService;

        /// <summary>
        /// レジスタ。
        /// </summary>
        private readonly RegisterIdentity? _register;

        /// <summary>
        /// 要素数。
        /// </summary>
        private readonly int _count;

        #endregion

        #region [Properties]

        /// <inheritdoc />
        public AddressType AddressKind => _address.AddressType;

        /// <inheritdoc />
        public Guid DeviceGuid => _address.DeviceId;

        /// <inheritdoc />
        public RegisterIdentity? RegisterIdentity => _register;

        /// <inheritdoc />
        public FormulaRegisterKey? FormulaKey => _address.FormulaRegisterId;

        /// <inheritdoc />
        public DataType? DataType => _address.DataType;

        /// <inheritdoc />
        public SpeedType? Speed => _address.Speed;

        /// <inheritdoc />
        public int StationNo
        {
            // Each read queries the device service and tag configuration again, so the result
            // follows any changes made after construction.
            get
            {
                int? plcConfig;

                // The tag lookup runs only when the device has a PLC id and that id is a tag
                // device; in every other case the address's own station number is returned at the
                // end.
                if ((plcConfig = _deviceService.GetPLCIdByDeviceId(DeviceGuid)) != null
                    && _deviceTagService.IsTagDevice(plcConfig.Value))
                {
                    var temp = plcConfig;

                    // LINQ First throws InvalidOperationException when no tag set has this device
                    // id; inside the matching set, the tag item is found by an exact,
                    // case-sensitive name comparison.
                    var tagItem = _deviceTagService.GetDeviceTags().First(t => t.DeviceId == temp).TagItemsData
                        .FirstOrDefault(t => t.Name.Equals(_address.TagName));

                    if (tagItem == null)
                    {
                        // For a tag device, a missing tag name throws instead of falling back to
                        // the address's own station number.
                        throw new IndexOutOfRangeException(_address.TagName);
                    }
                    else
                    {
                        return tagItem.StationNo;
                    }
                }

                return _address.StationNo;
            }
        }

        /// <inheritdoc />
        public bool UsesStationReference => _address.UseStationReference;

        /// <inheritdoc />
        public bool UsesByteReference => _address.UseByteReference;

        /// <inheritdoc />
        public uint TagIndex
        {
            get
            {
                int? plcConfig;

                if ((plcConfig = _deviceService.GetPLCIdByDeviceId(DeviceGuid)) != null)
                {
                    var temp = plcConfig;

                    // For a tag device the index is the tag's position in that device's tag list:
                    // with tags A, B, C and TagName B, the result is 1.
                    if (_deviceTagService.IsTagDevice(temp.Value))
                    {
                        var tempFind = _deviceTagService.GetDeviceTags().First(t => t.DeviceId == temp)
                            .TagItemsData
                            .ToList()
                            .FindIndex(
                                t => t.Name.Equals(_address.TagName));

                        // FindIndex returns -1 when no name matches, and that case throws with the
                        // missing tag name.
                        if (tempFind < 0)
                        {
                            throw new IndexOutOfRangeException(_address.TagName);
                        }
                        else
                        {
                            return
                                (uint) tempFind;
                        }
                    }
                    else
                    {
                        return _address.MainAddress;
                    }
                }
                else
                {
                    // Without a PLC id, the main address is used, just as for a device that is not
                    // a tag device.
                    return _address.MainAddress;
                }
            }
        }

        /// <inheritdoc />
        public uint TagId => (uint) _address.TagId;

        /// <inheritdoc />
        public uint SubAddress => _address.SubAddress;

        /// <inheritdoc />
        public uint SubAddressIndex => _address.SubAddressIndex;

        /// <inheritdoc />
        public int RegisterCount => _count;

        /// <inheritdoc />
        public string TagName => _address.TagName;

        #endregion

        #region [Constructor]

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressAdapter" /> class.
        /// </summary>
        /// <param name="address">アドレス。</param>
        /// <param name="deviceService">デバイスサービス。</param>
        /// <param name="addressLabelService">アドレス ラベル サービス。</param>
        /// <param name="tagService">タグでデバイスが使用されているかどうかのサービス。</param>
        /// <param name="count">要素数。指定しない場合はレジスタの幅とアドレスの型で算出。</param>
        public AddressAdapter(
            [NotNull] IAddress address,
            [NotNull] IReadonlyDeviceService deviceService,
            [NotNull] IReadonlyAddressLabelService addressLabelService,
            ConfigurationScope tagService,
            int? count = null)
        {
            _address = address ?? throw new ArgumentNullException(nameof(address));
            _deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            _addressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            _deviceTagService = tagService;
            // Replaces the null-checked address with a wrapper over the same address and services,
            // so every later read of _address goes through the wrapper. This includes the
            // DeviceGuid read in the next statement, which is why it must come first.
            _address = new AddressWrapper(address, addressLabelService, deviceService, true);

            int? plcConfig;

            // The register identity is fixed at construction. For a tag device it comes from the
            // register id stored for the tag name on that PLC; otherwise it comes from the
            // address's own combined register id.
            _register = ((plcConfig = _deviceService.GetPLCIdByDeviceId(DeviceGuid)) is { } && tagService.IsTagDevice((int) plcConfig)
                ? FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(tagService.GetRegIdByTagName(address.TagName, (int) plcConfig))
                : FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(_address.RegisterId));

            var register = _address.GetRegister(deviceService);

            // An explicit count takes priority; without one, the element count is derived from the
            // address width of the address's register.
            _count = count
                     ?? _address.GetRegisterCount(register.AddressWidth);
        }

        #endregion
    }
}
