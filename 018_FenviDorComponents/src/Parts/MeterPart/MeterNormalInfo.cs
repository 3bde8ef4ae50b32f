/*
 * Holds the settings of a meter part in normal mode as a CSLA child object: the dial preset and
 * angles, a range minimum and maximum that are each a constant or a variable address, optional
 * lower and upper limits, and layout and zone colours. A new object gets its defaults in
 * Child_Create, while FetchAsChild loads one from a MeterNormalInfoDto and Save writes it back.
 * Both paths end in Init, which hooks ChildChanged so that edits inside any address re-run the
 * address rules. Setters of selectors and constants re-check paired properties, because each rule
 * is attached to only one property.
 */
namespace FenviDor.Components.Parts.MeterPart
{
    using System;
    using System.Collections.Generic;

    using ICSharpCode.Core;

    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;

    using Torvoto.Obdetor.Commons;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.MeterPart;
    using FenviDor.Hmi.Components.Parts.MeterPart.MeterNormal;
    using FenviDor.Hmi.Reference;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Model;
    using FenviDor.Models.HMI;
    using FenviDor.Reference;

    /// <summary>
    /// 普通模式<see cref="Meter"/>的数据模型信息类。
    /// </summary>
    [Serializable]
    public class MeterNormalInfo : XmlModelBase<MeterNormalInfo>, IMeterNormalModel
    {
        #region Business Properties

        public static readonly PropertyInfo<DialType> DialSettingProperty =
            RegisterProperty<DialType>(c => c.DialSetting);
        /// <summary>
        /// 仪表模式 - 获取或设置 <see cref="DialSetting" /> 的值。
        /// </summary>
        /// <value>
        /// 记录仪表的方式。
        /// </value>
        public DialType DialSetting
        {
            get
            {
                return GetProperty(DialSettingProperty);
            }

            // The setter writes StartingAngle and EndAngle before it stores the preset, so picking
            // a preset overwrites angles entered by hand. For example, LowerSemiCircle yields
            // StartingAngle 0 and EndAngle 180. A value outside the four cases leaves both angles
            // as they are and stores only the preset.
            set
            {
                switch (value)
                {
                    // RoundHandsUp starts and ends at 270, which is also the default set in
                    // Child_Create.
                    case DialType.RoundHandsUp:
                        this.StartingAngle = 270;
                        this.EndAngle = 270;
                        break;
                    case DialType.RoundHandsDown:
                        this.StartingAngle = 90;
                        this.EndAngle = 90;
                        break;
                    // OnTheSemicircle is the only preset whose start and end angles differ by a full 180
                    // degrees.
                    case DialType.OnTheSemicircle:
                        this.StartingAngle = 180;
                        this.EndAngle = 360;
                        break;
                    case DialType.LowerSemiCircle:
                        this.StartingAngle = 0;
                        this.EndAngle = 180;
                        break;
                }
                // The preset is stored last, after its angles, so a reader notified of the
                // DialSetting change already sees the matching angles.
                SetProperty(DialSettingProperty, value);
            }
        }

        public static readonly PropertyInfo<int> StartingAngleProperty =
            RegisterProperty<int>(
                c => c.StartingAngle);
        /// <summary>
        /// 仪表模式 - 开始角 
        /// </summary>
        /// <value>
        /// 记录从仪表上自由设定的开始的角度。
        /// </value>
        public int StartingAngle
        {
            get
            {
                return this.GetProperty(StartingAngleProperty);
            }

            set
            {
                this.SetProperty(StartingAngleProperty, value);
            }
        }

        public static readonly PropertyInfo<int> EndAngleProperty =
            RegisterProperty<int>(
                c => c.EndAngle);
        /// <summary>
        /// 仪表模式 - 结束角
        /// </summary>
        /// <value>
        /// 记录从仪表上自由设定的结束的角度。
        /// </value>
        public int EndAngle
        {
            get
            {
                return this.GetProperty(EndAngleProperty);
            }

            set
            {
                this.SetProperty(EndAngleProperty, value);
            }
        }

        public static readonly PropertyInfo<ValuesType> MinValueProperty =
            RegisterProperty<ValuesType>(
                c => c.MinValue);
        /// <summary>
        /// 仪表模式 - 量程最小值类型设置值
        /// </summary>
        /// <value>
        /// 记录从仪表上自由设定的仪表量程最小值的类型，1为数值变量、0为常量。
        /// </value>
        public ValuesType MinValue
        {
            get
            {
                return GetProperty(MinValueProperty);
            }

            set
            {
                SetProperty(MinValueProperty, value);
                // Switching between constant and variable changes whether MinVariablesValue must
                // hold an address. Validate therefore re-checks all four variable-address
                // properties after the new selector is stored.
                this.Validate();
            }
        }

