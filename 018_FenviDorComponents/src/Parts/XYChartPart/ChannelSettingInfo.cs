/*
 * Holds one channel's settings for an XY chart part as a CSLA child business object: the X and Y
 * source addresses, a shared data type, how dots, lines and projections are drawn, and the X and Y
 * axis limits. New objects get their defaults in Child_Create, and saved ones are rebuilt from a
 * ChannelSettingInfoDto in Child_Fetch; Save writes the same fields back into a DTO. While the
 * object is edited, OnChildChanged and OnPropertyChanged route changes in the address and limit
 * children to the business rules. These rules require an X address, require a Y address only when
 * UseYAddress is set, and require each constant minimum to be strictly below its maximum.
 */
namespace FenviDor.Components.Parts.XYChartPart {
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;


    using Torvoto.Obdetor.Commons;

    using FenviDor.Model;
    using FenviDor.Models;
    using FenviDor.Models.HMI;
    using FenviDor.Reference;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Number;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Reference;
    using FenviDor.Hmi.Components.Parts.XYChartPart;
    using FenviDor.Hmi.Components.Parts;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    
    using Newtonsoft.Json;

    [Serializable]
    public class ChannelSettingInfo : XmlModelBase<ChannelSettingInfo>, IChannelSettingModel {
        /// <summary>
        /// Resolved once, when the type is initialised, from a resource key. All four
        /// minimum/maximum rules share this one message.
        /// </summary>
        private static readonly string MINIMUM_MUST_LESS_THAN_MAXIMUM = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Error.MinimumMustLessThanMaximum}");

