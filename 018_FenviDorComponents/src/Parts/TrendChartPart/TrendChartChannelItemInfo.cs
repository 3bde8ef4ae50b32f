/*
 * Holds the settings of one trend-chart channel item as a CSLA child object: an on/off switch,
 * source address text, dot-mark and line styling, a Minimun/Maximun range, an optional address
 * that drives the line colour, and two addresses used for statistics. Child_Create fills in
 * defaults, while FetchAsChild goes through the data portal to Child_Fetch, which upgrades older
 * DTOs by their Version before copying them in; Save writes everything back into a DTO and stamps
 * Version 2. Creation, fetch and deserialization all end in Init, which listens to the two
 * DataInfo range children so that edits inside them recheck the range rules. The switch properties
 * IsUse, IsLine, UseDynamicLineColor and UseStatistics decide whether the dependent properties are
 * effective, are validated and are re-announced when those switches change.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Models.Rules;
using FenviDor.Reference;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    /// 趋势图通道条目信息。
    /// </summary>
    /// <remarks>
    /// 用于描述趋势图通道条目的信息。
    /// </remarks>
    [Serializable]
    public class TrendChartChannelItemInfo : XmlModelBase<TrendChartChannelItemInfo>, ITrendChartChannelItemModel
    {
        #region 属性定义

        public static readonly PropertyInfo<int> IdProperty = RegisterProperty<int>(c => c.Id);
        public int Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        /// <summary>
        /// Master switch for the item: while it is false, IsPropertyEffective reports Minimun,
        /// Maximun and all three addresses as not effective, and the range rules skip their checks.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseProperty = RegisterProperty<bool>(c => c.IsUse);
        public bool IsUse
        {
            get { return GetProperty(IsUseProperty); }
            set { SetProperty(IsUseProperty, value); }
        }

        public static readonly PropertyInfo<string> AddressProperty = RegisterProperty<string>(c => c.Address);
        public string Address
        {
            get { return GetProperty(AddressProperty); }
            set { SetProperty(AddressProperty, value); }
        }

        public static readonly PropertyInfo<string> DataTypeProperty = RegisterProperty<string>(c => c.DataType);
        public string DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        public static readonly PropertyInfo<int> WordCountProperty = RegisterProperty<int>(c => c.WordCount);
        public int WordCount
        {
            get { return GetProperty(WordCountProperty); }
            set { SetProperty(WordCountProperty, value); }
        }

        public static readonly PropertyInfo<string> NoteProperty = RegisterProperty<string>(c => c.Note);
        public string Note
        {
            get { return GetProperty(NoteProperty); }
            set { SetProperty(NoteProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsDotMarkProperty = RegisterProperty<bool>(c => c.IsDotMark);
        public bool IsDotMark
        {
            get { return GetProperty(IsDotMarkProperty); }
            set { SetProperty(IsDotMarkProperty, value); }
        }

        public static readonly PropertyInfo<string> DotMarkColorProperty = RegisterProperty<string>(c => c.DotMarkColor);
        public string DotMarkColor
        {
            get { return GetProperty(DotMarkColorProperty); }
            set { SetProperty(DotMarkColorProperty, value); }
        }

        public static readonly PropertyInfo<int> DotMarkSizeProperty = RegisterProperty<int>(c => c.DotMarkSize);
        public int DotMarkSize
        {
            get { return GetProperty(DotMarkSizeProperty); }
            set { SetProperty(DotMarkSizeProperty, value); }
        }

        public static readonly PropertyInfo<GraphicsDesigner.Presentation.Shapes.PointType> DotMarkTypeProperty = RegisterProperty<GraphicsDesigner.Presentation.Shapes.PointType>(c => c.DotMarkType);
        public GraphicsDesigner.Presentation.Shapes.PointType DotMarkType
        {
            get { return GetProperty(DotMarkTypeProperty); }
            set { SetProperty(DotMarkTypeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsLineProperty = RegisterProperty<bool>(c => c.IsLine);
        public bool IsLine
        {
            get { return GetProperty(IsLineProperty); }
            set { SetProperty(IsLineProperty, value); }
        }

        public static readonly PropertyInfo<string> LineColorProperty = RegisterProperty<string>(c => c.LineColor);
        public string LineColor
        {
            get { return GetProperty(LineColorProperty); }
            set { SetProperty(LineColorProperty, value); }
        }

        public static readonly PropertyInfo<double> LineWidthProperty = RegisterProperty<double>(c => c.LineWidth);
        public double LineWidth
        {
            get { return GetProperty(LineWidthProperty); }
            set { SetProperty(LineWidthProperty, value); }
        }

        public static readonly PropertyInfo<GraphicsDesigner.Presentation.Media.DashStyleType> LineTypeProperty = RegisterProperty<GraphicsDesigner.Presentation.Media.DashStyleType>(c => c.LineType);
        public GraphicsDesigner.Presentation.Media.DashStyleType LineType
        {
            get { return GetProperty(LineTypeProperty); }
            set { SetProperty(LineTypeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsXAxisProjectionProperty = RegisterProperty<bool>(c => c.IsXAxisProjection);
        public bool IsXAxisProjection
        {
            get { return GetProperty(IsXAxisProjectionProperty); }
            set { SetProperty(IsXAxisProjectionProperty, value); }
        }

        /// <summary>
        /// Lower end of the channel's range, held as a child DataInfo that is either a Constant
        /// string or a Variable. Only creation and fetch replace it, which is why the setter is
        /// private, and Init listens to its PropertyChanged.
        /// </summary>
        public static readonly PropertyInfo<DataInfo> MinimunProperty = RegisterProperty<DataInfo>(c => c.Minimun, RelationshipTypes.Child);
        public DataInfo Minimun
        {
            get { return GetProperty(MinimunProperty); }
            private set { SetProperty(MinimunProperty, value); }
        }

        /// <summary>
        /// Upper end of the range, paired with Minimun; when both ends are constants, the rules
        /// require it to be greater than Minimun.
        /// </summary>
        public static readonly PropertyInfo<DataInfo> MaximunProperty = RegisterProperty<DataInfo>(c => c.Maximun, RelationshipTypes.Child);
        public DataInfo Maximun
        {
            get { return GetProperty(MaximunProperty); }
            private set { SetProperty(MaximunProperty, value); }
        }

        /// <summary>
        /// Switch for colouring the line from DynamicLineColorAddress; changing it re-announces
        /// that address and reruns its rules.
        /// </summary>
        public static readonly PropertyInfo<bool> UseDynamicLineColorProperty = RegisterProperty<bool>(c => c.UseDynamicLineColor);
        public bool UseDynamicLineColor
        {
            get { return GetProperty(UseDynamicLineColorProperty); }
            set { SetProperty(UseDynamicLineColorProperty, value); }
        }

        /// <summary>
        /// Address used while UseDynamicLineColor is on; it counts only while IsUse, IsLine and
        /// UseDynamicLineColor are all true.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> DynamicLineColorAddressProperty = RegisterProperty<AddressInfo>(c => c.DynamicLineColorAddress);
        public AddressInfo DynamicLineColorAddress
        {
            get { return GetProperty(DynamicLineColorAddressProperty); }
            set { SetProperty(DynamicLineColorAddressProperty, value); }
        }

        /// <summary>
        /// Switch for the two statistics addresses below; changing it re-announces both of them.
        /// </summary>
        public static readonly PropertyInfo<bool> UseStatisticsProperty = RegisterProperty<bool>(c => c.UseStatistics);
        public bool UseStatistics
        {
            get { return GetProperty(UseStatisticsProperty); }
            set { SetProperty(UseStatisticsProperty, value); }
        }

        /// <summary>
        /// Address for the statistics minimum. It is effective only while both UseStatistics and
        /// IsUse are true, and new and upgraded items hide its data type choice.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> MinValueAddressProperty = RegisterProperty<AddressInfo>(c => c.MinValueAddress, RelationshipTypes.Child);
        [NotNull]
        public AddressInfo MinValueAddress
        {
            get { return GetProperty(MinValueAddressProperty); }
            private set { SetProperty(MinValueAddressProperty, value); }
        }

        /// <summary>
        /// Address for the statistics maximum, governed by the same switches as MinValueAddress.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> MaxValueAddressProperty = RegisterProperty<AddressInfo>(c => c.MaxValueAddress, RelationshipTypes.Child);
        [NotNull]
        public AddressInfo MaxValueAddress
        {
            get { return GetProperty(MaxValueAddressProperty); }
            private set { SetProperty(MaxValueAddressProperty, value); }
        }

        #endregion


        #region ITrendChartChannelItemModel

        /// <summary>
        /// The explicit interface members hand out the same child objects under the interface types
        /// IDataModel and IWritableAddress, read-only, so interface users cannot swap the children.
        /// </summary>
        IDataModel ITrendChartChannelItemModel.Minimun
        {
            get { return Minimun; }
        }

        IDataModel ITrendChartChannelItemModel.Maximun
        {
            get { return Maximun; }
        }

        IWritableAddress ITrendChartChannelItemModel.DynamicLineColorAddress
        {
            get { return DynamicLineColorAddress; }
        }

        IWritableAddress ITrendChartChannelItemModel.MinValueAddress
        {
            get { return MinValueAddress; }
        }

        IWritableAddress ITrendChartChannelItemModel.MaxValueAddress
        {
            get { return MaxValueAddress; }
        }

        #endregion


        #region 构造

        /// <summary>
        /// Default state for a new item: blue dot and line, dot size 10, line width 1, and a
        /// constant range from 0 to 100, which passes the rule that Minimun must be below Maximun.
        /// </summary>
        protected override void Child_Create()
        {
            // CSLA's BypassPropertyChecks lets the defaults go in without running rules or raising
            // change notices for each property.
            using (BypassPropertyChecks)
            {
                DotMarkColor = "Blue";
                DotMarkSize = 10;
                IsLine = true;
                LineColor = "Blue";
                LineWidth = 1;

                Minimun = DataInfo.CreateAsChild();
                Minimun.Type = NumberType.Constant;
                Minimun.Constant = "0";
                Maximun = DataInfo.CreateAsChild();
                Maximun.Type = NumberType.Constant;
                Maximun.Constant = "100";

                // All three address children start from a word address built by
                // AddressInfoDto.GetWordAddress; the two statistics addresses also hide their data
                // type.
                DynamicLineColorAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());

                MinValueAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
                MinValueAddress.DataTypeIsVisible = false;
                MaxValueAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
                MaxValueAddress.DataTypeIsVisible = false;

                // Init has to run after the children exist, because it subscribes to the Minimun
                // and Maximun objects assigned just above.
                Init();
            }
            // Called after the defaults are in place, so the base creation logic works on the
            // finished object.
            base.Child_Create();
        }

        /// <summary>
        /// Reached at the end of Child_Fetch, once the fetched children are assigned, so the
        /// handlers attach to the new DataInfo objects.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            Init();
        }

        /// <summary>
        /// Re-subscribes after deserialization, so a deserialized copy also rechecks its range when
        /// a child changes.
        /// </summary>
        protected override void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            base.OnDeserialized(context);
            Init();
        }

        /// <summary>
        /// Connects edits inside the two range children to the handlers below; each call adds one
        /// subscription to whichever objects Minimun and Maximun hold at that moment.
        /// </summary>
        private void Init()
        {
            Minimun.PropertyChanged += Minimun_PropertyChanged;
            Maximun.PropertyChanged += Maximun_PropertyChanged;
        }

        #endregion


        #region 属性

        /// <summary>
        /// Widens a change notice to the properties that depend on it. Toggling IsUse, IsLine or
        /// UseDynamicLineColor also announces DynamicLineColorAddress, and toggling UseStatistics
        /// announces both statistics addresses, so views and rules tied to them refresh. The nested
        /// calls re-enter this override with an address property, which matches no branch and goes
        /// straight to the base, so no loop arises.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            if (property == IsUseProperty || property == IsLineProperty || property == UseDynamicLineColorProperty)
            {
                PropertyHasChanged(DynamicLineColorAddressProperty);
            }

            if (property == UseStatisticsProperty)
            {
                PropertyHasChanged(MinValueAddressProperty);
                PropertyHasChanged(MaxValueAddressProperty);
            }

            base.PropertyHasChanged(property);
        }

        /// <summary>
        /// Turns edits inside the address children into changes of the owning property, but only
        /// for names that change what the address refers to. The colour address reacts to
        /// Abbreviation, Id and AddressType, while the statistics addresses react only to
        /// Abbreviation. An empty property name, which by INotifyPropertyChanged convention means
        /// that every property changed, is accepted for all three.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Events without a child object or without property-change arguments pass straight
            // through to the base.
            if (e.ChildObject != null && e.PropertyChangedArgs != null)
            {
                if (e.ChildObject == DynamicLineColorAddress)
                {
                    if (e.PropertyChangedArgs.PropertyName == "Abbreviation" ||
                        e.PropertyChangedArgs.PropertyName == "Id" ||
                        e.PropertyChangedArgs.PropertyName == "AddressType" ||
                        (e.PropertyChangedArgs.PropertyName == string.Empty))
                    {
                        PropertyHasChanged(DynamicLineColorAddressProperty);
                    }
                }

                if (e.ChildObject == MinValueAddress)
                {
                    if (e.PropertyChangedArgs.PropertyName == "Abbreviation" ||
                        (e.PropertyChangedArgs.PropertyName == string.Empty))
                    {
                        PropertyHasChanged(MinValueAddressProperty);
                    }
                }

                if (e.ChildObject == MaxValueAddress)
                {
                    if (e.PropertyChangedArgs.PropertyName == "Abbreviation" ||
                        (e.PropertyChangedArgs.PropertyName == string.Empty))
                    {
                        PropertyHasChanged(MaxValueAddressProperty);
                    }
                }
            }
            // The base is called last in every case, whatever was forwarded above.
            base.OnChildChanged(e);
        }

        #endregion


        #region 事件

        /// <summary>
        /// Any change inside Minimun rechecks both ends, because the range rules compare the two;
        /// without the second call, an error on Maximun would stay after Minimun was corrected. The
        /// end that changed is checked first.
        /// </summary>
        private void Minimun_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(MinimunProperty);
            CheckRulesAndNotifyChanged(MaximunProperty);
        }

        /// <summary>
        /// Mirror of the handler above, checking Maximun first.
        /// </summary>
        private void Maximun_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(MaximunProperty);
            CheckRulesAndNotifyChanged(MinimunProperty);
        }

        #endregion


        #region 验证

        /// <summary>
        /// 校验规则。
        /// </summary>
        /// <remarks>
        /// 可用于业务类触发规则开始检测。
        /// </remarks>
        public void CheckRules()
        {
            // Runs all registered rules of this object at once, unlike the per-property checks
            // that changes trigger.
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// A Dependency reruns the rules of the dependent property whenever the primary property
        /// changes. IsUse reruns the Minimun and Maximun range rules and the colour-address rule,
        /// Minimun and Maximun rerun each other, and IsLine and UseDynamicLineColor rerun the
        /// colour-address rule. Each CheckAddressValidRule receives the same switch list that
        /// IsPropertyEffective combines for that address.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            BusinessRules.AddRule(new Dependency(IsUseProperty, MinimunProperty));
            AddMinimunBusinessRule();

            BusinessRules.AddRule(new Dependency(IsUseProperty, MaximunProperty));
            AddMaximunBusinessRule();

            // The two-way dependency keeps the error on both ends in step when only one end is set
            // through its property.
            BusinessRules.AddRule(new Dependency(MaximunProperty, MinimunProperty));
            BusinessRules.AddRule(new Dependency(MinimunProperty, MaximunProperty));

            BusinessRules.AddRule(new Dependency(UseDynamicLineColorProperty, DynamicLineColorAddressProperty));
            BusinessRules.AddRule(new Dependency(IsLineProperty, DynamicLineColorAddressProperty));
            BusinessRules.AddRule(new Dependency(IsUseProperty, DynamicLineColorAddressProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(DynamicLineColorAddressProperty, new[] { UseDynamicLineColorProperty, IsLineProperty, IsUseProperty }));
            BusinessRules.AddRule(new CheckAddressValidRule(MinValueAddressProperty, new[] { UseStatisticsProperty, IsUseProperty }));
            BusinessRules.AddRule(new CheckAddressValidRule(MaxValueAddressProperty, new[] { UseStatisticsProperty, IsUseProperty }));
        }

        /// <summary>
        /// Rule for Minimun, with the same body as the Maximun rule so that the same error shows on
        /// both properties. It checks only while IsUse is true.
        /// </summary>
        private void AddMinimunBusinessRule()
        {
            var parentRule = new Lambda(MinimunProperty, t =>
            {
                var tag = (TrendChartChannelItemInfo)t.Target;
                if (tag.IsUse)
                {
                    // When both ends are constants, their strings are parsed as double, and equal
                    // or reversed values fail. For example, Minimun "100" and Maximun "100" give
                    // 100 >= 100 and add CompareTwoDataModel, while 0 and 100 pass.
                    if (tag.Minimun.Type == NumberType.Constant && tag.Maximun.Type == NumberType.Constant
                        && double.Parse(tag.Minimun.Constant) >= double.Parse(tag.Maximun.Constant))
                    {
                        t.AddErrorResult(TrendChartChannelItemChecker.CompareTwoDataModel);
                    }

                    // When both ends are variables, they conflict if their Variable abbreviations
                    // are equal, which adds AddressConflicted. A constant end paired with a
                    // variable end is not compared.
                    if (tag.Minimun.Type == NumberType.Variable && tag.Maximun.Type == NumberType.Variable
                        && tag.Minimun.Variable.Abbreviation == tag.Maximun.Variable.Abbreviation)
                    {
                        t.AddErrorResult(TrendChartScaleChecker.AddressConflicted());
                    }
                }
            });
            BusinessRules.AddRule(parentRule);
        }

        /// <summary>
        /// Same checks as the Minimun rule, registered for Maximun so that the error appears on
        /// this property as well.
        /// </summary>
        private void AddMaximunBusinessRule()
        {
            var parentRule = new Lambda(MaximunProperty, t =>
            {
                var tag = (TrendChartChannelItemInfo)t.Target;
                if (tag.IsUse)
                {
                    if (tag.Minimun.Type == NumberType.Constant && tag.Maximun.Type == NumberType.Constant
                        && double.Parse(tag.Minimun.Constant) >= double.Parse(tag.Maximun.Constant))
                    {
                        t.AddErrorResult(TrendChartChannelItemChecker.CompareTwoDataModel);
                    }

                    if (tag.Minimun.Type == NumberType.Variable && tag.Maximun.Type == NumberType.Variable
                        && tag.Minimun.Variable.Abbreviation == tag.Maximun.Variable.Abbreviation)
                    {
                        t.AddErrorResult(TrendChartScaleChecker.AddressConflicted());
                    }
                }
            });
            BusinessRules.AddRule(parentRule);
        }

        /// <summary>
        /// Records which switch properties each property depends on. Minimun and Maximun depend on
        /// IsUse alone, with no reference type, while the three addresses are marked as address
        /// references governed by the same switch lists that the rules and IsPropertyEffective use.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(MaximunProperty, IsUseProperty, null));
            referenceRelations.Add(new ReferenceRelationInfo(MinimunProperty, IsUseProperty, null));

            referenceRelations.Add(new ReferenceRelationInfo(DynamicLineColorAddressProperty,
                new[] { UseDynamicLineColorProperty, IsLineProperty, IsUseProperty },
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(MinValueAddressProperty,
                new[] { UseStatisticsProperty, IsUseProperty },
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(MaxValueAddressProperty,
                new[] { UseStatisticsProperty, IsUseProperty },
                ReferenceTypes.Address));
        }

        /// <summary>
        /// Tells whether a property currently matters, given the switches; every switch in a list
        /// must be true. For example, IsUse true, IsLine true and UseDynamicLineColor false make
        /// DynamicLineColorAddress not effective, and IsUse false makes Minimun, Maximun and all
        /// three addresses not effective. Other properties get the base answer.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (MinimunProperty == property)
            {
                return IsUse;
            }
            if (MaximunProperty == property)
            {
                return IsUse;
            }
            if (DynamicLineColorAddressProperty == property)
            {
                return IsUse && IsLine && UseDynamicLineColor;
            }
            if (property == MinValueAddressProperty || property == MaxValueAddressProperty)
            {
                return UseStatistics && IsUse;
            }

            return base.IsPropertyEffective(property);
        }

        #endregion


        #region Fetch & Save

        /// <summary>
        /// Builds an item from a DTO through the CSLA data portal, which creates the object and
        /// runs the private Child_Fetch with this DTO.
        /// </summary>
        public static TrendChartChannelItemInfo FetchAsChild(TrendChartChannelItemInfoDto trendChartChannelItemInfoDto)
        {
            return DataPortal.FetchChild<TrendChartChannelItemInfo>(trendChartChannelItemInfoDto);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(TrendChartChannelItemInfoDto trendChartChannelItemInfoDto)
        {
            // A null DTO is rejected before anything is read from it.
            if (trendChartChannelItemInfoDto == null)
            {
                throw new ArgumentNullException("trendChartChannelItemInfoDto");
            }

            // Upgrades older DTO layouts in place, so the caller's DTO is changed. Version 0 goes
            // through both blocks, Version 1 only through the statistics block, and Version 2, the
            // value Save writes, through neither. The missing settings are filled with the switch
            // off and a fresh word address.
            if (trendChartChannelItemInfoDto.Version < 1)
            {
                trendChartChannelItemInfoDto.UseDynamicLineColor = false;
                trendChartChannelItemInfoDto.DynamicLineColorAddress = AddressInfoDto.GetWordAddress();
            }
            if (trendChartChannelItemInfoDto.Version < 2)
            {
                trendChartChannelItemInfoDto.UseStatistics = false;
                trendChartChannelItemInfoDto.MinValueAddress = AddressInfoDto.GetWordAddress();
                trendChartChannelItemInfoDto.MinValueAddress.DataTypeIsVisible = false;
                trendChartChannelItemInfoDto.MaxValueAddress = AddressInfoDto.GetWordAddress();
                trendChartChannelItemInfoDto.MaxValueAddress.DataTypeIsVisible = false;
            }

            using (BypassPropertyChecks)
            {
                Id = trendChartChannelItemInfoDto.Id;
                IsUse = trendChartChannelItemInfoDto.IsUse;
                Address = trendChartChannelItemInfoDto.Address;
                DataType = trendChartChannelItemInfoDto.DataType;
                WordCount = trendChartChannelItemInfoDto.WordCount;
                Note = trendChartChannelItemInfoDto.Note;
                IsDotMark = trendChartChannelItemInfoDto.IsDotMark;
                DotMarkColor = trendChartChannelItemInfoDto.DotMarkColor;
                DotMarkSize = trendChartChannelItemInfoDto.DotMarkSize;
                // Enum values are converted from their DTO form with FromDto, matching the ToDto
                // calls in Save.
                DotMarkType = trendChartChannelItemInfoDto.DotMarkType.FromDto();
                IsLine = trendChartChannelItemInfoDto.IsLine;
                LineColor = trendChartChannelItemInfoDto.LineColor;
                LineWidth = trendChartChannelItemInfoDto.LineWidth;
                LineType = trendChartChannelItemInfoDto.LineType.FromDto();
                IsXAxisProjection = trendChartChannelItemInfoDto.IsXAxisProjection;
                // Each range child is built from its part of the DTO only when that part is
                // present.
                if (trendChartChannelItemInfoDto.Minimun != null)
                {
                    Minimun = DataInfo.FetchAsChild(trendChartChannelItemInfoDto.Minimun);
                }
                if (trendChartChannelItemInfoDto.Maximun != null)
                {
                    Maximun = DataInfo.FetchAsChild(trendChartChannelItemInfoDto.Maximun);
                }

                UseDynamicLineColor = trendChartChannelItemInfoDto.UseDynamicLineColor;
                // For DTOs below Version 1, this address was filled in by the upgrade step above.
                DynamicLineColorAddress = AddressInfo.FetchAsChild(trendChartChannelItemInfoDto.DynamicLineColorAddress);

                UseStatistics = trendChartChannelItemInfoDto.UseStatistics;
                if (trendChartChannelItemInfoDto.MinValueAddress != null)
                {
                    MinValueAddress = AddressInfo.FetchAsChild(trendChartChannelItemInfoDto.MinValueAddress);
                }
                if (trendChartChannelItemInfoDto.MaxValueAddress != null)
                {
                    MaxValueAddress = AddressInfo.FetchAsChild(trendChartChannelItemInfoDto.MaxValueAddress);
                }
            }

            // Called outside the bypass block and after every child is assigned, so Init
            // subscribes to the fetched Minimun and Maximun.
            OnFetched();
        }

        /// <summary>
        /// Copies the item into a DTO the caller supplies, reusing child DTOs already present and
        /// creating new ones only where they are null, so the DTO ends up in the current layout.
        /// </summary>
        public void Save(TrendChartChannelItemInfoDto trendChartChannelItemInfoDto)
        {
            if (trendChartChannelItemInfoDto == null)
            {
                throw new ArgumentNullException("trendChartChannelItemInfoDto");
            }

            trendChartChannelItemInfoDto.Id = Id;
            trendChartChannelItemInfoDto.IsUse = IsUse;
            trendChartChannelItemInfoDto.Address = Address;
            trendChartChannelItemInfoDto.DataType = DataType;
            trendChartChannelItemInfoDto.WordCount = WordCount;
            trendChartChannelItemInfoDto.Note = Note;
            trendChartChannelItemInfoDto.IsDotMark = IsDotMark;
            trendChartChannelItemInfoDto.DotMarkColor = DotMarkColor;
            trendChartChannelItemInfoDto.DotMarkSize = DotMarkSize;
            trendChartChannelItemInfoDto.DotMarkType = DotMarkType.ToDto();
            trendChartChannelItemInfoDto.IsLine = IsLine;
            trendChartChannelItemInfoDto.LineColor = LineColor;
            trendChartChannelItemInfoDto.LineWidth = LineWidth;
            trendChartChannelItemInfoDto.LineType = LineType.ToDto();
            trendChartChannelItemInfoDto.IsXAxisProjection = IsXAxisProjection;
            // Range children are written only when they exist; an empty slot gets a new
            // DataInfoDto for the child's own Save to fill.
            if (Minimun != null)
            {
                if (trendChartChannelItemInfoDto.Minimun == null)
                {
                    trendChartChannelItemInfoDto.Minimun = new DataInfoDto();
                }
                Minimun.Save(trendChartChannelItemInfoDto.Minimun);
            }
            if (Maximun != null)
            {
                if (trendChartChannelItemInfoDto.Maximun == null)
                {
                    trendChartChannelItemInfoDto.Maximun = new DataInfoDto();
                }
                Maximun.Save(trendChartChannelItemInfoDto.Maximun);
            }
            
            trendChartChannelItemInfoDto.UseDynamicLineColor = UseDynamicLineColor;
            if (DynamicLineColorAddress != null)
            {
                if (trendChartChannelItemInfoDto.DynamicLineColorAddress == null)
                {
                    // A missing address slot starts as a word address and is then overwritten by
                    // the child's Save.
                    trendChartChannelItemInfoDto.DynamicLineColorAddress = AddressInfoDto.GetWordAddress();
                }
                DynamicLineColorAddress.Save(trendChartChannelItemInfoDto.DynamicLineColorAddress);
            }

            trendChartChannelItemInfoDto.UseStatistics = UseStatistics;
            // The statistics slots are filled the same way, and these two children are saved
            // without a null check, as their NotNull marking expects.
            if (trendChartChannelItemInfoDto.MinValueAddress == null)
            {
                trendChartChannelItemInfoDto.MinValueAddress = AddressInfoDto.GetWordAddress();
            }
            MinValueAddress.Save(trendChartChannelItemInfoDto.MinValueAddress);
            if (trendChartChannelItemInfoDto.MaxValueAddress == null)
            {
                trendChartChannelItemInfoDto.MaxValueAddress = AddressInfoDto.GetWordAddress();
            }
            MaxValueAddress.Save(trendChartChannelItemInfoDto.MaxValueAddress);

            // Stamps the current layout, so a later Child_Fetch of this DTO skips both upgrade
            // blocks.
            trendChartChannelItemInfoDto.Version = 2;
        }

        #endregion
    }
}
