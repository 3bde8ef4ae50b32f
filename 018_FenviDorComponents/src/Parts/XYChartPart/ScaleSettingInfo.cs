/*
 * Holds the editable scale settings of an XY chart axis as a CSLA child business object: division
 * numbers and lengths, grid line look, label digits and font, channel data, and a value range
 * given by a current minimum and maximum. New instances come from CreateAsChild, which runs
 * Child_Create to fill defaults. Stored instances come from FetchAsChild, which copies a transfer
 * record in Child_Fetch, and Save copies the state back into such a record. Business rules flag a
 * range whose minimum is not below its maximum, or whose two ends name the same variable, but only
 * while UseSetting is on and ValueSettingMode is Current. Edits inside the range children re-run
 * those rules, and changes to UseMark or ValueSettingMode switch whether the range ends are
 * enabled.
 */
using System;
using System.Collections.Generic;
using Csla;
using Csla.Core;
using FenviDor.Model;
using Csla.Rules;
using Csla.Rules.CommonRules;
using ICSharpCode.Core;

using FenviDor.Hmi;
using FenviDor.Models.HMI;
using Reversible = FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Reference;

namespace FenviDor.Components.Parts.XYChartPart {
    /// <summary>
    /// CSLA serializes business objects when it clones them or moves them through the data portal,
    /// so this attribute must stay on the class.
    /// </summary>
    [Serializable]
    public class ScaleSettingInfo : XmlModelBase<ScaleSettingInfo>, IScaleSettingModel {
        #region Property

        /// <summary>
        /// Each property pairs a static PropertyInfo registered with CSLA with an accessor that
        /// goes through GetProperty and SetProperty, so an ordinary set runs authorization and
        /// business rules and marks the object dirty.
        /// </summary>
        public static readonly PropertyInfo<Boolean> UseSettingProperty =
            RegisterProperty<Boolean>(c => c.UseSetting);
        public Boolean UseSetting {
            get { return GetProperty(UseSettingProperty); }
            set { SetProperty(UseSettingProperty, value); }
        }

        /// <summary>
        /// Defaults to 5 in Child_Create; it is kept as Double, so nothing here limits it to whole
        /// numbers.
        /// </summary>
        public static readonly PropertyInfo<Double> MainScaleDivNumberProperty =
            RegisterProperty<Double>(c => c.MainScaleDivNumber);
        public Double MainScaleDivNumber {
            get { return GetProperty(MainScaleDivNumberProperty); }
            set { SetProperty(MainScaleDivNumberProperty, value); }
        }

        public static readonly PropertyInfo<Double> MainScaleLengthProperty =
            RegisterProperty<Double>(c => c.MainScaleLength);
        public Double MainScaleLength {
            get { return GetProperty(MainScaleLengthProperty); }
            set { SetProperty(MainScaleLengthProperty, value); }
        }

        public static readonly PropertyInfo<Double> SecScaleDivNumberProperty =
            RegisterProperty<Double>(c => c.SecScaleDivNumber);
        public Double SecScaleDivNumber {
            get { return GetProperty(SecScaleDivNumberProperty); }
            set { SetProperty(SecScaleDivNumberProperty, value); }
        }

        public static readonly PropertyInfo<Double> SecScaleLengthProperty =
            RegisterProperty<Double>(c => c.SecScaleLength);
        public Double SecScaleLength {
            get { return GetProperty(SecScaleLengthProperty); }
            set { SetProperty(SecScaleLengthProperty, value); }
        }

