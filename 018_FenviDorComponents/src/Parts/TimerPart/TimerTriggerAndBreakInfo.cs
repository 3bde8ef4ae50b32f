/*
 * Holds a timer part's trigger and close settings as a CSLA child business object that is loaded
 * from and saved to a TimerTriggerAndBreakInfoDto. TriggerCondition selects which of the bit
 * address, word address or trigger condition collection is in force, and CloseCondition does the
 * same for the repeat frequency and the close condition collection. The validation rules,
 * IsPropertyEffective, Child_Fetch and Save all branch on these two selectors. Child objects are
 * built in Child_Create or Child_Fetch and then edited in place, and their changes come back
 * through OnChildChanged, which rechecks the matching rules. ExecutionCycleFloat is derived from
 * ExecutionCycle and EnableHighSpeedTimer for display.
 */
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Number;
using FenviDor.Models.HMI;
using FenviDor.Model;
using FenviDor.Reference;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;

namespace FenviDor.Components.Parts.TimerPart
{
  /// <summary>
  /// 定时器_触发_与_中断信息
  /// </summary>
  [Serializable]
  public class TimerTriggerAndBreakInfo : XmlModelBase<TimerTriggerAndBreakInfo>, ITimerTriggerAndBreakModel
  {
    #region Model property

    #region TriggerCondition property

    /// <summary>
    /// 触发_条件_属性
    /// </summary>
    public static readonly PropertyInfo<TriggerCondition> TriggerConditionProperty = RegisterProperty<TriggerCondition>(c => c.TriggerCondition);

    /// <summary>
    /// 触发_条件_
    /// </summary>
    /// <value>
    /// The 触发_条件_.
    /// </value>
    public TriggerCondition TriggerCondition
    {
      get { return GetProperty(TriggerConditionProperty); }
      // Every address and collection rule reads this selector, so a change here reaches
      // PropertyHasChanged, which reruns all business rules rather than only this property's
      // rules.
      set { SetProperty(TriggerConditionProperty, value); }
    }

    #endregion

    #region TriggerBitAddress property

    /// <summary>
    /// 触发置位开关地址_属性
    /// </summary>
    public static readonly PropertyInfo<AddressInfo> TriggerBitAddressProperty = RegisterProperty<AddressInfo>(c => c.TriggerBitAddress);

    /// <summary>
    /// 触发置位开关地址_
    /// </summary>
    /// <value>
    /// The 触发置位开关地址_.
    /// </value>
    public AddressInfo TriggerBitAddress
    {
      get { return GetProperty(TriggerBitAddressProperty); }
      // Only Child_Create and Child_Fetch replace this object. Callers edit the returned
      // AddressInfo in place, and its Abbreviation changes come back through OnChildChanged.
      private set { SetProperty(TriggerBitAddressProperty, value); }
    }

    #endregion

    #region TriggerWordAddress property

    /// <summary>
    /// 触发置位字地址_属性
    /// </summary>
    public static readonly PropertyInfo<AddressInfo> TriggerWordAddressProperty = RegisterProperty<AddressInfo>(c => c.TriggerWordAddress);

    /// <summary>
    /// 触发置位字地址_
    /// </summary>
    /// <value>
    /// The 触发置位字地址_.
    /// </value>
    public AddressInfo TriggerWordAddress
    {
      get { return GetProperty(TriggerWordAddressProperty); }
      // Child_Create gives this address the Word type. Like the bit address, it is replaced only
      // during creation or fetch.
      private set { SetProperty(TriggerWordAddressProperty, value); }
    }

    #endregion

    #region TriggerMode property

    /// <summary>
    /// 触发方式_属性
    /// </summary>
    public static readonly PropertyInfo<TriggerMode> TriggerModeProperty = RegisterProperty<TriggerMode>(c => c.TriggerMode);

    /// <summary>
    /// 触发方式_
    /// </summary>
    /// <value>
    /// The 触发方式_.
    /// </value>
    public TriggerMode TriggerMode
    {
      get { return GetProperty(TriggerModeProperty); }
      // Copied to and from the DTO on every fetch and save, whatever the trigger condition is.
      set { SetProperty(TriggerModeProperty, value); }
    }

    #endregion

    #region AutoReset property

    /// <summary>
    /// 自动复位_属性
    /// </summary>
    public static readonly PropertyInfo<bool> AutoResetProperty = RegisterProperty<bool>(c => c.AutoReset);

    /// <summary>
    /// 自动复位_
    /// </summary>
    /// <value>
    /// The 自动复位_.
    /// </value>
    public bool AutoReset
    {
      get { return GetProperty(AutoResetProperty); }
      set { SetProperty(AutoResetProperty, value); }
    }

    #endregion

    #region TriggerConditionCollection property

    /// <summary>
    /// 触发条件集合_属性
    /// </summary>
    public static readonly PropertyInfo<GraphicsVisibilityConditionCollection> TriggerConditionCollectionProperty = RegisterProperty<GraphicsVisibilityConditionCollection>(c => c.TriggerConditionCollection, RelationshipTypes.Child);

