/*
 * Holds the address-shift settings for one component address when it is copied several times: an
 * on/off flag, an integer offset, the limits that offset may take, whether the main or the sub
 * address is shifted, and, for variable-tag devices, a list of array positions. Each of the two
 * `Child_Create` paths takes the address from a different descriptor type and asks the current
 * project's device service for bounds. It turns those into absolute address limits and then into
 * offset limits relative to the current address. It then picks the shift target and clamps
 * `Offset` into range. `OffsetMin` and `OffsetMax` are computed from `ShiftTarget`, so a change of
 * target raises their change notifications, which in turn re-clamp `Offset` through `CheckOffset`.
 */
using System;
using System.Linq;
using Csla;
using FStudio.Hmi.Main;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Operations.AddressExtractors;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// AddressShiftDescriptor
    /// </summary>
    [Serializable]
    public class AddressShiftDescriptor : ModelBase<AddressShiftDescriptor>
    {
        #region Business Methods

        /// <summary>
        /// Managed CSLA property; both creation paths set it to true once the address data has
        /// passed their checks.
        /// </summary>
        public static readonly PropertyInfo<bool> IsEnabledProperty = RegisterProperty<bool>(c => c.IsEnabled);

        public bool IsEnabled
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return GetProperty(IsEnabledProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetProperty(IsEnabledProperty, value); }
        }

        /// <summary>
        /// Starts as the source descriptor's description; for variable-tag devices with array
        /// positions it is rewritten by `FormatShiftDescription` to carry a `{R}` placeholder.
        /// </summary>
        public static readonly PropertyInfo<string> DescriptionProperty = RegisterProperty<string>(c => c.Description);

        public string Description
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return GetProperty(DescriptionProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetProperty(DescriptionProperty, value); }
        }


        /// <summary>
        /// Signed shift amount. Both creation paths start it at 1, then `CheckOffset` pulls it into
        /// [`OffsetMin`, `OffsetMax`], so it can end up 0 or negative when the limits exclude 1.
        /// </summary>
        public static readonly PropertyInfo<int> OffsetProperty = RegisterProperty<int>(c => c.Offset);

        public int Offset
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return GetProperty(OffsetProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetProperty(OffsetProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so CSLA treats the referenced descriptor as part of
        /// this object's graph. Only the `ComponentAddressDescriptor` creation path assigns it.
        /// </summary>
        public static readonly PropertyInfo<ComponentAddressDescriptor> AddressDescriptorProperty =
            RegisterProperty<ComponentAddressDescriptor>(c => c.AddressDescriptor, RelationshipTypes.Child);

        public ComponentAddressDescriptor AddressDescriptor
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return GetProperty(AddressDescriptorProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set { SetProperty(AddressDescriptorProperty, value); }
        }

        /// <summary>
        /// Child-relationship counterpart of `AddressDescriptor`, assigned only by the
        /// `ComponentNewAddressDescriptor` creation path.
        /// </summary>
        public static readonly PropertyInfo<ComponentNewAddressDescriptor> NewAddressDescriptorProperty =
            RegisterProperty<ComponentNewAddressDescriptor>(c => c.NewAddressDescriptor, RelationshipTypes.Child);

        public ComponentNewAddressDescriptor NewAddressDescriptor
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return GetProperty(NewAddressDescriptorProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set { SetProperty(NewAddressDescriptorProperty, value); }
        }

        /// <summary>
        /// Not stored: it reads the sub or main limit by `ShiftTarget`, so no setter can raise its
        /// change event, and `PropertyHasChanged` raises it by name instead.
        /// </summary>
        public int OffsetMax
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return ShiftTarget == AddressShiftTarget.SubAddress ? SubOffsetMax : MainOffsetMax;
            }
        }


        /// <summary>
        /// Same selection as `OffsetMax`, returning the lower limit for the active target.
        /// </summary>
        public int OffsetMin
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return ShiftTarget == AddressShiftTarget.SubAddress ? SubOffsetMin : MainOffsetMin;
            }
        }

        /// <summary>
        /// The limit fields below are plain fields rather than managed properties, so writing them
        /// raises no notification and does not re-clamp `Offset`; they are filled during creation,
        /// before the final `CheckOffset`.
        /// </summary>
        private int mainOffsetMax;
        public int MainOffsetMax
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return this.mainOffsetMax; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { this.mainOffsetMax = value; }
        }

        private int mainOffsetMin;
        public int MainOffsetMin
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return this.mainOffsetMin; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { this.mainOffsetMin = value; }
        }

        private int subOffsetMax;
        public int SubOffsetMax
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return this.subOffsetMax; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { this.subOffsetMax = value; }
        }

        private int subOffsetMin;
        public int SubOffsetMin
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return this.subOffsetMin; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { this.subOffsetMin = value; }
        }

        /// <summary>
        /// Absolute upper main address. When the device reports a shift address, it is lowered by
        /// the register minimum minus the device base address.
        /// </summary>
        private int mainAddressMax;
        public int MainAddressMax
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return this.mainAddressMax; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { this.mainAddressMax = value; }
        }

        private int mainAddressMin;
        public int MainAddressMin
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return this.mainAddressMin; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { this.mainAddressMin = value; }
        }

        /// <summary>
        /// Absolute sub-address bounds. The new-descriptor path always fixes the minimum at 0.
        /// </summary>
        private int subAddressMax;
        public int SubAddressMax
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return this.subAddressMax; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { this.subAddressMax = value; }
        }

        private int subAddressMin;
        public int SubAddressMin
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return this.subAddressMin; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { this.subAddressMin = value; }
        }

        /// <summary>
        /// Cleared again for variable-tag devices, even when the address itself has a sub address,
        /// because those devices are shifted on the main address only.
        /// </summary>
        private bool hasSubAddress;

        public bool HasSubAddress
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return hasSubAddress; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { hasSubAddress = value; }
        }

        private AddressInfo address;

        public AddressInfo Address
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return address; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set { address = value; }
        }

        /// <summary>
        /// Selects which limit pair `OffsetMin` and `OffsetMax` expose. Creation sets it to
        /// `SubAddress` when a sub address exists, and to `MainAddress` for variable-tag devices.
        /// </summary>
        public static readonly PropertyInfo<AddressShiftTarget> ShiftTargetProperty =
            RegisterProperty<AddressShiftTarget>(c => c.ShiftTarget);

        public AddressShiftTarget ShiftTarget
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return GetProperty(ShiftTargetProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetProperty(ShiftTargetProperty, value); }
        }

        /// <summary>
        /// Set to true only when a variable-tag device returned at least one array position.
        /// </summary>
        public static readonly PropertyInfo<bool> IsArrayEnabledProperty = RegisterProperty<bool>(c => c.IsArrayEnabled);

        public bool IsArrayEnabled
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return GetProperty(IsArrayEnabledProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetProperty(IsArrayEnabledProperty, value); }
        }

        /// <summary>
        /// Set to true only on the variable-tag device branch of either creation path.
        /// </summary>
        public static readonly PropertyInfo<bool> IsEditableProperty = RegisterProperty<bool>(c => c.IsEditable);

        public bool IsEditable
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return GetProperty(IsEditableProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetProperty(IsEditableProperty, value); }
        }


        /// <summary>
        /// Set to 0 when array positions are found, as the default starting position.
        /// </summary>
        public static readonly PropertyInfo<int> SelectedPositionProperty =
            RegisterProperty<int>(c => c.SelectedPosition);

        public int SelectedPosition
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return GetProperty(SelectedPositionProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetProperty(SelectedPositionProperty, value); }
        }

        /// <summary>
        /// Fetched by tag name, main address and device id, only for variable-tag devices; for
        /// other devices it is not assigned.
        /// </summary>
        public static readonly PropertyInfo<ArrayPositionCollection> ArrayPositionListProperty =
            RegisterProperty<ArrayPositionCollection>(c => c.ArrayPositionList);

        public ArrayPositionCollection ArrayPositionList
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return GetProperty(ArrayPositionListProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetProperty(ArrayPositionListProperty, value); }
        }

        /// <summary>
        /// After the base notification runs, a change of `ShiftTarget` also announces `OffsetMin`
        /// and `OffsetMax`, since their values depend on it. Those announcements reach
        /// `OnPropertyChanged` below, which re-clamps `Offset`.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void PropertyHasChanged(Csla.Core.IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property.Name == ShiftTargetProperty.Name)
            {
                OnPropertyChanged("OffsetMin");
                OnPropertyChanged("OffsetMax");
            }
        }
        
        /// <summary>
        /// Hooks every change notification so that a new offset limit immediately re-clamps
        /// `Offset`. Setting `Offset` raises the name `"Offset"`, which does not match here, so the
        /// clamp cannot recurse.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if ("OffsetMax" == propertyName || "OffsetMin" == propertyName)
            {
                CheckOffset();
            }
        }

        /// <summary>
        /// Upper limit is checked first and returns at once, so if `OffsetMin` exceeds `OffsetMax`
        /// the result is `OffsetMax`. Examples: `Offset` 1 with limits [-5, 0] becomes 0; `Offset`
        /// 1 with limits [3, 10] becomes 3.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CheckOffset()
        {
            if (Offset > OffsetMax)
            {
                Offset = OffsetMax;
                return;
            }
            if (Offset < OffsetMin)
            {
                Offset = OffsetMin;
            }
        }

        /// <summary>
        /// 创建子对象
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AddressShiftDescriptor CreateAsChild(ComponentAddressDescriptor componentAddressDescriptor)
        {
            // CSLA picks the private `Child_Create` overload whose parameter type matches the
            // argument, here the `ComponentAddressDescriptor` one.
            return Csla.DataPortal.CreateChild<AddressShiftDescriptor>(componentAddressDescriptor);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AddressShiftDescriptor CreateAsChild()
        {
            // The cast to `object[]` makes the call carry no criteria, so the data portal invokes
            // a parameterless `Child_Create` rather than either overload declared here.
            return Csla.DataPortal.CreateChild<AddressShiftDescriptor>((object[])null);
        }

        /// <summary>
        /// Reads an `AddressInfo` address and derives its absolute main and sub bounds, the offset
        /// limits, the shift target and, for variable-tag devices, the array positions.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [UsedImplicitly]
        private void Child_Create(ComponentAddressDescriptor componentAddressDescriptor)
        {
            // Lets the initial values be written without running property authorization and rules
            // while the object is still being built.
            using (BypassPropertyChecks)
            {
                // Each early return leaves the whole method, so `base.Child_Create` below is not
                // reached and every property keeps its default value.
                if (componentAddressDescriptor == null)
                {
                    return;
                }

                var v = HmiServices.ProjectService.CurrentProject;
                if (v == null)
                {
                    return;
                }

                var b = v.Services.DeviceService;
                if (b == null)
                {
                    return;
                }
                IVariableTagLibraryService vc = v.Services.VariableTagLibraryService;

                // A direct cast, so a different address type makes it throw
                // `InvalidCastException`.
                var address = (AddressInfo) componentAddressDescriptor.Address;
                Description = (string)componentAddressDescriptor.Description;
                AddressDescriptor = componentAddressDescriptor;
                IsEnabled = true;
                // Set before any limits exist; the `CheckOffset` call at the end of this block
                // brings it into range.
                Offset = 1;

                var hasShiftAddress = b.HasShiftAddress(address.DeviceId);
                var baseAddress = b.GetBaseAddressByDeviceId(address.DeviceId);
                var register = address.RegInfo;
                // Distance between the register's lowest address and the device base address, in
                // unsigned arithmetic. Example: register minimum 100 and base 0 give 100, so a
                // main range of 100..199 becomes 0..99 when the device has a shift address.
                var max = register.MinAddress - (uint) baseAddress;
                MainAddressMax = hasShiftAddress
                    ? Convert.ToInt32(address.GetMaxMainAddress() - max)
                    : Convert.ToInt32(address.GetMaxMainAddress());
                MainAddressMin = hasShiftAddress
                    ? Convert.ToInt32(address.GetMinMainAddress() - max)
                    : Convert.ToInt32(address.GetMinMainAddress());
                // Offsets relative to the current main address. Example: main address 10 within
                // 0..99 gives offsets -10..89.
                MainOffsetMax = (int)(MainAddressMax - address.MainAddress);
                MainOffsetMin = (int)(MainAddressMin - address.MainAddress);
                SubAddressMax = Convert.ToInt32(address.GetMaxSubAddress());
                SubAddressMin = Convert.ToInt32(address.GetMinSubAddress());
                // Sub-offset limits ignore the current sub address, so the span covers any start
                // position. Example: sub range 0..15 gives offsets -15..15.
                SubOffsetMax = SubAddressMax;
                SubOffsetMin = SubAddressMin - SubAddressMax;
                HasSubAddress = address.HasSubAddress();
                if (HasSubAddress)
                {
                    ShiftTarget = AddressShiftTarget.SubAddress;
                }

                // For variable-tag devices the target is forced to the main address, overriding
                // the sub-address choice made just above.
                var plc = ((IReadonlyDeviceService)b).GetPLCIdByDeviceId(address.DeviceId);
                if (plc.HasValue && vc.IsVariableTagDevice(plc.Value))
                {
                    ShiftTarget = AddressShiftTarget.MainAddress;
                    ArrayPositionList =
                        ArrayPositionCollection.Fetch(address.TagName, address.MainAddress,
                            (Guid) address.DeviceId);
                    // Only a non-empty list turns on array shifting and adds the `{R}` placeholder
                    // to the description.
                    if (ArrayPositionList.Count > 0)
                    {
                        IsArrayEnabled = true;
                        //先默认从0开始
                        SelectedPosition = 0;
                        Description = FormatShiftDescription(Description);
                    }

                    IsEditable = true;
                    HasSubAddress = false;
                }

                // Final clamp under the limits and target chosen above. It is done explicitly here
                // so the result does not depend on notifications raised inside the bypass block.
                CheckOffset();
            }
            // Runs after the bypass scope is disposed, so the base creation logic sees normal
            // property checks again.
            base.Child_Create();
        }

        /// <summary>
        /// 创建地址操作
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AddressShiftDescriptor CreateAsChild(ComponentNewAddressDescriptor componentAddressDescriptor)
        {
            // Routed by argument type to the `ComponentNewAddressDescriptor` overload of
            // `Child_Create`.
            return Csla.DataPortal.CreateChild<AddressShiftDescriptor>(componentAddressDescriptor);
        }

        /// <summary>
        /// Same derivation as the other overload, but it works from the raw address data and a
        /// register looked up through `AddressHelper`. It exits without setting anything when the
        /// device id, device or register is missing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [UsedImplicitly]
        private void Child_Create(ComponentNewAddressDescriptor componentAddressDescriptor)
        {
            using (BypassPropertyChecks)
            {
                if (componentAddressDescriptor == null)
                {
                    return;
                }


                var v = HmiServices.ProjectService.CurrentProject;
                if (v == null)
                {
                    return;
                }

                var b = v.Services.DeviceService;
                if (b == null)
                {
                    return;
                }
                IVariableTagLibraryService vc = v.Services.VariableTagLibraryService;

                // The address must be `AddressData` or the cast throws. Its `Raw` part supplies
                // the device id, main address, tag name and word-as-bit flag used below.
                var address = (AddressData)componentAddressDescriptor.Address;
                var rawData = address.Raw;
                if (rawData == null || !rawData.DeviceId.HasValue)
                {
                    return;
                }

                var device = b.GetDeviceByDeviceId(rawData.DeviceId.Value);
                if (device == null)
                {
                    return;
                }
                // The register gives the address width, sub-address length and min/max used for
                // every bound below; without it no limits can be derived.
                IRegister baseAddressRegister = AddressHelper.TryGetRegister(rawData, b);
                if (baseAddressRegister == null)
                {
                    return;
                }

                Description = (string)componentAddressDescriptor.Description;
                NewAddressDescriptor = componentAddressDescriptor;
                IsEnabled = true;
                Offset = 1;

                //基本地址
                var hasShiftAddress = b.HasShiftAddress(rawData.DeviceId.Value);
                var baseAddress = b.GetBaseAddressByDeviceId(rawData.DeviceId.Value);
                // Same base-address shift as in the other path. Here the register's own
                // `MaxAddress` and `MinAddress` are used directly, instead of per-address helper
                // values.
                var shift = baseAddressRegister.MinAddress - (uint) baseAddress;
                MainAddressMax = (int)(hasShiftAddress
                    ? baseAddressRegister.MaxAddress - shift
                    : baseAddressRegister.MaxAddress);
                MainAddressMin = (int)(hasShiftAddress
                    ? baseAddressRegister.MinAddress - shift
                    : baseAddressRegister.MinAddress);
                MainOffsetMax = (int)(MainAddressMax - rawData.MainAddress);
                MainOffsetMin = (int)(MainAddressMin - rawData.MainAddress);
                // Upper sub-address bound depends on the address type, the word-as-bit flag, the
                // register's address width and its sub-address length.
                SubAddressMax = (int)AddressHelper.GetMaxSubAddress(address.AddressType,
                    rawData.UseWordRegisterAsBit,
                    baseAddressRegister.AddressWidth, baseAddressRegister.SubAddrLen);
                SubAddressMin = 0;
                SubOffsetMax = SubAddressMax;
                SubOffsetMin = SubAddressMin - SubAddressMax;

                // A bit-register address counts as having a sub address when a word register is
                // used as bits or the register itself has one. Other address types rely on the
                // register alone.
                HasSubAddress = address.AddressType == AddressType.BitRegAddress ? rawData.UseWordRegisterAsBit || baseAddressRegister.HasSubAddr : baseAddressRegister.HasSubAddr;
                if (HasSubAddress)
                {
                    ShiftTarget = AddressShiftTarget.SubAddress;
                }

                var plc = ((IReadonlyDeviceService)b).GetPLCIdByDeviceId(rawData.DeviceId.Value);
                if (plc.HasValue && vc.IsVariableTagDevice(plc.Value))
                {
                    ShiftTarget = AddressShiftTarget.MainAddress;
                    // Writes the lookup inputs, and after the fetch the number of positions found,
                    // to the application log.
                    LoggingService.Error("TagName===>" + rawData.TagName);
                    LoggingService.Error("MainAddress===>" + rawData.MainAddress.ToString());
                    LoggingService.Error("DeviceId===>" + rawData.DeviceId.ToString());
                    ArrayPositionList =
                        ArrayPositionCollection.Fetch(rawData.TagName, rawData.MainAddress,
                            rawData.DeviceId);
                    LoggingService.Error("ArrayPositionList===>" + ArrayPositionList.Count);
                    if (ArrayPositionList.Count > 0)
                    {
                        IsArrayEnabled = true;
                        //先默认从0开始
                        SelectedPosition = 0;
                        // Same placeholder step as the other path, applied only when array
                        // positions were found.
                        Description = FormatShiftDescription(Description);
                    }

                    IsEditable = true;
                    HasSubAddress = false;
                }

                // Clamps the initial offset of 1 into the limits chosen above.
                CheckOffset();
            }
            base.Child_Create();
        }

        /// <summary>
        /// 在说明中标记偏移占位符
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FormatShiftDescription(string description)
        {
            // When both brackets occur, the text from the last `[` through the last `]` becomes
            // `[{R}]`; otherwise `{R}` is appended. Examples: `Pump[3]` becomes `Pump[{R}]`,
            // `A[1][2]` becomes `A[1][{R}]`, and `Level` becomes `Level{R}`.
            if (description.Contains("[") && description.Contains("]"))
            {
                var start = description.LastIndexOf('[');
                var length = description.LastIndexOf("]") - start;
                return description.Remove(start, length + 1).Insert(start, "[{R}]");
            }

            return description + "{R}";
        }
        #endregion
    }
}