        public static readonly PropertyInfo<double> MinConstantValueProperty =
            RegisterProperty<double>(
                c => c.MinConstantValue);
        public double MinConstantValue
        {
            get
            {
                return GetProperty(MinConstantValueProperty);
            }

            set
            {
                SetProperty(MinConstantValueProperty, value);
                // The Min-versus-Max rule is registered only on MinConstantValueProperty, so both
                // constants are handed to CheckRulesAndNotifyChanged to refresh their states
                // together. For example, setting Min to 120 while Max is 100 flags
                // MinConstantValue.
                CheckRulesAndNotifyChanged(MinConstantValueProperty);
                CheckRulesAndNotifyChanged(MaxConstantValueProperty);
            }
        }
        /// <summary>
        /// Registered as a child relationship, so the address object belongs to this object's graph
        /// and its edits surface as ChildChanged, which Init routes to Validate.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> MinVariablesValueProperty =
            RegisterProperty<AddressInfo>(
                c => c.MinVariablesValue, RelationshipTypes.Child);
        /// <summary>
        /// 仪表模式 - 量程最小值数值变量值
        /// </summary>
        /// <value>
        /// 记录仪表上量程最小值数值变量的地址ID信息，可以点击选择地址的ID。
        /// </value>
        public AddressInfo MinVariablesValue
        {
            get
            {
                return this.GetProperty(MinVariablesValueProperty);
            }

            // The setter is private, so the address object is replaced only by Child_Create and
            // Child_Fetch; other code edits the existing object in place.
            private set
            {
                this.SetProperty(MinVariablesValueProperty, value);
            }
        }

        IWritableAddress IMeterNormalModel.MinVariablesValue
        {
            // The explicit interface member returns the same AddressInfo typed as IWritableAddress
            // and has no setter, so users of IMeterNormalModel cannot swap the child.
            get { return this.MinVariablesValue; }
        }

        public static readonly PropertyInfo<ValuesType> MaxValueProperty =
            RegisterProperty<ValuesType>(
                c => c.MaxValue);
        /// <summary>
        /// 仪表模式 - 量程最大值类型设置值
        /// </summary>
        /// <value>
        /// 记录从仪表上自由设定的仪表量程最大值的类型，1为数值变量、0为常量。
        /// </value>
        public ValuesType MaxValue
        {
            get
            {
                return GetProperty(MaxValueProperty);
            }

            set
            {
                SetProperty(MaxValueProperty, value);
                // Re-checks the four address properties for the same reason as MinValue: the
                // selector decides whether MaxVariablesValue must be filled.
                this.Validate();
            }
        }

        public static readonly PropertyInfo<double> MaxConstantValueProperty =
            RegisterProperty<double>(
                c => c.MaxConstantValue);
        public double MaxConstantValue
        {
            get { return GetProperty(MaxConstantValueProperty); }
            set
            {
                SetProperty(MaxConstantValueProperty, value);
                // Changing the maximum can raise or clear the Min >= Max error, which lives on
                // MinConstantValueProperty, so that property is rechecked here too. With Min 120,
                // raising Max from 100 to 150 clears it.
                CheckRulesAndNotifyChanged(MinConstantValueProperty);
                CheckRulesAndNotifyChanged(MaxConstantValueProperty);
            }
        }
        public static readonly PropertyInfo<AddressInfo> MaxVariablesValueProperty =
            RegisterProperty<AddressInfo>(
                c => c.MaxVariablesValue, RelationshipTypes.Child);
        /// <summary>
        /// 仪表模式 - 量程最大值数值变量值
        /// </summary>
        /// <value>
        /// 记录仪表上量程最大值数值变量的地址ID信息，可以点击选择地址的ID。
        /// </value>
        public AddressInfo MaxVariablesValue
        {
            get
            {
                return this.GetProperty(MaxVariablesValueProperty);
            }

            private set
            {
                this.SetProperty(MaxVariablesValueProperty, value);
            }
        }

        IWritableAddress IMeterNormalModel.MaxVariablesValue
        {
            get { return this.MaxVariablesValue; }
        }

        /// <summary>
        /// ReadAddress has no constant/variable selector. IsPropertyEffective always reports it as
        /// in use, and neither Validate nor any rule in this class checks it.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ReadAddressProperty =
            RegisterProperty<AddressInfo>(
                c => c.ReadAddress, RelationshipTypes.Child);
        /// <summary>
        /// 仪表模式 - 仪表读取数值
        /// </summary>
        /// <value>
        /// 记录仪表读取数值地址，可以点击选择地址的ID。
        /// </value>
        public AddressInfo ReadAddress
        {
            get
            {
                return this.GetProperty(ReadAddressProperty);
            }

            private set
            {
                this.SetProperty(ReadAddressProperty, value);
            }
        }

        IWritableAddress IMeterNormalModel.ReadAddress
        {
            get { return this.ReadAddress; }
        }
        #region 报警设置

        public static readonly PropertyInfo<bool> DisplayRangeOfScaleProperty =
            RegisterProperty<bool>(
                c => c.DisplayRangeOfScale);
        public bool DisplayRangeOfScale
        {
            get
            {
                return GetProperty(DisplayRangeOfScaleProperty);
            }

            set
            {
                SetProperty(DisplayRangeOfScaleProperty, value);
                // Turning the limits on or off decides whether the lower and upper address rules
                // apply at all, so the addresses are re-checked after the flag is stored.
                this.Validate();
            }
        }

