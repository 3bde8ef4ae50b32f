/*
 * Wraps one RecipeItemSettingData record as an editable CSLA business object for a single recipe
 * data item. Load copies the record's fields into registered properties and builds the child
 * LocalizedLanguageInfoList and NumericLimitInfo objects through the resolver. Changing IsUse
 * publishes a FormulaItemUseChangeMessage for the owning recipe and reruns the TitleDescriptionId
 * rule. That rule requires a text library entry for items in use when the recipe does not use
 * labels. The owning recipe is found by walking Parent twice: item, then
 * RecipeItemSettingInfoList, then RecipeSettingInfo.
 */
namespace FenviDor.Hmi.Components.Parts.Recipe.DataConfig
{
    using System;
    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;

    using Torvoto.Annotations;
    using Torvoto.Infrastructure;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Components.Common.LocalizedLanguage;
    using FenviDor.Hmi.Components.Common.NumericLimit;
    using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Components.Parts.RecipePart;
    using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
    using FenviDor.Hmi.Services;
    using FenviDor.Hmi.TextLibrary;
    using FenviDor.Services;

    using ICSharpCode.Core;

    using FenviDor.Model;

    public class RecipeItemSettingInfo : DataModelBase<RecipeItemSettingInfo, RecipeItemSettingData>, IRecipeItemSetting
    {
        #region Static Fields

        /// <summary>
        /// Each field below registers a CSLA managed property. The accessors read and write through
        /// it, so SetProperty can run business rules and raise change notification.
        /// </summary>
        public static readonly PropertyInfo<Guid> IdProperty =
            RegisterProperty<Guid>(c => c.Id);

        public static readonly PropertyInfo<string> DataItemNameProperty =
            RegisterProperty<string>(c => c.DataItemName);

        public static readonly PropertyInfo<DataType> DataTypeProperty = RegisterProperty<DataType>(c => c.DataType);

        public static readonly PropertyInfo<bool> IsUseProperty = RegisterProperty<bool>(c => c.IsUse);

        public static readonly PropertyInfo<Guid> TitleDescriptionIdProperty =
            RegisterProperty<Guid>(c => c.TitleDescriptionId);

        /// <summary>
        /// Registered as a Child relationship, so CSLA counts this list's validity and dirty state
        /// toward this item's own state.
        /// </summary>
        public static readonly PropertyInfo<LocalizedLanguageInfoList> LocalizedLanguageListProperty =
            RegisterProperty<LocalizedLanguageInfoList>(c => c.LocalizedLanguageList, RelationshipTypes.Child);

        public static readonly PropertyInfo<string> FontColorProperty =
            RegisterProperty<string>(c => c.FontColor);

        public static readonly PropertyInfo<int> IntergerPlaceProperty =
            RegisterProperty<int>(c => c.IntergerPlace);

        public static readonly PropertyInfo<int> DecimalPlaceProperty =
            RegisterProperty<int>(c => c.DecimalPlace);

        public static readonly PropertyInfo<bool> IsLeadZeroProperty =
            RegisterProperty<bool>(c => c.IsLeadZero);

        public static readonly PropertyInfo<int> ColumnSpacingProperty =
            RegisterProperty<int>(c => c.ColumnSpacing);

        public static readonly PropertyInfo<NumericLimitInfo> NumericLimitProperty =
            RegisterProperty<NumericLimitInfo>(c => c.NumericLimit, RelationshipTypes.Child);

        public static readonly PropertyInfo<bool> IsEditProperty =
            RegisterProperty<bool>(c => c.IsEdit);

        #endregion

        #region Fields

        /// <summary>
        /// Creates the child objects in Load. It is checked at construction, so a null resolver
        /// fails at once rather than later in Load.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        #endregion

        #region Constructors and Destructors