    /// <summary>
    /// 触发条件集合_
    /// </summary>
    /// <value>
    /// The 触发条件集合_.
    /// </value>
    public GraphicsVisibilityConditionCollection TriggerConditionCollection
    {
      get { return GetProperty(TriggerConditionCollectionProperty); }
      // Registered as a Child relationship, so edits inside the collection reach OnChildChanged
      // instead of this setter. The setter is private because the instance is only swapped during
      // create and fetch.
      private set { SetProperty(TriggerConditionCollectionProperty, value); }
    }

    #endregion

    #region CloseCondition property

    /// <summary>
    /// 关闭_条件_属性
    /// </summary>
    public static readonly PropertyInfo<CloseCondition> CloseConditionProperty = RegisterProperty<CloseCondition>(c => c.CloseCondition);

    /// <summary>
    /// 关闭_条件_
    /// </summary>
    /// <value>
    /// The 关闭_条件_.
    /// </value>
    public CloseCondition CloseCondition
    {
      get { return GetProperty(CloseConditionProperty); }
      // After a change, OnPropertyChanged enables RepeatFrequency only when this value is
      // ExceedFrequency, and the Dependency rule reruns the close condition collection rule.
      set { SetProperty(CloseConditionProperty, value); }
    }

    #endregion

    #region RepeatFrequency property

    /// <summary>
    /// 重复频率_属性
    /// </summary>
    public static readonly PropertyInfo<NumberInfo> RepeatFrequencyProperty = RegisterProperty<NumberInfo>(c => c.RepeatFrequency, RelationshipTypes.Child);

    /// <summary>
    /// 重复频率_
    /// </summary>
    /// <value>
    /// The 重复频率_.
    /// </value>
    public NumberInfo RepeatFrequency
    {
      get { return GetProperty(RepeatFrequencyProperty); }
      // A child NumberInfo that Child_Create builds with a Word-typed variable address. Its Enable
      // flag follows CloseCondition.
      private set { SetProperty(RepeatFrequencyProperty, value); }
    }

    #endregion

    #region CloseConditionCollection property

    /// <summary>
    /// 关闭条件集合_属性
    /// </summary>
    public static readonly PropertyInfo<GraphicsVisibilityConditionCollection> CloseConditionCollectionProperty = RegisterProperty<GraphicsVisibilityConditionCollection>(c => c.CloseConditionCollection, RelationshipTypes.Child);

    /// <summary>
    /// 关闭条件集合_
    /// </summary>
    /// <value>
    /// The 关闭条件集合_.
    /// </value>
    public GraphicsVisibilityConditionCollection CloseConditionCollection
    {
      get { return GetProperty(CloseConditionCollectionProperty); }
      // Checked by the close condition rule, which reports an error only when CloseCondition is
      // Condition and this collection is empty.
      private set { SetProperty(CloseConditionCollectionProperty, value); }
    }

    #endregion

    #region EnableHighSpeedTimer property

    /// <summary>
    /// 启用高速计时器_属性
    /// </summary>
    public static readonly PropertyInfo<bool> EnableHighSpeedTimerProperty = RegisterProperty<bool>(c => c.EnableHighSpeedTimer);

    /// <summary>
    /// 启用高速计时器_
    /// </summary>
    /// <value>
    /// The 启用高速计时器_.
    /// </value>
    public bool EnableHighSpeedTimer
    {
      get { return GetProperty(EnableHighSpeedTimerProperty); }
      set
      {
        SetProperty(EnableHighSpeedTimerProperty, value);
        // ExecutionCycleFloat is scaled by this flag, so its bindings are refreshed here as well.
        OnPropertyChanged("ExecutionCycleFloat");
      }
    }

    #endregion

    #region ExecutionCycle property

    /// <summary>
    /// 执行周期_属性
    /// </summary>
    public static readonly PropertyInfo<int> ExecutionCycleProperty = RegisterProperty<int>(c => c.ExecutionCycle);

    /// <summary>
    /// 执行周期_
    /// </summary>
    /// <value>
    /// The 执行周期_.
    /// </value>
    public int ExecutionCycle
    {
      get { return GetProperty(ExecutionCycleProperty); }
      set
      {
        SetProperty(ExecutionCycleProperty, value);
        // ExecutionCycleFloat has no backing field and is computed from ExecutionCycle, so
        // bindings to it are only refreshed by raising its change notification here and in
        // EnableHighSpeedTimer after every set.
        OnPropertyChanged("ExecutionCycleFloat");
      }
    }

    #endregion

    #region IsDelay property

    /// <summary>
    /// 是否延时_属性
    /// </summary>
    public static readonly PropertyInfo<bool> IsDelayProperty = RegisterProperty<bool>(c => c.IsDelay);

    /// <summary>
    /// 是否延时_
    /// </summary>
    /// <value>
    /// The 是否延时_.
    /// </value>
    public bool IsDelay
    {
      get { return GetProperty(IsDelayProperty); }
      set { SetProperty(IsDelayProperty, value); }
    }

    #endregion

    #region DelayExecutionCycle property

    /// <summary>
    /// 延时执行周期_属性
    /// </summary>
    public static readonly PropertyInfo<int> DelayExecutionCycleProperty = RegisterProperty<int>(c => c.DelayExecutionCycle);

