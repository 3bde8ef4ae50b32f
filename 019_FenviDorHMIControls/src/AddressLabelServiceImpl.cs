/*
 * Serves the project's address-label library to the rest of the HMI. It looks labels up by id,
 * device or name, exposes a live sorted view per address type, and passes search, replace, locate
 * and rule checks to helper objects built in the constructor around the same label list.
 * Replacements made through the provider are followed by a save of the library, while Save writes
 * the library file and attaches the library to the current project. ReplaceNewAddress rewrites one
 * new-style writable address in place from replace options, taking a path set by label status and
 * by whether the target PLC is a variable-tag device, a tag device or a register device. Several
 * device-family checks cache parsed XML lists in static fields that every instance shares.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ContinuousLinq;
using Torvoto.Annotations;
using Torvoto.Collection;
using Torvoto.Obdetor;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.AddressLabel;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Project;
using Csla;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// AddressLabel的Service的实现
    /// </summary>
    public class AddressLabelServiceImpl:IAddressLabelService
    {
        /// <summary>
        /// 标签库的实例
        /// </summary>
        private readonly AddressLabelLibInfo _addressLabelLibInfo;

        /// <summary>
        /// Used only to publish label-change messages from NotifyLabelChanged.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// AddressLabel中所有标签的集合
        /// </summary>
        public IKeyBasedReadonlyCollection<Guid, IAddressLabel> Labels { get; private set; }

        /// <summary>
        /// Both arguments are required; a null one throws ArgumentNullException before anything
        /// else is built.
        /// </summary>
        public AddressLabelServiceImpl([NotNull] AddressLabelLibInfo addressLabelLibInfo, [NotNull] IEventAggregator eventAggregator)
        {
            _addressLabelLibInfo = addressLabelLibInfo ?? throw new ArgumentNullException("addressLabelLibInfo");
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException("eventAggregator");

            // Builds a read-only, Id-keyed view over the library's own AddressLabels list, handing
            // it the id argument check and a builder for the message about an id that cannot be
            // found.
            Labels = new KeyBasedShadowCollection<Guid, IAddressLabel>(addressLabelLibInfo.AddressLabels, info => info.Id, FenviDor.Hmi.IdentifierConstraint.AddressLabel.CheckIdArgument, guid => @"Can not find the addressLabel of id:" + guid);
            // The address provider and location manager are created after Labels is assigned, so
            // the service they receive already has its label view; the provider also works
            // directly on the library's label list.
            _addressLabelAddressProvider = new AddressLabelAddressProvider(_addressLabelLibInfo.AddressLabels,this);
            _addressLabelLocationManager = new AddressLabelLocationManager(this);
        }

        /// <summary>
        /// These config paths resolve once, when the type initializes, to a data\dataTypes folder
        /// one level above the application base directory; each is read or tested by one
        /// device-family check below.
        /// </summary>
        private static readonly string FL5TagDeviceCfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\data\dataTypes\FL5TagDevices.cfg");

        private static readonly string SIEMENSTagDeviceCfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\data\dataTypes\SIEMENSTagDevices.cfg");

        private static readonly string InovanceDeviceCfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\data\dataTypes\InovanceDeviceCfg.cfg");

        /// <summary>
        /// Address search and replace inside labels are delegated to this provider.
        /// </summary>
        private readonly AddressLabelAddressProvider _addressLabelAddressProvider;
        /// <summary>
        /// Decides, for CanLocate, whether a locating context points into the label library.
        /// </summary>
        private readonly AddressLabelLocationManager _addressLabelLocationManager;

        #region 实现IAddressService接口

        /// <summary>
        /// 得到所有标签中定义的最新地址
        /// </summary>
        /// <returns>掩码为New的可用于设置到标签中的地址</returns>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            return _addressLabelAddressProvider.GetAddresses();
        }

        public void FindAddress(AddressSearchOptions option, IProgressMonitor progressMonitor,
            Action<AddressSearchResult> callback, Location parentLocation)
        {
            // Each result is handed to the callback as the loop reaches it, so the caller receives
            // results one at a time in the provider's order.
            foreach (var result in _addressLabelAddressProvider.FindAddresses(option, parentLocation))
            {
                callback(result);
            }
        }

        /// <summary>
        /// 替换地址
        /// </summary>
        /// <param name="options">地址替换选项</param>
        /// <returns>实际替换的地址</returns>
        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The provider changes the label in memory, and the library's Save is called right
            // after every single replacement.
            var targetAddress=_addressLabelAddressProvider.ReplaceAddress(locatingContext, options);
            _addressLabelLibInfo.Save();
            return targetAddress;
        }

        /// <summary>
        /// 根据地址列表替换块设备中的地址
        /// </summary>
        public void ReplaceAddresses(IEnumerable<LocationParameter> locations, AddressReplaceOptions options,
            IHmiProject project, Action<LocationParameter, IAddress> replacedAction)
        {
            // Each location gets a fresh LocatingContext on the given project, and Dequeue is
            // called once on it before it reaches the provider, a step that the single-address
            // ReplaceAddress leaves to its caller.
            foreach (var target in locations)
            {
                var locationContext = new LocatingContext(target.Location, project);
                locationContext.Dequeue();
                // The callback receives the original location parameter together with whatever
                // address the provider returned for it.
                replacedAction(target,_addressLabelAddressProvider.ReplaceAddress(locationContext,options));
            }
            // The library is saved once after the whole batch rather than per location, and it is
            // saved even when the location list is empty.
            _addressLabelLibInfo.Save();
        }
        #endregion

        /// <summary>
        /// 保存数据
        /// </summary>
        public void Save()
        {
            // Writes the library to its own file name, then makes it the current project's
            // address-label library; FsProjectService.CurrentProject must be non-null for the
            // assignment.
            _addressLabelLibInfo.SaveFile( _addressLabelLibInfo.FileName);
            FsProjectService.CurrentProject.AddressLabelLib = _addressLabelLibInfo;
        }

        #region 实现INavigatableService接口

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback, LocatingOption option)
        {
            // Verify requests get an already completed task, so no navigation happens; every other
            // option goes to the static locator, which is not given the option.
            if(option==LocatingOption.Verify)
            {
                return TaskExtensions.FromResult();
            }

            return AddressLabelService.Locate(locatingContext, token, errorCallback);
        }

        public bool CanLocate(LocatingContext locatingContext)
        {
            return _addressLabelLocationManager.IsLoactionValid(locatingContext);
        }

        #endregion

        #region 通知标签的变化

        /// <summary>
        /// 通知标签变化
        /// </summary>
        public void NotifyLabelChanged(Guid id)
        {
            // Only AddressLabelID is set on the message.
            var message = new AddressLabelChildChangedMessage()
            {
                AddressLabelID = id
            };
            // Publishing goes through the shared event aggregator, so any subscriber to this
            // message type is notified.
            _eventAggregator.Publish(message);
        }

        public Guid? GetAddressLabelIdByDeviceIdAndLableName(Guid deviceId, string labelName)
        {
            // Labels without an address are skipped before their DeviceId is read. The name match
            // is exact and case-sensitive; when several labels match, the first in collection
            // order wins, and no match yields null.
            return Labels.FirstOrDefault(x => x.Address != null && x.Address.DeviceId==deviceId&&x.Name==labelName)?.Id;
        }

        public bool IsAddressLabelIdExistInDevice(Guid deviceId)
        {
            // True as soon as one label with an address on the device is found; labels with a null
            // Address never count.
            return Labels.FirstOrDefault(x => x.Address != null && x.Address.DeviceId == deviceId) != null;
        }

        public IAddress GetAddressLabelIdByLableId(Guid id)
        {
            // Despite its name, returns the Address of the label with this id, which may itself be
            // null; an unknown id is handled by the collection's GetValue, set up in the
            // constructor with its not-found message.
            return Labels.GetValue(id).Address;
        }

        public ReadOnlyContinuousCollection<AddressLabelItem> GetObservableItems(AddressType addressType, bool IsMqttLabel = false)
        {
            // Both sides of the type filter are cast to int, so the label's address-type enum and
            // the requested AddressType are matched by numeric value. Because it is built with
            // ContinuousLinq over the library's list, the result is a live view that keeps its
            // filtering, projection and name order as labels are added or removed.
            return
                _addressLabelLibInfo.AddressLabels.Where(t => (int)t.AddressInfo.AddressType == (int)addressType && t.IsMqttLabel==IsMqttLabel).
                    Select(t => new AddressLabelItem(t.Id, t.Name,t.IsMqttLabel)).OrderBy(t => t.Name);

        }

        #endregion

        public Guid? SelectAddressLabel(AddressType addressType)
        {
            // The null-conditional turns a null selector result into a null id.
            return AddressLabelService.OpenAddressLabelSelector(addressType)?.Id;
        }

        public Guid? SelectAddressLabelAndLocate(AddressType addressType, Guid labelId)
        {
            return AddressLabelService.OpenAddressLabelSelectorAndLocate(addressType, labelId)?.Id;
        }

        public bool IsAddressLabelNeedSkip(IAddress address)
        {
            return AddressLabelService.IsAddressLabelNeedSkip(address);
        }

        public bool IsAddressLabelExsits(Guid id)
        {
            // A linear scan over every label, so an unknown id simply yields false.
            return Labels.Any(t => t.Id == id);
        }

        #region IAddressReplacer接口的实现

        /// <summary>
        /// 新的替换的实现
        /// </summary>
        public IAddress ReplaceNewAddress(IWritableAddress address, AddressReplaceOptions addressReplaceOptions, int manualModif = 0, int batchModification = 0)
        {
            // Only the new-address adapter is handled. Any other writable address, a missing
            // target device id or a current project without a device service makes the method
            // return null and leaves the address untouched.
            var nawAdapter = address as NewAddressToWriteableAddressAdapter;
            if (nawAdapter == null || addressReplaceOptions.DeviceId == null || HmiServices.ProjectService.CurrentProject?.Services.DeviceService == null)
            {
                return null;
            }
            var naw = nawAdapter;
            var deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;
            var deviceTagLibraryService = HmiServices.ProjectService.CurrentProject?.Services.DeviceTagLibraryService;
            var variableTagLibraryService = HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService;
            // Label addresses and addresses without raw data keep their location and only get a
            // speed. BySpeed forces the option's speed; otherwise an unset speed defaults to
            // Normal and an existing one is kept.
            if (naw.NewAddress.IsLabelAddress || naw.NewAddress.Raw == null)
            {
                if (addressReplaceOptions.BySpeed)
                {
                    naw.NewAddress.Speed = addressReplaceOptions.Speed;
                }
                else
                {
                    if (!naw.NewAddress.Speed.HasValue)
                    {
                        naw.NewAddress.Speed = SpeedType.Normal;
                    }
                }
                return naw;
            }

            // From here on the raw address is moved to the target device before the kind of device
            // is examined.
            naw.NewAddress.Raw.DeviceId = addressReplaceOptions.DeviceId.Value;
            var plcId = deviceService.GetPLCIdByDeviceId(addressReplaceOptions.DeviceId.Value);
            // Without a PLC id both flags are false, which sends the address down the register
            // path below.
            var isTagDevice = plcId.HasValue && deviceTagLibraryService.IsTagDevice(plcId.Value);
            var isVariableTagDevice = plcId.HasValue && variableTagLibraryService.IsVariableTagDevice(plcId.Value);
            
            
            // Variable-tag devices are tested first, so a device that is both a variable-tag
            // device and a tag device follows this branch.
            if (isVariableTagDevice == true)
            {
                // A manual edit with a target tag name and no source tag takes the whole new
                // location from TagName.
                if(string.IsNullOrEmpty(addressReplaceOptions.SourceTag)==true && !string.IsNullOrEmpty(addressReplaceOptions.TagName) && manualModif != 0)
                {
                    string reName;
                    int arrayIndex;
                    // If TagName carries an array index, that index becomes the main address with
                    // negatives clamped to 0, for example -1 gives 0 and 4 gives 4; otherwise the
                    // option's MainAddress is used.
                    if (StringHelper.TryGetArrayIndex(addressReplaceOptions.TagName, out arrayIndex, out reName))
                    {
                        naw.MainAddress = (uint)(arrayIndex < 0 ? 0 : arrayIndex);
                        naw.NewAddress.Raw.MainAddress = (uint)(arrayIndex < 0 ? 0 : arrayIndex);
                    }
                    else
                    {
                        naw.NewAddress.Raw.MainAddress = addressReplaceOptions.MainAddress;
                        naw.MainAddress = addressReplaceOptions.MainAddress;
                    }
                    // The split-off name replaces the full TagName whenever the parse produced
                    // one; an empty name falls back to TagName as given.
                    naw.TagName = string.IsNullOrEmpty(reName) == true ? addressReplaceOptions.TagName : reName;
                    naw.NewAddress.Raw.TagName = string.IsNullOrEmpty(reName) == true ? addressReplaceOptions.TagName : reName;
                    bool flag = true;
                    // The register is taken first from the variable tag's data type on this
                    // device; flag stays true when the tag or its register cannot be found.
                    var variableTagItemData = variableTagLibraryService.GetVariableTagByName(naw.NewAddress.Raw.TagName, addressReplaceOptions.DeviceId.Value);
                    if (variableTagItemData != null)
                    {
                        var registerIdentity = variableTagLibraryService.GetRegisterByVariableTagItemDataType(addressReplaceOptions.DeviceId.Value, variableTagItemData.DataType);
                        if (registerIdentity != null)
                        {
                            naw.RegisterId = registerIdentity.Id;
                            naw.NewAddress.Raw.RegisterId = new RegisterIdentity(registerIdentity.Id, registerIdentity.AddressWidth);
                            flag = false;
                        }
                    }
                    if (flag)
                    {
                        // In that case the register id from the options is converted and paired
                        // with its address-width type; naw keeps the plain id while the raw
                        // address gets the full identity.
                        var registerId = AddressHelper.GetRealRegisterId(addressReplaceOptions.RegisterId.Value.Id);
                        naw.RegisterId = registerId;
                        var type = AddressHelper.GetAddressWidthType(addressReplaceOptions.RegisterId.Value.Id);
                        naw.NewAddress.Raw.RegisterId = new RegisterIdentity(registerId, type);
                    }
                    // The adapter is refreshed after the raw fields change, so its own values
                    // match the raw address before it is returned.
                    naw.RefreshAddressAdapter();
                    return naw;
                }

                if (!string.IsNullOrEmpty(addressReplaceOptions.SourceTag))
                {
                    // A batch replacement with batchModification 1, on a device for which
                    // IsSuperConVariableTag is false, copies main address and tag name straight
                    // from the options and skips the source-tag matching.
                    if (batchModification == 1)
                    {
                        //批量修改替换
                        bool isSuperConVariableTag = VariableTagManager.Instance.IsSuperConVariableTag(addressReplaceOptions.DeviceId.Value);
                        if (isSuperConVariableTag == false)
                        {
                            naw.MainAddress = addressReplaceOptions.MainAddress;
                            naw.TagName = addressReplaceOptions.TagName;
                            naw.NewAddress.Raw.MainAddress = addressReplaceOptions.MainAddress;
                            naw.NewAddress.Raw.TagName = addressReplaceOptions.TagName;
                            naw.RefreshAddressAdapter();
                            return naw;
                        }
                    }

                    string sName;
                    int sArrayIndex;
                    bool isSArray;
                    // The source tag is split into a name part and an index part; isSArray tells
                    // whether it had an index.
                    isSArray = StringHelper.TryGetArrayIndex(addressReplaceOptions.SourceTag, out sArrayIndex, out sName);

                    bool isReplaced = false;
                    // Between this test and the one below, exactly one branch always runs. This
                    // one takes the address when the name is contained or the index is equal, and
                    // either the source has no index or the indexes match; the second takes every
                    // other case. Example: sName "A", sArrayIndex 2 and a current tag "A" at main
                    // address 5 fail the inner test here and are handled below.
                    if (address.TagName.Contains(sName) || address.MainAddress == sArrayIndex)
                    {
                        if(!isSArray || address.MainAddress == sArrayIndex)
                        {
                            string name;
                            int arrayIndex;    
                            var isArray = StringHelper.TryGetArrayIndex(addressReplaceOptions.TagName, out arrayIndex, out name);
                            // The name is rewritten only when the current tag differs from the
                            // target name; Replace swaps every occurrence of sName, so a tag "A_A"
                            // with sName "A" and name "B" becomes "B_B".
                            if (!address.TagName.Equals(name))
                            {
                                naw.NewAddress.Raw.TagName=address.TagName.Replace(sName,name);
                            }
                            
                            // A target with an index moves the address to that index, with
                            // negatives clamped to 0; otherwise the current main address is kept.
                            // Example: sName "A" with index 2, a current tag "A" at 2 and a target
                            // parsed to "B" with index 5 end as tag "B" at main address 5.
                            if(isArray)
                            {
                                naw.NewAddress.Raw.MainAddress = (uint) ((arrayIndex < 0) ? 0 : arrayIndex);
                            }
                            else
                            {
                                naw.NewAddress.Raw.MainAddress = address.MainAddress;
                            }
                            
                            // If the renamed tag exists and is not an array, the main address is
                            // forced to 0, whatever index was chosen above.
                            var newVariableTagItemData = variableTagLibraryService.GetVariableTagByName(naw.NewAddress.Raw.TagName, addressReplaceOptions.DeviceId.Value);
                            if (newVariableTagItemData != null && newVariableTagItemData.IsArray == false)
                            {
                                naw.NewAddress.Raw.MainAddress = 0;
                            }
                            naw.RefreshAddressAdapter();
                            isReplaced = true;
                        }
                    }
                    // In every remaining case only the tag name is rewritten from sName to the
                    // target name; the main address is kept unless the new tag is a known
                    // non-array tag, which resets it to 0.
                    if (!isReplaced && (address.TagName.Contains(sName) || address.MainAddress != sArrayIndex))
                    {
                        if (!isSArray || address.MainAddress != sArrayIndex)
                        {
                            string name;
                            int arrayIndex;
                            var isArray = StringHelper.TryGetArrayIndex(addressReplaceOptions.TagName, out arrayIndex, out name);
                            naw.NewAddress.Raw.TagName = address.TagName.Replace(sName, name);
                            var newVariableTagItemData = variableTagLibraryService.GetVariableTagByName(naw.NewAddress.Raw.TagName, addressReplaceOptions.DeviceId.Value);
                            if (newVariableTagItemData != null && newVariableTagItemData.IsArray == false)
                            {
                                naw.NewAddress.Raw.MainAddress = 0;
                            }
                            naw.RefreshAddressAdapter();
                        }
                    }
                    // Always true inside this branch. For devices where IsSuperConVariableTag
                    // holds, the result is overwritten: the main address comes from a trailing
                    // bracketed number in TagName, so "Motor[3]" gives 3 and "Motor" gives 0, and
                    // the tag name becomes TagName unchanged, brackets included.
                    if (isVariableTagDevice == true)
                    {
                        if (VariableTagManager.Instance.IsSuperConVariableTag(addressReplaceOptions.DeviceId.Value))
                        {
                            Regex reg = new Regex(@"\[(\d+)\]$");
                            Match m = reg.Match(addressReplaceOptions.TagName);
                            if (m.Success)
                            {
                                uint arrayIndex = Convert.ToUInt32(m.Groups[1].Value);
                                naw.MainAddress = arrayIndex;
                                naw.NewAddress.Raw.MainAddress = naw.MainAddress;
                            }
                            else
                            {
                                naw.MainAddress = 0;
                                naw.NewAddress.Raw.MainAddress = 0;
                            }
                            naw.TagName = addressReplaceOptions.TagName;
                            naw.NewAddress.Raw.TagName = addressReplaceOptions.TagName;
                            naw.RefreshAddressAdapter();
                        }
                    }
                }
                // A variable-tag device with no source tag and no manual target arrives here with
                // only its device id changed.
                return naw;
            }
            // Plain tag devices take only the option's tag name; station, register, offset and
            // speed settings are not applied to them.
            if (isTagDevice == true)
            {
                naw.NewAddress.Raw.TagName = addressReplaceOptions.TagName;
                naw.RefreshAddressAdapter();
                return naw;
            }

            // For register devices, each By* flag picks which part of the address is replaced, and
            // the parts not picked keep their current values.
            if (addressReplaceOptions.ByStation)
            {
                naw.NewAddress.Raw.StationNo = addressReplaceOptions.StationNo;
            }
            if (addressReplaceOptions.ByRegister)
            {
                // Using a word register as bit applies only when the target type is Bit; for any
                // other type the raw flag is cleared.
                naw.NewAddress.Raw.UseWordRegisterAsBit = addressReplaceOptions.AddressType == AddressType.Bit &&
                                                          addressReplaceOptions.UseWordRegisterAsBit;

                var device = deviceService.Devices.GetValue(addressReplaceOptions.DeviceId.Value);
               
                RegisterIdentity? registerId=null;
                FormulaRegisterKey? formulaRegisterId=null;
                // Recipe devices need FormulaRegisterId and all other devices need RegisterId. A
                // missing one throws InvalidOperationException, by which point device id, station
                // and the bit flag are already written.
                if(device.DeviceType==DeviceType.Recipe)
                {
                    //虚拟设备存储的寄存器格式是正常格式（不包含位等信息）
                    if(addressReplaceOptions.FormulaRegisterId==null)
                    {
                        throw new InvalidOperationException("The FormulaRegisterId can not be null.");
                    }
                    naw.NewAddress.Raw.FormulaRegisterId = addressReplaceOptions.FormulaRegisterId.Value;
                    formulaRegisterId = addressReplaceOptions.FormulaRegisterId;
                }
                else
                {
                    if(addressReplaceOptions.RegisterId==null)
                    {
                        throw new InvalidOperationException("The RegisterId can not be null.");
                    }
                    //非虚拟设备寄存器格式是公式寄存器格式
                    registerId = addressReplaceOptions.RegisterId;
                    // The stored register id combines the plain id with its width type, while
                    // registerId keeps the plain form for the register lookup below.
                    naw.NewAddress.Raw.RegisterId = new RegisterIdentity(
                        AddressHelper.CombineRegisterId(registerId.Value.Id, registerId.Value.AddressWidthType),
                        registerId.Value.AddressWidthType);
                }
                
                naw.NewAddress.Raw.SubAddressIndex = addressReplaceOptions.SubAddressIndex;
                var register = AddressHelper.GetRegister(device, registerId, formulaRegisterId);
                // This reduces to Bit type plus either word-as-bit or a register with sub
                // addresses; only then is a sub address written.
                var hasSubAddress = (addressReplaceOptions.AddressType == AddressType.Bit &&
                                  (addressReplaceOptions.UseWordRegisterAsBit ||
                                   (!addressReplaceOptions.UseWordRegisterAsBit && register.HasSubAddr)));
                // Without ByOffset the option's main address is used as an absolute value.
                if (!addressReplaceOptions.ByOffset)
                {
                    naw.NewAddress.Raw.MainAddress = addressReplaceOptions.MainAddress;
                    if (hasSubAddress)
                    {
                        naw.NewAddress.Raw.SubAddress = addressReplaceOptions.SubAddress;
                    }
                }
                else
                {
                    // Offset mode shifts only addresses whose current raw main address lies within
                    // the shared search range, bounds included; other addresses keep their main
                    // and sub address.
                    if (AddressHelper._searchRangeModel.MinRange <= naw.NewAddress.Raw.MainAddress && AddressHelper._searchRangeModel.MaxRange >= naw.NewAddress.Raw.MainAddress)
                    {
                        // The new main address is the option's main address plus this address's
                        // distance from the base offset; options main 200 with base 100 move an
                        // address at 105 to 205.
                        naw.NewAddress.Raw.MainAddress = addressReplaceOptions.MainAddress + (address.MainAddress - addressReplaceOptions.BaseOffsetMainAddress);
                        if (hasSubAddress)
                        {
                            var maxSubAddress = AddressHelper.GetMaxSubAddress(addressReplaceOptions.AddressType, addressReplaceOptions.UseWordRegisterAsBit, register.AddressWidth, register.SubAddrLen);
                            // Sub addresses are offset the same way, then brought into
                            // 0..maxSubAddress by floor division, with the carry added to the main
                            // address. With maxSubAddress 15 (16 per word), option sub 10 plus
                            // address sub 9 minus base 0 gives 19, so carry 1 and sub 3; a result
                            // of -3 gives carry -1 and sub 13.
                            var subAddress = (long)addressReplaceOptions.SubAddress + address.SubAddress - addressReplaceOptions.BaseOffsetSubAddress;
                            var subCount = (long)maxSubAddress + 1;
                            var carry = subAddress >= 0 ? subAddress / subCount : -((-subAddress + subCount - 1) / subCount);
                            naw.NewAddress.Raw.SubAddress = (uint)(subAddress - carry * subCount);
                            naw.NewAddress.Raw.MainAddress = (uint)(naw.NewAddress.Raw.MainAddress + carry);
                        }
                        // Set on the shared static range model to record that at least one
                        // in-range replacement ran.
                        AddressHelper._searchRangeModel.IsExecuteReplace = true;
                    }
                }
            }


            // Speed follows the same rule as for label addresses above.
            if (addressReplaceOptions.BySpeed)
            {
                naw.NewAddress.Speed = addressReplaceOptions.Speed;
            }
            else
            {
                if (!naw.NewAddress.Speed.HasValue)
                {
                    naw.NewAddress.Speed = SpeedType.Normal;
                }
            }
            naw.RefreshAddressAdapter();
            return naw;
        }
        #endregion

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // A new checker is built for each call, so no checker state carries over between
            // calls.
            var checker = new AddressLabelLibChecker(this);
            checker.Check(ruleContext, parentLocation);
        }

        /// <summary>
        /// 是否是FL5设备
        /// </summary>
        public bool IsFL5Device(Guid deviceId)
        {
            // Returns false when the project has no device service, the device has no PLC id, or
            // the config file is not on disk.
            var deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;
            if (deviceService == null)
            {
                return false;
            }
            var plcId = deviceService.GetPLCIdByDeviceId(deviceId);
            // The file's existence is tested on every call, even after the list is cached.
            if (plcId.HasValue && File.Exists(FL5TagDeviceCfg))
            {
                // The parsed TagDevice list is kept in a static field, so it is loaded once per
                // process and shared by all instances; a later edit of the file is not picked up.
                if (fl5Devices != null)
                {
                    // Matches when a TagDevice's Id attribute, parsed as int, equals the PLC id.
                    return fl5Devices.Any(t => int.Parse(t.Attribute("Id").Value) == plcId.GetValueOrDefault());
                }
                var dom = XElement.Load(FL5TagDeviceCfg);
                fl5Devices = GetPredefinedDevices(dom);
                // A file without a TagDevices element leaves the cache null, so the file is loaded
                // again on the next call.
                if (fl5Devices == null)
                    return false;
                return fl5Devices.Any(t => int.Parse(t.Attribute("Id").Value) == plcId.GetValueOrDefault());
            }

            return false;
        }

        /// <summary>
        /// Static cache of TagDevice elements from the first config file, null until loaded.
        /// </summary>
        private static IEnumerable<XElement> fl5Devices;

        /// <summary>
        /// 是否是SIEMENS设备
        /// </summary>
        public bool IsSIEMENSDevice(Guid deviceId)
        {
            // Same lookup and lazy static caching as IsFL5Device, against the second config file
            // and its own cache field.
            var deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;
            if (deviceService == null)
            {
                return false;
            }
            var plcId = deviceService.GetPLCIdByDeviceId(deviceId);
            if (plcId.HasValue && File.Exists(SIEMENSTagDeviceCfg))
            {
                if (SIEMENSDevices != null)
                {
                    return SIEMENSDevices.Any(t => int.Parse(t.Attribute("Id").Value) == plcId.GetValueOrDefault());
                }
                var dom = XElement.Load(SIEMENSTagDeviceCfg);
                SIEMENSDevices = GetPredefinedDevices(dom);
                if (SIEMENSDevices == null)
                    return false;
                return SIEMENSDevices.Any(t => int.Parse(t.Attribute("Id").Value) == plcId.GetValueOrDefault());
            }

            return false;
        }

        /// <summary>
        /// Returns the TagDevice children of the root's TagDevices element, or null when that
        /// element is missing. Elements returns a deferred sequence, so each query on the cached
        /// value walks the loaded document again.
        /// </summary>
        private IEnumerable<XElement> GetPredefinedDevices(XElement element)
        {
            var predefinedDevices = element.Element("TagDevices");
            return predefinedDevices?.Elements("TagDevice");
        }

        /// <summary>
        /// Cache for IsSIEMENSDevice, filled the same way as fl5Devices.
        /// </summary>
        private static IEnumerable<XElement> SIEMENSDevices;

        /// <summary>
        /// 是否是汇川设备
        /// </summary>
        public bool IsInovanceDevice(Guid deviceId)
        {
            var deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;
            if (deviceService == null)
            {
                return false;
            }
            var plcId = deviceService.GetPLCIdByDeviceId(deviceId);
            // The config file must exist but is not read; a fixed PLC id comparison decides the
            // result.
            if (plcId.HasValue && File.Exists(InovanceDeviceCfg))
            {
                return plcId == 8082;
            }

            return false;
        }
        /// <summary>
        /// 是否是英威腾设备
        /// </summary>
        public void CleanDeviceStructTagCache(int? port)
        {
            // Passes the port, null included, straight to the static struct-tag cache.
            StructTagCache.CleanDeviceStructTagCache(port);
        }

        public bool IsINVTDeviceXML(Guid deviceId)
        {
            var deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;
            if (deviceService == null)
            {
                return false;
            }
            // Unlike the checks above, no config file is involved; only a fixed PLC id comparison
            // decides.
            var plcId = deviceService.GetPLCIdByDeviceId(deviceId);
            if (plcId.HasValue)
            {
                return plcId == 8509;
            }

            return false;
        }

        private static IEnumerable<XElement> INOVANCEDeviceDevices;

    }
}
