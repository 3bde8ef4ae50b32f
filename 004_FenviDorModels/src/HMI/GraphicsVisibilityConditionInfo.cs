/*
 * Holds one visibility condition for an HMI graphic as CSLA managed properties. The condition is
 * either a bit test, where an address is ON or OFF, or a word comparison, where an address is
 * compared with one or two values joined by a relationship. ConditionTostring renders the active
 * condition as display text, and OnPropertyChanged raises a change for it whenever one of its
 * inputs changes. OnChildChanged turns edits inside the child address and condition objects into
 * property changes on this object, and it keeps the condition value's data type in step with the
 * word address. Changing ConditionModel replaces the inactive address with a fresh child through
 * ResetAddressInfoByAddressType, and StopTriggerEvent mutes child-change handling while that
 * happens.
 */
using System;
using System.Collections.Generic;
using Csla;
using FenviDor.Hmi;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Models.HMI
{  
    [Serializable]
    public partial class GraphicsVisibilityConditionInfo : XmlModelBase<GraphicsVisibilityConditionInfo>, global::FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.IGraphicsConditionModel
    {
        #region 依赖属性

        /// <summary>
        /// Nullable, so a condition can carry no logic relation at all; Child_Create sets it to
        /// null and Save writes null back to the DTO in that case.
        /// </summary>
        public static readonly PropertyInfo<LogicType?> LogicTypeProperty
            = RegisterProperty<LogicType?>(c => c.LogicType);

        /// <summary>
        /// 逻辑关系
        /// </summary>
        public LogicType? LogicType
        {
            get { return GetProperty<LogicType?>(LogicTypeProperty); }
            set { SetProperty(LogicTypeProperty, value); }
        }

        /// <summary>
        /// Selects the active branch: Bit uses BitAddressInfo and IsConditionOn, Word uses
        /// WordAddressInfo and ConditionValue. Setting it through the property also swaps out the
        /// inactive address (see OnPropertyChanged).
        /// </summary>
        public static readonly PropertyInfo<Hmi.Address.AddressType> ConditionModelProperty
            = RegisterProperty<Hmi.Address.AddressType>(c => c.ConditionModel);

        /// <summary>
        /// 条件模式
        /// </summary>
        public Hmi.Address.AddressType ConditionModel
        {
            get { return GetProperty<Hmi.Address.AddressType>(ConditionModelProperty); }
            set { SetProperty(ConditionModelProperty, value); }
        }

        /// <summary>
        /// The setter is private, so outside code replaces this through LoadAddressProperty or
        /// edits the existing child; the validation rules also create it when it is null in Bit
        /// mode.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BitAddressInfoProperty
            = RegisterProperty<AddressInfo>(c => c.BitAddressInfo);

        /// <summary>
        /// 位地址
        /// </summary>
        public AddressInfo BitAddressInfo
        {
            get { return GetProperty<AddressInfo>(BitAddressInfoProperty); }
            private set { SetProperty(BitAddressInfoProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> WordAddressInfoProperty
            = RegisterProperty<AddressInfo>(c => c.WordAddressInfo);

        /// <summary>
        /// 字地址
        /// </summary>
        public AddressInfo WordAddressInfo
        {
            get { return GetProperty<AddressInfo>(WordAddressInfoProperty); }
            private set { SetProperty(WordAddressInfoProperty, value); }
        }

        /// <summary>
        /// Only read when ConditionModel is Bit; ConditionTostring prints it as ON or OFF after the
        /// address abbreviation.
        /// </summary>
        public static readonly PropertyInfo<bool> IsConditionOnProperty
            = RegisterProperty<bool>(c => c.IsConditionOn);

        /// <summary>
        /// 位地址中使用ON还是OFF
        /// </summary>
        public bool IsConditionOn
        {
            get { return GetProperty<bool>(IsConditionOnProperty); }
            set { SetProperty(IsConditionOnProperty, value); }
        }

        /// <summary>
        /// Comparison A and optional comparison B used in Word mode; OnChildChanged reports changes
        /// to it, and to its own children, as a change of this property.
        /// </summary>
        public static readonly PropertyInfo<WordConditionInfo> ConditionValueProperty
            = RegisterProperty<WordConditionInfo>(c => c.ConditionValue);

        /// <summary>
        /// 字地址条件
        /// </summary>
        public WordConditionInfo ConditionValue
        {
            get { return GetProperty<WordConditionInfo>(ConditionValueProperty); }
            set { SetProperty(ConditionValueProperty, value); }
        }

        #endregion

        #region 关联属性

        /// <summary>
        /// Static, so the list is built once and shared by every instance; it holds exactly two
        /// entries, None then AND, in that order.
        /// </summary>
        private static IList<LogicType> _logicTypes;
        /// <summary>
        /// 枚举所有逻辑类型
        /// </summary>
        public IList<LogicType> LogicTypes
        {
            get
            {
                if (_logicTypes == null)
                {
                    _logicTypes = new List<LogicType>();
                    LogicType temp = FenviDor.Hmi.LogicType.None;
                    temp = FenviDor.Hmi.LogicType.None;
                    LogicType add = FenviDor.Hmi.LogicType.None;
                    add = FenviDor.Hmi.LogicType.AND;
                    _logicTypes.Add(temp);
                    _logicTypes.Add(add);
                }
                return _logicTypes;
            }
        }

        /// <summary>
        /// In Bit mode the result is the bit address abbreviation plus ON or OFF, or empty when
        /// there is no abbreviation. In Word mode comparison A is always rendered and B is appended
        /// only when RelationshipAB is not None. Example: a word address abbreviated W with A =
        /// constant 5 and Greater, and no relationship, gives "W &gt; 5 " with a trailing space.
        /// </summary>
        public string ConditionTostring
        {
            get
            {
                var visibilityConfig = this;
                if (visibilityConfig.ConditionModel ==
                    global::FenviDor.Hmi.Address.AddressType.Bit)
                {
                    if (visibilityConfig.BitAddressInfo != null &&
                        !string.IsNullOrEmpty(visibilityConfig.BitAddressInfo.GetRegAbbreviation(0)))
                    {
                        return string.Format("{0} {1}", visibilityConfig.BitAddressInfo.GetRegAbbreviation(0),
                            visibilityConfig.IsConditionOn ? "ON" : "OFF");
                    }
                    return string.Empty;
                }
                // {0} is the register, {1} and {2} the A symbol and value, {3} the relationship
                // name, then the register again with {4} and {5} the B symbol and value, so both
                // comparisons name the same word address.
                const string binaryOperator = "{0} {1} {2} {3} {0} {4} {5}";
                string aValue = string.Empty, bValue = string.Empty, aRegAbbreviation, bRegAbbreviation = string.Empty, aSignal, aLogicalRelation, bSignal = string.Empty;
                // A's text is the variable's register abbreviation when it is a variable,
                // otherwise the constant's ToString.
                if (visibilityConfig.ConditionValue.AValue.Type == global::FenviDor.Hmi.NumberType.Variable)
                {
                    aValue = visibilityConfig.ConditionValue.AValue.Variable.GetRegAbbreviation(0);
                }
                else
                {
                    aValue = visibilityConfig.ConditionValue.AValue.Constant.ToString();
                }
                if(visibilityConfig.ConditionModel == global::FenviDor.Hmi.Address.AddressType.Bit)
                {
                    aRegAbbreviation = visibilityConfig.BitAddressInfo.GetRegAbbreviation(0);
                }
                else
                {
                    aRegAbbreviation = visibilityConfig.WordAddressInfo.GetRegAbbreviation(0);
                }
                aSignal = ComparatorTypeToSymbol(visibilityConfig.ConditionValue.ComparatorA);

                // B's symbol and value are computed only when a relationship exists; otherwise
                // both stay empty.
                if (visibilityConfig.ConditionValue.RelationshipAB != global::FenviDor.Hmi.RelationshipType.None)
                {
                    if (visibilityConfig.ConditionValue.BValue.Type == global::FenviDor.Hmi.NumberType.Variable)
                    {
                        bValue = visibilityConfig.ConditionValue.BValue.Variable.GetRegAbbreviation(0);
                    }
                    else
                    {
                        bValue = visibilityConfig.ConditionValue.BValue.Constant.ToString();
                    }
                    bSignal = ComparatorTypeToSymbol(visibilityConfig.ConditionValue.ComparatorB);
                }
                else
                {
                    bValue = string.Empty;
                }
                // The relationship is shown by its enum name.
                aLogicalRelation = visibilityConfig.ConditionValue.RelationshipAB.ToString();
                if (visibilityConfig.ConditionValue.RelationshipAB == global::FenviDor.Hmi.RelationshipType.None)
                {
                    return string.Format("{0} {1} {2} ", aRegAbbreviation, aSignal, aValue);
                }
                return string.Format(binaryOperator, aRegAbbreviation, aSignal, aValue, aLogicalRelation, bSignal, bValue);
            }
        }

        /// <summary>
        /// True only when the active address exists and reports IsTagDevice; a Bit model with no
        /// bit address falls past the Word test and returns false.
        /// </summary>
        public bool IsTagDevice
        {
            get
            {
                if (ConditionModel == global::FenviDor.Hmi.Address.AddressType.Bit
                    && BitAddressInfo != null)
                {
                    return BitAddressInfo.IsTagDevice;
                }
                if (ConditionModel == global::FenviDor.Hmi.Address.AddressType.Word)
                {
                    return WordAddressInfo != null && WordAddressInfo.IsTagDevice;
                }
                return false;
            }
        }

        #endregion

        #region implement IGraphicsConditionModel

        /// <summary>
        /// Explicit interface members hand the addresses and condition to the condition-setting UI
        /// as interface types, while the class's own address properties keep their private setters.
        /// </summary>
        Hmi.Address.IWritableAddress global::FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.IGraphicsConditionModel.BitAddressInfo
        {
            get { return BitAddressInfo; }
        }

        Hmi.Address.IWritableAddress global::FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.IGraphicsConditionModel.WordAddressInfo
        {
            get { return WordAddressInfo; }
        }

        global::FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition.IWordConditionModel global::FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.IGraphicsConditionModel.ConditionValue
        {
            get { return ConditionValue; }
        }
        #endregion

        #region 监测子值变更

        /// <summary>
        /// Set by ResetAddressInfoByAddressType while it replaces an address, so OnChildChanged
        /// ignores the events raised during the swap.
        /// </summary>
        private bool StopTriggerEvent = false;

        /// <summary>
        /// A direct change of ConditionValue raises its property. Address changes recheck rules and
        /// raise their property only when the name is empty, Abbreviation or MainAddress. A change
        /// one level deeper, inside a child of ConditionValue, also raises ConditionValueProperty.
        /// </summary>
        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            if (StopTriggerEvent) return;

            base.OnChildChanged(e);
            var sender = e.ChildObject as Csla.Core.BusinessBase;
            if (sender != null && sender.Parent == this)
            {
                //监测条件值变化：
                if (e.ChildObject == ConditionValue)
                {
                    OnPropertyChanged(ConditionValueProperty);
                    return;
                }
                //监测地址变化：
                if (e.ChildObject == BitAddressInfo)
                {
                    // An empty property name is treated as a change of the whole address.
                    if (string.IsNullOrEmpty(e.PropertyChangedArgs.PropertyName) ||
                        e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name ||
                        e.PropertyChangedArgs.PropertyName == AddressInfo.MainAddressProperty.Name)
                    {
                        CheckRules(BitAddressInfoProperty);
                        OnPropertyChanged(BitAddressInfoProperty);
                        return;
                    }
                }
                else if (e.ChildObject == WordAddressInfo)
                {
                    if (string.IsNullOrEmpty(e.PropertyChangedArgs.PropertyName) ||
                        e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name ||
                        e.PropertyChangedArgs.PropertyName == AddressInfo.MainAddressProperty.Name)
                    {
                        CheckRules(WordAddressInfoProperty);
                        OnPropertyChanged(WordAddressInfoProperty);
                        return;
                    }
                    //如果地址类型发生变更，需要同步修改条件值的数据类型
                    if (e.PropertyChangedArgs.PropertyName == AddressInfo.DataTypeProperty.Name && ConditionValue != null)
                    {
                        ConditionValue.AValue.Variable.DataTypeIsEnabled = true;
                        ConditionValue.BValue.Variable.DataTypeIsEnabled = true;
                        ConditionValue.AValue.Variable.DataType = WordAddressInfo.DataType;
                        ConditionValue.BValue.Variable.DataType = WordAddressInfo.DataType;
                        ConditionValue.AValue.Variable.DataTypeIsEnabled = false;
                        ConditionValue.BValue.Variable.DataTypeIsEnabled = false;
                    }
                }
            }
            else if (sender != null && sender.Parent == ConditionValue)
            {
                OnPropertyChanged(ConditionValueProperty);
            }
        }

        /// <summary>
        /// Raising ConditionTostring re-enters this method, and the name check stops that from
        /// recursing. On every notification the TempAddressType entry in PropertyService is set,
        /// true for Bit and false for Word.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            
            //监测条件修改 通知属性为“条件”刷新
            if (propertyName != "ConditionTostring")
            {
                if (propertyName == ConditionModelProperty.Name || propertyName == IsConditionOnProperty.Name ||
                    propertyName == ConditionValueProperty.Name || propertyName == BitAddressInfoProperty.Name ||
                    propertyName == WordAddressInfoProperty.Name)
                {
                    OnPropertyChanged("ConditionTostring");
                }
            }

            if (ConditionModel == global::FenviDor.Hmi.Address.AddressType.Bit)
            {
                PropertyService.Set("TempAddressType", true);
            }
            if (ConditionModel == global::FenviDor.Hmi.Address.AddressType.Word)
            {
                PropertyService.Set("TempAddressType", false);
            }
            // Only a change of ConditionModel itself swaps out the inactive address.
            if (propertyName == ConditionModelProperty.Name)
			      ResetAddressInfoByAddressType(ConditionModel);
        }

        #endregion

        /// <summary>
        /// Maps a comparator to its display symbol; any value not listed yields an empty string,
        /// which leaves an empty slot in ConditionTostring.
        /// </summary>
        private string ComparatorTypeToSymbol(global::FenviDor.Hmi.ComparatorType type)
        {
            if (type == global::FenviDor.Hmi.ComparatorType.Equal)
                return "==";
            if (type == global::FenviDor.Hmi.ComparatorType.Greater)
                return ">";
            if (type == global::FenviDor.Hmi.ComparatorType.GreaterOrEqual)
                return ">=";
            if (type == global::FenviDor.Hmi.ComparatorType.Less)
                return "<";
            if (type == global::FenviDor.Hmi.ComparatorType.LessOrEqual)
                return "=<";
			  if (type == global::FenviDor.Hmi.ComparatorType.NotEqual)
				  return "!=";
			  return string.Empty;
        }
    }
}
