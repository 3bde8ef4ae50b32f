/*
 * A CSLA child business object that stores the settings of a linear, circular or arc scale
 * graphic: tick counts and lengths, label format and font, position, angle, and min/max bounds
 * that are either constants or addresses. New objects come from CreateAsChild, which fills
 * defaults in Child_Create, and loaded objects come from FetchAsChild, which copies a
 * ScaleNormalInfoDto in Child_Fetch; Save writes the same fields back into a DTO. Both creation
 * paths end by subscribing to the two address children and taking a snapshot of sizes in the
 * private _pre fields. Later resizes of Position and changes of ScaleType scale or restore tick
 * lengths from those snapshots. Every snapshot update is logged to Reversible.Transaction so it
 * can be undone with the change that caused it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using ICSharpCode.Core;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.Scale;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using Torvoto.Presentation;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// Implements IScaleNormalModel and exposes its two address bounds as IWritableAddress through
    /// the explicit members further down.
    /// </summary>
    [Serializable]
    public class ScaleNormalInfo : XmlModelBase<ScaleNormalInfo>, IScaleNormalModel
    {
        #region 属性定义

        /// <summary>
        /// 刻度类型
        /// </summary>
        public static readonly PropertyInfo<ScaleType> ScaleTypeProperty =
            RegisterProperty<ScaleType>(c => c.ScaleType);

        public ScaleType ScaleType
        {
            get { return GetProperty(ScaleTypeProperty); }
            set { SetProperty(ScaleTypeProperty, value); }
        }

        /// <summary>
        /// 曲线样式
        /// </summary>
        public static readonly PropertyInfo<ScaleGraphicsDashStyle> LineStyleProperty =
            RegisterProperty<ScaleGraphicsDashStyle>(c => c.LineStyle);

        public ScaleGraphicsDashStyle LineStyle
        {
            get { return GetProperty(LineStyleProperty); }
            set { SetProperty(LineStyleProperty, value); }
        }

        /// <summary>
        /// 位置
        /// </summary>
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty =
            RegisterProperty<GraphicsPosition>(c => c.Position);

        /// <summary>
        /// The setter is private, so the Position child is only replaced during create or fetch;
        /// callers resize it through its Width and Height, which OnChildChanged watches.
        /// </summary>
        public GraphicsPosition Position
        {
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }

        /// <summary>
        /// 角度
        /// </summary>
        public static readonly PropertyInfo<GraphicsAngle> GraphicsAngleProperty =
            RegisterProperty<GraphicsAngle>(c => c.GraphicsAngle);

        /// <summary>
        /// Like Position, the angle child is replaced only during create or fetch; Child_Create
        /// sets its EndAngle to 180.
        /// </summary>
        public GraphicsAngle GraphicsAngle
        {
            get { return GetProperty(GraphicsAngleProperty); }
            private set { SetProperty(GraphicsAngleProperty, value); }
        }

        /// <summary>
        /// 主要刻度等分
        /// </summary>
        public static readonly PropertyInfo<int> MainScaleBisectionProperty =
            RegisterProperty<int>(c => c.MainScaleBisection);

        /// <summary>
        /// Child_Create sets this to 2; nothing in this class reads it, and it is carried through
        /// fetch and save unchanged.
        /// </summary>
        public int MainScaleBisection
        {
            get { return GetProperty(MainScaleBisectionProperty); }
            set { SetProperty(MainScaleBisectionProperty, value); }
        }

        /// <summary>
        /// 主要刻度长度
        /// </summary>
        public static readonly PropertyInfo<double> MainScaleLengthProperty =
            RegisterProperty<double>(c => c.MainScaleLength);

        /// <summary>
        /// For Vertical and Horizontal scales this follows the Position size (height or width)
        /// through RefreshMainScaleLength; for Circle and Arc it keeps whatever value was restored
        /// from _preMainScaleLength.
        /// </summary>
        public double MainScaleLength
        {
            get { return GetProperty(MainScaleLengthProperty); }
            set { SetProperty(MainScaleLengthProperty, value); }
        }

        /// <summary>
        /// 是否使用副刻度
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseSubScaleProperty =
            RegisterProperty<bool>(c => c.IsUseSubScale);

        public bool IsUseSubScale
        {
            get { return GetProperty(IsUseSubScaleProperty); }
            set { SetProperty(IsUseSubScaleProperty, value); }
        }

        /// <summary>
        /// 副刻度等分
        /// </summary>
        public static readonly PropertyInfo<int> SubScaleBitsectionProperty =
            RegisterProperty<int>(c => c.SubScaleBitsection);

        public int SubScaleBitsection
        {
            get { return GetProperty(SubScaleBitsectionProperty); }
            set { SetProperty(SubScaleBitsectionProperty, value); }
        }

        /// <summary>
        /// 副刻度长度
        /// </summary>
        public static readonly PropertyInfo<double> SubScaleLengthProperty =
            RegisterProperty<double>(c => c.SubScaleLength);

        /// <summary>
        /// Rescaled in proportion to Position on every resize of a Vertical or Horizontal scale;
        /// each change also feeds the SubScaleLength rule that updates _preSubScaleLength.
        /// </summary>
        public double SubScaleLength
        {
            get { return GetProperty(SubScaleLengthProperty); }
            set { SetProperty(SubScaleLengthProperty, value); }
        }

        /// <summary>
        /// 刻度位置
        /// </summary>
        public static readonly PropertyInfo<ScalePositionType> ScalePositionTypeProperty =
            RegisterProperty<ScalePositionType>(c => c.ScalePositionType);

        public ScalePositionType ScalePositionType
        {
            get { return GetProperty(ScalePositionTypeProperty); }
            set { SetProperty(ScalePositionTypeProperty, value); }
        }

        /// <summary>
        /// 是否使用轴线
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseAxisProperty =
            RegisterProperty<bool>(c => c.IsUseAxis);

        public bool IsUseAxis
        {
            get { return GetProperty(IsUseAxisProperty); }
            set { SetProperty(IsUseAxisProperty, value); }
        }

        /// <summary>
        /// 是否显示标志
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseFlagProperty =
            RegisterProperty<bool>(c => c.IsUseFlag);

        public bool IsUseFlag
        {
            get { return GetProperty(IsUseFlagProperty); }
            set { SetProperty(IsUseFlagProperty, value); }
        }

        /// <summary>
        /// 整数
        /// </summary>
        public static readonly PropertyInfo<int> IntergeProperty =
            RegisterProperty<int>(c => c.Interge);

        public int Interge
        {
            get { return GetProperty(IntergeProperty); }
            set { SetProperty(IntergeProperty, value); }
        }

        /// <summary>
        /// 小数
        /// </summary>
        public static readonly PropertyInfo<int> DecimalProperty =
            RegisterProperty<int>(c => c.Decimal);

        public int Decimal
        {
            get { return GetProperty(DecimalProperty); }
            set { SetProperty(DecimalProperty, value); }
        }

        /// <summary>
        /// 字体
        /// </summary>
        public static readonly PropertyInfo<FontInfo> FontInfoProperty =
            RegisterProperty<FontInfo>(c => c.FontInfo);

        public FontInfo FontInfo
        {
            get { return GetProperty(FontInfoProperty); }
            private set { SetProperty(FontInfoProperty, value); }
        }

        /// <summary>
        /// 最大值类型
        /// </summary>
        public static readonly PropertyInfo<ScaleValueType> MaxValueTypeProperty =
            RegisterProperty<ScaleValueType>(c => c.MaxValueType);

        /// <summary>
        /// Selects whether MaxConstantValue or MaxVariablesValue is the bound in force; the
        /// validation rules and IsPropertyEffective both branch on it.
        /// </summary>
        public ScaleValueType MaxValueType
        {
            get { return GetProperty(MaxValueTypeProperty); }
            set { SetProperty(MaxValueTypeProperty, value); }
        }

        /// <summary>
        /// 最大值 常量
        /// </summary>
        public static readonly PropertyInfo<int> MaxConstantValueProperty =
            RegisterProperty<int>(c => c.MaxConstantValue);

        public int MaxConstantValue
        {
            get { return GetProperty(MaxConstantValueProperty); }
            set { SetProperty(MaxConstantValueProperty, value); }
        }

        /// <summary>
        /// 最大值 变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> MaxVariablesValueProperty =
            RegisterProperty<AddressInfo>(c => c.MaxVariablesValue);

        /// <summary>
        /// Private setter: the address object is swapped only during create or fetch, and its own
        /// property changes are forwarded to rule checks by BindEvents and OnChildChanged.
        /// </summary>
        public AddressInfo MaxVariablesValue
        {
            get { return GetProperty(MaxVariablesValueProperty); }
            private set { SetProperty(MaxVariablesValueProperty, value); }
        }

        /// <summary>
        /// 最小值类型
        /// </summary>
        public static readonly PropertyInfo<ScaleValueType> MinValueTypeProperty =
            RegisterProperty<ScaleValueType>(c => c.MinValueType);

        public ScaleValueType MinValueType
        {
            get { return GetProperty(MinValueTypeProperty); }
            set { SetProperty(MinValueTypeProperty, value); }
        }

        /// <summary>
        /// 最小值 常量
        /// </summary>
        public static readonly PropertyInfo<int> MinConstantValueProperty =
            RegisterProperty<int>(c => c.MinConstantValue);

        public int MinConstantValue
        {
            get { return GetProperty(MinConstantValueProperty); }
            set { SetProperty(MinConstantValueProperty, value); }
        }

        /// <summary>
        /// 最小值 变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> MinVariablesValueProperty =
            RegisterProperty<AddressInfo>(c => c.MinVariablesValue);

        public AddressInfo MinVariablesValue
        {
            get { return GetProperty(MinVariablesValueProperty); }
            private set { SetProperty(MinVariablesValueProperty, value); }
        }

        /// <summary>
        /// 是否反向
        /// </summary>
        public static readonly PropertyInfo<bool> IsReverseProperty =
            RegisterProperty<bool>(c => c.IsReverse);

        public bool IsReverse
        {
            get { return GetProperty(IsReverseProperty); }
            set { SetProperty(IsReverseProperty, value); }
        }

        #endregion

        #region 变量定义

        /// <summary>
        /// Size of the sub tick at the last resize or edit; RefreshSubScaleLength divides by the
        /// matching _preWidth or _preHeight to keep the same ratio.
        /// </summary>
        private double _preSubScaleLength;
        /// <summary>
        /// Width and height as of the last handled resize, used as the old size in the proportional
        /// sub tick formula.
        /// </summary>
        private double _preWidth;
        private double _preHeight;
        /// <summary>
        /// Height kept for a linear scale while it is shown as a circle or arc, which forces a
        /// square; switching back to Vertical or Horizontal restores it.
        /// </summary>
        private double _preHeightForArc;
        /// <summary>
        /// Main tick length kept when switching to a linear scale, because that switch overwrites
        /// MainScaleLength with the width or height; switching back to circle or arc restores it.
        /// </summary>
        private double _preMainScaleLength;

        #endregion

        #region 构造函数

        /// <summary>
        /// Private so instances are built only through the data portal factory methods below.
        /// </summary>
        private ScaleNormalInfo()
        {
        }

        /// <summary>
        /// Goes through DataPortal.CreateChild, which calls Child_Create to set the defaults and
        /// event hooks.
        /// </summary>
        public static ScaleNormalInfo CreateAsChild()
        {
            return DataPortal.CreateChild<ScaleNormalInfo>();
        }

        #endregion

        #region 公有方法

        protected override void Child_Create()
        {
            // Properties are set with checks bypassed, so the ScaleType, SubScaleLength and
            // min/max rules do not run while the defaults are half-built.
            using (BypassPropertyChecks)
            {
                LineStyle = ScaleGraphicsDashStyle.CreateAsChild();

                Position = GraphicsPosition.CreateAsChild();
                // Default 100 by 30 box; MainScaleLength below is derived from this height.
                Position.Height = 30;
                Position.Width = 100;

                GraphicsAngle = GraphicsAngle.CreateAsChild();
                GraphicsAngle.EndAngle = 180;

                MainScaleBisection = 2;

                SubScaleBitsection = 2;
                IsUseSubScale = true;

                ScalePositionType = ScalePositionType.Left;

                IsUseAxis = true;
                IsUseFlag = true;
                Interge = 3;

                MaxConstantValue = 100;
                MaxVariablesValue = AddressInfo.CreateAsChild();

                MinConstantValue = 0;
                MinVariablesValue = AddressInfo.CreateAsChild();

                FontInfo = FontInfo.CreateAsChild();
                FontInfo.FontType = FontType.Vector;
                FontInfo.FontSize = 8;
                FontInfo.FontColor = "Black";

                // Worked defaults: height 30 gives MainScaleLength 30 and SubScaleLength 15, a 1:2
                // ratio the resize logic then preserves.
                MainScaleLength = Position.Height;
                SubScaleLength = MainScaleLength / 2;

                // BindEvents needs MaxVariablesValue and MinVariablesValue already created, and
                // SetVars needs Position and the tick lengths, so both come last.
                BindEvents();
                SetVars();
            }
            // Called after the bypass block so the base work runs on the finished defaults.
            base.Child_Create();
        }

        /// <summary>
        /// Child_Fetch calls this once every value has been loaded, so the subscriptions and size
        /// snapshots reflect the fetched data.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();

            BindEvents();

            SetVars();
        }

        /// <summary>
        /// Only the event handlers are attached again here; the _pre snapshot fields are not reset.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);

            BindEvents();
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// Records the current sizes as the baseline for later proportional resizing; Position must
        /// not be null here. _preHeightForArc starts as the current height.
        /// </summary>
        private void SetVars()
        {
            _preSubScaleLength = SubScaleLength;
            _preWidth = Position.Width;
            _preHeight = Position.Height;
            _preHeightForArc = Position.Height;
            _preMainScaleLength = MainScaleLength;
        }

        /// <summary>
        /// Expects both address children to be non-null. Each handler re-runs the rules of its
        /// bound property when the address object raises PropertyChanged.
        /// </summary>
        private void BindEvents()
        {
            MaxVariablesValue.PropertyChanged += MaxVariablesValuePropertyChanged;
            MinVariablesValue.PropertyChanged += MinVariablesValuePropertyChanged;
        }

        private void MaxVariablesValuePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            BusinessRules.CheckRules(MaxVariablesValueProperty);
        }

        private void MinVariablesValuePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            BusinessRules.CheckRules(MinVariablesValueProperty);
        }

        /// <summary>
        /// Besides the base bubbling, keeps tick lengths in step with Position resizes and
        /// re-validates the address bounds when their child objects change.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // Only Position changes that carry property change arguments are handled here; other
            // children skip to the address checks below.
            if (ReferenceEquals(e.ChildObject, Position) && e.PropertyChangedArgs != null)
            {
                // Changes replayed by an undo of the width are ignored, so no tick lengths are
                // recomputed and no new transaction entries are added while reversing.
                if (e.PropertyChangedArgs.PropertyName == GraphicsPosition.WidthProperty.Name &&
                    !Position.IsPropertyReversing(GraphicsPosition.WidthProperty))
                {
                    // Both refresh calls must come before PreWidth is updated, because
                    // RefreshSubScaleLength divides by the old width still held in _preWidth.
                    RefreshMainScaleLength();
                    RefreshSubScaleLength();
                    PreWidth = Position.Width;
                    // Circle and Arc scales stay square: setting Height here raises a height
                    // change that runs the branch below.
                    if (ScaleType == ScaleType.Circle || ScaleType == ScaleType.Arc)
                    {
                        Position.Height = Position.Width;
                    }
                }
                if (e.PropertyChangedArgs.PropertyName == GraphicsPosition.HeightProperty.Name &&
                    !Position.IsPropertyReversing(GraphicsPosition.HeightProperty))
                {
                    // Same order as the width branch: the old height in _preHeight is needed by
                    // RefreshSubScaleLength before it is overwritten.
                    RefreshMainScaleLength();
                    RefreshSubScaleLength();
                    PreHeight = Position.Height;
                    if (ScaleType == ScaleType.Circle || ScaleType == ScaleType.Arc)
                    {
                        Position.Width = Position.Height;
                    }
                }
            }

            // Edits inside either address object re-run that bound's rules and raise the change
            // notification for the property itself.
            if (ReferenceEquals(e.ChildObject, MinVariablesValue))
            {
                CheckRulesAndNotifyChanged(MinVariablesValueProperty);
            }
            else if (ReferenceEquals(e.ChildObject, MaxVariablesValue))
            {
                CheckRulesAndNotifyChanged(MaxVariablesValueProperty);
            }
        }

        /// <summary>
        /// Only linear scales are handled: Vertical uses the height, Horizontal the width, and
        /// Circle or Arc leave MainScaleLength unchanged.
        /// </summary>
        private void RefreshMainScaleLength()
        {
            switch (ScaleType)
            {
                case ScaleType.Vertical:
                    MainScaleLength = Position.Height;
                    break;
                case ScaleType.Horizontal:
                    MainScaleLength = Position.Width;
                    break;
            }
        }

        /// <summary>
        /// Write-only shadow setter: skips values within DoubleUtil.AreClose of the stored one,
        /// otherwise stores the value and logs the old/new pair so an undo puts the old value back.
        /// </summary>
        private double PreSubScaleLength
        {
            set
            {
                if (DoubleUtil.AreClose(value, _preSubScaleLength))
                    return;
                var pre = _preSubScaleLength;
                _preSubScaleLength = value;
                Reversible.Transaction.AddPropertyChange(t => _preSubScaleLength = t, pre,
                    value);
            }
        }

        private double PreWidth
        {
            set
            {
                if (DoubleUtil.AreClose(value, _preWidth))
                    return;
                var pre = _preWidth;
                _preWidth = value;
                Reversible.Transaction.AddPropertyChange(t => _preWidth = t, pre, value);
            }
        }

        private double PreHeight
        {
            set
            {
                if (DoubleUtil.AreClose(value, _preHeight))
                    return;
                var pre = _preHeight;
                _preHeight = value;
                Reversible.Transaction.AddPropertyChange(t => _preHeight = t, pre, value);
            }
        }

        /// <summary>
        /// Keeps the sub tick at the same share of the box. Example: sub 15 at height 30, resized
        /// to 60, gives 60 * 15 / 30 = 30; the SubScaleLength rule then stores 30 as the new
        /// baseline. If the stored old size is 0 the double division yields infinity or NaN.
        /// </summary>
        private void RefreshSubScaleLength()
        {
            switch (ScaleType)
            {
                case ScaleType.Vertical:
                    SubScaleLength = Position.Height * _preSubScaleLength / _preHeight;
                    break;
                case ScaleType.Horizontal:
                    SubScaleLength = Position.Width * _preSubScaleLength / _preWidth;
                    break;
            }
        }

        /// <summary>
        /// Same guarded, transaction-logged setter as the others, for the height remembered across
        /// a switch to circle or arc.
        /// </summary>
        private double PreHeightForArc
        {
            set
            {
                if (DoubleUtil.AreClose(value, _preHeightForArc))
                    return;
                var pre = _preHeightForArc;
                _preHeightForArc = value;
                Reversible.Transaction.AddPropertyChange(t => _preHeightForArc = t, pre,
                    value);
            }
        }

        /// <summary>
        /// Same guarded, transaction-logged setter, for the main tick length remembered while the
        /// scale is linear.
        /// </summary>
        private double PreMainScaleLength
        {
            set
            {
                if (DoubleUtil.AreClose(value, _preMainScaleLength))
                    return;
                var pre = _preMainScaleLength;
                _preMainScaleLength = value;
                Reversible.Transaction.AddPropertyChange(t => _preMainScaleLength = t,
                    pre, value);
            }
        }

        /// <summary>
        /// Interface view of the same address object as the public property, typed as
        /// IWritableAddress.
        /// </summary>
        IWritableAddress IScaleNormalModel.MaxVariablesValue
        {
            get { return MaxVariablesValue; }
        }

        IWritableAddress IScaleNormalModel.MinVariablesValue
        {
            get { return MinVariablesValue; }
        }

        #endregion

        #region 验证规则、效果判断及引用关系

        /// <summary>
        /// Each Dependency makes a change of the first property re-run the rules of the second, so
        /// a bound's error appears and clears when either side or its value type changes.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            BusinessRules.AddRule(new Dependency(MaxValueTypeProperty, MaxVariablesValueProperty));
            AddMaxVariablesValueRule();

            BusinessRules.AddRule(new Dependency(MinValueTypeProperty, MinVariablesValueProperty));
            AddMinVariablesValueRule();

            // MaxConstantValue is rechecked when the minimum or either value type changes; the
            // mirror block below does the same for MinConstantValue, so both fields show the
            // min/max error.
            BusinessRules.AddRule(new Dependency(MinConstantValueProperty, MaxConstantValueProperty));
            BusinessRules.AddRule(new Dependency(MaxValueTypeProperty, MaxConstantValueProperty));
            BusinessRules.AddRule(new Dependency(MinValueTypeProperty, MaxConstantValueProperty));
            AddMaxConstantValueRule();

            BusinessRules.AddRule(new Dependency(MaxConstantValueProperty, MinConstantValueProperty));
            BusinessRules.AddRule(new Dependency(MinValueTypeProperty, MinConstantValueProperty));
            BusinessRules.AddRule(new Dependency(MaxValueTypeProperty, MinConstantValueProperty));
            AddMinConstantValueRule();

            AddScaleTypeRule();
            AddSubScaleLengthRule();
        }

        /// <summary>
        /// Runs when ScaleType changes with checks on, and moves the size, tick length and tick
        /// position to suit the new kind of scale.
        /// </summary>
        private void AddScaleTypeRule()
        {
            BusinessRules.AddRule(new Lambda(ScaleTypeProperty, t =>
            {
                var scale = t.Target as ScaleNormalInfo;
                // Skipped while ScaleType itself is being undone; the logged changes restore the
                // related values instead.
                if (scale == null || scale.IsPropertyReversing(ScaleTypeProperty)) return;
                switch (scale.ScaleType)
                {
                    case ScaleType.Vertical:
                        scale.ScalePositionType = ScalePositionType.Left;
                        // The main tick length is saved before the height change handler and
                        // RefreshMainScaleLength overwrite it, so a later switch back to circle or
                        // arc can restore it.
                        scale.PreMainScaleLength = scale.MainScaleLength;
                        // Setting the height raises a Position child change; ScaleType is already
                        // Vertical, so the handler rescales the ticks and RefreshMainScaleLength
                        // then sets the main tick to the restored height.
                        scale.Position.Height = scale._preHeightForArc;
                        scale.RefreshMainScaleLength();
                        break;
                    case ScaleType.Horizontal:
                        // Same steps as Vertical, but the ticks sit above and the main tick length
                        // then follows the width.
                        scale.ScalePositionType = ScalePositionType.Up;
                        scale.PreMainScaleLength = scale.MainScaleLength;
                        scale.Position.Height = scale._preHeightForArc;
                        scale.RefreshMainScaleLength();
                        break;
                    // Example: a 100 by 30 horizontal scale switched to Arc keeps 30 in
                    // _preHeightForArc, becomes 100 by 100, and takes back the main tick length
                    // saved when it last became linear.
                    case ScaleType.Circle:
                    case ScaleType.Arc:
                        scale.PreHeightForArc = scale.Position.Height;
                        scale.Position.Height = scale.Position.Width;
                        // RefreshMainScaleLength has no case for Circle or Arc, so the value
                        // restored here stays in place through the resize events caused by the
                        // line above.
                        scale.MainScaleLength = scale._preMainScaleLength;
                        scale.ScalePositionType = ScalePositionType.Outside;
                        break;
                }
            }));
        }

        /// <summary>
        /// Every checked edit of SubScaleLength, manual or from RefreshSubScaleLength, becomes the
        /// new baseline for proportional resizing, unless it comes from an undo.
        /// </summary>
        private void AddSubScaleLengthRule()
        {
            BusinessRules.AddRule(new Lambda(SubScaleLengthProperty, t =>
            {
                var scale = t.Target as ScaleNormalInfo;
                if (scale == null || scale.IsPropertyReversing(SubScaleLengthProperty)) return;
                scale.PreSubScaleLength = scale.SubScaleLength;
            }));
        }

        /// <summary>
        /// Applies only when both bounds are constants; equal values count as an error, so min 100
        /// and max 100 fails while min 0 and max 100 passes.
        /// </summary>
        private void AddMaxConstantValueRule()
        {
            var rule = new Lambda(MaxConstantValueProperty, t =>
            {
                var target = t.Target as ScaleNormalInfo;

                if (target == null)
                {
                    throw new ArgumentNullException("h");
                }
                // If either bound is an address, the constants are not compared and no error is
                // added.
                if (target.MaxValueType == ScaleValueType.Constant &&
                    target.MinValueType == ScaleValueType.Constant &&
                    target.MinConstantValue >= target.MaxConstantValue)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.MinMax}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// A variable maximum fails while the address abbreviation equals string.Empty; the
        /// comparison is an exact string match.
        /// </summary>
        private void AddMaxVariablesValueRule()
        {
            var rule = new Lambda(MaxVariablesValueProperty, t =>
            {
                var target = t.Target as ScaleNormalInfo;

                if (target == null)
                {
                    throw new ArgumentNullException("h");
                }
                if (target.MaxValueType == ScaleValueType.Variables &&
                    target.MaxVariablesValue.Abbreviation == string.Empty)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.AddressNull}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Same comparison as the maximum rule, attached to MinConstantValue so the error also
        /// shows on the minimum field.
        /// </summary>
        private void AddMinConstantValueRule()
        {
            var rule = new Lambda(MinConstantValueProperty, t =>
            {
                var target = t.Target as ScaleNormalInfo;

                if (target == null)
                {
                    throw new ArgumentNullException("h");
                }
                if (target.MaxValueType == ScaleValueType.Constant &&
                    target.MinValueType == ScaleValueType.Constant &&
                    target.MinConstantValue >= target.MaxConstantValue)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.MinMax}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Mirror of the maximum address rule for the minimum bound, gated on MinValueType.
        /// </summary>
        private void AddMinVariablesValueRule()
        {
            var rule = new Lambda(MinVariablesValueProperty, t =>
            {
                var target = t.Target as ScaleNormalInfo;

                if (target == null)
                {
                    throw new ArgumentNullException("h");
                }
                if (target.MinValueType == ScaleValueType.Variables &&
                    target.MinVariablesValue.Abbreviation == string.Empty)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.AddressNull}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Registers both bounds as address references and the font as a plain relation; each
        /// listed set names the properties that IsPropertyEffective reads for that entry.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(MaxVariablesValueProperty,
                new IPropertyInfo[] {IsUseFlagProperty, MaxValueTypeProperty}, 
                ReferenceTypes.Address));

            referenceRelations.Add(new ReferenceRelationInfo(MinVariablesValueProperty,
                new IPropertyInfo[] {IsUseFlagProperty, MinValueTypeProperty},
                ReferenceTypes.Address));

            referenceRelations.Add(new ReferenceRelationInfo(FontInfoProperty, new[] {IsUseFlagProperty}));
        }

        /// <summary>
        /// A bound's address counts only when labels are shown and its value type is Variables; the
        /// font counts whenever labels are shown; all other properties defer to the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (ReferenceEquals(property, MaxVariablesValueProperty))
            {
                return IsUseFlag && MaxValueType == ScaleValueType.Variables;
            }

            if (ReferenceEquals(property, MinVariablesValueProperty))
            {
                return IsUseFlag && MinValueType == ScaleValueType.Variables;
            }
            if (ReferenceEquals(property, FontInfoProperty))
            {
                return IsUseFlag;
            }

            return base.IsPropertyEffective(property);
        }

        #endregion

        #region 数据持久化

        /// <summary>
        /// Goes through DataPortal.FetchChild, which calls Child_Fetch with the DTO.
        /// </summary>
        public static ScaleNormalInfo FetchAsChild(ScaleNormalInfoDto scaleNormalInfoDto)
        {
            return DataPortal.FetchChild<ScaleNormalInfo>(scaleNormalInfoDto);
        }

        [System.Reflection.Obfuscation]
        private void Child_Fetch(ScaleNormalInfoDto scaleNormalInfoDto)
        {
            // A null DTO is rejected before anything is assigned.
            if (scaleNormalInfoDto == null)
            {
                throw new ArgumentNullException("scaleNormalInfoDto");
            }
            // Values are assigned with checks bypassed, so the ScaleType rule does not resize
            // Position and the min/max rules do not run mid-load.
            using (BypassPropertyChecks)
            {
                ScaleType = scaleNormalInfoDto.ScaleType.FromDto();
                // A null child in the DTO leaves the matching property as it was before the fetch
                // instead of creating a default object.
                if (scaleNormalInfoDto.LineStyle != null)
                {
                    LineStyle = ScaleGraphicsDashStyle.FetchAsChild(scaleNormalInfoDto.LineStyle);
                }

                if (scaleNormalInfoDto.Position != null)
                {
                    Position = GraphicsPosition.FetchAsChild(scaleNormalInfoDto.Position);
                }

                if (scaleNormalInfoDto.GraphicsAngle != null)
                {
                    GraphicsAngle = GraphicsAngle.FetchAsChild(scaleNormalInfoDto.GraphicsAngle);
                }

                MainScaleBisection = scaleNormalInfoDto.MainScaleBisection;
                MainScaleLength = scaleNormalInfoDto.MainScaleLength;

                IsUseSubScale = scaleNormalInfoDto.IsUseSubScale;
                SubScaleBitsection = scaleNormalInfoDto.SubScaleBitsection;
                SubScaleLength = scaleNormalInfoDto.SubScaleLength;

                ScalePositionType = scaleNormalInfoDto.ScalePositionType.FromDto();

                IsUseAxis = scaleNormalInfoDto.IsUseAxis;
                IsUseFlag = scaleNormalInfoDto.IsUseFlag;
                Interge = scaleNormalInfoDto.Interge;
                Decimal = scaleNormalInfoDto.Decimal;
                if (scaleNormalInfoDto.FontInfo != null)
                {
                    FontInfo = FontInfo.FetchAsChild(scaleNormalInfoDto.FontInfo);
                }

                MaxValueType = scaleNormalInfoDto.MaxValueType.FromDto();
                MaxConstantValue = scaleNormalInfoDto.MaxConstantValue;
                if (scaleNormalInfoDto.MaxVariablesValue != null)
                {
                    MaxVariablesValue = AddressInfo.FetchAsChild(scaleNormalInfoDto.MaxVariablesValue);
                }

                MinValueType = scaleNormalInfoDto.MinValueType.FromDto();
                MinConstantValue = scaleNormalInfoDto.MinConstantValue;
                if (scaleNormalInfoDto.MinVariablesValue != null)
                {
                    MinVariablesValue = AddressInfo.FetchAsChild(scaleNormalInfoDto.MinVariablesValue);
                }

                IsReverse = scaleNormalInfoDto.IsReverse;
            }

            // Called outside the bypass block, after every value is loaded, to subscribe to the
            // address children and take the size snapshots.
            OnFetched();
        }

        /// <summary>
        /// Writes every field into the given DTO; the _pre snapshot fields are not saved and are
        /// rebuilt by SetVars on the next fetch.
        /// </summary>
        public void Save(ScaleNormalInfoDto scaleNormalInfoDto)
        {
            if (scaleNormalInfoDto == null)
            {
                throw new ArgumentNullException("scaleNormalInfoDto");
            }

            scaleNormalInfoDto.ScaleType = ScaleType.ToDto();

            // A missing DTO sub-object is created before the child saves into it, and an existing
            // one is reused; a null child here leaves the DTO's sub-object untouched.
            if (LineStyle != null)
            {
                if (scaleNormalInfoDto.LineStyle == null) scaleNormalInfoDto.LineStyle = new ScaleGraphicsDashStyleDto();
                LineStyle.Save(scaleNormalInfoDto.LineStyle);
            }

            if (Position != null)
            {
                if (scaleNormalInfoDto.Position == null) scaleNormalInfoDto.Position = new GraphicsPositionDto();
                Position.Save(scaleNormalInfoDto.Position);
            }

            if (GraphicsAngle != null)
            {
                if (scaleNormalInfoDto.GraphicsAngle == null) scaleNormalInfoDto.GraphicsAngle = new GraphicsAngleDto();
                GraphicsAngle.Save(scaleNormalInfoDto.GraphicsAngle);
            }

            scaleNormalInfoDto.MainScaleBisection = MainScaleBisection;
            scaleNormalInfoDto.MainScaleLength = MainScaleLength;

            scaleNormalInfoDto.IsUseSubScale = IsUseSubScale;
            scaleNormalInfoDto.SubScaleBitsection = SubScaleBitsection;
            scaleNormalInfoDto.SubScaleLength = SubScaleLength;

            scaleNormalInfoDto.ScalePositionType = ScalePositionType.ToDto();

            scaleNormalInfoDto.IsUseAxis = IsUseAxis;
            scaleNormalInfoDto.IsUseFlag = IsUseFlag;
            scaleNormalInfoDto.Interge = Interge;
            scaleNormalInfoDto.Decimal = Decimal;
            if (FontInfo != null)
            {
                if (scaleNormalInfoDto.FontInfo == null) scaleNormalInfoDto.FontInfo = new FontInfoDto();
                FontInfo.Save(scaleNormalInfoDto.FontInfo);
            }

            scaleNormalInfoDto.MaxValueType = MaxValueType.ToDto();
            scaleNormalInfoDto.MaxConstantValue = MaxConstantValue;
            // The address children are saved whatever their value type, so switching back to
            // Variables after a reload keeps the address.
            if (MaxVariablesValue != null)
            {
                if (scaleNormalInfoDto.MaxVariablesValue == null)
                    scaleNormalInfoDto.MaxVariablesValue = new AddressInfoDto();
                MaxVariablesValue.Save(scaleNormalInfoDto.MaxVariablesValue);
            }

            scaleNormalInfoDto.MinValueType = MinValueType.ToDto();
            scaleNormalInfoDto.MinConstantValue = MinConstantValue;
            if (MinVariablesValue != null)
            {
                if (scaleNormalInfoDto.MinVariablesValue == null)
                    scaleNormalInfoDto.MinVariablesValue = new AddressInfoDto();
                MinVariablesValue.Save(scaleNormalInfoDto.MinVariablesValue);
            }

            scaleNormalInfoDto.IsReverse = IsReverse;
        }

        #endregion
    }
}