        public static readonly PropertyInfo<ValuesType> LowerValueProperty =
            RegisterProperty<ValuesType>(
                c => c.LowerValue);
        /// <summary>
        /// 仪表模式 - 量程下限值类型设置
        /// </summary>
        /// <value>
        /// 记录仪表上量程下限值的类型，1为数值变量、0为常量。
        /// </value>
        public ValuesType LowerValue
        {
            get
            {
                return GetProperty(LowerValueProperty);
            }

            set
            {
                SetProperty(LowerValueProperty, value);
                // Re-checks the addresses after the store; the Dependency entries in
                // AddBusinessRules tie this selector to the lower constant and address rules.
                this.Validate();
            }
        }

        public static readonly PropertyInfo<double> LowerConstantValueProperty =
            RegisterProperty<double>(
                c => c.LowerConstantValue);
        public double LowerConstantValue
        {
            get
            {
                return GetProperty(LowerConstantValueProperty);
            }

            set
            {
                SetProperty(LowerConstantValueProperty, value);
                // The lower and upper rules sit on separate properties but compare the same pair,
                // so both are rechecked. With the limits shown and both set as constants, Lower 90
                // against Upper 80 flags both fields.
                CheckRulesAndNotifyChanged(LowerConstantValueProperty);
                CheckRulesAndNotifyChanged(UpperConstantValueProperty);
            }
        }
        public static readonly PropertyInfo<AddressInfo> LowerVariablesValueProperty =
            RegisterProperty<AddressInfo>(
                c => c.LowerVariablesValue, RelationshipTypes.Child);
        /// <summary>
        /// 仪表模式 - 量程下限值数值变量值
        /// </summary>
        /// <value>
        /// 记录仪表上量程下限值数值变量的地址ID信息，可以点击选择地址的ID。
        /// </value>
        public AddressInfo LowerVariablesValue
        {
            get
            {
                return this.GetProperty(LowerVariablesValueProperty);
            }

            private set
            {
                this.SetProperty(LowerVariablesValueProperty, value);
            }
        }

        IWritableAddress IMeterNormalModel.LowerVariablesValue
        {
            get { return this.LowerVariablesValue; }
        }

        public static readonly PropertyInfo<ValuesType> UpperValueProperty =
            RegisterProperty<ValuesType>(
                c => c.UpperValue);
        /// <summary>
        /// 仪表模式 - 量程上限值类型设置
        /// </summary>
        /// <value>
        /// 记录仪表上量程上限值的类型，1为数值变量、0为常量。
        /// </value>
        public ValuesType UpperValue
        {
            get
            {
                return GetProperty(UpperValueProperty);
            }

            set
            {
                SetProperty(UpperValueProperty, value);
                // This mirrors LowerValue: the selector decides whether UpperVariablesValue needs
                // an address, so the four address rules run again.
                this.Validate();
            }
        }

        public static readonly PropertyInfo<double> UpperConstantValueProperty =
            RegisterProperty<double>(
                c => c.UpperConstantValue);
        public double UpperConstantValue
        {
            get
            {
                return this.GetProperty(UpperConstantValueProperty);
            }

            set
            {
                this.SetProperty(UpperConstantValueProperty, value);
                // Moving the upper constant can create or clear the lower-versus-upper error on
                // either side. Lower 20 against Upper 15 flags both, and raising Upper to 25
                // clears both.
                CheckRulesAndNotifyChanged(LowerConstantValueProperty);
                CheckRulesAndNotifyChanged(UpperConstantValueProperty);
            }
        }
        public static readonly PropertyInfo<AddressInfo> UpperVariablesValueProperty =
            RegisterProperty<AddressInfo>(
                c => c.UpperVariablesValue, RelationshipTypes.Child);
        /// <summary>
        /// 仪表模式 - 量程上限值数值变量值
        /// </summary>
        /// <value>
        /// 记录仪表上量程上限值数值变量的地址ID信息，可以点击选择地址的ID。
        /// </value>
        public AddressInfo UpperVariablesValue
        {
            get
            {
                return this.GetProperty(UpperVariablesValueProperty);
            }

            private set
            {
                this.SetProperty(UpperVariablesValueProperty, value);
            }
        }

        IWritableAddress IMeterNormalModel.UpperVariablesValue
        {
            get { return this.UpperVariablesValue; }
        }

        public static readonly PropertyInfo<int> PartialWidthProperty =
            RegisterProperty<int>(
                c => c.PartialWidth);
        /// <summary>
        /// 仪表模式 - 局部宽度
        /// </summary>
        /// <value>
        /// 记录仪表上局部的宽度信息。
        /// </value>
        public int PartialWidth
        {
            get
            {
                return this.GetProperty(PartialWidthProperty);
            }

            set
            {
                // No range check is applied; any int is stored. Child_Create starts it at 10.
                this.SetProperty(PartialWidthProperty, value);
            }
        }