    /// <summary>
    /// 延时执行周期_
    /// </summary>
    /// <value>
    /// The 延时执行周期_.
    /// </value>
    public int DelayExecutionCycle
    {
      get { return GetProperty(DelayExecutionCycleProperty); }
      // The setter stores any int. The 1..65535 bounds declared below are exposed as properties
      // and are not applied here.
      set { SetProperty(DelayExecutionCycleProperty, value); }
    }

    #endregion

    #region RepeatFrequencyConstantSelected property

    /// <summary>
    /// 重复频率_常数_选择_属性
    /// </summary>
    public static readonly PropertyInfo<bool> RepeatFrequencyConstantSelectedProperty = RegisterProperty<bool>(c => c.RepeatFrequencyConstantSelected);

    /// <summary>
    /// 重复频率_常数_选择_
    /// </summary>
    /// <value>
    /// The 重复频率_常数_选择_.
    /// </value>
    public bool RepeatFrequencyConstantSelected
    {
      get { return GetProperty(RepeatFrequencyConstantSelectedProperty); }
      // Child_Create sets this to true, so a new timer starts with the constant choice for the
      // repeat frequency.
      set { SetProperty(RepeatFrequencyConstantSelectedProperty, value); }
    }

    #endregion

    #region IsTimerStransfrom property

    /// <summary>
    /// 是_定时器_属性
    /// </summary>
    public static readonly PropertyInfo<Visibility> IsTimerStransfromProperty = RegisterProperty<Visibility>(c => c.IsTimerStransfrom);

    /// <summary>
    /// 是_定时器_
    /// </summary>
    /// <value>
    /// The 是_定时器_.
    /// </value>
    public Visibility IsTimerStransfrom
    {
      get { return GetProperty(IsTimerStransfromProperty); }
      set { SetProperty(IsTimerStransfromProperty, value); }
    }

    #endregion

    #region IsStatusRegister property

    /// <summary>
    /// 是否状态寄存器_属性
    /// </summary>
    public static readonly PropertyInfo<bool> IsStatusRegisterProperty = RegisterProperty<bool>(c => c.IsStatusRegister);

    /// <summary>
    /// 是否状态寄存器_
    /// </summary>
    /// <value>
    /// The 是否状态寄存器_.
    /// </value>
    public bool IsStatusRegister
    {
      get { return GetProperty(IsStatusRegisterProperty); }
      // A change reruns the StatusRegisterAddress rule through OnPropertyChanged, because that
      // rule only reports an error while this flag is true.
      set { SetProperty(IsStatusRegisterProperty, value); }
    }

    #endregion

    #region StatusRegisterAddress property

    /// <summary>
    /// 状态寄存器地址_属性
    /// </summary>
    public static readonly PropertyInfo<AddressInfo> StatusRegisterAddressProperty = RegisterProperty<AddressInfo>(c => c.StatusRegisterAddress);

    /// <summary>
    /// 状态寄存器地址_
    /// </summary>
    /// <value>
    /// The 状态寄存器地址_.
    /// </value>
    public AddressInfo StatusRegisterAddress
    {
      get { return GetProperty(StatusRegisterAddressProperty); }
      // Unlike the two trigger addresses, this one is always fetched and saved when present,
      // whatever IsStatusRegister is. Its DataTypeCase is forced to BIT.
      private set { SetProperty(StatusRegisterAddressProperty, value); }
    }

    #endregion

    #region ExecutionCycleFloat property

    /// <summary>
    /// 执行周期的浮点数表示法
    /// </summary>
    public double ExecutionCycleFloat
    {
      get
      {
        // A zero cycle returns 0 directly. The multiplications below would give the same result.
        if (ExecutionCycle == 0)
        {
          return 0;
        }

        if (EnableHighSpeedTimer)
        {
          // High-speed mode scales by 0.01, so a stored cycle of 250 shows as 2.5.
          return ExecutionCycle * 0.01;
        }
        // Normal mode scales by 0.1, so the default cycle of 10 shows as 1.0, and the maximum of
        // 65535 shows as 6553.5.
        return ExecutionCycle * 0.1;
      }
    }

    #endregion

    #region ExecutionCycleMinimum

    /// <summary>
    /// 执行周期最小值
    /// </summary>
    public int ExecutionCycleMinimum
    {
      // A fixed lower bound exposed for callers. Nothing in this class clamps ExecutionCycle to
      // it.
      get { return 1; }
    }
    #endregion

    #region ExecutionCycleMaximum

    /// <summary>
    /// 执行周期最大值
    /// </summary>
    public int ExecutionCycleMaximum
    {
      // The fixed upper bound, 65535, is the largest unsigned 16-bit value.
      get { return 65535; }
    }
    #endregion

    #region ExecutionCycleDefaultValue

    /// <summary>
    /// 执行周期默认值
    /// </summary>
    public int ExecutionCycleDefaultValue
    {
      // Child_Create assigns this value to ExecutionCycle for new objects.
      get { return 10; }
    }
    #endregion

    #region DelayExecutionCycleMinimum

