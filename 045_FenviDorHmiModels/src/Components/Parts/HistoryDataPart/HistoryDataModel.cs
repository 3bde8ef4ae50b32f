/*
 * Builds the history-data component model from its DTO and writes it back. Load creates an empty
 * model and LoadCore upgrades older DTOs before loading each part. For versions below 3 it builds
 * the channel list from the project's data sample service, and for versions below 4 it recomputes
 * the search channel address sizes. Save copies each non-null sub-model into the DTO and stamps
 * version 4, so a reload skips both upgrade paths. The second class exposes the normal model's
 * pause and browse-mode addresses for enumeration, location-tagged search and replacement.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
    /// <inheritdoc cref="IHistoryDataModel"/>
    [Serializable]
    public class HistoryDataModel : ComponentBaseModel, IHistoryDataModel
    {
        /// <inheritdoc/>
        public override GraphicType GraphicType => GraphicTypes.HistoryData;

        /// <inheritdoc/>
        public override IGraphicPosition Position => DisplaySettings.Position;

        /// <inheritdoc/>
        public HistoryDataNormalModel HistoryDataNormalInfo { get; set; }

        /// <inheritdoc/>
        public HistoryDataChannelDisplayModel HistoryDataChannelDisplayInfo { get; set; }

        /// <inheritdoc/>
        public TableDrawingModel TableDrawingInfo { get; set; }

        /// <inheritdoc/>
        public IHistoryDataNormalModel NormalModel => HistoryDataNormalInfo;

        /// <inheritdoc/>
        public IHistoryDataQueryModel DataQueryModel => HistoryDataQueryInfo;

        /// <inheritdoc/>
        IDisplaySettingsWithConditionModel IHistoryDataModel.DisplaySettings => DisplaySettings;

        /// <inheritdoc/>
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <inheritdoc/>
        public HistoryDataQueryModel HistoryDataQueryInfo { get; set; }

        /// <inheritdoc/>
        ITableDrawingModel IHistoryDataModel.TableDrawingInfo => TableDrawingInfo;

        /// <inheritdoc/>
        IHistoryDataChannelDisplayModel IHistoryDataModel.HistoryDataChannelDisplayInfo =>
            HistoryDataChannelDisplayInfo;

        /// <summary>
        /// 从dto对象加载历史数据对象.
        /// </summary>
        /// <param name="historyDataInfoDto">dto对象.<see cref="HistoryDataInfoDto"/>.</param>
        /// <returns>加载完成的对象.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="historyDataInfoDto"/>为<see langword="null"/>.</exception>
        [NotNull]
        public static HistoryDataModel Load(HistoryDataInfoDto historyDataInfoDto)
        {
            // The null check runs before any model is created, so a null DTO throws
            // ArgumentNullException here instead of failing inside LoadCore.
            if (historyDataInfoDto is null)
            {
                throw new ArgumentNullException(nameof(historyDataInfoDto));
            }

            var model = new HistoryDataModel();

            // LoadCore assigns only the sub-models whose DTO parts are present, so on a fresh
            // model any missing part stays null after loading.
            model.LoadCore(historyDataInfoDto);

            return model;
        }

        private void LoadCore(HistoryDataInfoDto historyDataInfoDto)
        {
            // Pre-version-3 DTOs get a new channel display part derived from the data sample that
            // HistoryDataNormalInfo.DataSourceId refers to. The caller's DTO is modified in place,
            // and any channel display info it already held is replaced.
            if (historyDataInfoDto.Version < 3)
            {
                historyDataInfoDto.HistoryDataChannelDisplayInfo = new HistoryDataChannelDisplayInfoDto
                {
                    SimpleHistoryDataChannels = new System.Collections.Generic.List<SimpleHistoryDataChannelInfoDto>()
                };

                var simpleHistoryDataChannels = historyDataInfoDto.HistoryDataChannelDisplayInfo.SimpleHistoryDataChannels;

                // With no current project or no matching data sample, the list stays empty, so the
                // loaded channel display model has no channels.
                var dataSample = HmiServices.ProjectService.CurrentProject?.Services.DataSampleService
                                            .GetDataSampleInfoByDataSampleId(historyDataInfoDto.HistoryDataNormalInfo
                                                .DataSourceId);

                if (dataSample != null)
                {
                    var channelInfos = dataSample.ChannelConfigInfo.ChannelInfos;
                    var nonSerials = dataSample.NonSerialInfo.ChannelInfos;

                    // UseSerialAddress picks the source list: serial mode takes each
                    // ChannelConfigInfo address string as is. ChannelId is the 1-based index, so
                    // the third channel gets ChannelId 3. Each avg, max, min, zoom gain and zoom
                    // offset slot gets its own fresh word address from GetWordAddress, and the
                    // display type defaults to Int16.
                    if (dataSample.PropertyInfo.UseSerialAddress)
                    {
                        simpleHistoryDataChannels.AddRange(
                            channelInfos.Select((t, i) => new SimpleHistoryDataChannelInfoDto
                            {
                                AvgAddress = AddressInfoDto.GetWordAddress(),
                                ChannelAddress = t.Address,
                                ChannelId = i + 1,
                                DataType = t.ChannelType.ToDto(),
                                MaxAddress = AddressInfoDto.GetWordAddress(),
                                MinAddress = AddressInfoDto.GetWordAddress(),
                                ZoomGainAddress = AddressInfoDto.GetWordAddress(),
                                ZoomOffsetAddress = AddressInfoDto.GetWordAddress(),
                                DisplayDataType = NumericCharDataTypeDto.Int16
                            }));
                    }
                    else
                    {
                        // Non-serial mode reads the NonSerialInfo channel list instead and stores
                        // the abbreviation of each address object, numbering channels the same
                        // 1-based way.
                        simpleHistoryDataChannels.AddRange(
                            nonSerials.Select((t, i) => new SimpleHistoryDataChannelInfoDto
                            {
                                AvgAddress = AddressInfoDto.GetWordAddress(),
                                ChannelAddress = t.Address.Abbreviation,
                                ChannelId = i + 1,
                                DataType = t.ChannelType.ToDto(),
                                MaxAddress = AddressInfoDto.GetWordAddress(),
                                MinAddress = AddressInfoDto.GetWordAddress(),
                                ZoomGainAddress = AddressInfoDto.GetWordAddress(),
                                ZoomOffsetAddress = AddressInfoDto.GetWordAddress(),
                                DisplayDataType = NumericCharDataTypeDto.Int16
                            }));
                    }
                }
            }

            // Parts absent from the DTO are not loaded, so the matching property keeps its current
            // value.
            if (historyDataInfoDto.HistoryDataNormalInfo is not null)
            {
                HistoryDataNormalInfo = HistoryDataNormalModel.Load(historyDataInfoDto.HistoryDataNormalInfo);
            }

            if (historyDataInfoDto.HistoryDataChannelDisplayInfo is not null)
            {
                HistoryDataChannelDisplayInfo =
                    HistoryDataChannelDisplayModel.Load(historyDataInfoDto.HistoryDataChannelDisplayInfo);
            }

            if (historyDataInfoDto.TableDrawingInfo is not null)
            {
                TableDrawingInfo = TableDrawingModel.Load(historyDataInfoDto.TableDrawingInfo);
            }

            if (historyDataInfoDto.DisplaySettings is not null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(historyDataInfoDto.DisplaySettings, false);
            }

            if (historyDataInfoDto.HistoryDataQueryInfo is not null)
            {
                HistoryDataQueryInfo = HistoryDataQueryModel.Load(historyDataInfoDto.HistoryDataQueryInfo);
            }

            // This must follow the loading of HistoryDataNormalInfo and HistoryDataQueryInfo,
            // because the update reads DataSourceId from the first and writes into the second.
            if (historyDataInfoDto.Version < 4)
            {
                UpdateHistoryDataQueryChannelAddress();
            }

            // The base model is loaded only after all history-specific parts and upgrades are
            // done.
            base.LoadCore(historyDataInfoDto);
        }

        /// <summary>
        /// Resizes the search channel address from the number of non-serial channels in the
        /// component's data sample; nothing changes if the sample cannot be found.
        /// </summary>
        private void UpdateHistoryDataQueryChannelAddress()
        {
            var dataSample = HmiServices.ProjectService.CurrentProject
                                 ?.Services.DataSampleService.GetDataSampleInfoByDataSampleId(HistoryDataNormalInfo.
                                     DataSourceId);

            if (dataSample != null)
            {
                // The non-serial channel list is read in both modes, but its count is used only
                // when serial addresses are off.
                var list = dataSample.NonSerialInfo.ChannelInfos.ToList();
                var useSerialAddress = dataSample.PropertyInfo.UseSerialAddress;

                // GetAddressShift runs before the serial-mode check, so it may replace a null
                // SearchChannelAddress with a default word address even when the sizes below are
                // left unchanged.
                var addressShift = GetAddressShift();
                if (!useSerialAddress)
                {
                    // CombinedBitsCount always equals the channel count. Without byte reference,
                    // BitCount equals it too: 20 channels give 20.
                    HistoryDataQueryInfo.SearchChannelAddress.CombinedBitsCount = list.Count;
                    // Worked example for a byte-referenced channel address: 20 channels, shift 2,
                    // sub-address 3 gives (20 + 32 - 1 + 3) / 32 * 2 = 1 * 2 = 2. Division happens
                    // before the final multiply, so the result is always a multiple of the shift.
                    HistoryDataQueryInfo.SearchChannelAddress.BitCount =
                        HistoryDataQueryInfo.SearchChannelAddress.UseByteReference
                            ? (list.Count + 16 * addressShift - 1 +
                               (int)HistoryDataQueryInfo.SearchChannelAddress.SubAddress) / (16 * addressShift) * addressShift
                            : list.Count;
                }
            }
        }

        /// <summary>
        /// Returns 1 or 2. Register types other than Float, UInt32, Int32 and Int16 give 2. For
        /// those four types, the result is 1 unless the device and register are found and the
        /// register's address width is neither Byte nor Word.
        /// </summary>
        private int GetAddressShift()
        {
            if (HistoryDataQueryInfo.SearchRegisterAddress.DataType is DataType.Float or DataType.UInt32
                or DataType.Int32 or DataType.Int16)
            {
                // A default word address is created when none is set, so the register id and
                // device id lookups below have an address to read.
                if (HistoryDataQueryInfo.SearchChannelAddress is null)
                {
                    HistoryDataQueryInfo.SearchChannelAddress = AddressModel.Load(AddressInfoDto.GetWordAddress());
                }

                var registerId = AddressUtils.GetRealRegisterId(HistoryDataQueryInfo.SearchChannelAddress);
                var deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;
                var device =
                    deviceService?.GetDeviceCoreInfos()
                        .FirstOrDefault(t => t.Id == HistoryDataQueryInfo.SearchChannelAddress.DeviceId);
                // No project, no device with the address's DeviceId, or an Undefined device type
                // all fall back to a shift of 1.
                if (device is null || device.DeviceType == FenviDor.Hmi.Device.Configuration.DeviceType.Undefined)
                {
                    return 1;
                }

                // The register is matched by the real register id computed from the channel
                // address, within the found device's registers only.
                var register =
                    deviceService.GetRegInfosByDeviceId(device.DeviceId)
                        .FirstOrDefault(t => t.Id == registerId);

                if (register is null)
                {
                    return 1;
                }

                // Byte- and Word-wide registers keep a shift of 1, so BitCount is rounded to
                // blocks of 16.
                if (register.AddressWidth is FenviDor.Hmi.Device.Configuration.AddressWidthType.Byte
                    or FenviDor.Hmi.Device.Configuration.AddressWidthType.Word)
                {
                    return 1;
                }

                // Any other address width doubles the block size: 40 channels at sub-address 0
                // give (40 + 31) / 32 * 2 = 4.
                return 2;
            }

            return 2;
        }

        /// <inheritdoc/>
        public HistoryDataInfoDto Save(HistoryDataInfoDto historyDataInfoDto)
        {
            // The caller supplies the DTO to fill, which is returned after being filled.
            if (historyDataInfoDto is null)
            {
                throw new ArgumentNullException(nameof(historyDataInfoDto));
            }

            // Each non-null sub-model writes into the DTO's existing part, and a new part is
            // created only when missing. A null sub-model leaves whatever part the DTO already had
            // untouched.
            if (HistoryDataNormalInfo != null)
            {
                if (historyDataInfoDto.HistoryDataNormalInfo is null)
                {
                    historyDataInfoDto.HistoryDataNormalInfo = new HistoryDataNormalInfoDto();
                }

                HistoryDataNormalInfo.Save(historyDataInfoDto.HistoryDataNormalInfo);
            }

            if (HistoryDataChannelDisplayInfo != null)
            {
                if (historyDataInfoDto.HistoryDataChannelDisplayInfo is null)
                {
                    historyDataInfoDto.HistoryDataChannelDisplayInfo = new HistoryDataChannelDisplayInfoDto();
                }

                HistoryDataChannelDisplayInfo.Save(historyDataInfoDto.HistoryDataChannelDisplayInfo);
            }

            if (TableDrawingInfo != null)
            {
                if (historyDataInfoDto.TableDrawingInfo is null)
                {
                    historyDataInfoDto.TableDrawingInfo = new TableDrawingInfoDto();
                }

                TableDrawingInfo.Save(historyDataInfoDto.TableDrawingInfo);
            }

            if (DisplaySettings != null)
            {
                if (historyDataInfoDto.DisplaySettings is null)
                {
                    historyDataInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }

                DisplaySettings.Save(historyDataInfoDto.DisplaySettings);
            }

            if (HistoryDataQueryInfo != null)
            {
                if (historyDataInfoDto.HistoryDataQueryInfo is null)
                {
                    historyDataInfoDto.HistoryDataQueryInfo = new HistoryDataQueryInfoDto();
                }

                HistoryDataQueryInfo.Save(historyDataInfoDto.HistoryDataQueryInfo);
            }


            // Stamping version 4 marks the DTO as current, so loading it again skips both the
            // channel rebuild (below 3) and the channel address update (below 4).
            historyDataInfoDto.Version = 4;

            // The base model's fields are saved after the component-specific parts.
            base.Save(historyDataInfoDto);

            return historyDataInfoDto;
        }
    }

    /// <summary>
    /// 历史数据普通地址提供器.
    /// </summary>
    public class HistoryDataNormalAddressProvider : AddressProvider
    {
        /// <summary>
        /// Normal model whose pause and browse-mode addresses this provider exposes; the
        /// constructor rejects null.
        /// </summary>
        private readonly IHistoryDataNormalModel _model;

        /// <summary>
        /// 初始化一个新的 <see cref="HistoryDataNormalAddressProvider"/> 的实例.
        /// </summary>
        /// <param name="model">历史数据普通模型.</param>
        public HistoryDataNormalAddressProvider([NotNull] IHistoryDataNormalModel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <inheritdoc/>
        public override System.Collections.Generic.IEnumerable<IWritableAddress> GetAddresses()
        {
            // Being an iterator, this runs only when enumerated. The pause address always comes
            // first, followed by whatever the browse-mode provider yields.
            var pauseAddress = _model.PauseAddress;
            yield return pauseAddress;

            // A new browse-mode provider is built from the model's current BrowseMode on each
            // enumeration, so later changes to that setting are picked up.
            var browseModeAddressProvider = new Common.BrowserMode.BrowserModeAddressProvider(_model.BrowseMode);

            foreach (var address in browseModeAddressProvider.GetAddresses())
            {
                yield return address;
            }
        }

        /// <inheritdoc/>
        protected override System.Collections.Generic.IEnumerable<AddressSearchResult> FindAddressesCore(
            Location parentLocation, Func<IAddress, bool> filter)
        {
            // Searches the same two sources as GetAddresses. Each result's location extends the
            // parent location with a PauseAddress or BrowseMode entry, so a match can be traced
            // back to its slot.
            var addresses = new System.Collections.Generic.List<AddressSearchResult>();

            addresses.AddRange(
                AddressUtils.FindAddress(_model.PauseAddress,
                    parentLocation.AppendNew(HistoryDataLocationTable.PauseAddress), filter));

            var browserModeAddressProvider = new Common.BrowserMode.BrowserModeAddressProvider(_model.BrowseMode);

            addresses.AddRange(
                browserModeAddressProvider.FindAddresses(
                    parentLocation.AppendNew(HistoryDataLocationTable.BrowseMode), filter));
            return addresses;
        }

        /// <inheritdoc/>
        protected override IAddress ReplaceAddressCore(Hmi.Locating.LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            // The location manager resolves which of the model's addresses the locating context
            // points to. That address is passed to options.Replace, and whatever it returns
            // becomes the result.
            var manager = new HistoryDataNormalLocationManager(_model);

            var addr = manager.GetData<IWritableAddress>(locatingContext);
            return options.Replace(addr);
        }
    }
}
