/*
 * Holds one configurable action with four optional parts: a macro reference, a bit address with an
 * on/off value, a word address with a numeric value, and a window to open. Each part is gated by
 * its own flag and by IsEnable. Instances come from the data portal, where Child_Create sets
 * defaults and Child_Fetch loads a DTO, and Save writes back into a DTO the caller supplies. Both
 * creation paths end by subscribing to the two address objects, so edits inside them re-validate
 * the owning property. PropertyHasChanged, the rules, IsPropertyEffective and the reference
 * relations all pair each part's flag with IsEnable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// HMI项目 -> 窗口集合 -> 窗口 -> 对象集合 -> 对象动作操作对象 -> 感应区 -> 感应区动作
    /// </summary>
    [Serializable]
    public class ExtendedPropertyAction : XmlModelBase<ExtendedPropertyAction>, ILocationDescriptor
    {
        #region Model Property Definitions

        /// <summary>
        /// Master switch: all four rules, all four IsPropertyEffective cases and all four reference
        /// relations require it to be true together with the part's own flag.
        /// </summary>
        private static readonly PropertyInfo<bool> IsEnableProperty = RegisterProperty<bool>(c => c.IsEnable);
        public bool IsEnable
        {
            get { return GetProperty(IsEnableProperty); }
            set { SetProperty(IsEnableProperty, value); }
        }

        /// <summary>
        /// Turns the macro part on; MacroID is validated and counted as effective only while this
        /// and IsEnable are both true.
        /// </summary>
        private static readonly PropertyInfo<bool> IsMacroProperty =
            RegisterProperty<bool>(c => c.IsMacro);

        public bool IsMacro
        {
            get { return GetProperty(IsMacroProperty); }
            set { SetProperty(IsMacroProperty, value); }
        }

        private static readonly PropertyInfo<Guid> MacroIDProperty =
            RegisterProperty<Guid>(c => c.MacroID);

        public Guid MacroID
        {
            get { return GetProperty(MacroIDProperty); }
            set { SetProperty(MacroIDProperty, value); }
        }

        private static readonly PropertyInfo<bool> IsBitAddrProperty =
            RegisterProperty<bool>(c => c.IsBitAddr);

        /// <summary>
        /// 是否执行按位操作
        /// </summary>
        public bool IsBitAddr
        {
            get { return GetProperty(IsBitAddrProperty); }
            set { SetProperty(IsBitAddrProperty, value); }
        }

        private static readonly PropertyInfo<SwitchType> BitValueProperty =
            RegisterProperty<SwitchType>(c => c.BitValue);

        /// <summary>
        /// 位控制值，开启 或者 关闭
        /// </summary>
        public SwitchType BitValue
        {
            get { return GetProperty(BitValueProperty); }
            set { SetProperty(BitValueProperty, value); }
        }

        /// <summary>
        /// Child address object whose own PropertyChanged is forwarded by EventsBind, so a change
        /// made inside it re-runs this property's rule.
        /// </summary>
        private static readonly PropertyInfo<AddressInfo> BitAddressProperty =
            RegisterProperty<AddressInfo>(c => c.BitAddress);

        /// <summary>
        /// 按位操作 PLC 地址
        /// </summary>
        public AddressInfo BitAddress
        {
            get { return GetProperty(BitAddressProperty); }
            set { SetProperty(BitAddressProperty, value); }
        }

        private static readonly PropertyInfo<bool> IsWordAddrProperty =
            RegisterProperty<bool>(c => c.IsWordAddr);

        /// <summary>
        /// 是否执行按字操作
        /// </summary>
        public bool IsWordAddr
        {
            get { return GetProperty(IsWordAddrProperty); }
            set { SetProperty(IsWordAddrProperty, value); }
        }

        private static readonly PropertyInfo<double> WordValueProperty = RegisterProperty<double>(c => c.WordValue);

        /// <summary>
        /// 按字控制值
        /// </summary>
        public double WordValue
        {
            get { return GetProperty(WordValueProperty); }
            set { SetProperty(WordValueProperty, value); }
        }

        private static readonly PropertyInfo<AddressInfo> WordAddressProperty =
            RegisterProperty<AddressInfo>(c => c.WordAddress);

        /// <summary>
        /// 按字操作 PLC 地址
        /// </summary>
        public AddressInfo WordAddress
        {
            get { return GetProperty(WordAddressProperty); }
            set { SetProperty(WordAddressProperty, value); }
        }

        private static readonly PropertyInfo<bool> IsPopupWindowProperty =
            RegisterProperty<bool>(c => c.IsPopupWindow);

        public bool IsPopupWindow
        {
            get { return GetProperty(IsPopupWindowProperty); }
            set { SetProperty(IsPopupWindowProperty, value); }
        }

        /// <summary>
        /// Checked against the project's window manager, and only while the object is referenced.
        /// </summary>
        private static readonly PropertyInfo<Guid> WindowIdProperty =
            RegisterProperty<Guid>(c => c.WindowId);

        /// <summary>
        /// 打开的窗口ID
        /// </summary>
        public Guid WindowId
        {
            get { return GetProperty(WindowIdProperty); }
            set { SetProperty(WindowIdProperty, value); }
        }

        #endregion

        #region Properties for WPF

        /// <summary>
        /// Private, so instances come only through the factory methods below, which run
        /// Child_Create or Child_Fetch through the data portal.
        /// </summary>
        private ExtendedPropertyAction()
        {
            
        }

        #endregion

        #region Factory Members

        /// <summary>
        /// Runs Child_Create through the data portal, giving an enabled action with Bit- and
        /// Word-typed addresses and every part flag left false.
        /// </summary>
        public static ExtendedPropertyAction CreateAsChild()
        {
            return DataPortal.CreateChild<ExtendedPropertyAction>();
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be set without PropertyHasChanged re-checking
            // dependent properties for each assignment.
            using (BypassPropertyChecks)
            {
                IsEnable = true;
                BitValue = SwitchType.ON;
                BitAddress = AddressInfo.CreateAsChild();
                BitAddress.AddressType = AddressType.Bit;
                WordAddress = AddressInfo.CreateAsChild();
                WordAddress.AddressType = AddressType.Word;
                // Subscribes only after both addresses exist, since EventsBind dereferences them.
                EventsBind();
            }

            // The base Child_Create runs the business rules once the defaults are in place, so
            // validation reflects the initial state.
            base.Child_Create();
        }

        /// <summary>
        /// Reached at the end of Child_Fetch, after both addresses have been assigned, so the
        /// subscriptions attach to the fetched address objects.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            EventsBind();
        }

        /// <summary>
        /// Forwards changes made inside the current address objects, such as an edited
        /// abbreviation, to the parent's address property so its rule runs again.
        /// </summary>
        private void EventsBind()
        {
            BitAddress.PropertyChanged += BitAddress_PropertyChanged;
            WordAddress.PropertyChanged += WordAddress_PropertyChanged;
        }

        private void BitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(BitAddressProperty);
        }

        private void WordAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(WordAddressProperty);
        }

        /// <summary>
        /// Re-checks a dependent property whenever its gating flag changes, because each rule reads
        /// that flag. For example, setting IsBitAddr to false re-runs the BitAddress rule, which
        /// then adds no error and so drops an earlier invalid-address error. IsEnable gates all
        /// four parts, so changing it re-checks all four.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property.Equals(IsEnableProperty))
            {
                CheckRulesAndNotifyChanged(BitAddressProperty);
                CheckRulesAndNotifyChanged(WordAddressProperty);
                CheckRulesAndNotifyChanged(MacroIDProperty);
                CheckRulesAndNotifyChanged(WindowIdProperty);
            }
            else if (property.Equals(IsBitAddrProperty))
            {
                CheckRulesAndNotifyChanged(BitAddressProperty);
            }
            else if (property.Equals(IsWordAddrProperty))
            {
                CheckRulesAndNotifyChanged(WordAddressProperty);
            }
            else if (property.Equals(IsMacroProperty))
            {
                CheckRulesAndNotifyChanged(MacroIDProperty);
            }
            else if (property.Equals(IsPopupWindowProperty))
            {
                CheckRulesAndNotifyChanged(WindowIdProperty);
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            
            // Returns with no error while the object is not referenced, so ProjectContext is read
            // only once it is; OnReferenced and OnUnReferenced re-run this rule for that reason. A
            // MacroID that IsEmpty reports as empty is flagged before the lookup, and returning
            // there keeps it to one message.
            BusinessRules.AddRule(new Lambda(MacroIDProperty, t =>
            {
                ExtendedPropertyAction info = t.Target as ExtendedPropertyAction;
                if (info == null) throw new ArgumentNullException("info");
                if (!info.IsReferenced) return;
                if (info.IsMacro && info.IsEnable == true)
                {
                    if (info.MacroID.IsEmpty())
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.ExtendedPropertyAction.MacroWarning}"));
                        return;
                    }
                    if (info.ProjectContext.Services.MacroService.Exists(info.MacroID) == false)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"));
                    }
                }
            }));

            // Unlike the macro and window rules, this one does not read IsReferenced. An address
            // that is not valid gives one error and stops; otherwise an empty Abbreviation gives
            // the address-null error.
            BusinessRules.AddRule(new Lambda(BitAddressProperty, t =>
            {
                ExtendedPropertyAction info = t.Target as ExtendedPropertyAction;
                if (info.BitAddress != null)
                {
                    if (info.IsBitAddr && info.IsEnable == true)
                    {
                        if (info.BitAddress.IsValid == false)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.ExtendedPropertyAction.AddressNotValid}"));
                            return;
                        }
                        if (string.IsNullOrEmpty(info.BitAddress.Abbreviation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.ExtendedPropertyAction.AddressNull}"));
                        }
                    }
                }
            }));

            // Same two checks as the bit-address rule, applied to WordAddress under IsWordAddr.
            BusinessRules.AddRule(new Lambda(WordAddressProperty, t =>
            {
                ExtendedPropertyAction info = t.Target as ExtendedPropertyAction;
                if (info.WordAddress != null)
                {
                    if (info.IsWordAddr && info.IsEnable == true)
                    {
                        if (info.WordAddress.IsValid == false)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.ExtendedPropertyAction.AddressNotValid}"));
                            return;
                        }

                        if (string.IsNullOrEmpty(info.WordAddress.Abbreviation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.ExtendedPropertyAction.AddressNull}"));
                        }
                    }
                }
            }));

            // Mirrors the macro rule: an empty WindowId is reported first, and otherwise the ID
            // must exist in the project's window manager.
            BusinessRules.AddRule(new Lambda(WindowIdProperty, t =>
            {
                ExtendedPropertyAction info = t.Target as ExtendedPropertyAction;
                if (info == null) throw new ArgumentNullException("info");
                if (!info.IsReferenced) return;
                if (info.IsPopupWindow && info.IsEnable == true)
                {
                    if (info.WindowId == Guid.Empty)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.ExtendedPropertyAction.WindowIDNull}"));
                        return;
                    }
                    if (info.ProjectContext.Services.WindowService.WindowManager.Exists(info.WindowId) == false)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:引用的窗口不存在}"));
                    }
                }
            }));
        }

        /// <summary>
        /// The macro and window rules return early while unreferenced, so their results change when
        /// the object becomes referenced or stops being referenced. The address rules do not read
        /// IsReferenced and are not re-run here.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            BusinessRules.CheckRules(MacroIDProperty);
            BusinessRules.CheckRules(WindowIdProperty);
        }

        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            BusinessRules.CheckRules(MacroIDProperty);
            BusinessRules.CheckRules(WindowIdProperty);
        }

        /// <summary>
        /// Pairs each referencing property with the same two flags that IsPropertyEffective
        /// combines, and tags it as a macro-library, address, address or window reference.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(
                                       MacroIDProperty
                                       , new[] { IsMacroProperty, IsEnableProperty }
                                       , ReferenceTypes.MacroLib));

            referenceRelations.Add(new ReferenceRelationInfo(
                                       BitAddressProperty
                                       , new[] { IsBitAddrProperty, IsEnableProperty }
                                       , ReferenceTypes.Address));

            referenceRelations.Add(new ReferenceRelationInfo(
                                       WordAddressProperty
                                       , new[] { IsWordAddrProperty, IsEnableProperty }
                                       , ReferenceTypes.Address));

            referenceRelations.Add(new ReferenceRelationInfo(
                                       WindowIdProperty
                                       , new[] { IsPopupWindowProperty, IsEnableProperty }
                                       , ReferenceTypes.HMIWindow)); 
        }

        /// <summary>
        /// A referencing property is effective only when its part flag and IsEnable are both true;
        /// for example, IsMacro true with IsEnable false makes MacroID not effective. Any other
        /// property falls through to the base.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == MacroIDProperty)
            {
                return IsMacro && IsEnable;
            }
            if (BitAddressProperty == property)
            {
                return IsBitAddr && IsEnable;
            }
            if (WordAddressProperty == property)
            {
                return IsWordAddr && IsEnable;
            }
            if (WindowIdProperty == property)
            {
                return IsPopupWindow && IsEnable;
            }

            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// Resource-resolved location text, the same for every instance.
        /// </summary>
        string ILocationDescriptor.Location
        {
            get
            {
                return StringParser.Parse("${res:动作明细}");
            }
        }

        #endregion

        #region Data Access

        #region Fetch


        /// <summary>
        /// Runs Child_Fetch through the data portal; a null DTO makes Child_Fetch throw
        /// ArgumentNullException.
        /// </summary>
        public static ExtendedPropertyAction FetchAsChild(ExtendedPropertyActionDto extendedPropertyActionDto)
        {
            return DataPortal.FetchChild<ExtendedPropertyAction>(extendedPropertyActionDto);
        }

        [System.Reflection.Obfuscation]
        private void Child_Fetch(ExtendedPropertyActionDto extendedPropertyActionDto)
        {
            if (extendedPropertyActionDto == null)
                throw new ArgumentNullException("extendedPropertyActionDto");

            // Loading under BypassPropertyChecks keeps PropertyHasChanged from re-checking
            // properties for each assignment while the object is only partly filled.
            using (BypassPropertyChecks)
            {
                IsEnable = extendedPropertyActionDto.IsEnable;
                IsMacro = extendedPropertyActionDto.IsMacro;
                MacroID = extendedPropertyActionDto.MacroID;
                IsBitAddr = extendedPropertyActionDto.IsBitAddr;
                // BitValue and the two address DTOs are converted; the other fields are copied as
                // they are.
                BitValue = extendedPropertyActionDto.BitValue.FromDto();
                // A null address in the DTO gets the same default address that Child_Create makes.
                if (extendedPropertyActionDto.BitAddress != null)
                {
                    BitAddress = AddressInfo.FetchAsChild(extendedPropertyActionDto.BitAddress);
                }
                else
                {
                    BitAddress = AddressInfo.CreateAsChild();
                    BitAddress.AddressType = AddressType.Bit;
                }
                IsWordAddr = extendedPropertyActionDto.IsWordAddr;
                WordValue = extendedPropertyActionDto.WordValue;
                if (extendedPropertyActionDto.WordAddress != null)
                {
                    WordAddress = AddressInfo.FetchAsChild(extendedPropertyActionDto.WordAddress);
                }
                else
                {
                    WordAddress = AddressInfo.CreateAsChild();
                    WordAddress.AddressType = AddressType.Word;
                }

                IsPopupWindow = extendedPropertyActionDto.IsPopupWindow;
                WindowId = extendedPropertyActionDto.WindowId;
            }

            // Runs last so that EventsBind sees the final, non-null address objects.
            OnFetched();
        }

        #endregion

        #region Update & Delete

        /// <summary>
        /// Fills a DTO supplied by the caller instead of making a new one. An existing address DTO
        /// is passed to the address's Save, and one is created only when missing. A null address on
        /// this object leaves the DTO's address as it was.
        /// </summary>
        public void Save(ExtendedPropertyActionDto extendedPropertyActionDto)
        {
            if (null == extendedPropertyActionDto)
                throw new ArgumentNullException("extendedPropertyActionDto");

            extendedPropertyActionDto.IsEnable = IsEnable;
            extendedPropertyActionDto.IsMacro = IsMacro;
            extendedPropertyActionDto.MacroID = MacroID;
            extendedPropertyActionDto.IsBitAddr = IsBitAddr;
            extendedPropertyActionDto.BitValue = BitValue.ToDto();
            if (null != BitAddress)
            {
                if (null == extendedPropertyActionDto.BitAddress)
                    extendedPropertyActionDto.BitAddress = new AddressInfoDto();
                BitAddress.Save(extendedPropertyActionDto.BitAddress);
            }
            extendedPropertyActionDto.IsWordAddr = IsWordAddr;
            extendedPropertyActionDto.WordValue = WordValue;
            if (null != WordAddress)
            {
                if (null == extendedPropertyActionDto.WordAddress)
                    extendedPropertyActionDto.WordAddress = new AddressInfoDto();
                WordAddress.Save(extendedPropertyActionDto.WordAddress);
            }

            extendedPropertyActionDto.IsPopupWindow = IsPopupWindow;
            extendedPropertyActionDto.WindowId = WindowId;
        }

        #endregion

        #endregion
    }
}
