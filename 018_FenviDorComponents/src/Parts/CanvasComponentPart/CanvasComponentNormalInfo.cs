/*
 * Holds the normal-tab settings of a canvas component as a CSLA child business object: border and
 * pen colors, a main address block AddressLength long, periodic or triggered refresh, delay and
 * auto-reset. Instances come from CreateAsChild, which fills defaults in Child_Create, or from
 * FetchAsChild, which copies a DTO in Child_Fetch; Save writes them back into a DTO.
 * PropertyHasChanged keeps the address type in step with the color mode and flips the two refresh
 * flags against each other. OnChildChanged reruns checks when the child addresses change, and
 * AddressLengthLegalRule rejects a block that runs past the address range.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart.NormalTabCheckers;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using Csla.Rules;
using FenviDor.Models.Rules;

namespace FenviDor.Components.Parts.CanvasComponentPart {

    /// <summary>
    /// Used to store information about non-device address.
    /// </summary>
    [Serializable]
    public class CanvasComponentNormalInfo : XmlModelBase<CanvasComponentNormalInfo>, ICanvasComponentNormalModel {

        #region Property Definitions

        /// <summary>
        /// Property Definition IsSingleColor
        /// Enables single-color border switching.
        /// </summary>
        public static readonly PropertyInfo<bool> IsSingleColorProperty = RegisterProperty<bool>(c => c.IsSingleColor);

        /// <summary>
        /// Enables single-color border switching.
        /// </summary>
        public bool IsSingleColor {
            get { return GetProperty<bool>(IsSingleColorProperty); }
            set { SetProperty<bool>(IsSingleColorProperty, value); }
        }

        /// <summary>
        /// Property Definition IsMixtureColor
        /// Enable multi-color border switching.
        /// </summary>
        public static readonly PropertyInfo<bool> IsMixtureColorProperty = RegisterProperty<bool>(c => c.IsMixtureColor);

        /// <summary>
        /// Enable multi-color border switching.
        /// </summary>
        public bool IsMixtureColor {
            get { return GetProperty<bool>(IsMixtureColorProperty); }
            set { SetProperty<bool>(IsMixtureColorProperty, value); }
        }

        /// <summary>
        /// Property Definition CanvasColor
        /// Background color.
        /// </summary>
        public static readonly PropertyInfo<string> CanvasColorProperty = RegisterProperty<string>(c => c.CanvasColor);

        /// <summary>
        /// Background color.
        /// </summary>
        public string CanvasColor {
            get { return GetProperty<string>(CanvasColorProperty); }
            set { SetProperty<string>(CanvasColorProperty, value); }
        }

        /// <summary>
        /// Property Definition PenColor
        /// Pen color.
        /// CanvasColor at the initial time.
        /// </summary>
        public static readonly PropertyInfo<string> PenColorProperty = RegisterProperty<string>(c => c.PenColor);

        /// <summary>
        /// Pen color.
        /// CanvasColor at the initial time.
        /// </summary>
        public string PenColor {
            get { return GetProperty<string>(PenColorProperty); }
            set { SetProperty<string>(PenColorProperty, value); }
        }

        /// <summary>
        /// Property Definition Address
        /// Address of corresponding devices.
        /// Bit address occupied by signal.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AddressProperty = RegisterProperty<AddressInfo>(c => c.Address, RelationshipTypes.Child);

        /// <summary>
        /// Address of corresponding devices.
        /// Bit address occupied by signal.
        /// </summary>
        [NotNull]
        public AddressInfo Address {
            get { return GetProperty<AddressInfo>(AddressProperty); }
            private set { SetProperty<AddressInfo>(AddressProperty, value); }
        }

        /// <summary>
        /// Property Definition IsTimingRefresh
        /// Enable periodic flush.
        /// </summary>
        public static readonly PropertyInfo<bool> IsTimingRefreshProperty = RegisterProperty<bool>(c => c.IsTimingRefresh);

        /// <summary>
        /// Enable periodic flush.
        /// </summary>
        public bool IsTimingRefresh {
            get { return GetProperty<bool>(IsTimingRefreshProperty); }
            set { SetProperty<bool>(IsTimingRefreshProperty, value); }
        }

        /// <summary>
        /// Property Definition RefreshCycle
        /// Refresh Cycle (100MS)
        /// </summary>
        public static readonly PropertyInfo<int> RefreshCycleProperty = RegisterProperty<int>(c => c.RefreshCycle);

        /// <summary>
        /// Refresh Cycle (100MS)
        /// </summary>
        public int RefreshCycle {
            get { return GetProperty<int>(RefreshCycleProperty); }
            set { SetProperty<int>(RefreshCycleProperty, value); }
        }

        /// <summary>
        /// Property Definition IsDelay
        /// Enable Delay.
        /// </summary>
        public static readonly PropertyInfo<bool> IsDelayProperty = RegisterProperty<bool>(c => c.IsDelay);

        /// <summary>
        /// Enable Delay.
        /// </summary>
        public bool IsDelay {
            get { return GetProperty<bool>(IsDelayProperty); }
            set { SetProperty<bool>(IsDelayProperty, value); }
        }

        /// <summary>
        /// Property Definition DelayCycle
        /// Delay Cycle (100MS)
        /// </summary>
        public static readonly PropertyInfo<int> DelayCycleProperty = RegisterProperty<int>(c => c.DelayCycle);

        /// <summary>
        /// Delay Cycle (100MS)
        /// </summary>
        public int DelayCycle {
            get { return GetProperty<int>(DelayCycleProperty); }
            set { SetProperty<int>(DelayCycleProperty, value); }
        }

        /// <summary>
        /// Property Definition IsTriggerRefresh
        /// Enable trigger flush.
        /// </summary>
        public static readonly PropertyInfo<bool> IsTriggerRefreshProperty = RegisterProperty<bool>(c => c.IsTriggerRefresh);

        /// <summary>
        /// Enable trigger flush.
        /// </summary>
        public bool IsTriggerRefresh {
            get { return GetProperty<bool>(IsTriggerRefreshProperty); }
            set { SetProperty<bool>(IsTriggerRefreshProperty, value); }
        }

        /// <summary>
        /// Property Definition TriggerAddress
        /// Trigger flushing address.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> TriggerAddressProperty = RegisterProperty<AddressInfo>(c => c.TriggerAddress);

        /// <summary>
        /// Trigger flushing address.
        /// </summary>
        [NotNull]
        public AddressInfo TriggerAddress {
            get { return GetProperty<AddressInfo>(TriggerAddressProperty); }
            private set { SetProperty<AddressInfo>(TriggerAddressProperty, value); }
        }

        /// <summary>
        /// Property Definition TriggerMode
        /// Trigger method.
        /// </summary>
        public static readonly PropertyInfo<TriggerMode> TriggerModeProperty = RegisterProperty<TriggerMode>(c => c.TriggerMode);

        /// <summary>
        /// Trigger method.
        /// </summary>
        public TriggerMode TriggerMode {
            get { return GetProperty<TriggerMode>(TriggerModeProperty); }
            set { SetProperty<TriggerMode>(TriggerModeProperty, value); }
        }

        /// <summary>
        /// Property Definition IsAutoReset
        /// Enable Delay Auto-Off.
        /// </summary>
        public static readonly PropertyInfo<bool> IsAutoResetProperty = RegisterProperty<bool>(c => c.IsAutoReset);

        /// <summary>
        /// Enable Delay Auto-Off.
        /// </summary>
        public bool IsAutoReset {
            get { return GetProperty<bool>(IsAutoResetProperty); }
            set { SetProperty<bool>(IsAutoResetProperty, value); }
        }

        /// <summary>
        /// Property Definition AddressLength
        /// Address size (how many bits occupied in total)
        /// </summary>
        public static readonly PropertyInfo<int> AddressLengthProperty = RegisterProperty<int>(c => c.AddressLength);

        /// <summary>
        /// Address size (how many bits occupied in total)
        /// </summary>
        public int AddressLength {
            get { return GetProperty<int>(AddressLengthProperty); }
            set { SetProperty<int>(AddressLengthProperty, value); }
        }

        /// <summary>
        /// Explicit interface implementation for ICanvasComponentNormalModel.Address
        /// </summary>
        IWritableAddress ICanvasComponentNormalModel.Address {
            // The interface sees the same AddressInfo child through its IWritableAddress type, so
            // edits made through the interface land in this object's Address.
            get {
                return Address;
            }
        }

        /// <summary>
        /// Explicit interface implementation for ICanvasComponentNormalModel.TriggerAddress
        /// </summary>
        IWritableAddress ICanvasComponentNormalModel.TriggerAddress {
            get {
                return TriggerAddress;
            }
        }

        #endregion

        #region Business Rules

        /// <summary>
        /// Initializes the reference relations.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations) {
            base.InitializeReferenceRelations(referenceRelations);
            // The trigger address relation is also given IsTriggerRefreshProperty, which the main
            // address relation is not.
            referenceRelations.Add(new ReferenceRelationInfo(TriggerAddressProperty, IsTriggerRefreshProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, ReferenceTypes.Address));
        }

        /// <summary>
        /// Whether the property is currently available
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property) {
            // TriggerAddress only counts as effective while IsTriggerRefresh is on; every other
            // property falls through to the base decision.
            if (property == TriggerAddressProperty) {
                return IsTriggerRefresh;
            }
            return base.IsPropertyEffective(property);
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a <see cref="CanvasComponentNormalInfo"/> object, based on given parameters.
        /// </summary>
        /// <returns>A reference to the created <see cref="CanvasComponentNormalInfo"/> object.</returns>
        [NotNull]
        public static CanvasComponentNormalInfo CreateAsChild(double width, double height) {
            // DataPortal.CreateChild passes width and height on to the matching Child_Create
            // below.
            return DataPortal.CreateChild<CanvasComponentNormalInfo>(width, height);
        }

        /// <summary>
        /// Prevents direct creation of a <see cref="CanvasComponentNormalInfo"/> object.
        /// </summary>
        private CanvasComponentNormalInfo() {
        }

        /// <summary>
        /// Initializes a new <see cref="CanvasComponentNormalInfo"/> object with default values.
        /// </summary>
        protected void Child_Create(double width, double height) {
            // Inside BypassPropertyChecks the per-property checks are skipped, so the defaults can
            // be set in any order without rules running against a half-built object.
            using (BypassPropertyChecks) {
                IsSingleColor = true;
                CanvasColor = "White";
                PenColor = "Black";

                // With the 100 ms unit stated on the property, 10 means a one-second periodic
                // refresh.
                RefreshCycle = 10;
                // The main address starts as a single-bit address with its data-type and
                // word-count fields hidden, matching the single-color default set above.
                Address = AddressInfo.CreateAsChild();
                Address.AddressType = AddressType.Bit;
                Address.DataTypeIsVisible = false;
                Address.WordCountIsVisible = false;
                Address.BitCount = 1;

                // AddressLength is the canvas area truncated to int: width 16 and height 8 give
                // 128, while 10.5 by 3 gives 31.
                AddressLength = (int)(width * height);
                // Without an open project the device id keeps whatever AddressInfo.CreateAsChild
                // gave it.
                if (HmiServices.ProjectService.CurrentProject != null) {
                    Address.DeviceId = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetLocalDeviceId();
                }

                IsTimingRefresh = true;

                // TriggerAddress only gets its bit type here; it matters once IsTriggerRefresh is
                // on, as IsPropertyEffective shows.
                TriggerAddress = AddressInfo.CreateAsChild();
                TriggerAddress.AddressType = AddressType.Bit;
                // Runs after Address is created because it writes into Address.LocalDeviceInfo.
                InitLocalDeviceInfo();

                DelayCycle = 1;
            }
            // The base Child_Create runs outside the bypass block, so the business rules check the
            // finished defaults.
            base.Child_Create();
        }

        /// <summary>
        /// Resolves the address device manager from the IoC container and stores its local device
        /// info on Address only; TriggerAddress is left as it is.
        /// </summary>
        private void InitLocalDeviceInfo() {
            using (BypassPropertyChecks) {
                var deviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                Address.LocalDeviceInfo = deviceInfo;
            }
        }

        /// <summary>
        /// Writes AddressLength through LoadProperty, which in CSLA skips rules, dirty marking and
        /// change notification, so the length check does not rerun here; CheckAddressLengthRule
        /// does that. Child_Fetch does not read AddressLength from the DTO and Save does not write
        /// it.
        /// </summary>
        internal void LoadAddressLength(int pix) {
            LoadProperty<int>(AddressLengthProperty, pix);
        }

        /// <summary>
        /// After the base handling, referencing the object into a project context refreshes the
        /// local device info on Address.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext) {
            base.OnReferenced(projectContext);
            InitLocalDeviceInfo();
        }

        /// <summary>
        /// Factory method. Loads a <see cref="CanvasComponentNormalInfo"/> object from the given CanvasComponentNormalInfoDto.
        /// </summary>
        /// <param name="canvasComponentNormalInfoDto">The CanvasComponentNormalInfoDto to use.</param>
        [NotNull]
        public static CanvasComponentNormalInfo FetchAsChild([NotNull]CanvasComponentNormalInfoDto canvasComponentNormalInfoDto) {
            if (canvasComponentNormalInfoDto == null) {
                throw new ArgumentNullException("canvasComponentNormalInfoDto");
            }

            // DataPortal.FetchChild hands the DTO on to Child_Fetch below.
            return DataPortal.FetchChild<CanvasComponentNormalInfo>(canvasComponentNormalInfoDto);
        }

        /// <summary>
        /// Loads a <see cref="CanvasComponentNormalInfo"/> object from the given CanvasComponentNormalInfoDto.
        /// </summary>
        /// <param name="canvasComponentNormalInfoDto">The CanvasComponentNormalInfoDto to use.</param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch([NotNull]CanvasComponentNormalInfoDto canvasComponentNormalInfoDto) {
            if (canvasComponentNormalInfoDto == null) {
                throw new ArgumentNullException("canvasComponentNormalInfoDto");
            }

            // Every field is copied inside BypassPropertyChecks; Address and TriggerAddress are
            // replaced by new children built from the nested DTOs, and TriggerMode is converted
            // from its DTO form.
            using (BypassPropertyChecks) {
                IsSingleColor = canvasComponentNormalInfoDto.IsSingleColor;
                IsMixtureColor = canvasComponentNormalInfoDto.IsMixtureColor;
                CanvasColor = canvasComponentNormalInfoDto.CanvasColor;
                PenColor = canvasComponentNormalInfoDto.PenColor;
                Address = AddressInfo.FetchAsChild(canvasComponentNormalInfoDto.Address);
                IsTimingRefresh = canvasComponentNormalInfoDto.IsTimingRefresh;
                RefreshCycle = canvasComponentNormalInfoDto.RefreshCycle;
                IsDelay = canvasComponentNormalInfoDto.IsDelay;
                DelayCycle = canvasComponentNormalInfoDto.DelayCycle;
                IsTriggerRefresh = canvasComponentNormalInfoDto.IsTriggerRefresh;
                TriggerAddress = AddressInfo.FetchAsChild(canvasComponentNormalInfoDto.TriggerAddress);
                TriggerMode = FenviDor.Hmi.TriggerModeExtension.FromDto(canvasComponentNormalInfoDto.TriggerMode);
                IsAutoReset = canvasComponentNormalInfoDto.IsAutoReset;
                // Must follow the Address assignment, since the freshly fetched Address is the
                // object it writes into.
                InitLocalDeviceInfo();
            }
        }
        /// <summary>
        /// Saves the <see cref="CanvasComponentNormalInfo"/> object to the given DTO.
        /// </summary>
        /// <param name="canvasComponentNormalInfoDto">The DTO to use when serializing the object.</param>
        public void Save([NotNull]CanvasComponentNormalInfoDto canvasComponentNormalInfoDto)
        {
            if (canvasComponentNormalInfoDto == null)
            {
                throw new ArgumentNullException("canvasComponentNormalInfoDto");
            }

            // Missing nested DTOs are created first, so a fresh DTO can be passed and both child
            // addresses still have somewhere to save into.
            if (canvasComponentNormalInfoDto.Address == null)
            {
                canvasComponentNormalInfoDto.Address = new AddressInfoDto();
            }
            Address.Save(canvasComponentNormalInfoDto.Address);

            if (canvasComponentNormalInfoDto.TriggerAddress == null)
            {
                canvasComponentNormalInfoDto.TriggerAddress = new AddressInfoDto();
            }
            TriggerAddress.Save(canvasComponentNormalInfoDto.TriggerAddress);

            canvasComponentNormalInfoDto.TriggerMode = FenviDor.Hmi.TriggerModeExtension.ToDto(TriggerMode);
            canvasComponentNormalInfoDto.IsSingleColor = IsSingleColor;
            canvasComponentNormalInfoDto.IsMixtureColor = IsMixtureColor;
            canvasComponentNormalInfoDto.CanvasColor = CanvasColor;
            canvasComponentNormalInfoDto.PenColor = PenColor;
            canvasComponentNormalInfoDto.IsTimingRefresh = IsTimingRefresh;
            canvasComponentNormalInfoDto.RefreshCycle = RefreshCycle;
            canvasComponentNormalInfoDto.IsDelay = IsDelay;
            canvasComponentNormalInfoDto.DelayCycle = DelayCycle;
            canvasComponentNormalInfoDto.IsTriggerRefresh = IsTriggerRefresh;
            canvasComponentNormalInfoDto.IsAutoReset = IsAutoReset;
        }

        protected override void PropertyHasChanged(IPropertyInfo property) {
            // Switching a color mode on sets the address type, Bit for single color and Word for
            // mixture; switching one off changes nothing, and the two color flags are not cleared
            // against each other here.
            if (property == IsSingleColorProperty && IsSingleColor) {
                Address.AddressType = AddressType.Bit;
            } else if (property == IsMixtureColorProperty && IsMixtureColor) {
                Address.AddressType = AddressType.Word;
            } else if (property == IsTriggerRefreshProperty) {
                // Each refresh flag sets the other to its opposite; the nested call then assigns a
                // value equal to the one already held, so the exchange ends after one round.
                // TriggerAddress is announced again because its rules and effectiveness depend on
                // IsTriggerRefresh.
                IsTimingRefresh = !IsTriggerRefresh;
                PropertyHasChanged(TriggerAddressProperty);
            } else if (property == IsTimingRefreshProperty) {
                IsTriggerRefresh = !IsTimingRefresh;
            }
            // The base call runs after these adjustments, so rules and notifications for the
            // changed property see the updated partner flag and address type.
            base.PropertyHasChanged(property);
        }

        protected override void OnChildChanged(ChildChangedEventArgs e) {
            // Only child events that carry PropertyChangedArgs are inspected; anything else goes
            // straight to the base.
            if ((e.ChildObject != null) && (e.PropertyChangedArgs != null)) {
                if (e.ChildObject == TriggerAddress) {
                    // A change to the trigger address's abbreviation, id or type, or an empty name
                    // meaning every property changed, reruns the TriggerAddress rules.
                    if (e.PropertyChangedArgs.PropertyName == "Abbreviation" || e.PropertyChangedArgs.PropertyName == "Id" || e.PropertyChangedArgs.PropertyName == "AddressType" || e.PropertyChangedArgs.PropertyName == string.Empty) {
                        PropertyHasChanged(TriggerAddressProperty);
                    }
                }

                if (e.ChildObject == Address) {
                    // A change to the main address's start reruns the length check, since the room
                    // left after the start depends on it.
                    if (e.PropertyChangedArgs.PropertyName == AddressInfo.MainAddressProperty.Name) {
                        CheckAddressLengthRule();
                    }
                }
            }
            base.OnChildChanged(e);
        }

        protected override void AddBusinessRules() {
            // AddressLength gets the nested range rule; Dependency reruns the TriggerAddress rules
            // when IsTriggerRefresh changes, and CheckAddressValidRule validates TriggerAddress
            // with IsTriggerRefresh as an input.
            BusinessRules.AddRule(new AddressLengthLegalRule(AddressLengthProperty));
            BusinessRules.AddRule(new Dependency(IsTriggerRefreshProperty, TriggerAddressProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(TriggerAddressProperty, new[] { IsTriggerRefreshProperty }));
            base.AddBusinessRules();
        }

        /// <summary>
        /// Re-validates AddressLength: PropertyHasChanged runs its rules, the range rule included,
        /// and raises the change notification.
        /// </summary>
        public void CheckAddressLengthRule() {
            PropertyHasChanged(AddressLengthProperty);
        }

        /// <summary>
        /// Checks that a block AddressLength long, starting at Address, stays within the address
        /// maximum, and reports the room left when it does not.
        /// </summary>
        private class AddressLengthLegalRule : BusinessRule {
            public AddressLengthLegalRule([NotNull]IPropertyInfo primaryProperty)
                : base(primaryProperty) {
                if (primaryProperty == null) {
                    throw new ArgumentNullException("primaryProperty");
                }
                // The primary property is also added to InputProperties, and the list is created
                // first if the base left it null.
                if (InputProperties == null) InputProperties = new List<IPropertyInfo>();
                InputProperties.Add(primaryProperty);
            }

            protected override void Execute([NotNull]RuleContext context) {
                if (context == null) {
                    throw new ArgumentNullException("context");
                }
                // A target of any other type is reported as an ArgumentNullException named target.
                var target = context.Target as CanvasComponentNormalInfo;
                if (target == null) {
                    throw new ArgumentNullException("target");
                }
                // With byte referencing, addresses are main/sub pairs and capacity counts every
                // sub-address. Example: MainAddrMax 9 and SubAddrMax 7 give 80 bits; AddressLength
                // 20 starting at main 7, sub 5 gives 80-20=60, then 60-56=4, then 4-5=-1, so the
                // error reports 80-(56+5)=19 bits left.
                if (target.Address.AddressType == AddressType.Bit && target.Address.UseByteReference) {
                    uint? subAddrCount = (target.Address.MainAddrMax + 1) * (target.Address.SubAddrMax + 1);
                    // Subtracting the int length from the uint count promotes to long, so a
                    // shortfall comes out negative instead of wrapping; if any operand is null the
                    // result is null, and null < 0 is false, so no error is added.
                    long? alling = subAddrCount - target.AddressLength;
                    long? remaining = alling - (target.Address.MainAddress * (target.Address.SubAddrMax + 1));
                    long? sum = remaining - target.Address.SubAddress;
                    if (sum < 0) {
                        context.AddErrorResult(string.Format(CanvasComponentNormalChecker.GetAddressLengthOutOfRangeMessage(), subAddrCount - (target.Address.MainAddress * (target.Address.SubAddrMax + 1) + target.Address.SubAddress)));
                        return;
                    }
                } else if (target.Address.AddressType == AddressType.Bit) {
                    // Without byte referencing only MainAddrMax bounds the block. Example:
                    // MainAddrMax 100 with AddressLength 20 starting at 85 gives 100-20-85=-5, an
                    // error reporting 100-85=15 left.
                    long? alling = target.Address.MainAddrMax;
                    long? remaining = alling - target.AddressLength;
                    long? sum = remaining - target.Address.MainAddress;
                    if (sum < 0) {
                        context.AddErrorResult(string.Format(CanvasComponentNormalChecker.GetAddressLengthOutOfRangeMessage(), target.Address.MainAddrMax - target.Address.MainAddress));
                        return;
                    }
                }
                else {
                    // Same check as the plain bit case above, applied to every non-bit address
                    // type.
                    long? alling = target.Address.MainAddrMax;
                    long? remaining = alling - target.AddressLength;
                    long? sum = remaining - target.Address.MainAddress;
                    if (sum < 0) {
                        context.AddErrorResult(string.Format(CanvasComponentNormalChecker.GetAddressLengthOutOfRangeMessage(), target.Address.MainAddrMax - target.Address.MainAddress));
                    }
                }
            }
        }
        #endregion
    }
}
