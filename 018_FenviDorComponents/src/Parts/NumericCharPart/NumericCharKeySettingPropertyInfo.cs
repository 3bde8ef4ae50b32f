/*
 * Holds one numeric/character input part's key settings as a CSLA child object: how the key is
 * triggered, the word address that controls it, whether a key window pops up and where, and the
 * input-order and group options. Objects come from CreateAsChild, which sets defaults, or from
 * FetchAsChild, which copies a DTO; Save copies the state back into a DTO. Validation combines
 * Dependency rules with two Lambda rules, one for the control address and one for the popup window
 * id. Whenever the address object is created, fetched or deserialized, its PropertyChanged event
 * is hooked so that edits inside it re-run this object's address rule.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using ContinuousLinq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySetting;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// Marked serializable so the object graph can be copied or sent by the data portal; event
    /// subscriptions to the child address are rebuilt in OnDeserialized.
    /// </summary>
    [Serializable]
    public class NumericCharKeySettingPropertyInfo : XmlModelBase<NumericCharKeySettingPropertyInfo>, INumericCharKeySettingPropertyModel
    {
        #region Properties & Fields

        #region KeyMode

        /// <summary>
        ///     Property information for the KeyMode
        /// </summary>
        public static readonly PropertyInfo<KeyMode> KeyModeProperty =
            RegisterProperty<KeyMode>(c => c.KeyMode);

        /// <summary>
        ///     gets or sets the key mode.
        /// </summary>
        public KeyMode KeyMode
        {
            get { return GetProperty(KeyModeProperty); }
            set { SetProperty(KeyModeProperty, value); }
        }

        #endregion

        #region BitControlAddress

        /// <summary>
        ///     Property information for the BitControlAddress
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BitControlAddressProperty =
            RegisterProperty<AddressInfo>(c => c.BitControlAddress);

        /// <summary>
        ///     Gets the control word .
        /// </summary>
        public AddressInfo BitControlAddress
        {
            get { return GetProperty(BitControlAddressProperty); }
            private set { SetProperty(BitControlAddressProperty, value); }
        }

        /// <summary>
        /// The public setter is private, so callers of the interface get the address as an
        /// IWritableAddress they can write through, but cannot swap the AddressInfo instance
        /// itself.
        /// </summary>
        IWritableAddress INumericCharKeySettingPropertyModel.BitControlAddress
        {
            get { return BitControlAddress; }
        }

        #endregion

        #region SettingPopKey

        /// <summary>
        /// Property information for the SettingPopKey
        /// </summary>
        public static readonly PropertyInfo<SettingPopKey> SettingPopKeyProperty =
            RegisterProperty<SettingPopKey>(c => c.SettingPopKey);

        /// <summary>
        /// gets or sets the setting pop key.
        /// </summary>
        public SettingPopKey SettingPopKey
        {
            get { return GetProperty(SettingPopKeyProperty); }
            set { SetProperty(SettingPopKeyProperty, value); }
        }
        #endregion
        #region KeyWindowId

        /// <summary>
        ///     Property information for the KeyWindowId
        /// </summary>
        public static readonly PropertyInfo<Guid> KeyWindowIdProperty =
            RegisterProperty<Guid>(c => c.KeyWindowId);

        /// <summary>
        ///     gets or sets the key window id.
        /// </summary>
        public Guid KeyWindowId
        {
            get { return GetProperty(KeyWindowIdProperty); }
            set { SetProperty(KeyWindowIdProperty, value); }
        }
        #endregion

        #region SettingKeyPosition

        /// <summary>
        ///     Property information for the SettingKeyPosition
        /// </summary>
        public static readonly PropertyInfo<SettingKeyPosition> SettingKeyPositionProperty =
            RegisterProperty<SettingKeyPosition>(c => c.SettingKeyPosition);

        /// <summary>
        ///     gets or sets the setting key position.
        /// </summary>
        public SettingKeyPosition SettingKeyPosition
        {
            get { return GetProperty(SettingKeyPositionProperty); }
            set { SetProperty(SettingKeyPositionProperty, value); }
        }
        #endregion
        #region KeyPopPosition

        /// <summary>
        ///     Property information for the KeyPopPosition
        /// </summary>
        public static readonly PropertyInfo<KeyPopPosition> KeyPopPositionProperty =
            RegisterProperty<KeyPopPosition>(c => c.KeyPopPosition);

        /// <summary>
        ///     gets or sets the key pop position.
        /// </summary>
        public KeyPopPosition KeyPopPosition
        {
            get { return GetProperty(KeyPopPositionProperty); }
            set { SetProperty(KeyPopPositionProperty, value); }
        }
        #endregion

        #region AssignedXPosition

        /// <summary>
        ///     Property information for the AssignedXPosition
        /// </summary>
        public static readonly PropertyInfo<int> AssignedXPositionProperty =
            RegisterProperty<int>(c => c.AssignedXPosition);

        /// <summary>
        ///     gets or sets the assigned x position.
        /// </summary>
        public int AssignedXPosition
        {
            get { return GetProperty(AssignedXPositionProperty); }
            set { SetProperty(AssignedXPositionProperty, value); }
        }
        #endregion

        #region AssignedYPosition

        /// <summary>
        ///     Property information for the AssignedYPosition
        /// </summary>
        public static readonly PropertyInfo<int> AssignedYPositionProperty =
            RegisterProperty<int>(c => c.AssignedYPosition);

        /// <summary>
        ///     gets or sets the assigned y position.
        /// </summary>
        public int AssignedYPosition
        {
            get { return GetProperty(AssignedYPositionProperty); }
            set { SetProperty(AssignedYPositionProperty, value); }
        }
        #endregion

        #region IsUseInputOrder

        /// <summary>
        ///     Property information for the IsUseInputOrder
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseInputOrderProperty =
            RegisterProperty<bool>(c => c.IsUseInputOrder);

        /// <summary>
        ///     gets or sets the is use input order.
        /// </summary>
        public bool IsUseInputOrder
        {
            get { return GetProperty(IsUseInputOrderProperty); }
            set { SetProperty(IsUseInputOrderProperty, value); }
        }
        #endregion

        #region IsUseNotInputOrder

        /// <summary>
        ///     Property information for the IsUseNotInputOrder
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseNotInputOrderProperty =
            RegisterProperty<bool>(c => c.IsUseNotInputOrder);

        /// <summary>
        ///     gets or sets the is use not input order.
        /// </summary>
        public bool IsUseNotInputOrder
        {
            get { return GetProperty(IsUseNotInputOrderProperty); }
            set { SetProperty(IsUseNotInputOrderProperty, value); }
        }
        #endregion

        #region InputOrder

        /// <summary>
        ///     Property information for the InputOrder
        /// </summary>
        public static readonly PropertyInfo<int> InputOrderProperty =
            RegisterProperty<int>(c => c.InputOrder);

        /// <summary>
        ///     gets or sets the input order.
        /// </summary>
        public int InputOrder
        {
            get { return GetProperty(InputOrderProperty); }
            set { SetProperty(InputOrderProperty, value); }
        }
        #endregion
        #region IsUseGroup

        /// <summary>
        ///     Property information for the IsUseGroup
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseGroupProperty =
            RegisterProperty<bool>(c => c.IsUseGroup);

        /// <summary>
        ///     gets or sets the is use group.
        /// </summary>
        public bool IsUseGroup
        {
            get { return GetProperty(IsUseGroupProperty); }
            set { SetProperty(IsUseGroupProperty, value); }
        }
        #endregion
        #region Group
        /// <summary>
        ///     Property information for the Group
        /// </summary>
        public static readonly PropertyInfo<int> GroupProperty =
            RegisterProperty<int>(c => c.Group);
        /// <summary>
        ///     gets or sets the group.
        /// </summary>
        public int Group
        {
            get { return GetProperty(GroupProperty); }
            set { SetProperty(GroupProperty, value); }
        }
        #endregion
        #region IsEnabled
        /// <summary>
        ///     Property information for the IsEnabled
        /// </summary>
        public static readonly PropertyInfo<bool> IsEnabledProperty =
            RegisterProperty<bool>(c => c.IsEnabled);
        /// <summary>
        ///     gets or sets the is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get { return GetProperty(IsEnabledProperty); }
            set { SetProperty(IsEnabledProperty, value); }
        }

        /// <summary>
        /// A disabled setting counts as valid even when rules have recorded errors, so turning
        /// IsEnabled off never blocks saving the owning part; when enabled, the result is the
        /// ordinary CSLA result.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return base.IsValid || !IsEnabled;
            }
        }
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Private so instances are built only through CreateAsChild or FetchAsChild, which route
        /// through the CSLA data portal.
        /// </summary>
        private NumericCharKeySettingPropertyInfo()
        {
        }

        /// <summary>
        /// The data portal builds the object and then calls Child_Create, which fills in the
        /// defaults.
        /// </summary>
        public static NumericCharKeySettingPropertyInfo CreateAsChild()
        {
            return DataPortal.CreateChild<NumericCharKeySettingPropertyInfo>();
        }

        #endregion

        /// <summary>
        /// Defaults are assigned inside BypassPropertyChecks so that no rules run and no change
        /// notifications fire while the object is only partly set up.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                IsEnabled = true;
                // A fresh setting always has a word-typed address object, so the address rule sees
                // an empty address rather than null until KeyMode or the address is edited.
                BitControlAddress = AddressInfo.CreateAsChild();
                BitControlAddress.AddressType = AddressType.Word;
                InputOrder = 1;
                Group = 1;
                // Init runs after BitControlAddress is assigned, because it hooks the
                // PropertyChanged event of that instance.
                Init();
            }
            // Called after the bypass block ends, so base creation logic sees the finished
            // defaults.
            base.Child_Create();
        }

        /// <summary>
        /// Child_Fetch calls this after filling the properties; Init then hooks the fetched
        /// address, and does nothing if the DTO had no address.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            Init();
        }

        /// <summary>
        /// The KeyWindowId rule returns early while the object is not referenced and looks the
        /// window up through ProjectContext, so it must be rechecked whenever the reference state
        /// changes.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            BusinessRules.CheckRules(KeyWindowIdProperty);
        }

        /// <summary>
        /// Rechecked on unreferencing too, so any window error recorded while referenced is cleared
        /// now that the rule exits early.
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            BusinessRules.CheckRules(KeyWindowIdProperty);
        }

        /// <summary>
        /// Event handlers are not restored by deserialization, so the address subscription is added
        /// again here.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            Init();
        }

        /// <summary>
        /// Subscribes once per call; the three callers (Child_Create, OnFetched, OnDeserialized)
        /// each run on a different lifecycle path for one instance.
        /// </summary>
        private void Init()
        {
            if (BitControlAddress != null)
            {
                BitControlAddress.PropertyChanged += BitControlAddress_PropertyChanged;
            }
        }

        /// <summary>
        /// Any change inside the address object, such as its type or abbreviation, is treated as a
        /// change of BitControlAddress, so its rule runs again and bindings are told about it.
        /// </summary>
        private void BitControlAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(BitControlAddressProperty);
        }

        /// <summary>
        /// Public entry points that let owning objects ask for all rules, or the rules of one
        /// property, to be re-run.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        public void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }

        #region 业务规则

        /// <summary>
        ///     添加规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            // The three Dependency rules make a change to the first property also re-run the rules
            // of the properties listed after it, e.g. switching IsEnabled re-checks both the
            // address and the window id.
            base.AddBusinessRules();
            //KeyMode和bitControlAddress相互依赖
            BusinessRules.AddRule(new Dependency(KeyModeProperty, BitControlAddressProperty));
            //IsEnabled和BitControlAddress相互依赖
            BusinessRules.AddRule(new Dependency(IsEnabledProperty, BitControlAddressProperty, KeyWindowIdProperty));
            //KeyWindowId和SettingPopKey相互依赖
            BusinessRules.AddRule(new Dependency(SettingPopKeyProperty, KeyWindowIdProperty));

            // The address rule is registered in its own method; the window-id rule is built inline
            // below.
            AddBitControlAddressRule();

            // Validates the popup window reference, and only in the case where the window is
            // actually used.
            Lambda lamda = new Lambda(KeyWindowIdProperty, c =>
            {
                NumericCharKeySettingPropertyInfo settingPropertyInfo = c.Target as NumericCharKeySettingPropertyInfo;
                if (settingPropertyInfo == null)
                {
                    throw new ArgumentNullException("info");
                }
                // While unreferenced no window is looked up and no error is recorded; OnReferenced
                // triggers the check later.
                if (!settingPropertyInfo.IsReferenced)
                {
                    return;
                }
                if (settingPropertyInfo.SettingPopKey != SettingPopKey.Yes)
                {
                    return;
                }
                if (!settingPropertyInfo.IsEnabled)
                {
                    return;
                }
                // An empty id means no window was chosen; the method returns here, so the
                // window-existence lookup below is never attempted with an empty id.
                if (settingPropertyInfo.KeyWindowId == Guid.Empty)
                {
                    c.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.WindowsIdWarning}"));
                    return;
                }
                
                // Without a project context existence cannot be checked, so a non-empty id passes;
                // with one, an id that the window manager does not know gives an error.
                if(settingPropertyInfo.ProjectContext!=null)
                {
                    bool exists = settingPropertyInfo.ProjectContext.Services.WindowService.WindowManager.Exists(settingPropertyInfo.KeyWindowId);
                    if (!exists)
                    {
                        c.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:引用的窗口不存在}"));
                    }
                }
            });
            BusinessRules.AddRule(lamda);



        }

        /// <summary>
        /// Checks the control address, but only when KeyMode is TouchControl; in other modes the
        /// address is ignored and never reported.
        /// </summary>
        private void AddBitControlAddressRule()
        {
            Lambda lambda = new Lambda(BitControlAddressProperty, t =>
            {
                NumericCharKeySettingPropertyInfo numericCharKeySettingPropertyInfo =
                    t.Target as NumericCharKeySettingPropertyInfo;

                // KeyMode changes re-run this rule through the Dependency registered in
                // AddBusinessRules, so leaving TouchControl clears any address error.
                if (numericCharKeySettingPropertyInfo.KeyMode != KeyMode.TouchControl)
                {
                    return;
                }


                // A setting fetched without an address has nothing to validate and reports the
                // missing address.
                if (numericCharKeySettingPropertyInfo.BitControlAddress == null)
                {
                    t.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharKeySettingViewModel.AddressNull}"));
                    return;
                }

                // The address's own IsValid is checked first, so a malformed address is reported
                // with the error message rather than the missing-address one.
                if (!numericCharKeySettingPropertyInfo.BitControlAddress.IsValid)
                {
                    t.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharKeySettingViewModel.AddressError}"));
                    return;
                }

                // A structurally valid address with no abbreviation set is still reported, with
                // the same message as a null address.
                if (string.IsNullOrEmpty(numericCharKeySettingPropertyInfo.BitControlAddress.Abbreviation))
                {
                    t.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharKeySettingViewModel.AddressNull}"));
                }

            });
            BusinessRules.AddRule(lambda);
        }

        #endregion

        /// <summary>
        /// Registers the address and the popup window as references, each tied to the properties
        /// that decide whether it applies: KeyMode for the address, and IsEnabled plus
        /// SettingPopKey for the window.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(BitControlAddressProperty, KeyModeProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(KeyWindowIdProperty, new Csla.Core.IPropertyInfo[] { IsEnabledProperty, SettingPopKeyProperty },
                                                             ReferenceTypes.HMIWindow));
        }

        /// <summary>
        /// Says whether a property currently takes part in the setting; these conditions match the
        /// early exits of the two Lambda rules.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == BitControlAddressProperty)
            {
                return KeyMode == KeyMode.TouchControl;
            }

            // Example: SettingPopKey = Yes with IsEnabled = false returns false, so KeyWindowId is
            // treated as not in effect even when it holds a window id.
            if (property == KeyWindowIdProperty)
            {
                return SettingPopKey == SettingPopKey.Yes && IsEnabled;
            }

            return base.IsPropertyEffective(property);
        }

        #region 数据访问

        /// <summary>
        ///     获取按键设置信息
        /// </summary>
        public static NumericCharKeySettingPropertyInfo FetchAsChild(NumericCharKeySettingPropertyInfoDto numericCharKeySettingPropertyInfoDto)
        {
            // FetchChild calls the private Child_Fetch below with this DTO.
            return DataPortal.FetchChild<NumericCharKeySettingPropertyInfo>(numericCharKeySettingPropertyInfoDto);
        }

        //
        // 数据门户 - 服务器端 
        [Obfuscation(Exclude = true)]
        private void Child_Fetch(NumericCharKeySettingPropertyInfoDto numericCharKeySettingPropertyInfoDto)
        {
            // A null DTO is an error here, unlike a null address inside the DTO, which is allowed.
            if (numericCharKeySettingPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharKeySettingPropertyInfoDto");
            }

            // Properties are copied with rules and change notifications suppressed, so partly
            // loaded values never trigger Dependency rules or address checks.
            using (BypassPropertyChecks)
            {
                KeyMode = KeyModeExtension.FromDto(numericCharKeySettingPropertyInfoDto.KeyMode);

                // When the DTO has no address, BitControlAddress stays unset, and the TouchControl
                // address rule reports it.
                if (numericCharKeySettingPropertyInfoDto.BitControlAddress != null)
                {

                    BitControlAddress = AddressInfo.FetchAsChild(numericCharKeySettingPropertyInfoDto.BitControlAddress);
                }
                SettingPopKey = SettingPopKeyExtension.FromDto(numericCharKeySettingPropertyInfoDto.SettingPopKey);
                KeyWindowId = numericCharKeySettingPropertyInfoDto.KeyWindowId;
                SettingKeyPosition = SettingKeyPositionExtension.FromDto(numericCharKeySettingPropertyInfoDto.SettingKeyPosition);
                KeyPopPosition = KeyPopPositionExtension.FromDto(numericCharKeySettingPropertyInfoDto.KeyPopPosition);
                AssignedXPosition = numericCharKeySettingPropertyInfoDto.AssignedXPosition;
                AssignedYPosition = numericCharKeySettingPropertyInfoDto.AssignedYPosition;
                IsUseInputOrder = numericCharKeySettingPropertyInfoDto.IsUseInputOrder;
                IsUseNotInputOrder = numericCharKeySettingPropertyInfoDto.IsUseNotInputOrder;
                InputOrder = numericCharKeySettingPropertyInfoDto.InputOrder;
                IsUseGroup = numericCharKeySettingPropertyInfoDto.IsUseGroup;
                Group = numericCharKeySettingPropertyInfoDto.Group;
                IsEnabled = numericCharKeySettingPropertyInfoDto.IsEnabled;
            }
            // Called outside the bypass block so the fetched address is hooked through Init.
            OnFetched();
        }

        /// <summary>
        /// Writes the current state into a DTO supplied by the caller, property by property,
        /// mirroring Child_Fetch; enum-typed values go through their ToDto converters.
        /// </summary>
        public void Save(NumericCharKeySettingPropertyInfoDto numericCharKeySettingPropertyInfoDto)
        {
            if (numericCharKeySettingPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharKeySettingPropertyInfoDto");
            }


            numericCharKeySettingPropertyInfoDto.KeyMode = KeyModeExtension.ToDto(KeyMode);
            // With no address object the DTO's existing BitControlAddress is left as it was, not
            // cleared.
            if (BitControlAddress != null)
            {
                // An address DTO is created only when missing, so an existing one is updated in
                // place by AddressInfo.Save.
                if (numericCharKeySettingPropertyInfoDto.BitControlAddress == null)
                {
                    numericCharKeySettingPropertyInfoDto.BitControlAddress = new AddressInfoDto();
                }
                BitControlAddress.Save(numericCharKeySettingPropertyInfoDto.BitControlAddress);
            }
            numericCharKeySettingPropertyInfoDto.SettingPopKey = SettingPopKeyExtension.ToDto(SettingPopKey);
            numericCharKeySettingPropertyInfoDto.KeyWindowId = KeyWindowId;
            numericCharKeySettingPropertyInfoDto.SettingKeyPosition = SettingKeyPositionExtension.ToDto(SettingKeyPosition);
            numericCharKeySettingPropertyInfoDto.KeyPopPosition = KeyPopPositionExtension.ToDto(KeyPopPosition);

            numericCharKeySettingPropertyInfoDto.AssignedXPosition = AssignedXPosition;
            numericCharKeySettingPropertyInfoDto.AssignedYPosition = AssignedYPosition;
            numericCharKeySettingPropertyInfoDto.IsUseInputOrder = IsUseInputOrder;
            numericCharKeySettingPropertyInfoDto.IsUseNotInputOrder = IsUseNotInputOrder;
            numericCharKeySettingPropertyInfoDto.InputOrder = InputOrder;
            numericCharKeySettingPropertyInfoDto.IsUseGroup = IsUseGroup;
            numericCharKeySettingPropertyInfoDto.Group = Group;
            numericCharKeySettingPropertyInfoDto.IsEnabled = IsEnabled;
        }
        #endregion
    }
}
