/*
 * Holds the runtime display settings for a data block's scale. These cover the background and
 * scale-area colours, the X and Y axis ticks, grid lines, label fonts and digits, and where the Y
 * range comes from: channel values or custom Minimum and Maximum numbers. Every setting is a CSLA
 * managed property, so assignments go through SetProperty and reach the OnPropertyChanged override
 * below. New instances come either from CreateAsChild, where Child_Create fills in defaults, or
 * from FetchAsChild, where Child_Fetch copies a DataBlockScaleInfoDto. Save writes the same fields
 * back to a DTO. Two lambda rules keep the custom Y range consistent and are re-run whenever
 * MinMaxType, Minimum or Maximum changes.
 */
using System;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using CommonRules = Csla.Rules.CommonRules;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Number;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using System.Collections.Generic;
using FenviDor.GraphicsDesigner.Presentation.Media;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.DataBlockPart
{
    /// <summary>
    /// 数据块——比例运行时显示信息。
    /// </summary>
    [Serializable]
    public class DataBlockScaleInfo : XmlModelBase<DataBlockScaleInfo>, IDataBlockScaleModel
    {
        #region 属性注册

        /// <summary>
        /// Each static registration ties a PropertyInfo to the public property named in the lambda.
        /// GetProperty and SetProperty in the accessors below use these keys to read and write the
        /// managed field, and the rules, reference relations and IsPropertyEffective compare
        /// against the same PropertyInfo instances.
        /// </summary>
        public static readonly PropertyInfo<bool> IsBackgroundColorProperty = RegisterProperty<bool>(c => c.IsBackgroundColor);
        public static readonly PropertyInfo<string> BackgroundColorProperty = RegisterProperty<string>(c => c.BackgroundColor);
        public static readonly PropertyInfo<bool> IsScaleAeraColorProperty = RegisterProperty<bool>(c => c.IsScaleAeraColor);
        public static readonly PropertyInfo<string> ScaleAeraColorProperty = RegisterProperty<string>(c => c.ScaleAeraColor);
        public static readonly PropertyInfo<bool> IsXAxisScaleProperty = RegisterProperty<bool>(c => c.IsXAxisScale);
        /// <summary>
        /// Bisection values are plain ints with no range rule here, so zero or negative counts are
        /// stored and saved as given; Child_Create starts both main counts at 5 and both sub counts
        /// at 2.
        /// </summary>
        public static readonly PropertyInfo<int> XMainScaleBisectionProperty = RegisterProperty<int>(c => c.XMainScaleBisection);
        public static readonly PropertyInfo<int> XMainScaleLengthProperty = RegisterProperty<int>(c => c.XMainScaleLength);
        public static readonly PropertyInfo<string> XAxisColorProperty = RegisterProperty<string>(c => c.XAxisColor);
        public static readonly PropertyInfo<bool> IsXAxisSubScaleProperty = RegisterProperty<bool>(c => c.IsXAxisSubScale);
        public static readonly PropertyInfo<int> XSubScaleBisectionProperty = RegisterProperty<int>(c => c.XSubScaleBisection);
        public static readonly PropertyInfo<int> XSubScaleLengthProperty = RegisterProperty<int>(c => c.XSubScaleLength);
        public static readonly PropertyInfo<bool> IsXShowGirdProperty = RegisterProperty<bool>(c => c.IsXShowGird);
        public static readonly PropertyInfo<string> XGridColorProperty = RegisterProperty<string>(c => c.XGridColor);
        /// <summary>
        /// Grid widths are doubles while tick lengths are ints; Child_Create sets both grid widths
        /// to 1 and the main and sub tick lengths to 12 and 8.
        /// </summary>
        public static readonly PropertyInfo<double> XGridWidthProperty = RegisterProperty<double>(c => c.XGridWidth);
        public static readonly PropertyInfo<DashStyleType> XGridTypeProperty = RegisterProperty<DashStyleType>(c => c.XGridType);
        public static readonly PropertyInfo<bool> IsXMarkProperty = RegisterProperty<bool>(c => c.IsXMark);
        public static readonly PropertyInfo<FontInfo> XFontInfoProperty = RegisterProperty<FontInfo>(c => c.XFontInfo);
        public static readonly PropertyInfo<bool> IsYAxisScaleProperty = RegisterProperty<bool>(c => c.IsYAxisScale);
        public static readonly PropertyInfo<int> YMainScaleBisectionProperty = RegisterProperty<int>(c => c.YMainScaleBisection);
        public static readonly PropertyInfo<int> YMainScaleLengthProperty = RegisterProperty<int>(c => c.YMainScaleLength);
        public static readonly PropertyInfo<string> YAxisColorProperty = RegisterProperty<string>(c => c.YAxisColor);
        public static readonly PropertyInfo<bool> IsYAxisSubScaleProperty = RegisterProperty<bool>(c => c.IsYAxisSubScale);
        public static readonly PropertyInfo<int> YSubScaleBisectionProperty = RegisterProperty<int>(c => c.YSubScaleBisection);
        public static readonly PropertyInfo<int> YSubScaleLengthProperty = RegisterProperty<int>(c => c.YSubScaleLength);
        public static readonly PropertyInfo<bool> IsYShowGirdProperty = RegisterProperty<bool>(c => c.IsYShowGird);
        public static readonly PropertyInfo<string> YGridColorProperty = RegisterProperty<string>(c => c.YGridColor);
        public static readonly PropertyInfo<double> YGridWidthProperty = RegisterProperty<double>(c => c.YGridWidth);
        public static readonly PropertyInfo<DashStyleType> YGridTypeProperty = RegisterProperty<DashStyleType>(c => c.YGridType);
        public static readonly PropertyInfo<bool> IsYMarkProperty = RegisterProperty<bool>(c => c.IsYMark);
        /// <summary>
        /// YInteger and YDecimal are digit counts for the Y labels; Child_Create sets YInteger to 3
        /// and leaves YDecimal at its registered default.
        /// </summary>
        public static readonly PropertyInfo<int> YIntegerProperty = RegisterProperty<int>(c => c.YInteger);
        public static readonly PropertyInfo<int> YDecimalProperty = RegisterProperty<int>(c => c.YDecimal);
        public static readonly PropertyInfo<FontInfo> YFontInfoProperty = RegisterProperty<FontInfo>(c => c.YFontInfo);
        /// <summary>
        /// MinMaxType decides whether the custom Minimum and Maximum are validated and effective;
        /// only DataBlockScaleMinMaxType.CustomSet turns them on, together with IsYAxisScale.
        /// </summary>
        public static readonly PropertyInfo<DataBlockScaleMinMaxType> MinMaxTypeProperty = RegisterProperty<DataBlockScaleMinMaxType>(c => c.MinMaxType);
        public static readonly PropertyInfo<int> ChannelIdProperty = RegisterProperty<int>(c => c.ChannelId);
        public static readonly PropertyInfo<double> ChannelMaxValueProperty = RegisterProperty<double>(c => c.ChannelMaxValue);
        public static readonly PropertyInfo<NumberType> ChannelMaxValueTypeProperty = RegisterProperty<NumberType>(c => c.ChannelMaxValueType);
        public static readonly PropertyInfo<DataType> ChannelDataTypeProperty = RegisterProperty<DataType>(c => c.ChannelDataType);
        public static readonly PropertyInfo<double> ChannelMinValueProperty = RegisterProperty<double>(c => c.ChannelMinValue);
        public static readonly PropertyInfo<NumberType> ChannelMinValueTypeProperty = RegisterProperty<NumberType>(c => c.ChannelMinValueType);
        /// <summary>
        /// Minimum and Maximum hold NumberInfo children rather than plain numbers, so edits inside
        /// them arrive through OnChildChanged, not through their own setters.
        /// </summary>
        public static readonly PropertyInfo<NumberInfo> MinimumProperty = RegisterProperty<NumberInfo>(c => c.Minimum);
        public static readonly PropertyInfo<NumberInfo> MaximumProperty = RegisterProperty<NumberInfo>(c => c.Maximum);

        #endregion

        /// <summary>
        /// 是否显示比例尺背景色。
        /// </summary>
        public bool IsBackgroundColor
        {
            get { return GetProperty(IsBackgroundColorProperty); }
            // SetProperty, unlike a direct field write, raises the property change, so this
            // override's OnPropertyChanged also raises IsValid for the view.
            set { SetProperty(IsBackgroundColorProperty, value); }
        }

        /// <summary>
        /// 背景色。
        /// </summary>
        public string BackgroundColor
        {
            get { return GetProperty(BackgroundColorProperty); }
            set { SetProperty(BackgroundColorProperty, value); }
        }

        /// <summary>
        /// 是否显示比例尺区域色。
        /// </summary>
        public bool IsScaleAeraColor
        {
            get { return GetProperty(IsScaleAeraColorProperty); }
            set { SetProperty(IsScaleAeraColorProperty, value); }
        }

        /// <summary>
        /// 比例尺区域色。
        /// </summary>
        public string ScaleAeraColor
        {
            get { return GetProperty(ScaleAeraColorProperty); }
            set { SetProperty(ScaleAeraColorProperty, value); }
        }

        /// <summary>
        /// X轴是否显示比例尺。
        /// </summary>
        public bool IsXAxisScale
        {
            get { return GetProperty(IsXAxisScaleProperty); }
            // IsXAxisScale, together with IsXMark, gates whether XFontInfo counts as effective in
            // IsPropertyEffective.
            set { SetProperty(IsXAxisScaleProperty, value); }
        }

        /// <summary>
        /// X轴主比例尺分线数。
        /// </summary>
        public int XMainScaleBisection
        {
            get { return GetProperty(XMainScaleBisectionProperty); }
            set { SetProperty(XMainScaleBisectionProperty, value); }
        }

        /// <summary>
        /// X轴主比例尺长度。
        /// </summary>
        public int XMainScaleLength
        {
            get { return GetProperty(XMainScaleLengthProperty); }
            set { SetProperty(XMainScaleLengthProperty, value); }
        }

        /// <summary>
        /// X轴轴线颜色。
        /// </summary>
        public string XAxisColor
        {
            get { return GetProperty(XAxisColorProperty); }
            set { SetProperty(XAxisColorProperty, value); }
        }

        /// <summary>
        /// X轴是否显示辅比例尺。
        /// </summary>
        public bool IsXAxisSubScale
        {
            get { return GetProperty(IsXAxisSubScaleProperty); }
            set { SetProperty(IsXAxisSubScaleProperty, value); }
        }

        /// <summary>
        /// X轴辅比例尺分线数。
        /// </summary>
        public int XSubScaleBisection
        {
            get { return GetProperty(XSubScaleBisectionProperty); }
            set { SetProperty(XSubScaleBisectionProperty, value); }
        }

        /// <summary>
        /// X轴辅比例尺长度。
        /// </summary>
        public int XSubScaleLength
        {
            get { return GetProperty(XSubScaleLengthProperty); }
            set { SetProperty(XSubScaleLengthProperty, value); }
        }

        /// <summary>
        /// X轴是否显示辅助线。
        /// </summary>
        public bool IsXShowGird
        {
            get { return GetProperty(IsXShowGirdProperty); }
            set { SetProperty(IsXShowGirdProperty, value); }
        }

        /// <summary>
        /// X轴辅助线颜色。
        /// </summary>
        public string XGridColor
        {
            get { return GetProperty(XGridColorProperty); }
            set { SetProperty(XGridColorProperty, value); }
        }

        /// <summary>
        /// X轴辅助线宽度。
        /// </summary>
        public double XGridWidth
        {
            get { return GetProperty(XGridWidthProperty); }
            set { SetProperty(XGridWidthProperty, value); }
        }

        /// <summary>
        /// X轴线的样式。
        /// </summary>
        public DashStyleType XGridType
        {
            get { return GetProperty(XGridTypeProperty); }
            set { SetProperty(XGridTypeProperty, value); }
        }

        /// <summary>
        /// 是否显示刻度标签。
        /// </summary>
        public bool IsXMark
        {
            // IsXMark only matters for XFontInfo while IsXAxisScale is also true; with the axis
            // scale off, the font is reported as not effective whatever this flag holds.
            get { return GetProperty(IsXMarkProperty); }
            set { SetProperty(IsXMarkProperty, value); }
        }

        /// <summary>
        /// 字体结构。
        /// </summary>
        public FontInfo XFontInfo
        {
            get { return GetProperty(XFontInfoProperty); }
            set { SetProperty(XFontInfoProperty, value); }
        }

        /// <summary>
        /// Y轴是否显示比例尺。
        /// </summary>
        public bool IsYAxisScale
        {
            get { return GetProperty(IsYAxisScaleProperty); }
            // IsYAxisScale is the outer switch for both range rules and for YFontInfo; when it is
            // false, neither rule adds an error, whatever Minimum and Maximum contain.
            set { SetProperty(IsYAxisScaleProperty, value); }
        }

        /// <summary>
        /// Y轴主比例尺分线数。
        /// </summary>
        public int YMainScaleBisection
        {
            get { return GetProperty(YMainScaleBisectionProperty); }
            set { SetProperty(YMainScaleBisectionProperty, value); }
        }

        /// <summary>
        /// Y轴主比例尺长度。
        /// </summary>
        public int YMainScaleLength
        {
            get { return GetProperty(YMainScaleLengthProperty); }
            set { SetProperty(YMainScaleLengthProperty, value); }
        }

        /// <summary>
        /// Y轴轴线颜色。
        /// </summary>
        public string YAxisColor
        {
            get { return GetProperty(YAxisColorProperty); }
            set { SetProperty(YAxisColorProperty, value); }
        }

        /// <summary>
        /// Y轴是否显示辅比例尺。
        /// </summary>
        public bool IsYAxisSubScale
        {
            get { return GetProperty(IsYAxisSubScaleProperty); }
            set { SetProperty(IsYAxisSubScaleProperty, value); }
        }

        /// <summary>
        /// Y轴辅比例尺分线数。
        /// </summary>
        public int YSubScaleBisection
        {
            get { return GetProperty(YSubScaleBisectionProperty); }
            set { SetProperty(YSubScaleBisectionProperty, value); }
        }

        /// <summary>
        /// Y轴辅比例尺长度。
        /// </summary>
        public int YSubScaleLength
        {
            get { return GetProperty(YSubScaleLengthProperty); }
            set { SetProperty(YSubScaleLengthProperty, value); }
        }

        /// <summary>
        /// Y轴是否显示辅助线。
        /// </summary>
        public bool IsYShowGird
        {
            get { return GetProperty(IsYShowGirdProperty); }
            set { SetProperty(IsYShowGirdProperty, value); }
        }

        /// <summary>
        /// Y轴辅助线颜色。
        /// </summary>
        public string YGridColor
        {
            get { return GetProperty(YGridColorProperty); }
            set { SetProperty(YGridColorProperty, value); }
        }

        /// <summary>
        /// Y轴辅助线宽度。
        /// </summary>
        public double YGridWidth
        {
            get { return GetProperty(YGridWidthProperty); }
            set { SetProperty(YGridWidthProperty, value); }
        }

        /// <summary>
        /// Y轴线的样式。
        /// </summary>
        public DashStyleType YGridType
        {
            get { return GetProperty(YGridTypeProperty); }
            set { SetProperty(YGridTypeProperty, value); }
        }

        /// <summary>
        /// 是否显示刻度标签。
        /// </summary>
        public bool IsYMark
        {
            get { return GetProperty(IsYMarkProperty); }
            set { SetProperty(IsYMarkProperty, value); }
        }

        /// <summary>
        /// 整数位。
        /// </summary>
        public int YInteger
        {
            get { return GetProperty(YIntegerProperty); }
            set { SetProperty(YIntegerProperty, value); }
        }

        /// <summary>
        /// 小数位。
        /// </summary>
        public int YDecimal
        {
            get { return GetProperty(YDecimalProperty); }
            set { SetProperty(YDecimalProperty, value); }
        }

        /// <summary>
        /// 字体结构。
        /// </summary>
        public FontInfo YFontInfo
        {
            get { return GetProperty(YFontInfoProperty); }
            set { SetProperty(YFontInfoProperty, value); }
        }

        /// <summary>
        /// 量程模式。
        /// </summary>
        public DataBlockScaleMinMaxType MinMaxType
        {
            get { return GetProperty(MinMaxTypeProperty); }
            // Setting a new value here reaches OnPropertyChanged, which re-checks the Minimum and
            // Maximum rules, because the rules only apply in CustomSet mode.
            set { SetProperty(MinMaxTypeProperty, value); }
        }

        /// <summary>
        /// 数据通道ID。
        /// </summary>
        public int ChannelId
        {
            get { return GetProperty(ChannelIdProperty); }
            // ChannelId and the channel min/max values and types are copied to and from the DTO
            // but are not read by any rule or effectiveness check in this class.
            set { SetProperty(ChannelIdProperty, value); }
        }

        /// <summary>
        /// 数据通道最大值。
        /// </summary>
        public double ChannelMaxValue
        {
            get { return GetProperty(ChannelMaxValueProperty); }
            set { SetProperty(ChannelMaxValueProperty, value); }
        }

        /// <summary>
        /// 数据通道最大值类型。
        /// </summary>
        public NumberType ChannelMaxValueType
        {
            get { return GetProperty(ChannelMaxValueTypeProperty); }
            set { SetProperty(ChannelMaxValueTypeProperty, value); }
        }

        /// <summary>
        /// 数据通道数据类型。
        /// </summary>
        public DataType ChannelDataType
        {
            get { return GetProperty(ChannelDataTypeProperty); }
            set { SetProperty(ChannelDataTypeProperty, value); }
        }

        /// <summary>
        /// 数据通道最小值。
        /// </summary>
        public double ChannelMinValue
        {
            get { return GetProperty(ChannelMinValueProperty); }
            set { SetProperty(ChannelMinValueProperty, value); }
        }

        /// <summary>
        /// 数据通道最小值类型。
        /// </summary>
        public NumberType ChannelMinValueType
        {
            get { return GetProperty(ChannelMinValueTypeProperty); }
            set { SetProperty(ChannelMinValueTypeProperty, value); }
        }

        /// <summary>
        /// Y轴非数据通道坐标线最小值。
        /// </summary>
        public NumberInfo Minimum
        {
            get { return GetProperty(MinimumProperty); }
            // Replacing the whole Minimum child goes through SetProperty and runs the Minimum
            // rule. Edits made inside the existing child are handled by OnChildChanged instead.
            set { SetProperty(MinimumProperty, value); }
        }

        /// <summary>
        /// Y轴非数据通道坐标线最大值。
        /// </summary>
        public NumberInfo Maximum
        {
            get { return GetProperty(MaximumProperty); }
            set { SetProperty(MaximumProperty, value); }
        }

        /// <summary>
        /// 比例尺模型——最小值。
        /// </summary>
        INumberModel IDataBlockScaleModel.Minimum
        {
            // The explicit interface member exposes the same Minimum child as a read-only
            // INumberModel, so code holding IDataBlockScaleModel cannot replace it.
            get { return Minimum; }
        }

        /// <summary>
        /// 比例尺模型——最大值。
        /// </summary>
        INumberModel IDataBlockScaleModel.Maximum
        {
            // Mirrors the Minimum member: it returns the stored Maximum child typed as
            // INumberModel and offers no setter through the interface.
            get { return Maximum; }
        }

        #region 初始化数据模型

        /// <summary>
        /// 私有默认构造函数。
        /// </summary>
        private DataBlockScaleInfo()
        {
        }

        /// <summary>
        /// 创建数据块——比例运行时显示信息。
        /// </summary>
        public static DataBlockScaleInfo CreateAsChild()
        {
            // DataPortal.CreateChild builds the instance through the private constructor and then
            // calls Child_Create, so callers get the defaults below rather than an empty object.
            return Csla.DataPortal.CreateChild<DataBlockScaleInfo>();
        }

        /// <summary>
        /// 初始化数据块——比例运行时显示信息。
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be written without running rules or raising
            // change notifications for each assignment, so the half-built object is never
            // validated mid-way.
            using (BypassPropertyChecks)
            {
                IsBackgroundColor = true;
                BackgroundColor = "Green";
                IsScaleAeraColor = true;
                ScaleAeraColor = "#C5C5C5";

                IsXAxisScale = true;
                XMainScaleBisection = 5;
                XMainScaleLength = 12;
                IsXAxisSubScale = true;
                XSubScaleBisection = 2;
                XSubScaleLength = 8;
                XAxisColor = "Black";
                IsXShowGird = true;
                XGridColor = "#C5C5C5";
                XGridWidth = 1d;
                XGridType = DashStyleType.Dash;
                IsXMark = true;
                // The FontInfo child has to be assigned before FontSize is set, because XFontInfo
                // reads back the stored instance; if the order were reversed, the size would be
                // set on a missing child.
                XFontInfo = FontInfo.CreateAsChild();
                XFontInfo.FontSize = 8.0;

                IsYAxisScale = true;
                YMainScaleBisection = 5;
                YMainScaleLength = 12;
                IsYAxisSubScale = true;
                YSubScaleBisection = 2;
                YSubScaleLength = 8;
                YAxisColor = "Black";
                IsYShowGird = true;
                YGridColor = "#C5C5C5";
                YGridWidth = 1d;
                YGridType = DashStyleType.Dash;
                IsYMark = true;
                YInteger = 3;
                // The Y label font gets its own FontInfo instance, separate from the X one, so
                // changing one axis's font size does not affect the other.
                YFontInfo = FontInfo.CreateAsChild();
                YFontInfo.FontSize = 8.0;

                // Starting in UseExist mode means the range rules are inactive on a new object,
                // even though IsYAxisScale is true.
                MinMaxType = DataBlockScaleMinMaxType.UseExist;
                ChannelId = 1;
                // Both NumberInfo children are created before their Constant values are set, for
                // the same reason as the font children. The starting constants 1 and 100 would
                // pass the constant check if CustomSet were chosen and both children had the
                // Constant type.
                Minimum = NumberInfo.CreateAsChild();
                Maximum = NumberInfo.CreateAsChild();
                Minimum.Constant = 1;
                Maximum.Constant = 100;
            }

            // base.Child_Create runs after the using block closes, so anything it does sees the
            // finished defaults, with property checks enabled again.
            base.Child_Create();
        }

        #endregion

        #region 对象更改

        /// <summary>
        /// 处理子对象更改。
        /// </summary>
        /// <param name="e">包含事件数据。</param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base handler runs first so the usual child-change processing happens before the
            // range rules are re-run.
            base.OnChildChanged(e);

            // A change inside either NumberInfo re-checks both properties, because each rule
            // compares Minimum against Maximum. Example: with constants 1 and 100, editing Maximum
            // to 1 makes both Minimum and Maximum show an error; if only Maximum were re-checked,
            // Minimum would keep a stale result.
            if (e.ChildObject == Minimum)
            {
                CheckRulesAndNotifyChanged(MinimumProperty);
                CheckRulesAndNotifyChanged(MaximumProperty);
            }
            else if (e.ChildObject == Maximum)
            {
                CheckRulesAndNotifyChanged(MinimumProperty);
                CheckRulesAndNotifyChanged(MaximumProperty);
            }
        }

        /// <summary>
        /// 处理属性更改。
        /// </summary>
        /// <param name="propertyName">属性名称。</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            // The base call runs first so normal notification for the changed property is raised
            // before the extra IsValid and rule work below.
            base.OnPropertyChanged(propertyName);

            // 应当及时在界面上反映IsValid的变化。
            if (propertyName != "IsValid")
                OnPropertyChanged("IsValid");

            // MinMaxType switches the range rules on or off, so any result already stored for
            // Minimum and Maximum has to be recomputed when it changes, for example when leaving
            // CustomSet clears their errors.
            if (propertyName == MinMaxTypeProperty.Name)
            {
                CheckRulesAndNotifyChanged(MinimumProperty);
                CheckRulesAndNotifyChanged(MaximumProperty);
            }
        }

        #endregion

        #region 数据验证

        /// <summary>
        /// 检查对象状态。
        /// </summary>
        public void CheckRules()
        {
            // Public entry point that runs every registered rule on this object, for callers that
            // need to refresh validity outside a property change.
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// 添加数据验证规则。
        /// </summary>
        protected override void AddBusinessRules()
        {
            // The base rules are added first, then the two range rules. Each rule is attached to
            // its own property so the error shows on the matching field.
            base.AddBusinessRules();
            AddMinimumRules();
            AddMaximumRules();
        }

        /// <summary>
        /// 添加Minimum数据验证规则。
        /// </summary>
        private void AddMinimumRules()
        {
            // The rule adds errors only while IsYAxisScale is true and MinMaxType is CustomSet,
            // the same condition IsPropertyEffective uses for Minimum.
            CommonRules.Lambda rule = new CommonRules.Lambda(MinimumProperty,
                 t =>
                 {
                     // The target is cast from the rule context to reach the sibling properties
                     // Minimum, Maximum, IsYAxisScale and MinMaxType, which the rule reads
                     // directly instead of only the value of its primary property.
                     DataBlockScaleInfo target = t.Target as DataBlockScaleInfo;
                     // When both ends are Constant, equal values also fail because the test is >=:
                     // Minimum 50 and Maximum 50 gives an error, while 49 and 50 pass. Two
                     // Variable ends fail only when their abbreviations are identical and neither
                     // is blank.
                     if (target.IsYAxisScale && target.MinMaxType == DataBlockScaleMinMaxType.CustomSet)
                     {
                         // 常数最小值小于常数最大值。限变量最大不可相等。
                         if (target.Minimum.Type == NumberType.Constant &&
                             target.Maximum.Type == NumberType.Constant &&
                             target.Minimum.Constant >= target.Maximum.Constant)
                         {
                             // The message is a resource key resolved by StringParser.Parse at
                             // rule time, so the text follows the current resource set; the
                             // Minimum side uses the ChannelMin_Max key.
                             t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockScaleView.ChannelMin_Max}"));
                         }
                         // 限制变量快照名称相同的情况。
                         if (target.Minimum.Type == NumberType.Variable &&
                             target.Maximum.Type == NumberType.Variable &&
                             target.Minimum.Variable.Abbreviation == target.Maximum.Variable.Abbreviation &&
                             target.Minimum.Variable.Abbreviation != string.Empty &&
                             target.Maximum.Variable.Abbreviation != string.Empty)
                         {
                             // The duplicate-variable check uses the same message key on both
                             // properties, while the constant check uses a different key for each
                             // side.
                             t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockScaleView.ChannelMin_MaxNoEqual}"));
                         }
                     }
                 });
            // Registering the Lambda rule with BusinessRules makes CSLA run it whenever Minimum is
            // checked, including the explicit re-checks from OnChildChanged and OnPropertyChanged.
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 添加Maximum数据验证规则。
        /// </summary>
        private void AddMaximumRules()
        {
            // Same tests as the Minimum rule but attached to Maximum, so a bad range marks both
            // fields; a mixed pair, one Constant and one Variable, passes both checks.
            CommonRules.Lambda rule = new CommonRules.Lambda(MaximumProperty,
                 t =>
                 {
                     DataBlockScaleInfo target = t.Target as DataBlockScaleInfo;
                     if (target.IsYAxisScale && target.MinMaxType == DataBlockScaleMinMaxType.CustomSet)
                     {
                         // 常数最小值小于常数最大值。限变量最大不可相等。
                         if (target.Minimum.Type == NumberType.Constant &&
                             target.Maximum.Type == NumberType.Constant &&
                             target.Minimum.Constant >= target.Maximum.Constant)
                         {
                             // The Maximum side reports the constant-order failure with the
                             // ChannelMax_Min key instead of the Minimum side's ChannelMin_Max.
                             t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockScaleView.ChannelMax_Min}"));
                         }
                         // 限制变量快照名称相同的情况。
                         if (target.Minimum.Type == NumberType.Variable &&
                             target.Maximum.Type == NumberType.Variable &&
                             target.Minimum.Variable.Abbreviation == target.Maximum.Variable.Abbreviation &&
                             target.Minimum.Variable.Abbreviation != string.Empty &&
                             target.Maximum.Variable.Abbreviation != string.Empty)
                         {
                             // Reuses the ChannelMin_MaxNoEqual key from the Minimum rule, so both
                             // fields show the same duplicate-variable text.
                             t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockScaleView.ChannelMin_MaxNoEqual}"));
                         }
                     }
                 });
            // Added after the Minimum rule in AddBusinessRules; each rule only adds errors to its
            // own property.
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 初始化业务规则引用依赖。
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // The base relations are kept and these four are appended to the list passed in.
            base.InitializeReferenceRelations(referenceRelations);

            // Declares that Minimum and Maximum depend on IsYAxisScale and MinMaxType, the same
            // two properties that gate their rules and their effectiveness.
            referenceRelations.Add(new ReferenceRelationInfo(MinimumProperty, new IPropertyInfo[] { IsYAxisScaleProperty, MinMaxTypeProperty }, null));
            referenceRelations.Add(new ReferenceRelationInfo(MaximumProperty, new IPropertyInfo[] { IsYAxisScaleProperty, MinMaxTypeProperty }, null));

            // Each font depends on its axis switch and its mark flag, matching the two-part
            // condition in IsPropertyEffective.
            referenceRelations.Add(new ReferenceRelationInfo(XFontInfoProperty, new IPropertyInfo[] { IsXAxisScaleProperty, IsXMarkProperty }, null));
            referenceRelations.Add(new ReferenceRelationInfo(YFontInfoProperty, new IPropertyInfo[] { IsYAxisScaleProperty, IsYMarkProperty }, null));
        }

        /// <summary>
        /// 返回一个值，该值指示指定的属性是否生效。
        /// </summary>
        /// <param name="property">属性。</param>
        /// <returns>如果生效、返回true；否则，返回false。</returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Example: with IsYAxisScale true and MinMaxType UseExist, Minimum and Maximum report
            // false; switching to CustomSet makes both report true.
            if (MinimumProperty == property)
            {
                return IsYAxisScale && (MinMaxType == DataBlockScaleMinMaxType.CustomSet);
            }
            if (MaximumProperty == property)
            {
                return IsYAxisScale && (MinMaxType == DataBlockScaleMinMaxType.CustomSet);
            }
            // XFontInfo is effective only when the X scale and the X tick labels are both on; if
            // either is off, it returns false.
            if (property == XFontInfoProperty)
            {
                return IsXAxisScale && IsXMark;
            }
            // YFontInfo follows the same pattern using the Y flags.
            if (property == YFontInfoProperty)
            {
                return IsYAxisScale && IsYMark;
            }

            // Any property not named above falls through to the base answer.
            return base.IsPropertyEffective(property);
        }

        #endregion

        #region 数据持久化

        /// <summary>
        /// 根据数据块——比例运行时显示信息查询数据块——比例运行时显示信息结构创建新数据块——比例运行时显示信息。
        /// </summary>
        /// <param name="dataBlockScaleInfoDto">数据块——比例运行时显示信息查询。</param>
        public static DataBlockScaleInfo FetchAsChild(DataBlockScaleInfoDto dataBlockScaleInfoDto)
        {
            // DataPortal.FetchChild builds the object through the private constructor and hands
            // the DTO to Child_Fetch, so Child_Create defaults are not applied on this path.
            return Csla.DataPortal.FetchChild<DataBlockScaleInfo>(dataBlockScaleInfoDto);
        }

        /// <summary>
        /// 填充对象。
        /// </summary>
        /// <param name="dataBlockScaleInfoDto">查询结果。</param>
        [Obfuscation]
        private void Child_Fetch(DataBlockScaleInfoDto dataBlockScaleInfoDto)
        {
            // A null DTO throws at once instead of leaving a half-filled object.
            if (dataBlockScaleInfoDto == null)
                throw new ArgumentNullException("dataBlockScaleInfoDto");

            // Loading inside BypassPropertyChecks keeps the stored values from running rules or
            // raising notifications one by one while the object is only partly filled.
            using (BypassPropertyChecks)
            {
                IsBackgroundColor = dataBlockScaleInfoDto.IsBackgroundColor;
                BackgroundColor = dataBlockScaleInfoDto.BackgroundColor;
                IsScaleAeraColor = dataBlockScaleInfoDto.IsScaleAeraColor;
                ScaleAeraColor = dataBlockScaleInfoDto.ScaleAeraColor;

                IsXAxisScale = dataBlockScaleInfoDto.IsXAxisScale;
                XMainScaleBisection = dataBlockScaleInfoDto.XMainScaleBisection;
                XMainScaleLength = dataBlockScaleInfoDto.XMainScaleLength;
                XAxisColor = dataBlockScaleInfoDto.XAxisColor;
                IsXAxisSubScale = dataBlockScaleInfoDto.IsXAxisSubScale;
                XSubScaleBisection = dataBlockScaleInfoDto.XSubScaleBisection;
                XSubScaleLength = dataBlockScaleInfoDto.XSubScaleLength;
                IsXShowGird = dataBlockScaleInfoDto.IsXShowGird;
                XGridColor = dataBlockScaleInfoDto.XGridColor;
                XGridWidth = dataBlockScaleInfoDto.XGridWidth;
                // Enum-like values go through FromDto conversions, paired with the ToDto calls in
                // Save, so the model and DTO types may differ.
                XGridType = dataBlockScaleInfoDto.XGridType.FromDto();
                IsXMark = dataBlockScaleInfoDto.IsXMark;
                // When the DTO has no X font, the property is not assigned and stays at its
                // registered default; it does not get the 8-point font Child_Create would give it.
                if (dataBlockScaleInfoDto.XFontInfo != null)
                {
                    XFontInfo = FontInfo.FetchAsChild(dataBlockScaleInfoDto.XFontInfo);
                }

                IsYAxisScale = dataBlockScaleInfoDto.IsYAxisScale;
                YMainScaleBisection = dataBlockScaleInfoDto.YMainScaleBisection;
                YMainScaleLength = dataBlockScaleInfoDto.YMainScaleLength;
                YAxisColor = dataBlockScaleInfoDto.YAxisColor;
                IsYAxisSubScale = dataBlockScaleInfoDto.IsYAxisSubScale;
                YSubScaleBisection = dataBlockScaleInfoDto.YSubScaleBisection;
                YSubScaleLength = dataBlockScaleInfoDto.YSubScaleLength;
                IsYShowGird = dataBlockScaleInfoDto.IsYShowGird;
                YGridColor = dataBlockScaleInfoDto.YGridColor;
                YGridWidth = dataBlockScaleInfoDto.YGridWidth;
                YGridType = dataBlockScaleInfoDto.YGridType.FromDto();
                IsYMark = dataBlockScaleInfoDto.IsYMark;
                YInteger = dataBlockScaleInfoDto.YInteger;
                YDecimal = dataBlockScaleInfoDto.YDecimal;
                // The same null guard applies to the Y font, so an X font and a Y font can each be
                // present or absent independently.
                if (dataBlockScaleInfoDto.YFontInfo != null)
                {
                    YFontInfo = FontInfo.FetchAsChild(dataBlockScaleInfoDto.YFontInfo);
                }

                // MinMaxType is loaded before Minimum and Maximum, but with checks bypassed the
                // order does not trigger the range rules during the load.
                MinMaxType = dataBlockScaleInfoDto.MinMaxType.FromDto();
                ChannelId = dataBlockScaleInfoDto.ChannelId;
                ChannelMaxValue = dataBlockScaleInfoDto.ChannelMaxValue;
                ChannelMaxValueType = dataBlockScaleInfoDto.ChannelMaxValueType.FromDto();
                ChannelDataType = dataBlockScaleInfoDto.ChannelDataType.FromDto();
                ChannelMinValue = dataBlockScaleInfoDto.ChannelMinValue;
                ChannelMinValueType = dataBlockScaleInfoDto.ChannelMinValueType.FromDto();
                // Minimum and Maximum are rebuilt through NumberInfo.FetchAsChild only when the
                // DTO carries them; otherwise they stay unset on the fetched object.
                if (dataBlockScaleInfoDto.Minimum != null)
                {
                    Minimum = NumberInfo.FetchAsChild(dataBlockScaleInfoDto.Minimum);
                }
                if (dataBlockScaleInfoDto.Maximum != null)
                {
                    Maximum = NumberInfo.FetchAsChild(dataBlockScaleInfoDto.Maximum);
                }
            }
        }

        /// <summary>
        /// 将数据块——比例运行时显示信息保存到数据块——比例运行时显示信息结构中。
        /// </summary>
        /// <param name="dataBlockScaleInfoDto">数据块——比例运行时显示信息结构。</param>
        public void Save(DataBlockScaleInfoDto dataBlockScaleInfoDto)
        {
            // A null target DTO throws before any field is written, so the caller never gets a
            // partial save.
            if (dataBlockScaleInfoDto == null)
                throw new ArgumentNullException("dataBlockScaleInfoDto");

            // Save copies each scalar straight onto the caller's DTO, which is updated in place
            // and not replaced.
            dataBlockScaleInfoDto.IsBackgroundColor = IsBackgroundColor;
            dataBlockScaleInfoDto.BackgroundColor = BackgroundColor;
            dataBlockScaleInfoDto.IsScaleAeraColor = IsScaleAeraColor;
            dataBlockScaleInfoDto.ScaleAeraColor = ScaleAeraColor;

            dataBlockScaleInfoDto.IsXAxisScale = IsXAxisScale;
            dataBlockScaleInfoDto.XMainScaleBisection = XMainScaleBisection;
            dataBlockScaleInfoDto.XMainScaleLength = XMainScaleLength;
            dataBlockScaleInfoDto.XAxisColor = XAxisColor;
            dataBlockScaleInfoDto.IsXAxisSubScale = IsXAxisSubScale;
            dataBlockScaleInfoDto.XSubScaleBisection = XSubScaleBisection;
            dataBlockScaleInfoDto.XSubScaleLength = XSubScaleLength;
            dataBlockScaleInfoDto.IsXShowGird = IsXShowGird;
            dataBlockScaleInfoDto.XGridColor = XGridColor;
            dataBlockScaleInfoDto.XGridWidth = XGridWidth;
            // ToDto is the reverse of the FromDto used in Child_Fetch for the same field.
            dataBlockScaleInfoDto.XGridType = XGridType.ToDto();
            dataBlockScaleInfoDto.IsXMark = IsXMark;
            // A missing FontInfoDto is created before the child writes into it, and an existing
            // one is reused. If this object's XFontInfo is unset, the DTO's current XFontInfo is
            // left as it was and not cleared.
            if (XFontInfo != null)
            {
                if (dataBlockScaleInfoDto.XFontInfo == null)
                {
                    dataBlockScaleInfoDto.XFontInfo = new FontInfoDto();
                }
                XFontInfo.Save(dataBlockScaleInfoDto.XFontInfo);
            }

            dataBlockScaleInfoDto.IsYAxisScale = IsYAxisScale;
            dataBlockScaleInfoDto.YMainScaleBisection = YMainScaleBisection;
            dataBlockScaleInfoDto.YMainScaleLength = YMainScaleLength;
            dataBlockScaleInfoDto.YAxisColor = YAxisColor;
            dataBlockScaleInfoDto.IsYAxisSubScale = IsYAxisSubScale;
            dataBlockScaleInfoDto.YSubScaleBisection = YSubScaleBisection;
            dataBlockScaleInfoDto.YSubScaleLength = YSubScaleLength;
            dataBlockScaleInfoDto.IsYShowGird = IsYShowGird;
            dataBlockScaleInfoDto.YGridColor = YGridColor;
            dataBlockScaleInfoDto.YGridWidth = YGridWidth;
            dataBlockScaleInfoDto.YGridType = YGridType.ToDto();
            dataBlockScaleInfoDto.IsYMark = IsYMark;
            dataBlockScaleInfoDto.YInteger = YInteger;
            dataBlockScaleInfoDto.YDecimal = YDecimal;
            // The Y font follows the same rule: a nested DTO is created on demand and filled by
            // the child's own Save.
            if (YFontInfo != null)
            {
                if (dataBlockScaleInfoDto.YFontInfo == null)
                {
                    dataBlockScaleInfoDto.YFontInfo = new FontInfoDto();
                }
                YFontInfo.Save(dataBlockScaleInfoDto.YFontInfo);
            }

            // The channel fields are saved whatever MinMaxType holds, so switching modes does not
            // lose the values kept for the other mode.
            dataBlockScaleInfoDto.MinMaxType = MinMaxType.ToDto();
            dataBlockScaleInfoDto.ChannelId = ChannelId;
            dataBlockScaleInfoDto.ChannelMaxValue = ChannelMaxValue;
            dataBlockScaleInfoDto.ChannelMaxValueType = ChannelMaxValueType.ToDto();
            dataBlockScaleInfoDto.ChannelDataType = ChannelDataType.ToDto();
            dataBlockScaleInfoDto.ChannelMinValue = ChannelMinValue;
            dataBlockScaleInfoDto.ChannelMinValueType = ChannelMinValueType.ToDto();
            // Minimum and Maximum are saved into their own nested NumberInfoDto objects, created
            // only when absent. Both ends are written even when the range rules are inactive.
            if (Minimum != null)
            {
                if (dataBlockScaleInfoDto.Minimum == null)
                {
                    dataBlockScaleInfoDto.Minimum = new NumberInfoDto();
                }
                Minimum.Save(dataBlockScaleInfoDto.Minimum);
            }
            if (Maximum != null)
            {
                if (dataBlockScaleInfoDto.Maximum == null)
                {
                    dataBlockScaleInfoDto.Maximum = new NumberInfoDto();
                }
                Maximum.Save(dataBlockScaleInfoDto.Maximum);
            }
        }

        #endregion
    }
}