        public static readonly PropertyInfo<double> PartialOutRadiusProperty =
            RegisterProperty<double>(
                c => c.PartialOutRadius);
        /// <summary>
        /// 仪表模式 - 局部外半径
        /// </summary>
        /// <value>
        /// 记录局部外半径信息。
        /// </value>
        public double PartialOutRadius
        {
            get
            {
                return this.GetProperty(PartialOutRadiusProperty);
            }

            set
            {
                this.SetProperty(PartialOutRadiusProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> CustomOutRadiusProperty =
            RegisterProperty<bool>(
                c => c.CustomOutRadius);
        /// <summary>
        /// 仪表模式 - 自定义外半径
        /// </summary>
        /// <value>
        /// 记录是否显示外半径信息。
        /// </value>
        public bool CustomOutRadius
        {
            get
            {
                return this.GetProperty(CustomOutRadiusProperty);
            }

            set
            {
                this.SetProperty(CustomOutRadiusProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> ColorGradientsProperty =
            RegisterProperty<bool>(
                c => c.ColorGradients);
        /// <summary>
        /// 仪表模式 - 颜色渐变
        /// </summary>
        /// <value>
        /// 记录颜色渐变信息。
        /// </value>
        public bool ColorGradients
        {
            get
            {
                return this.GetProperty(ColorGradientsProperty);
            }

            set
            {
                this.SetProperty(ColorGradientsProperty, value);
            }
        }

        public static readonly PropertyInfo<string> NormalZoneColorProperty =
            RegisterProperty<string>(
                c => c.NormalZoneColor);
        /// <summary>
        /// 仪表模式 - 常规区域颜色
        /// </summary>
        /// <value>
        /// 记录常规区域颜色。
        /// </value>
        public string NormalZoneColor
        {
            get
            {
                return this.GetProperty(NormalZoneColorProperty);
            }

            set
            {
                // The zone colours are stored as plain strings and nothing in this class parses
                // them. Child_Create sets colour names such as "Green".
                this.SetProperty(NormalZoneColorProperty, value);
            }
        }

        public static readonly PropertyInfo<string> LowerColorProperty =
            RegisterProperty<string>(
                c => c.LowerColor);
        /// <summary>
        /// 仪表模式 - 低区域颜色
        /// </summary>
        /// <value>
        /// 记录低区域颜色。
        /// </value>
        public string LowerColor
        {
            get
            {
                return this.GetProperty(LowerColorProperty);
            }

            set
            {
                this.SetProperty(LowerColorProperty, value);
            }
        }

        public static readonly PropertyInfo<string> UpperColorProperty =
            RegisterProperty<string>(
                c => c.UpperColor);
        /// <summary>
        /// 仪表模式 - 高区域颜色
        /// </summary>
        /// <value>
        /// 记录高区域颜色。
        /// </value>
        public string UpperColor
        {
            get
            {
                return this.GetProperty(UpperColorProperty);
            }

            set
            {
                this.SetProperty(UpperColorProperty, value);
            }
        }
        #endregion
        #endregion

        #region 工厂方法

        /// <summary>
        /// 创建 <see cref="MeterNormalInfo"/> 的新子对象。
        /// </summary>
        /// <returns> <see cref="MeterNormalInfo"/> 的新实例。</returns>
        public static MeterNormalInfo CreateAsChild()
        {
            // DataPortal.CreateChild builds the instance and runs Child_Create below, so the
            // returned object already carries every default and has Init applied.
            return DataPortal.CreateChild<MeterNormalInfo>();
        }

        #endregion

        #region 数据访问

        /// <summary>
        /// 由服务器的工厂方法调用来初始化新的对象实例。
        /// </summary>
        protected override void Child_Create()
        {
            // Inside BypassPropertyChecks, the SetProperty calls skip CSLA's per-property rule
            // checking while defaults are filled in. The explicit CheckRulesAndNotifyChanged calls
            // in the constant setters are ordinary method calls and still execute.
            using (this.BypassPropertyChecks)
            {
                // These match the RoundHandsUp preset. DialSetting is not assigned here, so its
                // setter does not run.
                this.StartingAngle = 270;
                this.EndAngle = 270;

                // Each address child is created with type Word, so all five address properties are
                // non-null on a new object.
                this.MinVariablesValue = AddressInfo.CreateAsChild();
                this.MinVariablesValue.AddressType = AddressType.Word;
                // MinConstantValue keeps the double default of 0, so the default range runs from 0
                // to 100.
                this.MaxConstantValue = 100;
                this.MaxVariablesValue = AddressInfo.CreateAsChild();
                this.MaxVariablesValue.AddressType = AddressType.Word;
                // The limits sit at 20% and 80% of the range: 0 + (100 - 0) * 0.2 = 20 and 0 +
                // (100 - 0) * 0.8 = 80. MaxConstantValue must be assigned before these two lines,
                // because both read it.
                this.LowerConstantValue = this.MinConstantValue + (this.MaxConstantValue - this.MinConstantValue) * 0.2;
                this.LowerVariablesValue = AddressInfo.CreateAsChild();
                this.LowerVariablesValue.AddressType = AddressType.Word;
                this.UpperConstantValue = this.MinConstantValue + (this.MaxConstantValue - this.MinConstantValue) * 0.8;
                this.UpperVariablesValue = AddressInfo.CreateAsChild();
                this.UpperVariablesValue.AddressType = AddressType.Word;

                this.ReadAddress = AddressInfo.CreateAsChild();
                this.ReadAddress.AddressType = AddressType.Word;
                this.PartialWidth = 10;
                this.NormalZoneColor = "Green";
                this.LowerColor = "Blue";
                this.UpperColor = "Red";

                // Init runs only after LowerVariablesValue and UpperVariablesValue exist, because
                // it dereferences both.
                this.Init();
            }

            base.Child_Create();
        }

        /// <summary>
        /// Child_Fetch calls this at its end, so a fetched object receives the same Init as a newly
        /// created one.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            this.Init();
        }

        /// <summary>
        /// Init runs on the deserialized copy so that copy has the ChildChanged handler attached
        /// and the data-type flags set on its lower and upper addresses.
        /// </summary>
        protected override void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            base.OnDeserialized(context);
            this.Init();
        }

        /// <summary>
        /// Disables the data-type choice on the lower and upper limit addresses only; the Min and
        /// Max addresses keep theirs. The ChildChanged subscription makes any edit inside a child,
        /// such as choosing an address and so changing its Abbreviation, re-run Validate, which
        /// clears or raises the required-address errors. Init expects non-null lower and upper
        /// addresses.
        /// </summary>
        private void Init()
        {
            this.LowerVariablesValue.DataTypeIsEnabled = false;
            this.UpperVariablesValue.DataTypeIsEnabled = false;

            this.ChildChanged += this.MeterNormalInfo_ChildChanged;
        }

        /// <summary>
        /// Hands the four variable-address properties to CheckRulesAndNotifyChanged. It is called
        /// from the MinValue, MaxValue, LowerValue, UpperValue and DisplayRangeOfScale setters and
        /// from the ChildChanged handler.
        /// </summary>
        private void Validate()
        {
            CheckRulesAndNotifyChanged(MinVariablesValueProperty);
            CheckRulesAndNotifyChanged(MaxVariablesValueProperty);
            CheckRulesAndNotifyChanged(LowerVariablesValueProperty);
            CheckRulesAndNotifyChanged(UpperVariablesValueProperty);
        }

        /// <summary>
        /// Runs for a change in any child, including ReadAddress, without looking at the sender or
        /// the changed property.
        /// </summary>
        private void MeterNormalInfo_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            this.Validate();
        }
#endregion

#region 业务规则
        /// <summary>
        /// 将需要的业务规则添加到业务规则引擎中。
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            this.AddMinVariableValue();
            this.AddMaxVariableValue();
            // Adds the range check between the Min and Max constants; the limit rules below build
            // on the same constant-versus-variable selectors.
            this.AddMinthanMaxError();

            // 下限值数值变量显示范围设置存在一定的关联性。
            BusinessRules.AddRule(new Dependency(DisplayRangeOfScaleProperty, LowerValueProperty, LowerConstantValueProperty));
            // A CSLA Dependency makes a rule check on the first property also check the listed
            // ones. Switching LowerValue therefore re-evaluates the lower constant and lower
            // address rules.
            BusinessRules.AddRule(new Dependency(LowerValueProperty, LowerConstantValueProperty));
            BusinessRules.AddRule(new Dependency(LowerValueProperty, LowerVariablesValueProperty));
            // Checking the lower constant also checks the upper constant, so the duplicated
            // lower-versus-upper error stays in step on both fields.
            BusinessRules.AddRule(new Dependency(LowerConstantValueProperty, UpperConstantValueProperty));
            // The rule on LowerConstantValue reads UpperValue as well, so a change of the upper
            // selector must re-run it. For example, switching Upper to a variable removes the
            // comparison error from the lower field.
            BusinessRules.AddRule(new Dependency(UpperValueProperty, LowerConstantValueProperty));
            this.AddLowerVariableValue();

            // 上限值数值变量显示范围设置存在一定的关联性。
            BusinessRules.AddRule(new Dependency(DisplayRangeOfScaleProperty, UpperValueProperty, UpperConstantValueProperty));
            BusinessRules.AddRule(new Dependency(UpperValueProperty, UpperConstantValueProperty));
            BusinessRules.AddRule(new Dependency(UpperValueProperty, UpperVariablesValueProperty));
            BusinessRules.AddRule(new Dependency(UpperConstantValueProperty, LowerConstantValueProperty));
            BusinessRules.AddRule(new Dependency(LowerValueProperty, UpperConstantValueProperty));
            this.AddUpperVariableValue();

            // The same comparison is registered twice, once on each constant, so the error appears
            // on both the lower and the upper field.
            this.AddLowerThanUpperError();
            this.AddUpperThanLowerError();
        }
        /// <summary>
        /// 创建地址栏有值硬性规定的错误提示。
        /// </summary>
        public void AddMinVariableValue()
        {
            // Adds an error to MinVariablesValue only when the address object exists, MinValue is
            // Variables and the Abbreviation is null or empty, so a constant minimum never needs
            // an address. The null test covers fetched objects whose DTO had no minimum address,
            // because Child_Fetch leaves that property unset.
            var validationRule =
                new Lambda(MinVariablesValueProperty, t =>
                              {
                                  var self = t.Target as MeterNormalInfo;
                                  if (self.MinVariablesValue != null
                                      && self.MinValue == ValuesType.Variables
                                      && string.IsNullOrEmpty(self.MinVariablesValue.Abbreviation))
                                  {
                                      t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
                                  }
                              });
            this.BusinessRules.AddRule(validationRule);
        }

        /// <summary>
        /// 创建地址栏有值硬性规定的错误提示。
        /// </summary>
        public void AddMaxVariableValue()
        {
            // This is the maximum counterpart of AddMinVariableValue, with the same three
            // conditions applied to MaxVariablesValue and MaxValue.
            var validationRule =
                new Lambda(MaxVariablesValueProperty, t =>
                              {
                                  var self = t.Target as MeterNormalInfo;
                                  if (self.MaxVariablesValue != null
                                      && self.MaxValue == ValuesType.Variables
                                      && string.IsNullOrEmpty(self.MaxVariablesValue.Abbreviation))
                                  {
                                      t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
                                  }

                              });
            this.BusinessRules.AddRule(validationRule);
        }

        /// <summary>
        /// 创建地址栏有值硬性规定的错误提示。
        /// </summary>
        public void AddLowerVariableValue()
        {
            // Gated on DisplayRangeOfScale, so an empty limit address is accepted while the limits
            // are hidden. There is no null test on the address; Child_Create and Child_Fetch
            // always create it.
            var validationRule =
                new Lambda(LowerVariablesValueProperty, t =>
                              {
                                  var self = t.Target as MeterNormalInfo;
                                  if (self.DisplayRangeOfScale
                                      && self.LowerValue == ValuesType.Variables
                                      && string.IsNullOrEmpty(self.LowerVariablesValue.Abbreviation))
                                  {
                                      t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
                                  }

                              });
            this.BusinessRules.AddRule(validationRule);
        }

        /// <summary>
        /// 创建地址栏有值硬性规定的错误提示。
        /// </summary>
        public void AddUpperVariableValue()
        {
            var validationRule =
                new Lambda(UpperVariablesValueProperty, t =>
                              {
                                  var self = t.Target as MeterNormalInfo;
                                  if (self.DisplayRangeOfScale
                                      && self.UpperValue == ValuesType.Variables
                                      && string.IsNullOrEmpty(self.UpperVariablesValue.Abbreviation))
                                  {
                                      t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
                                  }

                              });
            this.BusinessRules.AddRule(validationRule);
        }

        /// <summary>
        /// 创建仪表量程最小大于等于最大的提示。
        /// </summary>
        public void AddMinthanMaxError()
        {
            // Uses >=, so equal bounds are an error: Min 100 with Max 100 is flagged. Only the
            // constants are compared, whatever MinValue and MaxValue select.
            var validationRule =
                new Lambda(MinConstantValueProperty, t =>
                              {
                                  var self = t.Target as MeterNormalInfo;
                                  if (self.MinConstantValue >= self.MaxConstantValue)
                                  {
                                      t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.ErrorConstant}"));
                                  }

                              });
            this.BusinessRules.AddRule(validationRule);
        }

        /// <summary>
        /// 创建仪表值为常量情况下处理值为高低的规定条件。
        /// </summary>
        public void AddLowerThanUpperError()
        {
            // Fires only when the limits are shown and both limits are constants; if either side
            // is a variable, the constants are not compared. Equal values count as an error, so
            // Lower 50 with Upper 50 is flagged.
            var validationRule =
                new Lambda(LowerConstantValueProperty, t =>
                              {
                                  var self = t.Target as MeterNormalInfo;
                                  if (self.DisplayRangeOfScale
                                      && self.LowerValue == ValuesType.Constant
                                      && self.UpperValue == ValuesType.Constant
                                      && self.LowerConstantValue >= self.UpperConstantValue)
                                  {
                                      t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.ErrorLowerThanUpperConstant}"));
                                  }

                              });
            this.BusinessRules.AddRule(validationRule);
        }