    /// <summary>
    /// 延时执行周期最小值 和默认值
    /// </summary>
    public int DelayExecutionCycleMinimumAndDefaultValue
    {
      // This one value is both the lower bound and the initial DelayExecutionCycle assigned in
      // Child_Create.
      get { return 1; }
    }

    #endregion

    #region DelayExecutionCycleMaximum

    /// <summary>
    /// 延时执行周期最大值
    /// </summary>
    public int DelayExecutionCycleMaximum
    {
      get { return 65535; }
    }
    #endregion

    #region RepeatConstantMinimumAndDefaultValue

    /// <summary>
    /// 重复频率常数最小值 和默认值
    /// </summary>
    public int RepeatConstantMinimumAndDefaultValue
    {
      // Serves as both the minimum and the starting repeat constant. This class never writes it
      // into RepeatFrequency.
      get { return 1; }
    }

    #endregion

    #region RepeatConstantMaximum

    /// <summary>
    /// 重复频率常数最大值
    /// </summary>
    public int RepeatConstantMaximum
    {
      get { return 65535; }
    }
    #endregion

    #region Interface property

    /// <summary>
    /// These explicit interface members return the same child instances as the concrete properties,
    /// typed through the narrower interfaces, so interface consumers see live objects and not
    /// copies.
    /// </summary>
    IWritableAddress ITimerTriggerAndBreakModel.TriggerBitAddress => TriggerBitAddress;

    IWritableAddress ITimerTriggerAndBreakModel.TriggerWordAddress => TriggerWordAddress;

    IWritableAddress ITimerTriggerAndBreakModel.StatusRegisterAddress => StatusRegisterAddress;

    /// <summary>
    /// The concrete condition collection is returned as IEnumerable&lt;IGraphicsConditionModel&gt;.
    /// Code that uses only the interface can enumerate it but cannot add to it through this member.
    /// </summary>
    IEnumerable<IGraphicsConditionModel> ITimerTriggerAndBreakModel.TriggerConditionCollection => TriggerConditionCollection;

    IEnumerable<IGraphicsConditionModel> ITimerTriggerAndBreakModel.CloseConditionCollection => CloseConditionCollection;

    INumberModel ITimerTriggerAndBreakModel.RepeatFrequency => RepeatFrequency;

    #endregion

    #endregion

    #region Create Model

    /// <summary>
    /// Initializes a new instance of the <see cref="TimerTriggerAndBreakInfo"/> class.
    /// </summary>
    private TimerTriggerAndBreakInfo()
    { /* Require use of factory method */
    }

    /// <summary>
    /// Creates a new object that is a child of its parent object.
    /// </summary>
    /// <returns>
    /// The new child object.
    /// </returns>
    public static TimerTriggerAndBreakInfo CreateAsChild()
    {
      // DataPortal.CreateChild constructs the object through the private constructor and then runs
      // Child_Create.
      return DataPortal.CreateChild<TimerTriggerAndBreakInfo>();
    }

    /// <summary>
    /// 当在派生类中重写时，将对象加载到新创建的对象中。
    /// </summary>
    protected override void Child_Create()
    {
      // BypassPropertyChecks lets the setters below store their initial values without running
      // business rules or authorization for each assignment.
      using (BypassPropertyChecks)
      {
        TriggerBitAddress = AddressInfo.CreateAsChild();
        TriggerWordAddress = AddressInfo.CreateAsChild();
        // Each address is typed to match its role. The trigger condition decides later which of
        // the two is used.
        TriggerBitAddress.AddressType = AddressType.Bit;
        TriggerWordAddress.AddressType = AddressType.Word;
        RepeatFrequency = NumberInfo.CreateAsChild();
        // The repeat frequency's variable address is a word address, for the case where a variable
        // rather than a constant is chosen.
        RepeatFrequency.Variable.AddressType = AddressType.Word;
        TriggerConditionCollection = GraphicsVisibilityConditionCollection.CreateAsChild();
        // Both collections start empty. If either matching selector is set to Condition, the
        // ConditionOne error appears until an entry is added.
        CloseConditionCollection = GraphicsVisibilityConditionCollection.CreateAsChild();

        // 重复频率,以常数选择为默认值
        RepeatFrequencyConstantSelected = true;
        // ExecutionCycle starts at 10, which shows as 1.0 through ExecutionCycleFloat while high
        // speed is off.
        ExecutionCycle = ExecutionCycleDefaultValue;
        DelayExecutionCycle = DelayExecutionCycleMinimumAndDefaultValue;

        StatusRegisterAddress = AddressInfo.CreateAsChild();
        StatusRegisterAddress.AddressType = AddressType.Word;
        // The status register is a word address whose data type case is fixed at BIT. Child_Fetch
        // reapplies this on load.
        StatusRegisterAddress.DataTypeCase = DataTypeCase.BIT;
      }

      // The base step runs after the using block so that it sees every child object already built.
      base.Child_Create();
    }

    #endregion

    #region EventHandler

