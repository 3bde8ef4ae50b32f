/*
 * Keeps the general settings of a sliding graphic and exposes them through ISlidingGeneraModel:
 * its kind, sliding and shuttle directions, minimum and maximum numbers, angle range, scale, step
 * options, focus order, and read and write addresses. Creation fills defaults: slide right, a
 * constant range of 0 to 100, end angle 360, scale and step of 1, and empty addresses. Fetching
 * copies everything from a DTO, and Save copies it back. After create, fetch or deserialization,
 * Init subscribes to change events on Minimun and Maximun. Editing either number's kind or
 * constant then snaps a near-zero constant to 0 for floating-point read addresses and re-runs the
 * rule that the minimum must stay below the maximum.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FenviDor.Reference;
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Components.Parts.SlidingPart;
using FenviDor.Hmi.Number;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Torvoto.Core;

namespace FenviDor.Components.Parts.SlidingPart
{
    /// <summary>
    /// 滑动图形常规信息
    /// </summary>
    [Serializable]
    public class SlidingGeneraInfo : XmlModelBase<SlidingGeneraInfo>, ISlidingGeneraModel
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        private SlidingGeneraInfo()
        {
        }

        #endregion
        #region 工厂方法

        /// <summary>
        /// 创建滑动图形常规信息子对象
        /// </summary>
        /// <returns>滑动图形常规信息</returns>
        public static SlidingGeneraInfo CreateAsChild()
        {
            // Runs Child_Create through the data portal, so the returned object already has its
            // defaults, its child numbers and its addresses in place.
            return DataPortal.CreateChild<SlidingGeneraInfo>();
        }

        #endregion
        #region 属性

        #region 实现 ISlidingGeneraModel

        /// <summary>
        /// 类型属性
        /// </summary>
        public static readonly PropertyInfo<SlidingType> TypeProperty = RegisterProperty<SlidingType>(c => c.Type);

        /// <summary>
        /// 类型
        /// </summary>
        public SlidingType Type
        {
            get { return GetProperty(TypeProperty); }
            set { SetProperty(TypeProperty, value); }
        }

        /// <summary>
        /// 移动方向属性
        /// </summary>
        public static readonly PropertyInfo<SlidingSlidingDirection> SlidingDirectionProperty = RegisterProperty<SlidingSlidingDirection>(c => c.SlidingDirection);

        /// <summary>
        /// 移动方向
        /// </summary>
        public SlidingSlidingDirection SlidingDirection
        {
            get { return GetProperty(SlidingDirectionProperty); }
            set { SetProperty(SlidingDirectionProperty, value); }
        }

        /// <summary>
        /// 摄动方向属性
        /// </summary>
        public static readonly PropertyInfo<SlidingShuttleDirection> ShuttleDirectionProperty = RegisterProperty<SlidingShuttleDirection>(c => c.ShuttleDirection);

        /// <summary>
        /// 摄动方向
        /// </summary>
        public SlidingShuttleDirection ShuttleDirection
        {
            get { return GetProperty(ShuttleDirectionProperty); }
            set { SetProperty(ShuttleDirectionProperty, value); }
        }

        /// <summary>
        /// 最小值属性
        /// </summary>
        public static readonly PropertyInfo<NumberInfo> MinimunProperty = RegisterProperty<NumberInfo>(c => c.Minimun, RelationshipTypes.Child);

        /// <summary>
        /// 最小值
        /// </summary>
        public NumberInfo Minimun
        {
            get { return GetProperty(MinimunProperty); }
            // The setter is private, so the child NumberInfo is replaced only during create or
            // fetch and callers edit the instance it holds; this keeps Init's event subscription
            // on the instance actually in use.
            private set { SetProperty(MinimunProperty, value); }
        }

        /// <summary>
        /// 最大值属性
        /// </summary>
        public static readonly PropertyInfo<NumberInfo> MaximunProperty = RegisterProperty<NumberInfo>(c => c.Maximun, RelationshipTypes.Child);

        /// <summary>
        /// 最大值
        /// </summary>
        public NumberInfo Maximun
        {
            get { return GetProperty(MaximunProperty); }
            private set { SetProperty(MaximunProperty, value); }
        }

        /// <summary>
        /// 起始角度属性
        /// </summary>
        public static readonly PropertyInfo<Double> StartAngleProperty = RegisterProperty<Double>(c => c.StartAngle);

        /// <summary>
        /// 起始角度
        /// </summary>
        public Double StartAngle
        {
            get { return GetProperty(StartAngleProperty); }
            set { SetProperty(StartAngleProperty, value); }
        }

        /// <summary>
        /// 是否启用焦点属性
        /// </summary>
        public static readonly PropertyInfo<Boolean> IsUseFocusOrderProperty = RegisterProperty<Boolean>(c => c.IsUseFocusOrder);

        /// <summary>
        /// 是否启用焦点
        /// </summary>
        public Boolean IsUseFocusOrder
        {
            get { return GetProperty(IsUseFocusOrderProperty); }
            set { SetProperty(IsUseFocusOrderProperty, value); }
        }

        /// <summary>
        /// 焦点属性
        /// </summary>
        public static readonly PropertyInfo<Int32> OrderProperty = RegisterProperty<Int32>(c => c.Order);

        /// <summary>
        /// 焦点
        /// </summary>
        public Int32 Order
        {
            get { return GetProperty(OrderProperty); }
            set { SetProperty(OrderProperty, value); }
        }

        /// <summary>
        /// 终止角度属性
        /// </summary>
        public static readonly PropertyInfo<Double> EndAngleProperty = RegisterProperty<Double>(c => c.EndAngle);

        /// <summary>
        /// 终止角度
        /// </summary>
        public Double EndAngle
        {
            get { return GetProperty(EndAngleProperty); }
            set { SetProperty(EndAngleProperty, value); }
        }

        /// <summary>
        /// 刻度属性
        /// </summary>
        public static readonly PropertyInfo<Double> ScaleProperty = RegisterProperty<Double>(c => c.Scale);

        /// <summary>
        /// 刻度
        /// </summary>
        public Double Scale
        {
            get { return GetProperty(ScaleProperty); }
            set { SetProperty(ScaleProperty, value); }
        }

        /// <summary>
        /// 使用步长属性
        /// </summary>
        public static readonly PropertyInfo<Boolean> UseStepProperty = RegisterProperty<Boolean>(c => c.UseStep);

        /// <summary>
        /// 使用步长
        /// </summary>
        public Boolean UseStep
        {
            get { return GetProperty(UseStepProperty); }
            set { SetProperty(UseStepProperty, value); }
        }

        /// <summary>
        /// 步长属性
        /// </summary>
        public static readonly PropertyInfo<Double> StepProperty = RegisterProperty<Double>(c => c.Step);

        /// <summary>
        /// 步长
        /// </summary>
        public Double Step
        {
            get { return GetProperty(StepProperty); }
            set { SetProperty(StepProperty, value); }
        }

        /// <summary>
        /// 实时变化属性
        /// </summary>
        public static readonly PropertyInfo<Boolean> ChangeInRealTimeProperty = RegisterProperty<Boolean>(c => c.ChangeInRealTime);

        /// <summary>
        /// 实时变化
        /// </summary>
        public Boolean ChangeInRealTime
        {
            get { return GetProperty(ChangeInRealTimeProperty); }
            set { SetProperty(ChangeInRealTimeProperty, value); }
        }

        /// <summary>
        /// 离散属性
        /// </summary>
        public static readonly PropertyInfo<Boolean> UseDiffBetweenTwoProperty = RegisterProperty<Boolean>(c => c.UseDiffBetweenTwo);

        /// <summary>
        /// When this is true, WriteAddress becomes an effective property and takes part in
        /// reference relations; when it is false, only ReadAddress counts.
        /// </summary>
        public Boolean UseDiffBetweenTwo
        {
            get { return GetProperty(UseDiffBetweenTwoProperty); }
            set { SetProperty(UseDiffBetweenTwoProperty, value); }
        }

        /// <summary>
        /// 读取地址属性
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ReadAddressProperty = RegisterProperty<AddressInfo>(c => c.ReadAddress, RelationshipTypes.Child);

        /// <summary>
        /// 读取地址
        /// </summary>
        public AddressInfo ReadAddress
        {
            get { return GetProperty(ReadAddressProperty); }
            // This setter is private for the same reason as the number children: the AddressInfo
            // objects are swapped only by create and fetch.
            private set { SetProperty(ReadAddressProperty, value); }
        }

        /// <summary>
        /// 写入地址属性
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> WriteAddressProperty = RegisterProperty<AddressInfo>(c => c.WriteAddress, RelationshipTypes.Child);

        /// <summary>
        /// 写入地址
        /// </summary>
        public AddressInfo WriteAddress
        {
            get { return GetProperty(WriteAddressProperty); }
            private set { SetProperty(WriteAddressProperty, value); }
        }

        /// <summary>
        /// These explicit interface members return the concrete NumberInfo children typed as
        /// INumberModel.
        /// </summary>
        INumberModel ISlidingGeneraModel.Minimun
        {
            get { return Minimun; }
        }

        INumberModel ISlidingGeneraModel.Maximun
        {
            get { return Maximun; }
        }

        /// <summary>
        /// ReadAddress is exposed to the interface as an IWritableAddress, backed by the
        /// AddressInfo child.
        /// </summary>
        FenviDor.Hmi.Address.IWritableAddress ISlidingGeneraModel.ReadAddress
        {
            get { return ReadAddress; }
        }

        #endregion

        #endregion
        #region 方法

        #region 创建

        /// <summary>
        /// 创建子对象
        /// </summary>
        protected override void Child_Create()
        {
            // Defaults are written under BypassPropertyChecks so that no rules or change handling
            // run on the partly built object.
            using (BypassPropertyChecks)
            {
                SlidingDirection = SlidingSlidingDirection.Right;
                
                // The child numbers get their kind and constant before Init subscribes to them, so
                // these assignments do not trigger the handlers below.
                Minimun = NumberInfo.CreateAsChild();
                Minimun.Type = FenviDor.Hmi.NumberType.Constant;
                Minimun.Constant = 0;

                Maximun = NumberInfo.CreateAsChild();
                Maximun.Type = FenviDor.Hmi.NumberType.Constant;
                Maximun.Constant = 100;

                // With StartAngle left at its default of 0, the default angle range runs from 0 to
                // 360.
                EndAngle = 360;
                Scale = 1;
                Step = 1;

                // Both addresses start as fresh AddressInfo children, so the handlers'
                // ReadAddress.DataType lookups and Save have objects to work with.
                ReadAddress = AddressInfo.CreateAsChild();
                WriteAddress = AddressInfo.CreateAsChild();

                // Init runs last, after both number children exist, because it subscribes to their
                // events.
                Init();
            }
            base.Child_Create();
        }

        #endregion
        #region 获取

        /// <summary>
        /// 获取滑动图形常规信息子对象
        /// </summary>
        /// <param name="slidingGeneraInfoDto">滑动图形常规信息数据传输对象</param>
        /// <returns>滑动图形常规信息</returns>
        public static SlidingGeneraInfo FetchAsChild(SlidingGeneraInfoDto slidingGeneraInfoDto)
        {
            // Passes the DTO through the data portal to Child_Fetch, which throws
            // ArgumentNullException if the DTO is null.
            return DataPortal.FetchChild<SlidingGeneraInfo>(slidingGeneraInfoDto);
        }

        /// <summary>
        /// 获取滑动图形常规信息
        /// </summary>
        /// <param name="slidingGeneraInfoDto">滑动图形常规信息数据传输对象</param>
        [Obfuscation]
        private void Child_Fetch(SlidingGeneraInfoDto slidingGeneraInfoDto)
        {
            if (slidingGeneraInfoDto == null)
            {
                throw new ArgumentNullException("slidingGeneraInfoDto");
            }
            using (BypassPropertyChecks)
            {
                // Enum values are converted from their DTO forms with FromDto, and Save uses the
                // matching ToDto.
                Type = slidingGeneraInfoDto.Type.FromDto();
                SlidingDirection = slidingGeneraInfoDto.SlidingDirection.FromDto();
                ShuttleDirection = slidingGeneraInfoDto.ShuttleDirection.FromDto();
                // When the DTO lacks an address, the property keeps its current value; a missing
                // minimum or maximum is created empty so that Init can attach its handlers.
                if (slidingGeneraInfoDto.Minimun != null)
                {
                    // FetchAsChild builds a new NumberInfo from the nested DTO, replacing whatever
                    // Minimun held before.
                    Minimun = NumberInfo.FetchAsChild(slidingGeneraInfoDto.Minimun);
                }
                else
                {
                    Minimun = NumberInfo.CreateAsChild();
                }
                if (slidingGeneraInfoDto.Maximun != null)
                {
                    Maximun = NumberInfo.FetchAsChild(slidingGeneraInfoDto.Maximun);
                }
                else
                {
                    Maximun = NumberInfo.CreateAsChild();
                }
                // Plain values are copied as stored, including angles and step, with no validation
                // during the load.
                StartAngle = slidingGeneraInfoDto.StartAngle;
                IsUseFocusOrder = slidingGeneraInfoDto.IsUseFocusOrder;
                Order = slidingGeneraInfoDto.Order;
                EndAngle = slidingGeneraInfoDto.EndAngle;
                Scale = slidingGeneraInfoDto.Scale;
                UseStep = slidingGeneraInfoDto.UseStep;
                Step = slidingGeneraInfoDto.Step;
                ChangeInRealTime = slidingGeneraInfoDto.ChangeInRealTime;
                UseDiffBetweenTwo = slidingGeneraInfoDto.UseDiffBetweenTwo;
                if (slidingGeneraInfoDto.ReadAddress != null)
                {
                    ReadAddress = AddressInfo.FetchAsChild(slidingGeneraInfoDto.ReadAddress);
                }
                if (slidingGeneraInfoDto.WriteAddress != null)
                {
                    WriteAddress = AddressInfo.FetchAsChild(slidingGeneraInfoDto.WriteAddress);
                }
            }
            // OnFetched, overridden below, calls Init once every child is loaded.
            OnFetched();
        }

        /// <summary>
        /// 获取后处理
        /// </summary>
        protected override void OnFetched()
        {
            // The base handling runs first, and only then does Init attach the handlers to the
            // loaded children.
            base.OnFetched();
            Init();
        }

        /// <summary>
        /// 反序列化后处理
        /// </summary>
        /// <param name="context">序列化上下文</param>
        protected override void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            base.OnDeserialized(context);
            // Init runs again after deserialization so that the deserialized Minimun and Maximun
            // carry the change handlers.
            Init();
        }

        /// <summary>
        /// Subscribes the two handlers to the current Minimun and Maximun, so both must be non-null
        /// when this runs.
        /// </summary>
        private void Init()
        {
            Minimun.PropertyChanged += Minimun_PropertyChanged;
            Maximun.PropertyChanged += Maximun_PropertyChanged;
        }

        private void Minimun_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change to the number's kind or constant matters here; any other property
            // change on Minimun is ignored.
            if (e.PropertyName == NumberInfo.TypeProperty.Name || e.PropertyName == NumberInfo.ConstantProperty.Name)
            {
                // Snapping applies only when the read address holds Double or Float data and the
                // minimum is a constant. For example, a constant of exactly -3.469446951953614E-18
                // on a Float address becomes 0, while the same value on an integer address is left
                // as it is.
                if (ReadAddress.DataType == FenviDor.Hmi.DataType.Double || ReadAddress.DataType == FenviDor.Hmi.DataType.Float)
                {
                    if (Minimun.Type == FenviDor.Hmi.NumberType.Constant)
                    {
                        if (Minimun.Constant == -3.469446951953614E-18 || Minimun.Constant == 3.469446951953614E-18)
                        {
                            //此处判断为了解决常量在0 double类型地址最小值范围要求大于等于0.0的问题  0.0会变成3.469446951953614E-18的问题
                            Minimun.Constant = 0;
                        }
                    }
                }
                // Re-checking MinimunProperty re-runs the minimum-below-maximum rule registered on
                // it, and the following CheckRules then runs all of the object's rules.
                CheckRulesAndNotifyChanged(MinimunProperty);
                BusinessRules.CheckRules();
            }
        }

        private void Maximun_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // This handler reacts to kind and constant changes only.
            if (e.PropertyName == NumberInfo.TypeProperty.Name || e.PropertyName == NumberInfo.ConstantProperty.Name)
            {
                if (ReadAddress.DataType == FenviDor.Hmi.DataType.Double || ReadAddress.DataType == FenviDor.Hmi.DataType.Float)
                {
                    if (Maximun.Type == FenviDor.Hmi.NumberType.Constant)
                    {
                        // Applies the same snapping to a constant maximum on a Double or Float
                        // read address.
                        if (Maximun.Constant == -3.469446951953614E-18 || Maximun.Constant == 3.469446951953614E-18)
                        {
                            Maximun.Constant = 0;
                        }
                    }
                }
                // The range rule is attached to MinimunProperty, so a changed maximum re-checks
                // that property to re-evaluate the pair. For example, lowering the maximum from
                // 100 to 0 while the minimum is 0 raises the error on Minimun.
                CheckRulesAndNotifyChanged(MinimunProperty);
            }
        }

        #endregion
        #region 属性变化时执行检查规则

        /// <summary>
        /// 属性变化时执行检查规则
        /// </summary>
        /// <param name="property">属性信息</param>
        public new void CheckRulesAndNotifyChanged(IPropertyInfo property)
        {
            base.CheckRulesAndNotifyChanged(property);
        }

        #endregion
        #region 客户端业务规则

        /// <summary>
        /// 添加客户端业务规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Adds the range rule on top of whatever rules the base class registers.
            AddMinimunBusinessRule();
        }

        /// <summary>
        /// The error text is looked up once, when the type initializes, by parsing the resource
        /// reference with the StringParser.
        /// </summary>
        private static readonly String Minimun_Must_Less_Then_Maximun = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.SlidingPart.SlidingGenera.Minimun_Must_Less_Then_Maximun}");

        private void AddMinimunBusinessRule()
        {
            var rule = new Lambda(MinimunProperty, t => 
            { 
                var slidingGeneraInfo = t.Target as SlidingGeneraInfo;
                // The check fires only when both ends are constants, and equal values count as an
                // error. A minimum of 100 with a maximum of 100 fails, 0 with 100 passes, and a
                // non-constant end skips the check.
                if (slidingGeneraInfo.Minimun.Type == FenviDor.Hmi.NumberType.Constant && slidingGeneraInfo.Maximun.Type == FenviDor.Hmi.NumberType.Constant && slidingGeneraInfo.Minimun.Constant >= slidingGeneraInfo.Maximun.Constant)
                {
                    t.AddErrorResult(Minimun_Must_Less_Then_Maximun);
                }
            });
            // Registering the Lambda rule on MinimunProperty makes its error appear on the
            // minimum.
            BusinessRules.AddRule(rule);
        }

        #endregion
        #region 引用关系

        /// <summary>
        /// 初始化引用关系
        /// </summary>
        /// <param name="referenceRelations">引用关系列表</param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // ReadAddress is recorded as an address reference on its own. WriteAddress is recorded
            // together with UseDiffBetweenTwoProperty, which matches IsPropertyEffective, where
            // WriteAddress counts only while UseDiffBetweenTwo is true.
            referenceRelations.Add(new ReferenceRelationInfo(ReadAddressProperty, FenviDor.Hmi.Reference.ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(WriteAddressProperty, UseDiffBetweenTwoProperty, FenviDor.Hmi.Reference.ReferenceTypes.Address));
        }

        /// <summary>
        /// 属性是否有效
        /// </summary>
        /// <param name="property">属性信息</param>
        /// <returns>是否有效</returns>
        public override Boolean IsPropertyEffective(IPropertyInfo property)
        {
            // The property is compared against the static PropertyInfo fields, and any other
            // property is answered by the base class.
            if (ReadAddressProperty == property)
            {
                return true;
            }
            if (WriteAddressProperty == property)
            {
                return UseDiffBetweenTwo;
            }
            return base.IsPropertyEffective(property);
        }

        #endregion
        #region 保存

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="slidingGeneraInfoDto">滑动图形常规信息数据传输对象</param>
        public void Save(SlidingGeneraInfoDto slidingGeneraInfoDto)
        {
            if (slidingGeneraInfoDto == null)
            {
                throw new ArgumentNullException("slidingGeneraInfoDto");
            }
            // Scalar and enum fields in the target DTO are overwritten unconditionally.
            slidingGeneraInfoDto.Type = Type.ToDto();
            slidingGeneraInfoDto.SlidingDirection = SlidingDirection.ToDto();
            slidingGeneraInfoDto.ShuttleDirection = ShuttleDirection.ToDto();
            // Each child is saved into the DTO's existing nested object when there is one, or into
            // a new one otherwise; a null child leaves the DTO's field unchanged.
            if (Minimun != null)
            {
                if (slidingGeneraInfoDto.Minimun == null)
                {
                    slidingGeneraInfoDto.Minimun = new NumberInfoDto();
                }
                Minimun.Save(slidingGeneraInfoDto.Minimun);
            }
            if (Maximun != null)
            {
                if (slidingGeneraInfoDto.Maximun == null)
                {
                    slidingGeneraInfoDto.Maximun = new NumberInfoDto();
                }
                Maximun.Save(slidingGeneraInfoDto.Maximun);
            }
            slidingGeneraInfoDto.StartAngle = StartAngle;
            slidingGeneraInfoDto.IsUseFocusOrder = IsUseFocusOrder;
            slidingGeneraInfoDto.Order = Order;
            slidingGeneraInfoDto.EndAngle = EndAngle;
            slidingGeneraInfoDto.Scale = Scale;
            slidingGeneraInfoDto.UseStep = UseStep;
            slidingGeneraInfoDto.Step = Step;
            slidingGeneraInfoDto.ChangeInRealTime = ChangeInRealTime;
            slidingGeneraInfoDto.UseDiffBetweenTwo = UseDiffBetweenTwo;
            if (ReadAddress != null)
            {
                if (slidingGeneraInfoDto.ReadAddress == null)
                {
                    slidingGeneraInfoDto.ReadAddress = new AddressInfoDto();
                }
                ReadAddress.Save(slidingGeneraInfoDto.ReadAddress);
            }
            if (WriteAddress != null)
            {
                if (slidingGeneraInfoDto.WriteAddress == null)
                {
                    slidingGeneraInfoDto.WriteAddress = new AddressInfoDto();
                }
                WriteAddress.Save(slidingGeneraInfoDto.WriteAddress);
            }
        }

        #endregion

        #endregion
    }
}