        /// <summary>
        /// 创建仪表值为常量情况下处理值为高低的规定条件。
        /// </summary>
        public void AddUpperThanLowerError()
        {
            // This uses the condition of AddLowerThanUpperError but is attached to
            // UpperConstantValueProperty, so the upper field carries the error as well.
            var validationRule =
                new Lambda(UpperConstantValueProperty, t =>
                              {
                                  var self = t.Target as MeterNormalInfo;
                                  if (self.DisplayRangeOfScale
                                      && self.LowerValue == ValuesType.Constant
                                      && self.UpperValue == ValuesType.Constant
                                      && self.LowerConstantValue >= self.UpperConstantValue)
                                  {
                                      t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.ErrorLowerThanUpperConstant}"));
                                  }

                              });
            this.BusinessRules.AddRule(validationRule);
        }

        /// <summary>
        /// 检查指定属性的业务规则。
        /// </summary>
        /// <param name="property">要检查其业务规则的属性。</param>
        public void CheckRules(IPropertyInfo property)
        {
            // A public entry point that runs only the CSLA rules registered for the given
            // property.
            BusinessRules.CheckRules(property);
        }

        #endregion

        #region 引用管理
        /// <summary>
        /// Each entry pairs an address property with the properties that decide whether it is used;
        /// these match the conditions in IsPropertyEffective. ReadAddress is listed with no
        /// governing property.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(MinVariablesValueProperty, MinValueProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(MaxVariablesValueProperty, MaxValueProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(ReadAddressProperty, ReferenceTypes.Address));
            // The lower limit address depends on two properties, DisplayRangeOfScale and
            // LowerValue, matching the two-part condition in IsPropertyEffective; the upper entry
            // follows the same pattern.
            referenceRelations.Add(new ReferenceRelationInfo(LowerVariablesValueProperty, new IPropertyInfo[] { DisplayRangeOfScaleProperty, LowerValueProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(UpperVariablesValueProperty, new IPropertyInfo[] { DisplayRangeOfScaleProperty, UpperValueProperty }, ReferenceTypes.Address));
        }
        #endregion

#region 属性有效检查
        /// <summary>
        /// Reports whether an address is in use under the current selectors. For example, with
        /// MinValue set to Constant, MinVariablesValue returns false, although the object still
        /// exists and Save still writes it. Any other property is passed to the base.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == MinVariablesValueProperty)
            {
                return this.MinValue == ValuesType.Variables;
            }

            if (property == MaxVariablesValueProperty)
            {
                return this.MaxValue == ValuesType.Variables;
            }

            if (property == ReadAddressProperty)
            {
                return true;
            }

            if (property == LowerVariablesValueProperty)
            {
                return this.DisplayRangeOfScale && this.LowerValue == ValuesType.Variables;
            }

            if (property == UpperVariablesValueProperty)
            {
                return this.DisplayRangeOfScale && this.UpperValue == ValuesType.Variables;
            }

            return base.IsPropertyEffective(property);
        }
#endregion

#region Dto