        public static readonly PropertyInfo<int> ChannelNumberProperty = RegisterProperty<int>(c => c.ChannelNumber);
        public int ChannelNumber {
            get { return GetProperty<int>(ChannelNumberProperty); }
            set { SetProperty<int>(ChannelNumberProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so edits made inside the AddressInfo reach
        /// OnChildChanged. The private setter means the instance is replaced only in Child_Create
        /// or Child_Fetch.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> XAddressProperty = RegisterProperty<AddressInfo>(c => c.XAddress, RelationshipTypes.Child);
        public AddressInfo XAddress {
            get { return GetProperty<AddressInfo>(XAddressProperty); }
            private set { SetProperty<AddressInfo>(XAddressProperty, value); }
        }

        /// <summary>
        /// Switches the Y address on or off. It decides whether AddYAddressRules demands an
        /// abbreviation, what IsPropertyEffective returns for YAddress, and it is the condition on
        /// the YAddress reference relation.
        /// </summary>
        public static readonly PropertyInfo<Boolean> UseYAddressProperty = RegisterProperty<Boolean>(c => c.UseYAddress);
        public Boolean UseYAddress {
            get { return GetProperty<Boolean>(UseYAddressProperty); }
            set { SetProperty<Boolean>(UseYAddressProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> YAddressProperty = RegisterProperty<AddressInfo>(c => c.YAddress, RelationshipTypes.Child);
        public AddressInfo YAddress {
            get { return GetProperty<AddressInfo>(YAddressProperty); }
            private set { SetProperty<AddressInfo>(YAddressProperty, value); }
        }

        /// <summary>
        /// Changing this value in OnPropertyChanged copies it to both addresses and to the Variable
        /// of all four limits, so the channel keeps one data type.
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Hmi.DataType> DataTypeProperty = RegisterProperty<FenviDor.Hmi.DataType>(c => c.DataType);
        public FenviDor.Hmi.DataType DataType {
            get { return GetProperty<FenviDor.Hmi.DataType>(DataTypeProperty); }
            set { SetProperty<FenviDor.Hmi.DataType>(DataTypeProperty, value); }
        }

        public static readonly PropertyInfo<String> RemarkProperty = RegisterProperty<String>(c => c.Remark);
        public String Remark {
            get { return GetProperty<String>(RemarkProperty); }
            set { SetProperty<String>(RemarkProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> UseDotMarkProperty = RegisterProperty<Boolean>(c => c.UseDotMark);
        public bool UseDotMark {
            get { return GetProperty<bool>(UseDotMarkProperty); }
            set { SetProperty<bool>(UseDotMarkProperty, value); }
        }

        public static readonly PropertyInfo<String> DotColorProperty = RegisterProperty<String>(c => c.DotColor);
        public String DotColor {
            get { return GetProperty<String>(DotColorProperty); }
            set { SetProperty<String>(DotColorProperty, value); }
        }

        public static readonly PropertyInfo<Double> DotSizeProperty =
            RegisterProperty<Double>(c => c.DotSize);
        public Double DotSize {
            get { return GetProperty<Double>(DotSizeProperty); }
            set { SetProperty<Double>(DotSizeProperty, value); }
        }

        public static readonly PropertyInfo<PointType> DotTypeProperty =
            RegisterProperty<PointType>(c => c.DotType);
        public PointType DotType {
            get { return GetProperty<PointType>(DotTypeProperty); }
            set { SetProperty<PointType>(DotTypeProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> UseDrawLineProperty =
            RegisterProperty<Boolean>(c => c.UseDrawLine);
        public Boolean UseDrawLine {
            get { return GetProperty<Boolean>(UseDrawLineProperty); }
            set { SetProperty<Boolean>(UseDrawLineProperty, value); }
        }

        public static readonly PropertyInfo<String> LineColorProperty =
            RegisterProperty<String>(c => c.LineColor);
        public String LineColor {
            get { return GetProperty<String>(LineColorProperty); }
            set { SetProperty<String>(LineColorProperty, value); }
        }

        public static readonly PropertyInfo<Double> LineWidthProperty =
            RegisterProperty<Double>(c => c.LineWidth);
        public Double LineWidth {
            get { return GetProperty<Double>(LineWidthProperty); }
            set { SetProperty<Double>(LineWidthProperty, value); }
        }

        public static readonly PropertyInfo<DashStyleType> LineDashStyleProperty =
            RegisterProperty<DashStyleType>(c => c.LineDashStyle);
        public DashStyleType LineDashStyle {
            get { return GetProperty<DashStyleType>(LineDashStyleProperty); }
            set { SetProperty<DashStyleType>(LineDashStyleProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> UseXProjectionProperty =
            RegisterProperty<Boolean>(c => c.UseXProjection);
        public Boolean UseXProjection {
            get { return GetProperty<Boolean>(UseXProjectionProperty); }
            set { SetProperty<Boolean>(UseXProjectionProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> UseYProjectionProperty =
            RegisterProperty<Boolean>(c => c.UseYProjection);
        public Boolean UseYProjection {
            get { return GetProperty<Boolean>(UseYProjectionProperty); }
            set { SetProperty<Boolean>(UseYProjectionProperty, value); }
        }

        /// <summary>
        /// Each limit is a NumberInfo child. The less-than rules compare it only while its Type is
        /// NumberType.Constant, so a limit of another type is never range-checked here.
        /// </summary>
        public static readonly PropertyInfo<NumberInfo> XMinimumProperty = RegisterProperty<NumberInfo>(c => c.XMinimum, RelationshipTypes.Child);
        public NumberInfo XMinimum {
            get { return GetProperty<NumberInfo>(XMinimumProperty); }
            private set { SetProperty<NumberInfo>(XMinimumProperty, value); }
        }

        public static readonly PropertyInfo<NumberInfo> XMaximumProperty = RegisterProperty<NumberInfo>(c => c.XMaximum, RelationshipTypes.Child);
        public NumberInfo XMaximum {
            get { return GetProperty<NumberInfo>(XMaximumProperty); }
            private set { SetProperty<NumberInfo>(XMaximumProperty, value); }
        }

        public static readonly PropertyInfo<NumberInfo> YMinimumProperty = RegisterProperty<NumberInfo>(c => c.YMinimum, RelationshipTypes.Child);
        public NumberInfo YMinimum {
            get { return GetProperty<NumberInfo>(YMinimumProperty); }
            private set { SetProperty<NumberInfo>(YMinimumProperty, value); }
        }

        public static readonly PropertyInfo<NumberInfo> YMaximumProperty = RegisterProperty<NumberInfo>(c => c.YMaximum, RelationshipTypes.Child);
        public NumberInfo YMaximum {
            get { return GetProperty<NumberInfo>(YMaximumProperty); }
            private set { SetProperty<NumberInfo>(YMaximumProperty, value); }
        }

        /// <summary>
        /// These explicit interface members expose the same child instances through
        /// IChannelSettingModel, typed as IWritableAddress and INumberModel and without setters.
        /// </summary>
        IWritableAddress IChannelSettingModel.XAddress {
            get { return this.XAddress; }
        }

        IWritableAddress IChannelSettingModel.YAddress {
            get { return this.YAddress; }
        }

        INumberModel IChannelSettingModel.XMinimum {
            get { return this.XMinimum; }
        }

        INumberModel IChannelSettingModel.XMaximum {
            get { return this.XMaximum; }
        }

        INumberModel IChannelSettingModel.YMinimum {
            get { return this.YMinimum; }
        }

        INumberModel IChannelSettingModel.YMaximum {
            get { return this.YMaximum; }
        }

        #region [ Constructors ]
        public ChannelSettingInfo() {
        }
        #endregion

        #region [ From Factory ]
        #region [ Create ]
        /// <summary>
        /// Runs when the data portal creates a new child; Child_Fetch is the separate path for
        /// saved data. Setting values inside BypassPropertyChecks keeps each default from starting
        /// rule checks one by one. base.Child_Create runs afterwards, against the finished
        /// defaults.
        /// </summary>
        protected override void Child_Create() {
            using ( BypassPropertyChecks ) {
                XAddress = AddressInfo.CreateAsChild();
                YAddress = AddressInfo.CreateAsChild();

                // The unqualified DataType here is the property, which has the same name as its
                // type. C# resolves the UInt16 member on the type, so this matches
                // FenviDor.Hmi.DataType.UInt16, the type of the new addresses and limits below.
                DataType = DataType.UInt16;

                // Colours are stored as plain strings, and the same names are written to and read
                // from the DTO without conversion.
                DotColor = "Black";
                DotSize = 10.0;

                UseDrawLine = true;
                LineColor = "Black";
                LineWidth = 1.0;

                // The limits start at 0..100 on both axes. Since 0 < 100, the less-than rules pass
                // for a new channel.
                XMinimum = NumberInfo.CreateAsChild();
                XMinimum.Constant = 0;
                XMaximum = NumberInfo.CreateAsChild();
                XMaximum.Constant = 100;
                YMinimum = NumberInfo.CreateAsChild();
                YMinimum.Constant = 0;
                YMaximum = NumberInfo.CreateAsChild();
                YMaximum.Constant = 100;

                // Hides the data-type choice on each address and limit variable, because the
                // channel-level DataType drives them through OnPropertyChanged.
                XAddress.DataTypeIsVisible = false;
                YAddress.DataTypeIsVisible = false;

                XMinimum .Variable.DataTypeIsVisible = false;
                XMaximum .Variable.DataTypeIsVisible = false;
                YMinimum .Variable.DataTypeIsVisible = false;
                YMaximum .Variable.DataTypeIsVisible = false;
            }
            base.Child_Create();
        }
        #endregion
        #endregion

        #region [ Business Rules ]

        /// <summary>
        /// Maps a change inside a child object back to the parent property that owns it, so that
        /// property's rules are checked again. Each branch returns after its match, and a child
        /// that matches none is left to the base class alone.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e) {
            base.OnChildChanged(e);

            if ( ReferenceEquals(e.ChildObject, XAddress) ) {
                // An address change counts only when it has an empty property name (all properties
                // changed) or concerns Abbreviation, the one field AddXAddressRules and
                // AddYAddressRules look at. Other address edits do not recheck the address.
                if ( String.IsNullOrEmpty(e.PropertyChangedArgs.PropertyName) ||
                     e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
                    CheckRulesAndNotifyChanged(XAddressProperty);
                return;
            }
            else if ( ReferenceEquals(e.ChildObject, YAddress) ) {
                if ( String.IsNullOrEmpty(e.PropertyChangedArgs.PropertyName) ||
                     e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
                    CheckRulesAndNotifyChanged(YAddressProperty);
                return;
            }
            else {
                // Any change in a limit, whatever property it names, rechecks that limit. Through
                // the Dependency rules this also rechecks its partner on the same axis.
                if ( ReferenceEquals(e.ChildObject, XMinimum) ) {
                    CheckRulesAndNotifyChanged(XMinimumProperty);
                    return;
                }
                else if ( ReferenceEquals(e.ChildObject, XMaximum) ) {
                    CheckRulesAndNotifyChanged(XMaximumProperty);
                    return;
                }
                else if ( ReferenceEquals(e.ChildObject, YMinimum) ) {
                    CheckRulesAndNotifyChanged(YMinimumProperty);
                    return;
                }
                else if ( ReferenceEquals(e.ChildObject, YMaximum) ) {
                    CheckRulesAndNotifyChanged(YMaximumProperty);
                    return;
                }
            }
        }

        /// <summary>
        /// The Dependency rules make checking the first property also check the second. Min and max
        /// depend on each other both ways, so a single edit re-evaluates both ends of an axis.
        /// Toggling UseYAddress rechecks YAddress and both Y limits.
        /// </summary>
        protected override void AddBusinessRules() {
            base.AddBusinessRules();

            // Example: with XMinimum 0 and XMaximum 100, setting XMinimum to 150 fails its rule,
            // and the dependency runs the XMaximum rule, which fails too. Setting XMaximum to 200
            // then clears both.
            BusinessRules.AddRule(new Dependency(XMinimumProperty, XMaximumProperty));
            BusinessRules.AddRule(new Dependency(XMaximumProperty, XMinimumProperty));

            BusinessRules.AddRule(new Dependency(UseYAddressProperty, YAddressProperty));
            BusinessRules.AddRule(new Dependency(UseYAddressProperty, YMinimumProperty));
            BusinessRules.AddRule(new Dependency(UseYAddressProperty, YMaximumProperty));

            BusinessRules.AddRule(new Dependency(YMinimumProperty, YMaximumProperty));
            BusinessRules.AddRule(new Dependency(YMaximumProperty, YMinimumProperty));

            AddXAddressRules();
            AddYAddressRules();
            AddXMinimumLessThenMaximumRules();
            AddYMinimumLessThenMaximumRules();
        }

        /// <summary>
        /// Adds an error to XAddress when its Abbreviation is null or empty. This applies whatever
        /// UseYAddress is, so every channel needs an X address.
        /// </summary>
        private void AddXAddressRules() {
            Lambda rule = new Lambda(XAddressProperty, delegate(RuleContext t) {
                ChannelSettingInfo target = t.Target as ChannelSettingInfo;
                if ( String.IsNullOrEmpty(target.XAddress.Abbreviation) )
                    t.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressReferenceIsRequired}"));
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Same check as for the X address, but it is skipped while UseYAddress is false. A blank Y
        /// address is therefore valid until the Y address is switched on.
        /// </summary>
        private void AddYAddressRules() {
            Lambda rule = new Lambda(YAddressProperty, delegate(RuleContext t) {
                ChannelSettingInfo target = t.Target as ChannelSettingInfo;
                if ( target.UseYAddress && String.IsNullOrEmpty(target.YAddress.Abbreviation) )
                    t.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressReferenceIsRequired}"));
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// The same comparison is registered on both XMinimum and XMaximum, so a bad range marks
        /// both properties. Equal values fail because the test is &gt;=: min 50 and max 50 is an
        /// error, while 49 and 50 passes.
        /// </summary>
        private void AddXMinimumLessThenMaximumRules() {
            Lambda xMinimumRule = new Lambda(XMinimumProperty, delegate(RuleContext t) {
                ChannelSettingInfo target = t.Target as ChannelSettingInfo;
                // The rule adds no error when either limit is null or when either one is not a
                // constant, because only two constants can be compared here.
                if ( target.XMinimum != null && target.XMaximum != null &&
                    target.XMinimum.Type == NumberType.Constant && target.XMaximum.Type == NumberType.Constant &&
                    target.XMinimum.Constant >= target.XMaximum.Constant ) {
                    t.AddErrorResult(MINIMUM_MUST_LESS_THAN_MAXIMUM);
                }
            });
            BusinessRules.AddRule(xMinimumRule);

            Lambda xMaximumRule = new Lambda(XMaximumProperty, delegate(RuleContext t) {
                ChannelSettingInfo target = t.Target as ChannelSettingInfo;
                if ( target.XMinimum != null && target.XMaximum != null &&
                    target.XMinimum.Type == NumberType.Constant && target.XMaximum.Type == NumberType.Constant &&
                    target.XMinimum.Constant >= target.XMaximum.Constant ) {
                    t.AddErrorResult(MINIMUM_MUST_LESS_THAN_MAXIMUM);
                }
            });
            BusinessRules.AddRule(xMaximumRule);
        }

        /// <summary>
        /// Mirrors the X-axis rules for YMinimum and YMaximum. These limits are checked even while
        /// UseYAddress is false.
        /// </summary>
        private void AddYMinimumLessThenMaximumRules() {
            Lambda yMinimumRule = new Lambda(YMinimumProperty, delegate(RuleContext t) {
                ChannelSettingInfo target = t.Target as ChannelSettingInfo;
                if ( target.YMinimum != null && target.YMaximum != null &&
                    target.YMinimum.Type == NumberType.Constant && target.YMaximum.Type == NumberType.Constant &&
                    target.YMinimum.Constant >= target.YMaximum.Constant ) {
                    t.AddErrorResult(MINIMUM_MUST_LESS_THAN_MAXIMUM);
                }
            });
            BusinessRules.AddRule(yMinimumRule);

            Lambda yMaximumRule = new Lambda(YMaximumProperty, delegate(RuleContext t) {
                ChannelSettingInfo target = t.Target as ChannelSettingInfo;
                if ( target.YMinimum != null && target.YMaximum != null &&
                    target.YMinimum.Type == NumberType.Constant && target.YMaximum.Type == NumberType.Constant &&
                    target.YMinimum.Constant >= target.YMaximum.Constant ) {
                    t.AddErrorResult(MINIMUM_MUST_LESS_THAN_MAXIMUM);
                }
            });
            BusinessRules.AddRule(yMaximumRule);
        }
        #endregion

        /// <summary>
        /// Raises an IsValid notification after every other property change, so views showing
        /// validity refresh. The != guard stops this method from looping on its own IsValid
        /// notification.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName) {
            base.OnPropertyChanged(propertyName);

            if ( propertyName != "IsValid" ) {
                OnPropertyChanged("IsValid");
            }

            // A DataType change is pushed to both addresses and to the Variable inside each limit.
            // The address rules are then checked again, because those children have just been
            // modified.
            if ( propertyName == DataTypeProperty.Name ) {
                XAddress.DataType = this.DataType;
                YAddress.DataType = this.DataType;

                XMinimum .Variable.DataType = this.DataType;
                XMaximum .Variable.DataType = this.DataType;
                YMinimum .Variable.DataType = this.DataType;
                YMaximum .Variable.DataType = this.DataType;

                CheckRulesAndNotifyChanged(XAddressProperty);
                CheckRulesAndNotifyChanged(YAddressProperty);
            }
        }

        #region [ Reference relation ]
        /// <summary>
        /// Registers the addresses as references of type Address. The Y entry also carries
        /// UseYAddressProperty, which ties that reference to the Y-address switch.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations) {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(XAddressProperty, ReferenceTypes.Address));

            referenceRelations.Add(new ReferenceRelationInfo(YAddressProperty, UseYAddressProperty, ReferenceTypes.Address));
        }
        #endregion

        /// <summary>
        /// XAddress always counts as effective, and YAddress counts only while UseYAddress is true.
        /// Every other property is decided by the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property) {
            if ( XAddressProperty == property ) return true;

            if ( YAddressProperty == property ) return UseYAddress;

            return base.IsPropertyEffective(property);
        }

        #region [ Factory  ]
        /// <summary>
        /// Builds a child instance through the CSLA data portal, which calls Child_Fetch with the
        /// DTO. Child_Create does not run on this path.
        /// </summary>
        public static ChannelSettingInfo FetchAsChild(ChannelSettingInfoDto channelSettingInfoDto) {
            return DataPortal.FetchChild<ChannelSettingInfo>(channelSettingInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(ChannelSettingInfoDto channelSettingInfoDto) {
            // A null DTO is rejected with ArgumentNullException before any field is touched.
            if ( channelSettingInfoDto == null ) throw new ArgumentNullException("channelSettingInfoDto");

            using ( BypassPropertyChecks ) {
                this.ChannelNumber = channelSettingInfoDto.ChannelNumber;
                // A null address or limit entry in the DTO is skipped, so that property is not
                // assigned. Non-null entries are built by their own FetchAsChild.
                if ( channelSettingInfoDto.XAddress != null ) {
                    this.XAddress = AddressInfo.FetchAsChild(channelSettingInfoDto.XAddress);
                }
                this.UseYAddress = channelSettingInfoDto.UseYAddress;
                if ( channelSettingInfoDto.YAddress != null ) {
                    this.YAddress = AddressInfo.FetchAsChild(channelSettingInfoDto.YAddress);
                }
                // Enum-like fields go through FromDto here and ToDto in Save. Any field added to
                // the class has to be added to both methods in the same way.
                this.DataType = channelSettingInfoDto.DataType.FromDto();
                this.Remark = channelSettingInfoDto.Remark;
                this.UseDotMark = channelSettingInfoDto.UseDotMark;
                this.DotColor = channelSettingInfoDto.DotColor;
                this.DotSize = channelSettingInfoDto.DotSize;
                this.DotType = channelSettingInfoDto.DotType.FromDto();
                this.UseDrawLine = channelSettingInfoDto.UseDrawLine;
                this.LineColor = channelSettingInfoDto.LineColor;
                this.LineWidth = channelSettingInfoDto.LineWidth;
                this.LineDashStyle = channelSettingInfoDto.LineDashStyle.FromDto();
                this.UseXProjection = channelSettingInfoDto.UseXProjection;
                this.UseYProjection = channelSettingInfoDto.UseYProjection;
                if ( channelSettingInfoDto.XMinimum != null ) {
                    this.XMinimum = NumberInfo.FetchAsChild(channelSettingInfoDto.XMinimum);
                }
                if ( channelSettingInfoDto.XMaximum != null ) {
                    this.XMaximum = NumberInfo.FetchAsChild(channelSettingInfoDto.XMaximum);
                }
                if ( channelSettingInfoDto.YMinimum != null ) {
                    this.YMinimum = NumberInfo.FetchAsChild(channelSettingInfoDto.YMinimum);
                }
                if ( channelSettingInfoDto.YMaximum != null ) {
                    this.YMaximum = NumberInfo.FetchAsChild(channelSettingInfoDto.YMaximum);
                }
            }
        }

        /// <summary>
        /// Writes the current state into a DTO the caller supplies, the reverse of Child_Fetch. A
        /// null DTO throws ArgumentNullException.
        /// </summary>
        public void Save(ChannelSettingInfoDto channelSettingInfoDto) {
            if ( channelSettingInfoDto == null ) throw new ArgumentNullException("channelSettingInfoDto");

            channelSettingInfoDto.ChannelNumber = this.ChannelNumber;
            // Reuses a nested DTO that already exists and creates one only when it is missing.
            // When the child itself is null, the DTO's existing entry is left untouched.
            if ( this.XAddress != null ) {
                if ( channelSettingInfoDto.XAddress == null ) {
                    channelSettingInfoDto.XAddress = new AddressInfoDto();
                }
                this.XAddress.Save(channelSettingInfoDto.XAddress);
            }
            channelSettingInfoDto.UseYAddress = this.UseYAddress;
            if ( this.YAddress != null ) {
                if ( channelSettingInfoDto.YAddress == null ) {
                    channelSettingInfoDto.YAddress = new AddressInfoDto();
                }
                this.YAddress.Save(channelSettingInfoDto.YAddress);
            }
            // DataType, DotType and LineDashStyle are converted with ToDto; the other values are
            // copied as they are.
            channelSettingInfoDto.DataType = this.DataType.ToDto();
            channelSettingInfoDto.Remark = this.Remark;
            channelSettingInfoDto.UseDotMark = this.UseDotMark;
            channelSettingInfoDto.DotColor = this.DotColor;
            channelSettingInfoDto.DotSize = this.DotSize;
            channelSettingInfoDto.DotType = this.DotType.ToDto();
            channelSettingInfoDto.UseDrawLine = this.UseDrawLine;
            channelSettingInfoDto.LineColor = this.LineColor;
            channelSettingInfoDto.LineWidth = this.LineWidth;
            channelSettingInfoDto.LineDashStyle = this.LineDashStyle.ToDto();
            channelSettingInfoDto.UseXProjection = this.UseXProjection;
            channelSettingInfoDto.UseYProjection = this.UseYProjection;
            // The four limits follow the same pattern as the addresses, each delegating to
            // NumberInfo.Save on its own nested DTO.
            if ( this.XMinimum != null ) {
                if ( channelSettingInfoDto.XMinimum == null ) {
                    channelSettingInfoDto.XMinimum = new NumberInfoDto();
                }
                this.XMinimum.Save(channelSettingInfoDto.XMinimum);
            }
            if ( this.XMaximum != null ) {
                if ( channelSettingInfoDto.XMaximum == null ) {
                    channelSettingInfoDto.XMaximum = new NumberInfoDto();
                }
                this.XMaximum.Save(channelSettingInfoDto.XMaximum);
            }
            if ( this.YMinimum != null ) {
                if ( channelSettingInfoDto.YMinimum == null ) {
                    channelSettingInfoDto.YMinimum = new NumberInfoDto();
                }
                this.YMinimum.Save(channelSettingInfoDto.YMinimum);
            }
            if ( this.YMaximum != null ) {
                if ( channelSettingInfoDto.YMaximum == null ) {
                    channelSettingInfoDto.YMaximum = new NumberInfoDto();
                }
                this.YMaximum.Save(channelSettingInfoDto.YMaximum);
            }
        }
        #endregion
    }
}