    /// <summary>
    /// 当属性值发生变化时，供子类激活事件
    /// </summary>
    /// <param name="propertyName"></param>
    protected override void OnPropertyChanged(string propertyName)
    {
      // The base notification is raised first, and then the dependent state below is updated.
      base.OnPropertyChanged(propertyName);

      if (CloseConditionProperty.Name == propertyName)
      {
        // For example, switching CloseCondition to ExceedFrequency sets RepeatFrequency.Enable to
        // true, and any other close condition sets it to false.
        RepeatFrequency.Enable = CloseCondition == CloseCondition.ExceedFrequency;
      }
      else if (IsStatusRegisterProperty.Name == propertyName)
      {
        // The StatusRegisterAddress rule depends on IsStatusRegister, so toggling the flag adds or
        // clears its error straight away.
        CheckRulesAndNotifyChanged(StatusRegisterAddressProperty);
      }
    }

    /// <summary>
    /// 属性值发生改变后进行响应
    /// </summary>
    /// <param name="e">The <see cref="Csla.Core.ChildChangedEventArgs" /> instance containing the event data.</param>
    protected override void OnChildChanged(ChildChangedEventArgs e)
    {
      // Reference comparison identifies which owned child raised the event, because the three
      // address properties hold separate AddressInfo instances of the same type.
      if (ReferenceEquals(TriggerBitAddress, e.ChildObject))
      {
        // Only Abbreviation changes recheck this address, because the address rules test nothing
        // else on the child.
        if (e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
        {
          CheckRulesAndNotifyChanged(TriggerBitAddressProperty);
        }
      }
      else if (ReferenceEquals(TriggerWordAddress, e.ChildObject))
      {
        if (e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
        {
          CheckRulesAndNotifyChanged(TriggerWordAddressProperty);
        }
      }
      else if (ReferenceEquals(CloseConditionCollection, e.ChildObject))
      {
        // Any change inside a collection triggers a recheck, because adding or removing an entry
        // changes the Count that the collection rule tests.
        CheckRulesAndNotifyChanged(CloseConditionCollectionProperty);
      }
      else if (ReferenceEquals(TriggerConditionCollection, e.ChildObject))
      {
        CheckRulesAndNotifyChanged(TriggerConditionCollectionProperty);
      }
      else if (ReferenceEquals(StatusRegisterAddress, e.ChildObject))
      {
        if (e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
        {
          CheckRulesAndNotifyChanged(StatusRegisterAddressProperty);
        }
      }

      // The base handler runs after the rules are rechecked, so the change it passes on already
      // carries up-to-date broken rules.
      base.OnChildChanged(e);
    }

    /// <summary>
    /// 当被调用时触发属性改变的事件
    /// </summary>
    /// <param name="property">属性信息</param>
    protected override void PropertyHasChanged(IPropertyInfo property)
    {
      if (ReferenceEquals(property, TriggerConditionProperty))
      {
        // Changing the trigger condition reruns every rule, which clears errors on addresses that
        // no longer apply and raises them on the one that now applies.
        BusinessRules.CheckRules();
      }

      base.PropertyHasChanged(property);
    }

    /// <summary>
    /// Checks the rules and notifies the change.
    /// </summary>
    /// <param name="property">The property.</param>
    public void CheckRulesAndNotifyChanged(IPropertyInfo property)
    {
      // A public wrapper that exposes the protected base method to code outside the class.
      base.CheckRulesAndNotifyChanged(property);
    }

    /// <summary>
    /// Checks the rules.
    /// </summary>
    public void CheckRules()
    {
      // Reruns every business rule on this object.
      BusinessRules.CheckRules();
    }

    /// <summary>
    /// Checks the rules.
    /// </summary>
    /// <param name="property">The property.</param>
    public void CheckRules(IPropertyInfo property)
    {
      // Reruns only the rules attached to the given property.
      BusinessRules.CheckRules(property);
    }
    #endregion

    #region Validation rules

    /// <summary>
    /// 添加业务规则
    /// </summary>
    protected override void AddBusinessRules()
    {
      base.AddBusinessRules();
      // The custom address and collection rules are registered after the base rules.
      AddAddressValidation();

      // Whenever TriggerConditionProperty is checked, the rules on the three address properties
      // and on the trigger collection are rerun, because each one reads TriggerCondition.
      BusinessRules.AddRule(new Dependency(TriggerConditionProperty, TriggerBitAddressProperty, TriggerWordAddressProperty, StatusRegisterAddressProperty, TriggerConditionCollectionProperty));
      // Likewise, checking CloseCondition reruns the close condition collection rule, which
      // depends on it.
      BusinessRules.AddRule(new Dependency(CloseConditionProperty, CloseConditionCollectionProperty));
    }

    private void AddAddressValidation()
    {
      // Reports an error only while the trigger condition is BitStatus and the bit address has an
      // empty or null Abbreviation. In every other trigger mode, an empty bit address is accepted.
      var bitAddress = new Lambda(TriggerBitAddressProperty, t =>
      {
        var model = t.Target as TimerTriggerAndBreakInfo;
        if (model.TriggerCondition == TriggerCondition.BitStatus)
        {
          // A null address produces no error. The rule simply returns.
          if (model.TriggerBitAddress == null) return;

          if (string.IsNullOrEmpty(model.TriggerBitAddress.Abbreviation))
          {
            // The message text comes from a resource key that StringParser resolves. The
            // word-address and status-register rules use the same key.
            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TriggerAndBreak.AddressNotNull}"));
          }
        }
      });

      // Works like the bit address rule, but applies only while the trigger condition is
      // WordValue.
      var wordAddress = new Lambda(TriggerWordAddressProperty, t =>
      {
        var model = t.Target as TimerTriggerAndBreakInfo;
        if (model.TriggerCondition == TriggerCondition.WordValue)
        {
          if (model.TriggerWordAddress == null) return;

          if (string.IsNullOrEmpty(model.TriggerWordAddress.Abbreviation))
          {
            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TriggerAndBreak.AddressNotNull}"));
          }
        }
      });

      // Applies only while IsStatusRegister is true, so an empty status register address is
      // accepted while that feature is off.
      var statusRegister = new Lambda(StatusRegisterAddressProperty, t =>
      {
        var model = t.Target as TimerTriggerAndBreakInfo;
        if (model.IsStatusRegister)
        {
          if (model.StatusRegisterAddress == null) return;

          if (string.IsNullOrEmpty(model.StatusRegisterAddress.Abbreviation))
          {
            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TriggerAndBreak.AddressNotNull}"));
          }
        }
      });

      // For example, TriggerCondition Condition with zero entries in the collection gives the
      // ConditionOne error, and adding one entry clears it through OnChildChanged.
      var triggerCondition = new Lambda(TriggerConditionCollectionProperty, t =>
      {
        var model = (TimerTriggerAndBreakInfo)t.Target;
        if (model.TriggerCondition == TriggerCondition.Condition
          && model.TriggerConditionCollection.Count == 0)
        {
          t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TriggerAndBreak.ConditionOne}"));
        }
      });

