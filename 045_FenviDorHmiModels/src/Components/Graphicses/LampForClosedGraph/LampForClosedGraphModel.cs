/*
 * Holds the settings of a lamp graphic and copies them to and from LampForClosedGraphInfoDto,
 * upgrading older DTO versions on load. DTOs below version 1 get default word-lamp fields. DTOs
 * below version 2 have their address data types matched against the project's device tag library.
 * Save always stamps version 2. A checker validates the lamp's addresses, a location table and
 * manager resolve ControlAddress and ControlWordAddress locations, and value-color items pair a
 * word value with a color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph
{
    [Serializable]
    public class LampForClosedGraphModel : ModelBaseModel, ILampForClosedGraphModel
    {
        #region Public Properties

        /// <summary>
        /// 使用为照明灯或指示灯或显示数据模式还是关
        /// </summary>
        public bool UseAsLamp { get; set; }

        /// <summary>
        /// 添加地址
        /// </summary>
        public AddressModel ControlAddress { get; set; }

        /// <summary>
        /// 自动变色
        /// </summary>
        public bool IsChangeColor { get; set; }

        /// <summary>
        /// 颜色
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// 是否闪烁
        /// </summary>
        public bool IsFlicker { get; set; }

        /// <summary>
        /// 频率
        /// </summary>
        public int Frequency { get; set; }

        /// <summary>
        /// 颜色
        /// </summary>
        public GraphicsFillModel Fill { get; set; }

        /// <summary>
        /// 控件类型
        /// </summary>
        public ComponentType ComponentType { get; set; }

        /// <summary>
        /// 当按地址显示时，地址值类型为字类型时,字地址
        /// </summary>
        public AddressModel ControlWordAddress { get; set; }

        /// <summary>
        /// 地址选择为字地址，字类型以数据显示框显示,true字显示框使用;flase位显示框使用
        /// </summary>
        public bool UseWordAsLamp { get; set; }

        /// <summary>
        /// 地址值与颜色集合
        /// </summary>
        [NotNull]
        public List<LampAddressValueColorItemModel> AddressValueColors { get; set; }

        #endregion

        #region ILampForClosedGraphModel 成员

        /// <summary>
        /// The explicit interface members hand out the same AddressModel objects as the settable
        /// properties, typed as IWritableAddress.
        /// </summary>
        IWritableAddress ILampForClosedGraphModel.ControlAddress
        {
            get { return ControlAddress; }
        }

        IWritableAddress ILampForClosedGraphModel.ControlWordAddress
        {
            get { return ControlWordAddress; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creation goes through this factory. LoadCore does the field copying and the version
        /// upgrades.
        /// </summary>
        [NotNull]
        public static LampForClosedGraphModel Load([NotNull] LampForClosedGraphInfoDto lampForClosedGraphInfoDto)
        {
            if (lampForClosedGraphInfoDto == null)
            {
                throw new ArgumentNullException("lampForClosedGraphInfoDto");
            }

            var lampForClosedGraphModel = new LampForClosedGraphModel();
            lampForClosedGraphModel.LoadCore(lampForClosedGraphInfoDto);

            return lampForClosedGraphModel;
        }

        private void LoadCore(LampForClosedGraphInfoDto lampForClosedGraphInfoDto)
        {
            // DTOs older than version 1 lack the word-lamp fields, so defaults are written into
            // the passed DTO itself before any field is read. The caller's DTO is therefore
            // changed.
            if (lampForClosedGraphInfoDto.Version < 1)
            {
                lampForClosedGraphInfoDto.LampWordAddressList = new List<LampAddressValueColorItemInfoDto>();
                lampForClosedGraphInfoDto.UseWordAsLamp = false;
                lampForClosedGraphInfoDto.ControlWordAddress = AddressInfoDto.GetWordAddress();
            }
            UseAsLamp = lampForClosedGraphInfoDto.UseAsLamp;
            UseWordAsLamp = lampForClosedGraphInfoDto.UseWordAsLamp;

            // A null address in the DTO leaves the property null. Save likewise skips null
            // properties.
            if (lampForClosedGraphInfoDto.ControlAddress != null)
            {
                ControlAddress = AddressModel.Load(lampForClosedGraphInfoDto.ControlAddress);
            }

            if (lampForClosedGraphInfoDto.ControlWordAddress != null)
            {
                ControlWordAddress = AddressModel.Load(lampForClosedGraphInfoDto.ControlWordAddress);
            }

            IsChangeColor = lampForClosedGraphInfoDto.IsChangeColor;
            Color = lampForClosedGraphInfoDto.Color;
            IsFlicker = lampForClosedGraphInfoDto.IsFlicker;
            Frequency = lampForClosedGraphInfoDto.Frequency;
            if (lampForClosedGraphInfoDto.Fill != null)
            {
                Fill = GraphicsFillModel.Load(lampForClosedGraphInfoDto.Fill);
            }
            ComponentType = lampForClosedGraphInfoDto.ComponentType.FromDto();
            // A missing list becomes an empty one, so AddressValueColors is never null after Load.
            // Save depends on that when it runs Select.
            AddressValueColors =
                lampForClosedGraphInfoDto.LampWordAddressList?.Select(LampAddressValueColorItemModel.Load).ToList() ??
                new List<LampAddressValueColorItemModel>();
            // Runs after both addresses are loaded. For a version 0 DTO, the word address is the
            // default set above and gets synced as well.
            if (lampForClosedGraphInfoDto.Version < 2)
            {
                SyncTagAddressDataType(ControlAddress);
                SyncTagAddressDataType(ControlWordAddress);
            }
        }

        /// <remarks>
        /// the Method required because of version update(add version prop)
        /// </remarks>
        private void SyncTagAddressDataType(AddressModel address)
        {
            // Maps the address's DeviceId to the device's own DeviceId via the current project. A
            // missing project or unknown device gives null and leaves the address unchanged. A null
            // address (not in the DTO) returns at once and stays null.
            if (address == null)
            {
                return;
            }
            var deviceId =
                    HmiServices.ProjectService.CurrentProject?.Services.DeviceService.GetDeviceCoreInfos().FirstOrDefault(
                        t => t.Id == address.DeviceId)?.DeviceId;
            if (deviceId == null)
            {
                return;
            }

            // Reaching this line means the lookup above found a device, so CurrentProject was
            // non-null there. A device that is not a tag device keeps its data type.
            if (HmiServices.ProjectService.CurrentProject .Services.DeviceTagLibraryService.IsTagDevice(deviceId.Value))
            {
                // The tag's data type name is matched against the device's register info names,
                // and the first match's DefaultDataType becomes the address's DataType.
                var tagDataType = HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService.GetDataType(address.TagName, deviceId.Value);
                var info = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetRegInfosByDeviceId(deviceId.Value)
                    .FirstOrDefault(t => t.Name.Equals(tagDataType));
                // When no register has that name, the address keeps its current data type.
                if (info == null)
                {
                    return;
                }
                address.DataType = info.DefaultDataType;
            }
        }

        /// <summary>
        /// Writes into the DTO's existing address and fill objects and creates them only when
        /// missing. A null property on the model leaves whatever the DTO already holds.
        /// </summary>
        public void Save(LampForClosedGraphInfoDto lampForClosedGraphInfoDto)
        {
            if (lampForClosedGraphInfoDto == null)
            {
                throw new ArgumentNullException("lampForClosedGraphInfoDto");
            }

            lampForClosedGraphInfoDto.UseAsLamp = UseAsLamp;
            lampForClosedGraphInfoDto.UseWordAsLamp = UseWordAsLamp;

            if (ControlAddress != null)
            {
                if (lampForClosedGraphInfoDto.ControlAddress == null)
                {
                    lampForClosedGraphInfoDto.ControlAddress = new AddressInfoDto();
                }
                ControlAddress.Save(lampForClosedGraphInfoDto.ControlAddress);
            }

            if (ControlWordAddress != null)
            {
                if (lampForClosedGraphInfoDto.ControlWordAddress == null)
                {
                    lampForClosedGraphInfoDto.ControlWordAddress = new AddressInfoDto();
                }
                ControlWordAddress.Save(lampForClosedGraphInfoDto.ControlWordAddress);
            }

            lampForClosedGraphInfoDto.IsChangeColor = IsChangeColor;
            lampForClosedGraphInfoDto.Color = Color;
            lampForClosedGraphInfoDto.IsFlicker = IsFlicker;
            lampForClosedGraphInfoDto.Frequency = Frequency;
            if (Fill != null)
            {
                if (lampForClosedGraphInfoDto.Fill == null)
                {
                    lampForClosedGraphInfoDto.Fill = new GraphicsFillDto();
                }
                Fill.Save(lampForClosedGraphInfoDto.Fill);
            }
            // Always version 2, so reloading this DTO skips both upgrade steps in LoadCore.
            lampForClosedGraphInfoDto.Version = 2;
            lampForClosedGraphInfoDto.ComponentType = ComponentType.ToDto();
            // The item list is rebuilt on every save, replacing any list already in the DTO.
            lampForClosedGraphInfoDto.LampWordAddressList =
                AddressValueColors.Select(
                    t =>
                    {
                        var itemDto = new LampAddressValueColorItemInfoDto();
                        t.Save(itemDto);

                        return itemDto;
                    }).ToList();
        }

        #endregion
    }

    /// <summary>
    /// Validates each lamp address through AddressUtils.Check, using the location the address
    /// provider gives that address.
    /// </summary>
    public class LampForClosedGraphChecker : IChecker
    {
        #region Private Fields

        private readonly ILampForClosedGraphModel _model;

        #endregion
    
        #region Constructors

        public LampForClosedGraphChecker([NotNull] ILampForClosedGraphModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        #endregion

        #region IChecker Members

        public void Check(IRuleContext ruleContext, FenviDor.Locating.Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // Each result carries its location, so an error points at the exact address entry.
            foreach (var addressSearchResult in new LampForClosedAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location);
            }
        }

        #endregion
    }
    
    /// <summary>
    /// These frames are the names that LampForClosedLocationManager expects as the first frame of a
    /// lamp location.
    /// </summary>
    public class LampLocationTable
    {
        #region Public Properties

        [NotNull]
        public static FenviDor.Locating.IdentityLocationFrame ControlAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("ControlAddress");
            }
        }

        [NotNull]
        public static FenviDor.Locating.IdentityLocationFrame ControlWordAddress
        {
            get
            {
                return new FenviDor.Locating.IdentityLocationFrame("ControlWordAddress");
            }
        }

        #endregion
    }
    public class LampForClosedLocationManager : LocationManager
    {
        #region Private Fields

        private readonly ILampForClosedGraphModel _model;
        #endregion
        
        #region Constructors

        public LampForClosedLocationManager([NotNull] ILampForClosedGraphModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A ControlAddress frame matches only while UseAsLamp is true. With UseAsLamp false, it
        /// skips the first branch, fails the second, and throws at the final else. A
        /// ControlWordAddress frame with UseWordAsLamp false returns false instead.
        /// </summary>
        protected override bool GetDataCore(Hmi.Locating.LocatingContext locatingContext, Action<object> getData = null)
        {
            var identityLocationFrame = locatingContext.Dequeue<FenviDor.Locating.IdentityLocationFrame>();
            if (identityLocationFrame == LampLocationTable.ControlAddress && _model.UseAsLamp)
            {
                // With no frames left, the address itself is the target and goes to getData if one
                // is given. Otherwise the remaining frames are resolved inside the address by
                // AddressLocationManager.
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.ControlAddress);
                    }

                    return true;
                }
                else
                {
                    return new AddressLocationManager(_model.ControlAddress).TryGetData(locatingContext, getData);
                }
            }
            else if (identityLocationFrame == LampLocationTable.ControlWordAddress)
            {
                if (_model.UseWordAsLamp)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.ControlWordAddress);
                        }

                        return true;
                    }
                    else
                    {
                        return new AddressLocationManager(_model.ControlWordAddress).TryGetData(locatingContext, getData);
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                throw new FenviDor.Locating.NotRecognizedLocationFrameException(identityLocationFrame);
            }
        }

        #endregion
    }

    /// <summary>
    /// One row of the value-to-color mapping that a word address lamp uses.
    /// </summary>
    public class LampAddressValueColorItemModel : ModelBaseModel
    {
        #region Public Properties

        public string AddressValue { get; set; }

        public string ValueColor { get; set; }

        #endregion

        #region Public Methods

        [NotNull]
        public static LampAddressValueColorItemModel Load(
            [NotNull] LampAddressValueColorItemInfoDto lampAddressValueColorItemInfoDto)
        {
            if (lampAddressValueColorItemInfoDto == null)
            {
                throw new ArgumentNullException("lampAddressValueColorItemInfoDto");
            }

            var lampAddressValueColorItem = new LampAddressValueColorItemModel();
            lampAddressValueColorItem.LoadCore(lampAddressValueColorItemInfoDto);

            return lampAddressValueColorItem;
        }

        private void LoadCore(LampAddressValueColorItemInfoDto lampAddressValueColorItemInfoDto)
        {
            // A null or empty value loads as "0", and Save writes it back unchanged. A round trip
            // therefore turns an empty value into "0".
            AddressValue = String.IsNullOrEmpty(lampAddressValueColorItemInfoDto.AddressValue)
                               ? "0"
                               : lampAddressValueColorItemInfoDto.AddressValue;
            ValueColor = lampAddressValueColorItemInfoDto.ValueColor;
        }

        /// <summary>
        /// Copies both fields as they are. Null values are written through without defaults.
        /// </summary>
        public void Save(LampAddressValueColorItemInfoDto lampAddressValueColorItemInfoDto)
        {
            if (lampAddressValueColorItemInfoDto == null)
            {
                throw new ArgumentNullException("lampAddressValueColorItemInfoDto");
            }

            lampAddressValueColorItemInfoDto.AddressValue = AddressValue;
            lampAddressValueColorItemInfoDto.ValueColor = ValueColor;
        }

        #endregion
    }
}
