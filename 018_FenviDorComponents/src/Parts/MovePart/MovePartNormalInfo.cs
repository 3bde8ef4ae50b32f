/*
 * Holds the editable settings of a move part that can move along an X axis, a Y axis or both, as a
 * CSLA child object. For each axis it keeps a read address, an upper and a lower limit, a ratio
 * flag, a reverse flag, and upper and lower input limits; each limit is either a constant or an
 * address, chosen by its value-type property. Instances come only from CreateAsChild, which fills
 * defaults in Child_Create, or from FetchAsChild, which copies a DTO in Child_Fetch; Save copies
 * the values back into a DTO. Create, fetch and deserialization all call Init, which locks the
 * data type of the eight limit addresses and subscribes to PropertyChanged on all ten addresses,
 * so edits inside them re-run this object's rules. AddBusinessRules links flags, value types and
 * constants with Dependency rules so that changing one re-checks the others, and
 * IsPropertyEffective and InitializeReferenceRelations use matching conditions to decide which
 * addresses currently count.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.MovePart;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.MovePart
{
    /// <summary>
    ///     ICF普通移动部件
    /// </summary>
    [Serializable]
    public class MovePartNormalInfo :
        XmlModelBase<MovePartNormalInfo>,
        IMovePartNormalModel
    {
        #region 属性

        /// <summary>
        ///     是否使用X轴
        /// </summary>
        public bool IsUseXAxis
        {
            // The value is kept by CSLA under IsUseXAxisProperty; a set outside
            // BypassPropertyChecks runs the rule that needs at least one axis, and, through the
            // Dependency rules, also re-checks IsUseYAxis and the X read address.
            get => GetProperty(IsUseXAxisProperty);
            // Setting this to false makes the X read address and every X limit address report as
            // not effective in IsPropertyEffective.
            set => SetProperty(IsUseXAxisProperty, value);
        }

        /// <summary>
        ///     X轴读取地址
        /// </summary>
        public AddressInfo XReadAddress
        {
            // Always non-null after create, fetch or deserialization, because Init dereferences it
            // without a null check.
            get => GetProperty(XReadAddressProperty);
            // The setter is private, so the address object is only replaced inside this class,
            // during create or fetch; outside code edits the object it gets, and those edits reach
            // the rules through the PropertyChanged handler that Init attaches.
            private set => SetProperty(XReadAddressProperty, value);
        }

        /// <summary>
        ///     X轴上限值类型
        /// </summary>
        public ScaleValueType XAxisUpperValueType
        {
            // The rules compare this with ScaleValueType.Variables and ScaleValueType.Constant,
            // and only the check that matches the current value reports an error for the X upper
            // limit.
            get => GetProperty(XAxisUpperValueTypeProperty);
            set => SetProperty(XAxisUpperValueTypeProperty, value);
        }

        /// <summary>
        ///     X轴上限常量值
        /// </summary>
        public int XAxisUpperConstantValue
        {
            // Defaults to 65535 in Child_Create while the lower constant stays at the int default
            // of 0, so a new object passes the upper-above-lower check (65535 > 0).
            get => GetProperty(XAxisUpperConstantValueProperty);
            set => SetProperty(XAxisUpperConstantValueProperty, value);
        }

        /// <summary>
        ///     X轴上限变量值
        /// </summary>
        public AddressInfo XAxisUpperVariablesValue
        {
            // Created with DataType.Word, and Init turns off DataTypeIsEnabled, so the type chosen
            // here stays fixed.
            get => GetProperty(XAxisUpperVariablesValueProperty);
            private set => SetProperty(XAxisUpperVariablesValueProperty, value);
        }

        /// <summary>
        ///     X轴下限值类型
        /// </summary>
        public ScaleValueType XAxisLowerValueType
        {
            // This value alone decides whether the X lower constant is compared against the upper
            // constant; the value type of the upper limit plays no part in that check.
            get => GetProperty(XAxisLowerValueTypeProperty);
            set => SetProperty(XAxisLowerValueTypeProperty, value);
        }

        /// <summary>
        ///     X轴下限常量值
        /// </summary>
        public int XAxisLowerConstantValue
        {
            // Not set in Child_Create, so it starts at 0; the X constant rules require it to be
            // strictly below XAxisUpperConstantValue whenever its value type is Constant.
            get => GetProperty(XAxisLowerConstantValueProperty);
            set => SetProperty(XAxisLowerConstantValueProperty, value);
        }

        /// <summary>
        ///     X轴下限变量值
        /// </summary>
        public AddressInfo XAxisLowerVariablesValue
        {
            // Like the upper limit address, it is created with DataType.Word and its data type is
            // locked by Init.
            get => GetProperty(XAxisLowerVariablesValueProperty);
            private set => SetProperty(XAxisLowerVariablesValueProperty, value);
        }

        /// <summary>
        ///     是否X轴使用比例
        /// </summary>
        public bool IsUseXRatio
        {
            // When this is false, every X input limit rule returns early and the X input addresses
            // are not effective, whatever their value types are.
            get => GetProperty(IsUseXRatioProperty);
            // A Dependency rule makes a change here re-check both X input value types, both X
            // input addresses and both X input constants.
            set => SetProperty(IsUseXRatioProperty, value);
        }

        /// <summary>
        ///     是否X轴使用反转
        /// </summary>
        public bool IsUseXReverse
        {
            // Apart from being fetched and saved, this flag is used only by the
            // RatioReverseDependentRule that pairs it with IsUseXRatio.
            get => GetProperty(IsUseXReverseProperty);
            set => SetProperty(IsUseXReverseProperty, value);
        }

        /// <summary>
        ///     X轴输入上限值类型
        /// </summary>
        public ScaleValueType XInputUpperValueType
        {
            // The input limits are checked only while IsUseXRatio is true, and this value picks
            // whether the constant or the address is the one checked.
            get => GetProperty(XInputUpperValueTypeProperty);
            set => SetProperty(XInputUpperValueTypeProperty, value);
        }

        /// <summary>
        ///     X轴输入上限常量值
        /// </summary>
        public double XInputUpperConstantValue
        {
            // A double, unlike the int axis limits; Child_Create sets it to 65535 and leaves the
            // lower input constant at 0.0.
            get => GetProperty(XInputUpperConstantValueProperty);
            set => SetProperty(XInputUpperConstantValueProperty, value);
        }

        /// <summary>
        ///     X轴输入上限变量值
        /// </summary>
        public AddressInfo XInputUpperVariablesValue
        {
            // Unlike the axis limit addresses, this one gets no DataType in Child_Create or in the
            // Child_Fetch fallback, but Init still locks its data type.
            get => GetProperty(XInputUpperVariablesValueProperty);
            private set => SetProperty(XInputUpperVariablesValueProperty, value);
        }

        /// <summary>
        ///     X轴输入下限值类型
        /// </summary>
        public ScaleValueType XInputLowerValueType
        {
            get => GetProperty(XInputLowerValueTypeProperty);
            set => SetProperty(XInputLowerValueTypeProperty, value);
        }

        /// <summary>
        ///     X轴输入下限常量值
        /// </summary>
        public double XInputLowerConstantValue
        {
            // Must be strictly below XInputUpperConstantValue when its value type is Constant and
            // IsUseXRatio is true; equal values fail as well.
            get => GetProperty(XInputLowerConstantValueProperty);
            set => SetProperty(XInputLowerConstantValueProperty, value);
        }

        /// <summary>
        ///     X轴输入下限变量值
        /// </summary>
        public AddressInfo XInputLowerVariablesValue
        {
            // Treated as effective only when IsUseXAxis, IsUseXRatio and a Variables value type
            // are all true.
            get => GetProperty(XInputLowerVariablesValueProperty);
            private set => SetProperty(XInputLowerVariablesValueProperty, value);
        }

        /// <summary>
        ///     是否使用Y轴
        /// </summary>
        public bool IsUseYAxis
        {
            // The X axis rule, and no rule on this property, reports the error for having neither
            // axis; the Dependency from this property to IsUseXAxis re-runs that rule when Y
            // changes.
            get => GetProperty(IsUseYAxisProperty);
            set => SetProperty(IsUseYAxisProperty, value);
        }

        /// <summary>
        ///     Y轴读取地址
        /// </summary>
        public AddressInfo YReadAddress
        {
            // Checked only while IsUseYAxis is true, first for IsValid and then for a non-empty
            // Abbreviation.
            get => GetProperty(YReadAddressProperty);
            private set => SetProperty(YReadAddressProperty, value);
        }

        /// <summary>
        ///     Y轴上限值类型
        /// </summary>
        public ScaleValueType YAxisUpperValueType
        {
            // Picks which Y upper limit, the constant or the address, is validated, in the same
            // way as the X upper limit type.
            get => GetProperty(YAxisUpperValueTypeProperty);
            set => SetProperty(YAxisUpperValueTypeProperty, value);
        }

        /// <summary>
        ///     Y轴上限常量值
        /// </summary>
        public int YAxisUpperConstantValue
        {
            // Defaults to 65535 in Child_Create, against a Y lower constant that starts at 0.
            get => GetProperty(YAxisUpperConstantValueProperty);
            set => SetProperty(YAxisUpperConstantValueProperty, value);
        }

        /// <summary>
        ///     Y轴上限变量值
        /// </summary>
        public AddressInfo YAxisUpperVariablesValue
        {
            // Created with DataType.Word; Init locks its data type.
            get => GetProperty(YAxisUpperVariablesValueProperty);
            private set => SetProperty(YAxisUpperVariablesValueProperty, value);
        }

        /// <summary>
        ///     Y轴下限值类型
        /// </summary>
        public ScaleValueType YAxisLowerValueType
        {
            // Controls only the Y lower limit checks; the Y upper limit type is not consulted by
            // them.
            get => GetProperty(YAxisLowerValueTypeProperty);
            set => SetProperty(YAxisLowerValueTypeProperty, value);
        }

        /// <summary>
        ///     Y轴下限常量值
        /// </summary>
        public int YAxisLowerConstantValue
        {
            // Starts at 0 and must stay strictly below YAxisUpperConstantValue while its value
            // type is Constant.
            get => GetProperty(YAxisLowerConstantValueProperty);
            set => SetProperty(YAxisLowerConstantValueProperty, value);
        }

        /// <summary>
        ///     Y轴下限变量值
        /// </summary>
        public AddressInfo YAxisLowerVariablesValue
        {
            // Created with DataType.Word, like the other Y limit address.
            get => GetProperty(YAxisLowerVariablesValueProperty);
            private set => SetProperty(YAxisLowerVariablesValueProperty, value);
        }

        /// <summary>
        ///     是否Y轴使用比例
        /// </summary>
        public bool IsUseYRatio
        {
            // When false, the Y input limit rules return early and the Y input addresses are not
            // effective.
            get => GetProperty(IsUseYRatioProperty);
            set => SetProperty(IsUseYRatioProperty, value);
        }

        /// <summary>
        ///     是否Y轴使用反转
        /// </summary>
        public bool IsUseYReverse
        {
            // Used only by the RatioReverseDependentRule paired with IsUseYRatio, besides fetch
            // and save.
            get => GetProperty(IsUseYReverseProperty);
            set => SetProperty(IsUseYReverseProperty, value);
        }

        /// <summary>
        ///     Y轴输入上限值类型
        /// </summary>
        public ScaleValueType YInputUpperValueType
        {
            // Evaluated only while IsUseYRatio is true.
            get => GetProperty(YInputUpperValueTypeProperty);
            set => SetProperty(YInputUpperValueTypeProperty, value);
        }

        /// <summary>
        ///     Y轴输入上限常量值
        /// </summary>
        public double YInputUpperConstantValue
        {
            // A double defaulting to 65535; the lower Y input constant starts at 0.0.
            get => GetProperty(YInputUpperConstantValueProperty);
            set => SetProperty(YInputUpperConstantValueProperty, value);
        }

        /// <summary>
        ///     Y轴输入上限变量值
        /// </summary>
        public AddressInfo YInputUpperVariablesValue
        {
            // Receives no DataType on creation, but its data type is still locked by Init.
            get => GetProperty(YInputUpperVariablesValueProperty);
            private set => SetProperty(YInputUpperVariablesValueProperty, value);
        }

        /// <summary>
        ///     Y轴输入下限值类型
        /// </summary>
        public ScaleValueType YInputLowerValueType
        {
            // Together with IsUseYRatio, decides whether the Y lower input constant or address is
            // validated.
            get => GetProperty(YInputLowerValueTypeProperty);
            set => SetProperty(YInputLowerValueTypeProperty, value);
        }

        /// <summary>
        ///     Y轴输入下限常量值
        /// </summary>
        public double YInputLowerConstantValue
        {
            // Must be strictly below YInputUpperConstantValue when its value type is Constant and
            // IsUseYRatio is true.
            get => GetProperty(YInputLowerConstantValueProperty);
            set => SetProperty(YInputLowerConstantValueProperty, value);
        }

        /// <summary>
        ///     Y轴输入下限变量值
        /// </summary>
        public AddressInfo YInputLowerVariablesValue
        {
            // Effective only when IsUseYAxis, IsUseYRatio and a Variables value type all hold.
            get => GetProperty(YInputLowerVariablesValueProperty);
            private set => SetProperty(YInputLowerVariablesValueProperty, value);
        }

        /// <summary>
        /// These explicit interface members return the same address objects typed as
        /// IWritableAddress, so code working through IMovePartNormalModel reaches them without the
        /// CSLA type, while the public properties remain typed as AddressInfo.
        /// </summary>
        IWritableAddress IMovePartNormalModel.XReadAddress => XReadAddress;

        IWritableAddress IMovePartNormalModel.XAxisUpperVariablesValue => XAxisUpperVariablesValue;

        IWritableAddress IMovePartNormalModel.XAxisLowerVariablesValue => XAxisLowerVariablesValue;

        IWritableAddress IMovePartNormalModel.XInputUpperVariablesValue => XInputUpperVariablesValue;

        IWritableAddress IMovePartNormalModel.XInputLowerVariablesValue => XInputLowerVariablesValue;

        IWritableAddress IMovePartNormalModel.YReadAddress => YReadAddress;

        IWritableAddress IMovePartNormalModel.YAxisUpperVariablesValue => YAxisUpperVariablesValue;

        IWritableAddress IMovePartNormalModel.YAxisLowerVariablesValue => YAxisLowerVariablesValue;

        IWritableAddress IMovePartNormalModel.YInputUpperVariablesValue => YInputUpperVariablesValue;

        IWritableAddress IMovePartNormalModel.YInputLowerVariablesValue => YInputLowerVariablesValue;

        #endregion

        #region 属性快捷变量

        /// <summary>
        ///     是否使用X轴的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseXAxisProperty = RegisterProperty<bool>(c => c.IsUseXAxis);

        /// <summary>
        ///     X轴读取地址的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> XReadAddressProperty = RegisterProperty<AddressInfo>(c => c.XReadAddress,
            RelationshipTypes.Child);

        /// <summary>
        ///     X轴上限值类型的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<ScaleValueType> XAxisUpperValueTypeProperty =
            RegisterProperty<ScaleValueType>(c => c.XAxisUpperValueType);

        /// <summary>
        ///     X轴上限常量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<int> XAxisUpperConstantValueProperty =
            RegisterProperty<int>(c => c.XAxisUpperConstantValue);

        /// <summary>
        ///     X轴上限变量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> XAxisUpperVariablesValueProperty = RegisterProperty<AddressInfo>(
            c => c.XAxisUpperVariablesValue, RelationshipTypes.Child);

        /// <summary>
        ///     X轴下限值类型的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<ScaleValueType> XAxisLowerValueTypeProperty =
            RegisterProperty<ScaleValueType>(c => c.XAxisLowerValueType);

        /// <summary>
        ///     X轴下限常量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<int> XAxisLowerConstantValueProperty =
            RegisterProperty<int>(c => c.XAxisLowerConstantValue);

        /// <summary>
        ///     X轴下限变量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> XAxisLowerVariablesValueProperty = RegisterProperty<AddressInfo>(
            c => c.XAxisLowerVariablesValue, RelationshipTypes.Child);

        /// <summary>
        ///     是否X轴使用比例的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseXRatioProperty = RegisterProperty<bool>(c => c.IsUseXRatio);

        /// <summary>
        ///     是否X轴使用反转的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseXReverseProperty = RegisterProperty<bool>(c => c.IsUseXReverse);

        /// <summary>
        ///     X轴输入上限值类型的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<ScaleValueType> XInputUpperValueTypeProperty = RegisterProperty<ScaleValueType>(c => c
            .XInputUpperValueType);

        /// <summary>
        ///     X轴输入上限常量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<double> XInputUpperConstantValueProperty = RegisterProperty<double>(
            c => c.XInputUpperConstantValue);

        /// <summary>
        ///     X轴输入上限变量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> XInputUpperVariablesValueProperty = RegisterProperty<AddressInfo>(c =>
            c.XInputUpperVariablesValue, RelationshipTypes.Child);

        /// <summary>
        ///     X轴输入下限值类型的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<ScaleValueType> XInputLowerValueTypeProperty = RegisterProperty<ScaleValueType>(c => c
            .XInputLowerValueType);

        /// <summary>
        ///     X轴输入下限常量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<double> XInputLowerConstantValueProperty = RegisterProperty<double>(
            c => c.XInputLowerConstantValue);

        /// <summary>
        ///     X轴输入下限变量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> XInputLowerVariablesValueProperty = RegisterProperty<AddressInfo>(c =>
            c.XInputLowerVariablesValue, RelationshipTypes.Child);

        /// <summary>
        ///     是否使用Y轴的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseYAxisProperty = RegisterProperty<bool>(c => c.IsUseYAxis);

        /// <summary>
        ///     Y轴读取地址的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> YReadAddressProperty = RegisterProperty<AddressInfo>(c => c.YReadAddress,
            RelationshipTypes.Child);

        /// <summary>
        ///     Y轴上限值类型的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<ScaleValueType> YAxisUpperValueTypeProperty =
            RegisterProperty<ScaleValueType>(c => c.YAxisUpperValueType);

        /// <summary>
        ///     Y轴上限常量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<int> YAxisUpperConstantValueProperty =
            RegisterProperty<int>(c => c.YAxisUpperConstantValue);

        /// <summary>
        ///     Y轴上限变量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> YAxisUpperVariablesValueProperty = RegisterProperty<AddressInfo>(
            c => c.YAxisUpperVariablesValue, RelationshipTypes.Child);

        /// <summary>
        ///     Y轴下限值类型的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<ScaleValueType> YAxisLowerValueTypeProperty =
            RegisterProperty<ScaleValueType>(c => c.YAxisLowerValueType);

        /// <summary>
        ///     Y轴下限常量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<int> YAxisLowerConstantValueProperty =
            RegisterProperty<int>(c => c.YAxisLowerConstantValue);

        /// <summary>
        ///     Y轴下限变量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> YAxisLowerVariablesValueProperty = RegisterProperty<AddressInfo>(
            c => c.YAxisLowerVariablesValue, RelationshipTypes.Child);

        /// <summary>
        ///     是否Y轴使用比例的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseYRatioProperty = RegisterProperty<bool>(c => c.IsUseYRatio);

        /// <summary>
        ///     是否Y轴使用反转的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseYReverseProperty = RegisterProperty<bool>(c => c.IsUseYReverse);

        /// <summary>
        ///     Y轴输入上限值类型的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<ScaleValueType> YInputUpperValueTypeProperty = RegisterProperty<ScaleValueType>(c => c
            .YInputUpperValueType);

        /// <summary>
        ///     Y轴输入上限常量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<double> YInputUpperConstantValueProperty = RegisterProperty<double>(
            c => c.YInputUpperConstantValue);

        /// <summary>
        ///     Y轴输入上限变量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> YInputUpperVariablesValueProperty = RegisterProperty<AddressInfo>(c =>
            c.YInputUpperVariablesValue, RelationshipTypes.Child);

        /// <summary>
        ///     Y轴输入下限值类型的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<ScaleValueType> YInputLowerValueTypeProperty = RegisterProperty<ScaleValueType>(c => c
            .YInputLowerValueType);

        /// <summary>
        ///     Y轴输入下限常量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<double> YInputLowerConstantValueProperty = RegisterProperty<double>(
            c => c.YInputLowerConstantValue);

        /// <summary>
        ///     Y轴输入下限变量值的属性快捷变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> YInputLowerVariablesValueProperty = RegisterProperty<AddressInfo>(c =>
            c.YInputLowerVariablesValue, RelationshipTypes.Child);

        #endregion

        #region 逻辑

        /// <summary>
        /// The private constructor leaves CreateAsChild and FetchAsChild as the only ways in; the
        /// CSLA data portal builds the instance itself and then calls Child_Create or Child_Fetch.
        /// </summary>
        private MovePartNormalInfo()
        {
        }

        /// <summary>
        ///     创建子对象
        /// </summary>
        /// <returns>实体类</returns>
        public static MovePartNormalInfo CreateAsChild()
        {
            // The CSLA data portal creates the object as a child and runs Child_Create on it, so
            // the defaults and the handlers are in place before the caller receives it.
            return DataPortal.CreateChild<MovePartNormalInfo>();
        }

        /// <summary>
        ///     创建子对象
        /// </summary>
        protected override void Child_Create()
        {
            // Inside BypassPropertyChecks, CSLA property sets skip rule checks and change
            // notifications, so the partly built defaults do not raise errors one property at a
            // time.
            using (BypassPropertyChecks)
            {
                // All ten addresses must be created here, because Init, called at the end of this
                // block, uses each one without a null check.
                XReadAddress = AddressInfo.CreateAsChild();
                // 65535 as the upper limit and the unset 0 as the lower limit give a range that
                // already passes the strict upper-greater-than-lower rule.
                XAxisUpperConstantValue = 65535;
                XAxisUpperVariablesValue = AddressInfo.CreateAsChild();
                // Only the four axis limit addresses are given DataType.Word; the read and input
                // addresses keep whatever AddressInfo.CreateAsChild gives them.
                XAxisUpperVariablesValue.DataType = DataType.Word;
                XAxisLowerVariablesValue = AddressInfo.CreateAsChild();
                XAxisLowerVariablesValue.DataType = DataType.Word;
                // Input upper constant is the double 65535.0, paired with a lower input constant
                // of 0.0, so the input range is valid from the start.
                XInputUpperConstantValue = 65535;
                XInputUpperVariablesValue = AddressInfo.CreateAsChild();
                XInputLowerVariablesValue = AddressInfo.CreateAsChild();
                YReadAddress = AddressInfo.CreateAsChild();
                YAxisUpperConstantValue = 65535;
                YAxisUpperVariablesValue = AddressInfo.CreateAsChild();
                YAxisUpperVariablesValue.DataType = DataType.Word;
                YAxisLowerVariablesValue = AddressInfo.CreateAsChild();
                YAxisLowerVariablesValue.DataType = DataType.Word;
                YInputUpperConstantValue = 65535;
                YInputUpperVariablesValue = AddressInfo.CreateAsChild();
                YInputLowerVariablesValue = AddressInfo.CreateAsChild();
                // Init runs inside the bypass block, so turning off DataTypeIsEnabled on the child
                // addresses happens before any rule runs.
                Init();
            }

            // The base Child_Create runs after the bypass block has closed, so it sees an object
            // whose defaults are already all set.
            base.Child_Create();
        }

        /// <summary>
        ///     从序列时触发
        /// </summary>
        protected override void OnFetched()
        {
            // Lets the base class finish its fetch handling before Init locks the address data
            // types and attaches the handlers.
            base.OnFetched();
            // Child_Fetch calls this method directly once every address has been assigned, so Init
            // never meets a null address on that path.
            Init();
        }

        /// <summary>
        ///     反序列时触发
        /// </summary>
        /// <param name="context">上下文</param>
        protected override void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            // Called by .NET serialization on the restored copy; the PropertyChanged handlers have
            // to be attached again on that copy, and Init also resets the data-type locks.
            base.OnDeserialized(context);
            Init();
        }

        /// <summary>
        /// Shared setup for every way an object comes into being; it requires all ten addresses to
        /// be non-null.
        /// </summary>
        private void Init()
        {
            // Locks the data type on the eight limit and input addresses; the X and Y read
            // addresses keep their data type editable.
            XAxisUpperVariablesValue.DataTypeIsEnabled = false;
            XAxisLowerVariablesValue.DataTypeIsEnabled = false;
            XInputUpperVariablesValue.DataTypeIsEnabled = false;
            XInputLowerVariablesValue.DataTypeIsEnabled = false;
            YAxisUpperVariablesValue.DataTypeIsEnabled = false;
            YAxisLowerVariablesValue.DataTypeIsEnabled = false;
            YInputUpperVariablesValue.DataTypeIsEnabled = false;
            YInputLowerVariablesValue.DataTypeIsEnabled = false;

            // Each subscription sends a change inside a child address to this object's rules for
            // the matching property; without them, editing an address in place would not
            // re-validate it.
            XReadAddress.PropertyChanged += XReadAddress_PropertyChanged;
            XAxisUpperVariablesValue.PropertyChanged += XAxisUpperVariablesValue_PropertyChanged;
            XAxisLowerVariablesValue.PropertyChanged += XAxisLowerVariablesValue_PropertyChanged;
            XInputUpperVariablesValue.PropertyChanged += XInputUpperVariablesValue_PropertyChanged;
            XInputLowerVariablesValue.PropertyChanged += XInputLowerVariablesValue_PropertyChanged;
            YReadAddress.PropertyChanged += YReadAddress_PropertyChanged;
            YAxisUpperVariablesValue.PropertyChanged += YAxisUpperVariablesValue_PropertyChanged;
            YAxisLowerVariablesValue.PropertyChanged += YAxisLowerVariablesValue_PropertyChanged;
            YInputUpperVariablesValue.PropertyChanged += YInputUpperVariablesValue_PropertyChanged;
            YInputLowerVariablesValue.PropertyChanged += YInputLowerVariablesValue_PropertyChanged;
        }

        /// <summary>
        /// The change arguments are ignored, so a change to any property of the read address
        /// re-checks XReadAddressProperty and raises notification for it.
        /// </summary>
        private void XReadAddress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(XReadAddressProperty);
        }

        /// <summary>
        /// Any change inside the X upper limit address re-runs the rules attached to
        /// XAxisUpperVariablesValueProperty, including its Lambda validity check.
        /// </summary>
        private void XAxisUpperVariablesValue_PropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(XAxisUpperVariablesValueProperty);
        }

        /// <summary>
        /// Re-checks XAxisLowerVariablesValueProperty whenever any property of that address
        /// changes.
        /// </summary>
        private void XAxisLowerVariablesValue_PropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(XAxisLowerVariablesValueProperty);
        }

        /// <summary>
        /// Re-checks XInputUpperVariablesValueProperty; its rule still returns early unless
        /// IsUseXRatio is true and the value type is Variables.
        /// </summary>
        private void XInputUpperVariablesValue_PropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(XInputUpperVariablesValueProperty);
        }

        /// <summary>
        /// Re-checks XInputLowerVariablesValueProperty on any change inside that address.
        /// </summary>
        private void XInputLowerVariablesValue_PropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(XInputLowerVariablesValueProperty);
        }

        /// <summary>
        /// The Y counterpart of the X read address handler; it re-checks YReadAddressProperty.
        /// </summary>
        private void YReadAddress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(YReadAddressProperty);
        }

        /// <summary>
        /// Any change inside the Y upper limit address re-checks YAxisUpperVariablesValueProperty.
        /// </summary>
        private void YAxisUpperVariablesValue_PropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(YAxisUpperVariablesValueProperty);
        }

        /// <summary>
        /// Re-checks YAxisLowerVariablesValueProperty on any change inside that address.
        /// </summary>
        private void YAxisLowerVariablesValue_PropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(YAxisLowerVariablesValueProperty);
        }

        /// <summary>
        /// Re-checks YInputUpperVariablesValueProperty, which only reports errors while IsUseYRatio
        /// is true and the value type is Variables.
        /// </summary>
        private void YInputUpperVariablesValue_PropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(YInputUpperVariablesValueProperty);
        }

        /// <summary>
        /// Re-checks YInputLowerVariablesValueProperty on any change inside that address.
        /// </summary>
        private void YInputLowerVariablesValue_PropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(YInputLowerVariablesValueProperty);
        }

        #endregion

        #region 验证

        /// <summary>
        ///     验证规则
        /// </summary>
        public void CheckRules()
        {
            // Runs every rule registered in AddBusinessRules against the current values, not just
            // the rules for one property; this is useful after values were set under
            // BypassPropertyChecks.
            BusinessRules.CheckRules();
        }

        /// <summary>
        ///     添加验证规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            // The rules below are added after the base rules; for each address or constant, a
            // Dependency from the property that gates it comes first, followed by its Lambda
            // check.
            base.AddBusinessRules();

            // Both the X and the Y ratio and reverse flags are handed to RatioReverseDependentRule
            // as a pair of properties.
            BusinessRules.AddRule(new RatioReverseDependentRule(IsUseXRatioProperty, IsUseXReverseProperty));
            BusinessRules.AddRule(new RatioReverseDependentRule(IsUseYRatioProperty, IsUseYReverseProperty));
            // The two Dependency rules point both ways, so changing either axis flag re-runs the
            // rule on the other; this is how clearing IsUseYAxis re-checks the need for at least
            // one axis, whose error sits on IsUseXAxis.
            BusinessRules.AddRule(new Dependency(IsUseXAxisProperty, IsUseYAxisProperty));
            BusinessRules.AddRule(new Dependency(IsUseYAxisProperty, IsUseXAxisProperty));

            AddIsUseXRule();
            // Switching IsUseXAxis re-runs the X read address check, so the error appears or
            // clears as soon as the axis is turned on or off.
            BusinessRules.AddRule(new Dependency(IsUseXAxisProperty, XReadAddressProperty));
            AddXReadAddressRule();
            // Changing the value type re-runs the address rule, so an invalid address that was
            // ignored under Constant reports an error once Variables is chosen.
            BusinessRules.AddRule(new Dependency(XAxisUpperValueTypeProperty, XAxisUpperVariablesValueProperty));
            AddXAxisUpperVariablesValueRule();
            BusinessRules.AddRule(new Dependency(XAxisLowerValueTypeProperty, XAxisLowerVariablesValueProperty));
            AddXAxisLowerVariablesValueRule();
            // The same value type also gates the constant rule, so switching to Constant re-checks
            // the upper-greater-than-lower comparison at once.
            BusinessRules.AddRule(new Dependency(XAxisUpperValueTypeProperty, XAxisUpperConstantValueProperty));
            AddXAxisUpperConstantValueRule();
            BusinessRules.AddRule(new Dependency(XAxisLowerValueTypeProperty, XAxisLowerConstantValueProperty));
            AddXAxisLowerConstantValueRule();
            // Input limit rules follow the same pattern as the axis limits but also depend on
            // IsUseXRatio, which is wired further down.
            BusinessRules.AddRule(new Dependency(XInputUpperValueTypeProperty, XInputUpperVariablesValueProperty));
            AddXInputUpperVariablesValueRule();
            BusinessRules.AddRule(new Dependency(XInputLowerValueTypeProperty, XInputLowerVariablesValueProperty));
            AddXInputLowerVariablesValueRule();
            BusinessRules.AddRule(new Dependency(XInputUpperValueTypeProperty, XInputUpperConstantValueProperty));
            AddXInputUpperConstantValueRule();
            BusinessRules.AddRule(new Dependency(XInputLowerValueTypeProperty, XInputLowerConstantValueProperty));
            AddXInputLowerConstantValueRule();

            // These four Dependency rules point both ways, so editing either end of a range
            // re-checks the other end. For example, raising the lower constant from 0 to 70000
            // puts the error on both the lower and the upper property, not only on the lower one.
            BusinessRules.AddRule(new Dependency(XAxisUpperConstantValueProperty, XAxisLowerConstantValueProperty));
            BusinessRules.AddRule(new Dependency(XAxisLowerConstantValueProperty, XAxisUpperConstantValueProperty));
            BusinessRules.AddRule(new Dependency(XInputUpperConstantValueProperty, XInputLowerConstantValueProperty));
            BusinessRules.AddRule(new Dependency(XInputLowerConstantValueProperty, XInputUpperConstantValueProperty));
            // Each Dependency starting at IsUseXRatio lists two dependents, so toggling the ratio
            // flag re-checks the value type and the address or constant it gates in one step.
            BusinessRules.AddRule(new Dependency(IsUseXRatioProperty, XInputUpperValueTypeProperty, XInputUpperVariablesValueProperty));
            BusinessRules.AddRule(new Dependency(IsUseXRatioProperty, XInputLowerValueTypeProperty, XInputLowerVariablesValueProperty));
            BusinessRules.AddRule(new Dependency(IsUseXRatioProperty, XInputUpperValueTypeProperty, XInputUpperConstantValueProperty));
            BusinessRules.AddRule(new Dependency(IsUseXRatioProperty, XInputLowerValueTypeProperty, XInputLowerConstantValueProperty));

            // The Y rules repeat the X wiring property for property, so any change to one axis
            // should be made to the other as well.
            BusinessRules.AddRule(new Dependency(IsUseYAxisProperty, YReadAddressProperty));
            AddYReadAddressRule();
            BusinessRules.AddRule(new Dependency(YAxisUpperValueTypeProperty, YAxisUpperVariablesValueProperty));
            AddYAxisUpperVariablesValueRule();
            BusinessRules.AddRule(new Dependency(YAxisLowerValueTypeProperty, YAxisLowerVariablesValueProperty));
            AddYAxisLowerVariablesValueRule();
            BusinessRules.AddRule(new Dependency(YAxisUpperValueTypeProperty, YAxisUpperConstantValueProperty));
            AddYAxisUpperConstantValueRule();
            BusinessRules.AddRule(new Dependency(YAxisLowerValueTypeProperty, YAxisLowerConstantValueProperty));
            AddYAxisLowerConstantValueRule();
            BusinessRules.AddRule(new Dependency(YInputUpperValueTypeProperty, YInputUpperVariablesValueProperty));
            AddYInputUpperVariablesValueRule();
            BusinessRules.AddRule(new Dependency(YInputLowerValueTypeProperty, YInputLowerVariablesValueProperty));
            AddYInputLowerVariablesValueRule();
            BusinessRules.AddRule(new Dependency(YInputUpperValueTypeProperty, YInputUpperConstantValueProperty));
            AddYInputUpperConstantValueRule();
            BusinessRules.AddRule(new Dependency(YInputLowerValueTypeProperty, YInputLowerConstantValueProperty));
            AddYInputLowerConstantValueRule();

            // The Y ranges get the same two-way links as the X ranges.
            BusinessRules.AddRule(new Dependency(YAxisUpperConstantValueProperty, YAxisLowerConstantValueProperty));
            BusinessRules.AddRule(new Dependency(YAxisLowerConstantValueProperty, YAxisUpperConstantValueProperty));
            BusinessRules.AddRule(new Dependency(YInputUpperConstantValueProperty, YInputLowerConstantValueProperty));
            BusinessRules.AddRule(new Dependency(YInputLowerConstantValueProperty, YInputUpperConstantValueProperty));
            // Toggling IsUseYRatio re-checks the Y input value types together with the address and
            // constant that each one gates.
            BusinessRules.AddRule(new Dependency(IsUseYRatioProperty, YInputUpperValueTypeProperty, YInputUpperVariablesValueProperty));
            BusinessRules.AddRule(new Dependency(IsUseYRatioProperty, YInputLowerValueTypeProperty, YInputLowerVariablesValueProperty));
            BusinessRules.AddRule(new Dependency(IsUseYRatioProperty, YInputUpperValueTypeProperty, YInputUpperConstantValueProperty));
            BusinessRules.AddRule(new Dependency(IsUseYRatioProperty, YInputLowerValueTypeProperty, YInputLowerConstantValueProperty));
        }

        /// <summary>
        /// This is the only rule that looks at both axis flags together, and it is attached to
        /// IsUseXAxisProperty only.
        /// </summary>
        private void AddIsUseXRule()
        {
            // CSLA calls the Lambda with a rule context; the target is cast back to this type, and
            // a failed cast ends the check without adding a result.
            var rule = new Lambda(IsUseXAxisProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                // The error is added only when both flags are false; with only one axis turned on,
                // this check passes.
                if (!target.IsUseXAxis && !target.IsUseYAxis)
                {
                    // The message comes from a resource key that StringParser.Parse resolves at
                    // the moment the rule runs.
                    t.AddErrorResult(StringParser.Parse("${res:X、Y轴移动方向必须选择其中一个！}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Validates the X read address only while the X axis is in use.
        /// </summary>
        private void AddXReadAddressRule()
        {
            var rule = new Lambda(XReadAddressProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                // When the X axis is not used, the address is not checked at all, so a stale or
                // empty address gives no error.
                if (!target.IsUseXAxis)
                {
                    return;
                }

                // An invalid address reports the Error message and returns, so at most one of the
                // two messages is added.
                if (!target.XReadAddress.IsValid)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Error}"));
                    return;
                }

                // A valid address with an empty or null Abbreviation still fails, this time with
                // the Null message.
                if (string.IsNullOrEmpty(target.XReadAddress.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Null}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Checks the X upper limit address only when that limit is taken from a variable.
        /// </summary>
        private void AddXAxisUpperVariablesValueRule()
        {
            var rule = new Lambda(XAxisUpperVariablesValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                // This check looks only at the value type; IsUseXAxis is not tested here, while
                // IsPropertyEffective does test it.
                if (target.XAxisUpperValueType != ScaleValueType.Variables)
                {
                    return;
                }

                // IsValid is tested before the Abbreviation check, so an invalid address produces
                // the Error message and nothing more.
                if (!target.XAxisUpperVariablesValue.IsValid)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Error}"));
                    return;
                }

                if (string.IsNullOrEmpty(target.XAxisUpperVariablesValue.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Null}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Mirrors the upper address check for the X lower limit, under XAxisLowerValueType.
        /// </summary>
        private void AddXAxisLowerVariablesValueRule()
        {
            var rule = new Lambda(XAxisLowerVariablesValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                if (target.XAxisLowerValueType != ScaleValueType.Variables)
                {
                    return;
                }

                if (!target.XAxisLowerVariablesValue.IsValid)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Error}"));
                    return;
                }

                if (string.IsNullOrEmpty(target.XAxisLowerVariablesValue.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Null}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Validates the X upper input address, a check that also depends on the ratio flag.
        /// </summary>
        private void AddXInputUpperVariablesValueRule()
        {
            var rule = new Lambda(XInputUpperVariablesValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                // Either condition is enough to skip the check: a Constant value type, or
                // IsUseXRatio being false.
                if (target.XInputUpperValueType != ScaleValueType.Variables || !target.IsUseXRatio)
                {
                    return;
                }

                if (!target.XInputUpperVariablesValue.IsValid)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Error}"));
                    return;
                }

                if (string.IsNullOrEmpty(target.XInputUpperVariablesValue.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Null}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Mirrors the upper input check for the X lower input address.
        /// </summary>
        private void AddXInputLowerVariablesValueRule()
        {
            var rule = new Lambda(XInputLowerVariablesValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                if (target.XInputLowerValueType != ScaleValueType.Variables || !target.IsUseXRatio)
                {
                    return;
                }

                if (!target.XInputLowerVariablesValue.IsValid)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Error}"));
                    return;
                }

                if (string.IsNullOrEmpty(target.XInputLowerVariablesValue.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Null}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// The Y counterpart of the X read address rule, gated on IsUseYAxis.
        /// </summary>
        private void AddYReadAddressRule()
        {
            var rule = new Lambda(YReadAddressProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                if (!target.IsUseYAxis)
                {
                    return;
                }

                if (!target.YReadAddress.IsValid)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Error}"));
                    return;
                }

                if (string.IsNullOrEmpty(target.YReadAddress.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Null}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Checks the Y upper limit address when its value type is Variables.
        /// </summary>
        private void AddYAxisUpperVariablesValueRule()
        {
            var rule = new Lambda(YAxisUpperVariablesValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                if (target.YAxisUpperValueType != ScaleValueType.Variables)
                {
                    return;
                }

                if (!target.YAxisUpperVariablesValue.IsValid)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Error}"));
                    return;
                }

                if (string.IsNullOrEmpty(target.YAxisUpperVariablesValue.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Null}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Checks the Y lower limit address when its value type is Variables.
        /// </summary>
        private void AddYAxisLowerVariablesValueRule()
        {
            var rule = new Lambda(YAxisLowerVariablesValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                if (target.YAxisLowerValueType != ScaleValueType.Variables)
                {
                    return;
                }

                if (!target.YAxisLowerVariablesValue.IsValid)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Error}"));
                    return;
                }

                if (string.IsNullOrEmpty(target.YAxisLowerVariablesValue.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Null}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Checks the Y upper input address only when IsUseYRatio is true and the value type is
        /// Variables.
        /// </summary>
        private void AddYInputUpperVariablesValueRule()
        {
            var rule = new Lambda(YInputUpperVariablesValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                if (target.YInputUpperValueType != ScaleValueType.Variables || !target.IsUseYRatio)
                {
                    return;
                }

                if (!target.YInputUpperVariablesValue.IsValid)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Error}"));
                    return;
                }

                if (string.IsNullOrEmpty(target.YInputUpperVariablesValue.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Null}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Checks the Y lower input address under the same two conditions.
        /// </summary>
        private void AddYInputLowerVariablesValueRule()
        {
            var rule = new Lambda(YInputLowerVariablesValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                if (target.YInputLowerValueType != ScaleValueType.Variables || !target.IsUseYRatio)
                {
                    return;
                }

                if (!target.YInputLowerVariablesValue.IsValid)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Error}"));
                    return;
                }

                if (string.IsNullOrEmpty(target.YInputLowerVariablesValue.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Null}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Compares the two X limit constants from the side of the upper one.
        /// </summary>
        private void AddXAxisUpperConstantValueRule()
        {
            var rule = new Lambda(XAxisUpperConstantValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                // Skipped unless the upper value type is Constant; the lower value type is not
                // looked at, so the lower constant is compared even while the lower limit comes
                // from a variable.
                if (target.XAxisUpperValueType != ScaleValueType.Constant)
                {
                    return;
                }

                // The test is strict: upper 100 with lower 100 fails, and upper 101 with lower 100
                // passes.
                if (target.XAxisUpperConstantValue <= target.XAxisLowerConstantValue)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.UpperLower}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Uses the same comparison as the upper rule, but it is gated on the lower value type and
        /// reports the LowerUpper message on the lower property.
        /// </summary>
        private void AddXAxisLowerConstantValueRule()
        {
            var rule = new Lambda(XAxisLowerConstantValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                if (target.XAxisLowerValueType != ScaleValueType.Constant)
                {
                    return;
                }

                // Upper 65535 with lower 65535 fails here, and upper 65535 with lower 65534
                // passes.
                if (target.XAxisUpperConstantValue <= target.XAxisLowerConstantValue)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.LowerUpper}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// The input constants are doubles, so the strict comparison also works with fractions; for
        /// example, upper 0.5 with lower 0.4 passes.
        /// </summary>
        private void AddXInputUpperConstantValueRule()
        {
            var rule = new Lambda(XInputUpperConstantValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                // The ratio flag has to be on as well; with IsUseXRatio false, an inverted input
                // range raises no error.
                if (target.XInputUpperValueType != ScaleValueType.Constant || !target.IsUseXRatio)
                {
                    return;
                }

                // Equal doubles fail the check, since the upper value must be strictly greater.
                if (target.XInputUpperConstantValue <= target.XInputLowerConstantValue)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.UpperLower}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// The lower-side input check, gated on XInputLowerValueType and IsUseXRatio.
        /// </summary>
        private void AddXInputLowerConstantValueRule()
        {
            var rule = new Lambda(XInputLowerConstantValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                if (target.XInputLowerValueType != ScaleValueType.Constant || !target.IsUseXRatio)
                {
                    return;
                }

                if (target.XInputUpperConstantValue <= target.XInputLowerConstantValue)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.LowerUpper}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// The Y upper limit constant check, which works the same way as the X version.
        /// </summary>
        private void AddYAxisUpperConstantValueRule()
        {
            var rule = new Lambda(YAxisUpperConstantValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                if (target.YAxisUpperValueType != ScaleValueType.Constant)
                {
                    return;
                }

                if (target.YAxisUpperConstantValue <= target.YAxisLowerConstantValue)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.UpperLower}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// The Y lower limit constant check, reporting the LowerUpper message.
        /// </summary>
        private void AddYAxisLowerConstantValueRule()
        {
            var rule = new Lambda(YAxisLowerConstantValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                if (target.YAxisLowerValueType != ScaleValueType.Constant)
                {
                    return;
                }

                if (target.YAxisUpperConstantValue <= target.YAxisLowerConstantValue)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.LowerUpper}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// The Y upper input constant check, which requires IsUseYRatio.
        /// </summary>
        private void AddYInputUpperConstantValueRule()
        {
            var rule = new Lambda(YInputUpperConstantValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                if (target.YInputUpperValueType != ScaleValueType.Constant || !target.IsUseYRatio)
                {
                    return;
                }

                if (target.YInputUpperConstantValue <= target.YInputLowerConstantValue)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.UpperLower}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// The Y lower input constant check, which requires IsUseYRatio.
        /// </summary>
        private void AddYInputLowerConstantValueRule()
        {
            var rule = new Lambda(YInputLowerConstantValueProperty, t =>
            {
                var target = t.Target as MovePartNormalInfo;
                if (target == null)
                {
                    return;
                }

                if (target.YInputLowerValueType != ScaleValueType.Constant || !target.IsUseYRatio)
                {
                    return;
                }

                if (target.YInputUpperConstantValue <= target.YInputLowerConstantValue)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.LowerUpper}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        #endregion

        #region 引用关系

        /// <summary>
        ///     初始化引用关系
        /// </summary>
        /// <param name="referenceRelations">引用关系</param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // Each relation added below links an address property to the properties that gate it,
            // using the same conditions that IsPropertyEffective tests.
            base.InitializeReferenceRelations(referenceRelations);

            // A read address depends only on its axis flag.
            referenceRelations.Add(new ReferenceRelationInfo(XReadAddressProperty, IsUseXAxisProperty,
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(YReadAddressProperty, IsUseYAxisProperty,
                ReferenceTypes.Address));
            // Axis limit addresses depend on their value type and on their axis flag.
            referenceRelations.Add(new ReferenceRelationInfo(XAxisLowerVariablesValueProperty,
                new IPropertyInfo[] {XAxisLowerValueTypeProperty, IsUseXAxisProperty},
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(XAxisUpperVariablesValueProperty,
                new IPropertyInfo[] {XAxisUpperValueTypeProperty, IsUseXAxisProperty},
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(YAxisLowerVariablesValueProperty,
                new IPropertyInfo[] {YAxisLowerValueTypeProperty, IsUseYAxisProperty},
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(YAxisUpperVariablesValueProperty,
                new IPropertyInfo[] {YAxisUpperValueTypeProperty, IsUseYAxisProperty},
                ReferenceTypes.Address));
            // Input addresses depend on three properties: the value type, the axis flag and the
            // ratio flag.
            referenceRelations.Add(new ReferenceRelationInfo(XInputLowerVariablesValueProperty,
                new IPropertyInfo[] {XInputLowerValueTypeProperty, IsUseXAxisProperty, IsUseXRatioProperty},
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(XInputUpperVariablesValueProperty,
                new IPropertyInfo[] {XInputUpperValueTypeProperty, IsUseXAxisProperty, IsUseXRatioProperty},
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(YInputLowerVariablesValueProperty,
                new IPropertyInfo[] {YInputLowerValueTypeProperty, IsUseYAxisProperty, IsUseYRatioProperty},
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(YInputUpperVariablesValueProperty,
                new IPropertyInfo[] {YInputUpperValueTypeProperty, IsUseYAxisProperty, IsUseYRatioProperty},
                ReferenceTypes.Address));
        }

        #endregion

        /// <summary>
        ///     属性是否有效
        /// </summary>
        /// <param name="property">属性快捷变量</param>
        /// <returns>属性是否有效</returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Properties are compared by reference to the static PropertyInfo fields; any property
            // not listed here is passed to the base implementation.
            if (XReadAddressProperty == property)
            {
                // The X read address counts only while the X axis is in use.
                return IsUseXAxis;
            }

            if (YReadAddressProperty == property)
            {
                return IsUseYAxis;
            }

            // Both conditions must hold; for example, IsUseXAxis true with a Constant lower type
            // gives false.
            if (XAxisLowerVariablesValueProperty == property)
            {
                return IsUseXAxis && XAxisLowerValueType == ScaleValueType.Variables;
            }

            if (XAxisUpperVariablesValueProperty == property)
            {
                return IsUseXAxis && XAxisUpperValueType == ScaleValueType.Variables;
            }

            if (YAxisLowerVariablesValueProperty == property)
            {
                return IsUseYAxis && YAxisLowerValueType == ScaleValueType.Variables;
            }

            if (YAxisUpperVariablesValueProperty == property)
            {
                return IsUseYAxis && YAxisUpperValueType == ScaleValueType.Variables;
            }

            // Three conditions combine; for example, IsUseXAxis true and Variables type but
            // IsUseXRatio false gives false.
            if (XInputLowerVariablesValueProperty == property)
            {
                return IsUseXAxis && IsUseXRatio && XInputLowerValueType == ScaleValueType.Variables;
            }

            if (XInputUpperVariablesValueProperty == property)
            {
                return IsUseXAxis && IsUseXRatio && XInputUpperValueType == ScaleValueType.Variables;
            }

            if (YInputLowerVariablesValueProperty == property)
            {
                return IsUseYAxis && IsUseYRatio && YInputLowerValueType == ScaleValueType.Variables;
            }

            if (YInputUpperVariablesValueProperty == property)
            {
                return IsUseYAxis && IsUseYRatio && YInputUpperValueType == ScaleValueType.Variables;
            }

            // Constants, flags and value types all fall through to the base result.
            return base.IsPropertyEffective(property);
        }

        #region DataPortal逻辑

        /// <summary>
        ///     创建子对象
        /// </summary>
        /// <param name="movePartNormalInfoDto">ICF普通移动部件数据表示层</param>
        /// <returns>实体类</returns>
        public static MovePartNormalInfo FetchAsChild(MovePartNormalInfoDto movePartNormalInfoDto)
        {
            // The CSLA data portal creates the object and runs Child_Fetch with the DTO.
            return DataPortal.FetchChild<MovePartNormalInfo>(movePartNormalInfoDto);
        }

        /// <summary>
        /// Called by the data portal for FetchAsChild; it copies every DTO value into the object
        /// and ends by calling OnFetched.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(MovePartNormalInfoDto movePartNormalInfoDto)
        {
            // A null DTO throws ArgumentNullException here, before any property has been touched.
            if (movePartNormalInfoDto == null)
            {
                throw new ArgumentNullException(nameof(movePartNormalInfoDto));
            }

            // Under BypassPropertyChecks, the copied values raise no rule checks and no
            // notifications while the object is only partly filled.
            using (BypassPropertyChecks)
            {
                IsUseXAxis = movePartNormalInfoDto.IsUseXAxis;
                // An address is built from the DTO when the DTO carries one. When the DTO lacks
                // it, a new address is created in its place, because Init, called through
                // OnFetched, needs all ten addresses to be present.
                if (movePartNormalInfoDto.XReadAddress != null)
                {
                    XReadAddress = AddressInfo.FetchAsChild(movePartNormalInfoDto.XReadAddress);
                }
                else
                {
                    XReadAddress = AddressInfo.CreateAsChild();
                }

                // Each value type goes through FromDto; the constant is copied whatever the type
                // is, so both options survive a fetch followed by a save.
                XAxisUpperValueType = movePartNormalInfoDto.XAxisUpperValueType.FromDto();
                XAxisUpperConstantValue = movePartNormalInfoDto.XAxisUpperConstantValue;
                if (movePartNormalInfoDto.XAxisUpperVariablesValue != null)
                {
                    XAxisUpperVariablesValue = AddressInfo.FetchAsChild(movePartNormalInfoDto.XAxisUpperVariablesValue);
                }
                else
                {
                    // The fallback for the limit addresses repeats Child_Create, including
                    // DataType.Word.
                    XAxisUpperVariablesValue = AddressInfo.CreateAsChild();
                    XAxisUpperVariablesValue.DataType = DataType.Word;
                }

                XAxisLowerValueType = movePartNormalInfoDto.XAxisLowerValueType.FromDto();
                XAxisLowerConstantValue = movePartNormalInfoDto.XAxisLowerConstantValue;
                if (movePartNormalInfoDto.XAxisLowerVariablesValue != null)
                {
                    XAxisLowerVariablesValue = AddressInfo.FetchAsChild(movePartNormalInfoDto.XAxisLowerVariablesValue);
                }
                else
                {
                    XAxisLowerVariablesValue = AddressInfo.CreateAsChild();
                    XAxisLowerVariablesValue.DataType = DataType.Word;
                }

                // The ratio and reverse flags are copied straight from the DTO.
                IsUseXRatio = movePartNormalInfoDto.IsUseXRatio;
                IsUseXReverse = movePartNormalInfoDto.IsUseXReverse;
                XInputUpperValueType = movePartNormalInfoDto.XInputUpperValueType.FromDto();
                XInputUpperConstantValue = movePartNormalInfoDto.XInputUpperConstantValue;
                if (movePartNormalInfoDto.XInputUpperVariablesValue != null)
                {
                    XInputUpperVariablesValue =
                        AddressInfo.FetchAsChild(movePartNormalInfoDto.XInputUpperVariablesValue);
                }
                else
                {
                    // The fallback for the input and read addresses gets no DataType, matching
                    // Child_Create.
                    XInputUpperVariablesValue = AddressInfo.CreateAsChild();
                }

                XInputLowerValueType = movePartNormalInfoDto.XInputLowerValueType.FromDto();
                XInputLowerConstantValue = movePartNormalInfoDto.XInputLowerConstantValue;
                if (movePartNormalInfoDto.XInputLowerVariablesValue != null)
                {
                    XInputLowerVariablesValue =
                        AddressInfo.FetchAsChild(movePartNormalInfoDto.XInputLowerVariablesValue);
                }
                else
                {
                    XInputLowerVariablesValue = AddressInfo.CreateAsChild();
                }

                // The Y half repeats the X sequence in the same order.
                IsUseYAxis = movePartNormalInfoDto.IsUseYAxis;
                if (movePartNormalInfoDto.YReadAddress != null)
                {
                    YReadAddress = AddressInfo.FetchAsChild(movePartNormalInfoDto.YReadAddress);
                }
                else
                {
                    YReadAddress = AddressInfo.CreateAsChild();
                }

                YAxisUpperValueType = movePartNormalInfoDto.YAxisUpperValueType.FromDto();
                YAxisUpperConstantValue = movePartNormalInfoDto.YAxisUpperConstantValue;
                if (movePartNormalInfoDto.YAxisUpperVariablesValue != null)
                {
                    YAxisUpperVariablesValue = AddressInfo.FetchAsChild(movePartNormalInfoDto.YAxisUpperVariablesValue);
                }
                else
                {
                    YAxisUpperVariablesValue = AddressInfo.CreateAsChild();
                    YAxisUpperVariablesValue.DataType = DataType.Word;
                }

                YAxisLowerValueType = movePartNormalInfoDto.YAxisLowerValueType.FromDto();
                YAxisLowerConstantValue = movePartNormalInfoDto.YAxisLowerConstantValue;
                if (movePartNormalInfoDto.YAxisLowerVariablesValue != null)
                {
                    YAxisLowerVariablesValue = AddressInfo.FetchAsChild(movePartNormalInfoDto.YAxisLowerVariablesValue);
                }
                else
                {
                    YAxisLowerVariablesValue = AddressInfo.CreateAsChild();
                    YAxisLowerVariablesValue.DataType = DataType.Word;
                }

                IsUseYRatio = movePartNormalInfoDto.IsUseYRatio;
                IsUseYReverse = movePartNormalInfoDto.IsUseYReverse;
                YInputUpperValueType = movePartNormalInfoDto.YInputUpperValueType.FromDto();
                YInputUpperConstantValue = movePartNormalInfoDto.YInputUpperConstantValue;
                if (movePartNormalInfoDto.YInputUpperVariablesValue != null)
                {
                    YInputUpperVariablesValue =
                        AddressInfo.FetchAsChild(movePartNormalInfoDto.YInputUpperVariablesValue);
                }
                else
                {
                    YInputUpperVariablesValue = AddressInfo.CreateAsChild();
                }

                YInputLowerValueType = movePartNormalInfoDto.YInputLowerValueType.FromDto();
                YInputLowerConstantValue = movePartNormalInfoDto.YInputLowerConstantValue;
                if (movePartNormalInfoDto.YInputLowerVariablesValue != null)
                {
                    YInputLowerVariablesValue =
                        AddressInfo.FetchAsChild(movePartNormalInfoDto.YInputLowerVariablesValue);
                }
                else
                {
                    YInputLowerVariablesValue = AddressInfo.CreateAsChild();
                }
            }

            // Called after the bypass block, when all ten addresses exist, so Init can lock their
            // data types and attach handlers.
            OnFetched();
        }

        /// <summary>
        ///     保存
        /// </summary>
        /// <param name="movePartNormalInfoDto">ICF普通移动部件数据传输对象</param>
        public void Save(MovePartNormalInfoDto movePartNormalInfoDto)
        {
            // A null DTO throws ArgumentNullException before anything is written to it.
            if (movePartNormalInfoDto == null)
            {
                throw new ArgumentNullException(nameof(movePartNormalInfoDto));
            }

            // Save writes into the DTO it receives and reuses any address DTO already there
            // instead of replacing it.
            movePartNormalInfoDto.IsUseXAxis = IsUseXAxis;
            // A null address skips its block, so the DTO's existing address entry, null or not,
            // stays as it was.
            if (XReadAddress != null)
            {
                // A missing address DTO is created first, so AddressInfo.Save always receives an
                // object to write into.
                if (movePartNormalInfoDto.XReadAddress == null)
                {
                    movePartNormalInfoDto.XReadAddress = new AddressInfoDto();
                }

                // The child address writes its own fields into the nested DTO.
                XReadAddress.Save(movePartNormalInfoDto.XReadAddress);
            }

            // Value types go through ToDto, the reverse of the FromDto conversion used in
            // Child_Fetch.
            movePartNormalInfoDto.XAxisUpperValueType = XAxisUpperValueType.ToDto();
            movePartNormalInfoDto.XAxisUpperConstantValue = XAxisUpperConstantValue;
            if (XAxisUpperVariablesValue != null)
            {
                if (movePartNormalInfoDto.XAxisUpperVariablesValue == null)
                {
                    movePartNormalInfoDto.XAxisUpperVariablesValue = new AddressInfoDto();
                }

                XAxisUpperVariablesValue.Save(movePartNormalInfoDto.XAxisUpperVariablesValue);
            }

            movePartNormalInfoDto.XAxisLowerValueType = XAxisLowerValueType.ToDto();
            movePartNormalInfoDto.XAxisLowerConstantValue = XAxisLowerConstantValue;
            if (XAxisLowerVariablesValue != null)
            {
                if (movePartNormalInfoDto.XAxisLowerVariablesValue == null)
                {
                    movePartNormalInfoDto.XAxisLowerVariablesValue = new AddressInfoDto();
                }

                XAxisLowerVariablesValue.Save(movePartNormalInfoDto.XAxisLowerVariablesValue);
            }

            // The flags are written whatever the axis state, so a disabled axis keeps its settings
            // in the DTO.
            movePartNormalInfoDto.IsUseXRatio = IsUseXRatio;
            movePartNormalInfoDto.IsUseXReverse = IsUseXReverse;
            movePartNormalInfoDto.XInputUpperValueType = XInputUpperValueType.ToDto();
            movePartNormalInfoDto.XInputUpperConstantValue = XInputUpperConstantValue;
            if (XInputUpperVariablesValue != null)
            {
                if (movePartNormalInfoDto.XInputUpperVariablesValue == null)
                {
                    movePartNormalInfoDto.XInputUpperVariablesValue = new AddressInfoDto();
                }

                XInputUpperVariablesValue.Save(movePartNormalInfoDto.XInputUpperVariablesValue);
            }

            movePartNormalInfoDto.XInputLowerValueType = XInputLowerValueType.ToDto();
            movePartNormalInfoDto.XInputLowerConstantValue = XInputLowerConstantValue;
            if (XInputLowerVariablesValue != null)
            {
                if (movePartNormalInfoDto.XInputLowerVariablesValue == null)
                {
                    movePartNormalInfoDto.XInputLowerVariablesValue = new AddressInfoDto();
                }

                XInputLowerVariablesValue.Save(movePartNormalInfoDto.XInputLowerVariablesValue);
            }

            // The Y half is written in the same order and the same way as the X half.
            movePartNormalInfoDto.IsUseYAxis = IsUseYAxis;
            if (YReadAddress != null)
            {
                if (movePartNormalInfoDto.YReadAddress == null)
                {
                    movePartNormalInfoDto.YReadAddress = new AddressInfoDto();
                }

                YReadAddress.Save(movePartNormalInfoDto.YReadAddress);
            }

            movePartNormalInfoDto.YAxisUpperValueType = YAxisUpperValueType.ToDto();
            movePartNormalInfoDto.YAxisUpperConstantValue = YAxisUpperConstantValue;
            if (YAxisUpperVariablesValue != null)
            {
                if (movePartNormalInfoDto.YAxisUpperVariablesValue == null)
                {
                    movePartNormalInfoDto.YAxisUpperVariablesValue = new AddressInfoDto();
                }

                YAxisUpperVariablesValue.Save(movePartNormalInfoDto.YAxisUpperVariablesValue);
            }

            movePartNormalInfoDto.YAxisLowerValueType = YAxisLowerValueType.ToDto();
            movePartNormalInfoDto.YAxisLowerConstantValue = YAxisLowerConstantValue;
            if (YAxisLowerVariablesValue != null)
            {
                if (movePartNormalInfoDto.YAxisLowerVariablesValue == null)
                {
                    movePartNormalInfoDto.YAxisLowerVariablesValue = new AddressInfoDto();
                }

                YAxisLowerVariablesValue.Save(movePartNormalInfoDto.YAxisLowerVariablesValue);
            }

            movePartNormalInfoDto.IsUseYRatio = IsUseYRatio;
            movePartNormalInfoDto.IsUseYReverse = IsUseYReverse;
            movePartNormalInfoDto.YInputUpperValueType = YInputUpperValueType.ToDto();
            movePartNormalInfoDto.YInputUpperConstantValue = YInputUpperConstantValue;
            if (YInputUpperVariablesValue != null)
            {
                if (movePartNormalInfoDto.YInputUpperVariablesValue == null)
                {
                    movePartNormalInfoDto.YInputUpperVariablesValue = new AddressInfoDto();
                }

                YInputUpperVariablesValue.Save(movePartNormalInfoDto.YInputUpperVariablesValue);
            }

            movePartNormalInfoDto.YInputLowerValueType = YInputLowerValueType.ToDto();
            movePartNormalInfoDto.YInputLowerConstantValue = YInputLowerConstantValue;
            // This is the last of the ten address blocks; constants and value types are written
            // before it whether or not the address exists.
            if (YInputLowerVariablesValue != null)
            {
                if (movePartNormalInfoDto.YInputLowerVariablesValue == null)
                {
                    movePartNormalInfoDto.YInputLowerVariablesValue = new AddressInfoDto();
                }

                YInputLowerVariablesValue.Save(movePartNormalInfoDto.YInputLowerVariablesValue);
            }
        }

        #endregion
    }
}
