/*
 * One action of an HMI window, kept as a CSLA child business object: it sets a bit address ON or
 * OFF, writes a constant to a word address, runs a macro, or switches to a page. Instances come
 * from the DataPortal factories (Child_Create overloads or Child_Fetch from a DTO) and are written
 * back with Save. Every create or fetch path leaves a bit and a word AddressInfo child in place,
 * and Init then listens to both so edits inside them re-run this object's rules. The rules check
 * only the settings that the current ExecuteType uses and rebuild Description as a side effect.
 * The macro and target-page checks also depend on ProjectContext and are re-run when the object is
 * referenced or unreferenced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Window;
using FenviDor.Macro;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Services.Fs;
using FenviDor.Hmi;
using HMIWindowNameCollection = FenviDor.Components.DataSource.HMIWindowsNameCollection;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// Each property is registered as a managed CSLA property, so GetProperty and SetProperty drive
    /// rule checks and change notification; the two address properties are registered as child
    /// relationships, so edits inside them also reach OnChildChanged.
    /// </summary>
    [Serializable]
    public class HMIWindowAction : XmlModelBase<HMIWindowAction>, IHMIWindowActionModel
    {
        public static readonly PropertyInfo<HMIWindowActionType> ActionTypeProperty =
            RegisterProperty<HMIWindowActionType>(c => c.ActionType);

        public static readonly PropertyInfo<HMIWindowExecuteType> ExecuteTypeProperty =
            RegisterProperty<HMIWindowExecuteType>(c => c.ExecuteType);

        public static readonly PropertyInfo<AddressInfo> BitAddressProperty =
            RegisterProperty<AddressInfo>(c => c.BitAddress, RelationshipTypes.Child);

        /// <summary>
        /// True means ON and false means OFF in Description; a plain create sets it to true.
        /// </summary>
        public static readonly PropertyInfo<bool> BitStageProperty =
            RegisterProperty<bool>(c => c.BitStage);

        /// <summary>
        /// The explicit interface members return the same AddressInfo children typed as
        /// IWritableAddress.
        /// </summary>
        IWritableAddress IHMIWindowActionModel.BitAddress
        {
            get
            {
                return BitAddress;
            }
        }

        IWritableAddress IHMIWindowActionModel.WordAddress
        {
            get
            {
                return WordAddress;
            }
        }

        public static readonly PropertyInfo<AddressInfo> WordAddressProperty =
            RegisterProperty<AddressInfo>(c => c.WordAddress, RelationshipTypes.Child);

        /// <summary>
        /// Shown in Description after the word address abbreviation and " = ", formatted by
        /// double.ToString in the current culture, so 5.0 prints as "5".
        /// </summary>
        public static readonly PropertyInfo<double> WordAddressConstantProperty =
            RegisterProperty<double>(c => c.WordAddressConstant);

        /// <summary>
        /// Guid.Empty means no macro is chosen; the macro rule flags that while the action is
        /// referenced and set to run a macro.
        /// </summary>
        public static readonly PropertyInfo<Guid> MacroIdProperty = RegisterProperty<Guid>(c => c.MacroId);

        /// <summary>
        /// Target window id; it is only checked or described when SwitchPageType is CustomPage.
        /// </summary>
        public static readonly PropertyInfo<Guid> SwitchPageProperty = RegisterProperty<Guid>(c => c.SwitchPage);

        public static readonly PropertyInfo<HMIWindowSwitchPageType> SwitchPageTypeProperty =
            RegisterProperty<HMIWindowSwitchPageType>(c => c.SwitchPageType);

        /// <summary>
        /// Normally rebuilt by RefreshDescription, but it is also loaded from and saved to the DTO
        /// as is.
        /// </summary>
        public static readonly PropertyInfo<string> DescriptionProperty = RegisterProperty<string>(c => c.Description);

        /// <summary>
        /// Copied to and from the DTO unchanged; nothing else here reads it.
        /// </summary>
        public static readonly PropertyInfo<int> IndexProperty = RegisterProperty<int>(c => c.Index);

        public HMIWindowActionType ActionType
        {
            get { return GetProperty(ActionTypeProperty); }
            set { SetProperty(ActionTypeProperty, value); }
        }

        public HMIWindowExecuteType ExecuteType
        {
            get { return GetProperty(ExecuteTypeProperty); }
            set { SetProperty(ExecuteTypeProperty, value); }
        }

        public AddressInfo BitAddress
        {
            get { return GetProperty(BitAddressProperty); }
            set { SetProperty(BitAddressProperty, value); }
        }

        public bool BitStage
        {
            get { return GetProperty(BitStageProperty); }
            set { SetProperty(BitStageProperty, value); }
        }

        public AddressInfo WordAddress
        {
            get { return GetProperty(WordAddressProperty); }
            set { SetProperty(WordAddressProperty, value); }
        }

        public double WordAddressConstant
        {
            get { return GetProperty(WordAddressConstantProperty); }
            set { SetProperty(WordAddressConstantProperty, value); }
        }

        public Guid MacroId
        {
            get { return GetProperty(MacroIdProperty); }
            set { SetProperty(MacroIdProperty, value); }
        }

        public Guid SwitchPage
        {
            get { return GetProperty(SwitchPageProperty); }
            set { SetProperty(SwitchPageProperty, value); }
        }

        public HMIWindowSwitchPageType SwitchPageType
        {
            get { return GetProperty(SwitchPageTypeProperty); }
            set { SetProperty(SwitchPageTypeProperty, value); }
        }

        public string Description
        {
            get { return GetProperty(DescriptionProperty); }
            set { SetProperty(DescriptionProperty, value); }
        }

        public int Index
        {
            get { return GetProperty(IndexProperty); }
            set { SetProperty(IndexProperty, value); }
        }

        #region Factory Methods
        /// <summary>
        /// Private, so instances are created only through the DataPortal factories below.
        /// </summary>
        private HMIWindowAction()
        {
        }

        public static HMIWindowAction CreateAsChild()
        {
            return DataPortal.CreateChild<HMIWindowAction>();
        }

        public static HMIWindowAction CreateSwitchPageAsChild(HMIWindowActionType actionType, HMIWindowExecuteType executeType, Guid windowGuid, HMIWindowSwitchPageType switchPageType)
        {
            // The four arguments route DataPortal to the matching Child_Create overload.
            return DataPortal.CreateChild<HMIWindowAction>(actionType, executeType, windowGuid, switchPageType);
        }

        /// <summary>
        /// The assignments sit inside BypassPropertyChecks so they fire no rules; the rules call
        /// RefreshDescription, which reads BitAddress and WordAddress before those children exist.
        /// </summary>
        protected void Child_Create(HMIWindowActionType actionType, HMIWindowExecuteType executeType, Guid windowGuid, HMIWindowSwitchPageType switchPageType)
        {
            using (BypassPropertyChecks)
            {
                ActionType = actionType;
                ExecuteType = executeType;
                // SwitchPage is filled only for a page-switch action with a non-empty id; in every
                // other case it stays Guid.Empty.
                if (ExecuteType == HMIWindowExecuteType.SwitchPage && windowGuid != Guid.Empty)
                {
                    SwitchPage = windowGuid;
                }

                BitAddress = AddressInfo.CreateAsChild();
                // The address type is set after creation and marks this child as a bit address.
                BitAddress.AddressType = Hmi.Address.AddressType.Bit;

                WordAddress = AddressInfo.CreateAsChild();
                WordAddress.AddressType = Hmi.Address.AddressType.Word;

                SwitchPageType = switchPageType;

                // Init has to run after both children are assigned, because it subscribes to their
                // events.
                Init();
            }
            // The base call runs outside the bypass block and checks the object's rules once all
            // fields are in place.
            base.Child_Create();
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // A new action defaults to setting a bit ON; BitStage goes in with LoadProperty,
                // which raises no change for it.
                SetProperty(ExecuteTypeProperty, HMIWindowExecuteType.BitSetting);

                LoadProperty(BitStageProperty, true);

                BitAddress = AddressInfo.CreateAsChild();
                BitAddress.AddressType = Hmi.Address.AddressType.Bit;

                WordAddress = AddressInfo.CreateAsChild();
                WordAddress.AddressType = Hmi.Address.AddressType.Word;

                Init();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Child_Fetch calls this at its end, so objects loaded from a DTO get the same child event
        /// hooks as new ones.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            Init();
        }

        private void Init()
        {
            // Each call adds one handler to each child; the handlers are bound to the children
            // present at that moment.
            BitAddress.PropertyChanged += BitAddress_PropertyChanged;
            WordAddress.PropertyChanged += WordAddress_PropertyChanged;
        }

        void WordAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An edit inside the word address re-runs the rules of WordAddressProperty and raises
            // its change, so validation and Description follow the child.
            CheckRulesAndNotifyChanged(WordAddressProperty);
        }

        void BitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Same as for the word address, for the bit address child.
            CheckRulesAndNotifyChanged(BitAddressProperty);
        }

        /// <summary>
        /// Rebuilds Description from the settings of the current ExecuteType; an execute type with
        /// no case here leaves Description unchanged.
        /// </summary>
        public void RefreshDescription()
        {
            switch (ExecuteType)
            {
                case HMIWindowExecuteType.BitSetting:
                    // For example, abbreviation "M0" with BitStage false gives "M0 OFF".
                    Description = BitAddress.Abbreviation + (BitStage ? " ON" : " OFF");
                    break;
                case HMIWindowExecuteType.WordSetting:
                    Description = WordAddress.Abbreviation + " = " + WordAddressConstant.ToString();
                    break;
                case HMIWindowExecuteType.ExcuteMacro:
                    // The macro is looked up by id through AppService; if no macro is found,
                    // Description becomes an empty string.
                    var macroInfo = AppService.Invoke<MacroInfo>("GetMacroById",MacroId);
                    Description = macroInfo != null ? macroInfo.Name : String.Empty;
                    break;
                case HMIWindowExecuteType.SwitchPage:
                    // The window name collection is fetched again on every refresh for a page
                    // switch.
                    var windowNameCollection = HMIWindowNameCollection.Fetch();
                    switch (SwitchPageType)
                    {
                        case HMIWindowSwitchPageType.CustomPage:
                            // If the id is not in the collection or its name is null, Description
                            // keeps its previous value.
                            if (windowNameCollection.ContainsKey(SwitchPage))
                            {
                                var item = windowNameCollection.GetItemByKey(SwitchPage);
                                if(item.Value != null)
                                    Description = item.Value;
                            }
                            break;
                        case HMIWindowSwitchPageType.PreviousPage:
                            // The previous and next page cases use parsed resource strings and
                            // ignore SwitchPage.
                            Description = "${res:HMIWindowSwitchToPreviousPage}".Parse();
                            break;
                        case HMIWindowSwitchPageType.NextPage:
                            Description = "${res:HMIWindowSwitchToNextPage}".Parse();
                            break;

                    }
                    break;
            }
        }

        /// <summary>
        /// Re-runs every rule of the object, including the reference checks for macro and page.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// The rules for BitStage and WordAddressConstant only refresh Description, since neither
        /// value can be invalid here.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BitAddressRule();
            WordAddressRule();
            ExcuteTypeRule();
            BusinessRules.AddRule(new Lambda(BitStageProperty, c => ((HMIWindowAction)c.Target).RefreshDescription()));
            BusinessRules.AddRule(new Lambda(WordAddressConstantProperty, c => ((HMIWindowAction)c.Target).RefreshDescription()));
            BusinessRules.AddRule(new Lambda(MacroIdProperty, c =>
                                                                   {
                                                                       var action = c.Target as HMIWindowAction;
                                                                       if (action == null)
                                                                           throw new ArgumentNullException("info");
                                                                       // An action that is not referenced gets no macro
                                                                       // errors and no Description refresh from this rule.
                                                                       if(!action.IsReferenced) return;
                                                                       if(action.ExecuteType == HMIWindowExecuteType.ExcuteMacro)    
                                                                       {
                                                                           if (action.MacroId.IsEmpty())
                                                                           {
                                                                               // An empty id counts as no macro selected.
                                                                               c.AddErrorResult(MacroIdProperty, "${res:HMIWindowAction.PleaseSelectMarco}".Parse());
                                                                           }
                                                                           else if (action.ProjectContext != null && !action.ProjectContext.Services.MacroService.Exists(action.MacroId))
                                                                           {
                                                                               // This check only runs when a ProjectContext exists
                                                                               // and its macro service does not know the id.
                                                                               c.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:引用的宏不存在。}"));
                                                                           }
                                                                           // Description is refreshed whether or not an error
                                                                           // was added, so it follows the current macro id.
                                                                           action.RefreshDescription();
                                                                       }
                                                                   }));
            // Priority 1 puts this rule after the default-priority rules on SwitchPage; its
            // MessageText is what GetMessage returns in CheckGuidExistsRule.
            BusinessRules.AddRule(new CheckGuidExistsRule(SwitchPageProperty) { Priority = 1, MessageText = "${res:HMIWindowAction.SwitchWindow.NotExsist}".Parse() });
        }

        /// <summary>
        /// Raising "IsValid" lets bound views re-read validity after any property that decides it
        /// changes.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property == SwitchPageProperty || property == MacroIdProperty || property == BitAddressProperty || property == WordAddressProperty || property == ExecuteTypeProperty)
            {
                this.OnPropertyChanged("IsValid");
            }
            else if (property == SwitchPageTypeProperty)
            {
                // A change of page type alters whether SwitchPage is checked at all, so its rule
                // is re-run; SwitchPageType has no rule of its own that refreshes Description, so
                // the refresh happens here.
                BusinessRules.CheckRules(SwitchPageProperty);
                RefreshDescription();
                this.OnPropertyChanged("IsValid");
            }
        }

        /// <summary>
        /// A property edit inside an address child is treated as a change of the address property
        /// itself; events without PropertyChangedArgs are passed on to the base unchanged.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            if (e.ChildObject != null && e.ChildObject == BitAddress && e.PropertyChangedArgs != null)
            {
                PropertyHasChanged(BitAddressProperty);
            }

            if (e.ChildObject != null && e.ChildObject == WordAddress && e.PropertyChangedArgs != null)
            {
                PropertyHasChanged(WordAddressProperty);
            }
            base.OnChildChanged(e);
        }

        /// <summary>
        /// When ExecuteType changes, only Description is rebuilt here; the four target properties
        /// are listed as affected by this rule, and their own rules test ExecuteType.
        /// </summary>
        private void ExcuteTypeRule()
        {
            var rule = new Lambda(ExecuteTypeProperty,
                t =>
                {
                    ((HMIWindowAction)t.Target).RefreshDescription();
                });
            rule.AffectedProperties.Add(BitAddressProperty);
            rule.AffectedProperties.Add(WordAddressProperty);
            rule.AffectedProperties.Add(SwitchPageProperty);
            rule.AffectedProperties.Add(MacroIdProperty);
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// The address is checked only for a bit-setting action, so a leftover address never blocks
        /// other action types.
        /// </summary>
        private void BitAddressRule()
        {
            BusinessRules.AddRule(new Lambda(BitAddressProperty,
                t =>
                {
                    var action = (HMIWindowAction)t.Target;
                    if (action.ExecuteType == HMIWindowExecuteType.BitSetting)
                    {
                        // An address that is invalid or empty both give the same error.
                        if (!action.BitAddress.IsValid || action.BitAddress.IsEmpty)
                        {
                            t.AddErrorResult(BitAddressProperty, "${res:HMIWindowAction.SwitchWindow.BitSettingError}".Parse());
                        }
                        action.RefreshDescription();
                    }
                }));
        }
        /// <summary>
        /// Mirrors BitAddressRule for word-setting actions.
        /// </summary>
        private void WordAddressRule()
        {
            BusinessRules.AddRule(new Lambda(WordAddressProperty,
                t =>
                {
                    var action = (HMIWindowAction)t.Target;
                    if (action.ExecuteType == HMIWindowExecuteType.WordSetting)
                    {
                        if (!action.WordAddress.IsValid || action.WordAddress.IsEmpty)
                        {
                            t.AddErrorResult(WordAddressProperty, "${res:HMIWindowAction.SwitchWindow.WordSettingError}".Parse());
                        }
                        action.RefreshDescription();
                    }
                }));
        }

        /// <summary>
        /// The macro rule does nothing until the object is referenced, and the page rule needs
        /// ProjectContext, so both are re-run here.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            BusinessRules.CheckRules(MacroIdProperty);
            BusinessRules.CheckRules(SwitchPageProperty);
        }

        /// <summary>
        /// The two checks are re-run after unreferencing so their results match the new state; the
        /// macro rule then returns at once.
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            BusinessRules.CheckRules(MacroIdProperty);
            BusinessRules.CheckRules(SwitchPageProperty);
        }

        /// <summary>
        /// Each target property is tied to the properties that decide whether it counts, matching
        /// IsPropertyEffective; SwitchPage depends on both the page type and the execute type.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(BitAddressProperty, ExecuteTypeProperty,
                  ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(WordAddressProperty, ExecuteTypeProperty,
                   ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(MacroIdProperty, ExecuteTypeProperty, ReferenceTypes.MacroLib));
            referenceRelations.Add(new ReferenceRelationInfo(SwitchPageProperty, new List<IPropertyInfo> { SwitchPageTypeProperty, ExecuteTypeProperty }, ReferenceTypes.HMIWindow));
        }

        /// <summary>
        /// For example, with ExecuteType WordSetting, WordAddress is the only one of the four
        /// target properties that counts; SwitchPage counts only for a CustomPage switch.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == BitAddressProperty)
            {
                return ExecuteType == HMIWindowExecuteType.BitSetting;
            }
            if (property == WordAddressProperty)
            {
                return ExecuteType == HMIWindowExecuteType.WordSetting;
            }
            if (property == MacroIdProperty)
            {
                return ExecuteType == HMIWindowExecuteType.ExcuteMacro;
            }
            if (property == SwitchPageProperty)
            {
                return ExecuteType == HMIWindowExecuteType.SwitchPage && SwitchPageType == HMIWindowSwitchPageType.CustomPage;
            }
            return base.IsPropertyEffective(property);
        }

        public static HMIWindowAction FetchAsChild(HMIWindowActionDto hMIWindowActionDto)
        {
            // DataPortal routes the DTO to Child_Fetch.
            return DataPortal.FetchChild<HMIWindowAction>(hMIWindowActionDto);
        }   

        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(HMIWindowActionDto hMIWindowActionDto)
        {
            if (hMIWindowActionDto == null)
                throw new ArgumentNullException("hMIWindowActionDto");
            // A DTO with Version below 1 is read as a CustomPage switch; Save always writes
            // Version 1.
            if (hMIWindowActionDto.Version < 1)
            {
                hMIWindowActionDto.SwitchPageType = HMIWindowSwitchPageTypeDto.CustomPage;
            }
            // The bypass keeps rules and Description refreshes from running while the children are
            // still being assigned.
            using (BypassPropertyChecks)
            {
                ActionType = hMIWindowActionDto.ActionType.FromDto();
                // ExecuteType and SwitchPageType are read before the addresses, but with the
                // bypass active no rule sees the partial state.
                ExecuteType = hMIWindowActionDto.ExecuteType.FromDto();
                SwitchPageType = hMIWindowActionDto.SwitchPageType.FromDto();

                // When the record has no address an empty child of the matching type is created,
                // as on create, so Init always has a child to observe.
                if (hMIWindowActionDto.BitAddress != null)
                    BitAddress = AddressInfo.FetchAsChild(hMIWindowActionDto.BitAddress);
                else
                {
                    BitAddress = AddressInfo.CreateAsChild();
                    BitAddress.AddressType = Hmi.Address.AddressType.Bit;
                }
                BitStage = hMIWindowActionDto.BitStage;
                if (hMIWindowActionDto.WordAddress != null)
                    WordAddress = AddressInfo.FetchAsChild(hMIWindowActionDto.WordAddress);
                else
                {
                    WordAddress = AddressInfo.CreateAsChild();
                    WordAddress.AddressType = Hmi.Address.AddressType.Word;
                }
                WordAddressConstant = hMIWindowActionDto.WordAddressConstant;
                MacroId = hMIWindowActionDto.MacroId;
                SwitchPage = hMIWindowActionDto.SwitchPage;
                // Description is restored as stored and is not rebuilt here.
                Description = hMIWindowActionDto.Description;
                Index = hMIWindowActionDto.Index;
            }

            // Runs after the bypass block so the event hooks attach to the final children.
            OnFetched();
        }

        /// <summary>
        /// Writes into a DTO the caller supplies; nested address DTOs are reused if present and
        /// created if missing.
        /// </summary>
        public void Save(HMIWindowActionDto hMIWindowActionDto)
        {
            if (hMIWindowActionDto == null)
                throw new ArgumentNullException("hMIWindowActionDto");
            hMIWindowActionDto.ActionType = ActionType.ToDto();
            hMIWindowActionDto.ExecuteType = ExecuteType.ToDto();
            hMIWindowActionDto.SwitchPageType = SwitchPageType.ToDto();

            if (BitAddress != null)
            {
                if (hMIWindowActionDto.BitAddress == null)
                    hMIWindowActionDto.BitAddress = new AddressInfoDto();
                BitAddress.Save(hMIWindowActionDto.BitAddress);
            }
            hMIWindowActionDto.BitStage = BitStage;
            if (WordAddress != null)
            {
                if (hMIWindowActionDto.WordAddress == null)
                    hMIWindowActionDto.WordAddress = new AddressInfoDto();
                WordAddress.Save(hMIWindowActionDto.WordAddress);
            }
            hMIWindowActionDto.WordAddressConstant = WordAddressConstant;
            hMIWindowActionDto.MacroId = MacroId;
            hMIWindowActionDto.SwitchPage = SwitchPage;
            hMIWindowActionDto.Description = Description;
            hMIWindowActionDto.Index = Index;
            // Version 1 makes a later fetch keep the saved SwitchPageType instead of forcing
            // CustomPage.
            hMIWindowActionDto.Version = 1;
        }
        #endregion

        /// <summary>
        /// Checks that SwitchPage names a window that the project's window manager knows.
        /// </summary>
        class CheckGuidExistsRule : CommonBusinessRule
        {
            public CheckGuidExistsRule([NotNull] IPropertyInfo primaryProperty)
                : base(primaryProperty)
            {
                if (primaryProperty == null) throw new ArgumentNullException("primaryProperty");
                // The input property list may be null after the base constructor, so it is created
                // before the primary property is added.
                if (InputProperties == null)
                {
                    InputProperties = new List<IPropertyInfo>();
                }

                InputProperties.Add(primaryProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (HMIWindowAction)context.Target;
                // The rule passes when there is no ProjectContext, when SwitchPage is empty, or
                // when the page type is not CustomPage.
                if (target.ProjectContext != null && target.SwitchPage != Guid.Empty && target.SwitchPageType == HMIWindowSwitchPageType.CustomPage)
                {
                    if (!target.ProjectContext.Services.WindowService.WindowManager.Exists(target.SwitchPage))
                    {
                        // GetMessage yields the MessageText set when the rule was registered.
                        context.AddErrorResult(GetMessage());
                    }
                }
            }
        }
    }
}