      // The close counterpart of the trigger collection rule. It fires only when CloseCondition is
      // Condition and the close collection is empty.
      var closeCondition = new Lambda(CloseConditionCollectionProperty, t =>
      {
        var model = (TimerTriggerAndBreakInfo)t.Target;
        if (model.CloseCondition == CloseCondition.Condition
        && model.CloseConditionCollection.Count == 0)
        {
          t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TriggerAndBreak.ConditionOne}"));
        }
      });

      // Each rule is registered against its own property, so its error is reported on that
      // property and rechecked with it.
      BusinessRules.AddRule(bitAddress);
      BusinessRules.AddRule(wordAddress);
      BusinessRules.AddRule(statusRegister);
      BusinessRules.AddRule(triggerCondition);
      BusinessRules.AddRule(closeCondition);
    }

    /// <summary>
    /// 初始化引用关系
    /// </summary>
    /// <param name="referenceRelations">The reference relations.</param>
    protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
    {
      // Each of the three address properties is recorded as an address reference, paired with the
      // property that decides whether the address is in use.
      base.InitializeReferenceRelations(referenceRelations);

      referenceRelations.Add(new ReferenceRelationInfo(TriggerBitAddressProperty, new[] { TriggerConditionProperty }, FenviDor.Hmi.Reference.ReferenceTypes.Address));
      referenceRelations.Add(new ReferenceRelationInfo(TriggerWordAddressProperty, new[] { TriggerConditionProperty }, FenviDor.Hmi.Reference.ReferenceTypes.Address));
      referenceRelations.Add(new ReferenceRelationInfo(StatusRegisterAddressProperty, new[] { IsStatusRegisterProperty }, FenviDor.Hmi.Reference.ReferenceTypes.Address));
    }
    #endregion

    /// <summary>
    /// 判断属性的有效性
    /// </summary>
    /// <param name="property">属性</param>
    public override bool IsPropertyEffective(IPropertyInfo property)
    {
      // An address counts as in effect only under its selector. For example, with TriggerCondition
      // WordValue, this returns false for TriggerBitAddress and true for TriggerWordAddress.
      if (ReferenceEquals(property, TriggerBitAddressProperty))
      {
        return TriggerCondition == TriggerCondition.BitStatus;
      }
      if (ReferenceEquals(property, TriggerWordAddressProperty))
      {
        return TriggerCondition == TriggerCondition.WordValue;
      }
      if (ReferenceEquals(property, StatusRegisterAddressProperty))
      {
        return IsStatusRegister;
      }
      // Every other property falls back to the base decision.
      return base.IsPropertyEffective(property);
    }

    #region Data Access

    /// <summary>
    /// Fetches as child.
    /// </summary>
    /// <param name="timerTriggerAndBreakInfoDto">The timer trigger and break data transfer object.</param>
    /// <returns>New Instance of <see cref="TimerTriggerAndBreakInfo"/>.</returns>
    public static TimerTriggerAndBreakInfo FetchAsChild(TimerTriggerAndBreakInfoDto timerTriggerAndBreakInfoDto)
    {
      // DataPortal.FetchChild creates the instance and passes the DTO to Child_Fetch.
      return DataPortal.FetchChild<TimerTriggerAndBreakInfo>(timerTriggerAndBreakInfoDto);
    }

    /// <summary>
    /// 当在派生类中重写时，将对象加载到新创建的对象中。
    /// </summary>
    /// <param name="timerTriggerAndBreakInfoDto">定时器_触发_与_中断信息 DTO</param>
    [System.Reflection.Obfuscation]
    private void Child_Fetch(TimerTriggerAndBreakInfoDto timerTriggerAndBreakInfoDto)
    {
      // A null DTO throws before any property is set.
      if (timerTriggerAndBreakInfoDto == null) throw new ArgumentNullException(nameof(timerTriggerAndBreakInfoDto));

      using (BypassPropertyChecks)
      {
        // TriggerCondition is loaded first, because the address and collection branches below test
        // the value it has just received.
        TriggerCondition = timerTriggerAndBreakInfoDto.TriggerCondition.FromDto();

        #region TriggerBitAddress

        // The stored bit address is loaded only in BitStatus mode and only when the DTO contains
        // one. Otherwise a fresh Bit-typed address is created, so an address saved under another
        // mode is dropped.
        if (TriggerCondition == TriggerCondition.BitStatus
            && (timerTriggerAndBreakInfoDto.TriggerBitAddress != null))
        {
          TriggerBitAddress = AddressInfo.FetchAsChild(timerTriggerAndBreakInfoDto.TriggerBitAddress);
        }
        else
        {
          TriggerBitAddress = AddressInfo.CreateAsChild();
          TriggerBitAddress.AddressType = AddressType.Bit;
        }

        #endregion

        #region TriggerWordAddress

        // The word address is loaded only in WordValue mode and only when the DTO contains one.
        // Otherwise it is replaced by a newly created address.
        if (TriggerCondition == TriggerCondition.WordValue
            && (timerTriggerAndBreakInfoDto.TriggerWordAddress != null))
        {
          TriggerWordAddress = AddressInfo.FetchAsChild(timerTriggerAndBreakInfoDto.TriggerWordAddress);
        }
        else
        {
          TriggerWordAddress = AddressInfo.CreateAsChild();
        }

        #endregion

        TriggerMode = timerTriggerAndBreakInfoDto.TriggerMode.FromDto();
        AutoReset = timerTriggerAndBreakInfoDto.AutoReset;

        #region TriggerConditionCollection

        // The stored trigger conditions are used only in Condition mode. Otherwise the collection
        // starts empty.
        if (TriggerCondition == TriggerCondition.Condition
            && (timerTriggerAndBreakInfoDto.TriggerConditionCollection != null))
        {
          TriggerConditionCollection = GraphicsVisibilityConditionCollection.FetchAsChild(timerTriggerAndBreakInfoDto.TriggerConditionCollection);
        }
        else
        {
          TriggerConditionCollection = GraphicsVisibilityConditionCollection.CreateAsChild();
        }

        #endregion

        // CloseCondition must be loaded before the repeat frequency and close collection branches,
        // which test it.
        CloseCondition = timerTriggerAndBreakInfoDto.CloseCondition.FromDto();

        #region RepeatFrequency

        // The stored repeat frequency is loaded only for ExceedFrequency and only when the DTO has
        // one. Otherwise a fresh NumberInfo is created.
        if (CloseCondition == CloseCondition.ExceedFrequency
            && (timerTriggerAndBreakInfoDto.RepeatFrequency != null))
        {
          RepeatFrequency = NumberInfo.FetchAsChild(timerTriggerAndBreakInfoDto.RepeatFrequency);
        }
        else
        {
          RepeatFrequency = NumberInfo.CreateAsChild();
        }

        #endregion

        #region CloseConditionCollection

        // The stored close conditions are kept only when CloseCondition is Condition. In every
        // other case, the collection starts empty.
        if (CloseCondition == CloseCondition.Condition
            && (timerTriggerAndBreakInfoDto.CloseConditionCollection != null))
        {
          CloseConditionCollection = GraphicsVisibilityConditionCollection.FetchAsChild(timerTriggerAndBreakInfoDto.CloseConditionCollection);
        }
        else
        {
          CloseConditionCollection = GraphicsVisibilityConditionCollection.CreateAsChild();
        }

        #endregion

        EnableHighSpeedTimer = timerTriggerAndBreakInfoDto.EnableHighSpeedTimer;
        ExecutionCycle = timerTriggerAndBreakInfoDto.ExecutionCycle; ;
        IsDelay = timerTriggerAndBreakInfoDto.IsDelay;
        DelayExecutionCycle = timerTriggerAndBreakInfoDto.DelayExecutionCycle;
        RepeatFrequencyConstantSelected = timerTriggerAndBreakInfoDto.RepeatFrequencyConstantSelected;
        IsStatusRegister = timerTriggerAndBreakInfoDto.IsStatusRegister;
        // The status register address is loaded whenever the DTO has one, even when
        // IsStatusRegister is false. Both branches force DataTypeCase to BIT.
        if (timerTriggerAndBreakInfoDto.StatusRegisterAddress != null)
        {
          StatusRegisterAddress = AddressInfo.FetchAsChild(timerTriggerAndBreakInfoDto.StatusRegisterAddress);
          StatusRegisterAddress.DataTypeCase = DataTypeCase.BIT;
        }
        else
        {
          StatusRegisterAddress = AddressInfo.CreateAsChild();
          StatusRegisterAddress.DataTypeCase = DataTypeCase.BIT;
        }
      }
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="timerTriggerAndBreakInfoDto">The timer trigger and break data transfer object.</param>
    public void Save(TimerTriggerAndBreakInfoDto timerTriggerAndBreakInfoDto)
    {
      // A null target DTO throws before anything is written to it.
      if (timerTriggerAndBreakInfoDto == null) throw new ArgumentNullException(nameof(timerTriggerAndBreakInfoDto));

      timerTriggerAndBreakInfoDto.TriggerCondition = TriggerCondition.ToDto();

      #region TriggerBitAddress

      // The bit address is written only in BitStatus mode. Otherwise, whatever the DTO already
      // held for it is left untouched.
      if (TriggerCondition == TriggerCondition.BitStatus && TriggerBitAddress != null)
      {
        // A DTO is created only when the target lacks one, so an existing AddressInfoDto is
        // updated in place.
        if (timerTriggerAndBreakInfoDto.TriggerBitAddress == null)
        {
          timerTriggerAndBreakInfoDto.TriggerBitAddress = new AddressInfoDto();
        }
        TriggerBitAddress.Save(timerTriggerAndBreakInfoDto.TriggerBitAddress);
      }

      #endregion

      #region TriggerWordAddress

      // Works like the bit address, but applies only in WordValue mode.
      if (TriggerCondition == TriggerCondition.WordValue
          && (TriggerWordAddress != null))
      {
        if (timerTriggerAndBreakInfoDto.TriggerWordAddress == null)
        {
          timerTriggerAndBreakInfoDto.TriggerWordAddress = new AddressInfoDto();
        }
        TriggerWordAddress.Save(timerTriggerAndBreakInfoDto.TriggerWordAddress);
      }

      #endregion

      // The trigger mode is converted by calling the TriggerModeExtension method with its full
      // namespace, instead of the extension syntax used for the other enums.
      timerTriggerAndBreakInfoDto.TriggerMode = FenviDor.Hmi.Components.Parts.TimerPart.TriggerModeExtension.ToDto(TriggerMode);
      timerTriggerAndBreakInfoDto.AutoReset = AutoReset;

      #region TriggerConditionCollection

      if (TriggerCondition == TriggerCondition.Condition
            && (TriggerConditionCollection != null))
      {
        if (timerTriggerAndBreakInfoDto.TriggerConditionCollection == null)
        {
          // A new list is sized to the current count before the collection writes its entries into
          // it.
          timerTriggerAndBreakInfoDto.TriggerConditionCollection = new List<GraphicsVisibilityConditionInfoDto>(TriggerConditionCollection.Count);
        }
        TriggerConditionCollection.Save(timerTriggerAndBreakInfoDto.TriggerConditionCollection);
      }

      #endregion

      timerTriggerAndBreakInfoDto.CloseCondition = CloseCondition.ToDto();

      #region RepeatFrequency

      // The repeat frequency is saved only for ExceedFrequency, which is the same condition under
      // which Child_Fetch reads it back.
      if (CloseCondition == CloseCondition.ExceedFrequency
          && (RepeatFrequency != null))
      {
        if (timerTriggerAndBreakInfoDto.RepeatFrequency == null)
        {
          timerTriggerAndBreakInfoDto.RepeatFrequency = new NumberInfoDto();
        }
        RepeatFrequency.Save(timerTriggerAndBreakInfoDto.RepeatFrequency);
      }

      #endregion

      #region CloseConditionCollection

      // The close conditions are saved only when CloseCondition is Condition, mirroring how they
      // are loaded.
      if (CloseCondition == CloseCondition.Condition
          && (CloseConditionCollection != null))
      {
        if (timerTriggerAndBreakInfoDto.CloseConditionCollection == null)
        {
          timerTriggerAndBreakInfoDto.CloseConditionCollection = new List<GraphicsVisibilityConditionInfoDto>(CloseConditionCollection.Count);
        }
        CloseConditionCollection.Save(timerTriggerAndBreakInfoDto.CloseConditionCollection);
      }

      #endregion

      timerTriggerAndBreakInfoDto.EnableHighSpeedTimer = EnableHighSpeedTimer;
      timerTriggerAndBreakInfoDto.ExecutionCycle = ExecutionCycle;
      timerTriggerAndBreakInfoDto.IsDelay = IsDelay;
      timerTriggerAndBreakInfoDto.DelayExecutionCycle = DelayExecutionCycle;
      timerTriggerAndBreakInfoDto.RepeatFrequencyConstantSelected = RepeatFrequencyConstantSelected;

      // The status register address is saved whenever it exists, regardless of IsStatusRegister,
      // matching Child_Fetch, which loads it unconditionally.
      if (StatusRegisterAddress != null)
      {
        if (timerTriggerAndBreakInfoDto.StatusRegisterAddress == null)
        {
          timerTriggerAndBreakInfoDto.StatusRegisterAddress = new AddressInfoDto();
        }

        StatusRegisterAddress.Save(timerTriggerAndBreakInfoDto.StatusRegisterAddress);
      }

      // The flag is written after the address. This ordering has no bearing on the DTO contents.
      timerTriggerAndBreakInfoDto.IsStatusRegister = IsStatusRegister;
    }

    #endregion
  }
}
