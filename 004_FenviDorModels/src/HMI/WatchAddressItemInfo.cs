/*
 * Models one row of an HMI watch-address table as a CSLA child object. The row holds a trimmed,
 * unique name, an owned AddressInfo child, display options (integer and decimal digits, plus sign,
 * leading zeros) and a value type with string settings. RefresheWordCount rewrites the address's
 * data type and word count from NewDataType. It runs whenever NewDataType, WordCount or IsUnicode
 * change, or the address child reports a DeviceId or AddressType change. For non-string types the
 * count is then divided by the private width field, which the factory part sets from the address
 * width. A business rule on Name rejects empty, overlong and duplicate names within the parent
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;

using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Reference;
using ICSharpCode.Core;
using HmiDataType = FenviDor.Hmi.DataType;
namespace FenviDor.Models.HMI
{
    [Serializable]
    public partial class WatchAddressItemInfo : XmlModelBase<WatchAddressItemInfo>, ILocationDescriptor, INotifyPropertyChanged, IWatchAddressItemModel
    {
        #region Properties

        #region Name
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
        public string Name
        {
            get { return GetProperty(NameProperty); }
            // The value is trimmed before it is stored, so " Tank " and "Tank" count as the same
            // name in the duplicate check; null is stored as null and then fails the name rule.
            set { SetProperty(NameProperty, value == null ? value : value.Trim()); }
        }
        #endregion

        #region AddressInfo
        /// <summary>
        /// Registered with RelationshipTypes.Child, marking the address as a child object owned by
        /// this item.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AddressInfoProperty = RegisterProperty<AddressInfo>(c => c.AddressInfo, RelationshipTypes.Child);
        [NotNull]
        public AddressInfo AddressInfo
        {
            get { return GetProperty(AddressInfoProperty); }
            // LoadProperty stores the value without running business rules or marking the property
            // changed; only the factory methods assign the address.
            private set { LoadProperty(AddressInfoProperty, value); }
        }
        #endregion

        #region DataType
        /// <summary>
        /// Legacy numeric type; for data older than version 2 the factory maps the DTO's
        /// counterpart of this value into NewDataType.
        /// </summary>
        public static readonly PropertyInfo<NumericCharDataType> DataTypeProperty = RegisterProperty<NumericCharDataType>(c => c.DataType);
        ///// <summary>
        ///// 数值类型
        ///// </summary>
        public NumericCharDataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }
        #endregion

        #region IntegerValue
        /// <summary>
        /// New items start with 4 here, and every change of NewDataType resets it to 4.
        /// </summary>
        public static readonly PropertyInfo<byte> IntegerValueProperty = RegisterProperty<byte>(c => c.IntegerValue);
        ///// <summary>
        ///// 整数位
        ///// </summary>
        public byte IntegerValue
        {
            get { return GetProperty(IntegerValueProperty); }
            set { SetProperty(IntegerValueProperty, value); }
        }
        #endregion

        #region DecimalValue
        /// <summary>
        /// Forced to 0 when NewDataType becomes a BCD or binary type.
        /// </summary>
        public static readonly PropertyInfo<byte> DecimalValueProperty = RegisterProperty<byte>(c => c.DecimalValue);
        ///// <summary>
        ///// 小数位
        ///// </summary>
        public byte DecimalValue
        {
            get { return GetProperty(DecimalValueProperty); }
            set { SetProperty(DecimalValueProperty, value); }
        }
        #endregion

        #region IsShowPlus
        /// <summary>
        /// Switched off whenever NewDataType changes to anything other than Int16, Int32 or Float.
        /// </summary>
        public static readonly PropertyInfo<bool> IsShowPlusProperty = RegisterProperty<bool>(c => c.IsShowPlus);
        /// <summary>
        /// 是否显示+
        /// </summary>
        public bool IsShowPlus
        {
            get { return GetProperty(IsShowPlusProperty); }
            set { SetProperty(IsShowPlusProperty, value); }
        }
        #endregion

        #region IsShowBeforeZero
        public static readonly PropertyInfo<bool> IsShowBeforeZeroProperty = RegisterProperty<bool>(c => c.IsShowBeforeZero);
        /// <summary>
        /// 是否显示前置零
        /// </summary>
        public bool IsShowBeforeZero
        {
            get { return GetProperty(IsShowBeforeZeroProperty); }
            set { SetProperty(IsShowBeforeZeroProperty, value); }
        }
        #endregion

        #region NewDataType
        /// <summary>
        /// Drives the address layout: each value selects an address data type and a base word count
        /// in RefresheWordCount.
        /// </summary>
        public static readonly PropertyInfo<WatchAddressDataType> NewDataTypeProperty = RegisterProperty<WatchAddressDataType>(c => c.NewDataType);
        /// <summary>
        /// 数值类型
        /// </summary>
        public WatchAddressDataType NewDataType
        {
            get { return GetProperty(NewDataTypeProperty); }
            set { SetProperty(NewDataTypeProperty, value); }
        }
        #endregion

        #region IsUnicode
        /// <summary>
        /// Only used for String items: when true, WordCount becomes the address word count
        /// unchanged; otherwise it is halved and rounded up.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUnicodeProperty = RegisterProperty<bool>(c => c.IsUnicode);
        public bool IsUnicode
        {
            get { return GetProperty(IsUnicodeProperty); }
            set { SetProperty(IsUnicodeProperty, value); }
        }
        #endregion

        #region WordCount
        /// <summary>
        /// Length setting for String items, turned into the address word count by
        /// RefresheWordCount; for other types the address word count comes from the type.
        /// </summary>
        public static readonly PropertyInfo<int> WordCountProperty = RegisterProperty<int>(c => c.WordCount);
        public int WordCount
        {
            get { return GetProperty(WordCountProperty); }
            set { SetProperty(WordCountProperty, value); }
        }
        #endregion

        #endregion

        #region Business Methods

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Adds the name rule after the base rules are registered.
            AddTextItemNameRules();
        }

        private void AddTextItemNameRules()
        {
            // Checks run in order: empty name, length over 255, then duplicates. Only the first
            // failing check adds an error.
            var rule = new Lambda(NameProperty, t =>
            {
                WatchAddressItemInfo target = (WatchAddressItemInfo)t.Target;

                if (String.IsNullOrEmpty(target.Name))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.TextLib.TextItem.NameNull}"));
                }
                else if (target.Name.Length > 255)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.TextLib.TextItem.NameLengthThan255}"));
                }
                else
                {
                    // The duplicate check needs the sibling list. If the parent is not a list of
                    // these items, for example when there is no parent, the name is accepted.
                    IList<WatchAddressItemInfo> items = target.Parent as IList<WatchAddressItemInfo>;
                    if (items == null)
                    {
                        return;
                    }

                    // The item itself is in the list, so a count above 1 means another item has
                    // the same name. string.Equals compares ordinally and case-sensitively, so
                    // "Tank" and "tank" do not clash.
                    if (items.Where(p => target.Name.Equals(p.Name)).ToList().Count > 1)
                    {
                        t.AddErrorResult(NameProperty, StringParser.Parse("${res:TextLib.CheckRule.Name.HasExisit}"));
                    }
                }
            });

            BusinessRules.AddRule(rule);
        }
        #endregion
        #region 扩展操作

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Adds the address property to the reference relations collected by the base, tagged
            // as ReferenceTypes.Address.
            referenceRelations.Add(new ReferenceRelationInfo(AddressInfoProperty, ReferenceTypes.Address));
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // The base runs first, so the new value is already stored when the derived values
            // below are recomputed.
            base.PropertyHasChanged(property);

            //更新是否合法的值
            if (property == NameProperty)
            {
                // IsValid depends on the name rule, so bindings are told to re-read it.
                OnPropertyChanged("IsValid");
            }

            if (property == WordCountProperty || property == IsUnicodeProperty)
            {
                // String items derive the address word count from WordCount and IsUnicode, so a
                // change to either recomputes it.
                RefresheWordCount();
            }

            //改变数据类型
            if (property == NewDataTypeProperty)
            {
                // A type change recomputes once, resets the display options the new type does not
                // use, and sets the address type and base count directly. It then recomputes
                // again, and that last call leaves the count divided by width. Example with width
                // 2: Double sets 4 words, and the final call turns that into 2.
                RefresheWordCount();
                // Any previous integer digit setting is discarded on a type change.
                IntegerValue = 4;

                #region 是否显示字符
                // Only Int16, Int32 and Float keep the plus-sign flag; every other type clears it.
                switch (NewDataType)
                {
                    case WatchAddressDataType.Int16:
                    case WatchAddressDataType.Int32:
                    case WatchAddressDataType.Float:
                        {
                            break;
                        }
                    default:
                        {
                            IsShowPlus = false;
                            break;
                        }
                }
                #endregion

                #region 是否显示小数位
                // BCD and binary types have their decimal digits zeroed; other types keep their
                // value.
                switch (NewDataType)
                {
                    case WatchAddressDataType.BCD32:
                    case WatchAddressDataType.BCD16:
                    case WatchAddressDataType.Binary32:
                    case WatchAddressDataType.Binary16:
                        {
                            DecimalValue = 0;
                            break;
                        }
                }
                #endregion

                // Same type-to-address mapping as in RefresheWordCount, but without the width
                // division. String has no case here and keeps what the first RefresheWordCount
                // set.
                switch (NewDataType)
                {
                    case WatchAddressDataType.Hex16:
                        {
                            AddressInfo.DataType = HmiDataType.Byte;
                            AddressInfo.SetWordCount(1);
                            break;
                        }
                    case WatchAddressDataType.Uint32:
                        {
                            AddressInfo.DataType = HmiDataType.DWord;
                            AddressInfo.SetWordCount(2);
                            break;
                        }
                    case WatchAddressDataType.Int16:
                        {
                            AddressInfo.DataType = HmiDataType.Int16;
                            AddressInfo.SetWordCount(1);
                            break;
                        }
                    case WatchAddressDataType.Int32:
                        {
                            AddressInfo.DataType = HmiDataType.Int32;
                            AddressInfo.SetWordCount(2);
                            break;
                        }
                    case WatchAddressDataType.BCD16:
                        {
                            AddressInfo.DataType = HmiDataType.BCD16;
                            AddressInfo.SetWordCount(1);
                            break;
                        }
                    case WatchAddressDataType.BCD32:
                        {
                            AddressInfo.DataType = HmiDataType.BCD32;
                            AddressInfo.SetWordCount(2);
                            break;
                        }
                    case WatchAddressDataType.Binary32:
                        {
                            AddressInfo.DataType = HmiDataType.Bit;
                            AddressInfo.SetWordCount(2);
                            break;
                        }
                    case WatchAddressDataType.Binary16:
                        {
                            AddressInfo.DataType = HmiDataType.Binary16;
                            AddressInfo.SetWordCount(1);
                            break;
                        }
                    case WatchAddressDataType.Float:
                        {
                            AddressInfo.DataType = HmiDataType.Int;
                            AddressInfo.SetWordCount(2);
                            break;
                        }
                    case WatchAddressDataType.Double:
                        {
                            AddressInfo.DataType = HmiDataType.Real;
                            AddressInfo.SetWordCount(4);
                            break;
                        }
                    case WatchAddressDataType.Hex32:
                        {
                            AddressInfo.DataType = HmiDataType.ASCII;
                            AddressInfo.SetWordCount(2);
                            break;
                        }
                    case WatchAddressDataType.Uint16:
                        {
                            AddressInfo.DataType = HmiDataType.Word;
                            AddressInfo.SetWordCount(1);
                            break;
                        }
                }
                RefresheWordCount();
            }
        }

        /// <summary>
        /// String items take their count from WordCount: Unicode uses it unchanged, otherwise it is
        /// halved and rounded up, with no width scaling. For example WordCount 5 gives 3 and 4
        /// gives 2. Every other type gets its base count from the switch, then divided by width and
        /// rounded up.
        /// </summary>
        private void RefresheWordCount()
        {
            if (NewDataType == WatchAddressDataType.String)
            {
                AddressInfo.DataType = HmiDataType.String;
                if (IsUnicode)
                {
                    AddressInfo.SetWordCount(this.WordCount);
                }
                else
                {
                    int wordCount = this.WordCount / 2;
                    // An odd length gets one more word, so the last character pair is not dropped.
                    if (this.WordCount % 2 != 0)
                    {
                        wordCount++;
                    }
                    AddressInfo.SetWordCount(wordCount);
                }
            }
            else
            {
                // A NewDataType with no case here leaves the address data type and current word
                // count as they are, and only the width division below applies.
                switch (NewDataType)
                {
                    case WatchAddressDataType.Hex16:
                        {
                            AddressInfo.DataType = HmiDataType.Byte;
                            AddressInfo.SetWordCount(1);
                            break;
                        }
                    case WatchAddressDataType.Uint32:
                        {
                            AddressInfo.DataType = HmiDataType.DWord;
                            AddressInfo.SetWordCount(2);
                            break;
                        }
                    case WatchAddressDataType.Int16:
                        {
                            AddressInfo.DataType = HmiDataType.Int16;
                            AddressInfo.SetWordCount(1);
                            break;
                        }
                    case WatchAddressDataType.Int32:
                        {
                            AddressInfo.DataType = HmiDataType.Int32;
                            AddressInfo.SetWordCount(2);
                            break;
                        }
                    case WatchAddressDataType.BCD16:
                        {
                            AddressInfo.DataType = HmiDataType.BCD16;
                            AddressInfo.SetWordCount(1);
                            break;
                        }
                    case WatchAddressDataType.BCD32:
                        {
                            AddressInfo.DataType = HmiDataType.BCD32;
                            AddressInfo.SetWordCount(2);
                            break;
                        }
                    case WatchAddressDataType.Binary32:
                        {
                            AddressInfo.DataType = HmiDataType.Bit;
                            AddressInfo.SetWordCount(2);
                            break;
                        }
                    case WatchAddressDataType.Binary16:
                        {
                            AddressInfo.DataType = HmiDataType.Binary16;
                            AddressInfo.SetWordCount(1);
                            break;
                        }
                    case WatchAddressDataType.Float:
                        {
                            AddressInfo.DataType = HmiDataType.Int;
                            AddressInfo.SetWordCount(2);
                            break;
                        }
                    case WatchAddressDataType.Double:
                        {
                            AddressInfo.DataType = HmiDataType.Real;
                            AddressInfo.SetWordCount(4);
                            break;
                        }
                    case WatchAddressDataType.Hex32:
                        {
                            AddressInfo.DataType = HmiDataType.ASCII;
                            AddressInfo.SetWordCount(2);
                            break;
                        }
                    case WatchAddressDataType.Uint16:
                        {
                            AddressInfo.DataType = HmiDataType.Word;
                            AddressInfo.SetWordCount(1);
                            break;
                        }
                }
                // Ceiling division by width. Uint32 (2 words) with width 4: 2 % 4 is 2, so 0 + 1 =
                // 1. Double (4 words) with width 2: 4 / 2 = 2. With width 1 the count is
                // unchanged.
                int wordCount = AddressInfo.WordCount % width == 0 ? AddressInfo.WordCount / width : AddressInfo.WordCount / width + 1;
                AddressInfo.SetWordCount(wordCount);
            }
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            if (e.ChildObject != null)
            {
                // Changes from any other child object are only passed to the base.
                if (e.ChildObject == this.AddressInfo)
                {
                    OnPropertyChanged("IsValid");
                    // Only a DeviceId or AddressType change reapplies the data type and word count
                    // derived from NewDataType; other address changes just refresh IsValid.
                    if (e.PropertyChangedArgs.PropertyName == AddressInfo.DeviceIdProperty.Name || e.PropertyChangedArgs.PropertyName == AddressInfo.AddressTypeProperty.Name)
                    {
                        RefresheWordCount();
                    }
                }
            }

            // The base is notified last, after IsValid and the word count are updated.
            base.OnChildChanged(e);
        }
        #endregion
    }
}
