/*
 * A CSLA child object that describes how one component address is shifted by an offset, and which
 * limits that offset must stay within. The CreateAsChild overloads go through
 * DataPortal.CreateChild to one of two Child_Create methods, chosen by the descriptor type passed
 * in. Each one reads the current project's device and tag library services and works out the
 * absolute main and sub address limits. It turns those limits into offset ranges, picks
 * ShiftTarget, and for variable-tag devices loads array positions and rewrites Description.
 * OffsetMin and OffsetMax follow ShiftTarget, and Offset is clamped to them whenever ShiftTarget
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Model;
using FenviDor.Models;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Operations.AddressExtractors;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// Marked Serializable so CSLA can serialize the object graph it belongs to.
    /// </summary>
    [Serializable]
    public class AddressShiftDescriptor : ModelBase<AddressShiftDescriptor>
    {
        #region PropertyDefinitions

        public static readonly PropertyInfo<Boolean> IsEnabledProperty =
            RegisterProperty<Boolean>(c => c.IsEnabled);

        public Boolean IsEnabled
        {
            get { return GetProperty(IsEnabledProperty); }
            set { SetProperty(IsEnabledProperty, value); }
        }

        public static readonly PropertyInfo<String> DescriptionProperty =
            RegisterProperty<String>(c => c.Description);

        public String Description
        {
            get { return GetProperty(DescriptionProperty); }
            set { SetProperty(DescriptionProperty, value); }
        }

        public static readonly PropertyInfo<Int32> OffsetProperty =
            RegisterProperty<Int32>(c => c.Offset);

        public Int32 Offset
        {
            get { return GetProperty(OffsetProperty); }
            set { SetProperty(OffsetProperty, value); }
        }

        /// <summary>
        /// Registered as a child, so CSLA treats the source descriptor as part of this object's
        /// graph. Only the overload that takes a ComponentAddressDescriptor fills it.
        /// </summary>
        public static readonly PropertyInfo<ComponentAddressDescriptor> AddressDescriptorProperty =
            RegisterProperty<ComponentAddressDescriptor>(c => c.AddressDescriptor,
                RelationshipTypes.Child);

        public ComponentAddressDescriptor AddressDescriptor
        {
            get { return GetProperty(AddressDescriptorProperty); }
            private set { SetProperty(AddressDescriptorProperty, value); }
        }

        /// <summary>
        /// Child of the same kind as AddressDescriptor; only the overload that takes a
        /// ComponentNewAddressDescriptor fills it.
        /// </summary>
        public static readonly PropertyInfo<ComponentNewAddressDescriptor> NewAddressDescriptorProperty =
            RegisterProperty<ComponentNewAddressDescriptor>(c => c.NewAddressDescriptor,
                RelationshipTypes.Child);

        public ComponentNewAddressDescriptor NewAddressDescriptor
        {
            get { return GetProperty(NewAddressDescriptorProperty); }
            private set { SetProperty(NewAddressDescriptorProperty, value); }
        }

        /// <summary>
        /// Every ShiftTarget other than SubAddress uses the main range. Only the exact SubAddress
        /// value switches to the sub range.
        /// </summary>
        public Int32 OffsetMax
        {
            get
            {
                return ShiftTarget != AddressShiftTarget.SubAddress ? MainOffsetMax : SubOffsetMax;
            }
        }

        public Int32 OffsetMin
        {
            get
            {
                return ShiftTarget != AddressShiftTarget.SubAddress ? MainOffsetMin : SubOffsetMin;
            }
        }

        /// <summary>
        /// The main offset limits are relative to the source main address, so adding Offset to that
        /// address stays inside MainAddressMin..MainAddressMax.
        /// </summary>
        public Int32 MainOffsetMax { get; set; }

        public Int32 MainOffsetMin { get; set; }

        /// <summary>
        /// The sub offset limits are not relative to the current sub address. They run from
        /// SubAddressMin minus SubAddressMax up to SubAddressMax.
        /// </summary>
        public Int32 SubOffsetMax { get; set; }

        public Int32 SubOffsetMin { get; set; }

        /// <summary>
        /// Absolute main address limits. They are already moved down by the register offset when
        /// the device uses shift addresses.
        /// </summary>
        public Int32 MainAddressMax { get; set; }

        public Int32 MainAddressMin { get; set; }

        public Int32 SubAddressMax { get; set; }

        public Int32 SubAddressMin { get; set; }

        public Boolean HasSubAddress
        {
            get;
            set;
        }

        public AddressInfo Address { get; private set; }

        #endregion

        #region PropertyDefinitions

        public new static readonly PropertyInfo<AddressShiftTarget> ShiftTargetProperty =
            RegisterProperty<AddressShiftTarget>(c => c.ShiftTarget);

        public new AddressShiftTarget ShiftTarget
        {
            get { return GetProperty(ShiftTargetProperty); }
            set { SetProperty(ShiftTargetProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> IsArrayEnabledProperty =
            RegisterProperty<Boolean>(c => c.IsArrayEnabled);

        public Boolean IsArrayEnabled
        {
            get { return GetProperty(IsArrayEnabledProperty); }
            set { SetProperty(IsArrayEnabledProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> IsEditableProperty =
            RegisterProperty<Boolean>(c => c.IsEditable);

        public Boolean IsEditable
        {
            get { return GetProperty(IsEditableProperty); }
            set { SetProperty(IsEditableProperty, value); }
        }

        public static readonly PropertyInfo<Int32> SelectedPositionProperty =
            RegisterProperty<Int32>(c => c.SelectedPosition);

        public Int32 SelectedPosition
        {
            get { return GetProperty(SelectedPositionProperty); }
            set { SetProperty(SelectedPositionProperty, value); }
        }

        public static readonly PropertyInfo<ArrayPositionCollection> ArrayPositionListProperty =
            RegisterProperty<ArrayPositionCollection>(c => c.ArrayPositionList);

        public ArrayPositionCollection ArrayPositionList
        {
            get { return GetProperty(ArrayPositionListProperty); }
            set { SetProperty(ArrayPositionListProperty, value); }
        }
        #endregion

        #region Methods

        /// <summary>
        /// When ShiftTarget changes, this raises change notices for the two computed limits. The
        /// OnPropertyChanged override below reacts to those names by clamping Offset, so a change
        /// of target can never leave Offset outside the new range.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property.Name == ShiftTargetProperty.Name)
            {
                OnPropertyChanged("OffsetMin");
                OnPropertyChanged("OffsetMax");
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // Example: Offset is 20 and ShiftTarget becomes SubAddress with SubOffsetMax 15, so
            // Offset is set to 15.
            if (propertyName == "OffsetMin" || propertyName == "OffsetMax")
            {
                CalculateOffset();
            }
        }

        /// <summary>
        /// The max check runs first. If OffsetMin were greater than OffsetMax, a too-large Offset
        /// would end at OffsetMax even though that is below OffsetMin.
        /// </summary>
        private void CalculateOffset()
        {
            if (Offset > OffsetMax)
                Offset = OffsetMax;
            else if (Offset < OffsetMin)
                Offset = OffsetMin;
        }

        public static AddressShiftDescriptor CreateAsChild(ComponentAddressDescriptor componentAddressDescriptor)
        {
            return Csla.DataPortal.CreateChild<AddressShiftDescriptor>(componentAddressDescriptor);
        }

        /// <summary>
        /// Both Child_Create overloads return at once on a null descriptor. The return inside the
        /// using block leaves the whole method, so base.Child_Create is skipped too.
        /// </summary>
        public static AddressShiftDescriptor CreateAsChild()
        {
            return Csla.DataPortal.CreateChild<AddressShiftDescriptor>(null);
        }

        [UsedImplicitly]
        private void Child_Create(ComponentAddressDescriptor componentAddressDescriptor)
        {
            // Properties are set with checks bypassed. CalculateOffset is called explicitly at the
            // end of the block so Offset fits the range of the chosen ShiftTarget.
            using (BypassPropertyChecks)
            {
                if (componentAddressDescriptor == null)
                    return;

                // With no current project the device service is null, and the method returns
                // before filling any property.
                var deviceService = HmiServices.ProjectService.CurrentProject!=null ? 
                    HmiServices.ProjectService.CurrentProject.Services.DeviceService : null;
                IVariableTagLibraryService tagLibraryService = null;
                if (HmiServices.ProjectService.CurrentProject != null)
                    tagLibraryService = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService;

                if (deviceService == null)
                    return;

                ComponentAddressDescriptor addressDescriptor = componentAddressDescriptor;
                AddressInfo addressInfo = componentAddressDescriptor.Address;

                Description = addressDescriptor.Description;
                AddressDescriptor = addressDescriptor;
                IsEnabled = true;
                // A starting offset of 1. The CalculateOffset call at the end moves it into range
                // when 1 lies outside it.
                Offset = 1;

                // When the device has shift addresses, the limits move down by addressOffset, the
                // register MinAddress minus the device base address. Example: MinAddress 100 and
                // base 1 give addressOffset 99, so a register max of 199 becomes 100 and min 100
                // becomes 1.
                var ignoreFirstAddress = deviceService.HasShiftAddress(addressInfo.DeviceId);
                int pid = deviceService.GetBaseAddressByDeviceId(addressInfo.DeviceId);
                uint addressOffset = addressInfo.RegInfo.MinAddress - (uint)pid;

                uint maxAddress = addressInfo.GetMaxMainAddress();
                uint minAddress = addressInfo.GetMinMainAddress();

                // Convert.ToInt32 throws OverflowException for a uint above Int32.MaxValue.
                MainAddressMax = ignoreFirstAddress ? Convert.ToInt32(maxAddress - addressOffset) : Convert.ToInt32(maxAddress);
                MainAddressMin = ignoreFirstAddress ? Convert.ToInt32(minAddress - addressOffset) : Convert.ToInt32(minAddress);

                // Example: source MainAddress 10 with limits 1..100 gives a main offset range of
                // -9..90.
                MainOffsetMax = (int)(MainAddressMax - addressInfo.MainAddress);
                MainOffsetMin = (int)(MainAddressMin - addressInfo.MainAddress);

                SubAddressMax = Convert.ToInt32(addressInfo.GetMaxSubAddress());
                SubAddressMin = Convert.ToInt32(addressInfo.GetMinSubAddress());
                // Example: sub limits 0..15 give a sub offset range of -15..15.
                SubOffsetMax = SubAddressMax;
                SubOffsetMin = SubAddressMin - SubAddressMax;

                HasSubAddress = addressInfo.HasSubAddress();
                // Addresses with a sub address default to shifting the sub address. Otherwise
                // ShiftTarget keeps its default value.
                if (HasSubAddress)
                    ShiftTarget = AddressShiftTarget.SubAddress;

                var plcId = deviceService.GetPLCIdByDeviceId(addressInfo.DeviceId);

                // For a variable-tag device the shift always targets the main address. Array
                // positions are loaded for the tag, and sub addresses are turned off even when the
                // register has them.
                if (tagLibraryService != null && plcId.HasValue && tagLibraryService.IsVariableTagDevice(plcId.Value))
                {
                    ShiftTarget = AddressShiftTarget.MainAddress;

                    ArrayPositionList = ArrayPositionCollection.Fetch(addressInfo.TagName, addressInfo.MainAddress, addressInfo.DeviceId);

                    // Array mode is enabled only when the tag has positions, and the first one is
                    // selected.
                    if (ArrayPositionList.Count > 0)
                    {
                        IsArrayEnabled = true;
                        SelectedPosition = 0;
                        // Puts the {R} placeholder into the description where the array index
                        // goes, as ConvertDescription shows.
                        Description = ConvertDescription(Description);
                    }

                    IsEditable = true;
                    HasSubAddress = false;
                }

                CalculateOffset();
            }
            base.Child_Create();
        }
        #endregion

        #region 多点拷贝
        public static AddressShiftDescriptor CreateAsChild(ComponentNewAddressDescriptor componentAddressDescriptor)
        {
            return Csla.DataPortal.CreateChild<AddressShiftDescriptor>(componentAddressDescriptor);
        }

        [UsedImplicitly]
        private void Child_Create(ComponentNewAddressDescriptor componentAddressDescriptor)
        {
            using (BypassPropertyChecks)
            {
                if (componentAddressDescriptor == null)
                    return;

                var deviceService = HmiServices.ProjectService.CurrentProject != null ?
                    HmiServices.ProjectService.CurrentProject.Services.DeviceService : null;
                IVariableTagLibraryService tagLibraryService = null;
                if (HmiServices.ProjectService.CurrentProject != null)
                    tagLibraryService = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService;

                if (deviceService == null)
                    return;

                ComponentNewAddressDescriptor addressDescriptor = componentAddressDescriptor;
                var addressData = componentAddressDescriptor.Address;

                // Besides the null check, this overload also returns early when there is no raw
                // address or device id, the device is unknown, or no register can be resolved.
                if (addressData.Raw == null || !addressData.Raw.DeviceId.HasValue)
                    return;

                var deviceId = addressData.Raw.DeviceId.Value;
                if (deviceService.GetDeviceByDeviceId(deviceId) == null)
                    return;

                IRegister dev = AddressHelper.TryGetRegister(addressData.Raw, deviceService);
                if (dev == null)
                    return;

                // From here on it follows the other overload, but the limits come from the
                // resolved register instead of the address info.
                Description = addressDescriptor.Description; 
                NewAddressDescriptor = addressDescriptor;
                IsEnabled = true;
                Offset = 1;

                var ignoreFirstAddress = deviceService.HasShiftAddress(deviceId);
                int pid = deviceService.GetBaseAddressByDeviceId(deviceId);
                // Same shift-address adjustment as above, based on the register's MinAddress and
                // the device base address.
                uint addressOffset = dev.MinAddress - (uint)pid;

                uint maxAddress = dev.MaxAddress;
                uint minAddress = dev.MinAddress;

                // Plain casts are used here instead of Convert.ToInt32, so out-of-range values are
                // not checked.
                MainAddressMax = (int)(ignoreFirstAddress ? maxAddress - addressOffset : maxAddress);
                MainAddressMin = (int)(ignoreFirstAddress ? minAddress - addressOffset : minAddress);

                MainOffsetMax = (int)(MainAddressMax - addressData.Raw.MainAddress);
                MainOffsetMin = (int)(MainAddressMin - addressData.Raw.MainAddress);

                SubAddressMax = (int)AddressHelper.GetMaxSubAddress(addressData.AddressType,
                    addressData.Raw.UseWordRegisterAsBit, dev.AddressWidth, dev.SubAddrLen);
                // The sub minimum is always 0 here, so SubOffsetMin is just minus SubAddressMax.
                SubAddressMin = 0;
                SubOffsetMax = SubAddressMax;
                SubOffsetMin = SubAddressMin - SubAddressMax;

                // A bit (relay) address that uses a word register as bits counts as having a sub
                // address, even when the register itself has none.
                HasSubAddress = addressData.AddressType == FenviDor.Hmi.Address.AddressType.Bit ?
                    addressData.Raw.UseWordRegisterAsBit || dev.HasSubAddr :
                    dev.HasSubAddr;
                // A sub address, counted this way, makes the sub address the default shift target,
                // as in the other overload.
                if (HasSubAddress)
                    ShiftTarget = AddressShiftTarget.SubAddress;

                var plcId = deviceService.GetPLCIdByDeviceId(deviceId);

                if (tagLibraryService != null && plcId.HasValue && tagLibraryService.IsVariableTagDevice(plcId.Value))
                {
                    ShiftTarget = AddressShiftTarget.MainAddress;

                    // This reads the descriptor stored just above, so it is the same raw data as
                    // addressData.Raw.
                    var rawData = NewAddressDescriptor.Address.Raw;

                    // The fetch inputs and, below, the number of positions found are written to
                    // the log at error level.
                    LoggingService.Error(string.Concat("TagName===>", rawData.TagName));
                    LoggingService.Error(string.Concat("MainAddress===>", rawData.MainAddress.ToString()));
                    LoggingService.Error(string.Concat("DeviceId===>", rawData.DeviceId.ToString()));

                    // The positions are looked up by tag name, main address and device id taken
                    // from the raw address.
                    ArrayPositionList = ArrayPositionCollection.Fetch(rawData.TagName, rawData.MainAddress, rawData.DeviceId);
                    LoggingService.Error(string.Concat("ArrayPositionList===>", ArrayPositionList.Count.ToString()));

                    if (ArrayPositionList.Count > 0)
                    {
                        IsArrayEnabled = true;
                        SelectedPosition = 0;
                        Description = ConvertDescription(Description);
                    }

                    IsEditable = true;
                    HasSubAddress = false;
                }

                CalculateOffset();
            }
            base.Child_Create();
        }
        #endregion

        /// <summary>
        /// If the description has no '[' or no ']', "{R}" is appended. Otherwise the text from the
        /// last '[' through the last ']' is replaced by "[{R}]". Examples: "Temp" gives "Temp{R}",
        /// and "Temp[3]" gives "Temp[{R}]".
        /// </summary>
        private string ConvertDescription(string description)
        {
            string desc = description;

            if (!desc.Contains("["))
            {
                desc = desc + "{R}";
            }
            else if (!desc.Contains("]"))
            {
                desc = desc + "{R}";
            }
            else
            {
                var first = desc.LastIndexOf('[');
                // simple is the distance from the last '[' to the last ']'. Removing simple + 1
                // characters also drops the closing bracket. For "A[12]", first is 1 and simple is
                // 3, so four characters "[12]" are removed.
                var simple = desc.LastIndexOf("]") - first;
                desc = desc.Remove(first, simple + 1).Insert(first, "[{R}]");
            }

            return desc;
        }
    }
}