        /// <summary>
        /// 将指定的数据传输对象中的数据加载到此对象中。
        /// </summary>
        /// <param name="meterNormalInfoDto">要从中检索数据的数据传输对象。</param>
        /// <returns>
        /// 用数据填充的业务对象。
        /// </returns>
        public static MeterNormalInfo FetchAsChild(MeterNormalInfoDto meterNormalInfoDto)
        {
            // DataPortal.FetchChild creates the instance and calls the private Child_Fetch with
            // this DTO; Child_Create is not run on this path.
            return DataPortal.FetchChild<MeterNormalInfo>(meterNormalInfoDto);
        }

        /// <summary>
        /// 从指定的数据传输对象中检索此对象的对象数据。
        /// </summary>
        /// <param name="meterNormalInfoDto">要从中检索数据的数据传输对象。</param>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(MeterNormalInfoDto meterNormalInfoDto)
        {
            // A null DTO throws before any property is touched.
            if (meterNormalInfoDto == null)
            {
                throw new ArgumentNullException("meterNormalInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // DialSetting is assigned first. Its setter still runs under BypassPropertyChecks
                // and overwrites both angles with the preset, and the next two lines then restore
                // the stored angles. For example, RoundHandsUp stored with 200 and 340 goes to 270
                // and 270, then back to 200 and 340.
                DialSetting = meterNormalInfoDto.DialSetting.FromDto();
                StartingAngle = meterNormalInfoDto.StartingAngle;
                EndAngle = meterNormalInfoDto.EndAngle;
                MinValue = meterNormalInfoDto.MinValue.FromDto();
                MinConstantValue = meterNormalInfoDto.MinConstantValue;
                // When the DTO has no minimum address, MinVariablesValue stays unset (null),
                // unlike the lower and upper addresses below; the same applies to
                // MaxVariablesValue and ReadAddress.
                if (meterNormalInfoDto.MinVariablesValue != null)
                {
                    MinVariablesValue = AddressInfo.FetchAsChild(meterNormalInfoDto.MinVariablesValue);
                }

                MaxValue = meterNormalInfoDto.MaxValue.FromDto();
                MaxConstantValue = meterNormalInfoDto.MaxConstantValue;
                if (meterNormalInfoDto.MaxVariablesValue != null)
                {
                    MaxVariablesValue = AddressInfo.FetchAsChild(meterNormalInfoDto.MaxVariablesValue);
                }

                if (meterNormalInfoDto.ReadAddress != null)
                {
                    ReadAddress = AddressInfo.FetchAsChild(meterNormalInfoDto.ReadAddress);
                }

                DisplayRangeOfScale = meterNormalInfoDto.DisplayRangeOfScale;
                LowerValue = meterNormalInfoDto.LowerValue.FromDto();
                LowerConstantValue = meterNormalInfoDto.LowerConstantValue;
                if (meterNormalInfoDto.LowerVariablesValue != null)
                {
                    LowerVariablesValue = AddressInfo.FetchAsChild(meterNormalInfoDto.LowerVariablesValue);
                }
                else
                {
                    // A missing lower address is replaced with a fresh Word address, so
                    // LowerVariablesValue is never null after a fetch; Init and the lower address
                    // rule both dereference it.
                    LowerVariablesValue = AddressInfo.CreateAsChild();
                    LowerVariablesValue.AddressType = AddressType.Word;
                }

                UpperValue = meterNormalInfoDto.UpperValue.FromDto();
                UpperConstantValue = meterNormalInfoDto.UpperConstantValue;
                if (meterNormalInfoDto.UpperVariablesValue != null)
                {
                    UpperVariablesValue = AddressInfo.FetchAsChild(meterNormalInfoDto.UpperVariablesValue);
                }
                else
                {
                    // The upper address gets the same fallback, so Init can rely on it.
                    UpperVariablesValue = AddressInfo.CreateAsChild();
                    UpperVariablesValue.AddressType = AddressType.Word;
                }

                PartialWidth = meterNormalInfoDto.PartialWidth;
                PartialOutRadius = meterNormalInfoDto.PartialOutRadius;
                CustomOutRadius = meterNormalInfoDto.CustomOutRadius;
                ColorGradients = meterNormalInfoDto.ColorGradients;
                NormalZoneColor = meterNormalInfoDto.NormalZoneColor;
                LowerColor = meterNormalInfoDto.LowerColor;
                UpperColor = meterNormalInfoDto.UpperColor;

            }

            // OnFetched runs after the bypass block ends, and through it Init.
            this.OnFetched();
        }
        /// <summary>
        /// 将此对象的相关对象图数据更新到指定的数据传输对象中。
        /// </summary>
        /// <param name="meterNormalInfoDto">要包含数据的数据传输对象。</param>
        public void Save(MeterNormalInfoDto meterNormalInfoDto)
        {
            // Writes every field into the DTO supplied by the caller; a null DTO throws before
            // anything is written. Enum values go through ToDto, mirroring FromDto in Child_Fetch.
            if (meterNormalInfoDto == null)
            {
                throw new ArgumentNullException("meterNormalInfoDto");
            }

            meterNormalInfoDto.DialSetting = this.DialSetting.ToDto();
            meterNormalInfoDto.StartingAngle = StartingAngle;
            meterNormalInfoDto.EndAngle = EndAngle;
            meterNormalInfoDto.MinValue = MinValue.ToDto();
            meterNormalInfoDto.MinConstantValue = MinConstantValue;
            if (MinVariablesValue != null)
            {
                // An existing nested DTO is reused and filled in place, and one is created only
                // when it is absent. If this object's address is null, the DTO field keeps
                // whatever it held.
                if (meterNormalInfoDto.MinVariablesValue == null)
                {
                    meterNormalInfoDto.MinVariablesValue = new AddressInfoDto();
                }

                MinVariablesValue.Save(meterNormalInfoDto.MinVariablesValue);
            }

            meterNormalInfoDto.MaxValue = MaxValue.ToDto();
            meterNormalInfoDto.MaxConstantValue = MaxConstantValue;
            if (MaxVariablesValue != null)
            {
                if (meterNormalInfoDto.MaxVariablesValue == null)
                {
                    meterNormalInfoDto.MaxVariablesValue = new AddressInfoDto();
                }

                MaxVariablesValue.Save(meterNormalInfoDto.MaxVariablesValue);
            }

            // ReadAddress is saved whenever it exists, just like the variable addresses, which are
            // written whether or not their selectors make them effective.
            if (ReadAddress != null)
            {
                if (meterNormalInfoDto.ReadAddress == null)
                {
                    meterNormalInfoDto.ReadAddress = new AddressInfoDto();
                }

                ReadAddress.Save(meterNormalInfoDto.ReadAddress);
            }

            meterNormalInfoDto.DisplayRangeOfScale = DisplayRangeOfScale;
            meterNormalInfoDto.LowerValue = LowerValue.ToDto();
            meterNormalInfoDto.LowerConstantValue = LowerConstantValue;
            if (LowerVariablesValue != null)
            {
                if (meterNormalInfoDto.LowerVariablesValue == null)
                {
                    meterNormalInfoDto.LowerVariablesValue = new AddressInfoDto();
                }

                LowerVariablesValue.Save(meterNormalInfoDto.LowerVariablesValue);
            }

            meterNormalInfoDto.UpperValue = UpperValue.ToDto();
            meterNormalInfoDto.UpperConstantValue = UpperConstantValue;
            if (UpperVariablesValue != null)
            {
                if (meterNormalInfoDto.UpperVariablesValue == null)
                {
                    meterNormalInfoDto.UpperVariablesValue = new AddressInfoDto();
                }

                UpperVariablesValue.Save(meterNormalInfoDto.UpperVariablesValue);
            }

            // The layout and colour values are copied directly, with no conversion.
            meterNormalInfoDto.PartialWidth = PartialWidth;
            meterNormalInfoDto.PartialOutRadius = PartialOutRadius;
            meterNormalInfoDto.CustomOutRadius = CustomOutRadius;
            meterNormalInfoDto.ColorGradients = ColorGradients;
            meterNormalInfoDto.NormalZoneColor = NormalZoneColor;
            meterNormalInfoDto.LowerColor = LowerColor;
            meterNormalInfoDto.UpperColor = UpperColor;
        }
        #endregion
    }
}
