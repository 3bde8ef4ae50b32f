/*
 * Holds the shared settings of a numeric/character display part as a CSLA child model. These cover
 * the enable flags, map key, tab order, operation kind, input and byte-order options, scroll and
 * touch options, and a read address and a write address. New instances come from CreateAsChild,
 * whose Child_Create sets defaults and builds both addresses; loaded instances come from
 * FetchAsChild, whose Child_Fetch copies a DTO and then calls OnFetched. Save copies every value
 * back into a DTO and stamps Version 1, and Child_Fetch reads that version to decide whether the
 * national-standard byte-swap flag can be kept. IsPropertyEffective and
 * InitializeReferenceRelations make the write address depend on the read/write-difference flag and
 * the operation kind.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using Csla;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Common;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using Csla.Core;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数値文字表示公共属性
    /// </summary>
    [Serializable]
    public class NumericCharCommonPropertyInfo : XmlModelBase<NumericCharCommonPropertyInfo>, INumericCharCommonPropertyModel
    {
        #region 属性

        /// <summary>
        /// 是否启用元件
        /// </summary>
        public static readonly PropertyInfo<bool> MapkeyIsEnabledProperty = RegisterProperty<bool>(c => c.MapkeyIsEnabled);

        /// <summary>
        /// 是否启用元件
        /// </summary>
        public bool MapkeyIsEnabled
        {
            get { return GetProperty(MapkeyIsEnabledProperty); }
            set { SetProperty(MapkeyIsEnabledProperty, value); }
        }

        /// <summary>
        /// 元件编号(映射键)，用于辨认数值文本、光标、快捷键等元件的唯一标识。
        /// </summary>
        public static readonly PropertyInfo<int> MapkeyProperty = RegisterProperty<int>(c => c.Mapkey);

        /// <summary>
        /// 元件编号(映射键)，用于辨认数值文本、光标、快捷键等元件的唯一标识。
        /// </summary>
        public int Mapkey
        {
            get { return GetProperty(MapkeyProperty); }
            set { SetProperty(MapkeyProperty, value); }
        }

        /// <summary>
        /// 是否启用Tab顺序
        /// </summary>
        public static readonly PropertyInfo<bool> TabOrderIsEnabledProperty = RegisterProperty<bool>(c => c.TabOrderIsEnabled);

        /// <summary>
        /// 是否启用Tab顺序
        /// </summary>
        public bool TabOrderIsEnabled
        {
            get { return GetProperty(TabOrderIsEnabledProperty); }
            set { SetProperty(TabOrderIsEnabledProperty, value); }
        }

        /// <summary>
        /// 在触摸输出时为Tab键次序，在键输出时为Tab键的次序，用户可使用表示编辑锁定命令元件之间的光标的次序。
        /// </summary>
        public static readonly PropertyInfo<int> TabOrderProperty = RegisterProperty<int>(c => c.TabOrder);

        /// <summary>
        /// 在触摸输出时为Tab键次序，在键输出时为Tab键的次序，用户可使用表示编辑锁定命令元件之间的光标的次序。
        /// </summary>
        public int TabOrder
        {
            get { return GetProperty(TabOrderProperty); }
            set { SetProperty(TabOrderProperty, value); }
        }

        /// <summary>
        /// 操作属性
        /// </summary>
        public static readonly PropertyInfo<OperationAttrib> OPAttribProperty = RegisterProperty<OperationAttrib>(c => c.OPAttrib);

        /// <summary>
        /// 操作属性
        /// </summary>
        public OperationAttrib OPAttrib
        {
            // Together with IsReadAndWriteAddressDifferent, this value decides in
            // IsPropertyEffective whether WriteAddress applies; only NumericInput and CharInput
            // can make it apply.
            get { return GetProperty(OPAttribProperty); }
            set { SetProperty(OPAttribProperty, value); }
        }

        /// <summary>
        /// 是否读取与写入地址不同
        /// </summary>
        public static readonly PropertyInfo<bool> IsReadAndWriteAddressDifferentProperty = RegisterProperty<bool>(c => c.IsReadAndWriteAddressDifferent);

        /// <summary>
        /// 是否读取与写入地址不同
        /// </summary>
        public bool IsReadAndWriteAddressDifferent
        {
            // When true, WriteAddress counts as effective only if OPAttrib is also NumericInput or
            // CharInput; when false, WriteAddress never counts as effective.
            get
            {
                return GetProperty(IsReadAndWriteAddressDifferentProperty);
            }
            set
            {
                SetProperty(IsReadAndWriteAddressDifferentProperty, value);
            }
        }

        /// <summary>
        /// 输入约束:是否仅输入ASCII字符
        /// </summary>
        public static readonly PropertyInfo<bool> IsOnlyASCIIProperty = RegisterProperty<bool>(c => c.IsOnlyASCII);

        /// <summary>
        /// 输入约束:是否仅输入ASCII字符
        /// </summary>
        public bool IsOnlyASCII
        {
            get { return GetProperty(IsOnlyASCIIProperty); }
            set { SetProperty(IsOnlyASCIIProperty, value); }
        }

        /// <summary>
        /// 输入约束:是否位密码
        /// </summary>
        public static readonly PropertyInfo<bool> IsPassWordProperty = RegisterProperty<bool>(c => c.IsPassWord);

        /// <summary>
        /// 输入约束:是否位密码
        /// </summary>
        public bool IsPassWord
        {
            get { return GetProperty(IsPassWordProperty); }
            set { SetProperty(IsPassWordProperty, value); }
        }

        /// <summary>
        /// 输入约束是否高低字节交换
        /// </summary>
        public static readonly PropertyInfo<bool> IsExchangedHighAndLowBitProperty = RegisterProperty<bool>(c => c.IsExchangedHighAndLowBit);

        /// <summary>
        /// 输入约束是否高低字节交换
        /// </summary>
        public bool IsExchangedHighAndLowBit
        {
            get { return GetProperty(IsExchangedHighAndLowBitProperty); }
            set { SetProperty(IsExchangedHighAndLowBitProperty, value); }
        }

        /// <summary>
        /// 输出设定:国标高低字节交换
        /// </summary>
        public static readonly PropertyInfo<bool> IsGbExchangedHighAndLowBitProperty = RegisterProperty<bool>(c => c.IsGbExchangedHighAndLowBit);

        /// <summary>
        /// 输出设定:国标高低字节交换
        /// </summary>
        public bool IsGbExchangedHighAndLowBit
        {
            // Child_Fetch resets this to false when the DTO's Version is below 1, so a loaded
            // value is kept only from DTOs written by Save.
            get { return GetProperty(IsGbExchangedHighAndLowBitProperty); }
            set { SetProperty(IsGbExchangedHighAndLowBitProperty, value); }
        }

        /// <summary>
        /// 是否使用Unicode
        /// </summary>
        public static readonly PropertyInfo<bool> IsUnicodeProperty = RegisterProperty<bool>(c => c.IsUnicode);

        /// <summary>
        /// 是否使用Unicode
        /// </summary>
        public bool IsUnicode
        {
            get { return GetProperty(IsUnicodeProperty); }
            set { SetProperty(IsUnicodeProperty, value); }
        }

        /// <summary>
        /// 读取用地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ReadAddressProperty = RegisterProperty<AddressInfo>(c => c.ReadAddress, RelationshipTypes.Child);

        /// <summary>
        /// 读取用地址
        /// </summary>
        public AddressInfo ReadAddress
        {
            get { return GetProperty(ReadAddressProperty); }
            // The setter is private, so the address child is replaced only in Child_Create or
            // Child_Fetch; callers change its members instead.
            private set { SetProperty(ReadAddressProperty, value); }
        }

        /// <summary>
        /// 写入用地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> WriteAddressProperty = RegisterProperty<AddressInfo>(c => c.WriteAddress, RelationshipTypes.Child);

        /// <summary>
        /// 写入用地址
        /// </summary>
        public AddressInfo WriteAddress
        {
            get { return GetProperty(WriteAddressProperty); }
            // The setter is private for the same reason as ReadAddress; Child_Fetch leaves this
            // null when the DTO carries no write address.
            private set { SetProperty(WriteAddressProperty, value); }
        }

        /// <summary>
        /// 是否使用滚动条
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseScrollBarProperty = RegisterProperty<bool>(c => c.IsUseScrollBar);

        /// <summary>
        /// 是否使用滚动条
        /// </summary>
        public bool IsUseScrollBar
        {
            get { return GetProperty(IsUseScrollBarProperty); }
            set { SetProperty(IsUseScrollBarProperty, value); }
        }

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        public static readonly PropertyInfo<int> ScrollBarWidthProperty = RegisterProperty<int>(c => c.ScrollBarWidth);

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        public int ScrollBarWidth
        {
            get { return GetProperty(ScrollBarWidthProperty); }
            set { SetProperty(ScrollBarWidthProperty, value); }
        }

        /// <summary>
        /// 是否使用触摸手势
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseTouchGestureProperty = RegisterProperty<bool>(c => c.IsUseTouchGesture);

        /// <summary>
        /// 是否使用触摸手势
        /// </summary>
        public bool IsUseTouchGesture
        {
            get { return GetProperty(IsUseTouchGestureProperty); }
            set { SetProperty(IsUseTouchGestureProperty, value); }
        }

        #endregion

        #region 方法

        /// <summary>
        /// The constructor is private, so instances are made through CreateAsChild or FetchAsChild
        /// and the data portal runs Child_Create or Child_Fetch on them.
        /// </summary>
        private NumericCharCommonPropertyInfo()
        {
        }

        /// <summary>
        /// 以子级模型创建
        /// </summary>
        public static NumericCharCommonPropertyInfo CreateAsChild()
        {
            // DataPortal.CreateChild builds the instance and runs Child_Create, so the result
            // already has its defaults and both address children.
            return DataPortal.CreateChild<NumericCharCommonPropertyInfo>();
        }

        /// <summary>  
        /// 指定子模型属性初始化值。  
        /// </summary>  
        protected override void Child_Create()
        {
            // BypassPropertyChecks keeps these default assignments from running business rules or
            // raising change notifications on a new object.
            using (BypassPropertyChecks)
            {
                IsUseScrollBar = true;
                ScrollBarWidth = 20;
                IsUseTouchGesture = true;

                // Both addresses start as Number-type addresses with the data-type selector
                // hidden; OnFetched and OnDeserialized hide it again on the other paths.
                ReadAddress = AddressInfo.CreateAsChild();
                ReadAddress.AddressType = FenviDor.Hmi.Address.AddressType.Number;
                ReadAddress.DataTypeIsVisible = false;
                WriteAddress = AddressInfo.CreateAsChild();
                WriteAddress.AddressType = FenviDor.Hmi.Address.AddressType.Number;
                WriteAddress.DataTypeIsVisible = false;
                // Tab order and map key start at 1 and ASCII-only input is on; the flags not set
                // here keep false and the integers keep 0.
                TabOrder = 1;
                Mapkey = 1;
                IsOnlyASCII = true;
            }
            // The base Child_Create runs only after the defaults and child addresses are in place.
            base.Child_Create();
        }

        /// <summary>
        /// A DTO can carry DataTypeIsVisible as true, so it is forced back to false after loading.
        /// The null checks are needed because Child_Fetch builds an address only when the DTO has
        /// one.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            if (ReadAddress != null)
            {
                ReadAddress.DataTypeIsVisible = false;
            }
            if (WriteAddress != null)
            {
                WriteAddress.DataTypeIsVisible = false;
            }
        }

        /// <summary>
        /// Deserialization restores the object without Child_Fetch, so the address data-type
        /// selectors are hidden again here the same way as in OnFetched.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            if (ReadAddress != null)
            {
                ReadAddress.DataTypeIsVisible = false;
            }
            if (WriteAddress != null)
            {
                WriteAddress.DataTypeIsVisible = false;
            }
        }

        /// <summary>
        /// The base relations are added first, then both addresses are registered as Address
        /// references.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(ReadAddressProperty, FenviDor.Hmi.Reference.ReferenceTypes.Address));
            // The write-address relation also lists IsReadAndWriteAddressDifferentProperty and
            // OPAttribProperty, the two values that IsPropertyEffective reads to decide whether
            // the write address applies.
            referenceRelations.Add(new ReferenceRelationInfo(WriteAddressProperty, new IPropertyInfo[] { IsReadAndWriteAddressDifferentProperty, OPAttribProperty }, FenviDor.Hmi.Reference.ReferenceTypes.Address));
        }

        /// <summary>
        /// ReadAddress is always effective. Example: with IsReadAndWriteAddressDifferent true and
        /// OPAttrib NumericInput, WriteAddress is effective; with the same OPAttrib and the flag
        /// false, it is not. Every other property is decided by the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == ReadAddressProperty)
            {
                return true;
            }
            if (property == WriteAddressProperty)
            {
                return IsReadAndWriteAddressDifferent && (OPAttrib == OperationAttrib.NumericInput || OPAttrib == OperationAttrib.CharInput);
            }
            return base.IsPropertyEffective(property);
        }

        #endregion


        #region Child Data Access

        /// <summary>
        /// 填充子数据
        /// </summary>
        public static NumericCharCommonPropertyInfo FetchAsChild(NumericCharCommonPropertyInfoDto numericCharCommonPropertyInfoDto)
        {
            // DataPortal.FetchChild runs the private Child_Fetch with this DTO; a null DTO ends in
            // the ArgumentNullException thrown there.
            return DataPortal.FetchChild<NumericCharCommonPropertyInfo>(numericCharCommonPropertyInfoDto);
        }

        /// <summary>
        /// This method loads the model from a DTO without running Child_Create, so any address the
        /// DTO lacks stays null.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(NumericCharCommonPropertyInfoDto numericCharCommonPropertyInfoDto)
        {
            if (numericCharCommonPropertyInfoDto == null)
                throw new ArgumentNullException("numericCharCommonPropertyInfoDto");

            // The version check guards the byte-swap flag. For example, a DTO with Version 0 has
            // IsGbExchangedHighAndLowBit set to false before it is copied. A DTO saved by Save
            // (Version 1) keeps its stored value.
            if (numericCharCommonPropertyInfoDto.Version < 1)
            {
                numericCharCommonPropertyInfoDto.IsGbExchangedHighAndLowBit = false;
            }

            // 加载付随数据
            using (BypassPropertyChecks)
            {
                // Values are copied inside BypassPropertyChecks, so loading runs no rules and
                // raises no notifications until OnFetched.
                MapkeyIsEnabled = numericCharCommonPropertyInfoDto.MapkeyIsEnabled;
                Mapkey = numericCharCommonPropertyInfoDto.Mapkey;
                TabOrderIsEnabled = numericCharCommonPropertyInfoDto.TabOrderIsEnabled;
                TabOrder = numericCharCommonPropertyInfoDto.TabOrder;
                // The operation kind is converted from its DTO form with FromDto; Save converts it
                // back with ToDto.
                OPAttrib = numericCharCommonPropertyInfoDto.OPAttrib.FromDto();
                IsReadAndWriteAddressDifferent = numericCharCommonPropertyInfoDto.IsReadAndWriteAddressDifferent;
                IsOnlyASCII = numericCharCommonPropertyInfoDto.IsOnlyASCII;
                IsPassWord = numericCharCommonPropertyInfoDto.IsPassWord;
                IsExchangedHighAndLowBit = numericCharCommonPropertyInfoDto.IsExchangedHighAndLowBit;
                IsUnicode = numericCharCommonPropertyInfoDto.IsUnicode;
                IsGbExchangedHighAndLowBit = numericCharCommonPropertyInfoDto.IsGbExchangedHighAndLowBit;
                // Each address is fetched as its own child only when the DTO has it; otherwise the
                // property stays null, and OnFetched and Save both allow for that.
                if (numericCharCommonPropertyInfoDto.ReadAddress != null)
                {
                    ReadAddress = AddressInfo.FetchAsChild(numericCharCommonPropertyInfoDto.ReadAddress);
                }
                if (numericCharCommonPropertyInfoDto.WriteAddress != null)
                {
                    WriteAddress = AddressInfo.FetchAsChild(numericCharCommonPropertyInfoDto.WriteAddress);
                }
                IsUseScrollBar = numericCharCommonPropertyInfoDto.IsUseScrollBar;
                ScrollBarWidth = numericCharCommonPropertyInfoDto.ScrollBarWidth;
                IsUseTouchGesture = numericCharCommonPropertyInfoDto.IsUseTouchGesture;
            }

            // 加载附随后应处理的逻辑
            OnFetched();
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="numericCharCommonPropertyInfoDto"></param>
        public void Save(NumericCharCommonPropertyInfoDto numericCharCommonPropertyInfoDto)
        {
            // A null DTO is rejected before any field is written.
            if (numericCharCommonPropertyInfoDto == null)
                throw new ArgumentNullException("numericCharCommonPropertyInfoDto");

            // 保存付随数据
            numericCharCommonPropertyInfoDto.MapkeyIsEnabled = MapkeyIsEnabled;
            numericCharCommonPropertyInfoDto.Mapkey = Mapkey;
            numericCharCommonPropertyInfoDto.TabOrderIsEnabled = TabOrderIsEnabled;
            numericCharCommonPropertyInfoDto.TabOrder = TabOrder;
            numericCharCommonPropertyInfoDto.OPAttrib = OPAttrib.ToDto();
            numericCharCommonPropertyInfoDto.IsReadAndWriteAddressDifferent = IsReadAndWriteAddressDifferent;
            numericCharCommonPropertyInfoDto.IsOnlyASCII = IsOnlyASCII;
            numericCharCommonPropertyInfoDto.IsPassWord = IsPassWord;
            numericCharCommonPropertyInfoDto.IsExchangedHighAndLowBit = IsExchangedHighAndLowBit;
            numericCharCommonPropertyInfoDto.IsUnicode = IsUnicode;
            numericCharCommonPropertyInfoDto.IsGbExchangedHighAndLowBit = IsGbExchangedHighAndLowBit;
            // A missing DTO address is created before the child saves into it. When the model
            // address is null, the DTO's existing address is left as it was.
            if (ReadAddress != null)
            {
                if(numericCharCommonPropertyInfoDto.ReadAddress == null)
                {
                    numericCharCommonPropertyInfoDto.ReadAddress = new Models.HMI.AddressInfoDto();
                }
                ReadAddress.Save(numericCharCommonPropertyInfoDto.ReadAddress);
            }
            if (WriteAddress != null)
            {
                if (numericCharCommonPropertyInfoDto.WriteAddress == null)
                {
                    numericCharCommonPropertyInfoDto.WriteAddress = new Models.HMI.AddressInfoDto();
                }
                WriteAddress.Save(numericCharCommonPropertyInfoDto.WriteAddress);
            }
            numericCharCommonPropertyInfoDto.IsUseScrollBar = IsUseScrollBar;
            numericCharCommonPropertyInfoDto.ScrollBarWidth = ScrollBarWidth;
            numericCharCommonPropertyInfoDto.IsUseTouchGesture = IsUseTouchGesture;
            // Version 1 marks this DTO as carrying a valid IsGbExchangedHighAndLowBit for the next
            // Child_Fetch.
            numericCharCommonPropertyInfoDto.Version = 1;
        }

        #endregion

        /// <summary>
        /// This exposes both addresses to INumericCharCommonPropertyModel as IWritableAddress; it
        /// returns the same child objects, so either may be null after a fetch.
        /// </summary>
        IWritableAddress INumericCharCommonPropertyModel.ReadAddress
        {
            get
            {
                return ReadAddress;
            }
        }

        IWritableAddress INumericCharCommonPropertyModel.WriteAddress
        {
            get
            {
                return WriteAddress;
            }
        }
    }
}