        public RecipeItemSettingInfo([NotNull] IDependencyResolver resolver)
        {
            this._resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        #region Public Properties

        public ILanguageConfigurationService LanguageConfigurationService
        {
            get;
            private set;
        }

        public Guid Id
        {
            get => this.GetProperty(IdProperty);
            set => this.SetProperty(IdProperty, value);
        }

        public string DataItemName
        {
            get => this.GetProperty(DataItemNameProperty);
            set => this.SetProperty(DataItemNameProperty, value);
        }

        public DataType DataType
        {
            get => this.GetProperty(DataTypeProperty);
            set => this.SetProperty(DataTypeProperty, value);
        }

        public bool IsUse
        {
            get => this.GetProperty(IsUseProperty);
            set => this.SetProperty(IsUseProperty, value);
        }

        public ITextLibraryService TextLibraryService { get; private set; }

        public Guid TitleDescriptionId
        {
            get => this.GetProperty(TitleDescriptionIdProperty);
            set => this.SetProperty(TitleDescriptionIdProperty, value);
        }

        public LocalizedLanguageInfoList LocalizedLanguageList
        {
            get => this.GetProperty(LocalizedLanguageListProperty);

            set => this.SetProperty(LocalizedLanguageListProperty, value);
        }

        public string FontColor
        {
            get => this.GetProperty(FontColorProperty);
            set => this.SetProperty(FontColorProperty, value);
        }

        public int IntergerPlace
        {
            get => this.GetProperty(IntergerPlaceProperty);
            set => this.SetProperty(IntergerPlaceProperty, value);
        }

        public int DecimalPlace
        {
            get => this.GetProperty(DecimalPlaceProperty);
            set => this.SetProperty(DecimalPlaceProperty, value);
        }

        public bool IsLeadZero
        {
            get => this.GetProperty(IsLeadZeroProperty);
            set => this.SetProperty(IsLeadZeroProperty, value);
        }

        public int ColumnSpacing
        {
            get => this.GetProperty(ColumnSpacingProperty);
            set => this.SetProperty(ColumnSpacingProperty, value);
        }

        public NumericLimitInfo NumericLimit
        {
            get => this.GetProperty(NumericLimitProperty);
            set => this.SetProperty(NumericLimitProperty, value);
        }

        /// <summary>
        /// Explicit interface member that exposes the same NumericLimitInfo child through the
        /// INumericLimitData interface.
        /// </summary>
        INumericLimitData IRecipeItemSetting.NumericLimit => this.NumericLimit;
        public bool IsEdit
        {
            get => this.GetProperty(IsEditProperty);
            set { this.SetProperty(IsEditProperty, value); }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Binds the item to its data record and copies each field, and it must run before the item
        /// is used. It returns this, so the list can chain it directly after Resolve.
        /// </summary>
        public RecipeItemSettingInfo Load(
            [NotNull] RecipeItemSettingData data,
            ILanguageConfigurationService languageService,
            ITextLibraryService textService,
            IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService)
        {
            this.Data = data ?? throw new ArgumentNullException(nameof(data));

            // Values are assigned without authorization and business-rule checks, so the rules are
            // not evaluated field by field while the record is copied.
            using (this.BypassPropertyChecks)
            {
                this.Id = data.Id;
                this.LanguageConfigurationService = languageService;
                this.TextLibraryService = textService;
                this.DataItemName = data.DataItemName;
                this.DataType = data.DataType;
                this.IsUse = data.IsUse;
                this.IsEdit = data.IsEdit;
                this.TitleDescriptionId = data.TitleDescriptionId;
                this.FontColor = data.FontColor;
                this.IntergerPlace = data.IntergerPlace;
                this.DecimalPlace = data.DecimalPlace;
                this.IsLeadZero = data.IsLeadZero;
                this.ColumnSpacing = data.ColumnSpacing;
                // A fresh child list is resolved for each item and filled from the record's own
                // language entries.
                this.LocalizedLanguageList = this._resolver.Resolve<LocalizedLanguageInfoList>().Load(data.LocalizedLanguageList);
                // DataType is assigned above before this call because the numeric limit is loaded
                // for that type; moving this line earlier would pass the default DataType instead.
                this.NumericLimit = this._resolver.Resolve<NumericLimitInfo>().Load(data.NumericLimit,deviceService,addressLabelService, this.DataType, FenviDor.Models.HMI.DataTypeCase.NumericLimit);

            }

            return this;
        }

        /// <summary>
        /// Hides the base CheckRule and routes through PropertyHasChanged. Called with
        /// IsUseProperty, it therefore also publishes the use-change message and rechecks the
        /// title.
        /// </summary>
        public new void CheckRule(IPropertyInfo property)
        {
          this.PropertyHasChanged(property);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the base rule checks and notification first, then adds the IsUse side effects.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);

            if (property == IsUseProperty)
            {
                // The recipe is two parents up: the item's parent list, then that list's parent
                // RecipeSettingInfo.
                RecipeSettingInfo p = (this.Parent as RecipeItemSettingInfoList)?.Parent as RecipeSettingInfo;
                Fs.EventAggregator.Publish(new FormulaItemUseChangeMessage() { RecipeId = p.RecipeId });
                // TitleDescriptionIdRule sets CanRunAsAffectedProperty to false, so the Dependency
                // rule alone would not rerun it. This call reruns it as the primary property, so
                // toggling IsUse updates the title error.
                this.PropertyHasChanged(TitleDescriptionIdProperty);
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Makes TitleDescriptionId an affected property of IsUse, so its state is refreshed
            // when IsUse changes.
            this.BusinessRules.AddRule(new Dependency(IsUseProperty, TitleDescriptionIdProperty));
            this.BusinessRules.AddRule(new TitleDescriptionIdRule());
        }

        #endregion

        /// <summary>
        /// Validates the chosen text library entry for an item's title. It adds an error only when
        /// all three conditions below hold.
        /// </summary>
        private class TitleDescriptionIdRule : PropertyRule
        {
            #region Constructors and Destructors

            public TitleDescriptionIdRule()
                : base(TitleDescriptionIdProperty)
            {
                // The rule runs only when TitleDescriptionId itself is checked or during a full
                // rule check, not when it is merely affected by another property.
                this.CanRunAsAffectedProperty = false;
                this.CanRunInCheckRules = true;
            }

            protected override void Execute(RuleContext context)
            {
                var target = (RecipeItemSettingInfo)context.Target;

                var currentProject = HmiServices.ProjectService.CurrentProject;
                var parent = (target.Parent as RecipeItemSettingInfoList)?.Parent as RecipeSettingInfo;
                // When the recipe uses labels, no title entry is required and the rule adds
                // nothing.
                if (!parent.RecipeCommonSetting.UseLabel)
                {
                    if (target.IsUse)
                    {
                        // Example: with IsUse true and TitleDescriptionId equal to Guid.Empty, an
                        // error is added. With a non-empty id missing from the open project's text
                        // library, an error is also added. With no project open, only the empty
                        // check applies.
                        if (target.TitleDescriptionId ==Guid.Empty || 
                            (currentProject != null && !currentProject.Services.TextLibraryService.Items.Contains(target.TitleDescriptionId))
                            )
                        {
                            context.AddErrorResult(StringParser.Parse("${res:请选择一个文本库条目。}"));
                        }
                    }
                }
            }

            #endregion
        }
    }
}
