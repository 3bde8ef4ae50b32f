using System;
using System.Collections.Generic;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.BarPart.BarExtensional;
using FenviDor.Hmi.Data;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components.Parts.BarPart {
    /// <summary>
    /// Represents extensional settings for a BarPartShape.
    /// </summary>
    [Serializable]
    public class BarExtensionalInfo : XmlModelBase<BarExtensionalInfo>, IBarExtensionalModel {
        #region Constructors

        /// <summary>
        /// Represents localized validation messages.
        /// </summary>
        private static string Minimun_Must_Less_Then_Maximun = StringParser.Parse("${res:FenviDor.Components.Error.MinimumMustLessThanMaximum}");
        /// <summary>
        /// The message is resolved once, when the type is first used, so it reflects the resource
        /// language active at that moment.
        /// </summary>
        private static readonly string LowerLimit_Must_Less_Then_UpperLimit = StringParser.Parse("${res:FenviDor.Components.Error.LowerLimitMustLessThenUpperLimit}");

        /// <summary>
        /// Initializes a new instance of the <see cref="BarExtensionalInfo"/> class.
        /// </summary>
        private BarExtensionalInfo()
            : base() {
        }

        /// <summary>
        /// Created a <see cref="BarExtensionalInfo"/> instance as child object.
        /// </summary>
        /// <returns>A new <see cref="BarExtensionalInfo"/> instance.</returns>
        public static BarExtensionalInfo CreateAsChild() {
            // DataPortal.CreateChild runs Child_Create, which sets the defaults and creates the
            // child objects.
            return DataPortal.CreateChild<BarExtensionalInfo>();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Represents bar shape type.
        /// </summary>
        public static readonly PropertyInfo<BarShape> BarShapeProperty = RegisterProperty<BarShape>(c => c.BarShape);

        /// <summary>
        /// Gets or sets the bar shape type.
        /// </summary>
        /// <value>The type of the bar shape.</value>
        public BarShape BarShape {
            get {
                return GetProperty(BarShapeProperty);
            }

            set {
                SetProperty(BarShapeProperty, value);
            }
        }

        /// <summary>
        /// Represents bar type.
        /// </summary>
        public static readonly PropertyInfo<BarType> BarTypeProperty = RegisterProperty<BarType>(c => c.BarType);

        /// <summary>
        /// Gets or sets bar type.
        /// </summary>
        /// <value>The type of the bar.</value>
        public BarType BarType {
            get {
                return GetProperty(BarTypeProperty);
            }

            set {
                SetProperty(BarTypeProperty, value);
            }
        }

        /// <summary>
        /// Represents clavate direction.
        /// </summary>
        public static readonly PropertyInfo<BarClavateDirection> ClavateDirectionProperty = RegisterProperty<BarClavateDirection>(c => c.ClavateDirection);

        /// <summary>
        /// Gets or sets the clavate direction.
        /// </summary>
        /// <value>The clavate direction.</value>
        public BarClavateDirection ClavateDirection {
            get {
                return GetProperty(ClavateDirectionProperty);
            }

            set {
                SetProperty(ClavateDirectionProperty, value);
            }
        }

        /// <summary>
        /// Represents sector direction.
        /// </summary>
        public static readonly PropertyInfo<BarSectorDirection> SectorDirectionProperty = RegisterProperty<BarSectorDirection>(c => c.SectorDirection);

        /// <summary>
        /// This property value indicates sector direction.
        /// </summary>
        /// <value>The sector direction.</value>
        public BarSectorDirection SectorDirection {
            get {
                return GetProperty(SectorDirectionProperty);
            }

            set {
                SetProperty(SectorDirectionProperty, value);
            }
        }

        /// <summary>
        /// This property value indicates if border color is used.
        /// </summary>
        public static readonly PropertyInfo<bool> UseBorderColorProperty = RegisterProperty<bool>(c => c.UseBorderColor);

        /// <summary>
        /// This property will be <c>true</c> to use border color or <c>false</c> otherwise.
        /// </summary>
        /// <value><c>true</c> if [use border color]; otherwise, <c>false</c>.</value>
        public bool UseBorderColor {
            get {
                return GetProperty(UseBorderColorProperty);
            }

            set {
                SetProperty(UseBorderColorProperty, value);
            }
        }

        /// <summary>
        /// Represents border color.
        /// </summary>
        public static readonly PropertyInfo<string> BorderColorProperty = RegisterProperty<string>(c => c.BorderColor);

        /// <summary>
        /// This property value indicates border color.
        /// </summary>
        /// <value>The border color.</value>
        public string BorderColor {
            get {
                return GetProperty(BorderColorProperty);
            }

            set {
                SetProperty(BorderColorProperty, value);
            }
        }

        /// <summary>
        /// This property value indicates if background is used.
        /// </summary>
        public static readonly PropertyInfo<bool> UseBackgroundProperty = RegisterProperty<bool>(c => c.UseBackground);

        /// <summary>
        /// This property value will be <c>true</c> to use background color.
        /// </summary>
        /// <value><c>true</c> if [use background color]; otherwise, <c>false</c>.</value>
        public bool UseBackground {
            get {
                return GetProperty(UseBackgroundProperty);
            }

            set {
                SetProperty(UseBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Represents background color.
        /// </summary>
        public static readonly PropertyInfo<string> BackgroundProperty = RegisterProperty<string>(c => c.Background);

        /// <summary>
        /// This property value indicates background color.
        /// </summary>
        /// <value>The background color.</value>
        public string Background {
            get {
                return GetProperty(BackgroundProperty);
            }

            set {
                SetProperty(BackgroundProperty, value);
            }
        }

        /// <summary>
        /// Represents fore color.
        /// </summary>
        public static readonly PropertyInfo<string> ForecolorProperty = RegisterProperty<string>(c => c.Forecolor);

        /// <summary>
        /// This property value indicates fore color.
        /// </summary>
        /// <value>The fore color.</value>
        public string Forecolor {
            get {
                return GetProperty(ForecolorProperty);
            }

            set {
                SetProperty(ForecolorProperty, value);
            }
        }

        /// <summary>
        /// Represents origin value to tell where will to be drawn.
        /// </summary>
        public static readonly PropertyInfo<double> OriginProperty = RegisterProperty<double>(c => c.Origin);

        /// <summary>
        /// This property value indicates origin value to tell where will to be drawn.
        /// </summary>
        /// <value>The origin.</value>
        public double Origin {
            get {
                return GetProperty(OriginProperty);
            }

            set {
                SetProperty(OriginProperty, value);
            }
        }

        /// <summary>
        /// Represents sector angle.
        /// </summary>
        public static readonly PropertyInfo<BarSecterAngle> AngleProperty = RegisterProperty<BarSecterAngle>(c => c.Angle, RelationshipTypes.Child);

        /// <summary>
        /// This property value indicates sector angle.
        /// </summary>
        /// <value>The angle.</value>
        public BarSecterAngle Angle {
            get {
                return GetProperty(AngleProperty);
            }

            // The setter is private, so the Angle child is replaced only during creation and
            // fetch. Callers edit the existing instance.
            private set {
                SetProperty(AngleProperty, value);
            }
        }

        /// <summary>
        /// Represents if value bound will be used.
        /// </summary>
        public static readonly PropertyInfo<bool> AlarmAtBoundProperty = RegisterProperty<bool>(c => c.AlarmAtBound);

        /// <summary>
        /// This property value will be <c>true</c> to enable alarm or <c>false</c> otherwise.
        /// </summary>
        /// <value><c>true</c> if [alarm at bound]; otherwise, <c>false</c>.</value>
        public bool AlarmAtBound {
            get {
                return GetProperty(AlarmAtBoundProperty);
            }

            set {
                SetProperty(AlarmAtBoundProperty, value);
            }
        }

        /// <summary>
        /// Represents top alarm bound value.
        /// </summary>
        public static readonly PropertyInfo<DataInfo> TopBoundProperty = RegisterProperty<DataInfo>(c => c.TopBound, RelationshipTypes.Child);

        /// <summary>
        /// This property value indicates top alarm bound value.
        /// </summary>
        /// <value>The top bound.</value>
        public DataInfo TopBound {
            get {
                return GetProperty(TopBoundProperty);
            }

            // The setter is private, so this child is set only in Child_Create and Child_Fetch.
            private set {
                SetProperty(TopBoundProperty, value);
            }
        }

        /// <summary>
        /// Represents bottom alarm bound value.
        /// </summary>
        public static readonly PropertyInfo<DataInfo> BottomBoundProperty = RegisterProperty<DataInfo>(c => c.BottomBound, RelationshipTypes.Child);

        /// <summary>
        /// This property value indicates bottom alarm bound value.
        /// </summary>
        /// <value>The bottom bound.</value>
        public DataInfo BottomBound {
            get {
                return GetProperty(BottomBoundProperty);
            }

            private set {
                SetProperty(BottomBoundProperty, value);
            }
        }

        /// <summary>
        /// Represents top out alarm color.
        /// </summary>
        public static readonly PropertyInfo<string> TopBoundForeColorProperty = RegisterProperty<string>(c => c.TopBoundForeColor);

        /// <summary>
        /// This property value indicates top out alarm color.
        /// </summary>
        /// <value>The color of the top bound fore.</value>
        public string TopBoundForeColor {
            get {
                return GetProperty(TopBoundForeColorProperty);
            }

            set {
                SetProperty(TopBoundForeColorProperty, value);
            }
        }

        /// <summary>
        /// Represents top out alarm color.
        /// </summary>
        public static readonly PropertyInfo<string> TopBoundBackColorProperty = RegisterProperty<string>(c => c.TopBoundBackColor);

        /// <summary>
        /// This property value indicates top out alarm color.
        /// </summary>
        /// <value>The color of the top bound back.</value>
        public string TopBoundBackColor {
            get {
                return GetProperty(TopBoundBackColorProperty);
            }

            set {
                SetProperty(TopBoundBackColorProperty, value);
            }
        }

        /// <summary>
        /// Represents bottom out alarm color.
        /// </summary>
        public static readonly PropertyInfo<string> BottomBoundForeColorProperty = RegisterProperty<string>(c => c.BottomBoundForeColor);

        /// <summary>
        /// This property value indicates bottom out alarm color.
        /// </summary>
        /// <value>The color of the bottom bound fore.</value>
        public string BottomBoundForeColor {
            get {
                return GetProperty(BottomBoundForeColorProperty);
            }

            set {
                SetProperty(BottomBoundForeColorProperty, value);
            }
        }

        /// <summary>
        /// Represents bottom out alarm color.
        /// </summary>
        public static readonly PropertyInfo<string> BottomBoundBackColorProperty = RegisterProperty<string>(c => c.BottomBoundBackColor);

        /// <summary>
        /// This property value indicates bottom out alarm color.
        /// </summary>
        /// <value>The color of the bottom bound back.</value>
        public string BottomBoundBackColor {
            get {
                return GetProperty(BottomBoundBackColorProperty);
            }

            set {
                SetProperty(BottomBoundBackColorProperty, value);
            }
        }

        /// <summary>
        /// Represents if top alarm color will be blinked.
        /// </summary>
        public static readonly PropertyInfo<bool> BlinkOutTopProperty = RegisterProperty<bool>(c => c.BlinkOutTop);

        /// <summary>
        /// This property value will be <c>true</c> to blink top alarm color or <c>false</c> otherwise.
        /// </summary>
        /// <value><c>true</c> if [blink out top]; otherwise, <c>false</c>.</value>
        public bool BlinkOutTop {
            get {
                return GetProperty(BlinkOutTopProperty);
            }

            set {
                SetProperty(BlinkOutTopProperty, value);
            }
        }

        /// <summary>
        /// Represents if bottom alarm color will be blinked.
        /// </summary>
        public static readonly PropertyInfo<bool> BlinkOutBottomProperty = RegisterProperty<bool>(c => c.BlinkOutBottom);

        /// <summary>
        /// This property value will be <c>true</c> to blink bottom alarm color or <c>false</c> otherwise.
        /// </summary>
        /// <value><c>true</c> if [blink out bottom]; otherwise, <c>false</c>.</value>
        public bool BlinkOutBottom {
            get {
                return GetProperty(BlinkOutBottomProperty);
            }

            set {
                SetProperty(BlinkOutBottomProperty, value);
            }
        }

        /// <summary>
        /// Represents if overlap block will be used.
        /// </summary>
        public static readonly PropertyInfo<bool> MarkingBlockProperty = RegisterProperty<bool>(c => c.MarkingBlock);

        /// <summary>
        /// This property value will be <c>true</c> to enable overlap block or <c>false</c> otherwise.
        /// </summary>
        /// <value><c>true</c> if [marking block]; otherwise, <c>false</c>.</value>
        public bool MarkingBlock {
            get {
                return GetProperty(MarkingBlockProperty);
            }

            set {
                SetProperty(MarkingBlockProperty, value);
            }
        }

        /// <summary>
        /// Represents overlap block value.
        /// </summary>
        public static readonly PropertyInfo<DataInfo> BlockValueProperty = RegisterProperty<DataInfo>(c => c.BlockValue, RelationshipTypes.Child);

        /// <summary>
        /// This property value indicates overlap block value.
        /// </summary>
        /// <value>The block value.</value>
        public DataInfo BlockValue {
            get {
                return GetProperty(BlockValueProperty);
            }

            private set {
                SetProperty(BlockValueProperty, value);
            }
        }

        /// <summary>
        /// Represents error value of overlap block.
        /// </summary>
        public static readonly PropertyInfo<DataInfo> BlockErrorValueProperty = RegisterProperty<DataInfo>(c => c.BlockErrorValue, RelationshipTypes.Child);

        /// <summary>
        /// This property value indicates error value of overlap block.
        /// </summary>
        /// <value>The block error value.</value>
        public DataInfo BlockErrorValue {
            get {
                return GetProperty(BlockErrorValueProperty);
            }

            private set {
                SetProperty(BlockErrorValueProperty, value);
            }
        }

        /// <summary>
        /// Represents overlap block color.
        /// </summary>
        public static readonly PropertyInfo<string> BlockColorProperty = RegisterProperty<string>(c => c.BlockColor);

        /// <summary>
        /// This property value indicates overlap block color.
        /// </summary>
        /// <value>The color of the block.</value>
        public string BlockColor {
            get {
                return GetProperty(BlockColorProperty);
            }

            set {
                SetProperty(BlockColorProperty, value);
            }
        }
        /// <summary>
        /// This is registered as a child relationship, so GraphicsFill takes part in the parent's
        /// child tracking like the other child properties.
        /// </summary>
        public static readonly PropertyInfo<GraphicsFill> GraphicsFillProperty = RegisterProperty<GraphicsFill>(c => c.GraphicsFill, RelationshipTypes.Child);

        public GraphicsFill GraphicsFill {
            get {
                return GetProperty(GraphicsFillProperty);
            }

            private set {
                SetProperty(GraphicsFillProperty, value);
            }
        }
        #endregion Properties

        #region IBarExtensionalModel Members

        /// <summary>
        /// These explicit members expose the DataInfo children through the interface as read-only
        /// IDataModel.
        /// </summary>
        IDataModel IBarExtensionalModel.TopBound {
            get {
                return this.TopBound;
            }
        }

        IDataModel IBarExtensionalModel.BottomBound {
            get {
                return this.BottomBound;
            }
        }

        IDataModel IBarExtensionalModel.BlockValue {
            get {
                return this.BlockValue;
            }
        }

        IDataModel IBarExtensionalModel.BlockErrorValue {
            get {
                return this.BlockErrorValue;
            }
        }

        #endregion IBarExtensionalModel Members

        #region Business Methods



        /// <summary>
        /// Completes child creation.
        /// Subclass should add necessary initlaize code by overriding this method.
        /// </summary>
        protected override void Child_Create() {
            // The defaults are assigned inside the suspended scope, so the rules do not run
            // against an object whose children are only partly built. For example, TopBound exists
            // before BottomBound has been assigned.
            using (BypassPropertyChecks)
                {
                    UseBorderColor = true;
                    UseBackground = true;
                    // Each child is created before any of its members is set, because lines like
                    // TopBound.Constant would otherwise act on an unset child.
                    Angle = BarSecterAngle.CreateAsChild();
                    TopBound = DataInfo.CreateAsChild();
                    // The default limits of 10 and 90 already satisfy lower < upper, so a new
                    // element starts with no limit error.
                    TopBound.Constant = "90";
                    BottomBound = DataInfo.CreateAsChild();
                    BottomBound.Constant = "10";
                    BlockValue = DataInfo.CreateAsChild();
                    BlockErrorValue = DataInfo.CreateAsChild();

                    // Forecolor uses a colour name, while the other colours here are ARGB hex
                    // strings such as #FFFF0000.
                    Forecolor = "Black";
                    BlockColor = "#FFFFFF00";
                    BorderColor = "#FF808080";
                    Background = "#FFC0C0C0";
                    BottomBoundBackColor = "#FF0000FF";
                    BottomBoundForeColor = "#FF0080FF";
                    TopBoundBackColor = "#FFFF0000";
                    TopBoundForeColor = "#FFFF8080";


                    GraphicsFill = GraphicsFill.CreateAsChild();
                    GraphicsFill.ForegroundFillColor = "#FF80FF80";
                    GraphicsFill.BackgroundFillColor = "#FF008000";
                    GraphicsFill.UseFill = true;
                    // These lines run after all four DataInfo children exist. They switch off
                    // DataTypeIsEnabled on each child's Variable.
                    TopBound.Variable.DataTypeIsEnabled = false;
                    BottomBound.Variable.DataTypeIsEnabled = false;
                    BlockValue.Variable.DataTypeIsEnabled = false;
                    BlockErrorValue.Variable.DataTypeIsEnabled = false;
                }

            // The base call comes after the defaults are in place.
            base.Child_Create();
        }

        /// <summary>
        /// Raises the <see cref="Csla.Core.BusinessBase.ChildChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="Csla.Core.ChildChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnChildChanged(ChildChangedEventArgs e) {
            // Editing a value inside a DataInfo child, such as its Constant, does not pass through
            // SetProperty on this object. This forwarding is what makes the limit rules run again
            // after such an edit.
            base.OnChildChanged(e);
            // Only the two alarm bounds are rechecked here. Changes in other children rely on the
            // base handling alone.
            if (e.ChildObject == BottomBound) {
                CheckRulesAndNotifyChanged(BottomBoundProperty);
            } else if (e.ChildObject == TopBound) {
                CheckRulesAndNotifyChanged(TopBoundProperty);
            }
        }

        /// <summary>
        /// Adds the business rules.
        /// </summary>
        protected override void AddBusinessRules() {
            base.AddBusinessRules();
            // These dependencies rerun each bound's rules when the other changes. Raising the top
            // limit above the bottom therefore also clears the error shown on BottomBound.
            this.BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(TopBoundProperty, BottomBoundProperty));
            this.BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(BottomBoundProperty, TopBoundProperty));
            // Turning AlarmAtBound on or off reruns both limit rules, because their result depends
            // on this flag.
            this.BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(AlarmAtBoundProperty, BottomBoundProperty, TopBoundProperty));
            AddBottomBusinessRule();
        }

        private void AddBottomBusinessRule() {
            // The bottom rule and the top rule below test the same condition but attach the error
            // to different properties, so the message shows on whichever limit the user is looking
            // at. For example, with AlarmAtBound on, a bottom of 95 and a top of 90 put the error
            // on both BottomBound and TopBound.
            var lowerLimitRule = new Lambda(BottomBoundProperty, t => {
                var barExtensionInfo = t.Target as BarExtensionalInfo;
                // The limits are compared only when the alarm is enabled and both bounds are of
                // NumberType.Constant; any other type skips the check. The test is >=, so equal
                // limits also fail: bottom 50 and top 50 is an error.
                if (barExtensionInfo.AlarmAtBound &&
                    barExtensionInfo.BottomBound.Type == NumberType.Constant &&
                    barExtensionInfo.TopBound.Type == NumberType.Constant &&
                    double.Parse(barExtensionInfo.BottomBound.Constant) >= double.Parse(barExtensionInfo.TopBound.Constant)) {
                    t.AddErrorResult(LowerLimit_Must_Less_Then_UpperLimit);
                }
            });

            // This mirrors the bottom rule so that the same pair of values is also flagged on
            // TopBound.
            var upperLimitRule = new Lambda(TopBoundProperty, t => {
                var barExtensionInfo = t.Target as BarExtensionalInfo;
                if (barExtensionInfo.AlarmAtBound &&
                    barExtensionInfo.BottomBound.Type == NumberType.Constant &&
                    barExtensionInfo.TopBound.Type == NumberType.Constant &&
                    double.Parse(barExtensionInfo.BottomBound.Constant) >= double.Parse(barExtensionInfo.TopBound.Constant)) {
                    t.AddErrorResult(LowerLimit_Must_Less_Then_UpperLimit);
                }
            });

            this.BusinessRules.AddRule(lowerLimitRule);
            this.BusinessRules.AddRule(upperLimitRule);
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations) {
            base.InitializeReferenceRelations(referenceRelations);
            // Each alarm bound is tied to AlarmAtBound, and each block value is tied to
            // MarkingBlock. This matches the gating in IsPropertyEffective.
            referenceRelations.Add(new ReferenceRelationInfo(BottomBoundProperty, AlarmAtBoundProperty));
            referenceRelations.Add(new ReferenceRelationInfo(TopBoundProperty, AlarmAtBoundProperty));
            referenceRelations.Add(new ReferenceRelationInfo(BlockValueProperty, MarkingBlockProperty));
            referenceRelations.Add(new ReferenceRelationInfo(BlockErrorValueProperty, MarkingBlockProperty));
        }

        /// <summary>
        /// Determines whether the specified property is effective.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>
        ///   <c>true</c> if the specified property is effective; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsPropertyEffective(IPropertyInfo property) {
            // The alarm bounds count only while AlarmAtBound is true, and the block values count
            // only while MarkingBlock is true. All other properties use the base decision.
            if (property == BottomBoundProperty) {
                return AlarmAtBound;
            } else if (property == TopBoundProperty) {
                return AlarmAtBound;
            } else if (property == BlockValueProperty) {
                return MarkingBlock;
            } else if (property == BlockErrorValueProperty) {
                return MarkingBlock;
            } else {
                return base.IsPropertyEffective(property);
            }
        }

        /// <summary>
        /// Creats a new <see cref="BarExtensionalInfo"/> instance as child
        /// and loads its property value from the given <see cref="BarExtensionalInfoDto"/> instance.
        /// </summary>
        /// <param name="barExtensionalInfoDto">The <see cref="BarExtensionalInfoDto"/> instance to load its value.</param>
        /// <returns>A new <see cref="BarExtensionalInfo"/> instance.</returns>
        public static BarExtensionalInfo FetchAsChild(BarExtensionalInfoDto barExtensionalInfoDto) {
            // DataPortal.FetchChild passes the transfer object to Child_Fetch.
            return DataPortal.FetchChild<BarExtensionalInfo>(barExtensionalInfoDto);
        }

        /// <summary>
        /// Loads the value of this instance from the given <see cref="BarExtensionalInfoDto"/> object.
        /// </summary>
        /// <param name="barExtensionalInfoDto">The given <see cref="BarExtensionalInfoDto"/> object.</param>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(BarExtensionalInfoDto barExtensionalInfoDto) {
            // A null transfer object is rejected before any property is touched.
            if (barExtensionalInfoDto == null) {
                throw new ArgumentNullException("barExtensionalInfoDto");
            }
            // The loaded values are assigned with property checks bypassed. A stored bottom limit
            // that is not below the top limit therefore loads without raising the limit error
            // until the rules run again.
            using (this.BypassPropertyChecks) {
                this.BarShape = BarShapeExtension.FromDto(barExtensionalInfoDto.BarShape);
                this.BarType = BarTypeExtension.FromDto(barExtensionalInfoDto.BarType);
                this.ClavateDirection = BarClavateDirectionExtension.FromDto(barExtensionalInfoDto.ClavateDirection);
                this.SectorDirection = BarSectorDirectionExtension.FromDto(barExtensionalInfoDto.SectorDirection);
                this.UseBorderColor = barExtensionalInfoDto.UseBorderColor;
                this.BorderColor = barExtensionalInfoDto.BorderColor;
                this.UseBackground = barExtensionalInfoDto.UseBackground;
                this.Background = barExtensionalInfoDto.Background;
                this.Forecolor = barExtensionalInfoDto.Forecolor;
                this.Origin = barExtensionalInfoDto.Origin;
                // When the transfer object carries no Angle, the property keeps its current value
                // and is not replaced. The same holds for the other child objects below.
                if (barExtensionalInfoDto.Angle != null) {
                    this.Angle = BarSecterAngle.FetchAsChild(barExtensionalInfoDto.Angle);
                }
                this.AlarmAtBound = barExtensionalInfoDto.AlarmAtBound;
                if (barExtensionalInfoDto.TopBound != null) {
                    this.TopBound = DataInfo.FetchAsChild(barExtensionalInfoDto.TopBound);
                }
                if (barExtensionalInfoDto.BottomBound != null) {
                    this.BottomBound = DataInfo.FetchAsChild(barExtensionalInfoDto.BottomBound);
                }
                this.TopBoundForeColor = barExtensionalInfoDto.TopBoundForeColor;
                this.TopBoundBackColor = barExtensionalInfoDto.TopBoundBackColor;
                this.BottomBoundForeColor = barExtensionalInfoDto.BottomBoundForeColor;
                this.BottomBoundBackColor = barExtensionalInfoDto.BottomBoundBackColor;
                this.BlinkOutTop = barExtensionalInfoDto.BlinkOutTop;
                this.BlinkOutBottom = barExtensionalInfoDto.BlinkOutBottom;
                this.MarkingBlock = barExtensionalInfoDto.MarkingBlock;
                if (barExtensionalInfoDto.BlockValue != null) {
                    this.BlockValue = DataInfo.FetchAsChild(barExtensionalInfoDto.BlockValue);
                }
                if (barExtensionalInfoDto.BlockErrorValue != null) {
                    this.BlockErrorValue = DataInfo.FetchAsChild(barExtensionalInfoDto.BlockErrorValue);
                }

                this.BlockColor = barExtensionalInfoDto.BlockColor;
                if (barExtensionalInfoDto.GraphicsFill != null) {
                    this.GraphicsFill = GraphicsFill.FetchAsChild(barExtensionalInfoDto.GraphicsFill);
                }
            }
        }

        /// <summary>
        /// Saves this instance to the specified <seealso cref="BarExtensionalInfoDto"/>.
        /// </summary>
        /// <param name="barExtensionalInfoDto">The specifid <seealso cref="BarExtensionalInfoDto"/>.</param>
        public void Save(BarExtensionalInfoDto barExtensionalInfoDto) {
            // A null target is rejected before any value is written.
            if (barExtensionalInfoDto == null) {
                throw new ArgumentNullException("barExtensionalInfoDto");
            }
            barExtensionalInfoDto.BarShape = BarShapeExtension.ToDto(this.BarShape);
            barExtensionalInfoDto.BarType = BarTypeExtension.ToDto(this.BarType);
            barExtensionalInfoDto.ClavateDirection = BarClavateDirectionExtension.ToDto(this.ClavateDirection);
            barExtensionalInfoDto.SectorDirection = BarSectorDirectionExtension.ToDto(this.SectorDirection);
            barExtensionalInfoDto.UseBorderColor = this.UseBorderColor;
            barExtensionalInfoDto.BorderColor = this.BorderColor;
            barExtensionalInfoDto.UseBackground = this.UseBackground;
            barExtensionalInfoDto.Background = this.Background;
            barExtensionalInfoDto.Forecolor = this.Forecolor;
            barExtensionalInfoDto.Origin = this.Origin;
            // Child objects that are unset are skipped. An existing child transfer object is
            // reused and overwritten, and a new one is created only when none is there yet.
            if (this.Angle != null) {
                if (barExtensionalInfoDto.Angle == null) {
                    barExtensionalInfoDto.Angle = new BarSecterAngleDto();
                }
                this.Angle.Save(barExtensionalInfoDto.Angle);
            }
            barExtensionalInfoDto.AlarmAtBound = this.AlarmAtBound;
            if (this.TopBound != null) {
                if (barExtensionalInfoDto.TopBound == null) {
                    barExtensionalInfoDto.TopBound = new DataInfoDto();
                }
                this.TopBound.Save(barExtensionalInfoDto.TopBound);
            }
            if (this.BottomBound != null) {
                if (barExtensionalInfoDto.BottomBound == null) {
                    barExtensionalInfoDto.BottomBound = new DataInfoDto();
                }
                this.BottomBound.Save(barExtensionalInfoDto.BottomBound);
            }
            barExtensionalInfoDto.TopBoundForeColor = this.TopBoundForeColor;
            barExtensionalInfoDto.TopBoundBackColor = this.TopBoundBackColor;
            barExtensionalInfoDto.BottomBoundForeColor = this.BottomBoundForeColor;
            barExtensionalInfoDto.BottomBoundBackColor = this.BottomBoundBackColor;
            barExtensionalInfoDto.BlinkOutTop = this.BlinkOutTop;
            barExtensionalInfoDto.BlinkOutBottom = this.BlinkOutBottom;
            barExtensionalInfoDto.MarkingBlock = this.MarkingBlock;
            if (this.BlockValue != null) {
                if (barExtensionalInfoDto.BlockValue == null) {
                    barExtensionalInfoDto.BlockValue = new DataInfoDto();
                }
                this.BlockValue.Save(barExtensionalInfoDto.BlockValue);
            }
            if (this.BlockErrorValue != null) {
                if (barExtensionalInfoDto.BlockErrorValue == null) {
                    barExtensionalInfoDto.BlockErrorValue = new DataInfoDto();
                }
                this.BlockErrorValue.Save(barExtensionalInfoDto.BlockErrorValue);
            }

            barExtensionalInfoDto.BlockColor = this.BlockColor;
            if (this.GraphicsFill != null) {
                if (barExtensionalInfoDto.GraphicsFill == null) {
                    barExtensionalInfoDto.GraphicsFill = new GraphicsFillDto();
                }
                this.GraphicsFill.Save(barExtensionalInfoDto.GraphicsFill);
            }
        }

        #endregion Business Methods
    }
}