        /// <summary>
        /// Colors are stored as plain text with no format check here; the default ScaleColor is a
        /// color name, while the default LineColor is an eight-digit hex string, so both forms
        /// reach whatever reads these values.
        /// </summary>
        public static readonly PropertyInfo<String> ScaleColorProperty =
            RegisterProperty<String>(c => c.ScaleColor);
        public String ScaleColor {
            get { return GetProperty(ScaleColorProperty); }
            set { SetProperty(ScaleColorProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> UseSecScaleProperty =
            RegisterProperty<Boolean>(c => c.UseSecScale);
        public Boolean UseSecScale {
            get { return GetProperty(UseSecScaleProperty); }
            set { SetProperty(UseSecScaleProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> UseGridProperty =
            RegisterProperty<Boolean>(c => c.UseGrid);
        public Boolean UseGrid {
            get { return GetProperty(UseGridProperty); }
            set { SetProperty(UseGridProperty, value); }
        }

        public static readonly PropertyInfo<String> LineColorProperty =
            RegisterProperty<String>(c => c.LineColor);
        public String LineColor {
            get { return GetProperty(LineColorProperty); }
            set { SetProperty(LineColorProperty, value); }
        }

        public static readonly PropertyInfo<Double> LineWidthProperty =
            RegisterProperty<Double>(c => c.LineWidth);
        public Double LineWidth {
            get { return GetProperty(LineWidthProperty); }
            set { SetProperty(LineWidthProperty, value); }
        }

        /// <summary>
        /// The declared DashStyleType and the Reversible::DashStyleType in RegisterProperty are one
        /// and the same type, because the Reversible alias points at the namespace that is also
        /// imported directly.
        /// </summary>
        public static readonly PropertyInfo<DashStyleType> LineDashStyleProperty =
            RegisterProperty<Reversible::DashStyleType>(c => c.LineDashStyle);
        public Reversible::DashStyleType LineDashStyle {
            get { return GetProperty(LineDashStyleProperty); }
            set { SetProperty(LineDashStyleProperty, value); }
        }
   
        public static readonly PropertyInfo<Boolean> UseMarkProperty =
            RegisterProperty<Boolean>(c => c.UseMark);
        public Boolean UseMark {
            get { return GetProperty(UseMarkProperty); }
            set { SetProperty(UseMarkProperty, value); }
        }

        /// <summary>
        /// Defaults to 3 in Child_Create. DecimalDigits is not set there, so a new scale keeps its
        /// registered default.
        /// </summary>
        public static readonly PropertyInfo<Double> IntergerDigitsProperty =
            RegisterProperty<Double>(c => c.IntergerDigits);
        public Double IntergerDigits {
            get { return GetProperty(IntergerDigitsProperty); }
            set { SetProperty(IntergerDigitsProperty, value); }
        }

        public static readonly PropertyInfo<Double> DecimalDigitsProperty =
            RegisterProperty<Double>(c => c.DecimalDigits);
        public Double DecimalDigits {
            get { return GetProperty(DecimalDigitsProperty); }
            set { SetProperty(DecimalDigitsProperty, value); }
        }

        /// <summary>
        /// Registered as a child, so CSLA folds the font's dirty and valid state into this object's
        /// state. The private setter means only Child_Create and Child_Fetch replace it.
        /// Child_Fetch leaves it null when the record has no font.
        /// </summary>
        public static readonly PropertyInfo<FontInfo> FontProperty =
            RegisterProperty<FontInfo>(c => c.Font, RelationshipTypes.Child);
        public FontInfo Font {
            get { return GetProperty(FontProperty); }
            private set { SetProperty(FontProperty, value); }
        }
        #endregion

        /// <summary>
        /// Only the Current mode makes the range rules apply and enables the two range ends; any
        /// other mode turns both off.
        /// </summary>
        public static readonly PropertyInfo<ValueSettingMode> ValueSettingModeProperty =
            RegisterProperty<ValueSettingMode>(c => c.ValueSettingMode);
        public ValueSettingMode ValueSettingMode {
            get { return GetProperty(ValueSettingModeProperty); }
            set { SetProperty(ValueSettingModeProperty, value); }
        }

        /// <summary>
        /// Defaults to 1. This value and the Channel properties below are only copied in
        /// Child_Fetch and Save; no rule in this class reads them.
        /// </summary>
        public static readonly PropertyInfo<int> ReferenceChannelIndexProperty =
            RegisterProperty<int>(c => c.ReferenceChannelIndex);
        public int ReferenceChannelIndex {
            get { return GetProperty(ReferenceChannelIndexProperty); }
            set { SetProperty(ReferenceChannelIndexProperty, value); }
        }

        public static readonly PropertyInfo<Double> ChannelMaxValueProperty =
            RegisterProperty<Double>(c => c.ChannelMaxValue);
        public Double ChannelMaxValue {
            get { return GetProperty(ChannelMaxValueProperty); }
            set { SetProperty(ChannelMaxValueProperty, value); }
        }

        public static readonly PropertyInfo<NumberType> ChannelMaxValueTypeProperty =
            RegisterProperty<NumberType>(c => c.ChannelMaxValueType);
        public NumberType ChannelMaxValueType {
            get { return GetProperty(ChannelMaxValueTypeProperty); }
            set { SetProperty(ChannelMaxValueTypeProperty, value); }
        }

        public static readonly PropertyInfo<DataType> ChannelDataTypeProperty =
            RegisterProperty<DataType>(c => c.ChannelDataType);
        public DataType ChannelDataType {
            get { return GetProperty(ChannelDataTypeProperty); }
            set { SetProperty(ChannelDataTypeProperty, value); }
        }

        public static readonly PropertyInfo<Double> ChannelMinValueProperty =
            RegisterProperty<Double>(c => c.ChannelMinValue);
        public Double ChannelMinValue {
            get { return GetProperty(ChannelMinValueProperty); }
            set { SetProperty(ChannelMinValueProperty, value); }
        }

        public static readonly PropertyInfo<NumberType> ChannelMinValueTypeProperty =
            RegisterProperty<NumberType>(c => c.ChannelMinValueType);
        public NumberType ChannelMinValueType {
            get { return GetProperty(ChannelMinValueTypeProperty); }
            set { SetProperty(ChannelMinValueTypeProperty, value); }
        }

        /// <summary>
        /// A child NumberInfo whose Type decides whether Constant or Variable is compared. The
        /// rules look at it only when both ends share Type Constant or both share Type Variable. A
        /// new scale gets the constant 0.
        /// </summary>
        public static readonly PropertyInfo<NumberInfo> CurrentMinimumProperty =
            RegisterProperty<NumberInfo>(c => c.CurrentMinimum, RelationshipTypes.Child);
        /// <summary>
        /// 当前最小值
        /// </summary>
        public NumberInfo CurrentMinimum {
            get { return GetProperty(CurrentMinimumProperty); }
            private set { SetProperty(CurrentMinimumProperty, value); }
        }

        public static readonly PropertyInfo<NumberInfo> CurrentMaximumProperty =
            RegisterProperty<NumberInfo>(c => c.CurrentMaximum, RelationshipTypes.Child);
        /// <summary>
        /// 当前最大值
        /// </summary>
        public NumberInfo CurrentMaximum {
            get { return GetProperty(CurrentMaximumProperty); }
            private set { SetProperty(CurrentMaximumProperty, value); }
        }

        /// <summary>
        /// These explicit interface members expose the concrete children as INumberModel without a
        /// setter, so code that holds only IScaleSettingModel can read the range ends but cannot
        /// swap them.
        /// </summary>
        Hmi.Number.INumberModel IScaleSettingModel.CurrentMinimum {
            get { return CurrentMinimum; }
        }

        Hmi.Number.INumberModel IScaleSettingModel.CurrentMaximum {
            get { return CurrentMaximum; }
        }

        #region Factory Methods
        /// <summary>
        /// The private constructor forces every instance through the DataPortal factories, so
        /// Child_Create or Child_Fetch always runs first.
        /// </summary>
        private ScaleSettingInfo() { }

        /// <summary>
        /// DataPortal.CreateChild builds the object as a new child and invokes Child_Create, so the
        /// caller receives the defaults below.
        /// </summary>
        public static ScaleSettingInfo CreateAsChild() {
            return DataPortal.CreateChild<ScaleSettingInfo>();
        }
        #endregion


        #region Data Access

        /// <summary>
        /// BypassPropertyChecks lets these assignments skip rules and authorization. That matters
        /// because the range rules read both ends, and they do not exist yet while the defaults are
        /// being filled in. base.Child_Create then checks all rules once. With UseSetting off and 0
        /// below 100, that check reports no error.
        /// </summary>
        protected override void Child_Create() {
            using (BypassPropertyChecks) {
                MainScaleDivNumber = 5;
                MainScaleLength = 12;
                UseSecScale = true;
                SecScaleDivNumber = 2;
                SecScaleLength = 8;
                ScaleColor = "Black";
                UseGrid = true;
                LineColor = "#FFC5C5C5";
                LineWidth = 1;
                LineDashStyle = Reversible::DashStyleType.Solid;
                UseMark = true;
                IntergerDigits = 3;
                // Font must be assigned before FontSize is set, since the property is still null
                // until this point.
                Font = FontInfo.CreateAsChild();
                Font.FontSize = 8;
                ValueSettingMode = ValueSettingMode.Current;
                ReferenceChannelIndex = 1;
                CurrentMinimum = NumberInfo.CreateAsChild();
                CurrentMinimum.Constant = 0;
                CurrentMaximum = NumberInfo.CreateAsChild();
                CurrentMaximum.Constant = 100;
            }
            base.Child_Create();
        }

        /// <summary>
        /// Each Dependency re-runs the rules of the listed properties whenever the first one
        /// changes. Toggling UseSetting or ValueSettingMode re-checks both range ends. Each end
        /// also re-checks the other, so correcting one end clears the error that is still shown on
        /// its partner.
        /// </summary>
        protected override void AddBusinessRules() {
            base.AddBusinessRules();
            BusinessRules.AddRule(new Dependency(UseSettingProperty, ValueSettingModeProperty, CurrentMinimumProperty, CurrentMaximumProperty));
            BusinessRules.AddRule(new Dependency(UseSettingProperty, CurrentMinimumProperty, CurrentMaximumProperty));
            BusinessRules.AddRule(new Dependency(ValueSettingModeProperty, CurrentMinimumProperty, CurrentMaximumProperty));
            BusinessRules.AddRule(new Dependency(CurrentMinimumProperty, CurrentMaximumProperty));
            BusinessRules.AddRule(new Dependency(CurrentMaximumProperty, CurrentMinimumProperty));
            AddMinimumLessThanMaximum();
        }

        /// <summary>
        /// One rule is attached to each end, so the same error shows on whichever end the user is
        /// editing. Both rules use identical conditions. A constant minimum of 100 against a
        /// maximum of 100 fails, because 100 &gt;= 100, while 0 against 100 passes. An end of Type
        /// Constant paired with an end of Type Variable never produces an error.
        /// </summary>
        private void AddMinimumLessThanMaximum() {
            //Minimum < Maximum
            Lambda cMinimum = new Lambda(CurrentMinimumProperty, t => {
                // Rules are shared across instances, so the object being checked is taken from the
                // rule context rather than from this.
                var model = t.Target as ScaleSettingInfo;
                if (model.UseSetting && model.ValueSettingMode == ValueSettingMode.Current && model.CurrentMinimum.Type == NumberType.Constant &&
                    model.CurrentMaximum.Type == NumberType.Constant && model.CurrentMinimum.Constant >= model.CurrentMaximum.Constant) {
                    // StringParser.Parse replaces the ${res:...} key with its resource string, and
                    // that string becomes the broken-rule message. Returning here skips the
                    // variable check, which could not match anyway once both Types are Constant.
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.MinimumMustLessThanMaximum}"));
                    return;
                }
                // Two empty abbreviations are not treated as a clash; only two variables with the
                // same non-empty abbreviation are flagged.
                if (model.UseSetting && model.ValueSettingMode == ValueSettingMode.Current && model.CurrentMinimum.Type == NumberType.Variable &&
                    model.CurrentMaximum.Type == NumberType.Variable && !string.IsNullOrEmpty(model.CurrentMinimum.Variable.Abbreviation) &&
                    !string.IsNullOrEmpty(model.CurrentMaximum.Variable.Abbreviation) && model.CurrentMinimum.Variable.Abbreviation == model.CurrentMaximum.Variable.Abbreviation) {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressNotSame}"));
                }
            });
            //Maximum > Minimum
            Lambda cMaximum = new Lambda(CurrentMaximumProperty, t => {
                var model = t.Target as ScaleSettingInfo;
                if (model.UseSetting && model.ValueSettingMode == ValueSettingMode.Current && model.CurrentMinimum.Type == NumberType.Constant &&
                   model.CurrentMaximum.Type == NumberType.Constant && model.CurrentMinimum.Constant >= model.CurrentMaximum.Constant) {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.MinimumMustLessThanMaximum}"));

                }
                if (model.UseSetting && model.ValueSettingMode == ValueSettingMode.Current && model.CurrentMinimum.Type == NumberType.Variable &&
                    model.CurrentMaximum.Type == NumberType.Variable && !string.IsNullOrEmpty(model.CurrentMinimum.Variable.Abbreviation) &&
                    !string.IsNullOrEmpty(model.CurrentMaximum.Variable.Abbreviation) && model.CurrentMinimum.Variable.Abbreviation == model.CurrentMaximum.Variable.Abbreviation) {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressNotSame}"));
                }
            });
            // Added after the Dependency rules, so a change on either end runs both its own check
            // and its partner's.
            BusinessRules.AddRule(cMinimum);
            BusinessRules.AddRule(cMaximum);
        }
        /// <summary>
        /// Editing the constant or variable inside a NumberInfo never calls SetProperty on this
        /// object. CheckRulesAndNotifyChanged therefore re-runs that end's rules, and through the
        /// Dependency rules also the other end's, and it raises PropertyChanged so bound views
        /// refresh. A change inside Font matches neither branch and only reaches the base class.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e) {
            base.OnChildChanged(e);
            if (e.ChildObject == CurrentMinimum) {
                CheckRulesAndNotifyChanged(CurrentMinimumProperty);
            } else if (e.ChildObject == CurrentMaximum) {
                CheckRulesAndNotifyChanged(CurrentMaximumProperty);
            }
        }
        /// <summary>
        /// The Enable flags follow UseMark, whereas the range rules follow UseSetting. With UseMark
        /// true and mode Current, both ends are enabled; switching the mode away from Current
        /// disables both.
        /// </summary>
        protected override void OnPropertyChanged(String propertyName) {
            base.OnPropertyChanged(propertyName);
            if (propertyName == UseMarkProperty.Name || propertyName == ValueSettingModeProperty.Name) {
                CurrentMinimum.Enable = UseMark && ValueSettingMode == ValueSettingMode.Current;
                CurrentMaximum.Enable = UseMark && ValueSettingMode == ValueSettingMode.Current;
            }
        }
        /// <summary>
        /// Lists, for each child property, the properties that decide whether it applies. These
        /// match the tests in IsPropertyEffective, so a condition added to one should be added to
        /// the other as well.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations) {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(CurrentMinimumProperty, new IPropertyInfo[]
            {
                UseMarkProperty,
                ValueSettingModeProperty
            }));
            referenceRelations.Add(new ReferenceRelationInfo(CurrentMaximumProperty, new IPropertyInfo[]
            {
                UseMarkProperty,
                ValueSettingModeProperty
            }));
            referenceRelations.Add(new ReferenceRelationInfo(FontProperty, new IPropertyInfo[]
            {
                UseMarkProperty
            }));
        }
        /// <summary>
        /// With UseMark false, the range ends and Font all report false. With UseMark true but a
        /// mode other than Current, only Font reports true. Every other property is decided by the
        /// base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property) {
            if (CurrentMinimumProperty == property) {
                return UseMark && ValueSettingMode == ValueSettingMode.Current;
            } else if (CurrentMaximumProperty == property) {
                return UseMark && ValueSettingMode == ValueSettingMode.Current;
            } else if (property == FontProperty) {
                return UseMark;
            }
            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// Loads an existing scale as a child from a transfer record. DataPortal routes this to
        /// Child_Fetch rather than Child_Create, so only a missing end gets a new scale's default.
        /// </summary>
        public static ScaleSettingInfo FetchAsChild(ScaleSettingInfoDto scaleSettingInfoDto) {
            return DataPortal.FetchChild<ScaleSettingInfo>(scaleSettingInfoDto);
        }
        /// <summary>
        /// DataPortal.FetchChild finds this private method by reflection, using its name and
        /// parameter type, so renaming it or changing its parameter breaks FetchAsChild.
        /// </summary>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(ScaleSettingInfoDto scaleSettingInfoDto) {
            // A null record throws before any property is touched, so a failed fetch leaves no
            // partly filled object behind.
            if (scaleSettingInfoDto == null) {
                throw new ArgumentNullException("scaleSettingInfoDto");
            }
            // Bypassing checks keeps the rules from running against a half-loaded object, where
            // one range end could still be missing.
            using (BypassPropertyChecks) {
                UseSetting = scaleSettingInfoDto.UseSetting;
                MainScaleDivNumber = scaleSettingInfoDto.MainScaleDivNumber;
                MainScaleLength = scaleSettingInfoDto.MainScaleLength;
                SecScaleDivNumber = scaleSettingInfoDto.SecScaleDivNumber;
                SecScaleLength = scaleSettingInfoDto.SecScaleLength;
                ScaleColor = scaleSettingInfoDto.ScaleColor;
                UseSecScale = scaleSettingInfoDto.UseSecScale;
                UseGrid = scaleSettingInfoDto.UseGrid;
                LineColor = scaleSettingInfoDto.LineColor;
                LineWidth = scaleSettingInfoDto.LineWidth;
                // Each enum crosses through a FromDto conversion on the way in, and Save uses the
                // matching ToDto on the way out.
                LineDashStyle = scaleSettingInfoDto.LineDashStyle.FromDto();
                UseMark = scaleSettingInfoDto.UseMark;
                IntergerDigits = scaleSettingInfoDto.IntergerDigits;
                DecimalDigits = scaleSettingInfoDto.DecimalDigits;
                // Without a font in the record, Font stays null rather than taking the size-8
                // default of a new scale.
                if (scaleSettingInfoDto.Font != null) {
                    Font = FontInfo.FetchAsChild(scaleSettingInfoDto.Font);
                }
                ValueSettingMode = scaleSettingInfoDto.ValueSettingMode.FromDto();
                ReferenceChannelIndex = scaleSettingInfoDto.ReferenceChannelIndex;
                ChannelMaxValue = scaleSettingInfoDto.ChannelMaxValue;
                ChannelMaxValueType = scaleSettingInfoDto.ChannelMaxValueType.FromDto();
                ChannelDataType = scaleSettingInfoDto.ChannelDataType.FromDto();
                ChannelMinValue = scaleSettingInfoDto.ChannelMinValue;
                ChannelMinValueType = scaleSettingInfoDto.ChannelMinValueType.FromDto();
                // Unlike Font, a missing end is created with a new scale's default, because the
                // min/max rules and OnPropertyChanged read both ends without a null check.
                if (scaleSettingInfoDto.CurrentMinimum != null) {
                    CurrentMinimum = NumberInfo.FetchAsChild(scaleSettingInfoDto.CurrentMinimum);
                } else {
                    CurrentMinimum = NumberInfo.CreateAsChild();
                    CurrentMinimum.Constant = 0;
                }
                if (scaleSettingInfoDto.CurrentMaximum != null) {
                    CurrentMaximum = NumberInfo.FetchAsChild(scaleSettingInfoDto.CurrentMaximum);
                } else {
                    CurrentMaximum = NumberInfo.CreateAsChild();
                    CurrentMaximum.Constant = 100;
                }

            }
        }

        /// <summary>
        /// Writes into the caller's record instead of returning a new one. Nested records that
        /// already exist are reused, and new ones are created only where the record has none. When
        /// Font or a range end is null, the matching nested entry in the record is left exactly as
        /// it was.
        /// </summary>
        public void Save(ScaleSettingInfoDto scaleSettingInfoDto) {
            if (scaleSettingInfoDto == null) {
                throw new ArgumentNullException("scaleSettingInfoDto");
            }
            scaleSettingInfoDto.UseSetting = UseSetting;
            scaleSettingInfoDto.MainScaleDivNumber = MainScaleDivNumber;
            scaleSettingInfoDto.MainScaleLength = MainScaleLength;
            scaleSettingInfoDto.SecScaleDivNumber = SecScaleDivNumber;
            scaleSettingInfoDto.SecScaleLength = SecScaleLength;
            scaleSettingInfoDto.ScaleColor = ScaleColor;
            scaleSettingInfoDto.UseSecScale = UseSecScale;
            scaleSettingInfoDto.UseGrid = UseGrid;
            scaleSettingInfoDto.LineColor = LineColor;
            scaleSettingInfoDto.LineWidth = LineWidth;
            scaleSettingInfoDto.LineDashStyle = LineDashStyle.ToDto();
            scaleSettingInfoDto.UseMark = UseMark;
            scaleSettingInfoDto.IntergerDigits = IntergerDigits;
            scaleSettingInfoDto.DecimalDigits = DecimalDigits;
            // Reusing an existing FontInfoDto lets Font.Save update it in place, so the record
            // keeps that same nested object.
            if (Font != null) {
                if (scaleSettingInfoDto.Font == null) {
                    scaleSettingInfoDto.Font = new FontInfoDto();
                }
                Font.Save(scaleSettingInfoDto.Font);
            }
            scaleSettingInfoDto.ValueSettingMode = ValueSettingMode.ToDto();
            scaleSettingInfoDto.ReferenceChannelIndex = ReferenceChannelIndex;
            scaleSettingInfoDto.ChannelMaxValue = ChannelMaxValue;
            scaleSettingInfoDto.ChannelMaxValueType = ChannelMaxValueType.ToDto();
            scaleSettingInfoDto.ChannelDataType = ChannelDataType.ToDto();
            scaleSettingInfoDto.ChannelMinValue = ChannelMinValue;
            scaleSettingInfoDto.ChannelMinValueType = ChannelMinValueType.ToDto();
            // The range ends are written the same way as the font; Child_Fetch always creates both
            // ends, so after a fetch neither is null.
            if (CurrentMinimum != null) {
                if (scaleSettingInfoDto.CurrentMinimum == null) {
                    scaleSettingInfoDto.CurrentMinimum = new NumberInfoDto();
                }
                CurrentMinimum.Save(scaleSettingInfoDto.CurrentMinimum);
            }
            if (CurrentMaximum != null) {
                if (scaleSettingInfoDto.CurrentMaximum == null) {
                    scaleSettingInfoDto.CurrentMaximum = new NumberInfoDto();
                }
                CurrentMaximum.Save(scaleSettingInfoDto.CurrentMaximum);
            }
        }
        #endregion
    }
}
